/*
 * Runs one batch pass that matches stock slabs to open plate orders, with all working data held in
 * static fields of SlabWidThkControler. It loads a configuration row, then fills 41 shared
 * collections from SlabWTService on parallel tasks and waits for every one of them before any is
 * read. It next narrows the slab and order lists by inventory, transfer, yard-location and
 * exclusion rules, records a snapshot of each order and a status row per slab, and turns each
 * eligible order's shortfall into virtual plate records whose code sets their priority. It then
 * runs SetBackOrder twice, SetErsJointSlab and SetJointSlab in that order, logging the change in
 * glFbSlabDes_T's count after each step, and saves the designs, the slab status rows and, when
 * enough data is present, the order snapshots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SlabHandle.Enity;

namespace SlabHandle
{
    public partial class SlabWidThkControler
    {
        /// <summary>
        /// 批量分坯入口
        /// </summary>
        public static void BulkSlabSup(string strSlabNo)
        {
            // Any exception in this method, including the AggregateException that Task.WaitAll
            // raises when a loader task fails, ends the whole run here; it is logged below and
            // passed on, so reqBulkSlabSupersede answers code "0".
            try
            {
                // Appends fixed grade names to three shared lists on every call; this method
                // doesn't read them afterwards.
                ltSrdOrd.Add("Q960-1");
                ltSrdOrd.Add("Q960-1");
                ltSrdOrd.Add("Q960-2");
                ltSrdOrd.Add("Q960-3");
                ltSrdOrd.Add("Q890-1");
                ltSrdOrd.Add("Q890-3");
                ltSrdOrd.Add("Q890-1");
                ltSrdOrd.Add("Q1100-2");
                ltSrdOrd.Add("Q1100-1");
                ltSrdOrd.Add("NM400-2");
                ltSrdOrd.Add("NM400-1");
                ltSrdOrd.Add("NM400-3");
                ltSrdOrd.Add("NM400-4");
                ltSrdOrd.Add("NM450-1");
                ltSrdOrd.Add("NM450-2");
                ltSrdOrd.Add("NM450-3");
                ltSrdOrd.Add("NM450-4");
                ltSrdOrd.Add("NM500-1");
                ltSrdOrd.Add("NM500-2");
                ltSrdOrd.Add("NM500-3");
                ltSrdOrd.Add("NM500-4");
                ltSrdSlb.Add("Q550-QT-1");
                ltSrdSlb.Add("Q550-QT-2");
                ltSrdSlb.Add("Q960-1");
                ltSrdSlb.Add("Q960-2");
                ltSrdSlb.Add("Q960-3");
                ltSrdSlb.Add("Q890-1");
                ltSrdSlb.Add("Q890-2");
                ltNiLast.Add("06Ni9(9%Ni)");
                ltNiLast.Add("06Ni9DR");
                ltNiLast.Add("5Ni");
                ltNiLast.Add("7Ni");
                ltNiLast.Add("X12Ni5(5Ni)");
                ltNiLast.Add("X7Ni9");
                // Loaded synchronously before any task starts, because the first loader task reads
                // its WAR_VAL to decide which slabs to keep.
                TB_CNF_C2 = SlabWTService.getTB_CNF_C2();
                // Declared outside the task so the lambda assigns this captured variable; the list
                // built in the first task is read again by the transfer filters after
                // Task.WaitAll, which guarantees that assignment has finished.
                List<string> cur_inv = new List<string>();
                // Neither filter changes in this method; strWherePlate goes to the slab, order,
                // quality and transit loaders, and strWhereOrder only to GetQP_QLTY_TECH.
                string strWherePlate = string.Empty;
                string strWhereOrder = string.Empty;
                // StartNew begins each task while the array is being built, so all 41 loaders run
                // concurrently. Each assigns a different static field, and only the first also
                // sets cur_inv and deletes slabs, so no two tasks write the same variable. Nothing
                // may read these fields before Task.WaitAll below.
                Task[] taskArray = new Task[41]
                {
        Task.Factory.StartNew((Action) (() =>
        {
          // WAR_VAL is a comma-separated list of inventory codes; for example "A1,B2" gives
          // ["A1","B2"]. Split does not trim, so a value written as "A1, B2" yields " B2", which
          // matches no CUR_INV exactly.
          gltWidThkSlab = SlabWTService.GetWidThkSlab(strWherePlate);
          cur_inv = SlabWidThkControler.TB_CNF_C2.WAR_VAL.Split(char.Parse(",")).ToList<string>();
          // Slabs stocked outside the configured inventories are passed to
          // SlabWidThkService.DeleteSlab one at a time and then dropped from the in-memory list,
          // so the count logged afterwards covers only allowed inventories.
          foreach (TB_SLAB tbSlab in gltWidThkSlab.Where<TB_SLAB>((Func<TB_SLAB, bool>) (p => !cur_inv.Contains(p.CUR_INV))))
            SlabWidThkService.DeleteSlab(tbSlab.SLAB_NO);
          gltWidThkSlab = gltWidThkSlab.Where<TB_SLAB>((Func<TB_SLAB, bool>) (p => cur_inv.Contains(p.CUR_INV))).ToList<TB_SLAB>();
          SlabWidThkControler.logger.InfoFormat("板坯数：{0}", gltWidThkSlab.Count);
        })),
        Task.Factory.StartNew((Action) (() =>
        {
          // Open order items; after the wait they are narrowed further by the non-replaceable
          // order entries.
          gltOrder = SlabWTService.GetOrder(strWherePlate);
          SlabWidThkControler.logger.InfoFormat("订单数：{0}", gltOrder.Count);
        })),
        Task.Factory.StartNew((Action) (() =>
        {
          gltEpStdCropLen = SlabWTService.GetEP_STD_CROP_LEN();
          SlabWidThkControler.logger.InfoFormat("轧件长度余量标准数：{0}", gltEpStdCropLen.Count);
        })),
        Task.Factory.StartNew((Action) (() =>
        {
          gltQltyMatr = SlabWTService.GetQP_QLTY_MATR(strWherePlate);
          SlabWidThkControler.logger.InfoFormat("物理性能主表数：{0}", gltQltyMatr.Count);
        })),
        Task.Factory.StartNew((Action) (() =>
        {
          glEpAsrollLenStd = SlabWTService.getEP_ASROLL_LEN_STD();
          SlabWidThkControler.logger.InfoFormat("轧件长度限制标准数：{0}", glEpAsrollLenStd.Count);
        })),
        Task.Factory.StartNew((Action) (() =>
        {
          gltEpGrdGrop = SlabWTService.getEP_GRD_GROUP();
          SlabWidThkControler.logger.InfoFormat("钢种组信息数：{0}", gltEpGrdGrop.Count);
        })),
        Task.Factory.StartNew((Action) (() =>
        {
          glEpGurSizeStd = SlabWTService.getEP_FUR_SIZE_STD();
          SlabWidThkControler.logger.InfoFormat("加热炉信息数：{0}", glEpGurSizeStd.Count);
        })),
        Task.Factory.StartNew((Action) (() =>
        {
          // Read by the first SetBackOrder pass after all loaders finish.
          glFbSlabDes = SlabWTService.getEP_SLAB_DES();
          SlabWidThkControler.logger.InfoFormat("炼钢设计数据数：{0}", glFbSlabDes.Count);
        })),
        Task.Factory.StartNew((Action) (() =>
        {
          gltQpStdHead = SlabWTService.GetQP_STD_HEAD();
          SlabWidThkControler.logger.InfoFormat("标准代码表数：{0}", gltQpStdHead.Count);
        })),
        Task.Factory.StartNew((Action) (() =>
        {
          gltQpProdRatio = SlabWTService.GetQP_PROD_RATIO();
          SlabWidThkControler.logger.InfoFormat("轧制有效压缩比管控标准数：{0}", gltQpProdRatio.Count);
        })),
        Task.Factory.StartNew((Action) (() =>
        {
          gltEpPlatelenM = SlabWTService.GetEP_PLATELEN_M();
          SlabWidThkControler.logger.InfoFormat("获取轧件厚度标准信息数：{0}", gltEpPlatelenM.Count);
        })),
        Task.Factory.StartNew((Action) (() =>
        {
          gltEpSlabDesign = SlabWTService.GetEP_SLABDESIGN();
          SlabWidThkControler.logger.InfoFormat("板坯设计标准：{0}", gltEpSlabDesign.Count);
        })),
        Task.Factory.StartNew((Action) (() =>
        {
          glSubsThickLimit = SlabWTService.getSUBS_THICK_LIMIT();
          SlabWidThkControler.logger.InfoFormat("替换厚度标准：{0}", glSubsThickLimit.Count);
        })),
        Task.Factory.StartNew((Action) (() =>
        {
          // Grade detail table used after the wait to map STEEL_GRD_DETAIL names in the
          // yield-control and thickness-limit rules to their base STLGRD.
          gltChmc = SlabWTService.getQP_TELMEREX_CHMC();
          SlabWidThkControler.logger.InfoFormat("钢种信息：{0}", gltChmc.Count);
        })),
        Task.Factory.StartNew((Action) (() =>
        {
          gltQpQltyTech = SlabWTService.GetQP_QLTY_TECH(strWhereOrder);
          SlabWidThkControler.logger.InfoFormat("订单生产规范设计结果主表的信息 ：{0}", gltQpQltyTech.Count);
        })),
        Task.Factory.StartNew((Action) (() =>
        {
          gltEpStdCropLenTest = SlabWTService.GetEP_STD_CROP_LEN_TEST();
          SlabWidThkControler.logger.InfoFormat("轧件长度余量test标准数：{0}", gltEpStdCropLenTest.Count);
        })),
        Task.Factory.StartNew((Action) (() =>
        {
          gltEpPlateWidStd = SlabWTService.GetEP_PLATEWID_STD();
          SlabWidThkControler.logger.InfoFormat("轧件宽度余量标准：{0}", gltEpPlateWidStd.Count);
        })),
        Task.Factory.StartNew((Action) (() =>
        {
          glCpTelmerexChmcSl = SlabWTService.getCP_TELMEREX_CHMC_SL();
          SlabWidThkControler.logger.InfoFormat("一坯多钢种信息：{0}", glCpTelmerexChmcSl.Count);
        })),
        Task.Factory.StartNew((Action) (() =>
        {
          glQpQltyTechReplace = SlabWTService.getQP_QLTY_TECH_REPLACE();
          SlabWidThkControler.logger.InfoFormat("异钢种替代信息：{0}", glQpQltyTechReplace.Count);
        })),
        Task.Factory.StartNew((Action) (() =>
        {
          glQpQltyChem = SlabWTService.GetOrderChemistry();
          SlabWidThkControler.logger.InfoFormat("订单化学成分信息：{0}", glQpQltyChem.Count);
        })),
        Task.Factory.StartNew((Action) (() =>
        {
          glQpChemRslt = SlabWTService.GetChemistry();
          SlabWidThkControler.logger.InfoFormat("板坯化学成分信息：{0}", glQpChemRslt.Count);
        })),
        Task.Factory.StartNew((Action) (() =>
        {
          glEpReqSlab = SlabWTService.getEP_REQ_SLAB();
          SlabWidThkControler.logger.InfoFormat("炼钢缓冲区主表信息：{0}", glEpReqSlab.Count);
        })),
        Task.Factory.StartNew((Action) (() =>
        {
          glEpReqSlabD = SlabWTService.getEP_REQ_SLAB_D();
          SlabWidThkControler.logger.InfoFormat("炼钢缓冲区详细信息：{0}", glEpReqSlabD.Count);
        })),
        Task.Factory.StartNew((Action) (() =>
        {
          gltGPTHKADD = SlabWTService.GetGPTHKADD();
          SlabWidThkControler.logger.InfoFormat("厚度追加信息：{0}", gltGPTHKADD.Count);
        })),
        Task.Factory.StartNew((Action) (() =>
        {
          gltAngleWidLimit = SlabWTService.GetAngleWidLimit();
          SlabWidThkControler.logger.InfoFormat("角轧宽度限制：{0}", gltAngleWidLimit.Count);
        })),
        Task.Factory.StartNew((Action) (() =>
        {
          glFPCadInf = SlabWTService.GetFP_CAD_INF();
          SlabWidThkControler.logger.InfoFormat("处置措施信息：{0}", glFPCadInf.Count);
        })),
        Task.Factory.StartNew((Action) (() =>
        {
          glYIElD_CONTROL = SlabWTService.getYIElD_CONTROL();
          SlabWidThkControler.logger.InfoFormat("成材率管控：{0}", glYIElD_CONTROL.Count);
        })),
        Task.Factory.StartNew((Action) (() =>
        {
          glBP_FD_DATE = SlabWTService.getBP_FD_DATE();
          SlabWidThkControler.logger.InfoFormat("超量管控：{0}", glBP_FD_DATE.Count);
        })),
        Task.Factory.StartNew((Action) (() =>
        {
          gltSPECIAL_VARIETIES = SlabWTService.GetSPECIAL_VARIETIES();
          SlabWidThkControler.logger.InfoFormat("镍系修磨标准：{0}", gltSPECIAL_VARIETIES.Count);
        })),
        Task.Factory.StartNew((Action) (() =>
        {
          // Read by the second SetBackOrder pass.
          glEbSlabDes = SlabWTService.getFP_SLAB_DES();
          SlabWidThkControler.logger.InfoFormat("掉单数据数：{0}", glEbSlabDes.Count);
        })),
        Task.Factory.StartNew((Action) (() =>
        {
          glAddPlateCount = SlabWTService.GetAddPlateCount();
          SlabWidThkControler.logger.InfoFormat("加长数：{0}", glAddPlateCount.Count);
        })),
        Task.Factory.StartNew((Action) (() =>
        {
          gLFB_SLAB_001 = SlabWTService.GetFB_SLAB_001();
          SlabWidThkControler.logger.InfoFormat("人工预留：{0}", gLFB_SLAB_001.Count);
        })),
        Task.Factory.StartNew((Action) (() =>
        {
          // Matched in the order loop to give appointed order items FIRST_FLG "1".
          glTB_APPOINT_ORDER = SlabWTService.GetTB_APPOINT_ORDER();
          SlabWidThkControler.logger.InfoFormat("优先订单：{0}", glTB_APPOINT_ORDER.Count);
        })),
        Task.Factory.StartNew((Action) (() =>
        {
          glTB_STLGRD_CHMC = SlabWTService.GetTB_STLGRD_CHMC();
          SlabWidThkControler.logger.InfoFormat("预留钢种：{0}", glTB_STLGRD_CHMC.Count);
        })),
        Task.Factory.StartNew((Action) (() =>
        {
          gltYIELD_CONTROL = SlabWTService.getTB_YIELD_CONTROL();
          SlabWidThkControler.logger.InfoFormat("剩余长度控制：{0}", gltYIELD_CONTROL.Count);
        })),
        Task.Factory.StartNew((Action) (() =>
        {
          gltFP_SLAB_ADD = SlabWTService.getFP_SLAB_ADD();
          SlabWidThkControler.logger.InfoFormat("获取备坯：{0}", gltFP_SLAB_ADD.Count);
        })),
        Task.Factory.StartNew((Action) (() =>
        {
          // Transfer records; a slab in inventory ZZ with a transfer to an inventory outside
          // cur_inv is excluded after the wait.
          gCP_MOVE_SLT = SlabWTService.GetCPMOVESLT(strWherePlate);
          SlabWidThkControler.logger.InfoFormat("在途仓库：{0}", gCP_MOVE_SLT.Count);
        })),
        Task.Factory.StartNew((Action) (() =>
        {
          // Non-replaceable order entries, used after the wait to remove order items.
          gLTB_SLAB_ORD_SPE = SlabWTService.getTB_SLAB_ORD_SPE();
          SlabWidThkControler.logger.InfoFormat("不可替代订单：{0}", gLTB_SLAB_ORD_SPE.Count);
        })),
        Task.Factory.StartNew((Action) (() =>
        {
          gLTB_BTF_STLGRD = SlabWTService.getTB_BTF_STLGRD();
          SlabWidThkControler.logger.InfoFormat("台式炉不可替代钢种：{0}", gLTB_BTF_STLGRD.Count);
        })),
        Task.Factory.StartNew((Action) (() =>
        {
          gLTB_ONLY_TYPE = SlabWTService.getTB_ONLY_TYPE();
          SlabWidThkControler.logger.InfoFormat("只允许一型设计：{0}", gLTB_ONLY_TYPE.Count);
        })),
        Task.Factory.StartNew((Action) (() =>
        {
          // Yard rules, used after the wait to remove slabs stored at matching locations.
          gLTB_YARD_SPE = SlabWTService.getTB_YARD_SPE();
          SlabWidThkControler.logger.InfoFormat("不匹配垛位：{0}", gLTB_YARD_SPE.Count);
        }))
                };
                // Blocks until all 41 loaders finish; from here every static collection above is
                // filled and cur_inv holds the configured inventory codes.
                Task.WaitAll(taskArray);
                // Only logs the slabs that the next two filters will remove, using the same two
                // tests, so each excluded slab is named before the list is cut.
                foreach (TB_SLAB islab in gltWidThkSlab)
                {
                    // A slab counts as moving to a non-replaceable store when it sits in ZZ and at
                    // least one transfer record for its number targets an inventory not in
                    // cur_inv.
                    if (islab.CUR_INV == "ZZ" && gCP_MOVE_SLT.Where<CP_MOVE_SLT>((Func<CP_MOVE_SLT, bool>)(q => q.MAT_NO == islab.SLAB_NO && !cur_inv.Contains(q.TO_INV))).Count<CP_MOVE_SLT>() > 0)
                        SlabWidThkControler
                          .logger.InfoFormat(islab.SLAB_NO + "转库到不可替代仓库");
                    // Yard rules match by prefix and only for plant C2: a rule LOC of "A03" covers
                    // slab locations "A03" and "A0312" but not "B03".
                    if (gLTB_YARD_SPE.Where<SlabHandle.Enity.TB_YARD_SPE>((Func<SlabHandle.Enity.TB_YARD_SPE, bool>)(q => islab.LOC.StartsWith(q.LOC) && q.PLT == "C2")).Count<SlabHandle.Enity.TB_YARD_SPE>() > 0)
                        SlabWidThkControler.logger.InfoFormat(islab.SLAB_NO + "不可替代垛位:", islab.LOC);
                }
                // Keeps slabs not in ZZ, plus ZZ slabs with no transfer to an inventory outside
                // cur_inv; this is the negation of the first test in the loop above.
                gltWidThkSlab = gltWidThkSlab.Where<TB_SLAB>((Func<TB_SLAB, bool>)(p => p.CUR_INV != "ZZ" || gCP_MOVE_SLT.Where<CP_MOVE_SLT>((Func<CP_MOVE_SLT, bool>)(q => q.MAT_NO == p.SLAB_NO && !cur_inv.Contains(q.TO_INV))).Count<CP_MOVE_SLT>() <= 0)).ToList<TB_SLAB>();
                // Keeps only slabs whose LOC starts with no C2 yard-rule location.
                gltWidThkSlab = gltWidThkSlab.Where<TB_SLAB>((Func<TB_SLAB, bool>)(p => gLTB_YARD_SPE.Where<SlabHandle.Enity.TB_YARD_SPE>((Func<SlabHandle.Enity.TB_YARD_SPE, bool>)(q => p.LOC.StartsWith(q.LOC) && q.PLT == "C2")).Count<SlabHandle.Enity.TB_YARD_SPE>() == 0)).ToList<TB_SLAB>();
                SlabWidThkControler.logger.InfoFormat("二次排除后板坯数：{0}", gltWidThkSlab.Count);
                // Removes an order item when a non-replaceable entry has the same ORD_NO and
                // either the same ORD_ITEM or the item "000" or "*", so those two item values
                // exclude every item of the order. For example, an entry for order X with ORD_ITEM
                // "*" removes both items 001 and 002 of X.
                gltOrder = gltOrder.Where<BP_ORDER_ITEM>((Func<BP_ORDER_ITEM, bool>)(p => gLTB_SLAB_ORD_SPE.Where<SlabHandle.Enity.TB_SLAB_ORD_SPE>((Func<SlabHandle.Enity.TB_SLAB_ORD_SPE, bool>)(q => q.ORD_NO == p.ORD_NO && (q.ORD_ITEM == p.ORD_ITEM || q.ORD_ITEM == "000" || q.ORD_ITEM == "*"))).Count<SlabHandle.Enity.TB_SLAB_ORD_SPE>() == 0)).ToList<BP_ORDER_ITEM>();
                SlabWidThkControler.logger.InfoFormat("二次排除后订单数：{0}", gltOrder.Count);
                // One timestamp string, formatted with the current culture, is shared by every
                // order snapshot and slab status row of this run, so rows from the same run carry
                // identical times.
                DateTime now = DateTime.Now;
                string date = now.ToString();
                // Snapshots every remaining order item, including ones not in status E, with its
                // weights as they stand before the design steps; SLAB_NO starts blank, and
                // WGT_MAX_END and WGT_MIN_END are filled near the end.
                SlabWidThkControler.bP_ORDER_C2s = gltOrder.Select<BP_ORDER_ITEM, SlabHandle.Enity.BP_ORDER_C2>((Func<BP_ORDER_ITEM, SlabHandle.Enity.BP_ORDER_C2>)(p => new SlabHandle.Enity.BP_ORDER_C2()
                {
                    ORD_NO = p.ORD_NO,
                    ORD_ITEM = p.ORD_ITEM,
                    ORD_LEN = p.ORD_LEN,
                    ORD_THK = p.ORD_THK,
                    ORD_WID = p.ORD_WID,
                    WGT_MAX = p.WGT_MAX,
                    WGT_MIN = p.WGT_MIN,
                    CUST_DEL_TO_DATE = p.CUST_DEL_TO_DATE,
                    INS_TIME = date,
                    STLGRD = p.STLGRD,
                    SLAB_NO = "",
                })).ToList<SlabHandle.Enity.BP_ORDER_C2>();
                // One status row per slab that survived both exclusion filters, appended to the
                // shared list that SaveStat writes at the end.
                foreach (TB_SLAB slab in gltWidThkSlab)
                {
                    SlabHandle.Enity.TB_SLAB_STAT_C2 tbSlabStatC2 = new SlabHandle.Enity.TB_SLAB_STAT_C2();
                    tbSlabStatC2.SLAB_NO = slab.SLAB_NO;
                    tbSlabStatC2.SUB_DATE = date;
                    SlabWidThkControler.gltB_SLAB_STAT_C2s.Add(tbSlabStatC2);
                }
                // Running counter for virtual plate codes; it is incremented before each use, so
                // the first plate gets 100001, and it keeps counting across all orders in this
                // run.
                decimal plateSeq = new decimal(100000);
                now = DateTime.Now;
                // lateDate is the date seven days ahead as a yyyyMMdd number. CUST_DEL_TO_DATE is
                // converted the same way below, and because yyyyMMdd numbers sort in calendar
                // order, being less than lateDate means delivery is due within the next seven days
                // or already past.
                DateTime dateTime = now.AddDays(7.0);
                decimal lateDate = Convert.ToDecimal(dateTime.ToString("yyyyMMdd"));
                // Rewrites each rule's detailed grade name to its base STLGRD, using the first
                // gltChmc row with a matching STEEL_GRD_DETAIL; unknown names are logged and set
                // to null. The rule objects are changed in place inside the shared list.
                foreach (SlabHandle.Enity.TB_YIELD_CONTROL tbYieldControl in gltYIELD_CONTROL)
                {
                    if (!string.IsNullOrEmpty(tbYieldControl.STLGRD))
                    {
                        if (gltChmc.Where<QP_TELMEREX_CHMC>((Func<QP_TELMEREX_CHMC, bool>)(p => p.STEEL_GRD_DETAIL == tbYieldControl.STLGRD)).Count<QP_TELMEREX_CHMC>() > 0)
                            tbYieldControl.STLGRD = gltChmc.Where<QP_TELMEREX_CHMC>((Func<QP_TELMEREX_CHMC, bool>)(p => p.STEEL_GRD_DETAIL == tbYieldControl.STLGRD)).FirstOrDefault<QP_TELMEREX_CHMC>().STLGRD;
                        else
                        {
                            SlabWidThkControler.logger.InfoFormat("成材率钢种维护错误" + tbYieldControl.STLGRD);
                            tbYieldControl.STLGRD = (string)null;
                        }
                    }
                }
                // Same grade-name mapping as above, applied to the thickness-limit rules.
                foreach (SUBS_THICK_LIMIT subsThickLimit in glSubsThickLimit)
                {
                    if (!string.IsNullOrEmpty(subsThickLimit.STLGRD))
                    {
                        if (gltChmc.Where<QP_TELMEREX_CHMC>((Func<QP_TELMEREX_CHMC, bool>)(p => p.STEEL_GRD_DETAIL == subsThickLimit.STLGRD)).Count<QP_TELMEREX_CHMC>() > 0)
                            subsThickLimit.STLGRD = gltChmc.Where<QP_TELMEREX_CHMC>((Func<QP_TELMEREX_CHMC, bool>)(p => p.STEEL_GRD_DETAIL == subsThickLimit.STLGRD)).FirstOrDefault<QP_TELMEREX_CHMC>().STLGRD;
                        else
                        {
                            SlabWidThkControler.logger.InfoFormat("厚度限制钢种维护错误" + subsThickLimit.STLGRD);
                            subsThickLimit.STLGRD = (string)null;
                        }
                    }
                }
                decimal ah36Count = (decimal)gltOrder.Where<BP_ORDER_ITEM>((Func<BP_ORDER_ITEM, bool>)(p => p.STDSPEC_STLGRD == "AH36")).Count<BP_ORDER_ITEM>();
                // Only status-E orders are expanded into plates, latest delivery date first.
                // CUST_DEL_TO_DATE is compared as a string, which follows calendar order for
                // yyyyMMdd values. Because plateSeq grows as the loop runs, earlier-due orders
                // receive higher sequence numbers.
                foreach (BP_ORDER_ITEM iOrder in gltOrder.Where<BP_ORDER_ITEM>((Func<BP_ORDER_ITEM, bool>)(p => p.ORD_STS == "E")).OrderByDescending<BP_ORDER_ITEM, string>((Func<BP_ORDER_ITEM, string>)(p => p.CUST_DEL_TO_DATE)).ToList<BP_ORDER_ITEM>())
                {
                    // Any exception for one order is swallowed, for example a CUST_DEL_TO_DATE
                    // that Convert.ToDecimal can't parse or that is shorter than six characters.
                    // The loop moves on to the next order and keeps any plates already added for
                    // the failing one.
                    try
                    {
                        // Orders with XY_FLG "1" are skipped unless their number starts with
                        // OMA24; all other orders go on.
                        if (!(iOrder.XY_FLG == "1") || iOrder.ORD_NO.StartsWith("OMA24"))
                        {
                            // Orders present in the appointed-order table get FIRST_FLG "1", which
                            // later triples their plate codes.
                            if (glTB_APPOINT_ORDER.Where<TB_APPOINT_ORDER>((Func<TB_APPOINT_ORDER, bool>)(p => p.ORD_NO == iOrder.ORD_NO && p.ORD_ITEM == iOrder.ORD_ITEM)).Count<TB_APPOINT_ORDER>() > 0)
                                iOrder.FIRST_FLG = "1";
                            // Specifications containing THB or XHPL produce no plates and no
                            // late-order entry.
                            if (!iOrder.STDSPEC.Contains("THB") && !iOrder.STDSPEC.Contains("XHPL"))
                            {
                                // For size kind 02 the shortfall is recomputed from the maximum
                                // weight. SUB_LACK_NUM becomes the smaller of its old value plus 2
                                // and the floor of WGT_MAX divided by SetSubNum's result for
                                // ORD_LEN_MIN + 200 and ORD_WID. It then loses one in five by
                                // integer division. Example: old value 10 and a quotient of 11.4
                                // give min(12, 11) = 11, then 11 - 11/5 = 11 - 2 = 9.
                                if (iOrder.SIZE_KND == "02")
                                {
                                    iOrder.SUB_LACK_NUM = iOrder.SUB_LACK_NUM + 2 > (int)Math.Floor(iOrder.WGT_MAX / SetSubNum(iOrder, iOrder.ORD_LEN_MIN + 200M, iOrder.ORD_WID)) ? (int)Math.Floor(iOrder.WGT_MAX / SetSubNum(iOrder, iOrder.ORD_LEN_MIN + 200M, iOrder.ORD_WID)) : iOrder.SUB_LACK_NUM + 2;
                                    iOrder.SUB_LACK_NUM = iOrder.SUB_LACK_NUM - (int)Math.Floor(ConverDataToDecimal((iOrder.SUB_LACK_NUM / 5)));
                                    // Weight left over after those units; the next line turns it
                                    // into a length.
                                    decimal lastLen = iOrder.WGT_MAX - SetSubNum(iOrder, iOrder.ORD_LEN_MIN + 200M, iOrder.ORD_WID) * (decimal)iOrder.SUB_LACK_NUM;
                                    // Divides the leftover weight by the weight per metre of plate
                                    // and multiplies by 1000; the weight per metre is thickness
                                    // and width converted from millimetres to metres, times 7.85,
                                    // the density of steel in t/m³. With weights in tonnes this
                                    // gives millimetres, and a negative result becomes 0. Example:
                                    // thickness 20, width 2000 and a leftover of 1.57 give 1.57 /
                                    // 0.314 * 1000 = 5000.
                                    lastLen = lastLen / (iOrder.ORD_THK / 1000M * iOrder.ORD_WID / 1000M * ConverDataToDecimal(7.85)) * 1000M > 0M ? lastLen / (iOrder.ORD_THK / 1000M * iOrder.ORD_WID / 1000M * ConverDataToDecimal(7.85)) * 1000M : 0M;
                                    // A leftover under 5000 with more than five units is merged
                                    // into the last unit: one unit is given up, and its length,
                                    // taken as ORD_LEN_MIN + 80, is added to the leftover.
                                    if (lastLen < 5000M && iOrder.SUB_LACK_NUM > 5)
                                    {
                                        iOrder.SUB_LACK_NUM--;
                                        lastLen += iOrder.ORD_LEN_MIN + 80M;
                                    }
                                    // Stores the leftover minus 50 under the key
                                    // "ORD_NO-ORD_ITEM".
                                    SUB_LACK.Add(iOrder.ORD_NO + "-" + iOrder.ORD_ITEM, lastLen - 50M);
                                }
                                // Weight band for plate codes: width and thickness in metres times
                                // ORD_LEN / 100 times 7.85, divided by 5, rounded with decimal
                                // banker's rounding, times 1,000,000. Example: width 2500,
                                // thickness 20 and length 12000 give 2.5 * 0.02 * 120 * 7.85 / 5 =
                                // 9.42, which rounds to 9, so the band is 9,000,000. While
                                // plateSeq stays below 1,000,000 the band sits in the higher
                                // digits, so heavier orders sort above lighter ones.
                                decimal wgtBase = Math.Round(iOrder.ORD_WID / 1000M * iOrder.ORD_THK / 1000M * iOrder.ORD_LEN / 100M * ConverDataToDecimal(7.85) / 5M) * 1000000M;
                                int lackNum = iOrder.SUB_LACK_NUM;
                                // Shortfalls above 1000 are treated as 50 plates.
                                if (lackNum > 1000)
                                    lackNum = 50;
                                string heatMethod = ConvertToString(iOrder.HTM_METH1) + ConvertToString(iOrder.HTM_METH2) + ConvertToString(iOrder.HTM_METH3);
                                // ordCount and grdCount count all remaining order items of any
                                // status that share this order number or this steel grade.
                                int ordCount = gltOrder.Where<BP_ORDER_ITEM>((Func<BP_ORDER_ITEM, bool>)(p => p.ORD_NO == iOrder.ORD_NO)).Count<BP_ORDER_ITEM>();
                                int grdCount = gltOrder.Where<BP_ORDER_ITEM>((Func<BP_ORDER_ITEM, bool>)(p => p.STLGRD == iOrder.STLGRD)).Count<BP_ORDER_ITEM>();
                                // Since the last clause also requires delivery before lateDate, an
                                // order enters the late lists only when all of these hold: XY_FLG
                                // "0", size kind 01, a specification without THB, -NJ or -YC, a
                                // width of at least 2500 or a thickness over 50, and delivery
                                // before lateDate.
                                if (iOrder.XY_FLG == "0" && iOrder.SIZE_KND == "01" && (Convert.ToDecimal(iOrder.CUST_DEL_TO_DATE) < lateDate || (ordCount <= 2 || grdCount <= 2) && lackNum < 5) && !iOrder.STDSPEC.Contains("THB") && !iOrder.STDSPEC.Contains("-NJ") && !iOrder.STDSPEC.Contains("-YC") && ((Decimal)iOrder.ORD_WID >= 2500M || iOrder.ORD_THK > 50M) && Convert.ToDecimal(iOrder.CUST_DEL_TO_DATE) < lateDate)
                                {
                                    // The same order object is added to three shared lists;
                                    // glLateOrd is read below to decide on extra plates.
                                    SlabWidThkControler.glLateOrd.Add(iOrder);
                                    SlabWidThkControler.gLOutOrder.Add(iOrder);
                                    SlabWidThkControler.gLSpOrder.Add(iOrder);
                                }
                                // No plates are created for a shortfall of zero or less, and in
                                // that case no extra late-order plate either.
                                if (lackNum > 0)
                                {
                                    for (int index = 0; index < lackNum; ++index)
                                    {
                                        // PL_CD is plateSeq plus the weight band. It is tripled
                                        // when delivery is before lateDate or the order is
                                        // appointed, and otherwise doubled when the delivery's
                                        // yyyyMM is the current month. Example: band 9,000,000 and
                                        // plateSeq 100001 give 9100001, or 27300003 for an urgent
                                        // order. The first test wins, so a current-month order due
                                        // within seven days is tripled, not doubled.
                                        ++plateSeq;
                                        TB_PLATE_FIC tbPlateFic = new TB_PLATE_FIC();
                                        tbPlateFic.PL_CD = (plateSeq + wgtBase).ToString();
                                        if (Convert.ToDecimal(iOrder.CUST_DEL_TO_DATE) < lateDate || iOrder.FIRST_FLG == "1")
                                            tbPlateFic.PL_CD = (Convert.ToDecimal(tbPlateFic.PL_CD) * 3M).ToString();
                                        else if (iOrder.CUST_DEL_TO_DATE.Substring(0, 6) == DateTime.Now.ToString("yyyyMM"))
                                            tbPlateFic.PL_CD = (Convert.ToDecimal(tbPlateFic.PL_CD) * 2M).ToString();
                                        tbPlateFic.ORD_NO = iOrder.ORD_NO;
                                        tbPlateFic.ORD_ITEM = iOrder.ORD_ITEM;
                                        tbPlateFic.STLGRD = iOrder.STLGRD;
                                        tbPlateFic.ORD_THK = iOrder.ORD_THK;
                                        tbPlateFic.ORD_LEN = iOrder.ORD_LEN;
                                        tbPlateFic.ORD_WID = iOrder.ORD_WID;
                                        tbPlateFic.ORD_WGT = iOrder.ORD_WGT;
                                        // OVER_FLG "0" marks plates that cover the regular
                                        // shortfall; the extra plates below use "1".
                                        tbPlateFic.OVER_FLG = "0";
                                        // Plate weight from thickness, length and width, each
                                        // converted from millimetres to metres, times 7.85.
                                        tbPlateFic.WGT = iOrder.ORD_THK / 1000M * iOrder.ORD_LEN / 1000M * iOrder.ORD_WID / 1000M * ConverDataToDecimal(7.85);
                                        tbPlateFic.Order = iOrder;
                                        tbPlateFic.USE_FLG = 0;
                                        SlabWidThkControler.glAllPlatePic.Add(tbPlateFic);
                                    }
                                    // An order in glLateOrd gets one extra plate with OVER_FLG
                                    // "1". Its code starts from plateSeq alone, without the weight
                                    // band, before the same triple-or-double rule is applied.
                                    if (SlabWidThkControler.glLateOrd.Where<BP_ORDER_ITEM>((Func<BP_ORDER_ITEM, bool>)(p => p.ORD_NO == iOrder.ORD_NO && p.ORD_ITEM == iOrder.ORD_ITEM)).Count<BP_ORDER_ITEM>() > 0)
                                    {
                                        ++plateSeq;
                                        TB_PLATE_FIC tbPlateFic = new TB_PLATE_FIC();
                                        tbPlateFic.PL_CD = plateSeq.ToString();
                                        if (Convert.ToDecimal(iOrder.CUST_DEL_TO_DATE) < lateDate || iOrder.FIRST_FLG == "1")
                                            tbPlateFic.PL_CD = (Convert.ToDecimal(tbPlateFic.PL_CD) * 3M).ToString();
                                        else if (iOrder.CUST_DEL_TO_DATE.Substring(0, 6) == DateTime.Now.ToString("yyyyMM"))
                                            tbPlateFic.PL_CD = (Convert.ToDecimal(tbPlateFic.PL_CD) * 2M).ToString();
                                        tbPlateFic.ORD_NO = iOrder.ORD_NO;
                                        tbPlateFic.ORD_ITEM = iOrder.ORD_ITEM;
                                        tbPlateFic.STLGRD = iOrder.STLGRD;
                                        tbPlateFic.ORD_THK = iOrder.ORD_THK;
                                        tbPlateFic.ORD_LEN = iOrder.ORD_LEN;
                                        tbPlateFic.ORD_WID = iOrder.ORD_WID;
                                        tbPlateFic.ORD_WGT = iOrder.ORD_WGT;
                                        tbPlateFic.Order = iOrder;
                                        tbPlateFic.OVER_FLG = "1";
                                        tbPlateFic.USE_FLG = 0;
                                        SlabWidThkControler.glAllPlatePic.Add(tbPlateFic);
                                        // Orders whose number starts with OM8 get a second extra
                                        // plate built the same way.
                                        if (iOrder.ORD_NO.StartsWith("OM8"))
                                        {
                                            ++plateSeq;
                                            tbPlateFic = new TB_PLATE_FIC();
                                            tbPlateFic.PL_CD = plateSeq.ToString();
                                            if (Convert.ToDecimal(iOrder.CUST_DEL_TO_DATE) < lateDate || iOrder.FIRST_FLG == "1")
                                                tbPlateFic.PL_CD = (Convert.ToDecimal(tbPlateFic.PL_CD) * 3M).ToString();
                                            else if (iOrder.CUST_DEL_TO_DATE.Substring(0, 6) == DateTime.Now.ToString("yyyyMM"))
                                                tbPlateFic.PL_CD = (Convert.ToDecimal(tbPlateFic.PL_CD) * 2M).ToString();
                                            tbPlateFic.ORD_NO = iOrder.ORD_NO;
                                            tbPlateFic.ORD_ITEM = iOrder.ORD_ITEM;
                                            tbPlateFic.STLGRD = iOrder.STLGRD;
                                            tbPlateFic.ORD_THK = iOrder.ORD_THK;
                                            tbPlateFic.ORD_LEN = iOrder.ORD_LEN;
                                            tbPlateFic.ORD_WID = iOrder.ORD_WID;
                                            tbPlateFic.ORD_WGT = iOrder.ORD_WGT;
                                            tbPlateFic.Order = iOrder;
                                            tbPlateFic.OVER_FLG = "1";
                                            tbPlateFic.USE_FLG = 0;
                                            SlabWidThkControler.glAllPlatePic.Add(tbPlateFic);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                SlabWidThkControler.logger.InfoFormat("钢板数：{0}", SlabWidThkControler.glAllPlatePic.Count);
                SlabWidThkControler.logger.InfoFormat("-----------------炼钢设计-----------------------------------------");
                // Two SetBackOrder passes run, first over glFbSlabDes and then over glEbSlabDes;
                // glFbSlabDes_T's count after them is the baseline for the next log lines.
                SlabWidThkControler.SetBackOrder(SlabWidThkControler.glFbSlabDes);
                SlabWidThkControler.logger.InfoFormat("-----------------替代设计-----------------------------------------");
                SlabWidThkControler.SetBackOrder(SlabWidThkControler.glEbSlabDes);
                int backCount = SlabWidThkControler.glFbSlabDes_T.Count;
                SlabWidThkControler.logger.InfoFormat("挂回原订单数：{0}", backCount);
                // backMode and Mode are static, so the value 1 set here stays in place for the
                // later steps and for later calls of this method unless other code changes it.
                SlabWidThkControler.backMode = Decimal.One;
                SlabWidThkControler.SetErsJointSlab();
                int ersCount = SlabWidThkControler.glFbSlabDes_T.Count;
                // Logs the change in glFbSlabDes_T's count caused by SetErsJointSlab.
                SlabWidThkControler.logger.InfoFormat("炼钢缓冲区数：{0}", (ersCount - backCount));
                // SaveFSD is called here, before SetJointSlab runs; no later call in this method
                // saves glFbSlabDes_T again.
                SlabWidThkService.SaveFSD(SlabWidThkControler.glFbSlabDes_T);
                SlabWidThkControler.Mode = Decimal.One;
                SlabWidThkControler.logger.InfoFormat("-----------------宽度一样-----------------------------------------");
                SlabWidThkControler.SetJointSlab();
                SlabWidThkControler.Mode = Decimal.One;
                int jointCount = SlabWidThkControler.glFbSlabDes_T.Count;
                SlabWidThkControler.logger.InfoFormat("拼接板坯数：{0}", (jointCount - ersCount));
                // Counts distinct SLAB_NO values, since one slab can have several design rows:
                // rows for slabs S1, S1 and S2 count as 2.
                SlabWidThkControler.logger.InfoFormat("存储板坯数：{0}", SlabWidThkControler.glFbSlabDes_T.GroupBy<FP_SLAB_DES, string>((Func<FP_SLAB_DES, string>)(p => p.SLAB_NO)).Count<IGrouping<string, FP_SLAB_DES>>());
                SlabWidThkControler.logger.InfoFormat("存储数据开始");
                SlabWidThkService.SaveStat(SlabWidThkControler.gltB_SLAB_STAT_C2s);
                // Order snapshots are saved only when more than ten orders and more than ten slabs
                // remain; with fewer, no order rows are written in this run.
                if (gltOrder.Count<BP_ORDER_ITEM>() > 10 && gltWidThkSlab.Count<TB_SLAB>() > 10)
                {
                    foreach (BP_ORDER_ITEM boi in gltOrder)
                    {
                        // Finds the snapshot built earlier for the same ORD_NO and ORD_ITEM and
                        // stores the order's current weights as the END values, so a saved row
                        // holds the weights from before and after the design steps.
                        SlabWidThkControler.bP_ORDER_C2s.Where<SlabHandle.Enity.BP_ORDER_C2>((Func<SlabHandle.Enity.BP_ORDER_C2, bool>)(p => p.ORD_NO == boi.ORD_NO && p.ORD_ITEM == boi.ORD_ITEM)).FirstOrDefault<SlabHandle.Enity.BP_ORDER_C2>().WGT_MAX_END = boi.WGT_MAX;
                        SlabWidThkControler.bP_ORDER_C2s.Where<SlabHandle.Enity.BP_ORDER_C2>((Func<SlabHandle.Enity.BP_ORDER_C2, bool>)(p => p.ORD_NO == boi.ORD_NO && p.ORD_ITEM == boi.ORD_ITEM)).FirstOrDefault<SlabHandle.Enity.BP_ORDER_C2>().WGT_MIN_END = boi.WGT_MIN;
                    }
                    SlabWidThkService.SaveORDER(SlabWidThkControler.bP_ORDER_C2s);
                }
                SlabWidThkControler.logger.InfoFormat("存储数：{0}", SlabWidThkControler.glFbSlabDes_T.Count);
                SlabWidThkControler.logger.InfoFormat("存储数据结束");
            }
            catch (Exception ex)
            {
                SlabWidThkControler.logger.ErrorFormat("BulkSlabSup 报错 : {0}", ex);
                // throw; rethrows the caught exception with its original stack trace after logging
                // it.
                throw;
            }
        }
    }
}
