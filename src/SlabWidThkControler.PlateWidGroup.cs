/*
 * Works out plate and slab lengths for groups of ordered plate pieces, and builds the candidate
 * groups that a slab can be cut into. SetPlateGroup fills the shared gltTbPlateGrp list by
 * bucketing pieces on order and size keys. SetPlateWidGroup then runs one task per use group; each
 * task searches gltTbPlateGrp for wider multi-piece groups and appends new ones to the caller's
 * list. GetBlankLen and GetPieceLen add up ordered lengths, cut loss, samples and head/tail crop,
 * and the two GetLenHeadTailCrop variants cap a group's usable length by slab weight, a requested
 * maximum and slab-length limits. These methods write their results back into the group (CAL_LEN,
 * CUT_LOSS, SAMP_LEN, ROLL_THK), and GetLenHeadTailCrop is always called after CAL_LEN has been
 * set to the length being cropped.
 */
using log4net;
using Newtonsoft.Json;
using SlabHandle.Enity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
namespace SlabHandle
{
    public partial class SlabWidThkControler
    {
        /// <summary>
        /// Returns the longest usable plate length for tpg cut from tSlab. It is the smallest of
        /// three figures, each net of head/tail crop and samples: the length the slab's remaining
        /// weight yields, the length allowed by intMax, and the length allowed by a slab-length cap
        /// chosen from slab thickness and width. flag 1 halves the weight-based length and flag 2
        /// takes a third of it. headLen, decSamp, cutLoss and FLen come back through ref, and any
        /// exception returns 0. On return tpg.CAL_LEN holds the cap-based length, not the returned
        /// value.
        /// </summary>
        public static decimal GetLenHeadTailCropTemp1(TB_PLATE_GRP tpg, TB_SLAB tSlab, decimal intMax, ref decimal cutLoss, ref decimal decSamp, ref decimal headLen, decimal flag, ref decimal FLen)
        {
            decimal wid, firstSample, lenpirece, remHTCrop, lenMaxRemain, resMax;
            decimal lenMin = 0;
            try
            {
                //先按板坯理论重量计算实际宽度，如果实际宽度大于等于宽度上线-20，则认为该块板坯只出产1块宽板，直接按该宽板宽度计算实际长度
                wid = tpg.CAL_WID < tSlab.WID && tpg.CAL_WID + 20 >= tSlab.WID ? tSlab.WID : tpg.CAL_WID;
                // Sample lengths come from the first gltQltyMatr row for the first piece's order
                // and item. decSamp is SMP_LEN, zeroed below when the lot unit is "C", and
                // firstSample is MID_SMP_LEN. If no row matches, the catch below returns 0.
                decSamp = gltQltyMatr.Where(p => p.ORD_NO == tpg.CRU_PIEs.FirstOrDefault().Order.ORD_NO && p.ORD_ITEM == tpg.CRU_PIEs.FirstOrDefault().Order.ORD_ITEM).FirstOrDefault().SMP_LEN;
                if (gltQltyMatr.Where(p => p.ORD_NO == tpg.CRU_PIEs.FirstOrDefault().Order.ORD_NO && p.ORD_ITEM == tpg.CRU_PIEs.FirstOrDefault().Order.ORD_ITEM).FirstOrDefault().SMP_LOT_UNIT == "C")
                {
                    decSamp = 0;
                }
                firstSample = gltQltyMatr.Where(p => p.ORD_NO == tpg.CRU_PIEs.FirstOrDefault().Order.ORD_NO && p.ORD_ITEM == tpg.CRU_PIEs.FirstOrDefault().Order.ORD_ITEM).FirstOrDefault().MID_SMP_LEN;

                // Length obtainable from the slab's remaining weight after ScaleLoss percent. It
                // is spread over the target thickness CAL_THK and the width wid, both scaled by
                // 1/1000, with the constant 7.85 in the divisor.
                tpg.CAL_LEN = tSlab.REM_WGT * (1 - ScaleLoss / 100) / (Convert.ToDecimal(7.85) * (tpg.CAL_THK / 1000) * (wid / 1000)) * 1000;
                // When the group's SLAB_LEN exceeds the slab's remaining length by more than 15,
                // one extra percentage point of scale loss is taken, which shortens the
                // weight-based length.
                if (tpg.SLAB_LEN >  tSlab.REM_LEN + 15)
                {
                    tpg.CAL_LEN = tSlab.REM_WGT * (1 - (ScaleLoss + 1) / 100) / (Convert.ToDecimal(7.85) * (tpg.CAL_THK / 1000) * (wid / 1000)) * 1000;

                }
                lenpirece = 0;

                // This check applies only when every piece has SIZE_KND "02" and the slab is
                // longer than 6000. lenpirece becomes 1 if a piece at 1-based position num
                // satisfies num × ORD_LEN_MIN < CAL_LEN − 2000 ≤ num × ORD_LEN_MAX, and the loop
                // stops at the first hit. Example: CAL_LEN 14000 and a second piece with limits
                // 5000–6500 gives 10000 < 12000 ≤ 13000, so lenpirece is 1.
                if (tpg.CRU_PIEs.All(p => p.Order.SIZE_KND == "02")  && tSlab.REM_LEN > 6000)
                {
                    int num = 1;
                    foreach (var tf in tpg.CRU_PIEs)
                    {
                        if (tf.Order.ORD_LEN_MIN * num < tpg.CAL_LEN-2000 && tf.Order.ORD_LEN_MAX * num >= tpg.CAL_LEN - 2000)
                        {
                            lenpirece++;
                            break;
                        }
                        num += 1;
                    }
                }
                // flag 1, or a hit above while flag is not 2, halves the weight-based length; flag
                // 2 takes a third instead. Each then adds back the slab-to-plate cross-section
                // ratio used at the cap below, applied to a slab length of 10.
                if (flag == 1 || (lenpirece > 0 && flag != 2))
                {
                    tpg.CAL_LEN = tpg.CAL_LEN / 2 + 10 * (1 - ScaleLoss / 100) * tSlab.THK * tSlab.WID / (tpg.CAL_THK * wid);
                }
                if (flag == 2)
                {
                    tpg.CAL_LEN = tpg.CAL_LEN / 3 + 10 * (1 - ScaleLoss / 100) * tSlab.THK * tSlab.WID / (tpg.CAL_THK * wid);
                }
                // Crop for both ends at the weight-based length. headLen keeps this value unless
                // the intMax figure wins below, and FLen returns the uncapped remaining length.
                remHTCrop = GetLenHeadTailCrop(tpg, tSlab) * 2;
                headLen = remHTCrop;
                lenMaxRemain = Math.Round(tpg.CAL_LEN - remHTCrop) - decSamp - firstSample;
                FLen = lenMaxRemain;
                // CAL_LEN is overwritten with intMax so the crop is taken again at that length;
                // lenMin is the usable length when the plate is limited to intMax.
                tpg.CAL_LEN = intMax;
                remHTCrop = GetLenHeadTailCrop(tpg, tSlab) * 2;
                lenMin = intMax - remHTCrop - decSamp - firstSample;
                // cutLoss is the MAXI of the first gltEpPlatelenM row for plant "C2" and item
                // "PLATELEN_M003" whose [PROD_THK_MIN, PROD_THK_MAX) range holds tpg.THK, or 0
                // when no row does. It is only returned, not subtracted here.
                cutLoss = gltEpPlatelenM.Where(p => p.PLT == "C2" && p.APLY_ITEM == "PLATELEN_M003" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).Count() > 0 ? gltEpPlatelenM.Where(p => p.PLT == "C2" && p.APLY_ITEM == "PLATELEN_M003" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).FirstOrDefault().MAXI : 0;
                // The smaller of the weight figure and the intMax figure is kept, and headLen
                // follows whichever one was chosen so that it matches resMax.
                resMax = lenMaxRemain > lenMin ? lenMin : lenMaxRemain;
                headLen = lenMaxRemain > lenMin ? remHTCrop : headLen;
                decimal decWidComp = wid / tSlab.WID;
                decimal decRewei = 0;
                // Slab-length cap decRewei. It depends on how wid compares to slab WID when all of
                // these hold: the slab is thicker than 250, TB_CNF_C2.TSWITCH equals "是", CAL_THK
                // is above 25, and no piece's STDSPEC is in gLTB_BTF_STLGRD. Otherwise it depends
                // on slab thickness alone.
                if (tSlab.THK > 250 && TB_CNF_C2.TSWITCH == "是" && tpg.CAL_THK > 25 &&
                    tpg.CRU_PIEs.Count(p => gLTB_BTF_STLGRD.Count(q => q.STDSPEC == p.Order.STDSPEC) > 0) == 0)
                {

                    //碳钢厚板，替换成整板
                    if (wid == tSlab.WID)
                    {
                        // The width bands are checked in order: wid equal to slab WID gives 7800,
                        // more than 0 and up to 80 wider gives 6000, and more than 80 and up to
                        // 100 wider gives 5500. A narrower or wider wid leaves 0.
                        decRewei = 7800;
                    }
                    if (wid <= tSlab.WID + 80 && wid > tSlab.WID)
                    {
                        decRewei = 6000;
                    }
                    if (wid <= tSlab.WID + 100 && wid > tSlab.WID + 80)
                    {
                        decRewei = 5500;
                    }
                    // Only when no band matched, a slab under 370 thick with wid/slab WID below
                    // 1.4 gets 4850. A wid narrower than the slab always has a ratio below 1.4, so
                    // it lands here on such slabs.
                    if (tSlab.THK < 370 && decWidComp < Convert.ToDecimal(1.4) && decRewei == 0)
                    {
                        decRewei = 4850;
                    }
                    // Any nonzero cap from the bands or from 4850 marks the group with FLG_BTF =
                    // "1". Otherwise the cap falls back to 4400 for slabs 450 or thicker, else
                    // 4500.
                    if (decRewei == 0)
                    {
                        if (tSlab.THK >= 450)
                        {
                            decRewei = 4400;
                        }
                        else
                        {
                            decRewei = 4500;
                        }
                    }
                    else
                    {
                        tpg.FLG_BTF = "1";
                    }
                }
                else
                {
                    // Outside that case the cap is 4000 for slabs under 160 thick, 4400 above 440,
                    // and 4500 in between.
                    if (tSlab.THK < 160)
                    {
                        decRewei = 4000;
                    }
                    else if (tSlab.THK > 440)
                    {
                        decRewei = 4400;
                    }
                    else
                    {
                        decRewei = 4500;
                    }
                }
                // Slabs wider than 2800 override every cap above with 2800.
                if (tSlab.WID > 2800)
                {
                    decRewei = 2800;
                }

                // Converts the slab-length cap into plate length by keeping cross-section times
                // length equal: slab WID × THK against CAL_THK × wid, after scale loss. Example
                // with ScaleLoss 0: a cap of 4500 on a 250 × 2000 slab rolled to 20 × 2500 plate
                // gives 4500 × 2 × 0.25 / (0.02 × 2.5) = 45000.
                tpg.CAL_LEN = decRewei * (1 - ScaleLoss / 100) * tSlab.WID / 1000 * tSlab.THK / 1000 / (tpg.CAL_THK / 1000 * (wid / 1000));


                remHTCrop = GetLenHeadTailCrop(tpg, tSlab) * 2;
                // decRewei is reused as the usable length under the cap, net of both-end crop and
                // samples.
                decRewei = tpg.CAL_LEN - remHTCrop - decSamp - firstSample;


                // headLen must be updated before resMax because both compare the old resMax. The
                // result is the minimum of all three figures, rounded.
                headLen = resMax > decRewei ? remHTCrop : headLen;
                resMax = resMax > decRewei ? decRewei : resMax;
                lenMaxRemain = Math.Round(resMax);
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing quality row or an empty piece list, returns 0.
                lenMaxRemain = 0;
            }
            return lenMaxRemain;
        }


        /// <summary>
        /// Like GetLenHeadTailCropTemp1, but for a caller-given width and without sample lengths.
        /// It takes the smaller of the weight-based and intMax-based usable lengths, then lowers it
        /// when the equivalent slab length exceeds limits set by an angle-width table, the width
        /// ratio, slab thickness and slab width. Returns the rounded result, or 0 on any exception.
        /// </summary>
        public static decimal GetLenHeadTailCropTemp(TB_PLATE_GRP tpg, TB_SLAB tSlab, decimal intMax, decimal wid)
        {
            decimal remHTCrop, lenMaxRemain, decCtate, resMax;
            decimal lenMin = 0;
            try
            {
                // Same weight-to-length conversion as in GetLenHeadTailCropTemp1, using the given
                // wid and without the SLAB_LEN adjustment.
                tpg.CAL_LEN = tSlab.REM_WGT * (1 - ScaleLoss / 100) / (Convert.ToDecimal(7.85) * (tpg.CAL_THK / 1000) * (wid / 1000)) * 1000;

                remHTCrop = GetLenHeadTailCrop(tpg, tSlab) * 2;
                lenMaxRemain = Math.Round(tpg.CAL_LEN - remHTCrop);
                tpg.CAL_LEN = intMax;
                remHTCrop = GetLenHeadTailCrop(tpg, tSlab) * 2;
                lenMin = intMax - remHTCrop;
                resMax = lenMaxRemain > lenMin ? lenMin : lenMaxRemain;

                // This limit applies when gltAngleWidLimit has a row for the slab's ORG_WID and
                // THK with ORG_LEN in [SLAB_LENGTH_MIN, SLAB_LENGTH_MAX), and wid exceeds that
                // row's CAL_WIDTH_MAX. The plate is then recut to what 4850 of slab yields if the
                // current plate, crop included, needs more slab than that; the test compares the
                // slab length divided by 1000 against 4.85.
                if (gltAngleWidLimit.Where(p => p.SLAB_WIDTH == tSlab.ORG_WID && p.SLAB_THICK == tSlab.THK && p.SLAB_LENGTH_MIN <= tSlab.ORG_LEN && p.SLAB_LENGTH_MAX > tSlab.ORG_LEN).Count() > 0)
                {
                    if (wid > gltAngleWidLimit.Where(p => p.SLAB_WIDTH == tSlab.ORG_WID && p.SLAB_THICK == tSlab.THK && p.SLAB_LENGTH_MIN <= tSlab.ORG_LEN && p.SLAB_LENGTH_MAX > tSlab.ORG_LEN).FirstOrDefault().CAL_WIDTH_MAX)
                    {
                        if (tpg.CAL_THK / 1000 * (wid / 1000) * (resMax + remHTCrop) / (tSlab.WID / 1000 * tSlab.THK / 1000) / 1000 > Convert.ToDecimal(4.85))
                        {
                            tpg.CAL_LEN = 4850 * (1 - ScaleLoss / 100) * tSlab.WID / 1000 * tSlab.THK / 1000 / (tpg.CAL_THK / 1000 * (wid / 1000));
                            remHTCrop = GetLenHeadTailCrop(tpg, tSlab) * 2;
                            resMax = tpg.CAL_LEN - remHTCrop;
                        }
                    }
                }
                decimal decWidComp = wid / tSlab.WID;

                // decCtate is the slab length used by the current plate (resMax plus crop),
                // divided by 1000, with scale loss added back. It is computed once, so every test
                // below compares this same value even after an earlier cap changed resMax, and
                // when several tests match the last one sets the result. Example: decCtate 4.9,
                // ratio 1.05, slab 300 thick: 4850 is applied first, then the 4.58 test applies
                // 4580.
                decCtate = tpg.CAL_THK / 1000 * (wid / 1000) * (resMax + remHTCrop) / (tSlab.WID / 1000 * tSlab.THK / 1000) / 1000;
                decCtate = decCtate / (1 - ScaleLoss / 100);
                // 碳钢厚板
                if (decWidComp >= Convert.ToDecimal(1.03))
                {
                    // wid at least 3% wider than the slab: cap at 4850 when decCtate exceeds 4.85.
                    if (decCtate > Convert.ToDecimal(4.85))
                    {
                        tpg.CAL_LEN = 4850 * (1 - ScaleLoss / 100) * tSlab.WID / 1000 * tSlab.THK / 1000 / (tpg.CAL_THK / 1000 * (wid / 1000));
                        remHTCrop = GetLenHeadTailCrop(tpg, tSlab) * 2;
                        resMax = tpg.CAL_LEN - remHTCrop;
                    }
                }
                // Wide spreads get a 4600 cap: a ratio above 1.4 for slabs under 370 thick, above
                // 1.6 for slabs 370 or thicker.
                if (tSlab.THK < 370 && decWidComp > Convert.ToDecimal(1.4))
                {
                    if (decCtate > Convert.ToDecimal(4.6))
                    {
                        tpg.CAL_LEN = 4600 * (1 - ScaleLoss / 100) * tSlab.WID / 1000 * tSlab.THK / 1000 / (tpg.CAL_THK / 1000 * (wid / 1000));
                        remHTCrop = GetLenHeadTailCrop(tpg, tSlab) * 2;
                        resMax = tpg.CAL_LEN - remHTCrop;
                    }
                }
                if (tSlab.THK >= 370 && decWidComp > Convert.ToDecimal(1.6))
                {
                    if (decCtate > Convert.ToDecimal(4.6))
                    {
                        tpg.CAL_LEN = 4600 * (1 - ScaleLoss / 100) * tSlab.WID / 1000 * tSlab.THK / 1000 / (tpg.CAL_THK / 1000 * (wid / 1000));
                        remHTCrop = GetLenHeadTailCrop(tpg, tSlab) * 2;
                        resMax = tpg.CAL_LEN - remHTCrop;
                    }
                }
                // Applies to every width. Any decCtate above 4.6 or 4.85 is also above 4.58, so
                // this 4580 cap replaces those applied above.
                if (decCtate > Convert.ToDecimal(4.58))
                {
                    tpg.CAL_LEN = 4580 * (1 - ScaleLoss / 100) * tSlab.WID / 1000 * tSlab.THK / 1000 / (tpg.CAL_THK / 1000 * (wid / 1000));
                    remHTCrop = GetLenHeadTailCrop(tpg, tSlab) * 2;
                    resMax = tpg.CAL_LEN - remHTCrop;
                }
                // Slabs under 160 thick are capped at 4000 when decCtate is above 4; this step
                // comes after the 4580 step, so it takes its place.
                if (decCtate > Convert.ToDecimal(4) && tSlab.THK < 160)
                {
                    tpg.CAL_LEN = 4000 * (1 - ScaleLoss / 100) * tSlab.WID / 1000 * tSlab.THK / 1000 / (tpg.CAL_THK / 1000 * (wid / 1000));
                    remHTCrop = GetLenHeadTailCrop(tpg, tSlab) * 2;
                    resMax = tpg.CAL_LEN - remHTCrop;
                }
                // Slabs wider than 2800 get the lowest cap, 2800, as the last step.
                if (tSlab.WID > 2800)
                {
                    if (decCtate > Convert.ToDecimal(2.8))
                    {
                        tpg.CAL_LEN = 2800 * (1 - ScaleLoss / 100) * tSlab.WID / 1000 * tSlab.THK / 1000 / (tpg.CAL_THK / 1000 * (wid / 1000));
                        remHTCrop = GetLenHeadTailCrop(tpg, tSlab) * 2;
                        resMax = tpg.CAL_LEN - remHTCrop;
                    }
                }

                lenMaxRemain = Math.Round(resMax);
            }
            catch (Exception ex)
            {
                lenMaxRemain = 0;
            }
            return lenMaxRemain;
        }
        /// <summary>
        /// 计算盘条板坯具体长度
        /// </summary>
        /// <param name="tSlab"></param>
        /// <param name="tpg"></param>
        /// <returns></returns>
        public static decimal GetBlankLen(TB_SLAB tSlab, TB_PLATE_GRP tpg)
        {
            // Blank length is the sum of ordered lengths, one cut loss per piece, and the sample
            // lengths. tSlab is not read.
            decimal decpieceLen = 0;
            decimal decSamp = 0;
            decimal decFirst = 0;
            decimal decSecond = 0;
            // Per-piece cut loss comes from the same gltEpPlatelenM lookup used in
            // GetLenHeadTailCropTemp1 (plant "C2", PLATELEN_M003, thickness range), or is 0; it is
            // also stored in CUT_LOSS.
            decSamp = gltEpPlatelenM.Where(p => p.PLT == "C2" && p.APLY_ITEM == "PLATELEN_M003" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).Count() > 0 ? gltEpPlatelenM.Where(p => p.PLT == "C2" && p.APLY_ITEM == "PLATELEN_M003" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).FirstOrDefault().MAXI : 0;

            tpg.CUT_LOSS = decSamp;
            List<string> listStr = new List<string>();
            bool first = false;
            // Pieces are visited widest first, then longest. This order decides which piece
            // supplies the single sample set when the lot unit is not "C".
            foreach (TB_PLATE_FIC item in tpg.CRU_PIEs_TMP.OrderByDescending(p => p.ORD_WID).ThenByDescending(p => p.ORD_LEN))
            {
                // Pieces with PL_CD "0" add length and cut loss but no samples. A lot unit of "C"
                // adds both sample lengths for every other piece; any other unit adds them only
                // for the first such piece in sort order.
                if (item.PL_CD != "0")
                {
                    decimal decfirstSample = gltQltyMatr.Where(p => p.ORD_NO == item.Order.ORD_NO && p.ORD_ITEM == item.Order.ORD_ITEM).FirstOrDefault().SMP_LEN;
                    decimal decsecondSample = gltQltyMatr.Where(p => p.ORD_NO == item.Order.ORD_NO && p.ORD_ITEM == item.Order.ORD_ITEM).FirstOrDefault().MID_SMP_LEN;
                    if (gltQltyMatr.Where(p => p.ORD_NO == item.Order.ORD_NO && p.ORD_ITEM == item.Order.ORD_ITEM).FirstOrDefault().SMP_LOT_UNIT == "C")
                    {
                        decFirst = decFirst + decfirstSample;
                        decSecond = decSecond + decsecondSample;
                    }
                    else
                    {
                        if (!first)
                        {
                            decFirst = decFirst + decfirstSample;
                            decSecond = decSecond + decsecondSample;
                            first = true;
                        }
                    }

                }
                // Every piece adds its ordered length plus cut loss. Example: pieces of 8000 and
                // 6000, cut loss 10, and one sample set of 500 and 300 give 8010 + 6010 + 500 +
                // 300 = 14820.
                decpieceLen += Convert.ToDecimal(item.ORD_LEN) + decSamp;

                //计算生产时开卷进行划伤处理需要预留的量
                item.ROLL_THK = SetThkMin(item.Order);
                // For a piece that lists PL_CDs, ROLL_THK becomes the larger SetThkMin of the
                // pieces named by its first two codes, looked up in glAllPlatePic. If either piece
                // is not found, the value from the piece's own order stays.
                if (item.PL_CDs != null)
                {
                    TB_PLATE_FIC ttfs = glAllPlatePic.Where(p => p.PL_CD == item.PL_CDs[0]).FirstOrDefault();
                    TB_PLATE_FIC ttfss = glAllPlatePic.Where(p => p.PL_CD == item.PL_CDs[1]).FirstOrDefault();
                    if (ttfs != null && ttfss != null)
                        item.ROLL_THK = SetThkMin(ttfs.Order) > SetThkMin(ttfss.Order) ? SetThkMin(ttfs.Order) : SetThkMin(ttfss.Order);
                }
            }
            // SAMP_LEN records only the SMP_LEN total; the MID_SMP_LEN total goes into the length
            // but is not stored.
            tpg.SAMP_LEN = decFirst;
            decpieceLen = decpieceLen + decFirst + decSecond;
            decimal decblank = decpieceLen;
            return decblank;
        }

        /// <summary>
        /// 计算生产板具体长度
        /// </summary>
        /// <param name="tSlab"></param>
        /// <param name="tpg"></param>
        /// <returns></returns>
        public static decimal GetPieceLen(TB_SLAB tSlab, TB_PLATE_GRP tpg, ref decimal decblank, ref decimal decHeadTail)
        {
            // Builds on GetBlankLen. It returns the blank length through decblank, sets CAL_LEN to
            // it so the crop is taken at that length, and adds the single-end crop to both ends.
            // Example: blank 14820 with a crop of 300 gives 15420.
            decimal decpieceLen = 0;
            decimal decHeadTailLen = 0;
            decpieceLen = GetBlankLen(tSlab, tpg);
            decblank = decpieceLen;
            tpg.CAL_LEN = decpieceLen;
            decHeadTailLen = GetLenHeadTailCrop(tpg, tSlab);
            // A zero crop counts as failure unless the first piece's order has TRIM_FL "4". The
            // method then returns 0 and leaves decHeadTail unchanged.
            if (decHeadTailLen == 0 && tpg.CRU_PIEs.FirstOrDefault().Order.TRIM_FL != "4")
            {
                return 0;
            }
            decHeadTail = decHeadTailLen;

            decimal decpieceLenTemp = decHeadTailLen + decpieceLen + decHeadTailLen;

            return decpieceLenTemp;
        }

        /// <summary>
        /// 将PIC按合同、WID、THK、STLGRD等信息组织到一起形成板块,细化到成分
        /// </summary>
        /// <param name="ltAllPlatePic"></param>
        /// <returns></returns>
        public static void SetPlateGroup(IList<TB_PLATE_FIC> ltAllPlatePic)
        {
            // A null or empty list returns before gltTbPlateGrp is reset, so groups from an
            // earlier call stay in place.
            if (ltAllPlatePic == null || ltAllPlatePic.Count == 0)
                return;
            TB_PLATE_GRP tpg = new TB_PLATE_GRP();
            // gltTbPlateGrp is replaced, not cleared, so a reference taken before this call still
            // sees the old groups.
            gltTbPlateGrp = new List<TB_PLATE_GRP>();
            foreach (TB_PLATE_FIC iPlateFic in ltAllPlatePic)
            {
                // Each piece joins the group that matches all eleven keys, or starts a new one;
                // pieces keep their input order within a group. The keys are width, thickness plus
                // each tolerance, steel grade, XY_FLG, STDSPEC, VAC_FLG, SIZE_KND, TRIM_FL, order
                // number and item.
                if (gltTbPlateGrp.Where(p =>
                   p.WID == iPlateFic.ORD_WID &&
                   p.THK_MIN == iPlateFic.ORD_THK + Convert.ToDecimal(iPlateFic.Order.THK_TOL_MIN) &&
                   p.THK_MAX == iPlateFic.ORD_THK + Convert.ToDecimal(iPlateFic.Order.THK_TOL_MAX) &&
                   p.STLGRD == iPlateFic.STLGRD &&
                   p.XY_FLG == iPlateFic.Order.XY_FLG &&
                   p.STDSPEC == iPlateFic.Order.STDSPEC &&
                   p.VAC_FLG == iPlateFic.Order.VAC_FLG &&
                   p.SIZE_KND == iPlateFic.Order.SIZE_KND &&
                   p.TRIM_FL == iPlateFic.Order.TRIM_FL &&
                   p.ORD_NO == iPlateFic.ORD_NO &&
                   p.ORD_ITEM == iPlateFic.ORD_ITEM
                  ).Count() == 0)
                {
                    tpg = new TB_PLATE_GRP();
                    tpg.ORD_NO = iPlateFic.ORD_NO;
                    tpg.ORD_ITEM = iPlateFic.ORD_ITEM;
                    tpg.STLGRD = iPlateFic.Order.STLGRD;
                    tpg.STDSPEC_STLGRD = iPlateFic.Order.STDSPEC_STLGRD;
                    tpg.WID = iPlateFic.ORD_WID;
                    tpg.THK = iPlateFic.ORD_THK;
                    // THK_MAX and THK_MIN are the ordered thickness plus the order's tolerances,
                    // the same sums the match above compares against.
                    tpg.THK_MAX = iPlateFic.ORD_THK + Convert.ToDecimal(iPlateFic.Order.THK_TOL_MAX);
                    tpg.THK_MIN = iPlateFic.ORD_THK + Convert.ToDecimal(iPlateFic.Order.THK_TOL_MIN);
                    tpg.XY_FLG = iPlateFic.Order.XY_FLG;
                    tpg.STDSPEC = iPlateFic.Order.STDSPEC;
                    tpg.VAC_FLG = iPlateFic.Order.VAC_FLG;
                    tpg.SIZE_KND = iPlateFic.Order.SIZE_KND;
                    tpg.TRIM_FL = iPlateFic.Order.TRIM_FL;
                    tpg.CRU_PIEs = new List<TB_PLATE_FIC>();
                    tpg.CRU_PIEs.Add(iPlateFic);
                    gltTbPlateGrp.Add(tpg);
                }
                else
                {
                    gltTbPlateGrp.Where(p =>
                    p.WID == iPlateFic.ORD_WID &&
                    p.THK_MIN == iPlateFic.ORD_THK + Convert.ToDecimal(iPlateFic.Order.THK_TOL_MIN) &&
                    p.THK_MAX == iPlateFic.ORD_THK + Convert.ToDecimal(iPlateFic.Order.THK_TOL_MAX) &&
                    p.STLGRD == iPlateFic.STLGRD &&
                    p.XY_FLG == iPlateFic.Order.XY_FLG &&
                    p.VAC_FLG == iPlateFic.Order.VAC_FLG &&
                    p.STDSPEC == iPlateFic.Order.STDSPEC &&
                    p.SIZE_KND == iPlateFic.Order.SIZE_KND &&
                    p.TRIM_FL == iPlateFic.Order.TRIM_FL &&
                    p.ORD_NO == iPlateFic.ORD_NO &&
                    p.ORD_ITEM == iPlateFic.ORD_ITEM
                   ).FirstOrDefault().CRU_PIEs.Add(iPlateFic);
                }
            }
        }
        /// <summary>
        /// 将PlateGroup按定尺板宽分组
        /// </summary>
        /// <param name="ltTbPlateUseGrp"></param>
        /// <param name="tSlab"></param>
        /// <returns></returns>
        public static void SetPlateWidGroup(IList<TB_PLATE_GRP> ltTbPlateUseGrp, TB_SLAB tSlab)
        {
            try
            {
                // IDs start at 10000 and are given to each candidate in list order, including
                // those skipped as duplicates below.
                int intNowGroup = 10000;
                List<TB_PLATE_GRP> list = new List<TB_PLATE_GRP>();
                // Mode 0 searches for combinable groups. Mode 1 runs the same per-group
                // preparation but adds nothing, so the second pass returns the list unchanged.
                list = SetPlateWidGroup(ltTbPlateUseGrp, tSlab, list, 0);
                list = SetPlateWidGroup(ltTbPlateUseGrp, tSlab, list, 1);
                foreach (TB_PLATE_GRP tpg in list)
                {
                    tpg.GRP_ID = intNowGroup++;
                    // A candidate is appended only if no use group already has the same set of
                    // PL_CD values, compared after sorting. This also drops a group collected
                    // twice by different tasks, because the first copy is appended before the
                    // second is checked.
                    if (ltTbPlateUseGrp.Where(p => p.CRU_PIEs.Select(q => q.PL_CD).OrderBy(x => x).SequenceEqual(tpg.CRU_PIEs.Select(q => q.PL_CD).OrderBy(x => x))).Count() > 0)
                    {
                        continue;
                    }
                    ltTbPlateUseGrp.Add(tpg);

                }
            }
            catch (Exception ex)
            {
                // Exceptions, including a task failure rethrown by Task.WaitAll, are only logged;
                // candidates appended before the failure stay in ltTbPlateUseGrp.
                logger.Error(ex);
            }
        }

        /// <summary>
        /// Starts one task per use group, in CAL_WID order, and waits for all of them. The tasks
        /// read the shared gltTbPlateGrp and add matching groups to list under a lock on list,
        /// which is returned with its earlier contents kept. Every candidate shares THK_MIN and
        /// STDSPEC with the use group and holds at least two pieces.
        /// </summary>
        private static List<TB_PLATE_GRP> SetPlateWidGroup(IList<TB_PLATE_GRP> ltTbPlateUseGrp, TB_SLAB tSlab, List<TB_PLATE_GRP> list, decimal MODE)
        {

            // The task array is sized to the use-group count, and taskSurport is advanced on the
            // calling thread, so each slot holds exactly one task before WaitAll.
            int panHao = ltTbPlateUseGrp.Count;
            var tasks = new Task[panHao];
            int taskSurport = -1;
            foreach (TB_PLATE_GRP glt in ltTbPlateUseGrp.OrderBy(p => p.CAL_WID))
            {
                // Each lambda captures its own glt, since C# gives a foreach loop a fresh variable
                // per iteration.
                tasks[taskSurport = taskSurport + 1] = Task.Factory.StartNew(() =>
                {
                    decimal TemlenMax = 0;
                    decimal TemWeiMax = 0;
                    // Slabs with less than 10000 remaining weight end every task here, so nothing
                    // is added in either mode.
                    if (tSlab.REM_WGT < 10000)
                    {
                        return;
                    }
                    // The use groups are new objects, not members of gltTbPlateGrp, so this Remove
                    // finds nothing and the list the other tasks enumerate stays unchanged.
                    gltTbPlateGrp.Remove(glt);
                    // Per-order totals: pieces with the same order and item are merged, summing
                    // length and width and averaging IF_RESULT to four decimals. WID_RESULT_M and
                    // WID_RESULT_MIN are the largest and smallest of these summed widths.
                    List<TB_PLATE_FIC> ltTempPic = (from v1 in glt.CRU_PIEs
                                                    group v1 by new { v1.ORD_NO, v1.ORD_ITEM } into g
                                                    select new TB_PLATE_FIC
                                                    {
                                                        ORD_NO = g.Key.ORD_NO,
                                                        ORD_ITEM = g.Key.ORD_ITEM,
                                                        ORD_LEN = g.Sum(p => p.ORD_LEN),
                                                        ORD_WID = g.Sum(p => p.ORD_WID),
                                                        IF_RESULT = Convert.ToDecimal(g.Average(p => p.IF_RESULT).ToString("n4"))
                                                    }).ToList<TB_PLATE_FIC>();
                    // STLGRD_TEMP and THK_TEMP come from the first steel grade and thickness pair
                    // in piece order; First throws on a group with no pieces.
                    List<TB_PLATE_FIC> ltTempPic1 = (from v1 in glt.CRU_PIEs
                                                     group v1 by new { v1.STLGRD, v1.THK } into g
                                                     select new TB_PLATE_FIC
                                                     {
                                                         STLGRD = g.Key.STLGRD,
                                                         THK = g.Key.THK,
                                                         IF_RESULT = g.Max(p => p.IF_RESULT)
                                                     }).ToList<TB_PLATE_FIC>();
                    glt.STLGRD_TEMP = ltTempPic1.First().STLGRD;
                    glt.THK_TEMP = ltTempPic1.First().THK;
                    glt.WID_RESULT_M = ltTempPic.Select(p => p.ORD_WID).Max();
                    glt.WID_RESULT_MIN = ltTempPic.Select(p => p.ORD_WID).Min();
                    if (MODE == 0)
                    {
                        decimal decCalWid = 0;
                        // Base width limit decCalWid = WID × 1.95 − LEN_MIN/1000, raised to WID +
                        // 100 when that result is below 100. A first piece with TRIM_FL "4" pins
                        // it to WID. Example: WID 2000 and LEN_MIN 12000 give 3900 − 12 = 3888.
                        if (glt.WID * Convert.ToDecimal(1.95) - (decimal)(glt.LEN_MIN / 1000) < 100)
                        {
                            decCalWid = glt.WID + 100;
                        }
                        else
                        {
                            decCalWid = glt.WID * Convert.ToDecimal(1.95) - (decimal)(glt.LEN_MIN / 1000);
                        }
                        if (glt.CRU_PIEs.FirstOrDefault().Order.TRIM_FL == "4")
                        {
                            decCalWid = glt.WID;
                        }

                        // This search runs for a TRIM_FL "4", SIZE_KND "01" use group when
                        // gltTbPlateGrp holds no group of the same width and spec. It collects
                        // multi-piece groups narrower than the first piece and at least decCalWid
                        // wide, with CAL_TGT at most this group's and less than LOSS_TGT below it.
                        // Their summed piece width must lie between WID_RESULT_M minus a margin
                        // and decCalWid.
                        if (glt.TRIM_FL == "4" && glt.SIZE_KND == "01")
                        {
                            if (gltTbPlateGrp.Count(p => p.WID == glt.WID && p.STDSPEC == glt.STDSPEC &&
                             p.STLGRD == glt.STLGRD && p.VAC_FLG == glt.VAC_FLG &&
                             p.SIZE_KND == glt.SIZE_KND && p.TRIM_FL == glt.TRIM_FL && p.STDSPEC_STLGRD == glt.STDSPEC_STLGRD) == 0)
                            {   //为提高收得率，对于切边定尺板，如果存在同宽度的未切边定尺的宽度，直接按照同宽度的
                                decimal decWidCMin = 0;
                                decimal decStringsGrade = Convert.ToDecimal(tSlab.STRINGS_GRADE);
                                decimal decStringsGradeMax = 0;
                                // The margin comes from the slab's STRINGS_GRADE: 100 for grades 7
                                // to 8, 70 for 5 to 6.9, and 0 otherwise.
                                if (decStringsGrade >= 7 && decStringsGrade <= 8)
                                {
                                    decStringsGradeMax = Convert.ToDecimal(100);
                                }
                                else if (decStringsGrade >= 5 && decStringsGrade <= 6.9M)
                                {
                                    decStringsGradeMax = Convert.ToDecimal(70);
                                }
                                decWidCMin = glt.WID_RESULT_M - decStringsGradeMax;
                                List<TB_PLATE_GRP> ltTbPlateGrp = gltTbPlateGrp.Where(p => p.WID < glt.CRU_PIEs.FirstOrDefault().ORD_WID && p.WID >= decCalWid && p.THK_MIN == glt.THK_MIN && (glt.CAL_TGT - p.CAL_TGT) < tSlab.LOSS_TGT && (glt.CAL_TGT - p.CAL_TGT) >= 0 &&
                                         p.STDSPEC == glt.STDSPEC && p.CRU_PIEs.Count >= 2 && p.CRU_PIEs.Select(q => q.ORD_WID).Sum() >= decWidCMin && p.CRU_PIEs.Select(q => q.ORD_WID).Sum() <= decCalWid).ToList();
                                if (ltTbPlateGrp.Count > 0)
                                {
                                    foreach (TB_PLATE_GRP GRP in ltTbPlateGrp)
                                    {
                                        // Tasks run concurrently, so additions to the shared list
                                        // are serialized by locking it.
                                        lock (list)
                                        {
                                            list.Add(GRP);
                                        }
                                    }
                                }
                            }
                        }
                        //计算开裁成件宽度  优先满足能开裁2件宽度（大于原优先逻辑下限）
                        if (decCalWid > glt.CRU_PIEs.FirstOrDefault().ORD_WID * 2)
                        {
                            decimal decWidCMin = 0;
                            decimal decStringsGrade = Convert.ToDecimal(tSlab.STRINGS_GRADE);
                            decimal decStringsGradeMax = 0;
                            if (decStringsGrade >= 7 && decStringsGrade <= 8)
                            {
                                decStringsGradeMax = Convert.ToDecimal(100);
                            }
                            else if (decStringsGrade >= 5 && decStringsGrade <= 6.9M)
                            {
                                decStringsGradeMax = Convert.ToDecimal(70);
                            }
                            decWidCMin = decStringsGradeMax * 2;

                            // decWidTemp is twice the piece width when CAL_WID exceeds decCalWid,
                            // else CAL_WID. Candidates need WID within the margin below
                            // decWidTemp, and a summed width between twice the piece width less
                            // the margin and decWidTemp, and not above decCalWid. With margin 0
                            // the WID test cannot hold, so nothing is found. Example: piece width
                            // 1200, margin 200, CAL_WID 3000 above decCalWid 2900 give decWidTemp
                            // 2400 and WID in (2200, 2400).
                            if (glt.CAL_WID - decWidCMin > glt.CRU_PIEs.FirstOrDefault().ORD_WID * 2)
                            {
                                decimal decWidTemp = glt.CAL_WID > decCalWid ? glt.CRU_PIEs.FirstOrDefault().ORD_WID * 2 : glt.CAL_WID;
                                List<TB_PLATE_GRP> ltTbPlateGrp = gltTbPlateGrp.Where(p => p.WID < decWidTemp && p.WID + decWidCMin > decWidTemp && p.THK_MIN == glt.THK_MIN && (glt.CAL_TGT - p.CAL_TGT) < tSlab.LOSS_TGT && (glt.CAL_TGT - p.CAL_TGT) >= 0 &&
                                          p.STDSPEC == glt.STDSPEC && p.CRU_PIEs.Count >= 2 && decCalWid - p.CRU_PIEs.Select(q => q.ORD_WID).Sum() >= 0 && p.CRU_PIEs.Select(q => q.ORD_WID).Sum() >= glt.CRU_PIEs.FirstOrDefault().ORD_WID * 2 - decWidCMin && p.CRU_PIEs.Select(q => q.ORD_WID).Sum() <= decWidTemp).ToList();
                                if (ltTbPlateGrp.Count > 0)
                                {
                                    // Only one candidate per distinct summed width is kept, the
                                    // first in gltTbPlateGrp order.
                                    foreach (TB_PLATE_GRP GRP in ltTbPlateGrp.GroupBy(p => p.CRU_PIEs.Select(q => q.ORD_WID).Sum()).Select(g => g.FirstOrDefault()).ToList())
                                    {
                                        lock (list)
                                        {
                                            list.Add(GRP);
                                        }
                                    }
                                }
                            }
                        }
                        // GetBlankLen also writes CUT_LOSS, SAMP_LEN and ROLL_THK onto glt and its
                        // pieces; its length feeds TemWeiMax.
                        TemlenMax = GetBlankLen(tSlab, glt);
                        TemWeiMax = Convert.ToDecimal(7.85) * (decimal)(glt.THK / 1000) * tSlab.WID / 1000 * tSlab.THK / 1000 / (TemlenMax / 1000);

                        //钢种切边定尺 坯料重量超出原坯重量不够最小切边，继续增大钢种坯料宽度 控制在板坯宽度+80mm，
                        if (tSlab.REM_WGT - TemWeiMax > Convert.ToDecimal(1) && tSlab.REM_WGT - TemWeiMax < 20 && tSlab.REM_LEN > 6500 && glt.CAL_WID < tSlab.WID + 100)
                        {
                            // This search is reached when REM_WGT exceeds TemWeiMax by more than 1
                            // and less than 20, the slab is longer than 6500, and CAL_WID is under
                            // slab WID + 100. It collects SIZE_KND "01" groups with TRIM_FL other
                            // than "4" that are exactly slab WID + 100 wide and share grade, spec
                            // and THK_MIN. Their summed piece width must lie between CAL_WID and
                            // slab WID + 100.
                            decimal decWidCMin = 0;
                            decimal decStringsGrade = Convert.ToDecimal(tSlab.STRINGS_GRADE);
                            decimal decStringsGradeMax = 0;
                            if (decStringsGrade >= 7 && decStringsGrade <= 8)
                            {
                                decStringsGradeMax = Convert.ToDecimal(100);
                            }
                            else if (decStringsGrade >= 5 && decStringsGrade <= 6.9M)
                            {
                                decStringsGradeMax = Convert.ToDecimal(70);
                            }
                            decWidCMin = glt.CAL_WID;
                            List<TB_PLATE_GRP> ltTbPlateGrp = gltTbPlateGrp.Where(p => p.WID == tSlab.WID + 100 && p.THK_MIN == glt.THK_MIN &&
                                 p.STLGRD == glt.STLGRD && p.STDSPEC == glt.STDSPEC && p.SIZE_KND == "01" && p.TRIM_FL != "4" && p.CRU_PIEs.Count >= 2 && p.CRU_PIEs.Select(q => q.ORD_WID).Sum() >= decWidCMin && p.CRU_PIEs.Select(q => q.ORD_WID).Sum() <= tSlab.WID + 100).ToList();
                            if (ltTbPlateGrp.Count > 0)
                            {
                                foreach (TB_PLATE_GRP GRP in ltTbPlateGrp)
                                {
                                    lock (list)
                                    {
                                        list.Add(GRP);
                                    }
                                }
                            }
                        }
                    }
                });
            }
            // Blocks until every task ends; a task exception surfaces here as an
            // AggregateException, which the public overload logs.
            Task.WaitAll(tasks);
            return list;
        }
    }
}
