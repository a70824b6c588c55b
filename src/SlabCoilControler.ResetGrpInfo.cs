/*
 * Rebuilds the plate grouping of every thickness group in the shared glTHKGRP list for one slab,
 * then checks whether any group qualifies. ResetGrpInfo(tSlab) runs the three-argument overload
 * for each group on parallel tasks, first with the remaining slab length shortened by AddLen. It
 * then calls getTpg with a rate threshold of 1, and only if nothing qualifies does it rebuild
 * every group again with the full remaining length. The per-group overload clears the group's
 * temporary lists, rejects it by thickness, width and length rules, then fills it through
 * recThkGrp, getCalInfo, ChkLenCCL and addSplate. getTpg reads those results through a fixed
 * sequence of ever-looser filters. Static values such as AddLen are read throughout, so they must
 * be set before ResetGrpInfo runs.
 */
using log4net;
using SlabHandle.Enity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SlabHandle
{
    public partial class SlabCoilControler
    {
        /// <summary>
        /// The choice comes back through TPGT, and the first query overwrites whatever the caller
        /// passed in. Each later tier runs only while TPGT is still null, so earlier tiers win, and
        /// the result stays null when no tier matches.
        /// </summary>
        public static void getTpg(ref TB_PLATE_GRP_THKGRP TPGT, IList<TB_PLATE_GRP_THKGRP> glTHKGRP, TB_SLAB iSlab, decimal Rate)
        {
            // Every tier shares a base filter: GRP_TMP is not empty, the slab size reaches 1600 by
            // 3900 in either orientation, ChkDiffStdl is "1", RATE exceeds Rate, and CAL_WID is
            // below slab width + 5. Because && binds tighter than ||, the width-gap test against
            // CAL_WID1 applies only when AddLen is 20, and with AddLen 50 any gap passes. This
            // tier also needs an order with FIRST_FLG "1", and it ranks by earliest
            // CUST_DEL_TO_DATE, then largest CCL.
            TPGT = glTHKGRP
                   .Where(p => p.GRP_TMP.Count() > 0
                          && (p.SLAB_LEN >= 1600 && p.SLAB_WID >= 3900 || p.SLAB_LEN >= 3900 && p.SLAB_WID >= 1600)
                          && (iSlab.WID - p.CAL_WID < CAL_WID1 && AddLen == 20 || AddLen == 50)
                          && p.ChkDiffStdl == "1" && p.RATE > Rate && p.CAL_WID < iSlab.WID + 5 && p.TPF_TMP.Where(Q => Q.Order.FIRST_FLG == "1").Count() > 0)
                   .OrderBy(p => p.CUST_DEL_TO_DATE)
                   .ThenByDescending(p => p.CCL).FirstOrDefault();

            #region FFGR
            // The next tiers add a delivery cutoff, reading CUST_DEL_TO_DATE as a yyyyMMdd number
            // that must be below today plus seven days. This works because the digits run from
            // year to day. This tier also requires a group of the slab's own STLGRD.
            if (TPGT == null)
            {
                TPGT = glTHKGRP
                       .Where(p => p.GRP_TMP.Count > 0 && (p.SLAB_LEN >= 1600 && p.SLAB_WID >= 3900 || p.SLAB_LEN >= 3900 && p.SLAB_WID >= 1600) && (iSlab.WID - p.CAL_WID < CAL_WID1 && AddLen == 20 || AddLen == 50) && p.ChkDiffStdl == "1" && p.RATE > Rate && p.CAL_WID < iSlab.WID + 5
                              && p.GRP_TMP.Where(q => q.STLGRD == iSlab.STLGRD).Count() > 0
                              && System.Convert.ToDecimal(p.CUST_DEL_TO_DATE) < (System.Convert.ToDecimal(System.DateTime.Now.AddDays(7).ToString("yyyyMMdd"))))
                       .OrderBy(p => p.CUST_DEL_TO_DATE)
                       .ThenByDescending(p => p.CCL).FirstOrDefault();
            }

            // The same cutoff applies here, now requiring a group with VAC_FLG "1".
            if (TPGT == null)
            {
                TPGT = glTHKGRP
                       .Where(p => p.GRP_TMP.Count > 0 && (p.SLAB_LEN >= 1600 && p.SLAB_WID >= 3900 || p.SLAB_LEN >= 3900 && p.SLAB_WID >= 1600) && p.ChkDiffStdl == "1" && (iSlab.WID - p.CAL_WID < CAL_WID1 && AddLen == 20 || AddLen == 50) && p.RATE > Rate && p.CAL_WID < iSlab.WID + 5
                              && p.GRP_TMP.Where(q => q.VAC_FLG == "1").Count() > 0
                              && System.Convert.ToDecimal(p.CUST_DEL_TO_DATE) < (System.Convert.ToDecimal(System.DateTime.Now.AddDays(7).ToString("yyyyMMdd"))))
                       .OrderBy(p => p.CUST_DEL_TO_DATE)
                       .ThenByDescending(p => p.CCL).FirstOrDefault();
            }

            // The same cutoff with no extra condition, so any group due within the week qualifies.
            if (TPGT == null)
            {
                TPGT = glTHKGRP
                       .Where(p => p.GRP_TMP.Count > 0 && (p.SLAB_LEN >= 1600 && p.SLAB_WID >= 3900 || p.SLAB_LEN >= 3900 && p.SLAB_WID >= 1600) && p.ChkDiffStdl == "1" && (iSlab.WID - p.CAL_WID < CAL_WID1 && AddLen == 20 || AddLen == 50) && p.RATE > Rate && p.CAL_WID < iSlab.WID + 5
                              && System.Convert.ToDecimal(p.CUST_DEL_TO_DATE) < (System.Convert.ToDecimal(System.DateTime.Now.AddDays(7).ToString("yyyyMMdd"))))
                       .OrderBy(p => p.CUST_DEL_TO_DATE)
                       .ThenByDescending(p => p.CCL).FirstOrDefault();
            }


            if (TPGT == null)
            {
                TPGT = glTHKGRP
                        .Where(p => p.GRP_TMP.Count > 0 && (p.SLAB_LEN >= 1600 && p.SLAB_WID >= 3900 || p.SLAB_LEN >= 3900 && p.SLAB_WID >= 1600) && (iSlab.WID - p.CAL_WID < CAL_WID1 && AddLen == 20 || AddLen == 50) && p.ChkDiffStdl == "1" && p.RATE > Rate && p.CAL_WID < iSlab.WID + 5
                               && p.TPF_TMP.Where(q => q.ORD_NO.StartsWith("OM8")).Count() > 0
                               && System.Convert.ToDecimal(p.CUST_DEL_TO_DATE) < (System.Convert.ToDecimal(System.DateTime.Now.AddDays(7).ToString("yyyyMMdd"))))
                        .OrderBy(p => p.CUST_DEL_TO_DATE)
                        .ThenByDescending(p => p.CCL).FirstOrDefault();
            }


            // From here on the delivery cutoff is dropped, and the width gap is tested against
            // CAL_WID instead of CAL_WID1. Ranking switches to widest CAL_WID first, then earliest
            // delivery. The sub-tiers prefer a matching steel grade, then "OM8" orders, then
            // VAC_FLG "1".
            if (TPGT == null)
            {
                TPGT = glTHKGRP
                         .Where(p => p.GRP_TMP.Count > 0 && (p.SLAB_LEN >= 1600 && p.SLAB_WID >= 3900 || p.SLAB_LEN >= 3900 && p.SLAB_WID >= 1600) && p.ChkDiffStdl == "1"
                                && (iSlab.WID - p.CAL_WID < CAL_WID && AddLen == 20 || AddLen == 50) && (p.RATE > Rate && p.CAL_WID < iSlab.WID + 5)
                                && p.GRP_TMP.Where(q => q.STLGRD == iSlab.STLGRD).Count() > 0)
                         .OrderByDescending(p => p.CAL_WID)
                         .ThenBy(p => p.CUST_DEL_TO_DATE).FirstOrDefault();
            }

            if (TPGT == null)
            {
                TPGT = glTHKGRP
                     .Where(p => p.GRP_TMP.Count > 0 && (p.SLAB_LEN >= 1600 && p.SLAB_WID >= 3900 || p.SLAB_LEN >= 3900 && p.SLAB_WID >= 1600) && p.ChkDiffStdl == "1"
                            && (iSlab.WID - p.CAL_WID < CAL_WID && AddLen == 20 || AddLen == 50) && (p.RATE > Rate && p.CAL_WID < iSlab.WID + 5)
                            && p.TPF_TMP.Where(q => q.ORD_NO.StartsWith("OM8")).Count() > 0)
                     .OrderByDescending(p => p.CAL_WID)
                     .ThenBy(p => p.CUST_DEL_TO_DATE).FirstOrDefault();
            }


            if (TPGT == null)
            {
                TPGT = glTHKGRP
                        .Where(p => p.GRP_TMP.Count > 0 && (p.SLAB_LEN >= 1600 && p.SLAB_WID >= 3900 || p.SLAB_LEN >= 3900 && p.SLAB_WID >= 1600) && p.ChkDiffStdl == "1"
                               && (iSlab.WID - p.CAL_WID < CAL_WID && AddLen == 20 || AddLen == 50) && (p.RATE > Rate && p.CAL_WID < iSlab.WID + 5)
                               && p.GRP_TMP.Where(q => q.VAC_FLG == "1").Count() > 0)
                        .OrderByDescending(p => p.CAL_WID)
                        .ThenBy(p => p.CUST_DEL_TO_DATE).FirstOrDefault();
            }

            // Last resort is the base filter alone, so a null result here means no group passed it
            // at all.
            if (TPGT == null)
            {
                TPGT = glTHKGRP
                        .Where(p => p.GRP_TMP.Count > 0 && (p.SLAB_LEN >= 1600 && p.SLAB_WID >= 3900 || p.SLAB_LEN >= 3900 && p.SLAB_WID >= 1600) && p.ChkDiffStdl == "1" && (iSlab.WID - p.CAL_WID < CAL_WID && AddLen == 20 || AddLen == 50) && (p.RATE > Rate && p.CAL_WID < iSlab.WID + 5))
                        .OrderByDescending(p => p.CAL_WID)
                        .ThenBy(p => p.CUST_DEL_TO_DATE).FirstOrDefault();
            }

            #endregion

        }
        /// <summary>
        /// All tasks receive the same tSlab at once, while each task works on its own group object.
        /// </summary>
        public static void ResetGrpInfo(TB_SLAB tSlab)
        {

            DateTime Start = System.DateTime.Now;
            // The array is sized from the list count, and pre-incrementing i from -1 fills indexes
            // 0 to Count-1, one per group.
            Task[] taskWinList = new Task[glTHKGRP.Count()];
            int i = -1;
            foreach (TB_PLATE_GRP_THKGRP tB_PLATE_GRP_THKGRP in glTHKGRP)
            {
                // The foreach variable is fresh on each iteration, so each lambda captures its own
                // group.
                taskWinList[++i] = Task.Factory.StartNew(() =>
                {
                    // The first pass plans with a shortened length, e.g. REM_LEN 10000 with AddLen
                    // 20 gives 9980.
                    ResetGrpInfo(tSlab, tB_PLATE_GRP_THKGRP, tSlab.REM_LEN - AddLen);
                });
            }
            // getTpg must wait until every group is rebuilt, because it reads their GRP_TMP, RATE
            // and other results.
            Task.WaitAll(taskWinList);
            TB_PLATE_GRP_THKGRP TPGT = null;
            // The chosen group is discarded here and only decides whether the second pass runs.
            getTpg(ref TPGT, glTHKGRP, tSlab, 1);
            //没有 
            if (TPGT == null)
            {
                // The second pass rebuilds every group from scratch with the full REM_LEN, which
                // replaces all first-pass results.
                taskWinList = new Task[glTHKGRP.Count()];
                i = -1;
                foreach (TB_PLATE_GRP_THKGRP tB_PLATE_GRP_THKGRP in glTHKGRP)
                {
                    taskWinList[++i] = Task.Factory.StartNew(() =>
                    {
                        ResetGrpInfo(tSlab, tB_PLATE_GRP_THKGRP, tSlab.REM_LEN);
                    });
                }
                Task.WaitAll(taskWinList);
            }
            DateTime EndStart = System.DateTime.Now;
            // The elapsed time covers the second pass as well when it ran.
            logger.InfoFormat("卷轧分组匹配结束 用时：{0}", (EndStart - Start).TotalSeconds.ToString());
        }

        /// <summary>
        /// 重置分组信息
        /// </summary>
        public static void ResetGrpInfo(TB_SLAB tSlab, TB_PLATE_GRP_THKGRP tB_PLATE_GRP_THKGRP, decimal decSlabLen)
        {
            // Clearing first means a group rejected by any early return ends with empty lists,
            // which getTpg's GRP_TMP.Count > 0 test excludes.
            tB_PLATE_GRP_THKGRP.TPF_TMP = new List<TB_PLATE_FIC>();
            tB_PLATE_GRP_THKGRP.GRP_TMP = new List<TB_PLATE_GRP>();
            // These rejections test the slab's REM_LEN rather than decSlabLen, so both passes
            // reject the same groups here.
            if (tSlab.REM_LEN < 5900 && tB_PLATE_GRP_THKGRP.THK < 7)
            {
                return;
            }
            // The 500 width-gap limit applies only when AddLen is 20.
            if (AddLen == 20 && tSlab.WID - tB_PLATE_GRP_THKGRP.CAL_WID > 500)
            {
                return;
            }
            if (tSlab.REM_WGT > 35 && tSlab.STEEL_GRD_DETAIL.Contains("Ni") && decSlabLen == tSlab.REM_LEN + AddLen)
            {
                decSlabLen = decSlabLen - 3900;
            }
            if (tSlab.THK <= 155 && tSlab.REM_LEN < 12000 && tB_PLATE_GRP_THKGRP.THK >= 10 && tB_PLATE_GRP_THKGRP.THK < 12)
            {
                return;
            }
            //获取头尾料
            decimal decLenHeadCrop = GetLenHeadCrop(tB_PLATE_GRP_THKGRP, tSlab);
            // The crop is scaled by CAL_THK over slab THK, then divided by the fraction left after
            // scale loss. For example, 1000 × 20 / 200 = 100, and with ScaleLoss 2 that becomes
            // 100 / 0.98 ≈ 102.04.
            decLenHeadCrop = decLenHeadCrop * tB_PLATE_GRP_THKGRP.CAL_THK / tSlab.THK / (1 - ScaleLoss / 100);

            decimal decMaxLen = getMaxLen(tSlab, tB_PLATE_GRP_THKGRP, decSlabLen);
            //分组
            try
            {
                // The usable length handed to recThkGrp is the maximum length minus the scaled
                // crop.
                recThkGrp(tB_PLATE_GRP_THKGRP, tSlab, decMaxLen - decLenHeadCrop);

            }
            catch (Exception)
            {
                // Any exception leaves GRP_TMP empty so getTpg skips this group; TPF_TMP is not
                // cleared here.
                tB_PLATE_GRP_THKGRP.GRP_TMP = new List<TB_PLATE_GRP>();
                return;
            }
            if (tB_PLATE_GRP_THKGRP.GRP_TMP.Count <= 0) return;
            //计算相关信息
            getCalInfo(tB_PLATE_GRP_THKGRP, tSlab);
            // A group whose computed SLAB_LEN falls short of 3900, or of 5900 when THK is below 7,
            // is padded with extra pieces.
            if (tB_PLATE_GRP_THKGRP.SLAB_LEN < 3900 || tB_PLATE_GRP_THKGRP.SLAB_LEN < 5900 && tB_PLATE_GRP_THKGRP.THK < 7)
            {
                if (tB_PLATE_GRP_THKGRP.GRP_TMP.Where(p => p.CRU_PIEs.Where(m => m.PL_CDs != null).Count() > 0).Count() > 0)
                {
                    // This takes the first piece with PL_CDs set, from the first group that has
                    // one.
                    TB_PLATE_FIC part = tB_PLATE_GRP_THKGRP.GRP_TMP.Where(p => p.CRU_PIEs.Where(m => m.PL_CDs != null).Count() > 0).FirstOrDefault().CRU_PIEs.Where(p => p.PL_CDs != null).FirstOrDefault();
                    decimal num = default;
                    if (tB_PLATE_GRP_THKGRP.THK < 7)
                    {
                        num = (5900 - tB_PLATE_GRP_THKGRP.SLAB_LEN) * tSlab.THK / tB_PLATE_GRP_THKGRP.THK / part.ORD_LEN;
                    }
                    else
                    {
                        // The piece count covers the shortfall: the length gap times slab THK over
                        // group THK, divided by ORD_LEN. For example, SLAB_LEN 3000, slab THK 200,
                        // THK 10 and ORD_LEN 8000 give 900 × 200 / 10 / 8000 = 2.25, which rounds
                        // up to 3.
                        num = (3900 - tB_PLATE_GRP_THKGRP.SLAB_LEN) * tSlab.THK / tB_PLATE_GRP_THKGRP.THK / part.ORD_LEN;
                    }
                    num = Math.Ceiling(num);
                    for (int m = 0; m < num; m++)
                    {
                        // The same piece object is added num times, so all the copies share one
                        // instance.
                        tB_PLATE_GRP_THKGRP.TPF_TMP.Add(part);
                    }
                    // getCalInfo runs again because SLAB_LEN and the other figures were derived
                    // before the padding was added.
                    getCalInfo(tB_PLATE_GRP_THKGRP, tSlab);
                }
            }

            ChkLenCCL(tB_PLATE_GRP_THKGRP, tSlab);
            // A group left at RATE 0 cannot pass getTpg's RATE > 1 filter, and addSplate is called
            // only for such groups.
            if (tB_PLATE_GRP_THKGRP.RATE == 0)
            {
                addSplate(tB_PLATE_GRP_THKGRP, tSlab);
            }
        }
    }
}
