/*
 * Re-checks slabs whose cutting plan has leftover pieces marked "S" and, for each slab that passes
 * every rule, rebuilds that slab's cutting plan. SetBackOrder walks the "S" rows, matches each
 * slab against gltMedSlab and each order item against gltOrder, and applies count, width, grade,
 * chemistry and flag checks. Only when all of a slab's rows pass does it hand the slab's "S" rows
 * to SaveBackFbSlabDes. SaveBackFbSlabDes regroups the rows, runs the plate-group and filter steps
 * that fill glFbSlabDes_T, reconciles the weights, and appends the result to glFbSlabDes_T_back.
 * glFbSlabDes_T_back stops a slab from being rebuilt twice.
 */
using log4net;
using Newtonsoft.Json;
using SlabHandle.Enity;
using SOA.Persistent;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace SlabHandle
{
    public partial class SlabCoilControler
    {
        #region 切坯后剩余的一根用于全长接单的回滚
        public static void  SetBackOrder(IList<FP_SLAB_DES> glFbSlabDes)
        {
            var _glFbSlabDes = glFbSlabDes;
            // The list of handled slabs is reset on each call, so duplicates are only suppressed
            // within one call.
            glLtSlabBack = new List<string>();
            // A slab with several "S" rows is visited once, because the first visit records its
            // number in glLtSlabBack.
            foreach (var iSlabDes in glFbSlabDes.Where(p => p.OVER_FL == "S"))
            {
                if (glLtSlabBack.Contains(iSlabDes.SLAB_NO))
                {
                    continue;
                }
                glFbSlabDes_T = new List<FP_SLAB_DES>();

                // A slab missing from gltMedSlab is skipped without being recorded, so its later
                // "S" rows are looked up again and skipped the same way.
                if (gltMedSlab.Where(p => p.SLAB_NO == iSlabDes.SLAB_NO).Count() == 0)
                {
                    continue;
                }
                // The slab is recorded before the status, length and count checks, so its later
                // "S" rows are skipped even when this first pass rejects it.
                glLtSlabBack.Add(iSlabDes.SLAB_NO);
                if (gltMedSlab.Where(p => p.SLAB_STAT == "3" && p.SLAB_NO == iSlabDes.SLAB_NO).Count() > 0)
                {
                    continue;
                }

                decimal len = gltMedSlab.Where(p => p.SLAB_NO == iSlabDes.SLAB_NO).FirstOrDefault().LEN;
                decimal wid = gltMedSlab.Where(p => p.SLAB_NO == iSlabDes.SLAB_NO).FirstOrDefault().WID;
                decimal lenTotal = _glFbSlabDes.Where(p => p.SLAB_NO == iSlabDes.SLAB_NO).Sum(p => p.SLAB_LEN);

                // The planned pieces must add up to within 100 of the slab length either way: a
                // slab LEN of 9000 with pieces summing to 9080 goes on, while 9120 is skipped.
                if (lenTotal - len > 100 || len - lenTotal > 100)
                {
                    continue;
                }
                // A slab with fewer than three description rows in total is not re-planned.
                if (_glFbSlabDes.Where(p => p.SLAB_NO == iSlabDes.SLAB_NO).Count() < 3) //两根以上的切分
                {
                    continue;
                }
            
                // flg stays true only if every order row of the slab passes each check below; the
                // first failure breaks out of the loop.
                bool flg = true;
        
                // When the "S" row has the same steel grade as the slab, this loop also visits the
                // "S" rows themselves. The other branch leaves them out and adds the ChkDiffStdl
                // check.
                if (gltMedSlab.Where(p => p.SLAB_NO == iSlabDes.SLAB_NO).Count() > 0 && iSlabDes.STLGRD == gltMedSlab.Where(p => p.SLAB_NO == iSlabDes.SLAB_NO).FirstOrDefault().STLGRD)
                {
                    foreach (var iSlabOrder in _glFbSlabDes.Where(p => p.SLAB_NO == iSlabDes.SLAB_NO && p.OVER_FL != "SZ" && p.OVER_FL != "X"))
                    {
                        int totNum;
                        // For thin rows, totNum starts from the slab's "S" count and drops by one
                        // for each end row this row's order matches. Example: 3 "S" rows, with the
                        // row's order matching both the first and the last non-"S" row, gives 1.
                        if (iSlabOrder.THK < 12)
                        {
                            totNum = _glFbSlabDes.Where(p => p.SLAB_NO == iSlabDes.SLAB_NO && p.OVER_FL == "S").Count();
                            var fbSlabDesA = _glFbSlabDes.Where(p => p.SLAB_NO == iSlabDes.SLAB_NO && p.OVER_FL != "SZ" && p.OVER_FL != "X" && p.OVER_FL != "S").FirstOrDefault();
                            var fbSlabDesB = _glFbSlabDes.Where(p => p.SLAB_NO == iSlabDes.SLAB_NO && p.OVER_FL != "SZ" && p.OVER_FL != "X" && p.OVER_FL != "S").Max(p => p.SLAB_WGT);
                            var fbSlabDesC = _glFbSlabDes.Where(p => p.SLAB_NO == iSlabDes.SLAB_NO && p.OVER_FL != "SZ" && p.OVER_FL != "X" && p.OVER_FL != "S").LastOrDefault();
                            if (iSlabOrder.ORD_NO == fbSlabDesA.ORD_NO && iSlabOrder.ORD_ITEM == fbSlabDesA.ORD_ITEM)
                            {
                                totNum--;
                            }
                            if (iSlabOrder.ORD_NO == fbSlabDesC.ORD_NO && iSlabOrder.ORD_ITEM == fbSlabDesC.ORD_ITEM)
                            {
                                totNum--;
                            }
                        }
                        else
                        {
                            totNum = _glFbSlabDes.Where(p => p.SLAB_NO == iSlabDes.SLAB_NO && p.OVER_FL != "S").Count();
                        }
                        // An order row with no matching item in gltOrder rejects the whole slab.
                        if (gltOrder.Where(p => p.ORD_NO == iSlabOrder.ORD_NO && p.ORD_ITEM == iSlabOrder.ORD_ITEM).Count() <= 0)
                        {
                            flg = false;
                            break;
                        }
                        var bp_ord_item = gltOrder.Where(p => p.ORD_NO == iSlabOrder.ORD_NO && p.ORD_ITEM == iSlabOrder.ORD_ITEM).FirstOrDefault();
                        // maxNum is how many pieces the item's maximum weight allows, rounded
                        // down: if WGT_MAX is 30 and SetSubNum returns 7, maxNum is 4.
                        decimal maxNum = Math.Floor(bp_ord_item.WGT_MAX / SetSubNum(bp_ord_item, bp_ord_item.ORD_LEN));
                        if (iSlabOrder.THK < 12 && iSlabOrder.ORD_NO.StartsWith("OM8"))
                        {
                            maxNum += 2;
                        }
                        else
                        {
                            // Both sides are yyyyMMdd numbers, so the numeric comparison follows
                            // date order. An item due within the next 7 days allows one extra
                            // piece.
                            if (Convert.ToDecimal(bp_ord_item.CUST_DEL_TO_DATE) < Convert.ToDecimal((DateTime.Now.AddDays(7)).ToString("yyyyMMdd")))
                            {
                                maxNum += 1;
                            }
                        }
                        // ihisOrder comes from the order of the "S" row being processed, not from
                        // iSlabOrder. The checks below therefore compare the slab against that
                        // order on every pass of the loop.
                        var ihisOrder = gltOrder.Where(p => p.ORD_NO == iSlabDes.ORD_NO && p.ORD_ITEM == iSlabDes.ORD_ITEM).FirstOrDefault();
                        var iSlabDet = gltMedSlab.Where(p => p.SLAB_NO == iSlabDes.SLAB_NO).FirstOrDefault();
                        // Going over maxNum is only tolerated on a slab whose head and tail widths
                        // differ. The slack is 3 for thin orders and 1 otherwise: with maxNum 4, a
                        // thin order allows a totNum of up to 7.
                        if (totNum > maxNum)
                        {
                            if (iSlabDet.HEAD_SLAB_WID == iSlabDet.TAIL_SLAB_WID)
                            {
                                flg = false;
                                break;
                            }
                            if (bp_ord_item.ORD_THK < 12)
                            {
                                if (totNum > maxNum + 3)
                                {
                                    flg = false;
                                    break;
                                }
                            }
                            else
                            {
                                if (totNum > maxNum + 1)
                                {
                                    flg = false;
                                    break;
                                }
                            }
                        }
                        // For slab OVER_FL values 2, 3, 5 and 6, the slab is rejected when
                        // ChkHeadTail returns true.
                        if ((iSlabDet.OVER_FL == "2" || iSlabDet.OVER_FL == "3" || iSlabDet.OVER_FL == "5" || iSlabDet.OVER_FL == "6") && ChkHeadTail(ihisOrder, iSlabDet))
                        {
                            flg = false;
                            break;
                        }

                        if (!ChkDisMea_CAD(ihisOrder, iSlabDet))
                        {
                            flg = false;
                            break;
                        }

                        // For slab OVER_FL values 22 and 33, the slab is rejected when its
                        // detailed grade contains "Ni" and the order is thicker than 12, or when
                        // the order standard contains "-SANY".
                        if ((iSlabDet.OVER_FL == "22" || iSlabDet.OVER_FL == "33") && iSlabDet.STEEL_GRD_DETAIL.Contains("Ni") && ihisOrder.ORD_THK > 12)
                        {
                            flg = false;
                            break;
                        }

                        if ((iSlabDet.OVER_FL == "22" || iSlabDet.OVER_FL == "33") && ihisOrder.STDSPEC.Contains("-SANY"))
                        {
                            flg = false;
                            break;
                        }

                        if (ihisOrder.XY_FLG != iSlabDet.XY_FLG)
                        {
                            flg = false;
                            break;
                        }

                        if (!ChkChemCom(iSlabDet, ihisOrder))
                        {
                            flg = false;
                            break;
                        }

                        //limit cmp 
                        if (ihisOrder.FLG_LOWPOWER == "1" && iSlabDet.FLG_LOWPOWER == "0" && iSlabDet.QUALITY_GRD == "4")
                        {
                            flg = false;
                            break;
                        }
                    }
                }
                else
                {
                    // Different-grade branch: the "S" and "X" rows are excluded, and totNum counts
                    // every non-"S" row of the slab without the thin-row adjustment.
                    foreach (var iSlabOrder in _glFbSlabDes.Where(p => p.SLAB_NO == iSlabDes.SLAB_NO && p.OVER_FL != "S" && p.OVER_FL != "X"))
                    {
                        int totNum = _glFbSlabDes.Where(p => p.SLAB_NO == iSlabDes.SLAB_NO && p.OVER_FL != "S").Count();
                        if (gltOrder.Where(p => p.ORD_NO == iSlabOrder.ORD_NO && p.ORD_ITEM == iSlabOrder.ORD_ITEM).Count() <= 0)
                        {
                            flg = false;
                            break;
                        }
                        var bp_ord_item = gltOrder.Where(p => p.ORD_NO == iSlabOrder.ORD_NO && p.ORD_ITEM == iSlabOrder.ORD_ITEM).FirstOrDefault();
                        decimal maxNum = Math.Floor(bp_ord_item.WGT_MAX / SetSubNum(bp_ord_item, bp_ord_item.ORD_LEN));
                        if (iSlabOrder.THK < 12 && iSlabOrder.ORD_NO.StartsWith("OM8"))
                        {
                            maxNum += 2;
                        }
                        else
                        {
                           if (Convert.ToDecimal(bp_ord_item.CUST_DEL_TO_DATE) < Convert.ToDecimal((DateTime.Now.AddDays(7)).ToString("yyyyMMdd")))
                            {
                                maxNum += 1;
                            }
                        }
                        var ihisOrder = gltOrder.Where(p => p.ORD_NO == iSlabDes.ORD_NO && p.ORD_ITEM == iSlabDes.ORD_ITEM).FirstOrDefault();
                        var iSlabDet = gltMedSlab.Where(p => p.SLAB_NO == iSlabDes.SLAB_NO).FirstOrDefault();
                        if (totNum > maxNum)
                        {
                            if (iSlabDet.HEAD_SLAB_WID == iSlabDet.TAIL_SLAB_WID)
                            {
                                flg = false;
                                break;
                            }
                            if (bp_ord_item.ORD_THK < 12)
                            {
                                if (totNum > maxNum + 3)
                                {
                                    flg = false;
                                    break;
                                }
                            }
                            else
                            {
                                if (totNum > maxNum + 1)
                                {
                                    flg = false;
                                    break;
                                }
                            }
                        }
                        if ((iSlabDet.OVER_FL == "2" || iSlabDet.OVER_FL == "3" || iSlabDet.OVER_FL == "5" || iSlabDet.OVER_FL == "6") && ChkHeadTail(ihisOrder, iSlabDet))
                        {
                            flg = false;
                            break;
                        }

                        if (!ChkDisMea_CAD(ihisOrder, iSlabDet))
                        {
                            flg = false;
                            break;
                        }

                        // Only this branch runs ChkDiffStdl, because here the slab's grade differs
                        // from the grade on the "S" row.
                        if (!ChkDiffStdl(iSlabDet, ihisOrder))
                        {
                            flg = false;
                            break;
                        }
                        if (ihisOrder.XY_FLG != iSlabDet.XY_FLG)
                        {
                            flg = false;
                            break;
                        }

                        if ((iSlabDet.OVER_FL == "22" || iSlabDet.OVER_FL == "33") && iSlabDet.STEEL_GRD_DETAIL.Contains("Ni") && ihisOrder.ORD_THK > 12)
                        {
                            flg = false;
                            break;
                        }

                        if ((iSlabDet.OVER_FL == "22" || iSlabDet.OVER_FL == "33") && ihisOrder.STDSPEC.Contains("-SANY"))
                        {
                            flg = false;
                            break;
                        }

                        if (!ChkChemCom(iSlabDet, ihisOrder))
                        {
                            flg = false;
                            break;
                        }
                        //limit cmp 
                        if (ihisOrder.FLG_LOWPOWER == "1" && iSlabDet.FLG_LOWPOWER == "0" && iSlabDet.QUALITY_GRD == "4")
                        {
                            flg = false;
                            break;
                        }
                    }
                }
                // Only the "S" pieces of this slab are passed on.
                if (flg)
                {
                    SaveBackFbSlabDes(_glFbSlabDes.Where(p => p.SLAB_NO == iSlabDes.SLAB_NO && p.OVER_FL == "S").ToList(), gltMedSlab.Where(p => p.SLAB_NO == iSlabDes.SLAB_NO).FirstOrDefault());
                }
            }
        }
        #endregion

        #region 修改切割计划
        /// <summary>
        /// 修改切割计划
        /// </summary>
        public static void SaveBackFbSlabDes(List<FP_SLAB_DES> ltFbSlabDes, TB_SLAB iSlab)
        {
            // ggfx is the value written to the slab's GRP_CNT and GRP_CNT_JZ once a new plan is
            // produced.
            int ggfx = 100;
            // A slab already in glFbSlabDes_T_back is never rebuilt again, even across separate
            // calls of SetBackOrder.
            if (glFbSlabDes_T_back.Where(p => p.SLAB_NO == iSlab.SLAB_NO).Count() > 0)
            {
                return;
            }
            gltTbPlateGrp = new List<TB_PLATE_GRP>();
          
            // Only top-level rows (BLOCK_SEQ and SEQ both "00") wider than 1600 whose cut sequence
            // holds at least three rows are passed to GetBackGroup.
            foreach (var fps in ltFbSlabDes.Where(p => p.BLOCK_SEQ == "00" && p.SEQ == "00" && p.WID > 1600))
            {
                if (ltFbSlabDes.Where(p => p.SLAB_CUT_SEQ == fps.SLAB_CUT_SEQ).Count() < 3)
                {
                    continue;
                }
                GetBackGroup(ltFbSlabDes, fps.SLAB_CUT_SEQ);

            }
            int n = 0;
           
            #region 重组毛坯更改说明书
            try
            {
                glLtPlateFilter = new List<string>();
                glFbSlabDes_T = new List<FP_SLAB_DES>();
                int fgd = ExtentDataTable.ToInt(iSlab.SLAB_NO.Substring(iSlab.SLAB_NO.Length - 2));
                // A tapered slab whose number ends in digits below 30 is treated as having the
                // narrower of its two end widths: head 1800 and tail 1750 give WID 1750.
                if (iSlab.TAIL_SLAB_WID != iSlab.HEAD_SLAB_WID && ExtentDataTable.ToInt(iSlab.SLAB_NO.Substring(iSlab.SLAB_NO.Length - 2)) < 30)
                {
                    iSlab.WID = iSlab.TAIL_SLAB_WID > iSlab.HEAD_SLAB_WID ? iSlab.HEAD_SLAB_WID : iSlab.TAIL_SLAB_WID;
                }


                logger.Info((n++) + " : " + iSlab.SLAB_NO + "=>" + iSlab.LEN);

                TB_SLAB_INFO md = new TB_SLAB_INFO();
                List<BP_ORDER_ITEM> BP_ORDER_ITEM_LTS = new List<BP_ORDER_ITEM>();
                gltTbPlateUseGrp = new List<TB_PLATE_GRP>();
                int id = 0;
                dt1 = DateTime.Now;

                #region Coil分配
                // Coil分配
                gltTbPlateUseGrp = new List<TB_PLATE_GRP>();
                // These three calls share id by reference and run in this order; glFbSlabDes_T is
                // read straight after them as the new plan.
                SetPlateGroupBack(gltTbPlateGrp, iSlab);
                recPlateGrp(glTHKGRP, iSlab, ref id);
                FilterSlabDesInfo(iSlab, ref id);
                foreach (var fp0 in glFbSlabDes_T)
                {
                    fp0.SUB_KND = "1";
                }

                // The new plan is discarded when more than 3900 of the slab's length is left over
                // or when it holds more than one "X" row. The slab's remaining length and weight
                // are then reset to the full values, and it is removed from glLtSlab.
                if (iSlab.REM_LEN > 3900 || glFbSlabDes_T.Where(p => p.OVER_FL == "X").Count() > 1)
                {
                    glLtSlab.Remove(iSlab.SLAB_NO);
                    iSlab.REM_LEN = iSlab.LEN;
                    iSlab.REM_WGT = iSlab.WGT;
                    glFbSlabDes_T = new List<FP_SLAB_DES>();
                }

                if (glFbSlabDes_T.Count() > 0)
                {
                    // This assumes that gltB_SLAB_STAT_C1s holds a status row for the slab.
                    gltB_SLAB_STAT_C1s.Where(p => p.SLAB_NO == iSlab.SLAB_NO).FirstOrDefault().GRP_CNT = ggfx;
                    gltB_SLAB_STAT_C1s.Where(p => p.SLAB_NO == iSlab.SLAB_NO).FirstOrDefault().GRP_CNT_JZ = ggfx;
                    logger.Info("挂回原订单数据：" + iSlab.SLAB_NO + "==>");
                    // Any gap between the slab weight and the summed top-level piece weights is
                    // added to the piece with the highest SLAB_CUT_SEQ: a WGT of 25.0 against a
                    // sum of 24.7 adds 0.3 to that piece.
                    if (iSlab.WGT != glFbSlabDes_T.Where(p => p.BLOCK_SEQ == "00" && p.SEQ == "00").Sum(p => p.SLAB_WGT))
                    {
                        glFbSlabDes_T.Where(p => p.BLOCK_SEQ == "00" && p.SEQ == "00").OrderByDescending(p => p.SLAB_CUT_SEQ).FirstOrDefault().SLAB_WGT +=
                            (iSlab.WGT - glFbSlabDes_T.Where(p => p.BLOCK_SEQ == "00" && p.SEQ == "00").Sum(p => p.SLAB_WGT));
                    }

                    // The log line reads as the original length, minus each top-level piece
                    // length, equals the remaining length.
                    string log01 = "     明细：" + iSlab.ORG_LEN;
                    foreach (var iv in glFbSlabDes_T.Where(p => p.BLOCK_SEQ == "00" && p.SEQ == "00").ToList())
                    {
                        log01 += "-" + Math.Round(iv.SLAB_LEN);
                    }
                    log01 += "=" + Math.Round(iSlab.REM_LEN);
                    logger.Info(log01);
                    if (glFbSlabDes_T.Where(p => p.BLOCK_SEQ == "03").Count() > 0)
                    {
                        logger.Info("__——————————_J_————————————————__Z__————————————___");
                    }
                }
                #endregion

                // An empty plan adds nothing here, so a discarded slab is not recorded and a later
                // call can try it again.
                glFbSlabDes_T_back = glFbSlabDes_T_back.Union(glFbSlabDes_T).ToList();
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed. If one occurs before the union, the slab stays
                // out of glFbSlabDes_T_back.
                logger.Error(ex.ToString());
            }
            
            #endregion
        }
        #endregion
    }
}
