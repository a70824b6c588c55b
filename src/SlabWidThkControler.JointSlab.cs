/*
 * Builds and stores slab cutting designs for plant C2 through shared static state of the partial
 * class. Each slab pass resets glFbSlabDes_T and the group lists, rebuilds the groups the slab can
 * serve (SetPlateGroup, SetPlateWidGroup, recPlateGrp), turns them into design rows with
 * SetCutSlabInfo and FilterSlabDesInfo, then calls SlabWidThkService.DeleteSlab before SaveFSD.
 * SaveBackFbSlabDes does this for one slab, limited to the pieces of given design rows.
 * SetJointSlab runs it over all width/thickness slabs in priority order. SetjointOrder works from
 * near-due orders towards fitting slabs, and glLtSlab holds slab numbers later passes skip.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SlabHandle.Enity;
using System.Text.RegularExpressions;
using log4net;

namespace SlabHandle
{
    public partial class SlabWidThkControler
    {
        /// <summary>
        /// 保存分坯
        /// </summary>
        /// <param name="iSlab">板坯对象</param>
        public static void SaveBackFbSlabDes(List<FP_SLAB_DES> ltFbSlabDes, TB_SLAB iSlab)
        {
            // This value is written into the slab's GRP_CNT status field instead of a real group
            // count when designs are produced.
            int orderratio = 100;
            PlatePic = new List<TB_PLATE_FIC>();
            // Rows whose BLOCK_SEQ or SEQ is "00" carry no plate piece of their own, so only real
            // piece rows select which orders' pieces are gathered.
            foreach (FP_SLAB_DES fps in ltFbSlabDes.Where(p => p.BLOCK_SEQ!= "00" && p.SEQ!="00"))
            {
                var tpfList = glAllPlatePic.Where(p => p.ORD_NO == fps.ORD_NO && p.ORD_ITEM == fps.ORD_ITEM).ToList();
                if (tpfList.Count == 0)
                    continue;

                // Stops a second design row for the same order and item from adding that order's
                // pieces again.
                if (PlatePic.Where(p => p.ORD_NO == tpfList.FirstOrDefault().ORD_NO && p.ORD_ITEM == tpfList.FirstOrDefault().ORD_ITEM).Count() > 0)
                    continue;

                PlatePic = PlatePic.Union(tpfList).ToList();
            }
            // PlatePic now holds only pieces of the orders named in the given designs, so the
            // groups built afterwards can only use those pieces.
            SetPlateGroup(PlatePic);
            int slabIndex = 0;
            try
            {
                glLtPlateFilter = new List<string>();
                glFbSlabDes_T = new List<FP_SLAB_DES>();
                // slabIndex is local and starts at 0, so this log line always shows index 0 here.
                logger.InfoFormat("板坯{0}：{1}", slabIndex++, iSlab.SLAB_NO);
                logger.InfoFormat("厚" + iSlab.THK.ToString() + "X宽" + iSlab.WID.ToString() + "X长" + iSlab.REM_LEN.ToString());
                TB_SLAB_INFO tInfo = new TB_SLAB_INFO();
                var tss = new List<BP_ORDER_ITEM>();
                tss = gltOrder.Where(p => p.STLGRD == iSlab.STLGRD).ToList();
                // Remaining length gets 20 added, each dimension is divided by 1000, and the
                // product is multiplied by 7.85. For example, REM_LEN 2980, WID 2000 and THK 250
                // give 3 × 2 × 0.25 × 7.85 = 11.775.
                iSlab.REM_WGT = (iSlab.REM_LEN+20) / 1000 * (iSlab.WID / 1000) * (iSlab.THK / 1000) * ConverDataToDecimal(7.85);
                gltTbPlateUseGrp = new List<TB_PLATE_GRP>();
                gltTbPlateGrp_T = new List<TB_PLATE_GRP>();
                int ijSlab = 0;
                // The group lists were just replaced with empty ones, so no groups from an earlier
                // slab survive into recPlateGrp.
                SetPlateGroup(gltTbPlateGrp,iSlab);
                SetPlateWidGroup(gltTbPlateUseGrp,iSlab);
                logger.Info("可使用分组数" + gltTbPlateUseGrp.Count.ToString());
                recPlateGrp(gltTbPlateUseGrp, iSlab, ref ijSlab);
                CheckSizeKnd(iSlab);
                // gltTbPlateGrp_T is cleared above and filled during recPlateGrp/CheckSizeKnd.
                // ijSlab is shared across the loop so cut sequence numbers keep rising from group
                // to group.
                foreach (TB_PLATE_GRP t in gltTbPlateGrp_T)
                {
                    SetCutSlabInfo(t, iSlab, ref ijSlab);
                }
                FilterSlabDesInfo(iSlab, ref ijSlab);
                // Every design produced on this path is tagged SUB_KND "1", which sets these rows
                // apart from the ones SetJointSlab saves.
                foreach (FP_SLAB_DES fb in glFbSlabDes_T)
                {
                    fb.SUB_KND = "1";
                }
                if (glFbSlabDes_T.Count > 0)
                {
                    glLtSlab.Add(iSlab.SLAB_NO);
                    // A status row with this slab number must exist. Otherwise the exception goes
                    // to the catch below and neither DeleteSlab nor SaveFSD runs for this slab.
                    gltB_SLAB_STAT_C2s.Where(p => p.SLAB_NO == iSlab.SLAB_NO).FirstOrDefault().GRP_CNT = orderratio;
                    logger.Info("挂回原订单数据：" + iSlab.SLAB_NO + "==>");
                }
                // Called for the slab even when glFbSlabDes_T is empty, and always before SaveFSD.
                SlabWidThkService.DeleteSlab(iSlab.SLAB_NO);
                SlabWidThkService.SaveFSD(glFbSlabDes_T);
            }
            catch (Exception e)
            {
                // Failures are only logged and not rethrown, so the caller cannot tell that
                // nothing was saved.
                logger.Error(e.ToString());
            }
        }
        public static void SetjointOrder()
        {
            DateTime MaxDate = DateTime.Now;
            MaxDate=MaxDate.AddDays(6);
            // Six days ahead is formatted as yyyyMMdd and read as a number, so a numeric
            // comparison follows date order.
            decimal MaxDateL = Convert.ToDecimal(MaxDate.ToString("yyyyMMdd"));
            SetPlateGroup(glAllPlatePic);
            // Only non-agreement orders due before that limit are matched; orders later than six
            // days out are not considered here.
            gltCustOrder = gltOrder.Where(p => ConverDataToDecimal(p.CUST_DEL_TO_DATE) < MaxDateL && p.XY_FLG == "0").ToList();
            foreach (BP_ORDER_ITEM boi in gltCustOrder)
            {
                gltSlab = new List<TB_SLAB>();
                foreach (TB_SLAB iSlab in gltWidThkSlab)
                {
                    //***标准规范***
                    if (glSubsThickLimit.Where(p => p.PLT == "C2" && iSlab.THK <= p.SLAB_THICK + 15 && iSlab.THK >= p.SLAB_THICK - 15).Count() > 0)
                    {
                        // The first limit row whose SLAB_THICK lies within ±15 of the slab
                        // thickness applies; a 250 slab matches rows with SLAB_THICK 235 to 265.
                        decimal THKmin = glSubsThickLimit.Where(p => p.PLT == "C2" && iSlab.THK <= p.SLAB_THICK + 15 && iSlab.THK >= p.SLAB_THICK - 15).FirstOrDefault().THK_MIN;
                        decimal THKmax = glSubsThickLimit.Where(p => p.PLT == "C2" && iSlab.THK <= p.SLAB_THICK + 15 && iSlab.THK >= p.SLAB_THICK - 15).FirstOrDefault().THK_MAX;
                        // Orders whose STDSPEC contains "THB" or "XHPL" skip the thickness window.
                        if (!boi.STDSPEC.Contains("THB") && !boi.STDSPEC.Contains("XHPL") && boi.XY_FLG != "1")
                        {
                            if (boi.ORD_THK < THKmin || boi.ORD_THK > THKmax)
                                continue;
                        }


                        // Inside the limit-row branch, a slab between 340 and 380 thick also
                        // rejects orders thicker than 320.
                        if (iSlab.THK > 340 && iSlab.THK < 380)
                        {
                            if (boi.ORD_THK > 320)
                                continue;
                        }
                    }
                    // Uses the REM_WGT already on the slab; this method does not recompute it. The
                    // slab is skipped unless 86% of that weight exceeds the order's WGT_MIN.
                    if (iSlab.REM_WGT * ConverDataToDecimal(0.86) <= boi.WGT_MIN)
                        continue;
                    // A slab may be at most 500 wider than the order, so an order of 2000 accepts
                    // a 2500 slab but not a 2501 one.
                    if (iSlab.WID > boi.ORD_WID + 500)
                        continue;
                    if (!ChkChemCom(iSlab, boi))
                        continue;
                    if (iSlab.XY_FLG != boi.XY_FLG)
                        continue;
                    if (!ChkStldStand(iSlab, boi))
                        continue;
                    if (!ChkDisMea_CAD(boi, iSlab))
                        continue;
                    if (!ChkDisMea(boi, iSlab))
                        continue;
                    // Here a true result rejects the slab, unlike the Chk calls above.
                    if (ChkVacuum(boi, iSlab))
                        continue;
                    // The head/tail check only applies to slabs with OVER_FL 2, 3, 5 or 6.
                    if ((iSlab.OVER_FL == "2" || iSlab.OVER_FL == "3" || iSlab.OVER_FL == "5" || iSlab.OVER_FL == "6") && ChkHeadTail(boi, iSlab))
                        continue;
                    gltSlab.Add(iSlab);
                }

                if (gltSlab.Count == 0)
                    continue;
                foreach (TB_SLAB iSlab in gltSlab)
                {
                    gltTbPlateUseGrp = new List<TB_PLATE_GRP>();
                    SetPlateGroup(gltTbPlateGrp, iSlab);
                    SetPlateWidGroup(gltTbPlateUseGrp, iSlab);
                    // Keeps only groups holding at least one piece of the current order and item.
                    gltTbPlateUseGrp = gltTbPlateUseGrp.Where(p => p.CRU_PIEs.Where(q => q.ORD_NO == boi.ORD_NO && q.ORD_ITEM == boi.ORD_ITEM).Count() > 0).ToList();
                    foreach (TB_PLATE_GRP t in gltTbPlateUseGrp)
                    {
                        t.CRU_PIEs_TMP = new List<TB_PLATE_FIC>();
                        t.CRU_PIEs_ACT = new List<TB_PLATE_FIC>();
                        SetGrpInfo(t, iSlab, 0);
                        // ijSlab restarts at 1 for every group, unlike the running counter in the
                        // other two methods.
                        int ijSlab = 1;
                        // The slab must cover the group's maximum weight, and the group must have
                        // active pieces, ChkDiffStdl "1" and a positive RATE. It must also be at
                        // least 2500 by 1600 in either orientation: 2400 long and 2600 wide passes
                        // through the second pair.
                        if (t.MAX_WGT <= iSlab.REM_WGT && t.CRU_PIEs_ACT.Count() > 0 && t.ChkDiffStdl == "1" && ((t.SLAB_LEN >= 2500 && t.SLAB_WID >= 1600) || (t.SLAB_LEN >= 1600 && t.SLAB_WID >= 2500)) && t.RATE > 0)
                        {
                            // Nothing in this method resets glFbSlabDes_T or calls the save
                            // service.
                            SetCutSlabInfo(t, iSlab, ref ijSlab);

                        }
                    }
                }
            }
        }

        /// <summary>
        /// 保存分坯
        /// </summary>
        public static void SetJointSlab()
        {
            SetPlateGroup(glAllPlatePic);
            int slabIndex = 0;
            int ijgltSlab = 0;
            // Slabs with more CAD rows (own or mother slab) carrying a mill or grade entry come
            // first. Ties put slabs longer than 5500 first, longest first, then the rest shortest
            // first: 6000, 5800, 3000, 4000.
            foreach (TB_SLAB iSlab in gltWidThkSlab.OrderByDescending(p => glFPCadInf.Where(q => (q.SLAB_NO == p.SLAB_NO || q.SLAB_NO == p.MOTHER_SLAB) && (!string.IsNullOrEmpty(q.MILL_GZ) || !string.IsNullOrEmpty(q.GP_STLGRD))).Count())
            .ThenByDescending(p => p.LEN > 5500 ? p.LEN : -p.LEN).ToList())
            {
                try
                {
                    glLtPlateFilter = new List<string>();
                    glFbSlabDes_T = new List<FP_SLAB_DES>();
                    // Skips slabs already handled earlier in this run or by SaveBackFbSlabDes. The
                    // sorted list was materialised, so adding to glLtSlab does not disturb the
                    // loop.
                    if (glLtSlab.Where(p => p == iSlab.SLAB_NO).Count() > 0)
                        continue;
            
                    logger.InfoFormat("-----------------------------------------------------------------------");
                    logger.InfoFormat("板坯{0}：{1}", slabIndex++, iSlab.SLAB_NO);
                    logger.InfoFormat("厚" + iSlab.THK.ToString() + "X宽" + iSlab.WID.ToString() + "X长" + iSlab.REM_LEN.ToString() + "钢种" + iSlab.STEEL_GRD_DETAIL + "仓库" + iSlab.CUR_INV + "头尾标记" + iSlab.OVER_FL + "协议标记" + iSlab.XY_FLG+"真空标记"+iSlab.VAC_FLG);
                    if (iSlab.EST_COMMENT != null)
                    {
                        logger.InfoFormat("处置措施" + iSlab.EST_COMMENT);
                    }
                    // Any ASCII letter in the slab number excludes the slab.
                    if (Regex.IsMatch(iSlab.SLAB_NO, @"[a-zA-Z]"))
                    {
                        logger.Info("带字母跳过");
                        continue;
                    }
                    if (gLFB_SLAB_001.Where(p => p.SLAB_NO == iSlab.SLAB_NO && p.TYPE1 == "B").Count() > 0)
                    {
                        logger.Info("不可替代");
                        continue;
                    }

                    // This only logs; the reserved case restricts groups further down.
                    if (gLFB_SLAB_001.Where(p => p.SLAB_NO == iSlab.SLAB_NO && p.TYPE1 == "Y").Count() > 0 || glTB_STLGRD_CHMC.Where(p => p.PLT == "C2" && p.STLGRD == iSlab.STLGRD).Count() > 0)
                    {
                        logger.Info("预留坯料");
                    }
                    // Comments containing "废" exclude the slab unless they also contain "废坯利用" or
                    // "协议".
                    if ((iSlab.EST_COMMENT != null && iSlab.EST_COMMENT.Contains("废") && !iSlab.EST_COMMENT.Contains("废坯利用") && !iSlab.EST_COMMENT.Contains("协议")))
                        continue;
                    TB_SLAB_INFO tInfo = new TB_SLAB_INFO();
                    var tss = new List<BP_ORDER_ITEM>();
                    tss = gltOrder.Where(p => p.STLGRD == iSlab.STLGRD).ToList();
                    iSlab.REM_WGT = (iSlab.REM_LEN+20) / 1000 * (iSlab.WID / 1000) * (iSlab.THK / 1000) * ConverDataToDecimal(7.85);
                    gltTbPlateUseGrp = new List<TB_PLATE_GRP>();
                    gltTbPlateGrp_T = new List<TB_PLATE_GRP>();
                    int ijSlab = 0;
                    SetPlateGroup(gltTbPlateGrp,iSlab);
                    SetPlateWidGroup(gltTbPlateUseGrp,iSlab);
                    // Counts only non-null MILL_GZ, whereas the sort above also treats empty
                    // strings as absent.
                    decimal tgzCount = glFPCadInf.Where(p => (p.SLAB_NO == iSlab.SLAB_NO || p.SLAB_NO == iSlab.MOTHER_SLAB) && p.MILL_GZ != null).Count();
                    // Reserved slabs with no mill entry, no OVER_FL 2/3/5/6 and XY_FLG "0" may
                    // only serve groups holding a same-grade piece due within six days.
                    if ((glTB_STLGRD_CHMC.Where(p => p.PLT == "C2" && p.STLGRD == iSlab.STLGRD).Count() > 0 || gLFB_SLAB_001.Where(p => p.SLAB_NO == iSlab.SLAB_NO && p.TYPE1 == "Y").Count() > 0)  && tgzCount == 0 && iSlab.OVER_FL != "2" && iSlab.OVER_FL != "3" && iSlab.OVER_FL != "5" && iSlab.OVER_FL != "6" && iSlab.XY_FLG == "0")
                    {
                        gltTbPlateUseGrp = gltTbPlateUseGrp.Where(p => p.CRU_PIEs.Where(q => q.Order.STLGRD == iSlab.STLGRD && Convert.ToDecimal(q.Order.CUST_DEL_TO_DATE) <= Convert.ToDecimal(System.DateTime.Now.AddDays(6).ToString("yyyyMMdd"))).Count() > 0).ToList();
                    }
                    // Needs an existing status row for this slab, as in SaveBackFbSlabDes.
                    gltB_SLAB_STAT_C2s.Where(p=>p.SLAB_NO==iSlab.SLAB_NO).FirstOrDefault().GRP_CNT= gltTbPlateUseGrp.Count;
                    logger.Info("可使用分组数" + gltTbPlateUseGrp.Count.ToString());
                    // Marks the slab as handled before any design is cut, so a slab with zero or
                    // one usable group is never revisited.
                    if (gltTbPlateUseGrp.Count < 2)
                        glLtSlab.Add(iSlab.SLAB_NO);
                    recPlateGrp(gltTbPlateUseGrp, iSlab, ref ijSlab);
                    CheckSizeKnd(iSlab);
                    foreach (TB_PLATE_GRP t in gltTbPlateGrp_T)
                    {
                        SetCutSlabInfo(t, iSlab, ref ijSlab);
                        // Comparison is by reference, so the block runs after the final group's
                        // cut.
                        if (t == gltTbPlateGrp_T.LastOrDefault() )
                        {
                            // Thin slab (under 160) with under 1000 remaining that, with the last
                            // group's length, exceeds 4000. For example, THK 150, REM_LEN 800 and
                            // SLAB_LEN 3500 give 4300 and add a remainder row.
                            if (iSlab.THK < 160 && (iSlab.REM_LEN + t.SLAB_LEN) > 4000 && (iSlab.REM_LEN < 1000))
                            {
                                string curDate = date.ToString("yyyyMMdd");
                                string curTime = date.ToString("HHmmss");
                                ijSlab++;
                                FP_SLAB_DES fp_SLAB_DES_T = new FP_SLAB_DES();
                                fp_SLAB_DES_T.SLAB_NO = iSlab.SLAB_NO;
                                fp_SLAB_DES_T.BLOCK_SEQ = "00";
                                fp_SLAB_DES_T.SEQ = "00";
                                // Takes the next cut sequence padded to two digits, so ijSlab 3
                                // becomes "03".
                                fp_SLAB_DES_T.SLAB_CUT_SEQ = ijSlab.ToString().PadLeft(2, Convert.ToChar("0"));
                                fp_SLAB_DES_T.PROC_CD = "CAC";
                                fp_SLAB_DES_T.BEF_PROC_CD = "CAC";
                                fp_SLAB_DES_T.INS_DATE = curDate;
                                fp_SLAB_DES_T.INS_TIME = curTime;
                                // Copies the order from the first cut's "00"/"00" row. If that row
                                // is missing, the exception is caught below and this slab is not
                                // saved.
                                fp_SLAB_DES_T.ORD_NO = glFbSlabDes_T.Where(p => p.SLAB_NO == iSlab.SLAB_NO && p.SLAB_CUT_SEQ == "01" && p.BLOCK_SEQ == "00" && p.SEQ == "00").FirstOrDefault().ORD_NO;
                                fp_SLAB_DES_T.ORD_ITEM = glFbSlabDes_T.Where(p => p.SLAB_NO == iSlab.SLAB_NO && p.SLAB_CUT_SEQ == "01" && p.BLOCK_SEQ == "00" && p.SEQ == "00").FirstOrDefault().ORD_ITEM;
                                fp_SLAB_DES_T.STLGRD = iSlab.STLGRD;
                                fp_SLAB_DES_T.ORD_FL = "2";
                                fp_SLAB_DES_T.PLT = "C2";
                                fp_SLAB_DES_T.SLAB_LEN = iSlab.REM_LEN;
                                fp_SLAB_DES_T.SLAB_WGT = iSlab.REM_WGT;
                                fp_SLAB_DES_T.REM_LEN = iSlab.REM_LEN;
                                fp_SLAB_DES_T.REM_WGT = iSlab.REM_WGT;
                                glFbSlabDes_T.Add(fp_SLAB_DES_T);
                            }
                        }
                    }
                    FilterSlabDesInfo(iSlab, ref ijSlab);
                    if (glFbSlabDes_T.Count > 0)
                    {
                        glLtSlab.Add(iSlab.SLAB_NO);
                        // Running count of slabs that received designs, logged after each slab.
                        ijgltSlab++;
                    }
                    logger.InfoFormat(ijgltSlab.ToString());
                    // Delete then save runs for every slab that reaches here, even with no
                    // designs.
                    SlabWidThkService.DeleteSlab(iSlab.SLAB_NO);
                    SlabWidThkService.SaveFSD(glFbSlabDes_T);
                }
                catch (Exception e)
                {
                    // Only this slab is abandoned; the loop continues with the next one.
                    logger.Error(e.ToString());
                }
            }
        }
    }
}
