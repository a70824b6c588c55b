/*
 * Builds merged plate groups for one slab from the input groups and stores them in shared static
 * lists. First it runs GetiPlateGrp once per input group on parallel tasks that share one group-ID
 * counter, and waits for all of them before reading gltTbPlateUseGrp. The flat stage seeds from
 * each group 9 or more thick in due-date order. It deep-copies the seed and folds in pieces of
 * other groups that pass the thickness-range, thickness, width, FLG_GB and grade or standard
 * checks, writing to gltTbPlatePzGrp. The coil stage does the same for groups thinner than 12,
 * keeping whole groups in glTHKGRP. Each stage logs its count and elapsed seconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SlabHandle.Enity;
using log4net;
using Newtonsoft.Json;

namespace SlabHandle
{
    public partial class SlabCoilControler
    {
        /// <summary>
        /// 生成干细坯分组
        /// </summary>
        public static void SetPlateGroup(IList<SlabHandle.Enity.TB_PLATE_GRP> ltTbPlateGrp, TB_SLAB tSlab)
        {
            // Any exception in any stage ends here and is only logged, so the static lists keep
            // whatever was built before the failure.
            try
            {
                DateTime dtSta = DateTime.Now;
                DateTime dtEnd = DateTime.Now;


                #region 挑选分组

                // A null or empty input returns before any task starts, and the three result lists
                // are neither rebuilt nor logged.
                if (ltTbPlateGrp == null || ltTbPlateGrp.Count == 0)
                {
                    return;
                }


                // The lambdas capture this local, so every task works on this one variable through
                // ref, not on its own copy.
                int intGrpID = 0;

                #region 多线程挑选分组
                dtSta = DateTime.Now;

                int count = ltTbPlateGrp.Count;

                // 定义任务数组
                Task[] tasks = new Task[count];
                // Starts at -1 so the pre-increment fills slot 0 first and ends on count - 1,
                // filling every slot of the array.
                int i = -1;
                foreach (var iPlateGrp in ltTbPlateGrp)
                {
                    // Since C# 5 each foreach iteration has its own iPlateGrp, so each task gets
                    // the group from its own iteration.
                    tasks[++i] = Task.Factory.StartNew(() =>
                    {
                        // task异步执行的委托内容
                        GetiPlateGrp(iPlateGrp, tSlab, ref intGrpID);
                    });
                }

                // 等待以上异步任务执行完成
                Task.WaitAll(tasks);        

                #endregion


                // The stages below read gltTbPlateUseGrp only after Task.WaitAll, so no task is
                // still running when it is counted or filtered.
                dtEnd = DateTime.Now;
                logger.InfoFormat("挑选分组结束,分组数{0},用时:{1}", gltTbPlateUseGrp.Count
                                                                   , (dtEnd - dtSta).TotalSeconds.ToString());
                #endregion


                #region "平扎分组"
                dtSta = DateTime.Now;
                // The cut-off is today plus seven days.
                var tPlateToDateGrp = DateTime.Now; //可以直发最晏日期
                tPlateToDateGrp = tPlateToDateGrp.AddDays(7);
                // The cut-off is turned into an eight-digit yyyyMMdd number so it can be compared
                // with CUST_DEL_TO_DATE after Convert.ToDecimal; a later day always gives a larger
                // number.
                decimal TPlateToDateGrp = Convert.ToDecimal(tPlateToDateGrp.ToString("yyyyMMdd"));

                // The list is replaced on each call, so groups from an earlier slab do not carry
                // over.
                gltTbPlatePzGrp = new List<TB_PLATE_GRP>();

                // Seeds are taken earliest due date first, so when the 80-group cap below is hit,
                // the groups with later due dates are the ones left out.
                var orderByTheKeyselector = gltTbPlateUseGrp.Where(p => p.THK >= 9).OrderBy(p => p.CUST_DEL_TO_DATE);


                foreach (var iTbPlateGrp in orderByTheKeyselector)
                {

                    // A seed at least 9 but under 10 thick is kept only if some piece has one of
                    // the two listed steel grades.
                    if (iTbPlateGrp.THK < 10)
                    {
                        if (iTbPlateGrp.CRU_PIEs.Count(p => p.STLGRD == "C04155ACFC1" || p.STLGRD == "C05136ACFC4") == 0)
                        {
                            continue;
                        }
                    }


                    // These are the rows for plant C1 and the slab's grade whose half-open
                    // thickness range (THK_MIN, THK_MAX] holds the seed's THK. Both the standard
                    // class lookup and the STL_SEQ ranking below use them.
                    IList<CP_TELMEREX_CHMC_SL> cP_NISCOs = glCpTelmerexChmcSl.Where(p => p.ZZ_PLT == "C1" && p.STLGRD == tSlab.STLGRD
                                                                                && p.THK_MIN < iTbPlateGrp.THK && p.THK_MAX >= iTbPlateGrp.THK).ToList();

                    TB_PLATE_GRP tThkGrp = new TB_PLATE_GRP(); //新组                 


                    // The seed is deep-copied so that adding pieces and narrowing THK_MIN/THK_MAX
                    // changes only the new group, not the entry in gltTbPlateUseGrp. The new
                    // TB_PLATE_GRP() above is replaced at once.
                    tThkGrp = iTbPlateGrp.DeepCopy();


                    // The minimum-width test applies here only when the slab's XY_FLG is "0".
                    // Seeds due before the cut-off use CAL_WID1 and the rest use CAL_WID.
                    if (tSlab.XY_FLG == "0")
                    {
                        if (Convert.ToDecimal(iTbPlateGrp.CUST_DEL_TO_DATE) < TPlateToDateGrp)
                        {
                            // If CAL_WID1 were 300 and the slab 2500 wide, a seed under 2100 wide
                            // would be skipped.
                            if (iTbPlateGrp.WID < (tSlab.WID - CAL_WID1) - 100)
                            {
                                continue;
                            }
                        }
                        else
                        {
                            if (iTbPlateGrp.WID < (tSlab.WID - CAL_WID) - 100)
                            {
                                continue;
                            }
                        }
                    }

                    Decimal decAdd = 1;
                    // The second sort, OrderByDescending(WID), becomes the main key. Because LINQ
                    // ordering is stable, candidates of equal width keep their due-date order, so
                    // the widest are tried first.
                    foreach (TB_PLATE_GRP iTbPlateGrp_S in gltTbPlateUseGrp.Where(p => p.THK >= 9).OrderBy(p => p.CUST_DEL_TO_DATE)
                                                                                           .OrderByDescending(p => p.WID))
                    {
                        if (iTbPlateGrp_S.THK < 10)
                        {
                            if (iTbPlateGrp_S.CRU_PIEs.Count(p => p.STLGRD == "C04155ACFC1" || p.STLGRD == "C05136ACFC4") == 0)
                            {
                                continue;
                            }
                        }

                        // thk_min and thk_max are the overlap of the group's current range and the
                        // candidate's range. For example, 10.0–11.0 and 10.5–12.0 give 10.5–11.0.
                        Decimal thk_min = tThkGrp.THK_MIN > iTbPlateGrp_S.THK_MIN ?
                                                             tThkGrp.THK_MIN : iTbPlateGrp_S.THK_MIN;
                        Decimal thk_max = tThkGrp.THK_MAX < iTbPlateGrp_S.THK_MAX ?
                                                    tThkGrp.THK_MAX : iTbPlateGrp_S.THK_MAX;



                        // Ranges that match exactly skip this test. Otherwise the overlap must be
                        // at least the ConverDataToDecimal(0.6) margin wide, and the seed's own
                        // range must touch the candidate's. With a margin of 0.6, the 10.5–11.0
                        // overlap above (0.5) is rejected.
                        if ((tThkGrp.THK_MIN != iTbPlateGrp_S.THK_MIN || tThkGrp.THK_MAX != iTbPlateGrp_S.THK_MAX))
                        {
                            if ((thk_max - thk_min < ConverDataToDecimal(0.6))
                                      || thk_min >= thk_max
                                      || iTbPlateGrp.THK_MAX < iTbPlateGrp_S.THK_MIN
                                      || iTbPlateGrp.THK_MIN > iTbPlateGrp_S.THK_MAX)
                            {
                                continue;
                            }
                        }

                        // Skips the seed's own group, which is also in the candidate list.
                        if (iTbPlateGrp.GRP_ID == iTbPlateGrp_S.GRP_ID)
                        {
                            continue;
                        }

                        // The candidate's THK must lie strictly within the margin of the seed's
                        // THK. Taking the margin as 0.6, a seed of 10.0 accepts 9.5 but not 9.4 or
                        // 10.6.
                        if (iTbPlateGrp.THK - ConverDataToDecimal(0.6) >= iTbPlateGrp_S.THK
                            || iTbPlateGrp.THK + ConverDataToDecimal(0.6) <= iTbPlateGrp_S.THK)
                        {
                            continue;
                        }

                        // Both groups must either each have a piece whose order has FLG_GB "1", or
                        // neither may have one.
                        if ((iTbPlateGrp.CRU_PIEs.Count(p => p.Order.FLG_GB == "1") > 0
                             && iTbPlateGrp_S.CRU_PIEs.Count(p => p.Order.FLG_GB == "1") == 0)
                            || (iTbPlateGrp.CRU_PIEs.Count(p => p.Order.FLG_GB == "1") == 0
                             && iTbPlateGrp_S.CRU_PIEs.Count(p => p.Order.FLG_GB == "1") > 0))
                        {
                            continue;
                        }

                        // The candidate must be no wider than the seed. If both are due after the
                        // cut-off it may be up to 500 narrower; otherwise up to 1000 narrower.
                        if (Convert.ToDecimal(iTbPlateGrp.CUST_DEL_TO_DATE) > TPlateToDateGrp && Convert.ToDecimal(iTbPlateGrp_S.CUST_DEL_TO_DATE) > TPlateToDateGrp)
                        {
                            if (iTbPlateGrp_S.WID > iTbPlateGrp.WID || iTbPlateGrp_S.WID < (iTbPlateGrp.WID - 500))
                            {
                                continue;
                            }
                        }
                        else
                        {
                            if (iTbPlateGrp_S.WID > iTbPlateGrp.WID || iTbPlateGrp_S.WID < (iTbPlateGrp.WID - 1000))
                            {
                                continue;
                            }
                        }

                        bool isF = false;
                        // Accepts the candidate at once if every piece already in the group and
                        // the candidate share the slab's grade. It also accepts if the group holds
                        // a single order standard that the candidate shares with the seed and the
                        // candidate's ChkDiffStdl is "1".
                        if ((tThkGrp.CRU_PIEs.Count(p => p.STLGRD != tSlab.STLGRD) == 0
                            && iTbPlateGrp_S.STLGRD == tSlab.STLGRD)
                                    || (tThkGrp.CRU_PIEs.GroupBy(p => p.Order.STDSPEC).Count() == 1
                                    && iTbPlateGrp_S.STDSPEC == iTbPlateGrp.STDSPEC && iTbPlateGrp_S.ChkDiffStdl == "1"))
                        {
                            isF = true;
                        }

                        string strCLASS_FL = string.Empty;
                        // The class comes from the first matching row for the seed's standard and
                        // stays empty if there is none.
                        if (cP_NISCOs.Where(q => q.STDSPEC == iTbPlateGrp.STDSPEC).Count() > 0)
                        {
                            strCLASS_FL = cP_NISCOs.Where(q => q.STDSPEC == iTbPlateGrp.STDSPEC).FirstOrDefault().CLASS_FL;
                        }


                        // This second path is checked only when every piece's standard and the
                        // candidate's standard have a row in that class. The block can only set
                        // isF to true, never clear an acceptance from above.
                        if (tThkGrp.CRU_PIEs.All(p => cP_NISCOs.Where(q => q.STDSPEC == p.Order.STDSPEC && q.CLASS_FL == strCLASS_FL).Count() > 0)
                            && cP_NISCOs.Where(q => q.STDSPEC == iTbPlateGrp_S.STDSPEC && q.CLASS_FL == strCLASS_FL).Count() > 0)
                        {
                            int ints = cP_NISCOs.Where(q => q.STDSPEC == iTbPlateGrp_S.STDSPEC && q.CLASS_FL == strCLASS_FL).FirstOrDefault().STL_SEQ;

                            foreach (var tpf in tThkGrp.CRU_PIEs)
                            {
                                // The conditional keeps the smaller value, so after the loop ints
                                // is the lowest STL_SEQ among the candidate and all current
                                // pieces.
                                ints = cP_NISCOs.Where(p => p.STDSPEC == tpf.Order.STDSPEC && p.CLASS_FL == strCLASS_FL).FirstOrDefault().STL_SEQ > ints ? ints :
                                             cP_NISCOs.Where(p => p.STDSPEC == tpf.Order.STDSPEC && p.CLASS_FL == strCLASS_FL).FirstOrDefault().STL_SEQ;
                            }
                            if (ints == cP_NISCOs.Where(q => q.STDSPEC == iTbPlateGrp_S.STDSPEC && q.CLASS_FL == strCLASS_FL).FirstOrDefault().STL_SEQ
                                && iTbPlateGrp_S.ChkDiffStdl == "1")
                            {
                                isF = true;
                            }

                            // Also accepts when any current piece with that lowest STL_SEQ passes
                            // ChkDiffStdl against the slab.
                            if (tThkGrp.CRU_PIEs.Where(p => cP_NISCOs.Where(q => q.STDSPEC == p.Order.STDSPEC && q.CLASS_FL == strCLASS_FL).FirstOrDefault().STL_SEQ == ints
                                       && ChkDiffStdl(tSlab, p.Order)).Count() > 0)

                            {
                                isF = true;
                            }
                        }


                        if (isF)
                        {
                            decAdd++;
                            // decAdd starts at 1, so the 8th accepted candidate makes it 9 and
                            // stops the scan. At most 7 candidates are merged into one group.
                            if (decAdd > 8)
                            {
                                break;
                            }

                            // The piece count is checked before adding, so a group with 50 pieces
                            // can still take one more candidate and go past 50.
                            if (tThkGrp.CRU_PIEs.Count > 50)
                            {
                                break;
                            }
                            int dintAdd = 0;
                            // Pieces are copied earliest order due date first, and each copy takes
                            // its ORD_LEN from its order.
                            foreach (var X in iTbPlateGrp_S.CRU_PIEs.OrderBy(p => p.Order.CUST_DEL_TO_DATE))
                            {
                                dintAdd++;
                                TB_PLATE_FIC S = X.DeepCopy();
                                S.ORD_LEN = S.Order.ORD_LEN;
                                tThkGrp.CRU_PIEs.Add(S);
                                // The count is tested after adding, so up to 31 pieces are copied
                                // from one candidate.
                                if (dintAdd > 30)
                                {
                                    break;
                                }

                            }
                            // The group's range narrows to the overlap after each merge, so later
                            // candidates are tested against the tighter range.
                            tThkGrp.THK_MIN = thk_min;
                            tThkGrp.THK_MAX = thk_max;
                        }


                    }
                    // The group is kept even if no candidate was merged, so each seed that passes
                    // the checks above yields one entry.
                    gltTbPlatePzGrp.Add(tThkGrp);


                    // Adding before the test means up to 81 flat groups are produced.
                    if (gltTbPlatePzGrp.Count > 80)
                    {
                        break;
                    }
                }

                dtEnd = DateTime.Now;
                logger.InfoFormat("平扎分组结束，平扎分组数{0},用时:{1}", gltTbPlatePzGrp.Count
                                                                         , (dtEnd - dtSta).TotalSeconds.ToString());
                #endregion


                #region "卷扎分组"
                dtSta = DateTime.Now;
                // Replaced on each call, like the flat list.
                glTHKGRP = new List<TB_PLATE_GRP_THKGRP>();

                // The coil stage uses seeds thinner than 12, so seeds from 9 up to 12 can appear
                // in both stages.
                foreach (var iTbPlateGrp in gltTbPlateUseGrp.Where(p => p.THK < 12).OrderBy(p => p.CUST_DEL_TO_DATE))
                {
                    IList<CP_TELMEREX_CHMC_SL> cP_NISCOs = glCpTelmerexChmcSl.Where(p => p.ZZ_PLT == "C1" && p.STLGRD == tSlab.STLGRD
                                                                                && p.THK_MIN < iTbPlateGrp.THK && p.THK_MAX >= iTbPlateGrp.THK).ToList();

                    // tSlab.REM_LEN does not change in this loop, so a slab with 4300 or less left
                    // produces no coil groups at all.
                    if (tSlab.REM_LEN <= 4300)
                    {
                        break;
                    }

                    //"合金钢GGCC3540-Ⅲ级"、"合金钢GGCC4140-Ⅲ级"这两个钢种规格客户要求在厚度大于200mm不能用轧制方向1和2，整张下线后通过翻转避免该情况的发生。
                    if (tSlab.THK > 200 && (iTbPlateGrp.CRU_PIEs.Count(p => !string.IsNullOrEmpty(p.Order.STD_DET_CLASS_LVL) && p.Order.STD_DET_CLASS_LVL.Contains("G1")) > 0 ||
                                            iTbPlateGrp.CRU_PIEs.Count(p => !string.IsNullOrEmpty(p.Order.STD_DET_CLASS_LVL) && p.Order.STD_DET_CLASS_LVL.Contains("G2")) > 0))
                    {
                        // When the slab is over 200 thick, any order whose class level text
                        // contains G1 or G2 rules out the whole seed group.
                        continue;
                    }

                    // Unlike the flat stage, this width test applies whatever the slab's XY_FLG
                    // is.
                    if (Convert.ToDecimal(iTbPlateGrp.CUST_DEL_TO_DATE) < TPlateToDateGrp)
                    {
                        if (iTbPlateGrp.WID < (tSlab.WID - CAL_WID1) - 100)
                        {
                            continue;
                        }
                    }
                    else
                    {
                        if (iTbPlateGrp.WID < (tSlab.WID - CAL_WID) - 100)
                        {
                            continue;
                        }
                    }


                    TB_PLATE_GRP_THKGRP tThkGrp = new TB_PLATE_GRP_THKGRP(); //新组  


                    // The coil group copies the seed's size fields and then keeps whole member
                    // groups in THK_GRP instead of single pieces.
                    tThkGrp.THK = iTbPlateGrp.THK;
                    tThkGrp.THK_MAX = iTbPlateGrp.THK_MAX;
                    tThkGrp.THK_MIN = iTbPlateGrp.THK_MIN;
                    tThkGrp.CAL_THK = iTbPlateGrp.CAL_THK;
                    tThkGrp.WID = iTbPlateGrp.WID;
                    tThkGrp.CAL_WID = iTbPlateGrp.CAL_WID;
                    tThkGrp.THK_GRP = new List<TB_PLATE_GRP>();
                    // The seed is added as-is, not deep-copied, so it is the same object as in
                    // gltTbPlateUseGrp. Only later members are copied.
                    tThkGrp.THK_GRP.Add(iTbPlateGrp);

                    Decimal decAdd = 1;
                    // Candidates stay in due-date order here, with no width re-sort as in the flat
                    // stage.
                    foreach (TB_PLATE_GRP iTbPlateGrp_S in gltTbPlateUseGrp.Where(p => p.THK < 12).OrderBy(p => p.CUST_DEL_TO_DATE))
                    {
                        Decimal thk_min = tThkGrp.THK_MIN > iTbPlateGrp_S.THK_MIN ?
                                                             tThkGrp.THK_MIN : iTbPlateGrp_S.THK_MIN;
                        Decimal thk_max = tThkGrp.THK_MAX < iTbPlateGrp_S.THK_MAX ?
                                                    tThkGrp.THK_MAX : iTbPlateGrp_S.THK_MAX;

                        // The seed-identity skip comes first here, before the thickness-range
                        // test.
                        if (iTbPlateGrp.GRP_ID == iTbPlateGrp_S.GRP_ID)
                        {
                            continue;
                        }



                        //"合金钢GGCC3540-Ⅲ级"、"合金钢GGCC4140-Ⅲ级"这两个钢种规格客户要求在厚度大于200mm不能用轧制方向1和2，整张下线后通过翻转避免该情况的发生。
                        if (tSlab.THK > 200 && (iTbPlateGrp_S.CRU_PIEs.Count(p => !string.IsNullOrEmpty(p.Order.STD_DET_CLASS_LVL) && p.Order.STD_DET_CLASS_LVL.Contains("G1")) > 0 ||
                                                iTbPlateGrp_S.CRU_PIEs.Count(p => !string.IsNullOrEmpty(p.Order.STD_DET_CLASS_LVL) && p.Order.STD_DET_CLASS_LVL.Contains("G2")) > 0))
                        {
                            continue;
                        }



                        //1、订单的RQUI_THK_MIN与RQUI_THK_MAX相同时，视为同一代表钢种，
                        //2、订单RQUI_THK_MIN与RQUI_THK_MAX不相同时按以下方法进行判断：
                        //两订单可共板的厚度范围一定在两订单厚度范围的交集内，按以下方法进行判断：
                        if ((tThkGrp.THK_MIN != iTbPlateGrp_S.THK_MIN || tThkGrp.THK_MAX != iTbPlateGrp_S.THK_MAX))
                        {
                            if ((thk_max - thk_min < ConverDataToDecimal(0.6))
                                      || thk_min >= thk_max
                                      || iTbPlateGrp.THK_MAX < iTbPlateGrp_S.THK_MIN
                                      || iTbPlateGrp.THK_MIN > iTbPlateGrp_S.THK_MAX)
                            {
                                continue;
                            }
                        }

                        // Same strict within-margin thickness test as the flat stage, always
                        // against the seed's THK.
                        if (iTbPlateGrp.THK - ConverDataToDecimal(0.6) >= iTbPlateGrp_S.THK
                            || iTbPlateGrp.THK + ConverDataToDecimal(0.6) <= iTbPlateGrp_S.THK)
                        {
                            continue;
                        }

                        if (Convert.ToDecimal(iTbPlateGrp.CUST_DEL_TO_DATE) > TPlateToDateGrp && Convert.ToDecimal(iTbPlateGrp_S.CUST_DEL_TO_DATE) > TPlateToDateGrp)
                        {
                            if (iTbPlateGrp_S.WID > iTbPlateGrp.WID || iTbPlateGrp_S.WID < (iTbPlateGrp.WID - 500))
                            {
                                continue;
                            }
                        }
                        else
                        {
                            if (iTbPlateGrp_S.WID > iTbPlateGrp.WID || iTbPlateGrp_S.WID < (iTbPlateGrp.WID - 1000))
                            {
                                continue;
                            }
                        }

                        if ((iTbPlateGrp.CRU_PIEs.Count(p => p.Order.FLG_GB == "1") > 0
                             && iTbPlateGrp_S.CRU_PIEs.Count(p => p.Order.FLG_GB == "1") == 0)
                            || (iTbPlateGrp.CRU_PIEs.Count(p => p.Order.FLG_GB == "1") == 0
                             && iTbPlateGrp_S.CRU_PIEs.Count(p => p.Order.FLG_GB == "1") > 0))
                        {
                            continue;
                        }

                        bool isF = false;
                        // The grade and standard checks here look at member groups' STLGRD and
                        // STDSPEC instead of individual pieces' orders.
                        if ((tThkGrp.THK_GRP.Where(p => p.STLGRD != tSlab.STLGRD).Count() == 0
                            && iTbPlateGrp_S.STLGRD == tSlab.STLGRD)
                                    || (tThkGrp.THK_GRP.GroupBy(p => p.STDSPEC).Count() == 1
                                    && iTbPlateGrp_S.STDSPEC == iTbPlateGrp.STDSPEC && iTbPlateGrp_S.ChkDiffStdl == "1"))
                        {
                            isF = true;
                        }

                        string strCLASS_FL = string.Empty;
                        if (cP_NISCOs.Where(q => q.STDSPEC == iTbPlateGrp.STDSPEC).Count() > 0)
                        {
                            strCLASS_FL = cP_NISCOs.Where(q => q.STDSPEC == iTbPlateGrp.STDSPEC).FirstOrDefault().CLASS_FL;
                        }


                        // Same STL_SEQ ranking as the flat stage, taken over member groups'
                        // standards.
                        if (tThkGrp.THK_GRP.All(p => cP_NISCOs.Where(q => q.STDSPEC == p.STDSPEC && q.CLASS_FL == strCLASS_FL).Count() > 0)
                            && cP_NISCOs.Where(q => q.STDSPEC == iTbPlateGrp_S.STDSPEC && q.CLASS_FL == strCLASS_FL).Count() > 0)
                        {
                            int ints = cP_NISCOs.Where(q => q.STDSPEC == iTbPlateGrp_S.STDSPEC && q.CLASS_FL == strCLASS_FL).FirstOrDefault().STL_SEQ;

                            foreach (var tpf in tThkGrp.THK_GRP)
                            {
                                ints = cP_NISCOs.Where(p => p.STDSPEC == tpf.STDSPEC && p.CLASS_FL == strCLASS_FL).FirstOrDefault().STL_SEQ > ints ? ints :
                                             cP_NISCOs.Where(p => p.STDSPEC == tpf.STDSPEC && p.CLASS_FL == strCLASS_FL).FirstOrDefault().STL_SEQ;
                            }
                            if (ints == cP_NISCOs.Where(q => q.STDSPEC == iTbPlateGrp_S.STDSPEC && q.CLASS_FL == strCLASS_FL).FirstOrDefault().STL_SEQ
                                && iTbPlateGrp_S.ChkDiffStdl == "1")
                            {
                                isF = true;
                            }

                            // Each member is tested with ChkDiffStdl using only its first piece's
                            // order.
                            if (tThkGrp.THK_GRP.Where(p => cP_NISCOs.Where(q => q.STDSPEC == p.STDSPEC && q.CLASS_FL == strCLASS_FL).FirstOrDefault().STL_SEQ == ints
                                       && ChkDiffStdl(tSlab, p.CRU_PIEs.FirstOrDefault().Order)).Count() > 0)

                            {
                                isF = true;
                            }
                        }

                        if (isF)
                        {
                            decAdd++;
                            // Same cap as the flat stage: at most 7 candidate groups join a seed.
                            // There is no piece-count limit in this stage.
                            if (decAdd > 8)
                            {
                                break;
                            }

                            // The candidate is deep-copied before it is added, so changes to the
                            // coil group do not reach the shared list.
                            TB_PLATE_GRP iTbPlateGrp_T = iTbPlateGrp_S.DeepCopy();
                            tThkGrp.THK_MIN = thk_min;
                            tThkGrp.THK_MAX = thk_max;
                            tThkGrp.THK_GRP.Add(iTbPlateGrp_T);
                        }

                    }

                    // Every seed that passes the slab checks adds an entry, even with only itself
                    // as a member.
                    glTHKGRP.Add(tThkGrp);


                    // Adding before the test means up to 51 coil groups are produced.
                    if (glTHKGRP.Count > 50)
                    {
                        break;
                    }
                }
                dtEnd = DateTime.Now;
                logger.InfoFormat("卷扎分组结束，卷扎分组数{0},用时:{1}", glTHKGRP.Count
                                                                        , (dtEnd - dtSta).TotalSeconds.ToString());
                #endregion


            }
            catch (Exception e)
            {
                // The exception is logged and not rethrown, so callers cannot tell a failed run
                // from a finished one by this method alone.
                logger.Error(e);
            }
        }

    }
}
