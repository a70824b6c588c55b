/*
 * Screens product plate groups against one cast slab and records the groups the slab can serve.
 * GetiPlateGrp handles one group per call, numbers it through the caller's counter and appends it
 * under lockObj. SetPlateGroupBack runs a lighter form of the same screening over a whole list,
 * then rebuilds two bounded lists from everything in gltTbPlateUseGrp. Both paths first test a
 * group through its first piece's order, then test pieces one order item at a time, caching each
 * item's verdict so sibling pieces reuse it. Accepted pieces are the same objects as in the input
 * group and are reset before being attached to a fresh group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using SlabHandle.Enity;

namespace SlabHandle
{
    public partial class SlabCoilControler
    {
        #region 成品信息优化
        /// <summary>
        /// 查找铸坯板能满足的组合
        /// </summary>
        /// <param name="iPlateGrp">产品编组</param>
        /// <param name="tSlab">铸坯板信息</param>
        /// <param name="intGrpID">组号</param>
        public static void GetiPlateGrp(TB_PLATE_GRP iPlateGrp, TB_SLAB tSlab, ref int intGrpID)
        {
            // Group-level gates run first and return without touching intGrpID, so a rejected
            // group consumes no number.
            if (tSlab.XY_FLG != iPlateGrp.XY_FLG) { return; }

            // Returns when every piece has OVER_FLG "1", and also on an empty piece list, which
            // guarantees that CRU_PIEs[0] exists for the checks below.
            if (iPlateGrp.CRU_PIEs.Where(p => p.OVER_FLG != "1").Count() == 0)
            {
                return;
            }
            if ((tSlab.STEEL_GRD_DETAIL == "AH36" || tSlab.STEEL_GRD_DETAIL == "LR-A36") && iPlateGrp.STDSPEC.Contains("ASTM A36"))
            {
                return;
            }
            // For THK 9 to 12 inclusive, the group goes on only when a C1 PLATELEN_M005 row covers
            // the thickness and its MAXI is nonzero. PROD_THK_MIN is inclusive and PROD_THK_MAX
            // exclusive, so THK 12 needs a row whose max is above 12.
            if (iPlateGrp.THK >= 9 && iPlateGrp.THK <= 12)
            {
                //根据标钢表取得不同钢种实际长度
                decimal dPlatelenM = 0;
                decimal dPlatelenX = 0;
                if (gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M005" && p.PROD_THK_MIN <= Convert.ToDecimal(iPlateGrp.THK) && p.PROD_THK_MAX > Convert.ToDecimal(iPlateGrp.THK)).Count() > 0)
                {
                    dPlatelenM = gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M005" && p.PROD_THK_MIN <= Convert.ToDecimal(iPlateGrp.THK) && p.PROD_THK_MAX > Convert.ToDecimal(iPlateGrp.THK)).FirstOrDefault().MAXI;
                }
                if (gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M005" && p.PROD_THK_MIN <= Convert.ToDecimal(iPlateGrp.THK) && p.PROD_THK_MAX > Convert.ToDecimal(iPlateGrp.THK)).Count() > 0)
                {
                    dPlatelenX = gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M005" && p.PROD_THK_MIN <= Convert.ToDecimal(iPlateGrp.THK) && p.PROD_THK_MAX > Convert.ToDecimal(iPlateGrp.THK)).FirstOrDefault().MAXI;
                }
                if (dPlatelenM == 0 || dPlatelenX == 0) { return; }

            }//厚度限制

            // The broadness, compression, nickel and standard checks look only at the first
            // piece's order and treat it as representative of the whole group.
            if (ChkBroad(iPlateGrp.CRU_PIEs[0].Order, tSlab) == false)
            {
                return;
            }

            if (ChkCompress(iPlateGrp.CRU_PIEs[0].Order, tSlab) == false)
            {
                return;
            }


            // Slabs with OVER_FL 22 or 33 and a Ni grade are refused for orders thicker than 12.
            if ((tSlab.OVER_FL == "22" || tSlab.OVER_FL == "33") && tSlab.STEEL_GRD_DETAIL.Contains("Ni") && iPlateGrp.CRU_PIEs[0].Order.ORD_THK > 12)
            {
                return;
            }
            if (ChkStldStand(tSlab, iPlateGrp.CRU_PIEs[0].Order) == false)
            {
                return;
            }

            // A margin row must match the first order's plant, product code and trim flag, hold
            // THK and WID within [MIN, MAX) ranges, and carry grade "*" or the group's grade.
            // Descending STLGRD order decides which row wins when a wildcard row and a specific
            // row both match, and with no row the margin defaults to 63.
            decimal WID_MARGIN = 0;
            //当前产品单宽的标准余量
            WID_MARGIN = gltEpPlateWidStd.Where(p => p.PLT == "C1" && p.PROD_CD == iPlateGrp.CRU_PIEs[0].Order.PROD_CD && p.TRIM_FL == iPlateGrp.CRU_PIEs[0].Order.TRIM_FL
            && p.THK_MIN <= iPlateGrp.THK && p.THK_MAX > iPlateGrp.THK
            && p.WID_MIN <= iPlateGrp.WID && p.WID_MAX > iPlateGrp.WID && (p.STLGRD == "*" || p.STLGRD == iPlateGrp.STLGRD)).Count() > 0 ? gltEpPlateWidStd.Where(p => p.PLT == "C1" && p.PROD_CD == iPlateGrp.CRU_PIEs[0].Order.PROD_CD && p.TRIM_FL == iPlateGrp.CRU_PIEs[0].Order.TRIM_FL
            && p.THK_MIN <= iPlateGrp.THK && p.THK_MAX > iPlateGrp.THK
            && p.WID_MIN <= iPlateGrp.WID && p.WID_MAX > iPlateGrp.WID && (p.STLGRD == "*" || p.STLGRD == iPlateGrp.STLGRD)).OrderByDescending(p => p.STLGRD).FirstOrDefault().WID_MARGIN : 63;


            TB_PLATE_GRP iTbPlateGrpNew = new TB_PLATE_GRP();


            // The counter advances once the group passes the group gates, even if no piece
            // survives and nothing is appended, so intGrpID 5 comes back as 6 either way.
            intGrpID = intGrpID + 1;

            iTbPlateGrpNew.GRP_ID = intGrpID;
            iTbPlateGrpNew.WID_MRGIN = WID_MARGIN;
            iTbPlateGrpNew.STLGRD = iPlateGrp.STLGRD;
            iTbPlateGrpNew.STDSPEC = iPlateGrp.STDSPEC;
            iTbPlateGrpNew.STDSPEC_STLGRD = iPlateGrp.STDSPEC_STLGRD;
            iTbPlateGrpNew.VAC_FLG = iPlateGrp.VAC_FLG;
            // CAL_WID adds the margin to the ordered width, so WID 2000 with the default 63 gives
            // 2063.
            iTbPlateGrpNew.CAL_WID = iPlateGrp.WID + WID_MARGIN;
            iTbPlateGrpNew.DEL_FLG = iPlateGrp.DEL_FLG;
            // The earliest delivery date is taken over all source pieces, including ones filtered
            // out below.
            iTbPlateGrpNew.CUST_DEL_TO_DATE = iPlateGrp.CRU_PIEs.Min(p => p.Order.CUST_DEL_TO_DATE);
            iTbPlateGrpNew.WID = iPlateGrp.WID;
            iTbPlateGrpNew.THK = iPlateGrp.THK;
            iTbPlateGrpNew.THK_MAX = iPlateGrp.THK_MAX;
            iTbPlateGrpNew.THK_MIN = iPlateGrp.THK_MIN;

            // The ChkDiffStdl outcome is stored as the string "0" for false or "1" for true.
            if (ChkDiffStdl(tSlab, iPlateGrp.CRU_PIEs[0].Order) == false) { iTbPlateGrpNew.ChkDiffStdl = "0"; }
            else { iTbPlateGrpNew.ChkDiffStdl = "1"; }
            iTbPlateGrpNew.CRU_PIEs = new List<TB_PLATE_FIC>();

            // Per-call cache keyed by ORD_NO-ORD_ITEM. True marks a rejected order item and false
            // an accepted one, so only the first piece of each item is checked and later pieces
            // follow its verdict.
            Dictionary<String, bool> glOrdItemBoo = new Dictionary<string, bool>();
            foreach (TB_PLATE_FIC iPlateFic in iPlateGrp.CRU_PIEs)
            {
                // Pieces whose PL_CD is in glLtPlate are skipped before the cache is consulted, so
                // they never set or read a verdict.
                if (glLtPlate.Contains(iPlateFic.PL_CD)) { continue; }
                if (glOrdItemBoo.ContainsKey(iPlateFic.ORD_NO + "-" + iPlateFic.ORD_ITEM) == false)
                {
                    // Orders flagged low-power are refused on a slab without that flag when the
                    // slab's QUALITY_GRD is 4.
                    if (iPlateFic.Order.FLG_LOWPOWER == "1" && tSlab.FLG_LOWPOWER == "0" && tSlab.QUALITY_GRD == "4") {
                        logger.Info("1");
                        glOrdItemBoo.Add(iPlateFic.ORD_NO + "-" + iPlateFic.ORD_ITEM, true); continue; }

                    if (ChkDisMea_CAD(iPlateFic.Order, tSlab) == false)
                    {
                        glOrdItemBoo.Add(iPlateFic.ORD_NO + "-" + iPlateFic.ORD_ITEM, true); continue;
                    }

                    if (tSlab.VAC_FLG == "0" && iPlateFic.Order.VAC_FLG == "1") { glOrdItemBoo.Add(iPlateFic.ORD_NO + "-" + iPlateFic.ORD_ITEM, true); continue; }

                    //当前产品单宽的标准余量
                    decimal WID_MARGIN_iPlateFic = gltEpPlateWidStd.Where(p => p.PLT == "C1" && p.PROD_CD == iPlateFic.Order.PROD_CD && p.TRIM_FL == iPlateFic.Order.TRIM_FL
                    && p.THK_MIN <= iPlateFic.ORD_THK && p.THK_MAX > iPlateFic.ORD_THK
                    && p.WID_MIN <= iPlateFic.ORD_WID && p.WID_MAX > iPlateFic.ORD_WID && (p.STLGRD == "*" || p.STLGRD == iPlateFic.STLGRD)).Count() > 0 ? gltEpPlateWidStd.Where(p => p.PLT == "C1" && p.PROD_CD == iPlateFic.Order.PROD_CD && p.TRIM_FL == iPlateFic.Order.TRIM_FL
                    && p.THK_MIN <= iPlateFic.ORD_THK && p.THK_MAX > iPlateFic.ORD_THK
                    && p.WID_MIN <= iPlateFic.ORD_WID && p.WID_MAX > iPlateFic.ORD_WID && (p.STLGRD == "*" || p.STLGRD == iPlateFic.STLGRD)).OrderByDescending(p => p.STLGRD).FirstOrDefault().WID_MARGIN : 63;

                    // The per-piece margin uses the same lookup as the group margin, but with this
                    // piece's order, thickness, width and grade. Pieces longer than 13000 need 10
                    // extra width: ORD_WID 2400 plus 63 plus 10 gives 2473, above a 2465 slab's
                    // limit of 2470, so the piece is rejected, while a shorter piece at 2463
                    // passes the next test.
                    if (iPlateFic.ORD_LEN > 13000 && iPlateFic.ORD_WID + WID_MARGIN_iPlateFic + 10 > tSlab.WID + 5)
                    {
                        glOrdItemBoo.Add(iPlateFic.ORD_NO + "-" + iPlateFic.ORD_ITEM, true); continue;
                    }

                    // Ordered width plus margin may exceed the slab WID by at most 5.
                    if (iPlateFic.ORD_WID + WID_MARGIN_iPlateFic > tSlab.WID + 5)
                    {
                        glOrdItemBoo.Add(iPlateFic.ORD_NO + "-" + iPlateFic.ORD_ITEM, true); continue;
                    }
                    // Pieces that are too narrow are also refused: on a 2500 slab, 1400 plus 63
                    // gives 1463, which is below 1500, so the piece is rejected.
                    if (iPlateFic.ORD_WID + WID_MARGIN_iPlateFic < tSlab.WID - 1000)
                    {
                        glOrdItemBoo.Add(iPlateFic.ORD_NO + "-" + iPlateFic.ORD_ITEM, true); continue;
                    }

                    // Slabs with these OVER_FL values refuse orders under the two listed
                    // standards. For 22 and 33 the next test goes further and refuses any standard
                    // containing -SANY.
                    if ((tSlab.OVER_FL == "2" || tSlab.OVER_FL == "3" || tSlab.OVER_FL == "5" || tSlab.OVER_FL == "6" || tSlab.OVER_FL == "22" || tSlab.OVER_FL == "33")
                    && (iPlateFic.Order.STDSPEC.Contains("G2-0345B-SANY-YC") || iPlateFic.Order.STDSPEC.Contains("G2-GB/T-Q345B-SANY")))
                    { glOrdItemBoo.Add(iPlateFic.ORD_NO + "-" + iPlateFic.ORD_ITEM, true); continue; }

                    if ((tSlab.OVER_FL == "22" || tSlab.OVER_FL == "33") && iPlateFic.Order.STDSPEC.Contains("-SANY"))
                    { glOrdItemBoo.Add(iPlateFic.ORD_NO + "-" + iPlateFic.ORD_ITEM, true); continue; }


                    // For OVER_FL 2, 3, 5 or 6, a true ChkHeadTail result rejects the item.
                    if ((tSlab.OVER_FL == "2" || tSlab.OVER_FL == "3" || tSlab.OVER_FL == "5" || tSlab.OVER_FL == "6") && ChkHeadTail(iPlateFic.Order, tSlab) == true) { glOrdItemBoo.Add(iPlateFic.ORD_NO + "-" + iPlateFic.ORD_ITEM, true); continue; }

                    if (ChkChemCom(tSlab, iPlateFic.Order) == false) { glOrdItemBoo.Add(iPlateFic.ORD_NO + "-" + iPlateFic.ORD_ITEM, true); continue; }

                    // Recording false lets later pieces of this item skip all the checks above.
                    glOrdItemBoo.Add(iPlateFic.ORD_NO + "-" + iPlateFic.ORD_ITEM, false);
                }
                else
                {
                    if (glOrdItemBoo[iPlateFic.ORD_NO + "-" + iPlateFic.ORD_ITEM] == true)
                    {
                        continue;
                    }
                }

                // Pieces are the input group's objects, not copies, so resetting USE_FLG and
                // PL_CDs here also changes them as seen through iPlateGrp.
                iPlateFic.USE_FLG = 0;
                iPlateFic.PL_CDs = null;
                // CAL_THK ends as the largest SetThkMin value over the accepted pieces, starting
                // from whatever the new group already holds.
                iTbPlateGrpNew.CAL_THK = iTbPlateGrpNew.CAL_THK > SetThkMin(iPlateFic.Order) ? iTbPlateGrpNew.CAL_THK : SetThkMin(iPlateFic.Order);


                iTbPlateGrpNew.CRU_PIEs.Add(iPlateFic);
            }

            // Groups with no surviving piece are dropped. Appends go through lockObj because
            // gltTbPlateUseGrp is static state shared across calls.
            if (iTbPlateGrpNew.CRU_PIEs.Count() > 0)
            {
                lock (lockObj)
                {
                    gltTbPlateUseGrp.Add(iTbPlateGrpNew);
                }
            }
        }
        #endregion
        /// <summary>
        /// 设置组板方式
        /// </summary>
        /// <param name="ltTbPlateGrp"></param>
        /// <param name="tSlab"></param>
        public static void SetPlateGroupBack(IList<TB_PLATE_GRP> ltTbPlateGrp, TB_SLAB tSlab)
        {
            try
            {
                // Null or empty input returns before the lists below are rebuilt, so
                // gltTbPlatePzGrp and glTHKGRP keep their previous contents.
                if (ltTbPlateGrp == null || ltTbPlateGrp.Count == 0)
                {
                    return;
                }

                TB_PLATE_GRP iTbPlateGrpNew = new TB_PLATE_GRP();

                // Numbering restarts on every call, so the first group that passes gets 1,
                // independent of any counter passed to GetiPlateGrp.
                int intGrpID = 0;
                foreach (TB_PLATE_GRP iPlateGrp in ltTbPlateGrp)
                {
                    // These are the same gates as in GetiPlateGrp, without its OVER_FLG and ASTM
                    // A36 checks. With no piece-count check, a group with no pieces throws at
                    // CRU_PIEs[0], and the catch below logs it, ending the whole call.
                    if (tSlab.XY_FLG != iPlateGrp.XY_FLG) { continue; }

                    if (iPlateGrp.THK >= 9 && iPlateGrp.THK <= 12)
                    {
                        //根据标钢表取得不同钢种实际长度
                        decimal dPlatelenM = 0;
                        decimal dPlatelenX = 0;
                        if (gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M005" && p.PROD_THK_MIN <= Convert.ToDecimal(iPlateGrp.THK) && p.PROD_THK_MAX > Convert.ToDecimal(iPlateGrp.THK)).Count() > 0)
                        {
                            dPlatelenM = gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M005" && p.PROD_THK_MIN <= Convert.ToDecimal(iPlateGrp.THK) && p.PROD_THK_MAX > Convert.ToDecimal(iPlateGrp.THK)).FirstOrDefault().MAXI;
                        }
                        if (gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M005" && p.PROD_THK_MIN <= Convert.ToDecimal(iPlateGrp.THK) && p.PROD_THK_MAX > Convert.ToDecimal(iPlateGrp.THK)).Count() > 0)
                        {
                            dPlatelenX = gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M005" && p.PROD_THK_MIN <= Convert.ToDecimal(iPlateGrp.THK) && p.PROD_THK_MAX > Convert.ToDecimal(iPlateGrp.THK)).FirstOrDefault().MAXI;
                        }
                        // Here a missing length row skips only this group. Later groups are still
                        // screened, and the priority and thickness lists are still rebuilt on
                        // this call.
                        if (dPlatelenM == 0 || dPlatelenX == 0) { continue; }

                    }//厚度限制

                    if (ChkBroad(iPlateGrp.CRU_PIEs[0].Order, tSlab) == false)
                    {
                        continue;
                    }

                    if (ChkCompress(iPlateGrp.CRU_PIEs[0].Order, tSlab) == false)
                    {
                        continue;
                    }


                    if ((tSlab.OVER_FL == "22" || tSlab.OVER_FL == "33") && tSlab.STEEL_GRD_DETAIL.Contains("Ni") && iPlateGrp.CRU_PIEs[0].Order.ORD_THK > 12)
                    {
                        continue;
                    }
                    if (ChkStldStand(tSlab, iPlateGrp.CRU_PIEs[0].Order) == false)
                    {
                        continue;
                    }

                    // Uses the same margin lookup and default of 63 as the group margin in
                    // GetiPlateGrp.
                    decimal WID_MARGIN = 0;
                    //当前产品单宽的标准余量
                    WID_MARGIN = gltEpPlateWidStd.Where(p => p.PLT == "C1" && p.PROD_CD == iPlateGrp.CRU_PIEs[0].Order.PROD_CD && p.TRIM_FL == iPlateGrp.CRU_PIEs[0].Order.TRIM_FL
                    && p.THK_MIN <= iPlateGrp.THK && p.THK_MAX > iPlateGrp.THK
                    && p.WID_MIN <= iPlateGrp.WID && p.WID_MAX > iPlateGrp.WID && (p.STLGRD == "*" || p.STLGRD == iPlateGrp.STLGRD)).Count() > 0 ? gltEpPlateWidStd.Where(p => p.PLT == "C1" && p.PROD_CD == iPlateGrp.CRU_PIEs[0].Order.PROD_CD && p.TRIM_FL == iPlateGrp.CRU_PIEs[0].Order.TRIM_FL
                    && p.THK_MIN <= iPlateGrp.THK && p.THK_MAX > iPlateGrp.THK
                    && p.WID_MIN <= iPlateGrp.WID && p.WID_MAX > iPlateGrp.WID && (p.STLGRD == "*" || p.STLGRD == iPlateGrp.STLGRD)).OrderByDescending(p => p.STLGRD).FirstOrDefault().WID_MARGIN : 63;


                    iTbPlateGrpNew = new TB_PLATE_GRP();

                    intGrpID++;

                    // Unlike GetiPlateGrp, this copy leaves DEL_FLG, THK_MAX and THK_MIN unset on
                    // the new group.
                    iTbPlateGrpNew.GRP_ID = intGrpID;
                    iTbPlateGrpNew.WID_MRGIN = WID_MARGIN;

                    iTbPlateGrpNew.STLGRD = iPlateGrp.STLGRD;
                    iTbPlateGrpNew.STDSPEC = iPlateGrp.STDSPEC;
                    iTbPlateGrpNew.STDSPEC_STLGRD = iPlateGrp.STDSPEC_STLGRD;
                    iTbPlateGrpNew.VAC_FLG = iPlateGrp.VAC_FLG;
                    iTbPlateGrpNew.CAL_WID = iPlateGrp.WID + WID_MARGIN;
                    iTbPlateGrpNew.CUST_DEL_TO_DATE = iPlateGrp.CRU_PIEs.Min(p => p.Order.CUST_DEL_TO_DATE);
                    iTbPlateGrpNew.WID = iPlateGrp.WID;
                    iTbPlateGrpNew.THK = iPlateGrp.THK;

                    if (ChkDiffStdl(tSlab, iPlateGrp.CRU_PIEs[0].Order) == false) { iTbPlateGrpNew.ChkDiffStdl = "0"; }
                    else { iTbPlateGrpNew.ChkDiffStdl = "1"; }

                    iTbPlateGrpNew.CRU_PIEs = new List<TB_PLATE_FIC>();

                    Dictionary<String, bool> glOrdItemBoo = new Dictionary<string, bool>();
                    foreach (TB_PLATE_FIC iPlateFic in iPlateGrp.CRU_PIEs)
                    {
                        if (glLtPlate.Contains(iPlateFic.PL_CD)) { continue; }
                        if (glOrdItemBoo.ContainsKey(iPlateFic.ORD_NO + "-" + iPlateFic.ORD_ITEM) == false)
                        {
                            // This piece loop omits the low-power, vacuum and too-narrow
                            // rejections of GetiPlateGrp; the remaining checks and the per-item
                            // cache behave the same.
                            if (ChkDisMea_CAD(iPlateFic.Order, tSlab) == false)
                            {
                                glOrdItemBoo.Add(iPlateFic.ORD_NO + "-" + iPlateFic.ORD_ITEM, true); continue;
                            }

                            //当前产品单宽的标准余量
                            decimal WID_MARGIN_iPlateFic = gltEpPlateWidStd.Where(p => p.PLT == "C1" && p.PROD_CD == iPlateFic.Order.PROD_CD && p.TRIM_FL == iPlateFic.Order.TRIM_FL
                            && p.THK_MIN <= iPlateFic.ORD_THK && p.THK_MAX > iPlateFic.ORD_THK
                            && p.WID_MIN <= iPlateFic.ORD_WID && p.WID_MAX > iPlateFic.ORD_WID && (p.STLGRD == "*" || p.STLGRD == iPlateFic.STLGRD)).Count() > 0 ? gltEpPlateWidStd.Where(p => p.PLT == "C1" && p.PROD_CD == iPlateFic.Order.PROD_CD && p.TRIM_FL == iPlateFic.Order.TRIM_FL
                            && p.THK_MIN <= iPlateFic.ORD_THK && p.THK_MAX > iPlateFic.ORD_THK
                            && p.WID_MIN <= iPlateFic.ORD_WID && p.WID_MAX > iPlateFic.ORD_WID && (p.STLGRD == "*" || p.STLGRD == iPlateFic.STLGRD)).OrderByDescending(p => p.STLGRD).FirstOrDefault().WID_MARGIN : 63;

                            if (iPlateFic.ORD_LEN > 13000 && iPlateFic.ORD_WID + WID_MARGIN_iPlateFic + 10 > tSlab.WID + 5)
                            {
                                glOrdItemBoo.Add(iPlateFic.ORD_NO + "-" + iPlateFic.ORD_ITEM, true); continue;
                            }

                            if (iPlateFic.ORD_WID + WID_MARGIN_iPlateFic > tSlab.WID + 5)
                            {
                                glOrdItemBoo.Add(iPlateFic.ORD_NO + "-" + iPlateFic.ORD_ITEM, true); continue;
                            }



                            if ((tSlab.OVER_FL == "2" || tSlab.OVER_FL == "3" || tSlab.OVER_FL == "5" || tSlab.OVER_FL == "6" || tSlab.OVER_FL == "22" || tSlab.OVER_FL == "33")
                            && (iPlateFic.Order.STDSPEC.Contains("G2-0345B-SANY-YC") || iPlateFic.Order.STDSPEC.Contains("G2-GB/T-Q345B-SANY")))
                            { glOrdItemBoo.Add(iPlateFic.ORD_NO + "-" + iPlateFic.ORD_ITEM, true); continue; }

                            if ((tSlab.OVER_FL == "22" || tSlab.OVER_FL == "33") && iPlateFic.Order.STDSPEC.Contains("-SANY"))
                            { glOrdItemBoo.Add(iPlateFic.ORD_NO + "-" + iPlateFic.ORD_ITEM, true); continue; }


                            if ((tSlab.OVER_FL == "2" || tSlab.OVER_FL == "3" || tSlab.OVER_FL == "5" || tSlab.OVER_FL == "6") && ChkHeadTail(iPlateFic.Order, tSlab) == true) { glOrdItemBoo.Add(iPlateFic.ORD_NO + "-" + iPlateFic.ORD_ITEM, true); continue; }

                            if (ChkChemCom(tSlab, iPlateFic.Order) == false) { glOrdItemBoo.Add(iPlateFic.ORD_NO + "-" + iPlateFic.ORD_ITEM, true); continue; }

                            glOrdItemBoo.Add(iPlateFic.ORD_NO + "-" + iPlateFic.ORD_ITEM, false);
                        }
                        else
                        {
                            if (glOrdItemBoo[iPlateFic.ORD_NO + "-" + iPlateFic.ORD_ITEM] == true)
                            {
                                continue;
                            }
                        }

                        iPlateFic.USE_FLG = 0;
                        iPlateFic.PL_CDs = null;
                        iTbPlateGrpNew.CAL_THK = iTbPlateGrpNew.CAL_THK > SetThkMin(iPlateFic.Order) ? iTbPlateGrpNew.CAL_THK : SetThkMin(iPlateFic.Order);
                        iTbPlateGrpNew.CRU_PIEs.Add(iPlateFic);
                    }


                    // Appended without lockObj, so groups from this call join whatever earlier
                    // calls have already left in gltTbPlateUseGrp.
                    if (iTbPlateGrpNew.CRU_PIEs.Count() > 0)
                    {
                        gltTbPlateUseGrp.Add(iTbPlateGrpNew);
                    }

                }
                // Rebuilt from all of gltTbPlateUseGrp, not only this call's groups, taking groups
                // with THK 9 and above in ascending delivery-date order.
                gltTbPlatePzGrp = new List<TB_PLATE_GRP>();
                foreach (TB_PLATE_GRP iTbPlateGrp in gltTbPlateUseGrp.Where(p => p.THK >= 9).OrderBy(p => p.CUST_DEL_TO_DATE))
                {
                    // Groups with THK from 9 up to under 10 are kept only if some piece carries
                    // one of the two listed grades.
                    if (iTbPlateGrp.THK < 10 && iTbPlateGrp.CRU_PIEs.Where(p => p.STLGRD == "C04155ACFC1" || p.STLGRD == "C05136ACFC4").Count() == 0) { continue; }
                    TB_PLATE_GRP iTbPlateGrpCopy = new TB_PLATE_GRP();
                    // The list holds DeepCopy results rather than the use-group objects
                    // themselves.
                    iTbPlateGrpCopy = iTbPlateGrp.DeepCopy();

                    gltTbPlatePzGrp.Add(iTbPlateGrpCopy);
                    // The count is checked after each add, so the list stops at 201 entries.
                    if (gltTbPlatePzGrp.Count() > 200) { break; }
                }

                #region 厚度分组
                // Each entry wraps a single group with THK below 12 and copies its thickness and
                // width figures. The ordering and the 201-entry cap match the list above.
                glTHKGRP = new List<TB_PLATE_GRP_THKGRP>();
                foreach (TB_PLATE_GRP iTbPlateGrp in gltTbPlateUseGrp.Where(p => p.THK < 12).OrderBy(p => p.CUST_DEL_TO_DATE))
                {
                    IList<CP_TELMEREX_CHMC_SL> lcTelmerexChmcSl = glCpTelmerexChmcSl.Where(p => p.ZZ_PLT == "C1" && p.STLGRD == tSlab.STLGRD
                                        && p.THK_MIN < iTbPlateGrp.THK && p.THK_MAX >= iTbPlateGrp.THK).ToList();

                    TB_PLATE_GRP_THKGRP iTbThkGrp = new TB_PLATE_GRP_THKGRP();
                    iTbThkGrp.THK = iTbPlateGrp.THK;
                    iTbThkGrp.CAL_THK = iTbPlateGrp.CAL_THK;

                    iTbThkGrp.WID = iTbPlateGrp.WID;
                    iTbThkGrp.CAL_WID = iTbPlateGrp.CAL_WID;

                    iTbThkGrp.THK_GRP = new List<TB_PLATE_GRP>();
                    iTbThkGrp.THK_GRP.Add(iTbPlateGrp);

                    glTHKGRP.Add(iTbThkGrp);

                    if (glTHKGRP.Count() > 200) { break; }
                }
                #endregion

            }
            catch (Exception ex)
            {
                // Any exception is logged and swallowed, so a failure midway leaves the lists
                // partly rebuilt and the caller gets no signal.
                logger.Error(ex);
            }

        }

    }
}
