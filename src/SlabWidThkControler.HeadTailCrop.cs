/*
 * Records a chosen set of slab cut pieces back into shared static working lists, and works out how
 * much rolled length a plate group can take from a slab. SaveBackFbSlabDes takes the cut records
 * of one slab and marks them as assigned. It fills in process codes and requirement numbers,
 * lowers the remaining length and weight of the stock slab, uses up requirement rows, plate
 * entries and the per-order shortfall, and can add a record for the leftover slab.
 * GetLenHeadTailCropTemp turns the slab's remaining weight into a rolled length, then subtracts
 * head/tail crop and sample lengths and caps the result by intMax and by slab-length ratio rules.
 * Both methods read and change static collections of the partial class, so their results depend on
 * what earlier calls have put there.
 */
using SlabHandle.Enity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SlabHandle
{
    public partial class SlabWidThkControler
    {
        /// <summary>
        /// 计算片载货的坯料重量需要提前设置下面的参数: 
        /// gltWidThkSlab：切片可用库存
        /// gltOrder：母排母卷
        /// glAllPlatePic：当前大排信息
        /// gltQltyMatr：质量试料准备
        /// gltEpPlatelenM：板材定尺(实收率参考)
        /// ScaleLoss：加热损失
        /// glFbSlabDes : 当前已分配切片坯料
        /// glLtSlab : 已切片坯料
        /// SUB_LACK : 小卷缺量
        /// </summary>
        /// <param name="ltFbSlabDes"></param>
        public static void SaveBackFbSlabDes(List<FP_SLAB_DES> ltFbSlabDes)
        {
            // Every record in this call gets the same date and time stamp, taken once from the
            // static date value.
            var dateNow = date.ToString("yyyyMMdd");
            var timeNow = date.ToString("HHmmss");
            // The first record's SLAB_NO selects the stock slab, so all records passed in are
            // treated as cuts of that one slab; its REM_LEN and REM_WGT are changed below and
            // decide the leftover record at the end.
            var iSlab = gltWidThkSlab.Where(p => p.SLAB_NO == ltFbSlabDes[0].SLAB_NO).FirstOrDefault();
            //更新之前取出的FbSlabDes的原始信息
            foreach (var ifsd_T in ltFbSlabDes)
            {
                //状态变成分配
                ifsd_T.SUB_KND = "1";
                ifsd_T.INS_DATE = dateNow;
                ifsd_T.INS_TIME = timeNow;
                // The whole-slab record (BLOCK_SEQ and SEQ both "00") gets the slab's original
                // sizes and the remaining length and weight after its own WGT is removed.
                if (ifsd_T.BLOCK_SEQ == "00" && ifsd_T.SEQ == "00")
                {
                    if (iSlab.PROC_CD == "CAD")
                    {
                        ifsd_T.PROC_CD = "CAD";
                        ifsd_T.BEF_PROC_CD = "CAA";
                    }
                    else
                    {
                        ifsd_T.PROC_CD = "CAA";
                        ifsd_T.BEF_PROC_CD = "CAC";
                    }
                    ifsd_T.PLT = "C2";
                    ifsd_T.ORG_LEN = iSlab.LEN;
                    ifsd_T.ORG_WGT = iSlab.WGT;
                    ifsd_T.ORG_WID = iSlab.WID;
                    ifsd_T.ORG_THK = iSlab.THK;
                    ifsd_T.REC_STS = "2";
                    ifsd_T.REM_WGT = iSlab.WGT - ifsd_T.WGT;
                    // Length removed = WGT / (THK/1000 × WID/1000 × 7.85) × 1000; with THK 250 and
                    // WID 2000 the divisor is 3.925, so a WGT of 3.925 takes 1000 off LEN.
                    ifsd_T.REM_LEN = iSlab.LEN - (ifsd_T.WGT / Convert.ToDecimal((iSlab.THK / 1000) * (iSlab.WID / 1000) * Convert.ToDecimal(7.85))) * 1000;
                    ifsd_T.SUB_KND = "1";
                    // The same figure is written onto the stock slab; with several whole-slab
                    // records, the last one processed wins, since each is measured from the full
                    // LEN and WGT.
                    iSlab.REM_LEN = iSlab.LEN - (ifsd_T.WGT / Convert.ToDecimal((iSlab.THK / 1000) * (iSlab.WID / 1000) * Convert.ToDecimal(7.85))) * 1000;
                    iSlab.REM_WGT = iSlab.WGT - ifsd_T.WGT;
                }
                // Piece records (both sequence numbers non-zero) take a requirement number,
                // process codes, and reduce the order's shortfall.
                if (ifsd_T.BLOCK_SEQ != "00" && ifsd_T.SEQ != "00")
                {
                    //生成区间切片号
                    var reqSeqNo = SlabWidThkService.GetSlabNo(ifsd_T);
                    //选用需求片
                    if (glEpReqSlabD.Where(p => p.BLOCK_SEQ != "00" && p.SEQ != "00" && p.ORD_NO == ifsd_T.ORD_NO && p.ORD_ITEM == ifsd_T.ORD_ITEM && p.USE_FLG != "1").Count() > 0)
                    {
                        // The first unused matching requirement row replaces the generated number
                        // and is flagged "1", so the next piece of the same order item takes the
                        // next free row.
                        reqSeqNo = glEpReqSlabD.Where(p => p.BLOCK_SEQ != "00" && p.SEQ != "00" && p.ORD_NO == ifsd_T.ORD_NO && p.ORD_ITEM == ifsd_T.ORD_ITEM && p.USE_FLG != "1").FirstOrDefault().REQ_SEQ_NO;
                        glEpReqSlabD.Where(p => p.BLOCK_SEQ != "00" && p.SEQ != "00" && p.ORD_NO == ifsd_T.ORD_NO && p.ORD_ITEM == ifsd_T.ORD_ITEM && p.USE_FLG != "1").FirstOrDefault().USE_FLG = "1";
                    }
                    ifsd_T.REQ_SEQ_NO = reqSeqNo;

                    ifsd_T.REC_STS = "2";
                    if (iSlab.PROC_CD == "CAD")
                    {
                        ifsd_T.PROC_CD = "CAD";
                        ifsd_T.BEF_PROC_CD = "CAA";
                    }
                    else
                    {
                        ifsd_T.PROC_CD = "CAA";
                        ifsd_T.BEF_PROC_CD = "CAC";
                    }
                    //更新小卷缺量
                    if (SUB_LACK.ContainsKey(ifsd_T.ORD_NO + "-" + ifsd_T.ORD_ITEM))
                    {
                        // The shortfall drops by the piece length above the order's minimum plus
                        // 200; LEN 5000 with ORD_LEN_MIN 3000 lowers it by 2200.
                        SUB_LACK[ifsd_T.ORD_NO + "-" + ifsd_T.ORD_ITEM] -= (ifsd_T.LEN - gltOrder.Where(p => p.ORD_NO == ifsd_T.ORD_NO && p.ORD_ITEM == ifsd_T.ORD_ITEM).FirstOrDefault().ORD_LEN_MIN + 200);
                    }
                }
                //如果区间号大于0且分段号等于0则赋值需求序号（小分段时用）
                if (ifsd_T.BLOCK_SEQ != "00" && ifsd_T.SEQ == "00")
                {
                    var reqSeqNo = SlabWidThkService.GetSlabNo(ifsd_T);
                    ifsd_T.REQ_SEQ_NO = reqSeqNo;

                    ifsd_T.REC_STS = "2";
                    if (iSlab.PROC_CD == "CAD")
                    {
                        ifsd_T.PROC_CD = "CAD";
                        ifsd_T.BEF_PROC_CD = "CAA";
                    }
                    else
                    {
                        ifsd_T.PROC_CD = "CAA";
                        ifsd_T.BEF_PROC_CD = "CAC";
                    }
                }

                // Every record passed in ends up in glFbSlabDes_T, whichever branch it took.
                glFbSlabDes_T.Add(ifsd_T);
            }
            ltFbSlabDes[0].SUB_KND = "1";
            // The slab number goes into glLtSlab.
            glLtSlab.Add(ltFbSlabDes[0].SLAB_NO);
            //更新大排号
            var ltForPlate = new List<string>();
            foreach (var item in ltFbSlabDes.Where(p => p.BLOCK_SEQ != "00" && p.SEQ != "00").ToList())
            {
                // Each order item is handled once, even when several pieces share it.
                if (ltForPlate.Contains(item.ORD_NO + "-" + item.ORD_ITEM))
                    continue;
                // The count of this slab's piece records for the order in glFbSlabDes sets how
                // many still-unused plates of that order are marked as used.
                var iFa = glFbSlabDes.Where(p => p.SLAB_NO == item.SLAB_NO && p.BLOCK_SEQ != "00" && p.SEQ != "00" && p.ORD_NO == item.ORD_NO && p.ORD_ITEM == item.ORD_ITEM).Count();

                ltForPlate.Add(item.ORD_NO + "-" + item.ORD_ITEM);
                foreach (var ipp in glAllPlatePic.Where(p => p.ORD_NO == item.ORD_NO && p.ORD_ITEM == item.ORD_ITEM && !glLtPlate.Contains(p.PL_CD)))
                {
                    if (iFa == 0)
                        break;
                    ipp.USE_FLG = 1;
                    // Adding PL_CD to glLtPlate keeps the same plate from being picked again by
                    // this or later calls.
                    glLtPlate.Add(ipp.PL_CD);
                    iFa = iFa - 1;
                }
            }
            //生成剩余板坯
            if (iSlab.REM_LEN > 2500 && iSlab.WID > 1600 || iSlab.REM_LEN > 1600 && iSlab.WID > 2500)
            {
                // The new leftover record numbers on from the highest SLAB_CUT_SEQ of the slab's
                // whole-slab records: "03" becomes 4, padded to "04".
                var maxSeq = Convert.ToInt32(glFbSlabDes.Where(p => p.SLAB_NO == ltFbSlabDes[0].SLAB_NO && p.BLOCK_SEQ == "00" && p.SEQ == "00").OrderByDescending(p => p.SLAB_CUT_SEQ).FirstOrDefault().SLAB_CUT_SEQ);
                // Since && binds tighter than ||, a leftover is made when REM_LEN > 2500 with WID
                // > 1600, or REM_LEN > 1600 with WID > 2500; REM_LEN 2000 with WID 2600 qualifies.
                var t = new FP_SLAB_DES
                {
                    SLAB_NO = iSlab.SLAB_NO,
                    BLOCK_SEQ = "00",
                    SEQ = "00",
                    SLAB_CUT_SEQ = (++maxSeq).ToString().PadLeft(2, Convert.ToChar("0")),
                    PROC_CD = "CAC",
                    BEF_PROC_CD = "CAC",
                    INS_DATE = dateNow,
                    INS_TIME = timeNow,
                    ORD_NO = glFbSlabDes_T.Where(p => p.SLAB_NO == iSlab.SLAB_NO && p.SLAB_CUT_SEQ == "01" && p.BLOCK_SEQ == "00" && p.SEQ == "00").FirstOrDefault().ORD_NO,
                    ORD_ITEM = glFbSlabDes_T.Where(p => p.SLAB_NO == iSlab.SLAB_NO && p.SLAB_CUT_SEQ == "01" && p.BLOCK_SEQ == "00" && p.SEQ == "00").FirstOrDefault().ORD_ITEM,
                    STLGRD = iSlab.STLGRD,
                    ORD_FL = "2",
                    PLT = "C2",
                    SLAB_LEN = iSlab.REM_LEN,
                    SLAB_WGT = iSlab.REM_WGT,
                    REM_LEN = iSlab.REM_LEN,
                    REM_WGT = iSlab.REM_WGT
                };
                glFbSlabDes_T.Add(t);
            }
        }

        /// <summary>
        /// Returns the usable length after crop and samples, and sets decSamp, headLen, cutLoss and
        /// FLen through ref; flag 1 or 2 splits the length into halves or thirds.
        /// </summary>
        public static decimal GetLenHeadTailCropTemp(TB_PLATE_GRP tpg, TB_SLAB tSlab, decimal intMax,ref decimal cutLoss,ref decimal decSamp,ref decimal headLen,decimal flag,ref decimal FLen)
        {
            decimal len = 0;
            try
            {
                decimal cropWdth = 0;
                decimal sampLen = 0;

                // A CAL_WID up to 20 narrower than the slab snaps to the slab width: CAL_WID 1985
                // with WID 2000 gives 2000, 1970 stays 1970, 2010 stays 2010.
                cropWdth = tpg.CAL_WID < tSlab.WID && tpg.CAL_WID + 20 >= tSlab.WID ? tSlab.WID : tpg.CAL_WID;

                // Sample lengths come from the first quality row of the order of the group's first
                // piece; SMP_LOT_UNIT "C" sets the end sample to 0, while the mid sample is always
                // subtracted.
                decSamp = gltQltyMatr
                    .Where(p => p.ORD_NO == tpg.CRU_PIEs.FirstOrDefault().Order.ORD_NO && p.ORD_ITEM == tpg.CRU_PIEs.FirstOrDefault().Order.ORD_ITEM).FirstOrDefault().SMP_LEN;
                if (gltQltyMatr
                    .Where(p => p.ORD_NO == tpg.CRU_PIEs.FirstOrDefault().Order.ORD_NO && p.ORD_ITEM == tpg.CRU_PIEs.FirstOrDefault().Order.ORD_ITEM).FirstOrDefault().SMP_LOT_UNIT == "C")
                {
                    decSamp = 0;
                }
                sampLen = gltQltyMatr
                    .Where(p => p.ORD_NO == tpg.CRU_PIEs.FirstOrDefault().Order.ORD_NO && p.ORD_ITEM == tpg.CRU_PIEs.FirstOrDefault().Order.ORD_ITEM).FirstOrDefault().MID_SMP_LEN;


                // Rolled length from weight: REM_WGT 19.625, ScaleLoss 1, CAL_THK 50 and width
                // 2500 give 19.625 × 0.99 / 0.98125 × 1000 = 19800.
                tpg.CAL_LEN =
                    tSlab.REM_WGT * (1 - ScaleLoss / 100)
                    / (Convert.ToDecimal(7.85) * (tpg.CAL_THK / 1000) * (cropWdth / 1000))
                    * 1000;

                // When the group's SLAB_LEN exceeds the slab's REM_LEN by more than 15, one extra
                // percent of loss is taken.
                if (tpg.SLAB_LEN > tSlab.REM_LEN + 15)
                //long  长度=总重*(1- 加热损失)/比重/板厚/板宽+(1+0.1%)
                {
                    tpg.CAL_LEN =
                        tSlab.REM_WGT * (1 - (ScaleLoss + 1) / 100)
                        / (Convert.ToDecimal(7.85) * (tpg.CAL_THK / 1000) * (cropWdth / 1000))
                        * 1000;
                }

                if (flag == 1)
                {
                    // The added term converts 100 of slab length to rolled length by cross-section
                    // ratio: THK 250, WID 2000, CAL_THK 50, width 2500 and no loss give 100 ×
                    // 500000 / 125000 = 400.
                    tpg.CAL_LEN = tpg.CAL_LEN / 2 + 100 * (1 - ScaleLoss / 100) * tSlab.THK * tSlab.WID / (tpg.CAL_THK * cropWdth);
                }

                if (flag == 2)
                {
                    tpg.CAL_LEN = tpg.CAL_LEN / 3 + 100 * (1 - ScaleLoss / 100) * tSlab.THK * tSlab.WID / (tpg.CAL_THK * cropWdth);
                }

                // The crop length is doubled to get headLen.
                headLen =
                    GetLenHeadTailCrop(tpg, tSlab)
                    * 2;
               // The difference is rounded before the samples are subtracted, and FLen keeps this
               // uncapped value.
               len = Math.Round(tpg.CAL_LEN - headLen) - decSamp - sampLen;
                FLen = len;

                // CAL_LEN is overwritten with intMax here, so tpg no longer holds the weight-based
                // length unless a rule below sets it again.
                tpg.CAL_LEN = intMax; // 重跑一次
                decimal maxHeadLen =
                    GetLenHeadTailCrop(tpg, tSlab)
                    * 2;

                // With intMax 30000, maxHeadLen 600, decSamp 300 and sampLen 0, len1 is 29100, and
                // a len of 32000 is cut down to that.
                decimal len1 = intMax - maxHeadLen - decSamp - sampLen;  // 做 掐头去尾及最大长

                // cutLoss is MAXI of the first C2 PLATELEN_M003 row whose thickness range [min,
                // max) holds tpg.THK, else 0; it does not enter len.
                cutLoss =
                       gltEpPlatelenM
                       .Where(p => p.PLT == "C2" && p.APLY_ITEM == "PLATELEN_M003" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).Count() > 0 ?
                       gltEpPlatelenM
                       .Where(p => p.PLT == "C2" && p.APLY_ITEM == "PLATELEN_M003" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK))
                       .FirstOrDefault().MAXI : 0; //这边组成尺寸项目写死了

                // headLen must be chosen before len is capped, because the comparison uses the
                // uncapped len.
                headLen = len > len1 ? maxHeadLen : headLen;

                len = len > len1 ? len1 : len; // 去掐头去尾时的长度


                #region 大卷切割非矩形进行调整

                // For slab sizes in the angle-width table, a crop width over CAL_WIDTH_MAX limits
                // the slab-length ratio to 4.85; this check uses maxHeadLen and does not divide by
                // the heat loss.
                if (gltAngleWidLimit.Where(p => p.SLAB_WIDTH == tSlab.ORG_WID && p.SLAB_THICK == tSlab.THK && p.SLAB_LENGTH_MIN <= tSlab.ORG_LEN && p.SLAB_LENGTH_MAX > tSlab.ORG_LEN).Count() > 0)
                {
                    if (cropWdth > gltAngleWidLimit.Where(p => p.SLAB_WIDTH == tSlab.ORG_WID && p.SLAB_THICK == tSlab.THK && p.SLAB_LENGTH_MIN <= tSlab.ORG_LEN && p.SLAB_LENGTH_MAX > tSlab.ORG_LEN).FirstOrDefault().CAL_WIDTH_MAX)
                    {
                        if (((tpg.CAL_THK / 1000 * (cropWdth / 1000)) * (len + maxHeadLen + decSamp) / (tSlab.WID / 1000 * tSlab.THK / 1000) / 1000) > Convert.ToDecimal(4.85))
                        {
                            tpg.CAL_LEN = 4850 * (1 - ScaleLoss / 100) * tSlab.WID / 1000 * tSlab.THK / 1000 / ((tpg.CAL_THK / 1000) * (cropWdth / 1000));
                            headLen = GetLenHeadTailCrop(tpg, tSlab) * 2;
                            len = tpg.CAL_LEN - headLen - decSamp - sampLen;
                        }
                    }
                }

                #endregion


                // 修改定尺超切

                #region

                var iBoardWidRatio = cropWdth / tSlab.WID;

                // Slab length needed, divided by 1000: CAL_THK 50, width 2500, len + headLen +
                // decSamp 16000, slab 2000 × 250 gives 0.125 × 16000 / 0.5 / 1000 = 4.0.
                var iRatio = (tpg.CAL_THK / 1000 * (cropWdth / 1000)) * (len + headLen + decSamp) / (tSlab.WID / 1000 * tSlab.THK / 1000) / 1000;

                // 调整规则0：按加热损失折算
                iRatio /= (1 - ScaleLoss / 100);

                #region 调整规则2
                // 调整规则2：
                if (iBoardWidRatio >= Convert.ToDecimal(1.03))
                {
                    // iRatio is not recomputed after a rule fires, so every later rule is tested
                    // against the same value, and the last rule that matches sets len.
                    if (iRatio > Convert.ToDecimal(4.85))
                    {
                        // Each rule sets CAL_LEN to the rolled length made from the capped slab
                        // length, then recomputes headLen and len from it.
                        tpg.CAL_LEN = 4850 * (1 - ScaleLoss / 100) * tSlab.WID / 1000 * tSlab.THK / 1000 / ((tpg.CAL_THK / 1000) * (cropWdth / 1000));
                        headLen = GetLenHeadTailCrop(tpg, tSlab) * 2;
                        len = tpg.CAL_LEN - headLen - decSamp - sampLen;
                    }
                }
                #endregion

                #region 调整规则3
                // 调整规则3：
                if (tSlab.THK < 370 && iBoardWidRatio > Convert.ToDecimal(1.4))
                {
                    // A wide-ratio cap for slabs thinner than 370.
                    if (iRatio > Convert.ToDecimal(4.6))
                    {
                        tpg.CAL_LEN = 4600 * (1 - ScaleLoss / 100) * tSlab.WID / 1000 * tSlab.THK / 1000 / ((tpg.CAL_THK / 1000) * (cropWdth / 1000));
                        headLen = GetLenHeadTailCrop(tpg, tSlab) * 2;
                        len = tpg.CAL_LEN - headLen - decSamp - sampLen;
                    }
                }
                #endregion

                #region 调整规则4
                // 调整规则4：
                if (tSlab.THK >= 370 && iBoardWidRatio > Convert.ToDecimal(1.6))
                {
                    // Same 4.6 cap for slabs of 370 or more, at a higher width ratio.
                    if (iRatio > Convert.ToDecimal(4.6))
                    {
                        tpg.CAL_LEN = 4600 * (1 - ScaleLoss / 100) * tSlab.WID / 1000 * tSlab.THK / 1000 / ((tpg.CAL_THK / 1000) * (cropWdth / 1000));
                        headLen = GetLenHeadTailCrop(tpg, tSlab) * 2;
                        len = tpg.CAL_LEN - headLen - decSamp - sampLen;
                    }
                }
                #endregion

                #region 调整规则5
                // 调整规则5：
                if (iRatio > Convert.ToDecimal(4.5) && tSlab.THK <= 460)
                {
                    // With no loss, WID 2000, THK 250, CAL_THK 50 and width 2500, the 4500 cap
                    // gives 4500 × 0.5 / 0.125 = 18000.
                    tpg.CAL_LEN = 4500 * (1 - ScaleLoss / 100) * tSlab.WID / 1000 * tSlab.THK / 1000 / ((tpg.CAL_THK / 1000) * (cropWdth / 1000));
                    headLen = GetLenHeadTailCrop(tpg, tSlab) * 2;
                    len = tpg.CAL_LEN - headLen - decSamp - sampLen;
                }
                #endregion

                #region 调整规则6
                // 调整规则6：
                if (iRatio > Convert.ToDecimal(4.4) && tSlab.THK == 460)
                {
                    // A 460 slab also meets rule 5's THK ≤ 460 test, so when iRatio is over 4.5
                    // this 4400 cap replaces it.
                    tpg.CAL_LEN = 4400 * (1 - ScaleLoss / 100) * tSlab.WID / 1000 * tSlab.THK / 1000 / ((tpg.CAL_THK / 1000) * (cropWdth / 1000));
                    headLen = GetLenHeadTailCrop(tpg, tSlab) * 2;
                    len = tpg.CAL_LEN - headLen - decSamp - sampLen;
                }
                #endregion

                #region 调整规则7
                // 调整规则7：
                if (iRatio > Convert.ToDecimal(4) && tSlab.THK < 160)
                {
                    // A 4000 cap for slabs thinner than 160.
                    tpg.CAL_LEN = 4000 * (1 - ScaleLoss / 100) * tSlab.WID / 1000 * tSlab.THK / 1000 / ((tpg.CAL_THK / 1000) * (cropWdth / 1000));
                    headLen = GetLenHeadTailCrop(tpg, tSlab) * 2;
                    len = tpg.CAL_LEN - headLen - decSamp - sampLen;
                }
                #endregion

                #region 调整规则79
                // 调整规则79：
                if (tSlab.WID > 2800)
                {
                    // Slabs wider than 2800 are capped at 2800.
                    if (iRatio > Convert.ToDecimal(2.8))
                    {
                        tpg.CAL_LEN = 2800 * (1 - ScaleLoss / 100) * tSlab.WID / 1000 * tSlab.THK / 1000 / ((tpg.CAL_THK / 1000) * (cropWdth / 1000));
                        headLen = GetLenHeadTailCrop(tpg, tSlab) * 2;
                        len = tpg.CAL_LEN - headLen - decSamp - sampLen;
                    }
                }
                #endregion


                #endregion

                // len is rounded only here, after the rules, so values from the rules are not
                // rounded earlier.
                len = Math.Round(len);

            }
            catch (Exception e)
            {
                // Any exception, such as no quality row matching the order, makes the method
                // return 0, while the ref values set before the failure keep what they were given.
                return 0;
            }
            return len;
        }

    }
}
