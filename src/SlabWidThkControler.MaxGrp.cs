/*
 * Computes crop lengths and piece weights, and picks which order pieces a slab's plate group will
 * carry. GetLenHeadTailCrop finds a crop rule by width ratio, rolled size, size kind and grade,
 * and returns half of the interpolated length. SetSubNum computes a piece weight from thickness
 * plus an allowance, width, length and a looked-up gravity. GetMaxGrp filters and lists candidate
 * pieces, passes them with a length budget to OR_T.Main, marks the returned pieces as used, then
 * recomputes width, lengths, weight and slab length on tpg in place. All methods read shared
 * static lists, which must be loaded before any call.
 */
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using SlabHandle.Enity;
using SOA.Persistent;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Transactions;

namespace SlabHandle
{
    public partial class SlabWidThkControler
    {
        #region 切头切尾的计算
        /// <summary>
        /// Returns a one-end crop length: the matched rule's BASIC_LEN plus (ratio - WID_RATIO_MIN)
        /// / UNIT_RATIO * UNIT_LEN, halved and rounded away from zero. It returns zero for an empty
        /// grade, a TRIM_FL of "4", no matching rule, or any exception.
        /// </summary>
        public static decimal GetLenHeadTailCrop(TB_PLATE_GRP tpg, TB_SLAB tSlab)
        {

            // Any exception ends in the catch, which returns zero. This includes a SLAB_NO absent
            // from gltWidThkSlab, which leaves tSlab null.
            try
            {
                // The passed slab supplies only its SLAB_NO; every other field comes from the
                // entry in gltWidThkSlab.
                tSlab = gltWidThkSlab.Where(p => p.SLAB_NO == tSlab.SLAB_NO).FirstOrDefault();
                decimal ydc = 0;
                #region 宽展与厚度
                bool bo = false;
                // The ratio uses ORG_WID. Example: CAL_WID 3000 / ORG_WID 2000 = 1.5, which lies
                // inside the [1.03, 1.56) band below.
                decimal V_WID_RATIO = tpg.CAL_WID / tSlab.ORG_WID;

                string strGrd = tpg.STLGRD;
                if (strGrd == string.Empty)
                    return decimal.Zero;
              // bo starts true once a grade exists. It turns false when the special table yields
              // no usable rule, which sends the lookup on to the general table.
              bo = true;
                string KND = tpg.CRU_PIEs[0].Order.SIZE_KND;
                string plateFlg = tpg.CRU_PIEs[0].Order.TRIM_FL;
                // When selected pieces exist in CRU_PIEs_TMP, their first order's size kind and
                // trim flag replace those taken from CRU_PIEs.
                if (tpg.CRU_PIEs_TMP.Count > 0)
                {
                    KND = tpg.CRU_PIEs_TMP[0].Order.SIZE_KND;
                    plateFlg = tpg.CRU_PIEs_TMP[0].Order.TRIM_FL;
                }
                if (plateFlg == "4")
                    return decimal.Zero;
                #region 特殊的宽展和厚度
                // The special case is either slab THK 260 or 320 with ratio in [1.03, 1.56),
                // CAL_LEN in (8000, 46601], size kind "01" and CAL_THK in [23, 70) or [10, 11.8),
                // or any slab of THK 370 or 460. Such slabs go first to gltEpStdCropLenTest, which
                // needs an exact SLAB_THK match.
                if (((tSlab.THK == 260 || tSlab.THK == 320) && (V_WID_RATIO < Convert.ToDecimal(1.56)
                   && V_WID_RATIO >= Convert.ToDecimal(1.03) && tpg.CAL_LEN > 8000 && tpg.CAL_LEN <= 46601
                   && KND == "01" && ((tpg.CAL_THK >= 23 && tpg.CAL_THK < 70) || (tpg.CAL_THK >=10 && tpg.CAL_THK < Convert.ToDecimal(11.8))))) || tSlab.THK == 370 || tSlab.THK == 460)
                {
                    // Each rule range includes its minimum and excludes its maximum. The grade
                    // matches exactly or through the "*" entry.
                    if (gltEpStdCropLenTest.Where(p => p.PLT == "C2" && p.SIZE_FL == KND && p.THK_MIN <= tpg.CAL_THK && p.THK_MAX > tpg.CAL_THK
                            && p.ASROLL_WID_MIN <= tpg.CAL_WID && p.ASROLL_WID_MAX > tpg.CAL_WID && p.ASROLL_LEN_MIN <= tpg.CAL_LEN
                            && p.ASROLL_LEN_MAX > tpg.CAL_LEN && p.WID_RATIO_MIN <= V_WID_RATIO && p.WID_RATIO_MAX > V_WID_RATIO
                            && p.SLAB_THK == tSlab.THK && (p.STLGRD == strGrd || p.STLGRD == "*")).Count() > 0)
                    {
                        EP_STD_CROP_LEN ecl = gltEpStdCropLenTest.Where(p => p.PLT == "C2" && p.SIZE_FL == KND && p.THK_MIN <= tpg.CAL_THK && p.THK_MAX > tpg.CAL_THK
                          && p.ASROLL_WID_MIN <= tpg.CAL_WID && p.ASROLL_WID_MAX > tpg.CAL_WID && p.ASROLL_LEN_MIN <= tpg.CAL_LEN
                          && p.ASROLL_LEN_MAX > tpg.CAL_LEN && p.WID_RATIO_MIN <= V_WID_RATIO && p.WID_RATIO_MAX > V_WID_RATIO
                          && p.SLAB_THK == tSlab.THK && (p.STLGRD == strGrd || p.STLGRD == "*")).OrderByDescending(p => p.STLGRD).ThenBy(p => p.SLAB_THK).FirstOrDefault();
                        // A rule with BASIC_LEN of zero or less is treated as unusable, so the
                        // general table is tried next.
                        if (ecl.BASIC_LEN > 0)
                        {
                            // Example: BASIC_LEN 600, ratio 1.5, WID_RATIO_MIN 1.3, UNIT_RATIO
                            // 0.1, UNIT_LEN 50 gives 600 + 2 * 50 = 700, which halves to 350.
                            ydc = ecl.BASIC_LEN + (V_WID_RATIO - ecl.WID_RATIO_MIN) / ecl.UNIT_RATIO * ecl.UNIT_LEN;
                            ydc = Math.Round(ydc / 2, 0, MidpointRounding.AwayFromZero);
                        }
                        else
                        {
                            bo = false;
                        }
                    }
                    else
                    {
                        bo = false;
                    }
                }
                // The general table is used when the special case does not apply, or when it
                // applied but left bo false. Here a SLAB_THK of null or 0 matches any slab
                // thickness. If the special rule succeeded, this block is skipped and its ydc
                // stands.
                if (!((tSlab.THK == 260 || tSlab.THK == 320 )&& (V_WID_RATIO < Convert.ToDecimal(1.56)
                                                            && V_WID_RATIO >= Convert.ToDecimal(1.03) && tpg.CAL_LEN > 8000 && tpg.CAL_LEN <= 46601
                                                            && KND == "01" && ((tpg.CAL_THK >= 23 && tpg.CAL_THK < 70) || (tpg.CAL_THK >= 10 && tpg.CAL_THK < Convert.ToDecimal(11.8)))) || tSlab.THK == 370 || tSlab.THK == 460) || bo == false)
                {
                    if (gltEpStdCropLen.Where(p => p.PLT == "C2" && p.SIZE_FL == KND && p.THK_MIN <= tpg.CAL_THK && p.THK_MAX > tpg.CAL_THK
                            && p.ASROLL_WID_MIN <= tpg.CAL_WID && p.ASROLL_WID_MAX > tpg.CAL_WID && p.ASROLL_LEN_MIN <= tpg.CAL_LEN
                            && p.ASROLL_LEN_MAX > tpg.CAL_LEN && p.WID_RATIO_MIN <= V_WID_RATIO && p.WID_RATIO_MAX > V_WID_RATIO
                            && (p.SLAB_THK == null || p.SLAB_THK == 0 || p.SLAB_THK == tSlab.THK) && (p.STLGRD == strGrd || p.STLGRD == "*")).Count() > 0)
                    {
                        EP_STD_CROP_LEN ecl = gltEpStdCropLen.Where(p => p.PLT == "C2" && p.SIZE_FL == KND && p.THK_MIN <= tpg.CAL_THK && p.THK_MAX > tpg.CAL_THK
                           && p.ASROLL_WID_MIN <= tpg.CAL_WID && p.ASROLL_WID_MAX > tpg.CAL_WID && p.ASROLL_LEN_MIN <= tpg.CAL_LEN
                           && p.ASROLL_LEN_MAX > tpg.CAL_LEN && p.WID_RATIO_MIN <= V_WID_RATIO && p.WID_RATIO_MAX > V_WID_RATIO
                           && (p.SLAB_THK == null || p.SLAB_THK == 0 || p.SLAB_THK == tSlab.THK) && (p.STLGRD == strGrd || p.STLGRD == "*")).OrderByDescending(p => p.STLGRD).ThenBy(p => p.SLAB_THK).FirstOrDefault();
                        // Unlike the special path, there is no BASIC_LEN check here, so a matched
                        // rule always produces a value.
                        ydc = ecl.BASIC_LEN + (V_WID_RATIO - ecl.WID_RATIO_MIN) / ecl.UNIT_RATIO * ecl.UNIT_LEN;
                        ydc = Math.Round(ydc / 2, 0, MidpointRounding.AwayFromZero);
                    }
                }
                #endregion
                return ydc;
                #endregion

            }
            catch (Exception ex)
            {
                return decimal.Zero;
            }

        }
        /// <summary>
        /// 计算板重
        /// </summary>
        /// <param name="prorder"></param>
        /// <param name="ORD_LEN"></param>
        /// <param name="ORD_WID"></param>
        /// <returns></returns>
        public static decimal SetSubNum(BP_ORDER_ITEM prorder, decimal ORD_LEN, decimal ORD_WID)
        {
            // Weight = (ORD_THK + allowance) * width * length * gravity / 1,000,000,000, rounded
            // to three decimals.
            decimal decWgt = 0;
            decimal decOrdThk = 0;

            #region 比重的计算更改 20190613

            // 7.85 is used when no standard header matches, when GRAVITY fails to convert, or when
            // the value lies outside [4, 10].
            double dblGravity = 7.85;
            //厚度加放量
            try
            {
                // The allowance comes from the first GP_THK_ADD row with USE_CD "Y" and a matching
                // end use, with thickness and width ranges exclusive at the minimum and inclusive
                // at the maximum. No match or an exception leaves the allowance at 0.
                GP_THK_ADD gta = gltGPTHKADD.Where(p => ConverDataToString(p.ENDUSE_CD) == ConverDataToString(prorder.ENDUSE_CD) && ConverDataToDecimal(p.THK_MIN) < ConverDataToDecimal(prorder.ORD_THK)
                                                   && ConverDataToDecimal(p.THK_MAX) >= ConverDataToDecimal(prorder.ORD_THK) && ConverDataToDecimal(p.WID_MIN) < ConverDataToDecimal(ORD_WID)
                                                   && ConverDataToDecimal(p.WID_MAX) >= ConverDataToDecimal(ORD_WID) && ConverDataToString(p.USE_CD) == "Y").FirstOrDefault();
                if (gta != null)
                {
                    decOrdThk = ConverDataToDecimal(gta.THK_ADD);
                }
            }
            catch (Exception ex)
            {

            }
            //取得小版比重
            try
            {
                // Finds the newest STDSPEC_YY for the order's standard, ignoring rows whose
                // STDSPEC_CHR_CD is "N". The second query then fetches the header with that year.
                QP_STD_HEAD qsh = gltQpStdHead.Where(p => p.STDSPEC == prorder.STDSPEC && ConverDataToString(p.STDSPEC_CHR_CD) != "N").OrderByDescending(p => p.STDSPEC_YY).FirstOrDefault();
                if (qsh != null)
                {
                    string strSPEC_YY = ConverDataToString(qsh.STDSPEC_YY);
                    QP_STD_HEAD qsh1 = gltQpStdHead.Where(p => ConverDataToString(p.STDSPEC) == prorder.STDSPEC && ConverDataToString(p.STDSPEC_YY) == strSPEC_YY && ConverDataToString(p.STDSPEC_CHR_CD) != "N").FirstOrDefault();
                    if (qsh1 != null)
                    {
                        try
                        {
                            dblGravity = Convert.ToDouble(qsh1.GRAVITY);
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            if (!(dblGravity >= 4 && dblGravity <= 10))
            {
                dblGravity = 7.85;
            }
            #endregion
            // Example: ORD_THK 20, allowance 0.3, width 2500, length 10000 and gravity 7.85 give
            // 20.3 * 2500 * 10000 * 7.85 / 1e9 = 3.983875, which rounds to 3.984.
            decWgt = Math.Round((ConverDataToDecimal(decOrdThk + ConverDataToDecimal(prorder.ORD_THK)) * ConverDataToDecimal(ORD_WID) * ConverDataToDecimal(ORD_LEN) * ConverDataToDecimal(dblGravity) / ConverDataToDecimal(1000000000)), 3, MidpointRounding.AwayFromZero);

            return decWgt;
        }
        /// <summary>
        /// Null becomes an empty string, so lookups compare a missing value as "".
        /// </summary>
        public static string ConverDataToString(string obj)
        {
            if (obj == null)
            {
                return string.Empty;
            }
            return Convert.ToString(obj);
        }
        /// <summary>
        /// Null becomes zero. Any other value goes through Convert.ToDecimal, which throws on input
        /// it cannot convert.
        /// </summary>
        public static decimal ConverDataToDecimal(object obj)
        {
            if (obj == null)
            {
                return decimal.Zero;
            }
            return Convert.ToDecimal(obj);
        }
        /// <summary>
        /// Returns STEEL_GRD_DETAIL of the first gltChmc row whose STLGRD equals the given grade.
        /// </summary>
        public static string GetSTLGrp(string strStl)
        {
            string r = gltChmc.Where(p => p.STLGRD == strStl).FirstOrDefault().STEEL_GRD_DETAIL;
            return r;
        }
        #endregion
        #region 优化过程

        #region 优化数据
        /// <summary>
        /// 优化数据
        /// </summary>
        /// <param name="tSlab"></param>
        /// <param name="tpg"></param>
        /// <param name="intMax"></param>
        /// <param name="flag"></param>
        public static void GetMaxGrp(TB_SLAB tSlab, ref TB_PLATE_GRP tpg, decimal intMax, decimal flag, decimal OverFLG)
        {
            // Holds the three brace-wrapped arguments for OR_T.Main: the piece codes, the piece
            // lengths and the length budget.
            string[] strAry = new string[3];
            decimal HEADLEN = 0;
            decimal decFl = 0;
            decimal HeadLen = 0;
            decimal HeadCropLen = 0;
            decimal TailLen = 0;
            decimal SpeRestraint = 0;
            // Pieces are sorted widest first, then longest. The TMP and ACT lists are emptied so
            // that results from an earlier call cannot reach the width and crop lookups.
            tpg.CRU_PIEs = tpg.CRU_PIEs.OrderByDescending(p => p.ORD_WID).ThenByDescending(p => p.ORD_LEN).ToList();
            tpg.CRU_PIEs_TMP = new List<TB_PLATE_FIC>();
            tpg.CRU_PIEs_ACT = new List<TB_PLATE_FIC>();
            #region 宽度计算
            decimal decCalWid = GetCalWidALL(tpg, tSlab);
            tpg.CAL_WID = decCalWid;
            #endregion
            // These resets mean an early return leaves SLAB_LEN at 0 and FL null.
            tpg.FL = null;
            tpg.SLAB_LEN = 0;
            tpg.FLG_BTF = "0";
            #region 宽展比超限
            // This ratio divides by slab WID, not ORG_WID. It may not exceed 1.8001 for THK of 360
            // or more, or 2.0001 otherwise; beyond that the method logs and returns with nothing
            // selected.
            decimal decWidRatio = tpg.CAL_WID / tSlab.WID;
            if (tSlab.THK >= 360)
            {
                #region 
                if (decWidRatio > Convert.ToDecimal(1.8001))
                {
                    logger.InfoFormat("#####宽展比超了{0}，{1},{2}", tpg.CAL_WID, tSlab.WID, tSlab.SLAB_NO);
                    return;
                }
                #endregion

            }
            else
            {
                if (decWidRatio > Convert.ToDecimal(2.0001))
                {
                    logger.InfoFormat("#####宽展比超了{0}，{1},{2}", tpg.CAL_WID, tSlab.WID, tSlab.SLAB_NO);
                    return;
                }
            }
            #endregion
            // sum is the length budget. The call also fills HEADLEN, HeadCropLen, TailLen and
            // SpeRestraint through ref.
            decimal sum = GetLenHeadTailCropTemp1(tpg, tSlab, intMax, ref HEADLEN, ref HeadCropLen, ref TailLen, flag, ref SpeRestraint);
            StringBuilder SbId = new StringBuilder();
            StringBuilder SbLen = new StringBuilder();
            List<decimal> lstLen = new List<decimal>();
            decimal decTail = 0;
            TB_PLATE_FIC Addtpf = tpg.CRU_PIEs.FirstOrDefault();
            // For these three grades, decTail is seeded from the glAddPlateCount row that matches
            // the heat, and the thickness and standard of the first piece.
            if ((tpg.STLGRD == "B20072NMQT9" || tpg.STLGRD == "B20072NMQT6") || tpg.STLGRD == "B19110M2CRA")
            {
                if (glAddPlateCount.Where(p => p.HEAT_NO == tSlab.HEAT_NO && p.THK == Addtpf.ORD_THK && p.aply_stdspec == Addtpf.Order.STDSPEC).Count() > 0)
                {
                    decTail = glAddPlateCount.Where(p => p.HEAT_NO == tSlab.HEAT_NO && p.THK == Addtpf.ORD_THK && p.aply_stdspec == Addtpf.Order.STDSPEC).FirstOrDefault().COUNT;
                }
                else
                {
                    decTail = 0;
                }
            }
            // Pieces are visited by earliest customer delivery date, so earlier orders enter the
            // lists first.
            foreach (var tpf in tpg.CRU_PIEs.OrderBy(p => p.Order.CUST_DEL_TO_DATE))
            {
                // ORD_LEN is reset from the order on each call, because size kind "02" overrides
                // it just below.
                tpf.ORD_LEN = tpf.Order.ORD_LEN;
                #region 去除不够定尺的订单
                // Pieces whose code is in glLtPlate are skipped. When PL_CDs is set, its first two
                // entries are checked instead of PL_CD.
                if (tpf.PL_CDs != null)
                {
                    if (glLtPlate.Contains(tpf.PL_CDs[0]) || glLtPlate.Contains(tpf.PL_CDs[1]))
                        continue;
                }
                else
                {
                    if (glLtPlate.Contains(tpf.PL_CD))
                        continue;
                }
                #endregion
                 // Pieces with OVER_FLG "1" are considered only when OverFLG is 1 or more.
                 if (OverFLG < 1 && tpf.OVER_FLG == "1")
                    continue;
                // For size kind "02" the length is the minimum plus 70 when the standard contains
                // "-THB", otherwise the minimum plus 200.
                if (tpf.Order.SIZE_KND == "02")
                {
                    if (tpf.Order.STDSPEC.Contains("-THB"))
                        tpf.ORD_LEN = tpf.Order.ORD_LEN_MIN + 70;
                    else
                        tpf.ORD_LEN = tpf.Order.ORD_LEN_MIN + 200;
                }
                //选取特殊钢种
                if (decTail > 0)
                {
                    // For these grades, only one even-numbered item passes. With decTail 0, item 2
                    // is kept and raises decTail to 1, so item 4 is then skipped.
                    if (((tpf.STLGRD == "B20072NMQT9" || tpf.STLGRD == "B20072NMQT6") || tpf.STLGRD == "B19110M2CRA") && tpf.ORD_ITEM.ToInt() % 2 == 0)
                    {
                        continue;
                    }

                }
                if (((tpf.STLGRD == "B20072NMQT9" || tpf.STLGRD == "B20072NMQT6") || tpf.STLGRD == "B19110M2CRA") && tpf.ORD_ITEM.ToInt() % 2 == 0)
                {
                    decTail = decTail + 1;
                }
                // Caps repeats of one length. With sum 30000 and ORD_LEN 8000 the limit is 3.75,
                // so four copies pass and a fifth (count 4) is skipped.
                if (Convert.ToDecimal(lstLen.Where(p => p == tpf.ORD_LEN).Count()) > sum / tpf.ORD_LEN)
                    continue;
                SbId.Append(tpf.PL_CD + ",");
                // Every listed length includes HEADLEN. When SMP_LOT_UNIT is "C", the sample
                // length SMP_LEN is added as well.
                if (gltQltyMatr.Where(p => p.ORD_NO == tpf.ORD_NO && p.ORD_ITEM == tpf.ORD_ITEM).FirstOrDefault().SMP_LOT_UNIT == "C")
                {
                    SbLen.Append((tpf.ORD_LEN + HEADLEN + gltQltyMatr.Where(p => p.ORD_NO == tpf.ORD_NO && p.ORD_ITEM == tpf.ORD_ITEM).FirstOrDefault().SMP_LEN).ToString() + ",");
                }
                else
                {
                    SbLen.Append((tpf.ORD_LEN + HEADLEN).ToString() + ",");
                }
                lstLen.Add(tpf.ORD_LEN);
            }
            tpg.CRU_PIEs_TMP = new List<TB_PLATE_FIC>();
            tpg.CRU_PIEs_ACT = new List<TB_PLATE_FIC>();
            if (SbId.Length > 0)
            {
                // Each list loses its trailing comma and is wrapped in braces, for example
                // "{A,B}", "{8150,9150}", "{30000}".
                strAry[0] = "{" + SbId.ToString().Substring(0, SbId.Length - 1) + "}";
                strAry[1] = "{" + SbLen.ToString().Substring(0, SbLen.Length - 1) + "}";
                strAry[2] = "{" + sum.ToString() + "}";
                var paras = OR_T.Main(strAry);
                tpg.CRU_PIEs_TMP = new List<TB_PLATE_FIC>();
                // Each code in the first value of the result marks the matching piece with USE_FLG
                // 1 and adds it to CRU_PIEs_TMP.
                foreach (string strRowNum in paras.Values.First())
                {
                    tpg.CRU_PIEs.Where(e => e.PL_CD == strRowNum).FirstOrDefault().USE_FLG = 1;
                    tpg.CRU_PIEs_TMP.Add(tpg.CRU_PIEs.Where(e => e.PL_CD == strRowNum).FirstOrDefault());
                }
                if (tpg.CRU_PIEs_TMP.Count() > 0)
                {
                    //计算实际宽度
                    tpg.CAL_WID = GetCalWid(tpg, tSlab);
                    // After the width is recomputed from the selected pieces, a width up to 20
                    // below slab width is raised to slab width, with half the gap added to
                    // WID_MRGIN. Example: 2490 against 2500 adds 5 to WID_MRGIN.
                    if (tpg.CAL_WID < tSlab.WID && tpg.CAL_WID + 20 >= tSlab.WID)
                    {
                        tpg.WID_MRGIN += (tSlab.WID - tpg.CAL_WID) / 2;
                        tpg.CAL_WID = tSlab.WID;
                    }
                    // decFl and HeadLen are filled by ref here and refilled by the second call
                    // after CAL_THK changes.
                    tpg.MAX_LEN = GetPieceLen(tSlab, tpg, ref decFl, ref HeadLen);
                    //计算定尺长度
                    decimal decMaxLen = tpg.MAX_LEN * (tpg.CAL_WID / 1000) * (tpg.CAL_THK / 1000) / (tSlab.THK / 1000 * (tSlab.WID / 1000));
                    // decMaxLen converts MAX_LEN to slab length by the ratio of plate to slab
                    // cross-section, then enlarges it for the ScaleLoss percentage.
                    decMaxLen = decMaxLen / (1 - ScaleLoss / 100);

                    // Removes 20 slab-length units when SpeRestraint equals sum, otherwise 8,
                    // converted to plate length by the slab-to-plate cross-section ratio.
                    if (SpeRestraint == sum)
                        sum -= Convert.ToDecimal(20.0) * tSlab.WID * tSlab.THK / tpg.CAL_THK / tpg.CAL_WID;
                    else
                        sum -= Convert.ToDecimal(8.0) * tSlab.WID * tSlab.THK / tpg.CAL_THK / tpg.CAL_WID;
                    TB_PLATE_FIC tpf = tpg.CRU_PIEs_TMP.FirstOrDefault();
                    // The piece length is taken out of the budget and two HeadLen are added back.
                    sum = sum - tpg.MAX_LEN + HeadLen * 2;
                    if (gltQltyMatr.Where(p => p.ORD_NO == tpf.ORD_NO && p.ORD_ITEM == tpf.ORD_ITEM).FirstOrDefault().SMP_LOT_UNIT == "C")
                    {
                        sum += tpg.SAMP_LEN;
                    }

                    // For a slab with REM_LEN above 6000 whose decMaxLen is under half of it, the
                    // budget is capped at that remaining half, converted to plate length.
                    if (tSlab.REM_LEN > 6000 && decMaxLen < tSlab.REM_LEN / 2)
                    {
                        decimal dec = (tSlab.REM_LEN / 2 - decMaxLen) * tSlab.WID * tSlab.THK / tpg.CAL_THK / tpg.CAL_WID;
                        if (sum > dec)
                            sum = dec;
                    }
                    sum = Math.Floor(sum);
                    #region 头尾去除数修值
                    sum = SizeChange(tSlab, tpg, sum, decMaxLen);

                    // ACT keeps the selected pieces in the same widest-then-longest order as
                    // CRU_PIEs.
                    tpg.CRU_PIEs_ACT = tpg.CRU_PIEs_TMP.OrderByDescending(p => p.ORD_WID).ThenByDescending(p => p.ORD_LEN).ToList();
                    #endregion
                    // Thickness becomes the largest ROLL_THK of the selected pieces, so MAX_LEN is
                    // recomputed with it.
                    tpg.CAL_THK = tpg.CRU_PIEs_ACT.Max(p => p.ROLL_THK);
                    //获取实际的定尺长度
                    tpg.MAX_LEN = GetPieceLen(tSlab, tpg, ref decFl, ref HeadLen);

                    // HEAD_LEN and TAIL_LEN both receive HeadLen.
                    tpg.HEAD_LEN = HeadLen;
                    tpg.CAL_LEN = decFl;
                    tpg.TAIL_LEN = HeadLen;
                    // This weight uses a fixed 7.85, not the gravity lookup of SetSubNum.
                    tpg.MAX_WGT = tpg.CAL_THK / 1000 * (tpg.CAL_WID / 1000) * (tpg.MAX_LEN / 1000) * Convert.ToDecimal(7.85);
                    tpg.SLAB_WID = tSlab.WID;
                    // The 7.85 cancels out, so SLAB_LEN equals MAX_LEN * CAL_THK * CAL_WID / (THK
                    // * WID) before the scale-loss division.
                    tpg.SLAB_LEN = tpg.MAX_WGT / (Convert.ToDecimal(7.85) * tSlab.THK / 1000 * (tSlab.WID / 1000)) * 1000;
                    tpg.SLAB_LEN = tpg.SLAB_LEN / (1 - ScaleLoss / 100);
                    // When the width is up to 20 below slab width, the width ratio is left out of
                    // the slab length.
                    if (tpg.CAL_WID < tSlab.WID && tpg.CAL_WID + 20 >= tSlab.WID)
                    {
                        tpg.SLAB_LEN = tpg.MAX_LEN * tpg.CAL_THK / tSlab.THK;
                        tpg.SLAB_LEN = tpg.SLAB_LEN / (1 - ScaleLoss / 100);
                    }
                    // The group takes the earliest delivery date among its selected pieces.
                    tpg.CUST_DEL_TO_DATE = tpg.CRU_PIEs_ACT.Min(p => p.Order.CUST_DEL_TO_DATE);
                    // A zero MAX_LEN empties ACT, so length compensation and the check below are
                    // skipped.
                    if (tpg.MAX_LEN == 0)
                        tpg.CRU_PIEs_ACT.Clear();
                    if (tpg.CRU_PIEs_ACT.Count() > 0)
                    {
                        // These run only when pieces remain selected; 80 and -10 are passed to
                        // ChkLenCCL as given.
                        LenthCompenstation(tSlab, tpg);
                        ChkLenCCL(tpg, tSlab, 80, -10);
                    }
                }
            }
        }
        #endregion

        #endregion
    }
}
