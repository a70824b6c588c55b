/*
 * Builds cutting plans that join order pieces onto intermediate slabs. SetAllGroup first sorts
 * every plate piece into groups that share width, thickness window, grade, standard, size kind,
 * flags and urgency. SetJointSlab then goes through the slabs, narrowest and shortest first,
 * calling SetPlateGroup, recPlateGrp and FilterSlabDesInfo and then working on glFbSlabDes_T, the
 * slab's cut rows. It rebalances leftover length and weight, chooses between that plan and a
 * stored backup, assigns request numbers, and deletes and then saves each slab's rows.
 * GetBackGroup rebuilds a single plate group from the child rows of one cut sequence. The methods
 * share only static lists of the partial class, so SetAllGroup must run before the slab loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using SOA.Persistent;
using log4net;
using SlabHandle.Enity;
using Google.OrTools.Sat;

namespace SlabHandle
{
    /// <summary>
    /// 组坯
    /// </summary>
    public partial class SlabCoilControler
    {
        /// <summary>
        /// 订单分组排序
        /// </summary>
        /// <returns></returns>
        private static void GetBackGroup(List<FP_SLAB_DES> ltFbSlabDes, string SLAB_CUT_SEQ)
        {
            var SlabCut = SLAB_CUT_SEQ;
            // PlatePic is replaced with a new empty list on each call, and nothing in this method
            // adds to it.
            PlatePic = new List<TB_PLATE_FIC>();
            TB_PLATE_GRP iTB_PLATE_GRP = new TB_PLATE_GRP();
            iTB_PLATE_GRP.CRU_PIEs = new List<TB_PLATE_FIC>();
            int i = 0;
            decimal len_min = 0;
            decimal len_max = 0;
            // FPS1 is the first row of the cut sequence and supplies the grade, thickness and
            // width for the length-bound lookup; thickness and width are cast to int to match the
            // table's key.
            FP_SLAB_DES FPS1 = ltFbSlabDes.Where(p => p.SLAB_CUT_SEQ == SlabCut).FirstOrDefault();
            // Below 12 mm thick, the length bounds come from the long-narrow table row for the
            // same grade, thickness and width: len_min is its MINI and len_max its MAXI, and with
            // no matching row both stay 0.
            if (FPS1.THK < 12)
            {
                len_min = gltEpPlatelenM.Where(p => p.STLGRD == FPS1.STLGRD
                                        && p.THK == (int)FPS1.THK
                                        && p.WID == (int)FPS1.WID).Count() > 0 ?
                                        gltEpPlatelenM.Where(p => p.STLGRD == FPS1.STLGRD
                                        && p.THK == (int)FPS1.THK
                                        && p.WID == (int)FPS1.WID).FirstOrDefault().MINI : 0;
                len_max = gltEpPlatelenM.Where(p => p.STLGRD == FPS1.STLGRD
                                        && p.THK == (int)FPS1.THK
                                        && p.WID == (int)FPS1.WID).Count() > 0 ?
                                        gltEpPlatelenM.Where(p => p.STLGRD == FPS1.STLGRD
                                        && p.THK == (int)FPS1.THK
                                        && p.WID == (int)FPS1.WID).FirstOrDefault().MAXI : 0;
            }
            // Only child rows become plate pieces, because rows with SEQ or BLOCK_SEQ equal to
            // "00" are skipped; i counts the processed rows so that each piece code gets its own
            // suffix.
            foreach (FP_SLAB_DES iC1ORDER in ltFbSlabDes.Where(p => p.SLAB_CUT_SEQ == SlabCut &&
                p.SEQ != "00" && p.BLOCK_SEQ != "00"))
            {
                i++;
                // 按订单组
                //D2.C1订单号_订单项目号
                var tpf = glAllPlatePic.Where(p => p.ORD_NO == iC1ORDER.ORD_NO && p.ORD_ITEM == iC1ORDER.ORD_ITEM).FirstOrDefault();
                TB_PLATE_FIC tpfCopy = new TB_PLATE_FIC();
                // If any row's order item has no piece in glAllPlatePic, the method returns and
                // adds no group for this cut sequence, even for rows already copied.
                if (tpf == null)
                {
                    return;
                }

                tpfCopy = CopyToModel<TB_PLATE_FIC, TB_PLATE_FIC>(tpf);
                // The piece code is "1" followed by the timestamp, the cut sequence as converted
                // by ToInt, and the row counter, so cut "03" on its second row ends in "3" and
                // then "2".
                tpfCopy.PL_CD = "1" + (SlabCoilService.GetTimeStamp()
                    + SOA.Persistent.ExtentDataTable.ToInt(SlabCut).ToString() + i.ToString()).ToString();
                // The copy takes the row's rolled length instead of the order length, and the
                // checks below test that value.
                tpfCopy.ORD_LEN = iC1ORDER.LEN;

                // Because && binds tighter than ||, this block runs for a size-kind "01" piece
                // whose length differs from the order length, or for a "02" piece shorter than the
                // order minimum.
                if (tpfCopy.Order.SIZE_KND == "01" && tpfCopy.ORD_LEN != tpf.Order.ORD_LEN ||
                        tpfCopy.Order.SIZE_KND == "02" && tpfCopy.ORD_LEN < tpfCopy.Order.ORD_LEN_MIN)
                {
                    // A piece whose length equals a table bound is dropped by setting its length
                    // to 0, and that bound is cleared, so at most one piece per bound is dropped
                    // in a cut.
                    if (tpfCopy.ORD_LEN == len_min)
                    {
                        tpfCopy.ORD_LEN = 0;
                        len_min = 0;
                    }
                    else if (tpfCopy.ORD_LEN == len_max)
                    {
                        tpfCopy.ORD_LEN = 0;
                        len_max = 0;
                    }
                    // A size-kind "01" piece within 200 of the order length snaps to it, so 5850
                    // against an order of 6000 becomes 6000; a piece zeroed just above snaps only
                    // when the order length is under 200.
                    if (tpfCopy.Order.SIZE_KND == "01" && Math.Abs(tpfCopy.ORD_LEN - tpf.Order.ORD_LEN) < 200)
                    {
                        tpfCopy.ORD_LEN = tpf.Order.ORD_LEN;
                    }
                }
                // Pieces left at length 0 stay out of the group.
                if (tpfCopy.ORD_LEN > 0)
                {
                    iTB_PLATE_GRP.CRU_PIEs.Add(tpfCopy);
                }
            }
            // The representative piece has the latest customer delivery date, compared as a
            // number, with ties going to the largest CUST_FIC_AMT; its order sets the group's
            // grade, standard, size and flags.
            var f = iTB_PLATE_GRP.CRU_PIEs.OrderByDescending(p => Convert.ToDecimal(p.Order.CUST_DEL_TO_DATE)).ThenByDescending(p => p.Order.CUST_FIC_AMT).FirstOrDefault();
            iTB_PLATE_GRP.STLGRD = f.Order.STLGRD;
            iTB_PLATE_GRP.STDSPEC_STLGRD = f.Order.STDSPEC_STLGRD;
            iTB_PLATE_GRP.WID = f.ORD_WID;
            iTB_PLATE_GRP.THK = f.ORD_THK;
            iTB_PLATE_GRP.XY_FLG = f.Order.XY_FLG;
            iTB_PLATE_GRP.STDSPEC = f.Order.STDSPEC;
            iTB_PLATE_GRP.VAC_FLG = f.Order.VAC_FLG;
            gltTbPlateGrp.Add(iTB_PLATE_GRP);

        }

        /// <summary>
        /// 项目型
        /// </summary>
        /// <returns></returns>
        public static void SetJointSlab()
        {

            // The groups are rebuilt from all plate pieces once, before any slab is handled, and
            // each slab's SetPlateGroup call reads them.
            SetAllGroup(glAllPlatePic);
            int f = 0;
            // The slabs are sorted once before the loop, so a width narrowed inside it does not
            // change the order.
            foreach (TB_SLAB iSlab in gltMedSlab.OrderBy(p => p.WID).ThenBy(p => p.LEN).ToList())
            {
                // Each slab has its own try block: an exception is logged and the loop moves to
                // the next slab without reaching that slab's delete and save.
                try
                {
                    // The per-slab working lists are reset so that no rows carry over from the
                    // previous slab.
                    glLtPlateFilter = new List<string>();
                    glFbSlabDes_T = new List<FP_SLAB_DES>();

                    // Skipped here are slabs already in glLtSlab, slabs whose comment contains 废
                    // but not 协议, and slabs marked 炼钢领料; a null comment passes both text checks.
                    if (glLtSlab.Contains(iSlab.SLAB_NO))
                    {
                        continue;
                    }
                    if (iSlab.EST_COMMENT != null && iSlab.EST_COMMENT.Contains("废") && !iSlab.EST_COMMENT.Contains("协议"))
                    {
                        continue;
                    }
                    if (iSlab.EST_COMMENT != null && iSlab.EST_COMMENT.Contains("炼钢领料"))
                    {
                        continue;
                    }

                    logger.Info("----------------------------------------------------------");

                    //板坯梯形切节 19/10/31 1.该逻辑适用于切节小于宽度差的板坯 2.板坯切节大于宽度差的板坯采用切掉现有尾宽板坯,产生梯形板坯再生成新板坯采用不同宽度的方式
                    if (iSlab.TAIL_SLAB_WID != iSlab.HEAD_SLAB_WID && SOA.Persistent.ExtentDataTable.ToInt(iSlab.SLAB_NO.Substring(iSlab.SLAB_NO.Length - 2)) < 30)
                    {
                        // For example, head 1850 and tail 1800 means the slab is planned at 1800;
                        // suffixes of 30 or more keep the recorded width.
                        iSlab.WID = Math.Min(iSlab.TAIL_SLAB_WID, iSlab.HEAD_SLAB_WID);
                    }
                    // f increases only for slabs that pass the skips above, so the logged numbers
                    // count planned slabs.
                    logger.Info(f++ + " : " + iSlab.SLAB_NO);
                    logger.InfoFormat("板坯长:{0},板坯宽：{1}，板坯厚{2},板坯钢种{6},头尾标记{3},真空标记{4},协议标记{5}",
                        iSlab.LEN,
                        iSlab.WID,
                        iSlab.THK,
                        iSlab.OVER_FL,
                        iSlab.VAC_FLG,
                        iSlab.XY_FLG,
                        iSlab.STEEL_GRD_DETAIL);

                    // A TYPE1 "B" record excludes the slab, while a "Y" record is only logged and
                    // planning goes on.
                    if (gLFB_SLAB_001.Where(p => p.SLAB_NO == iSlab.SLAB_NO && p.TYPE1 == "B").Count() > 0)//加入条件 TYPE
                    {
                        logger.Info("不可替代");
                        continue;
                    }
                    if (gLFB_SLAB_001.Where(p => p.SLAB_NO == iSlab.SLAB_NO && p.TYPE1 == "Y").Count() > 0)//加入条件 TYPE
                    {
                        logger.Info("预留坯料");
                    }

                    TB_SLAB_INFO iTB_SLAB_INFO = new TB_SLAB_INFO();
                    IList<BP_ORDER_ITEM> temp = new List<BP_ORDER_ITEM>();
                    gltTbPlateUseGrp = new List<TB_PLATE_GRP>();

                    int k = 0;

                    // This assigns the class-level dt1, not the local variable of the same name in
                    // SetAllGroup.
                    dt1 = DateTime.Now;
                    //  板坯上线组
                    gltTbPlateUseGrp = new List<TB_PLATE_GRP>();
                    SetPlateGroup(gltTbPlateGrp, iSlab);
                    // The counts of gltTbPlatePzGrp and glTHKGRP, taken after SetPlateGroup, go
                    // into this slab's statistics row; both lists are replaced after the slab, so
                    // the counts are per slab.
                    gltB_SLAB_STAT_C1s.Where(p => p.SLAB_NO == iSlab.SLAB_NO).FirstOrDefault().GRP_CNT = gltTbPlatePzGrp.Count;
                    gltB_SLAB_STAT_C1s.Where(p => p.SLAB_NO == iSlab.SLAB_NO).FirstOrDefault().GRP_CNT_JZ = glTHKGRP.Count;
                    recPlateGrp(glTHKGRP, iSlab, ref k);

                    //修改规则d1有一块bp坯料，长度差小于400 则把差一部分长度加入d1中
                    if (glFbSlabDes_T.All(p => p.THK < 12 && p.FL != "Y")
                        && glFbSlabDes_T.Count(p => p.BLOCK_SEQ == "00" && p.SEQ == "00" && p.WID > 1600) > 1
                        && iSlab.REM_LEN > 300
                        && iSlab.REM_LEN < 400)
                    {
                        // The remaining length is shared equally among the wide parent cuts, so
                        // 360 over two cuts gives 180 each.
                        decimal d1block = iSlab.REM_LEN / glFbSlabDes_T.Count(p => p.BLOCK_SEQ == "00" && p.SEQ == "00" && p.WID > 1600);
                        foreach (var fps in glFbSlabDes_T.Where(p => p.BLOCK_SEQ == "00" && p.SEQ == "00" && p.WID > 1600))
                        {
                            fps.SLAB_LEN += d1block;
                            // Weight is length × width × thickness in metres × 7.85, the steel
                            // density in t/m³; 9000×1800×220 gives 27.977 after rounding.
                            fps.SLAB_WGT = fps.SLAB_LEN / 1000 * iSlab.WID / 1000 * iSlab.THK / 1000 * ConverDataToDecimal(7.85);
                            fps.SLAB_WGT = Math.Round(fps.SLAB_WGT, 3);
                            // Rolled length keeps the volume after scale loss: 9180 of 220 slab
                            // rolled to 10 with ScaleLoss 1 gives 9180×0.99×22 = 199940.4.
                            fps.LEN = fps.SLAB_LEN * (1 - ScaleLoss / 100) * iSlab.THK / fps.THK;
                            fps.WGT = fps.LEN / 1000 * fps.THK / 1000 * fps.WID / 1000 * ConverDataToDecimal(7.85);
                            // The same extra rolled length also goes to this cut's row with the
                            // highest BLOCK_SEQ (string order) and SEQ "00", whose weight is then
                            // recomputed from plate dimensions.
                            var fp = glFbSlabDes_T.Where(m => m.SLAB_NO == fps.SLAB_NO && m.SLAB_CUT_SEQ == fps.SLAB_CUT_SEQ).Select(m => m.BLOCK_SEQ).Max();
                            var gfp = glFbSlabDes_T.Where(p => p.BLOCK_SEQ == fp
                             && p.SEQ == "00" && p.SLAB_CUT_SEQ == fps.SLAB_CUT_SEQ).FirstOrDefault();
                            gfp.LEN += d1block * (1 - ScaleLoss / 100) * iSlab.THK / gfp.THK;
                            gfp.WGT = gfp.LEN / 1000 * gfp.THK / 1000 * gfp.WID / 1000 * ConverDataToDecimal(7.85);
                        }
                        // The slab's remaining length is cleared because all of it has been handed
                        // out.
                        iSlab.REM_LEN = 0;
                    }
                    FilterSlabDesInfo(iSlab, ref k);
                    if (glFbSlabDes_T.Count() > 0)
                    {
                        // The parent rows' weights are forced to add up to the slab weight: any
                        // gap goes to the parent row with the highest SLAB_CUT_SEQ, so 27.980
                        // against a sum of 27.977 adds 0.003.
                        var gcb_wgt = glFbSlabDes_T.Where(p => p.BLOCK_SEQ == "00" && p.SEQ == "00").Sum(p => p.SLAB_WGT);
                        if (iSlab.WGT != gcb_wgt)
                        {
                            var F01 = glFbSlabDes_T.Where(p => p.BLOCK_SEQ == "00" && p.SEQ == "00").OrderByDescending(p => p.SLAB_CUT_SEQ).FirstOrDefault();
                            F01.SLAB_WGT = F01.SLAB_WGT + (iSlab.WGT - gcb_wgt);
                        }
                        // The log line shows the original length, minus each parent cut wider than
                        // 1000, equal to the remaining length, all rounded.
                        var lenmx = "     明细：" + iSlab.ORG_LEN.ToString();
                        foreach (var fp in glFbSlabDes_T.Where(p => p.BLOCK_SEQ == "00" && p.SEQ == "00" && p.WID > 1000).ToList())
                        {
                            lenmx = lenmx + "-" + Math.Round(fp.SLAB_LEN).ToString();
                        }
                        lenmx = lenmx + "=" + Math.Round(iSlab.REM_LEN).ToString();
                        logger.Info(lenmx);
                        if (glFbSlabDes_T.Where(p => p.BLOCK_SEQ == "03").Count() > 0)
                        {
                            logger.Info("__——————————_J_————————————————__Z__————————————___");
                        }
                    }
                    // These lists are replaced after every slab so that the next slab's group
                    // counts start from empty.
                    gltTbPlatePzGrp = new List<TB_PLATE_GRP>();
                    glTHKGRP = new List<TB_PLATE_GRP_THKGRP>();

                    DateTime dtNext = DateTime.Now;
                    dtNext = dtNext.AddDays(7);
                    // The cutoff is today plus seven days as a yyyyMMdd number, so numeric
                    // comparison with CUST_DEL_TO_DATE orders by date.
                    decimal nextDate1 = Convert.ToDecimal(dtNext.ToString("yyyyMMdd"));
                    //协议满足一周内的均需切片
                    bool need_cut = true;
                    // When a backup plan exists for this slab, a child row whose order is due on
                    // or before the cutoff keeps the current plan; otherwise the backup rows
                    // replace glFbSlabDes_T.
                    if (glFbSlabDes_T_back.Where(p => p.SLAB_NO == iSlab.SLAB_NO).Count() > 0)
                    {
                        foreach (FP_SLAB_DES FPS in glFbSlabDes_T.Where(p => p.SEQ != "00" && p.BLOCK_SEQ != "00").ToList())
                        {
                            var geltorder = gltOrder.Where(p => p.ORD_NO == FPS.ORD_NO && p.ORD_ITEM == FPS.ORD_ITEM).FirstOrDefault().CUST_DEL_TO_DATE;
                            if (Convert.ToDecimal(geltorder) <= nextDate1)
                            {
                                need_cut = false;
                                break;
                            }
                        }
                    }
                    if (need_cut && glFbSlabDes_T_back.Where(p => p.SLAB_NO == iSlab.SLAB_NO).Count() > 0)
                    {
                        glFbSlabDes_T = glFbSlabDes_T_back.Where(p => p.SLAB_NO == iSlab.SLAB_NO).ToList();
                    }

                    if (glFbSlabDes_T.Count() > 0)
                    {
                        // Child rows with PROC_CD "CAA" get a number from GetSlabNo unless an
                        // unused glEpReqSlabD row exists for the same order item; that row's
                        // number is reused and marked USE_FLG "1", so later rows take the next
                        // unused one.
                        foreach (FP_SLAB_DES fps in glFbSlabDes_T.Where(p => p.SEQ != "00" && p.BLOCK_SEQ != "00" && p.PROC_CD == "CAA").ToList())
                        {
                            string REQ_SEQ_NO = SlabCoilService.GetSlabNo(fps);
                            fps.REQ_SEQ_NO = REQ_SEQ_NO;
                            if (glEpReqSlabD.Where(p => p.BLOCK_SEQ != "00" && p.SEQ != "00" && p.ORD_NO == fps.ORD_NO && p.ORD_ITEM == fps.ORD_ITEM && p.USE_FLG != "1").Count() > 0)
                            {
                                REQ_SEQ_NO = glEpReqSlabD.Where(p => p.BLOCK_SEQ != "00" && p.SEQ != "00" && p.ORD_NO == fps.ORD_NO && p.ORD_ITEM == fps.ORD_ITEM && p.USE_FLG != "1").FirstOrDefault().REQ_SEQ_NO;
                                glEpReqSlabD.Where(p => p.BLOCK_SEQ != "00" && p.SEQ != "00" && p.ORD_NO == fps.ORD_NO && p.ORD_ITEM == fps.ORD_ITEM && p.USE_FLG != "1").FirstOrDefault().USE_FLG = "1";
                            }
                            fps.REQ_SEQ_NO = REQ_SEQ_NO;
                        }
                    }

                    //后处理删除所有下线组数据表
                    SlabCoilService.DeleteSlab(iSlab.SLAB_NO);
                    //后处理存储板坯信息表
                    SlabCoilService.SaveFSD(glFbSlabDes_T);
                }
                catch (Exception ex)
                {
                    logger.Error(ex.ToString());
                }
            }
        }

        public static void SetAllGroup(IList<TB_PLATE_FIC> ltAllPlatePic)
        {
            // Null or empty input returns before gltTbPlateGrp is replaced, so groups from an
            // earlier call stay in place.
            if (ltAllPlatePic == null || ltAllPlatePic.Count == 0)
            {
                return;
            }

            DateTime dt1 = DateTime.Now;
            dt1 = dt1.AddDays(7);
            decimal nextDate1 = Convert.ToDecimal(dt1.ToString("yyyyMMdd"));

            TB_PLATE_GRP iTB_PLATE_GRP = new TB_PLATE_GRP();
            gltTbPlateGrp = new List<TB_PLATE_GRP>();
            //20211005 成材订交货日期比当前日期小超过一天，则算作急单
            foreach (TB_PLATE_FIC iPlateFic in ltAllPlatePic)
            {

                // DEL_FLG is "1" for an order due strictly before the cutoff seven days ahead and
                // "0" otherwise; because it is part of the group key, urgent and later pieces
                // never share a group.
                string DEL_FLG = Convert.ToDecimal(iPlateFic.Order.CUST_DEL_TO_DATE) < nextDate1 ? "1" : "0";
                //先找差厚跟宽完全相等的
                if (gltTbPlateGrp.Where(p => p.WID == iPlateFic.ORD_WID
                    && p.THK_MIN == iPlateFic.ORD_THK + Convert.ToDecimal(iPlateFic.Order.THK_TOL_MIN)
                    && p.THK_MAX == iPlateFic.ORD_THK + Convert.ToDecimal(iPlateFic.Order.THK_TOL_MAX)
                    && p.STLGRD == iPlateFic.STLGRD
                    && p.STDSPEC == iPlateFic.Order.STDSPEC
                    && p.XY_FLG == iPlateFic.Order.XY_FLG
                    && p.VAC_FLG == iPlateFic.Order.VAC_FLG
                    && p.SIZE_KND == iPlateFic.Order.SIZE_KND
                    && p.DEL_FLG == DEL_FLG).Count() == 0)
                {
                    iTB_PLATE_GRP = new TB_PLATE_GRP();
                    //20211008 组规tols等于0.不同tol为不同组
                    iTB_PLATE_GRP.STLGRD = iPlateFic.Order.STLGRD;
                    iTB_PLATE_GRP.STDSPEC_STLGRD = iPlateFic.Order.STDSPEC_STLGRD;
                    iTB_PLATE_GRP.WID = iPlateFic.ORD_WID;
                    iTB_PLATE_GRP.THK = iPlateFic.ORD_THK;
                    iTB_PLATE_GRP.THK_MAX = iPlateFic.ORD_THK + Convert.ToDecimal(iPlateFic.Order.THK_TOL_MAX);
                    iTB_PLATE_GRP.THK_MIN = iPlateFic.ORD_THK + Convert.ToDecimal(iPlateFic.Order.THK_TOL_MIN);
                    iTB_PLATE_GRP.XY_FLG = iPlateFic.Order.XY_FLG;
                    iTB_PLATE_GRP.STDSPEC = iPlateFic.Order.STDSPEC;
                    iTB_PLATE_GRP.SIZE_KND = iPlateFic.Order.SIZE_KND;
                    iTB_PLATE_GRP.VAC_FLG = iPlateFic.Order.VAC_FLG;
                    iTB_PLATE_GRP.DEL_FLG = DEL_FLG;
                    iTB_PLATE_GRP.CRU_PIEs = new List<TB_PLATE_FIC>();
                    iTB_PLATE_GRP.CRU_PIEs.Add(iPlateFic);
                    gltTbPlateGrp.Add(iTB_PLATE_GRP);
                }
                else
                {
                    // The piece joins the first matching group, and pieces keep their input order
                    // inside each group.
                    gltTbPlateGrp.Where(p => p.WID == iPlateFic.ORD_WID
                        && p.THK_MIN == (iPlateFic.ORD_THK + Convert.ToDecimal(iPlateFic.Order.THK_TOL_MIN))
                        && p.THK_MAX == (iPlateFic.ORD_THK + Convert.ToDecimal(iPlateFic.Order.THK_TOL_MAX))
                        && p.STDSPEC == iPlateFic.Order.STDSPEC
                        && p.STLGRD == iPlateFic.STLGRD
                        && p.XY_FLG == iPlateFic.Order.XY_FLG
                        && p.VAC_FLG == iPlateFic.Order.VAC_FLG
                        && p.SIZE_KND == iPlateFic.Order.SIZE_KND
                        && p.DEL_FLG == DEL_FLG).FirstOrDefault().CRU_PIEs.Add(iPlateFic);
                }
            }
        }
    }
}
