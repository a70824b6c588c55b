/*
 * Prepares surplus slab matching for the slab-coil plant and records its inputs.
 * reqBulkSlabSupersede wraps BulkSlabSup and turns its outcome into a RequestEntity code.
 * BulkSlabSup reads one configuration row and loads 34 reference data sets in parallel tasks into
 * static fields. It then narrows the slab and order lists by inventory, transit, reserve, yard and
 * order exclusion rules. From each remaining order it builds candidate plate entries in
 * glAllPlatePic, each with a numeric PL_CD ranking code, then calls SetBackOrder twice and
 * SetJointSlab, and saves one status row per surviving slab. Results stay in static fields of the
 * class rather than being returned.
 */
using log4net.Repository.Hierarchy;
using MES.Interface;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

using log4net;
using MES.Interface;
using SlabHandle.Enity;

namespace SlabHandle
{
    public partial class SlabCoilControler 
    {
        public static DateTime dt1;

        /// <summary>
        /// Static, so one value is shared by every caller; BulkSlabSup overwrites it from the
        /// configuration row at the start of each run.
        /// </summary>
        public static decimal CAL_WID1 { get; set; }
        #region 2、板卷厂余坯匹配
        //2.1、查询余坯信息：
        //规则：板卷厂排产已经匹配时段外板坯清场
        //规则：需要排出产科、计划科、及技术中心锁定的板坯
        #endregion
        public static RequestEntity reqBulkSlabSupersede(string strSlabNo)
        {
            // code "1" is returned only when BulkSlabSup returns normally; its exceptions are
            // rethrown and give code "0".
            RequestEntity msg = new RequestEntity();
            try
            {
                logger.Info("******板卷厂余坯匹配开始******");
                BulkSlabSup(strSlabNo);
                msg.msg = "操作成功！";
                msg.code = "1";
                return msg;
            }
            catch (Exception e)
            {
                // The same message is returned whatever the exception type, so the log entry
                // written next is the only place the actual cause appears.
                msg.msg = "数据库错误！";
                msg.code = "0";
                logger.Error("AddSurplusMaterial 报错 : ", e);
                return msg;
            }
        }
        /// <summary>
        /// Any exception is logged here and then rethrown to the caller.
        /// </summary>
        public static void BulkSlabSup(string strSlabNo)
        {
            try
            {
                // Read synchronously before any task starts, because task 0 needs its WAR_VAL list
                // and the width values must be set before the rest of the run.
                var TB_CNF_C1 = SerSlabService.getTB_CNF_C1();
                CAL_WID = TB_CNF_C1.CAL_WID;
                CAL_WID1 = TB_CNF_C1.CAL_WID1; 
                // The captured variable is replaced inside task 0 and is only safe to read after
                // Task.WaitAll, which is why the filters that use it come after the wait.
                List<string> cur_inv = new List<string>();
                string strWherePlate = string.Empty;

                // Each task fills its own static field and none reads another's result. If any
                // task throws, Task.WaitAll throws an AggregateException once all tasks have
                // finished, and that reaches the outer catch.
                Task[] tasks = new Task[34];
                tasks[0] = Task.Factory.StartNew(() =>
                {
                    //medium_slab 基础数据读取 余坯
                    gltMedSlab = SerSlabService.GetMediumSlab(strWherePlate);
                    // Split on ',' with no trimming, so the inventory codes must match CUR_INV
                    // exactly; an entry written with a leading space would not match.
                    cur_inv = TB_CNF_C1.WAR_VAL.Split(char.Parse(",")).ToList();

                    // Slabs outside the configured inventories are passed to DeleteSlab here,
                    // inside the loading task, before any of the later exclusions are applied.
                    foreach (TB_SLAB item in gltMedSlab.Where(p=> !cur_inv.Contains(p.CUR_INV)))
                    {
                        SlabCoilService.DeleteSlab(item.SLAB_NO); 
                    }
                    // Keeps only the slabs in the configured inventories, the complement of the
                    // set just deleted.
                    gltMedSlab = gltMedSlab.Where(p => cur_inv.Contains(p.CUR_INV)).ToList();
                    logger.InfoFormat("板坯数：{0}", gltMedSlab.Count);
                });
                tasks[1] = Task.Factory.StartNew(() =>
                {
                    gltOrder = SerSlabService.GetOrder(strWherePlate);
                    logger.InfoFormat($"*******************************订单数：{gltOrder.Count}");
                });
                tasks[2] = Task.Factory.StartNew(() =>
                {
                    //EP_STD_CROP_LEN
                    gltEpStdCropLen = SerSlabService.GetEP_STD_CROP_LEN();
                    logger.InfoFormat($"轧件长度余量标准数：{gltEpStdCropLen.Count}");
                });

                tasks[3] = Task.Factory.StartNew(() =>
                {
                    //qp_qlty_matr
                    gltQltyMatr = SerSlabService.GetQP_QLTY_MATR(strWherePlate);
                    logger.InfoFormat($"物理性能主表数：{gltQltyMatr.Count}");
                });
                tasks[4] = Task.Factory.StartNew(() =>
                {
                    glEpAsrollLenStd = SerSlabService.getEP_ASROLL_LEN_STD();
                    logger.InfoFormat($"轧件长度限制标准数：{glEpAsrollLenStd.Count}");
                });
                tasks[5] = Task.Factory.StartNew(() =>
                {
                    gltEpGrdGrop = SerSlabService.getEP_GRD_GROUP();
                    logger.InfoFormat($"钢种组信息数：{gltEpGrdGrop.Count}");
                });
                tasks[6] = Task.Factory.StartNew(() =>
                {
                    // Used after the wait to compute the minimum slab length for each of C1, C2
                    // and C3.
                    glEpGurSizeStd = SerSlabService.getEP_FUR_SIZE_STD();
                    logger.InfoFormat($"加热炉信息数：{glEpGurSizeStd.Count}");
                });
                tasks[7] = Task.Factory.StartNew(() =>
                {
                    glFbSlabDes = SerSlabService.getFP_SLAB_DES();
                    logger.InfoFormat($"掉单数据数：{glFbSlabDes.Count}");
                });
                tasks[8] = Task.Factory.StartNew(() =>
                {
                    gltQpStdHead = SerSlabService.GetQP_STD_HEAD();
                    logger.InfoFormat($"标准代码表数：{gltQpStdHead.Count}");
                });
                tasks[9] = Task.Factory.StartNew(() =>
                {
                    //qp_prod_ratio
                    gltQpProdRatio = SerSlabService.GetQP_PROD_RATIO();
                    logger.InfoFormat($"轧制有效压缩比管控标准数：{gltQpProdRatio.Count}");
                });
                tasks[10] = Task.Factory.StartNew(() =>
                {
                    gltEpPlatelenM = SerSlabService.GetEP_PLATELEN_M();
                    logger.InfoFormat($"获取轧件厚度标准信息数：{gltEpPlatelenM.Count}");
                });
                tasks[11] = Task.Factory.StartNew(() =>
                {
                    gltEpSlabDesign = SerSlabService.GetEP_SLABDESIGN();
                    logger.InfoFormat($"板坯设计标准：{gltEpSlabDesign.Count}");
                });
                tasks[12] = Task.Factory.StartNew(() =>
                {
                    glSubsThickLimit = SerSlabService.getSUBS_THICK_LIMIT();
                    logger.InfoFormat($"替换厚度标准：{glSubsThickLimit.Count}");
                });
                tasks[13] = Task.Factory.StartNew(() =>
                {
                    gltChmc = SerSlabService.getQP_TELMEREX_CHMC();
                    logger.InfoFormat($"钢种信息：{gltChmc.Count}");
                });
                tasks[14] = Task.Factory.StartNew(() =>
                {
                    glTbSlabConf = SerSlabService.getTB_SLAB_CONF();
                    logger.InfoFormat($"替代配置信息：{glTbSlabConf.Count}");
                });
                tasks[15] = Task.Factory.StartNew(() =>
                {
                    glCpTelmerexChmcSl = SerSlabService.getCP_TELMEREX_CHMC_SL();
                    logger.InfoFormat($"一坯多钢种信息：{glCpTelmerexChmcSl.Count}");
                });
                tasks[16] = Task.Factory.StartNew(() =>
                {
                    glQpQltyTechReplace = SerSlabService.getQP_QLTY_TECH_REPLACE();
                    logger.InfoFormat($"异钢种替代信息：{glQpQltyTechReplace.Count}");
                });
                tasks[17] = Task.Factory.StartNew(() =>
                {
                    glQpQltyChem = SerSlabService.GetOrderChemistry();
                    logger.InfoFormat($"订单化学成分信息：{glQpQltyChem.Count}");
                });
                tasks[18] = Task.Factory.StartNew(() =>
                {
                    glQpChemRslt = SerSlabService.GetChemistry();
                    logger.InfoFormat($"板坯化学成分信息：{glQpChemRslt.Count}");
                });
                tasks[19] = Task.Factory.StartNew(() =>
                {
                    gltGPTHKADD = SerSlabService.GetGPTHKADD();
                    logger.InfoFormat($"厚度追加信息：{gltGPTHKADD.Count}");
                });
                tasks[20] = Task.Factory.StartNew(() =>
                {
                    gltEpPlateWidStd = SerSlabService.GetEP_PLATEWID_STD();
                    logger.InfoFormat($"宽度余量信息：{gltEpPlateWidStd.Count}");
                });
                tasks[21] = Task.Factory.StartNew(() =>
                {
                    glEpSlabLenStd = SerSlabService.GetEP_SLABLEN_STD();
                    logger.InfoFormat($"长度限制信息：{glEpSlabLenStd.Count}");
                });
                tasks[22] = Task.Factory.StartNew(() =>
                {
                    glFPCadInf = SerSlabService.GetFP_CAD_INF();
                    logger.InfoFormat($"处置措施信息：{glFPCadInf.Count}");
                });
                tasks[23] = Task.Factory.StartNew(() =>
                {
                    glEpSlabDes = SerSlabService.getEP_SLAB_DES();
                    logger.InfoFormat($"炼钢设计：{glEpSlabDes.Count}");
                });
                tasks[24] = Task.Factory.StartNew(() =>
                {
                    gltSPECIAL_VARIETIES = SerSlabService.GetSPECIAL_VARIETIES();
                    logger.InfoFormat($"镍系修磨标准：{gltSPECIAL_VARIETIES.Count}");
                });
                tasks[25] = Task.Factory.StartNew(() =>
                {
                    glEpReqSlab = SerSlabService.getEP_REQ_SLAB();
                    logger.InfoFormat($"炼钢缓冲区主表信息：{glEpReqSlab.Count}");
                });
                tasks[26] = Task.Factory.StartNew(() =>
                {
                    glEpReqSlabD = SerSlabService.getEP_REQ_SLAB_D();
                    logger.InfoFormat($"炼钢缓冲区详细信息：{glEpReqSlabD.Count}");
                });
                tasks[27] = Task.Factory.StartNew(() =>
                {
                    // Used in the order loop: any order whose ORD_NO and ORD_ITEM both appear here
                    // gets FIRST_FLG "1" and is ranked higher.
                    glTB_APPOINT_ORDER = SerSlabService.GetTB_APPOINT_ORDER();
                    logger.InfoFormat($"优先订单：{glTB_APPOINT_ORDER.Count}");
                });

                #region 增加人工预留修改  新增加 补坯   不可替代订单

                tasks[28] = Task.Factory.StartNew(() =>
                {
                    gLFB_SLAB_001 = SerSlabService.GetFB_SLAB_001();
                    logger.InfoFormat($"人工预留：{gLFB_SLAB_001.Count}");
                });
                tasks[29] = Task.Factory.StartNew(() =>
                {
                    glTB_STLGRD_CHMC = SerSlabService.GetTB_STLGRD_CHMC();
                    logger.InfoFormat($"预留钢种：{glTB_STLGRD_CHMC.Count}");
                });
                tasks[30] = Task.Factory.StartNew(() =>
                {
                    // Transit records used after the wait to drop "ZZ" slabs that are moving to an
                    // inventory outside the configured list.
                    gCP_MOVE_SLT = SerSlabService.GetCPMOVESLT(strWherePlate);
                    logger.InfoFormat($"在途仓库：{gCP_MOVE_SLT.Count}");
                });
                tasks[31] = Task.Factory.StartNew(() =>
                {
                    // Used after the wait to drop every slab listed here unless its SLAB_TYPE is
                    // "CZC1".
                    gltFP_SLAB_ADD = SerSlabService.getFP_SLAB_ADD();
                    logger.InfoFormat($"获取备坯：{gltFP_SLAB_ADD.Count}");
                });
                tasks[32] = Task.Factory.StartNew(() =>
                {
                    // Order exclusions used after the wait; an entry's ORD_ITEM of "*" or "000"
                    // covers every item of that order number.
                    gLTB_SLAB_ORD_SPE = SerSlabService.getTB_SLAB_ORD_SPE();
                    logger.InfoFormat($"不可替代订单：{gLTB_SLAB_ORD_SPE.Count}");
                });
                tasks[33] = Task.Factory.StartNew(() =>
                {
                    // Yard location prefixes; entries with PLT "C1" remove slabs whose LOC starts
                    // with them.
                    gLTB_YARD_SPE = SerSlabService.getTB_YARD_SPE();
                    logger.InfoFormat($"不匹配垛位：{gLTB_YARD_SPE.Count}");
                });
                #endregion

                // All loaded lists are read only after this point.
                Task.WaitAll(tasks);
                // A slab is dropped only when CUR_INV is "ZZ" and at least one transit record for
                // it has a TO_INV outside cur_inv. A slab in any other inventory is kept whatever
                // its transit records say.
                gltMedSlab = gltMedSlab.Where(p => p.CUR_INV != "ZZ" || gCP_MOVE_SLT.Where(q => q.MAT_NO == p.SLAB_NO && !cur_inv.Contains(q.TO_INV)).Count() == 0).ToList();
                gltMedSlab = gltMedSlab.Where(p => gltFP_SLAB_ADD.Where(q => q.SLAB_NO == p.SLAB_NO && q.SLAB_TYPE != "CZC1").Count() == 0).ToList();

                // Prefix match, so an entry "A1" also removes slabs at "A10" or "A1-05".
                gltMedSlab = gltMedSlab.Where(p => gLTB_YARD_SPE.Where(q => p.LOC.StartsWith(q.LOC) && q.PLT == "C1").Count() == 0).ToList();

                logger.InfoFormat("二次排除后板坯数：{0}", gltMedSlab.Count);
                // Example: an exclusion row with this ORD_NO and ORD_ITEM "*" removes all items of
                // that order; a row with a specific item removes only that item.
                gltOrder = gltOrder.Where(p => gLTB_SLAB_ORD_SPE.Where(q => q.ORD_NO == p.ORD_NO && (q.ORD_ITEM == p.ORD_ITEM || q.ORD_ITEM == "*" || q.ORD_ITEM == "000")).Count() == 0).ToList();
                logger.InfoFormat("二次排除后订单数：{0}", gltOrder.Count);
                glIntC1MinLen = glEpGurSizeStd.Where(p => p.PLT == "C1").Min(p => p.SLAB_LEN_MIN);
                glIntC2MinLen = glEpGurSizeStd.Where(p => p.PLT == "C2").Min(p => p.SLAB_LEN_MIN);
                glIntC3MinLen = glEpGurSizeStd.Where(p => p.PLT == "C3").Min(p => p.SLAB_LEN_MIN);

                // Assigns the same list object, so gltBakOrder and gltOrder refer to one list
                // until gltOrder is reassigned.
                gltBakOrder = gltOrder;// 订单备份
                // Running sequence over all plate entries in this run, incremented for regular and
                // extra plates alike, so every entry gets a distinct base number.
                decimal intPlBs = 0;//计划
                decimal dDel_To_Last = 0;//交货日期后边界（当前系统日期后7天）
                // The date seven days ahead as an eight-digit yyyyMMdd number, so delivery dates
                // in that form can be compared numerically; anything below it is due within the
                // week or already overdue.
                dDel_To_Last = System.Convert.ToDecimal(DateTime.Now.AddDays(7).ToString("yyyyMMdd"));
                // One timestamp shared by all status rows and saved orders of this run, so they
                // can be grouped together.
                string strInsTime = DateTime.Now.ToString();

                // A status row is made for every slab left after all exclusions; they are saved in
                // one call at the end.
                foreach (TB_SLAB item in gltMedSlab)
                {
                    TB_SLAB_STAT_C1 tB_SLAB_STAT_C1 = new TB_SLAB_STAT_C1();
                    tB_SLAB_STAT_C1.SLAB_NO = item.SLAB_NO;
                    tB_SLAB_STAT_C1.SUB_DATE = strInsTime; 
                    gltB_SLAB_STAT_C1s.Add(tB_SLAB_STAT_C1); 
                }
                
                // Orders are saved only when both the order list and the slab list have more than
                // 10 entries; otherwise this step is skipped silently.
                if (gltOrder.Count() > 10 && gltMedSlab.Count > 10)
                {
                    IList<BP_ORDER_C1> gltOrderC1 = gltOrder.Select(p => new BP_ORDER_C1()
                    {
                        ORD_NO = p.ORD_NO,
                        ORD_ITEM = p.ORD_ITEM,
                        ORD_LEN = p.ORD_LEN,
                        ORD_THK = p.ORD_THK,
                        ORD_WID = p.ORD_WID,
                        WGT_MAX = p.WGT_MAX,
                        WGT_MIN = p.WGT_MIN,
                        CUST_DEL_TO_DATE = p.CUST_DEL_TO_DATE,
                        INS_TIME = strInsTime,
                        STLGRD = p.STLGRD
                    }).ToList();
                    SlabCoilService.SaveORDER(gltOrderC1);
                }
                //需要根据交货日期的优先顺序一次生成

                foreach (var iOrder in gltOrder.OrderByDescending(p=>p.CUST_DEL_TO_DATE).ToList())
                {
                    // A failing order is logged and the loop moves on; plate entries already added
                    // for that order before the failure stay in glAllPlatePic.
                    try
                    {
                        // Orders with XY_FLG "1" are skipped unless the order number starts with
                        // "OMA24".
                        if (iOrder.XY_FLG == "1" && !iOrder.ORD_NO.StartsWith("OMA24"))
                        {
                            continue;
                        }

                        if(glTB_APPOINT_ORDER.Where(p=>p.ORD_NO==iOrder.ORD_NO&& p.ORD_ITEM==iOrder.ORD_ITEM).Count()>0)
                        {
                            iOrder.FIRST_FLG = "1";
                        } 
                        
                        // Example with decimal values THK 20, WID 2000, LEN_MIN 10000,
                        // SUB_LACK_NUM 2, WGT_MAX 10: one piece is 0.02*10.1*2*7.85 = 3.1714, two
                        // are 6.3428, leaving 3.6572; dividing by 0.02*2*7.85 = 0.314 and
                        // multiplying by 1000 gives about 11647. A negative result is stored as 0.
                        if (iOrder.SIZE_KND == "02")
                        {
                            #region 定尺单独处理，最大计划量=最大重量-板坯厚度*（最小长度+100）/1000*板坯宽度/1000*7.85/1000*欠库数
                            decimal iSUB_LACK_NUM = 0;
                            iSUB_LACK_NUM = iOrder.WGT_MAX - (iOrder.ORD_THK / 1000) * ((iOrder.ORD_LEN_MIN + 100) / 1000) * (iOrder.ORD_WID / 1000) * 7.85M * iOrder.SUB_LACK_NUM;
                            iSUB_LACK_NUM = (((iSUB_LACK_NUM / ((iOrder.ORD_THK / 1000) * (iOrder.ORD_WID / 1000) * 7.85M)) * 1000) > 0) ? ((iSUB_LACK_NUM / ((iOrder.ORD_THK / 1000) * (iOrder.ORD_WID / 1000) * 7.85M)) * 1000) : 0;
                            // Keyed "ORD_NO-ORD_ITEM"; an exception from this Add is caught by the
                            // per-order handler.
                            SUB_LACK.Add(iOrder.ORD_NO + "-" + iOrder.ORD_ITEM, iSUB_LACK_NUM);
                            #endregion
                        }

                        // Rounds one decimal place of SetSubNum's result into the millions, e.g.
                        // 2.34 becomes 23.4, then 23 (Math.Round on decimal rounds halves to
                        // even), then 23000000. This becomes the high part of PL_CD.
                        decimal intOrdLen = Math.Round(SetSubNum(iOrder, iOrder.ORD_LEN) * 10) * 1000000;
                        decimal intOrdWgt = iOrder.SUB_LACK_NUM;
                        if (iOrder.ORD_NO.StartsWith("OM8"))  //北美　按最大重量计算数量(向下取整)
                        {
                            // For these orders the plate count comes from maximum weight divided
                            // by SetSubNum's result, rounded down, instead of SUB_LACK_NUM.
                            intOrdWgt = Math.Floor(iOrder.WGT_MAX / SetSubNum(iOrder, iOrder.ORD_LEN));
                        }
                        // Any count above 1000 becomes 100; counts from 101 to 1000 are kept as
                        // they are.
                        if (intOrdWgt > 1000)
                        {
                            intOrdWgt = 100;
                        }
                        // A zero or negative count creates no plates and also skips the
                        // extra-plate step below.
                        if (intOrdWgt > 0)
                        {
                            // A fractional count rounds up here: 2.5 gives three entries, for i =
                            // 0, 1 and 2.
                            for (int i = 0; i < intOrdWgt; i++)
                            {
                                intPlBs++;
                                TB_PLATE_FIC tB_PLATE_FIC = new TB_PLATE_FIC();
                                // Example: sequence 7 and intOrdLen 23000000 give 23100007; with
                                // the boost below it becomes 23150007.
                                tB_PLATE_FIC.PL_CD = (intPlBs + intOrdLen + 100000).ToString();
                                // Both the boost and the comparison depend on CUST_DEL_TO_DATE
                                // converting to a number; a value that can't be converted throws
                                // and the order is abandoned through the catch.
                                if (Convert.ToDecimal(iOrder.CUST_DEL_TO_DATE) < dDel_To_Last || iOrder.FIRST_FLG=="1")
                                {
                                    //交期临近或优先订单，排产需要靠前优先。
                                    tB_PLATE_FIC.PL_CD = (Convert.ToDecimal(tB_PLATE_FIC.PL_CD) + 50000).ToString();
                                }
                                tB_PLATE_FIC.ORD_NO = iOrder.ORD_NO;
                                tB_PLATE_FIC.ORD_ITEM = iOrder.ORD_ITEM;
                                tB_PLATE_FIC.STLGRD = iOrder.STLGRD;
                                tB_PLATE_FIC.ORD_THK = iOrder.ORD_THK;
                                tB_PLATE_FIC.ORD_LEN = iOrder.ORD_LEN;
                                tB_PLATE_FIC.ORD_WID = iOrder.ORD_WID;
                                tB_PLATE_FIC.ORD_WGT = iOrder.ORD_WGT;
                                // "0" marks plates that count toward the order's quantity; the
                                // extra plates below use "1".
                                tB_PLATE_FIC.OVER_FLG = "0";
                                // Keeps the order object itself, so a flag set on it, such as
                                // FIRST_FLG, is visible from every plate entry made for it.
                                tB_PLATE_FIC.Order = iOrder;
                                tB_PLATE_FIC.USE_FLG = 0;
                                glAllPlatePic.Add(tB_PLATE_FIC);
                            }
                            // && binds tighter than ||: one extra plate is added either for an
                            // XY_FLG "0" order due within the week, or when fewer than five plates
                            // were made and the order number or the steel grade occurs only once
                            // in gltOrder. Example: a single-item order with count 3 gets a fourth
                            // entry.
                            if (iOrder.XY_FLG == "0" && Convert.ToDecimal(iOrder.CUST_DEL_TO_DATE) < dDel_To_Last || ((gltOrder.Where(p => p.ORD_NO == iOrder.ORD_NO).Count() < 2 || gltOrder.Where(p => p.STLGRD == iOrder.STLGRD).Count() < 2) && intOrdWgt < 5))  //小数量情况下，补一个
                            {
                                intPlBs++; TB_PLATE_FIC tB_PLATE_FIC = new TB_PLATE_FIC();
                                // The extra plate's code is the bare sequence number, without
                                // intOrdLen or the 100000 base, so it sorts below every regular
                                // plate code.
                                tB_PLATE_FIC.PL_CD = intPlBs.ToString();
                                if (Convert.ToDecimal(iOrder.CUST_DEL_TO_DATE) < dDel_To_Last)
                                {
                                    tB_PLATE_FIC.PL_CD = Convert.ToDecimal(tB_PLATE_FIC.PL_CD).ToString();
                                }
                                tB_PLATE_FIC.ORD_NO = iOrder.ORD_NO;
                                tB_PLATE_FIC.ORD_ITEM = iOrder.ORD_ITEM;
                                tB_PLATE_FIC.STLGRD = iOrder.STLGRD;
                                tB_PLATE_FIC.ORD_THK = iOrder.ORD_THK;
                                tB_PLATE_FIC.ORD_LEN = iOrder.ORD_LEN;
                                tB_PLATE_FIC.ORD_WID = iOrder.ORD_WID;
                                tB_PLATE_FIC.ORD_WGT = iOrder.ORD_WGT;
                                tB_PLATE_FIC.Order = iOrder;
                                tB_PLATE_FIC.OVER_FLG = "1";
                                tB_PLATE_FIC.USE_FLG = 0;
                                glAllPlatePic.Add(tB_PLATE_FIC);
                                // Orders starting "OM8" get a second extra entry; its code can
                                // receive the 50000 boost but still lacks intOrdLen and the 100000
                                // base.
                                if (iOrder.ORD_NO.StartsWith("OM8"))
                                {
                                    //北美均热板
                                    intPlBs++; tB_PLATE_FIC = new TB_PLATE_FIC();
                                    tB_PLATE_FIC.PL_CD = intPlBs.ToString();
                                    if (Convert.ToDecimal(iOrder.CUST_DEL_TO_DATE) < dDel_To_Last || iOrder.FIRST_FLG == "1")
                                    {
                                        //提高优先级
                                        tB_PLATE_FIC.PL_CD = (Convert.ToDecimal(tB_PLATE_FIC.PL_CD) + 50000).ToString();
                                    }
                                    tB_PLATE_FIC.ORD_NO = iOrder.ORD_NO;
                                    tB_PLATE_FIC.ORD_ITEM = iOrder.ORD_ITEM;
                                    tB_PLATE_FIC.STLGRD = iOrder.STLGRD;
                                    tB_PLATE_FIC.ORD_THK = iOrder.ORD_THK;
                                    tB_PLATE_FIC.ORD_LEN = iOrder.ORD_LEN;
                                    tB_PLATE_FIC.ORD_WID = iOrder.ORD_WID;
                                    tB_PLATE_FIC.ORD_WGT = iOrder.ORD_WGT;
                                    tB_PLATE_FIC.Order = iOrder;
                                    tB_PLATE_FIC.OVER_FLG = "1";
                                    tB_PLATE_FIC.USE_FLG = 0;
                                    glAllPlatePic.Add(tB_PLATE_FIC);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        logger.Error(ex.ToString());
                    }

                }
                // Total candidate plate entries built from all orders.
                logger.InfoFormat("钢板数：{0}", glAllPlatePic.Count);

                //81
                //目前以炼钢设计为主，根据需要挂回
                logger.InfoFormat("---------------------炼钢设计---------------");
                // Called first with the steelmaking design list and then with the substitution
                // design list; both calls run only after glAllPlatePic is complete.
                SetBackOrder(glEpSlabDes);
                //82
                //挂回替代设计的订单
                logger.InfoFormat("---------------替代设计------------------");
                SetBackOrder(glFbSlabDes);

                //83
                //挂回钢板
                var CountLeft = glFbSlabDes_T.Count;
                logger.InfoFormat("挂回原订单数：{0}", CountLeft);

                // Assigned immediately before SetJointSlab so the value is in place for that call.
                AddLen = 20;//拼接增量
                //84
                SetJointSlab();

                //85
                CountLeft = glFbSlabDes_T.Count;
                logger.InfoFormat("拼接板坯数：{0}", CountLeft);

                //数据库下发的
                #region 钢板数据下发 

                SlabCoilService.SaveStat(gltB_SLAB_STAT_C1s);
                logger.InfoFormat("存储数据结束");
                #endregion
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("BulkSlabSup 报错 : {0}", ex);
                // A bare throw keeps the original stack trace; reqBulkSlabSupersede catches it and
                // returns code "0".
                throw;
            }
        }

    


    }
}
