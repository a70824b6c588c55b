/*
 * Builds the candidate plate groups for one slab in two passes and merges plates into side-by-side
 * pairs for a second cut. SetPlateGroup runs GetiPlateGrp over every input group in parallel
 * tasks. Each task filters on slab and group checks, widens the width by a looked-up margin, and
 * appends at most one new group of accepted plates to the shared gltTbPlateUseGrp under lockObj.
 * SetPlateGroup then numbers the groups and passes those holding exactly one OVER_FLG "0" plate to
 * SetPlateWidGroupM. It then runs GetiPlateGrp2 in parallel, which builds double-width groups
 * whose plates AddPlate has merged into pairs. Order check results are cached per order within
 * each group, and accepted plates are the input plate objects, changed in place.
 */
using log4net;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SlabHandle.Enity;
using System.Data.Common;
using Newtonsoft.Json.Linq;

namespace SlabHandle
{
    public partial class SlabWidThkControler
    {
        /// <summary>
        ///  C2要二次切割的，找到将切割的组合添加到钢板集合和字典集合中去
        /// </summary>
        /// <param name="CRU_PIEs">钢板集合</param>
        /// <returns></returns>
        public static List<TB_PLATE_FIC>  AddPlate(List<TB_PLATE_FIC> CRU_PIEs)
        {
            // Plates are first bucketed by order width, thickness and length, plus the order's
            // SIZE_KND, ORD_LEN_MIN and ORD_LEN_MAX. Each bucket is then cut into consecutive
            // pairs, and only the merged pair records are returned. A one-plate bucket and the
            // last plate of an odd bucket do not appear in the result.
            IList<TB_PLATE_ORDGRP> ltTbPlateOrdGrp = new List<TB_PLATE_ORDGRP>();
            IList<TB_PLATE_FIC> ltTbPlate2 = new List<TB_PLATE_FIC>();
            TB_PLATE_ORDGRP iTbPlateOrdGrp = new TB_PLATE_ORDGRP();

            // Ordering by OVER_FLG puts "0" plates ahead of "1" plates within each bucket, so the
            // plate left over from an odd bucket is taken from the end holding the higher flag.
            foreach (TB_PLATE_FIC iPlateFic in CRU_PIEs.OrderBy(p => p.OVER_FLG))
            {
                // A new bucket opens only when no existing bucket matches on all six keys. The
                // bucket keeps the ORD_NO and ORD_ITEM of its first plate only.
                if (ltTbPlateOrdGrp.Where(p => p.ORD_WID == iPlateFic.ORD_WID && p.ORD_THK == iPlateFic.ORD_THK && p.ORD_LEN == iPlateFic.ORD_LEN
                    && p.SIZE_KND == iPlateFic.Order.SIZE_KND && p.ORD_LEN_MIN == iPlateFic.Order.ORD_LEN_MIN && p.ORD_LEN_MAX == iPlateFic.Order.ORD_LEN_MAX).Count() == 0)
                {
                    iTbPlateOrdGrp = new TB_PLATE_ORDGRP();
                    iTbPlateOrdGrp.ORD_NO = iPlateFic.ORD_NO;
                    iTbPlateOrdGrp.ORD_ITEM = iPlateFic.ORD_ITEM;
                    iTbPlateOrdGrp.ORD_WID = iPlateFic.ORD_WID;
                    iTbPlateOrdGrp.ORD_THK = iPlateFic.ORD_THK;
                    iTbPlateOrdGrp.ORD_LEN = iPlateFic.ORD_LEN;
                    iTbPlateOrdGrp.SIZE_KND = iPlateFic.Order.SIZE_KND;
                    iTbPlateOrdGrp.ORD_LEN_MIN = iPlateFic.Order.ORD_LEN_MIN;
                    iTbPlateOrdGrp.ORD_LEN_MAX = iPlateFic.Order.ORD_LEN_MAX;
                    iTbPlateOrdGrp.CRU_PIEs = new List<TB_PLATE_FIC>();
                    iTbPlateOrdGrp.CRU_PIEs.Add(iPlateFic);
                    ltTbPlateOrdGrp.Add(iTbPlateOrdGrp);
                }
                else
                {
                    // A matching bucket exists here because the count check above found one, so
                    // FirstOrDefault does not return null.
                    ltTbPlateOrdGrp.Where(p => p.ORD_WID == iPlateFic.ORD_WID && p.ORD_THK == iPlateFic.ORD_THK && p.ORD_LEN == iPlateFic.ORD_LEN
                   && p.SIZE_KND == iPlateFic.Order.SIZE_KND && p.ORD_LEN_MIN == iPlateFic.Order.ORD_LEN_MIN && p.ORD_LEN_MAX == iPlateFic.Order.ORD_LEN_MAX).FirstOrDefault().CRU_PIEs.Add(iPlateFic);
                }

            }
            int count;
            TB_PLATE_FIC tpf;
            TB_PLATE_FIC cptm;
            foreach (TB_PLATE_ORDGRP item in ltTbPlateOrdGrp)
            {
                count = item.CRU_PIEs.Count();
                if (count < 2)
                {
                    continue;
                }
                // An odd count is rounded down; for example, 5 plates give pairs (0,1) and (2,3),
                // and plate 4 is left out.
                if (count % 2 == 1)
                {
                    count -= 1;
                }
                tpf = new TB_PLATE_FIC();
                for (int i = 0; i < count; i++)
                {

                    // The pair is marked OVER_FLG "1" when its second plate is "1"; otherwise it
                    // keeps the flag copied from its first plate.
                    if (i % 2 == 1 && item.CRU_PIEs[i].OVER_FLG == "1")
                    {
                        tpf.OVER_FLG = "1";
                    }

                    if (i % 2 == 1)
                    {

                        // An odd index completes the pair. The second plate's code joins PL_CDs, a
                        // copy of it joins tpflist, and PL_CD becomes first code + "00" + second
                        // code, so "A1" and "B2" give "A100B2".
                        tpf.PL_CDs.Add(item.CRU_PIEs[i].PL_CD);
                        cptm =  CopyToModel<TB_PLATE_FIC, TB_PLATE_FIC>(item.CRU_PIEs[i]);
                        tpf.tpflist.Add(cptm);
                        tpf.PL_CD = tpf.PL_CD + "00" + item.CRU_PIEs[i].PL_CD;
                        // Each completed pair is added once, when its second plate is processed.
                        ltTbPlate2.Add(tpf);
                    }
                    else
                    {
                        // An even index starts a new pair record from a copy of the first plate.
                        // The width covers two plates side by side with 5 between them, so ORD_WID
                        // 2000 becomes 2000 * 2 + 5 = 4005.
                        tpf = new TB_PLATE_FIC();
                        tpf = CopyToModel<TB_PLATE_FIC, TB_PLATE_FIC>(item.CRU_PIEs[i]);
                        tpf.ORD_WID = tpf.ORD_WID * 2 + 5;

                        // PL_CDs and tpflist are replaced with new lists on the pair record.
                        // tpflist ends up holding separate copies of both member plates.
                        tpf.PL_CDs = new List<string>();
                        tpf.PL_CDs.Add(item.CRU_PIEs[i].PL_CD);

                        tpf.tpflist = new List<TB_PLATE_FIC>();
                        cptm = CopyToModel<TB_PLATE_FIC, TB_PLATE_FIC>(item.CRU_PIEs[i]);
                        tpf.tpflist.Add(cptm);
                    }
                }

            }
            List<TB_PLATE_FIC> resCRU_PIEs= ltTbPlate2.ToList();
            return resCRU_PIEs;
        }
        /// <summary>
        /// 挑板分组等等
        /// </summary>
        /// <param name="ltTbPlateGrp"></param>
        /// <param name="tSlab"></param>
        public static void SetPlateGroup(IList<TB_PLATE_GRP> ltTbPlateGrp, TB_SLAB tSlab)
        {
            try
            {
                // Null or empty input returns at once and leaves the shared group list untouched.
                if (ltTbPlateGrp == null || ltTbPlateGrp.Count == 0)
                {
                    return;
                }
                DateTime dB = DateTime.Now;
                int grp_id = 0;
                int ltTbPlateGrpCout = ltTbPlateGrp.Count;
                // One task runs per input group, and each appends at most one group under lockObj,
                // so the order of the appended groups depends on task timing.
                Task[] tasks = new Task[ltTbPlateGrpCout];
                int i = -1;
                foreach (TB_PLATE_GRP iPlateGrp in ltTbPlateGrp)
                {
                    // The foreach variable is fresh on each iteration in current C#, so each task
                    // works on its own group.
                    tasks[++i] = Task.Factory.StartNew(() => { GetiPlateGrp(tSlab, iPlateGrp); });
                }
                // If any task throws, WaitAll raises an AggregateException. The catch below logs
                // it, and the later steps of this method are skipped.
                Task.WaitAll(tasks);
                // GRP_ID runs from 1 over the whole list in its current order.
                foreach (TB_PLATE_GRP item in gltTbPlateUseGrp)
                {
                    item.GRP_ID = ++grp_id;
                }
                // Selects groups whose CRU_PIEs hold exactly one plate with OVER_FLG "0".
                // GetiPlateGrp2 has not run yet, so double-width groups are not part of this
                // selection.
                List<TB_PLATE_GRP> TbPlateGrpsM = gltTbPlateUseGrp.Where(p => p.CRU_PIEs.Where(Q=>Q.OVER_FLG=="0").Count()==1).ToList();
                SetPlateWidGroupM(TbPlateGrpsM, tSlab);
                // The second pass walks the same input groups again and appends double-width
                // groups to the same shared list.
                Task[] taskks = new Task[ltTbPlateGrpCout];
                int j = -1;
                foreach (TB_PLATE_GRP iPlateGrp in ltTbPlateGrp)
                {
                    taskks[++j] = Task.Factory.StartNew(() => { GetiPlateGrp2(tSlab, iPlateGrp); });
                }
                Task.WaitAll(taskks);
                // Numbering restarts at 1 over the full list, so the groups added by the second
                // pass get ids too.
                grp_id = 0;
                foreach (TB_PLATE_GRP item in gltTbPlateUseGrp)
                {
                    item.GRP_ID = ++grp_id;
                }
                DateTime dE = DateTime.Now;
                // Logs the final group count and the elapsed seconds between the start and end
                // timestamps.
                logger.InfoFormat("挑选分组结束,分组数{0},用时:{1}", gltTbPlateUseGrp.Count, (dE - dB).TotalSeconds.ToString());
            }
            catch (Exception ex)
            {
                // Errors are only logged, so the caller gets no exception, and the list keeps
                // whatever was appended before the failure.
                logger.Error(ex);
            }

        }
        /// <summary>
        /// Builds one single-width candidate group from an input group for this slab. It returns
        /// without adding anything when a group-level check fails or when no plate passes the
        /// order-level checks.
        /// </summary>
        public static void GetiPlateGrp(TB_SLAB tSlab,TB_PLATE_GRP iPlateGrp)
        {
            // Standards containing "-THB" or "-XHPL" accept any slab whose XY_FLG is not "1". All
            // other standards require the slab's XY_FLG to equal the group's.
            if (iPlateGrp.STDSPEC.Contains("-THB") == false && iPlateGrp.STDSPEC.Contains("-XHPL") == false)
            {
                if (tSlab.XY_FLG != iPlateGrp.XY_FLG)
                {
                    return;
                }
            }
            else
            {
                if (tSlab.XY_FLG == "1")
                {
                    return;
                }
            }
            // The first plate's order stands for the whole group in these slab checks, so the
            // group must hold at least one plate. Mode 1 is passed to ChkCompress and ChkBroad
            // here, while GetiPlateGrp2 passes 2.
            if (ChkCompress(iPlateGrp.CRU_PIEs[0].Order, tSlab, 1) == false)
            {
                return;
            }
            // Thin plates of these grades are excluded on thick slabs: up to 12 thick when the
            // slab is over 150, and up to 16 for B10155L3ALA when the slab is over 220.
            if (iPlateGrp.THK <= 12 && (iPlateGrp.STLGRD == "B08155L3ALA" || iPlateGrp.STLGRD == "B16112MHCE4") && tSlab.THK > 150)
            {
                return;
            }
            if (iPlateGrp.THK <= 16 && iPlateGrp.STLGRD == "B10155L3ALA" && tSlab.THK > 220)
            {
                return;
            }
            if (ChkBroad(iPlateGrp.CRU_PIEs[0].Order, tSlab, 1) == false)
            {
                return;
            }
            if (ChkStldStand(tSlab, iPlateGrp.CRU_PIEs[0].Order) == false)
            {
                return;
            }
            //宽度放大
            decimal WID_MRGIN = (gltEpPlateWidStd.Where(p => p.PLT == "C2" && p.PROD_CD == iPlateGrp.CRU_PIEs[0].Order.PROD_CD && p.TRIM_FL == iPlateGrp.CRU_PIEs[0].Order.TRIM_FL
                                                 && p.THK_MIN <= (iPlateGrp.THK) && p.THK_MAX > (iPlateGrp.THK) && p.WID_MIN <= (iPlateGrp.WID) && p.WID_MAX > (iPlateGrp.WID)
                                                 && (p.STLGRD == "*" || p.STLGRD == iPlateGrp.STLGRD) && p.PLTHK_MIN <= tSlab.THK && p.PLTHK_MAX > tSlab.THK).Count() > 0
                                    ? gltEpPlateWidStd.Where(p => p.PLT == "C2" && p.PROD_CD == iPlateGrp.CRU_PIEs[0].Order.PROD_CD && p.TRIM_FL == iPlateGrp.CRU_PIEs[0].Order.TRIM_FL
                                                 && p.THK_MIN <= (iPlateGrp.THK) && p.THK_MAX > (iPlateGrp.THK) && p.WID_MIN <= (iPlateGrp.WID) && p.WID_MAX > (iPlateGrp.WID)
                                                 && (p.STLGRD == "*" || p.STLGRD == iPlateGrp.STLGRD) && p.PLTHK_MIN <= tSlab.THK && p.PLTHK_MAX > tSlab.THK).OrderByDescending(p => p.STLGRD).FirstOrDefault().WID_MARGIN
                                    : 85);

            // WID_MRGIN comes from the first C2 width-standard row, by descending STLGRD, that
            // matches the first order's product code and trim flag. Its thickness, width and
            // slab-thickness ranges must contain the values, with minimums inclusive and maximums
            // exclusive, and 85 is used when no row matches. CAL_WID adds the margin to WID, so
            // 2000 + 85 = 2085.
            TB_PLATE_GRP iTbPlateGrp = new TB_PLATE_GRP();
            iTbPlateGrp.WID_MRGIN = WID_MRGIN;
            iTbPlateGrp.STLGRD = iPlateGrp.STLGRD;
            iTbPlateGrp.STDSPEC = iPlateGrp.STDSPEC;
            iTbPlateGrp.STDSPEC_STLGRD = iPlateGrp.STDSPEC_STLGRD;
            iTbPlateGrp.CAL_WID = iPlateGrp.WID + WID_MRGIN;
            iTbPlateGrp.VAC_FLG = iPlateGrp.VAC_FLG;
            iTbPlateGrp.TRIM_FL = iPlateGrp.TRIM_FL;
            // CAL_THK starts from the first order's SetThkMin and is raised below to the largest
            // value among the accepted plates.
            iTbPlateGrp.CAL_THK = SetThkMin(iPlateGrp.CRU_PIEs[0].Order);
            iTbPlateGrp.WID = iPlateGrp.WID;
            iTbPlateGrp.THK = iPlateGrp.THK;
            iTbPlateGrp.THK_MAX = iPlateGrp.THK_MAX;
            iTbPlateGrp.THK_MIN = iPlateGrp.THK_MIN;
            // The ChkDiffStdl result is stored as "1" when true and "0" when false.
            if (ChkDiffStdl(tSlab,iPlateGrp.CRU_PIEs[0].Order) == false)
            {
                iTbPlateGrp.ChkDiffStdl = "0";
            }
            else
            {
                iTbPlateGrp.ChkDiffStdl = "1";
            }
            iTbPlateGrp.CRU_PIEs = new List<TB_PLATE_FIC>();
            // ordRes maps each ORD_NO-ORD_ITEM key to true when that order was rejected and false
            // when accepted. Later plates of the same order then skip the checks, and the cache is
            // local to this call.
            Dictionary<string, bool> ordRes = new Dictionary<string, bool>();
            foreach (TB_PLATE_FIC iPlateFic in iPlateGrp.CRU_PIEs)
            {
                // Plates whose PL_CD is already in glLtPlate are not added to the new group.
                if (glLtPlate.Contains(iPlateFic.PL_CD))
                {

                }
                else
                {
                    if (ordRes.ContainsKey(iPlateFic.ORD_NO + "-" + iPlateFic.ORD_ITEM) == false)
                    {
                        // The checks run in order, and the first one that fails marks the order
                        // rejected and moves on to the next plate.
                        if (iPlateFic.ORD_NO.StartsWith("OM6") && iPlateFic.Order.ORD_KND == "T" && backMode == 1)
                        {
                            ordRes.Add(iPlateFic.ORD_NO + "-" + iPlateFic.ORD_ITEM, true);
                            continue;
                        }
                        //如果铸坯是非低倍，但是订单是低倍则跳过
                        if (iPlateFic.Order.FLG_LOWPOWER == "1" && tSlab.FLG_LOWPOWER == "0" && tSlab.QUALITY_GRD == "4")
                        {
                            ordRes.Add(iPlateFic.ORD_NO + "-" + iPlateFic.ORD_ITEM, true);
                            continue;
                        }
                        if (ChkDisMea_CAD(iPlateFic.Order, tSlab) == false)
                        {
                            ordRes.Add(iPlateFic.ORD_NO + "-" + iPlateFic.ORD_ITEM, true);
                            // The rejection reason is logged only in backMode 0.
                            if (backMode == 0)
                            {
                                logger.InfoFormat("处置措施不符合");
                            }
                            continue;
                        }
                        if (ChkDisMea(iPlateFic.Order, tSlab) == false)
                        {
                            ordRes.Add(iPlateFic.ORD_NO + "-" + iPlateFic.ORD_ITEM, true);
                            continue;
                        }
                        if (ChkVacuum(iPlateFic.Order, tSlab) == true)
                        {
                            ordRes.Add(iPlateFic.ORD_NO + "-" + iPlateFic.ORD_ITEM, true);
                            continue;
                        }
                        //两边切
                        if (iPlateFic.ORD_NO != "OMH23040079" && iPlateFic.ORD_NO != "OMH23040083" && (tSlab.OVER_FL == "2" || tSlab.OVER_FL == "3" || tSlab.OVER_FL == "5" || tSlab.OVER_FL == "6") && ChkHeadTail(iPlateFic.Order, tSlab))
                        {
                            // The two named order numbers are exempt from this head/tail
                            // rejection, which applies only to slab OVER_FL 2, 3, 5 or 6.
                            ordRes.Add(iPlateFic.ORD_NO + "-" + iPlateFic.ORD_ITEM, true);
                            continue;
                        }
                        if (ChkChemCom(tSlab, iPlateFic.Order) == false)
                        {
                            ordRes.Add(iPlateFic.ORD_NO + "-" + iPlateFic.ORD_ITEM, true);
                            if (backMode == 0)
                            {
                                logger.InfoFormat("成分不符合");
                            }
                            continue;
                        }
                        // An accepted order is recorded once, and the slab number is appended in
                        // quotes to its SLAB_NO in bP_ORDER_C2s, giving "'S1'" then "'S1''S2'".
                        // The lock is needed because other tasks update the same shared list.
                        ordRes.Add(iPlateFic.ORD_NO + "-" + iPlateFic.ORD_ITEM, false);
                        lock (lockObj)
                        {
                            var bpworder = bP_ORDER_C2s.Where(p => p.ORD_NO == iPlateFic.ORD_NO && p.ORD_ITEM == iPlateFic.ORD_ITEM).FirstOrDefault();
                            bpworder.SLAB_NO = bpworder.SLAB_NO + "'" + tSlab.SLAB_NO + "'";
                        }
                    }
                    else
                    {
                        // Further plates of a rejected order are skipped, while those of an
                        // accepted order fall through and are added.
                        if (ordRes[iPlateFic.ORD_NO + "-" + iPlateFic.ORD_ITEM] == true)
                        {
                            continue;
                        }
                    }

                    // The input plate object itself is reset and added, so these changes are also
                    // visible through the input group. ORD_LEN is reloaded from the order.
                    iPlateFic.PL_CDs = null;
                    iPlateFic.USE_FLG = 0;
                    iPlateFic.ORD_LEN = iPlateFic.Order.ORD_LEN;
                    iTbPlateGrp.CAL_THK = iTbPlateGrp.CAL_THK > SetThkMin(iPlateFic.Order) ? iTbPlateGrp.CAL_THK : SetThkMin(iPlateFic.Order);
                    iTbPlateGrp.CRU_PIEs.Add(iPlateFic);

                }
            }
            if (iTbPlateGrp.CRU_PIEs.Count() > 0)
            {
                // The earliest delivery date among the accepted plates' orders, compared as values
                // from ConverDataToDecimal and stored back as a string.
                iTbPlateGrp.CUST_DEL_TO_DATE = iTbPlateGrp.CRU_PIEs.Min(p => ConverDataToDecimal(p.Order.CUST_DEL_TO_DATE)).ToString();
                // Groups with no accepted plates are dropped, and the lock serialises appends
                // coming from the parallel tasks.
                lock (lockObj)
                    gltTbPlateUseGrp.Add(iTbPlateGrp);
            }
        }
        /// <summary>
        /// This second-pass variant of GetiPlateGrp handles two plates cut side by side. It applies
        /// extra grade and size exclusions, sizes the group at double width, and keeps only the
        /// plate pairs built by AddPlate.
        /// </summary>
        public static void GetiPlateGrp2(TB_SLAB tSlab, TB_PLATE_GRP iPlateGrp)
        {
            if (iPlateGrp.STDSPEC.Contains("-THB") == false && iPlateGrp.STDSPEC.Contains("-XHPL") == false)
            {
                if (tSlab.XY_FLG != iPlateGrp.XY_FLG)
                {
                    return;
                }
            }
            else
            {
                if (tSlab.XY_FLG == "1")
                {
                    return;
                }
            }
            // When the slab is over 360 thick and the group is at least 2100 wide and over 50
            // thick, the empty branch is taken and no double-width group is built.
            if (tSlab.THK > 360 && iPlateGrp.WID >= 2100 && iPlateGrp.THK > 50)
            {


            }
            else
            {
                // Grades listed in gLTB_ONLY_TYPE for this width and thickness, with inclusive
                // ranges, are not used for double-width groups.
                if (gLTB_ONLY_TYPE.Where(p => p.STLGRD == iPlateGrp.STLGRD && p.ORD_WID_MAX >= iPlateGrp.WID && p.ORD_WID_MIN <= iPlateGrp.WID && p.ORD_THK_MAX >= iPlateGrp.THK && p.ORD_THK_MIN <= iPlateGrp.THK).Count() > 0)
                {
                    return;
                }
                // Chemistry details containing P690 or Q690 are excluded above width 1800. The
                // detail codes checked further down are excluded from width 2000 up.
                if (gltChmc.Where(p => p.STLGRD == iPlateGrp.STLGRD && (p.STEEL_GRD_DETAIL.Contains("P690") == true || p.STEEL_GRD_DETAIL.Contains("Q690") == true)).Count() > 0 && iPlateGrp.WID > 1800)
                {
                    return;
                }
                // G1 and G2 standards are skipped when any plate's order has FLG_GB "1", checked
                // over all plates rather than just the first.
                if ((iPlateGrp.STDSPEC.StartsWith("G1") == true || iPlateGrp.STDSPEC.StartsWith("G2") == true) && iPlateGrp.CRU_PIEs.Where(p => p.Order.FLG_GB == "1").Count() > 0)
                {
                    return;
                }
                if (gltChmc.Where(p => p.STLGRD == iPlateGrp.STLGRD && (p.STEEL_GRD_DETAIL.Contains("1E1006") == true || p.STEEL_GRD_DETAIL.Contains("1E0170") == true || p.STEEL_GRD_DETAIL.Contains("1E1839") == true || p.STEEL_GRD_DETAIL.Contains("Q345qD"))).Count() > 0 && iPlateGrp.WID >= 2000)
                {

                    return;
                }
                // These four grades qualify only under a standard without "ABS" and with THK under
                // 70 and WID under 1800.
                if ((iPlateGrp.STLGRD == "B06155L3CUA" || iPlateGrp.STLGRD == "B06155L3CUB" || iPlateGrp.STLGRD == "B09150EHJCF" || iPlateGrp.STLGRD == "B09151EHJCF") && ((iPlateGrp.STDSPEC.Contains("ABS") == true || !(iPlateGrp.THK < 70 && iPlateGrp.WID < 1800))))
                {
                    return;

                }
                if (ChkCompress(iPlateGrp.CRU_PIEs[0].Order, tSlab, 2) == false)
                {
                    return;
                }
                if (iPlateGrp.THK <= 12 && (iPlateGrp.STLGRD == "B08155L3ALA" || iPlateGrp.STLGRD == "B16112MHCE4") && tSlab.THK > 150)
                {
                    return;
                }
                if (iPlateGrp.THK <= 16 && iPlateGrp.STLGRD == "B10155L3ALA" && tSlab.THK > 220)
                {
                    return;
                }
                if (ChkBroad(iPlateGrp.CRU_PIEs[0].Order, tSlab, 2) == false)
                {
                    return;
                }
                if (ChkStldStand(tSlab, iPlateGrp.CRU_PIEs[0].Order) == false)
                {
                    return;
                }
        

                //宽度放大
                decimal WID_MRGIN = (gltEpPlateWidStd.Where(p => p.PLT == "C2" && p.PROD_CD == iPlateGrp.CRU_PIEs[0].Order.PROD_CD && p.TRIM_FL == iPlateGrp.CRU_PIEs[0].Order.TRIM_FL
                                                      && p.THK_MIN <= (iPlateGrp.THK) && p.THK_MAX > (iPlateGrp.THK) && p.WID_MIN <= (iPlateGrp.WID * 2 + 5) && p.WID_MAX > (iPlateGrp.WID * 2 + 5)
                                                      && (p.STLGRD == "*" || p.STLGRD == iPlateGrp.STLGRD) && p.PLTHK_MIN <= tSlab.THK && p.PLTHK_MAX > tSlab.THK).Count() > 0
                                         ? gltEpPlateWidStd.Where(p => p.PLT == "C2" && p.PROD_CD == iPlateGrp.CRU_PIEs[0].Order.PROD_CD && p.TRIM_FL == iPlateGrp.CRU_PIEs[0].Order.TRIM_FL
                                                      && p.THK_MIN <= (iPlateGrp.THK) && p.THK_MAX > (iPlateGrp.THK) && p.WID_MIN <= (iPlateGrp.WID * 2 + 5) && p.WID_MAX > (iPlateGrp.WID * 2 + 5)
                                                      && (p.STLGRD == "*" || p.STLGRD == iPlateGrp.STLGRD) && p.PLTHK_MIN <= tSlab.THK && p.PLTHK_MAX > tSlab.THK).OrderByDescending(p => p.STLGRD).FirstOrDefault().WID_MARGIN_2
                                         : 85);

                // This margin lookup matches the doubled width WID * 2 + 5 against the standard's
                // width range and reads WID_MARGIN_2, with 85 again as the default.
                TB_PLATE_GRP iTbPlateGrp = new TB_PLATE_GRP();
                iTbPlateGrp.WID_MRGIN = WID_MRGIN;
                iTbPlateGrp.STLGRD = iPlateGrp.STLGRD;
                iTbPlateGrp.STDSPEC = iPlateGrp.STDSPEC;
                iTbPlateGrp.STDSPEC_STLGRD = iPlateGrp.STDSPEC_STLGRD;
                iTbPlateGrp.VAC_FLG = iPlateGrp.VAC_FLG;
                iTbPlateGrp.TRIM_FL = iPlateGrp.TRIM_FL;
                // (WID + 5) * 2 + margin - 5 equals 2 * WID + 5 + margin. For WID 2000 and margin
                // 85: 2005 * 2 = 4010, then + 85 - 5 = 4090, which is the 4005 double width plus
                // the margin.
                iTbPlateGrp.CAL_WID = (iPlateGrp.WID + 5) * 2 + WID_MRGIN - 5;
                iTbPlateGrp.CAL_THK = SetThkMin(iPlateGrp.CRU_PIEs[0].Order);
                // Uses the same width * 2 + 5 rule that AddPlate applies to each pair's ORD_WID.
                iTbPlateGrp.WID = iPlateGrp.WID * 2 + 5;
                iTbPlateGrp.THK = iPlateGrp.THK;
                iTbPlateGrp.THK_MAX = iPlateGrp.THK_MAX;
                iTbPlateGrp.THK_MIN = iPlateGrp.THK_MIN;
                if (ChkDiffStdl(tSlab, iPlateGrp.CRU_PIEs[0].Order) == false)
                {
                    iTbPlateGrp.ChkDiffStdl = "0";
                }
                else
                {
                    iTbPlateGrp.ChkDiffStdl = "1";
                }
                iTbPlateGrp.CRU_PIEs = new List<TB_PLATE_FIC>();
                Dictionary<string, bool> ordRes = new Dictionary<string, bool>();
                // Runs the same order checks as the first pass, without log messages and without
                // recording the slab on bP_ORDER_C2s.
                foreach (TB_PLATE_FIC iPlateFic in iPlateGrp.CRU_PIEs)
                {
                    if (glLtPlate.Contains(iPlateFic.PL_CD))
                    {

                    }
                    else
                    {
                        if (ordRes.ContainsKey(iPlateFic.ORD_NO + "-" + iPlateFic.ORD_ITEM) == false)
                        {
                            if (iPlateFic.ORD_NO.StartsWith("OM6") && iPlateFic.Order.ORD_KND == "T" && backMode == 1)
                            {
                                ordRes.Add(iPlateFic.ORD_NO + "-" + iPlateFic.ORD_ITEM, true);
                                continue;
                            }
                            //如果铸坯是非低倍，但是订单是低倍则跳过
                            if (iPlateFic.Order.FLG_LOWPOWER == "1" && tSlab.FLG_LOWPOWER == "0" && tSlab.QUALITY_GRD == "4")
                            {
                                ordRes.Add(iPlateFic.ORD_NO + "-" + iPlateFic.ORD_ITEM, true);
                                continue;
                            }
                            if (ChkDisMea_CAD(iPlateFic.Order, tSlab) == false)
                            {
                                ordRes.Add(iPlateFic.ORD_NO + "-" + iPlateFic.ORD_ITEM, true);
                                continue;
                            }
                            if (ChkDisMea(iPlateFic.Order, tSlab) == false)
                            {
                                ordRes.Add(iPlateFic.ORD_NO + "-" + iPlateFic.ORD_ITEM, true);
                                continue;
                            }
                            if (ChkVacuum(iPlateFic.Order, tSlab) == true)
                            {
                                ordRes.Add(iPlateFic.ORD_NO + "-" + iPlateFic.ORD_ITEM, true);
                                continue;
                            }
                            //两边切不考虑切头切尾
                            if (iPlateFic.ORD_NO != "OMH23040079" && iPlateFic.ORD_NO != "OMH23040083" && (tSlab.OVER_FL == "2" || tSlab.OVER_FL == "3" || tSlab.OVER_FL == "5" || tSlab.OVER_FL == "6") && ChkHeadTail(iPlateFic.Order, tSlab))
                            {
                                ordRes.Add(iPlateFic.ORD_NO + "-" + iPlateFic.ORD_ITEM, true);
                                continue;
                            }
                            if (ChkChemCom(tSlab, iPlateFic.Order) == false)
                            {
                                ordRes.Add(iPlateFic.ORD_NO + "-" + iPlateFic.ORD_ITEM, true);
                                continue;
                            }
                            ordRes.Add(iPlateFic.ORD_NO + "-" + iPlateFic.ORD_ITEM, false);
                        }
                        else
                        {
                            if (ordRes[iPlateFic.ORD_NO + "-" + iPlateFic.ORD_ITEM] == true)
                            {
                                continue;
                            }
                        }
                        // As in the first pass, the input plate object is reset in place before
                        // being added.
                        iPlateFic.PL_CDs = null;
                        iPlateFic.USE_FLG = 0;
                        iPlateFic.ORD_LEN = iPlateFic.Order.ORD_LEN;
                        iTbPlateGrp.CAL_THK = iTbPlateGrp.CAL_THK > SetThkMin(iPlateFic.Order) ? iTbPlateGrp.CAL_THK : SetThkMin(iPlateFic.Order);
                        iTbPlateGrp.CRU_PIEs.Add(iPlateFic);

                    }
                }
                // AddPlate replaces the list with pair records only, so a group needs at least two
                // plates sharing an order-size bucket to be kept. Each pair record gets a new
                // PL_CDs list, so the null set above does not carry over.
                iTbPlateGrp.CRU_PIEs=AddPlate(iTbPlateGrp.CRU_PIEs);
                if (iTbPlateGrp.CRU_PIEs.Count() > 0)
                {
                    // The earliest delivery date is taken over the pair records' orders, which are
                    // the orders of each pair's first plate.
                    iTbPlateGrp.CUST_DEL_TO_DATE = iTbPlateGrp.CRU_PIEs.Min(p => ConverDataToDecimal(p.Order.CUST_DEL_TO_DATE)).ToString();
                    lock (lockObj)
                        gltTbPlateUseGrp.Add(iTbPlateGrp);
                }
            }
        }
    }
}
