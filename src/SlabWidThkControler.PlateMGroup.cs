/*
 * Groups a slab's plate pieces and turns them into plate groups with cut sizes. SetPlateMGroup
 * takes each ungrouped plate group as a seed and merges in other groups whose thickness ranges and
 * target thicknesses lie within 0.6 of it and whose steel grades or chemistry classes fit. It
 * gives each distinct merged group an ID from 1000 and passes only the first one on to
 * setMGroupInfo. The group overload of setMGroupInfo builds cutting candidates, each from one
 * piece or from two or three pieces side by side. The list overload turns candidates into groups
 * with width, length and maximum length. All of them read shared static tables filtered to plant
 * "C2".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using SlabHandle;
using log4net;
using SlabHandle.Enity;

namespace SlabHandle
{
    public partial class SlabWidThkControler
    {
        public static void SetPlateMGroup(IList<TB_PLATE_GRP> ltTbPlateUseGrp, TB_SLAB tSlab)
        {
            try
            {
                // IDs are handed out only to groups that are kept, so the first kept group gets
                // 1000, the next 1001, and so on.
                int PLGID = 1000;
                List<TB_PLATE_GRP> lstTbPlateGrp = new List<TB_PLATE_GRP>();
                // Seeds are the groups whose pieces all have null PL_CDs, in ascending CAL_WID
                // order; the inner loop uses the same filter, so every pair is tried from both
                // sides.
                foreach (TB_PLATE_GRP glt in ltTbPlateUseGrp.Where(p => p.CRU_PIEs.All(q => q.PL_CDs == null)).OrderBy(p => p.CAL_WID))
                {
                    // Chemistry rows match on the slab's grade and on a thickness range open at
                    // the bottom and closed at the top: a row for 20 to 30 matches THK 30 but not
                    // 20.
                    IList<CP_TELMEREX_CHMC_SL> glCpTelmerex = glCpTelmerexChmcSl.Where(p => p.ZZ_PLT == "C2"
                         && p.STLGRD == tSlab.STLGRD
                         && p.THK_MIN < glt.THK && p.THK_MAX >= glt.THK).ToList();

                    TB_PLATE_GRP tpg = new TB_PLATE_GRP();
                    // tpg collects the merged pieces and the narrowed range, while glt keeps its
                    // own range and THK for the tests below.
                    tpg = glt.DeepCopy();
                    // Counts merges into this seed; because the test runs after the increment, at
                    // most 8 groups are merged before the loop stops.
                    decimal intChkTimes = 0;
                    foreach (TB_PLATE_GRP lt in ltTbPlateUseGrp.Where(p => p.CRU_PIEs.All(q => q.PL_CDs == null)).OrderBy(p => p.CAL_WID))
                    {
                        if (lt.GRP_ID == glt.GRP_ID)
                            continue;

                        //--计算2个group的公共范围THK
                        decimal minMin = tpg.THK_MIN > lt.THK_MIN ? tpg.THK_MIN : lt.THK_MIN;
                        // minMin and maxMax bound the overlap of the seed's current range and
                        // lt's: 20–30 and 25–40 give 25–30.
                        decimal maxMax = tpg.THK_MAX < lt.THK_MAX ? tpg.THK_MAX : lt.THK_MAX;
                        // Identical ranges skip this test; otherwise lt is skipped when the
                        // overlap is under 0.6 wide (20–30 against 29.5–40 gives 0.5) or when
                        // glt's own range does not touch lt's.
                        if (!(tpg.THK_MIN == lt.THK_MIN && tpg.THK_MAX == lt.THK_MAX))
                        {
                            if ((maxMax - minMin < ConverDataToDecimal(0.6)) ||
                                (glt.THK_MAX < lt.THK_MIN) ||
                                (glt.THK_MIN > lt.THK_MAX))
                            {
                                continue;
                            }
                        }
                        //-- 公共范围THK内，2个group的min/max差值必须<0.6mm
                        if (!(glt.THK - ConverDataToDecimal(0.6) <= lt.THK && glt.THK + ConverDataToDecimal(0.6) >= lt.THK)) continue;

                        // After the target-thickness test (glt.THK 25 admits lt.THK 25.6 but not
                        // 25.7), the seed's class flag comes from its first matching chemistry
                        // row, or stays empty if there is none.
                        string strCLASS_FL = string.Empty;
                        if (glCpTelmerex.Where(q => q.STDSPEC == glt.STDSPEC).Count() > 0)
                        {
                            strCLASS_FL = glCpTelmerex.Where(q => q.STDSPEC == glt.STDSPEC).FirstOrDefault().CLASS_FL;
                        }
                        // The first way to merge: every piece in tpg has the slab's grade and so
                        // does lt, or all of tpg's pieces share one order STDSPEC, lt's STDSPEC
                        // equals glt's, and lt.ChkDiffStdl is "1".
                        bool bSingMode = false;
                        //-- 单机架compoud组钢种必须一致
                        if ((tpg.CRU_PIEs.Where(p => p.STLGRD != tSlab.STLGRD).Count() == 0 && lt.STLGRD == tSlab.STLGRD)
                            || (tpg.CRU_PIEs.GroupBy(p => p.Order.STDSPEC).Count() == 1 && lt.STDSPEC == glt.STDSPEC && lt.ChkDiffStdl=="1"))
                        {
                            bSingMode = true;
                        }
                        // The second way applies only when every tpg piece's STDSPEC and lt's
                        // STDSPEC have chemistry rows with the same class flag.
                        if (tpg.CRU_PIEs.All(p => glCpTelmerex.Where(q => q.STDSPEC == p.Order.STDSPEC
                            && q.CLASS_FL == strCLASS_FL).Count() > 0)
                           && glCpTelmerex.Where(q => q.STDSPEC == lt.STDSPEC
                                                   && q.CLASS_FL == strCLASS_FL).Count() > 0)
                        {
                            int STL_SEQ = glCpTelmerex.Where(q => q.STDSPEC == lt.STDSPEC
                                                        && q.CLASS_FL == strCLASS_FL).FirstOrDefault().STL_SEQ;
                            // STL_SEQ ends as the lowest sequence among lt and tpg's pieces: lt 3
                            // with pieces at 5 and 2 gives 2.
                            foreach (TB_PLATE_FIC tpf in tpg.CRU_PIEs)
                            {
                                STL_SEQ = glCpTelmerex.Where(p => p.STDSPEC == tpf.Order.STDSPEC
                                && p.CLASS_FL == strCLASS_FL).FirstOrDefault().STL_SEQ > STL_SEQ
                                ? STL_SEQ
                                : glCpTelmerex.Where(p => p.STDSPEC == tpf.Order.STDSPEC
                                && p.CLASS_FL == strCLASS_FL).FirstOrDefault().STL_SEQ;
                            }

                            // lt may merge if it holds that lowest sequence and its ChkDiffStdl is
                            // "1".
                            if (STL_SEQ == glCpTelmerex.Where(q => q.STDSPEC == lt.STDSPEC
                                                       && q.CLASS_FL == strCLASS_FL).FirstOrDefault().STL_SEQ&&lt.ChkDiffStdl=="1")
                            {
                                bSingMode = true;
                            }

                            // It may also merge if some tpg piece sits at the lowest sequence and
                            // passes ChkDiffStdl against the slab.
                            if (tpg.CRU_PIEs.Where(p => glCpTelmerex.Where(q => q.STDSPEC == p.Order.STDSPEC
                                && q.CLASS_FL == strCLASS_FL).FirstOrDefault().STL_SEQ == STL_SEQ && ChkDiffStdl(tSlab, p.Order)).Count() > 0) 
                            {
                                bSingMode = true; 
                            }
                        }
                        if (bSingMode)
                        {
                            intChkTimes++;
                            if (intChkTimes > 8) break;
                            //--加入group[s]
                            foreach (TB_PLATE_FIC tmpTpf in lt.CRU_PIEs)
                            {
                                TB_PLATE_FIC tmpObj = new TB_PLATE_FIC();
                                // Each merged piece is a copy whose ORD_LEN is reset from its
                                // order's ORD_LEN.
                                tmpObj = CopyToModel<TB_PLATE_FIC, TB_PLATE_FIC>(tmpTpf);
                                tmpObj.ORD_LEN = tmpObj.Order.ORD_LEN;
                                tpg.CRU_PIEs.Add(tmpObj);
                            }
                            //-- 重置group相应参数
                            tpg.THK_MIN = minMin;
                            // The compound range shrinks to the overlap, so later candidates are
                            // tested against this narrower range; CAL_THK keeps the larger value.
                            tpg.THK_MAX = maxMax;
                            tpg.CAL_THK = tpg.CAL_THK > lt.CAL_THK ? tpg.CAL_THK : lt.CAL_THK;
                        }
                    }
                    // A merged group is kept only if no kept group has the same THK_MIN and
                    // THK_MAX, so seeds that end up with the same range give one group, the first.
                    if (lstTbPlateGrp.Where(p => p.THK_MIN == tpg.THK_MIN && p.THK_MAX == tpg.THK_MAX).Count() == 0)
                    {
                        tpg.GRP_ID = PLGID++;
                        lstTbPlateGrp.Add(tpg);
                    }
                }

                // Only the first kept group goes on, which comes from the lowest-CAL_WID seed.
                setMGroupInfo(lstTbPlateGrp.FirstOrDefault(), tSlab);
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so the caller gets no sign of failure.
                logger.Error(ex);
            }
        }

        public static void setMGroupInfo(TB_PLATE_GRP tpg, TB_SLAB tSlab)
        {
            int PL_CD = 0;
            List<TB_PLATE_FIC> lstTbPlateFic = new List<TB_PLATE_FIC>();

            decimal cutLoss = gltEpPlatelenM.Where(p => p.PLT == "C2"
            && p.APLY_ITEM == "PLATELEN_M003"
            && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).Count() > 0
    ? gltEpPlatelenM.Where(p => p.PLT == "C2"
    && p.APLY_ITEM == "PLATELEN_M003"
    && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).FirstOrDefault().MAXI : decimal.Zero;
            // One single candidate per piece, numbered "1", "2" and so on; its PL_CDs holds the
            // source piece's own PL_CD.
            foreach (TB_PLATE_FIC TPF in tpg.CRU_PIEs)
            {
                //-- 1倍切分
                List<TB_PLATE_FIC> lstTpf = new List<TB_PLATE_FIC>();
                TB_PLATE_FIC tpf = new TB_PLATE_FIC();
                lstTpf.Add(TPF);
                tpf = CopyToModel<TB_PLATE_FIC, TB_PLATE_FIC>(TPF);
                tpf.PL_CD = (++PL_CD).ToString();
                tpf.PL_CDs = lstTpf.Select(p => p.PL_CD).ToList();
                lstTbPlateFic.Add(tpf);
            }
            foreach (TB_PLATE_FIC tpf_1 in tpg.CRU_PIEs)
            {
                // Every ordered pair of pieces with different CRU_ID is tried, so A with B and B
                // with A both appear.
                foreach (TB_PLATE_FIC tpf_2 in tpg.CRU_PIEs.Where(p => p.CRU_ID != tpf_1.CRU_ID))
                {
                    List<TB_PLATE_FIC> lstTmpTpf = new List<TB_PLATE_FIC>();

                    //-- 宽修剪
                    decimal WID1 = tpf_1.ORD_WID ;
                    decimal WID2 = tpf_2.ORD_WID ;
                    // If tpf_2 is more than 5000 shorter, a third piece is needed: the widest
                    // piece with null PL_CD whose width is below tpf_1's and within 5000 of it; if
                    // there is none, the list stays empty and the pair is dropped.
                    if (tpf_2.ORD_LEN < tpf_1.ORD_LEN - 5000)
                    {
                        if (tpg.CRU_PIEs.Where(p => p.ORD_WID >= tpf_1.ORD_WID - 5000
                        && p.ORD_WID < tpf_1.ORD_WID
                        && p.PL_CD == null).Count() > 0)
                        {
                            TB_PLATE_FIC tmpTpf = tpg.CRU_PIEs.Where(p => p.ORD_WID >= tpf_1.ORD_WID - 5000
                        && p.ORD_WID < tpf_1.ORD_WID
                        && p.PL_CD == null).OrderByDescending(p => p.ORD_WID).FirstOrDefault();
                            lstTmpTpf.Add(tpf_1);
                            lstTmpTpf.Add(tpf_2);
                            lstTmpTpf.Add(tmpTpf);
                        }
                    }
                    else
                    {
                        lstTmpTpf.Add(tpf_1);
                        lstTmpTpf.Add(tpf_2);
                    }
                    if (lstTmpTpf.Count>0)
                    {
                        // The combined width is the sum of both widths plus 5. For 1500×8000 and
                        // 1200×7000: WID is 2705, and (12,000,000 + 8,400,000) / (2705 × 8000) ≈
                        // 0.943, which passes.
                        decimal WID = WID1 + WID2 + 5;
                        decimal LEN = tpf_1.ORD_LEN;
                        // Fill test: summed piece areas over WID * LEN must exceed 0.9.
                        if (lstTmpTpf.Sum(p => p.ORD_LEN * p.ORD_WID) / (WID * LEN) > ConverDataToDecimal(0.9))
                        {
                            TB_PLATE_FIC tpf_mix = CopyToModel<TB_PLATE_FIC, TB_PLATE_FIC>(tpf_1);
                            // The mixed candidate copies tpf_1 with a new PL_CD and the combined
                            // width, and lists its pieces' PL_CDs.
                            tpf_mix.PL_CD = (++PL_CD).ToString();
                            tpf_mix.ORD_WID = WID;
                            tpf_mix.PL_CDs = lstTmpTpf.Select(p => p.PL_CD).ToList();
                            lstTbPlateFic.Add(tpf_mix);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one plate group per cutting candidate; results gather in lstRes, which is returned.
        /// </summary>
        public static List<TB_PLATE_GRP> setMGroupInfo(List<TB_PLATE_FIC> tB_PLATE_FICs, TB_SLAB tSlab)
        {
            List<TB_PLATE_GRP> lstRes = new List<TB_PLATE_GRP>();
            foreach (TB_PLATE_FIC TPF in tB_PLATE_FICs)
            {
                TB_PLATE_GRP TPG = new TB_PLATE_GRP();
                // CAL_THK is the largest SetThkMin over the candidate's pieces; the first piece
                // supplies grade, thickness and order keys.
                TPG.CAL_THK = TPF.tpflist.Max(p => SetThkMin(p.Order));
                TB_PLATE_FIC tpf_1 = TPF.tpflist.FirstOrDefault();
                TPG.STLGRD = tpf_1.STLGRD;
                decimal decCutLoss;
                decimal intMaxLen;

                // Width-standard ranges are closed at the bottom and open at the top, and "*"
                // matches any grade. Ordering by STLGRD descending chooses between matching rows,
                // and 85 is used when no row matches.
                var widMargin = gltEpPlateWidStd.Where(p => p.PLT == "C2"
                    && p.PROD_CD == tpf_1.Order.PROD_CD
                    && p.TRIM_FL == tpf_1.Order.TRIM_FL
                    && p.THK_MIN <= tpf_1.ORD_THK
                    && p.THK_MAX > tpf_1.ORD_THK
                    && p.WID_MIN <= tpf_1.ORD_WID
                    && p.WID_MAX > tpf_1.ORD_WID
                    && (p.STLGRD == "*" || p.STLGRD == tpf_1.STLGRD)
                    && p.PLTHK_MIN <= tSlab.THK
                    && p.PLTHK_MAX > tSlab.THK).Count() > 0
                    ? gltEpPlateWidStd.Where(p => p.PLT == "C2"
                    && p.PROD_CD == tpf_1.Order.PROD_CD
                    && p.TRIM_FL == tpf_1.Order.TRIM_FL
                    && p.THK_MIN <= tpf_1.ORD_THK
                    && p.THK_MAX > tpf_1.ORD_THK
                    && p.WID_MIN <= tpf_1.ORD_WID
                    && p.WID_MAX > tpf_1.ORD_WID
                    && (p.STLGRD == "*" || p.STLGRD == tpf_1.STLGRD)
                    && p.PLTHK_MIN <= tSlab.THK
                    && p.PLTHK_MAX > tSlab.THK)
                    .OrderByDescending(p => p.STLGRD).FirstOrDefault().WID_MARGIN
                    : 85;
                TPG.CAL_WID = TPF.ORD_WID + widMargin;
                // A candidate whose width plus margin is below the slab width is dropped: 2000 +
                // 85 = 2085 against a 2100 slab is dropped.
                if (TPG.CAL_WID < tSlab.WID) continue;
                TPG.THK = tpf_1.ORD_THK;
                TPG.WID = TPF.ORD_WID;

                // The maximum as-rolled length is taken from the first row matching grade (or
                // "*"), CAL_THK and width.
                intMaxLen = glEpAsrollLenStd.Where(p => p.PLT == "C2"
                && (p.STLGRD == tSlab.STLGRD || p.STLGRD == "*")
                && (p.THK_MIN <= TPG.CAL_THK && p.THK_MAX > TPG.CAL_THK
                && p.ASROLL_WID_MIN <= TPG.WID) && p.ASROLL_WID_MAX > TPG.WID).FirstOrDefault().ASROLL_LEN_MAX;

                // CRU_PIEs is set before GetLenHeadTailCropTemp because that call receives TPG.
                TPG.CRU_PIEs = TPF.tpflist;
                var lenHeadTailCrop = GetLenHeadTailCropTemp(TPG, tSlab, intMaxLen, TPG.CAL_WID);

                // The cut loss is MAXI from the PLATELEN_M003 row covering THK, or zero if there
                // is none.
                decCutLoss = gltEpPlatelenM.Where(p => p.PLT == "C2"
                && p.APLY_ITEM == "PLATELEN_M003"
                && p.PROD_THK_MIN <= Convert.ToDecimal(TPG.THK) && p.PROD_THK_MAX > Convert.ToDecimal(TPG.THK)).Count() > 0
                ? gltEpPlatelenM.Where(p => p.PLT == "C2"
                && p.APLY_ITEM == "PLATELEN_M003"
                && p.PROD_THK_MIN <= Convert.ToDecimal(TPG.THK) && p.PROD_THK_MAX > Convert.ToDecimal(TPG.THK)).FirstOrDefault().MAXI : decimal.Zero;

                // Double-length cut: find another candidate no wider and less than 400 narrower,
                // with the same PL_CD set, whose length plus cut loss plus this one stays under
                // the maximum length.
                if ((tB_PLATE_FICs.Where(p => p != TPF && p.ORD_WID <= TPF.ORD_WID 
                && p.ORD_WID > TPF.ORD_WID - 400
                && p.ORD_LEN + decCutLoss + TPF.ORD_LEN < intMaxLen
                && (p.PL_CDs.OrderBy(x=>x).SequenceEqual(TPF.PL_CDs.OrderBy(x => x))))).Count() > 0)
                {
                    //-- 2倍切分

                    TB_PLATE_FIC q= tB_PLATE_FICs.Where(p => p != TPF && p.ORD_WID <= TPF.ORD_WID
                    && p.ORD_WID > TPF.ORD_WID - 400
                    && p.ORD_LEN + decCutLoss + TPF.ORD_LEN < intMaxLen
                    && (p.PL_CDs.OrderBy(x => x).SequenceEqual(TPF.PL_CDs.OrderBy(x => x))))
                        .OrderByDescending(p => p.ORD_LEN * p.ORD_WID)
                        .FirstOrDefault();

                    // The partner with the largest area is chosen. CAL_LEN holds both lengths and
                    // two cut losses: 6000 + 5000 + 2 × 20 = 11040, and a head/tail crop of 300
                    // gives MAX_LEN 11640. CAL_THK is then recomputed over the merged pieces.
                    TPG.CRU_PIEs = TPF.tpflist.Union(q.tpflist).ToList();
                    TPG.CAL_LEN = TPF.ORD_LEN + q.ORD_LEN + decCutLoss * 2;
                    decimal headTailCrop = GetLenHeadTailCrop(TPG, tSlab);
                    TPG.MAX_LEN = TPG.CAL_LEN + headTailCrop * 2;
                    TPG.CAL_THK = TPG.CRU_PIEs.Max(p => SetThkMin(p.Order));
                    lstRes.Add(TPG);
                }
                else
                {
                    // A single cut holds one cut loss: 6000 + 20 = 6020, and a crop of 300 gives
                    // MAX_LEN 6620.
                    TPG.CAL_LEN = TPF.ORD_LEN + decCutLoss ;
                    decimal headTailCrop = GetLenHeadTailCrop(TPG, tSlab);
                    TPG.MAX_LEN = TPG.CAL_LEN + headTailCrop * 2;
                    lstRes.Add(TPG);
                }
            }
            // Only candidates that passed the slab-width check are returned.
            return lstRes;
        }
    }
}
