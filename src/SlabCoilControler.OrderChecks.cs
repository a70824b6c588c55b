/*
 * Computes plate-group lengths and runs checks on whether a slab suits an order item, all as
 * static members. They read shared in-memory lists filtered to plant "C1", such as gltEpPlatelenM,
 * gltQltyMatr and glQpChemRslt, so those lists must be loaded before any call. The length path
 * runs from GetPieceLen into the two-argument GetBlankLen, which sums piece lengths, cut losses,
 * sample lengths and per-50000 allowances. Along the way it writes CUT_LOSS, SAMP_LEN, CAL_LEN and
 * each piece's ROLL_THK back onto its inputs. Each check returns a Boolean for one slab and one
 * order item, and ChkStldStand falls back to ChkDiffStdl when no standard matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using log4net;
using Google.OrTools.LinearSolver;
using Newtonsoft.Json;
using SlabHandle.Enity;

namespace SlabHandle
{
    public partial class SlabCoilControler
    {
        /// <summary>
        /// 20180126 长度计算
        /// </summary>
        /// <param name="tSlab"></param>
        /// <param name="tpg"></param>
        /// <param name="CRU_PIEs_TMP"></param>
        /// <param name="RdecSamp"></param>
        /// <returns></returns>
        public static Decimal GetBlankLen(TB_SLAB tSlab, TB_PLATE_GRP tpg, List<TB_PLATE_FIC> CRU_PIEs_TMP, ref Decimal RdecSamp)
        {
            // Returns the blank length for the pieces in CRU_PIEs_TMP: a fixed allowance, each
            // order length plus a per-piece cut loss, and the sample lengths, passing the
            // head-sample total back through RdecSamp.
            Decimal decblank = 0;
            Decimal decCut = 0;
            Decimal decCutMid = 0;
            Decimal decEnd = 0;
            Decimal decTail = 0;
            Decimal decSamp = 0;
            Decimal decMidSamp = 0;

            // Each value is the MAXI of the gltEpPlatelenM row for plant C1 and the given item
            // code whose thickness band holds tpg.THK, or 0 when none matches. M011 and M010 use a
            // half-open band [min, max), while M007 and M008 include the upper bound, so a THK
            // equal to PROD_THK_MAX picks up only the latter two.
            decCut = gltEpPlatelenM.Count(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M011" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)) > 0 ? gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M011" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).FirstOrDefault().MAXI : 0;
            decCutMid = gltEpPlatelenM.Count(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M010" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)) > 0 ? gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M010" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).FirstOrDefault().MAXI : 0;
            decEnd = gltEpPlatelenM.Count(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M007" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX >= Convert.ToDecimal(tpg.THK)) > 0 ? gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M007" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX >= Convert.ToDecimal(tpg.THK)).FirstOrDefault().MAXI : 0;
            decTail = gltEpPlatelenM.Count(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M008" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX >= Convert.ToDecimal(tpg.THK)) > 0 ? gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M008" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX >= Convert.ToDecimal(tpg.THK)).FirstOrDefault().MAXI : 0;
            // The M010, M007 and M008 allowances count once for the whole group, before any piece
            // is added; for example 20 + 30 + 40 starts the total at 90.
            decblank = decCutMid + decEnd + decTail;

            // The per-piece cut loss is stored on the group so later steps see the value used
            // here.
            tpg.CUT_LOSS = decCut;

            // Set by the first piece whose sample lot unit is not "C", so only that one such piece
            // adds its sample lengths, while every "C" piece adds its own.
            Boolean isChangeToC = false;

            foreach (TB_PLATE_FIC item in CRU_PIEs_TMP)
            {
                // Each piece's order item needs a row in gltQltyMatr, since the FirstOrDefault
                // result is dereferenced directly.
                Decimal decItemSamp = gltQltyMatr.FirstOrDefault(p => p.ORD_NO == item.Order.ORD_NO && p.ORD_ITEM == item.Order.ORD_ITEM).SMP_LEN;
                Decimal decItemMidSamp = gltQltyMatr.FirstOrDefault(p => p.ORD_NO == item.Order.ORD_NO && p.ORD_ITEM == item.Order.ORD_ITEM).MID_SMP_LEN;

                if (gltQltyMatr.FirstOrDefault(p => p.ORD_NO == item.Order.ORD_NO && p.ORD_ITEM == item.Order.ORD_ITEM).SMP_LOT_UNIT == "C")
                {
                    decSamp += decItemSamp;
                    decMidSamp += decItemMidSamp;
                }
                else
                {
                    if (isChangeToC == false)
                    {
                        decSamp += decItemSamp;
                        decMidSamp += decItemMidSamp;
                        isChangeToC = true;
                    }
                }
                // Worked example: a cut loss of 10 and pieces of 1000 and 2000 give 90 + 1010 +
                // 2010 = 3110 before samples.
                decblank += Convert.ToDecimal(item.ORD_LEN) + decCut;
                // Overwrites each piece's ROLL_THK with the SetThkMin value for its order, a side
                // effect of computing the length.
                item.ROLL_THK = SetThkMin(item.Order);// 20180126 设置投入厚度
            }
            // RdecSamp receives only the head-sample total; mid-sample lengths go into the result
            // but are not reported separately.
            RdecSamp = decSamp;
            // Continuing the example, a "C" piece with SMP_LEN 300 and a non-"C" piece with 200
            // add 500, returning 3610 when mid-sample lengths are zero.
            decblank = decblank + decSamp + decMidSamp;
            return decblank;
        }

        /// <summary>
        /// 20180126 长度计算
        /// </summary>
        /// <param name="tSlab"></param>
        /// <param name="tpg"></param>
        /// <returns></returns>
        public static Decimal GetBlankLen(TB_SLAB tSlab, TB_PLATE_GRP tpg)
        {
            // Group-level variant called by GetPieceLen: it reads pieces from tpg.CRU_PIEs_TMP,
            // starts from zero, and scales the M007, M008 and M010 allowances by how many
            // 50000-length blocks the pieces occupy instead of adding them once.
            Decimal decblank = 0;
            Decimal decCut = 0;
            Decimal decCutMid = 0;
            Decimal decEnd = 0;
            Decimal decTail = 0;
            Decimal decSamp = 0;
            Decimal decMidSamp = 0;
            Decimal decHead = 0;

            decCut = gltEpPlatelenM.Count(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M011" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)) > 0 ? gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M011" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).FirstOrDefault().MAXI : 0;
            // Only the sum of these three is used below, so which variable holds which item code
            // does not affect the result.
            decCutMid = gltEpPlatelenM.Count(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M007" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX >= Convert.ToDecimal(tpg.THK)) > 0 ? gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M007" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX >= Convert.ToDecimal(tpg.THK)).FirstOrDefault().MAXI : 0;
            decEnd = gltEpPlatelenM.Count(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M008" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX >= Convert.ToDecimal(tpg.THK)) > 0 ? gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M008" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX >= Convert.ToDecimal(tpg.THK)).FirstOrDefault().MAXI : 0;
            decTail = gltEpPlatelenM.Count(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M010" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)) > 0 ? gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M010" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).FirstOrDefault().MAXI : 0;
            // decHead is never changed from 0, so the total starts at zero.
            decblank = decHead;

            tpg.CUT_LOSS = decCut;

            // 20180305 是否转换为C标记
            Boolean isChangeToC = false;

            foreach (TB_PLATE_FIC item in tpg.CRU_PIEs_TMP)
            {
                Decimal decItemSamp = gltQltyMatr.FirstOrDefault(p => p.ORD_NO == item.Order.ORD_NO && p.ORD_ITEM == item.Order.ORD_ITEM).SMP_LEN;
                Decimal decItemMidSamp = gltQltyMatr.FirstOrDefault(p => p.ORD_NO == item.Order.ORD_NO && p.ORD_ITEM == item.Order.ORD_ITEM).MID_SMP_LEN;

                // 20180112 根据取样位置设置是否取样
                if (gltQltyMatr.FirstOrDefault(p => p.ORD_NO == item.Order.ORD_NO && p.ORD_ITEM == item.Order.ORD_ITEM).SMP_LOT_UNIT == "C")
                {
                    decSamp += decItemSamp;
                    decMidSamp += decItemMidSamp;
                }
                else
                {
                    if (isChangeToC == false)
                    {
                        decSamp += decItemSamp;
                        decMidSamp += decItemMidSamp;
                        isChangeToC = true;
                    }
                }
                decblank += Convert.ToDecimal(item.ORD_LEN) + decCut;
                item.ROLL_THK = SetThkMin(item.Order);// 20180126 设置投入厚度
            }
            // The head-sample total is stored on the group, where the other overload returns it
            // through RdecSamp.
            tpg.SAMP_LEN = decSamp;
            // The right side reads decblank before this assignment, so the block count covers
            // order lengths and cut losses only. Example: pieces of 30000 and 25000 with cut loss
            // 10 give 55020; Ceiling(55020 / 50000) = 2, so an allowance sum of 90 adds 180. With
            // no pieces the count is 0 and the result is 0.
            decblank = decblank + decSamp + decMidSamp + (decCutMid + decEnd + decTail) * Math.Ceiling(decblank / 50000M);
            return decblank;
        }

        /// <summary>
        /// 20180126 件长计算
        /// </summary>
        /// <param name="tSlab"></param>
        /// <param name="tpg"></param>
        /// <param name="decblank"></param>
        /// <param name="decHeadTail"></param>
        /// <returns></returns>
        public static Decimal GetPieceLen(TB_SLAB tSlab, TB_PLATE_GRP tpg, ref Decimal decblank, ref Decimal decHeadTail)
        {
            // decHead and decTail stay zero, so the returned length, the ref decblank and
            // tpg.CAL_LEN all equal the two-argument GetBlankLen result; the caller's incoming
            // decblank is discarded.
            Decimal decLength = 0;
            Decimal decHead = 0;
            Decimal decTail = 0;

            decHead += decTail;
            // This call also sets tpg.CUT_LOSS, tpg.SAMP_LEN and every piece's ROLL_THK.
            decblank = GetBlankLen(tSlab, tpg);
            decblank += decHead;
            tpg.CAL_LEN = decblank;
            decLength = decblank + decTail;
            return decLength;
        }

        /// <summary>
        /// 20180126 校验规格代码
        /// </summary>
        /// <param name="iSlab"></param>
        /// <param name="boi"></param>
        /// <returns></returns>
        public static Boolean ChkStldStand(TB_SLAB iSlab, BP_ORDER_ITEM boi)
        {
            // Identical steel grades accept at once without consulting any table.
            if (iSlab.STLGRD == boi.STLGRD)
            {
                return true;
            }
            else
            {
                // Rows for the slab's grade at plant C1 whose thickness band (THK_MIN, THK_MAX]
                // holds the order thickness; the lower bound is exclusive.
                IList<CP_TELMEREX_CHMC_SL> cpn = glCpTelmerexChmcSl.Where(p => p.ZZ_PLT == "C1" && p.STLGRD == iSlab.STLGRD && p.THK_MIN < boi.ORD_THK && p.THK_MAX >= boi.ORD_THK).ToList();
                // Because of short-circuit evaluation, ChkDiffStdl runs only when none of these
                // rows carries the order's STDSPEC.
                if (cpn.Where(p => p.STDSPEC == boi.STDSPEC).Count() > 0 || ChkDiffStdl(iSlab, boi) == true)
                {
                    return true;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// 20180126 校验非标钢种替换
        /// </summary>
        /// <param name="tSlab"></param>
        /// <param name="BOI"></param>
        /// <returns></returns>
        public static Boolean ChkDiffStdl(TB_SLAB tSlab, BP_ORDER_ITEM BOI)
        {
            //获取转炉钢种
            String strStlgrd = gltChmc.FirstOrDefault(p => p.STLGRD == BOI.STLGRD).STEEL_GRD_DETAIL;
            // The order grade is mapped through gltChmc to a detailed grade and compared with the
            // slab's; that lookup needs a gltChmc row for the order's STLGRD.
            if (tSlab.STEEL_GRD_DETAIL == strStlgrd)
            {
                return true;
            }
            else
            {
                String strDiffCode;
                strDiffCode = "0";
                // DIFFER_CODE "1" is chosen when any of the three heat-treatment methods is
                // non-blank after concatenation and trimming, "0" otherwise, and it must equal the
                // replacement row's code.
                if ((ConvertToString(BOI.HTM_METH1) + ConvertToString(BOI.HTM_METH2) + ConvertToString(BOI.HTM_METH3)).Trim() != String.Empty)
                {
                    strDiffCode = "1";
                }

                // A replacement rule applies when it maps the slab's detailed grade to the order's
                // STDSPEC_STLGRD, both thickness bands include their bounds, its MES_STDSPEC is
                // the order's or the wildcard "*", and COOLHOT_LOAD is "0".
                if (glQpQltyTechReplace.Where(p => p.MILL_PLT == "C1" && p.ORESTLGRD == tSlab.STEEL_GRD_DETAIL
                    && p.TGT_STLGRD == BOI.STDSPEC_STLGRD && p.ORD_THK_MIN <= BOI.ORD_THK && p.ORD_THK_MAX >= BOI.ORD_THK
                    && (p.MES_STDSPEC == BOI.STDSPEC || p.MES_STDSPEC == "*")
                    && ((p.SLAB_THK_MIN <= tSlab.THK) && (p.SLAB_THK_MAX >= tSlab.THK) && p.COOLHOT_LOAD == "0")
                    && p.DIFFER_CODE == strDiffCode).Count() > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// 20180126 校验实际化学成分
        /// </summary>
        /// <param name="tSlab"></param>
        /// <param name="prorde"></param>
        /// <returns></returns>
        public static bool ChkChemCom(TB_SLAB tSlab, BP_ORDER_ITEM prorde)
        {
            // Required ranges per chemical element for the order item, checked against the
            // measured results of the slab's heat.
            List<QP_QLTY_CHEM> comp_List = glQpQltyChem.Where(p => p.ORD_NO == prorde.ORD_NO && p.ORD_ITEM == prorde.ORD_ITEM).ToList();
            List<QP_CHEM_RSLT> result_List = glQpChemRslt.Where(p => p.HEAT_NO == tSlab.HEAT_NO).ToList();
            // With no measured results for the heat, the slab passes without any check.
            if (result_List.Count == 0)
                return true;
            // An order item with no chemistry requirements also passes.
            if (comp_List.Count > 0)//检验是否为空
            {
                foreach (QP_QLTY_CHEM itemQP_QLTY_CHEM in comp_List)
                {
                    try
                    {
                        // A requirement is met when some result with the same CHEM_COMP_CD lies
                        // within [CHEM_COMP_MIN, CHEM_COMP_MAX], bounds included; a 0.10 to 0.20
                        // range accepts 0.20 but not 0.21. The first unmet requirement ends the
                        // check with false.
                        List<QP_CHEM_RSLT> result = result_List.Where(p => Convert.ToDecimal(itemQP_QLTY_CHEM.CHEM_COMP_MIN) <= Convert.ToDecimal(p.CHEM_RSLT) && Convert.ToDecimal(itemQP_QLTY_CHEM.CHEM_COMP_MAX) >= Convert.ToDecimal(p.CHEM_RSLT) && itemQP_QLTY_CHEM.CHEM_COMP_CD == p.CHEM_COMP_CD).ToList();
                        //检验每个指标是否符合要求
                        if (result.Count == 0)//没找到范围内的实绩则表示不符合要求
                            return false;
                    }
                    catch (Exception)
                    {
                        // A value that cannot be converted to decimal rejects the slab instead of
                        // letting the exception escape.
                        return false;
                    }
                }
            }
            // Reached only when every requirement found a matching result.
            return true;
        }

        /// <summary>
        /// 20180126 校验目标规格头尾件
        /// </summary>
        /// <param name="BOI"></param>
        /// <param name="TS"></param>
        /// <returns></returns>
        public static Boolean ChkHeadTail(BP_ORDER_ITEM BOI, TB_SLAB TS)
        {
            // 20180305 校验头尾件
            String strSTDSPEC_NAME_ENG = gltQpStdHead.Where(p => p.STDSPEC == BOI.STDSPEC && p.STDSPEC_YY == BOI.STDSPEC_YY).Select(p => p.STDSPEC_NAME_ENG).FirstOrDefault();
            // Both lookups run before any branch, so the order's STLGRD needs a gltChmc row even
            // when the first branch returns; a missing standard name is handled below.
            String strSTLGRD = gltChmc.FirstOrDefault(p => p.STLGRD == BOI.STLGRD).STEEL_GRD_DETAIL;
            // Conditions are tried in order, the first that holds returns true, and false comes
            // only when none holds. A missing standard name or a pipeline-steel standard returns
            // true at once. The class-code and class-level branches share one exclusion list of
            // end-use codes N02 and P06 and several Q550, Q960 and Q890 grades. The Ni branch
            // fires for order thickness below 8 or at least 12.
            if (strSTDSPEC_NAME_ENG == null || strSTDSPEC_NAME_ENG.ToUpper().Contains("PIPELINE STEEL"))
            { return true; }
            else if (ConvertToString(BOI.STD_DET_CLASS_CD).ToUpper().Contains("Y") && !BOI.ENDUSE_CD.Contains("N02") && !BOI.ENDUSE_CD.Contains("P06") && !BOI.STLGRD.Contains("Q550-QT-1") && !BOI.STLGRD.Contains("Q550-QT-2") && !BOI.STLGRD.Contains("Q960-1") && !BOI.STLGRD.Contains("Q960-2") && !BOI.STLGRD.Contains("Q960-3") && !BOI.STLGRD.Contains("Q890-1") && !BOI.STLGRD.Contains("Q890-2"))
            { return true; }
            else if ((TS.STEEL_GRD_DETAIL.Contains("-ZB-") || TS.STEEL_GRD_DETAIL.Contains("-QT-")) && (strSTLGRD.Contains("-ZB-") || strSTLGRD.Contains("-QT-")))
            { return true; }
            else if ((ConvertToString(BOI.STD_DET_CLASS_LVL).ToUpper().Contains("G1") || ConvertToString(BOI.STD_DET_CLASS_LVL).ToUpper().Contains("G2")) && !BOI.ENDUSE_CD.Contains("N02") && !BOI.ENDUSE_CD.Contains("P06") && !BOI.STLGRD.Contains("Q550-QT-1") && !BOI.STLGRD.Contains("Q550-QT-2") && !BOI.STLGRD.Contains("Q960-1") && !BOI.STLGRD.Contains("Q960-2") && !BOI.STLGRD.Contains("Q960-3") && !BOI.STLGRD.Contains("Q890-1") && !BOI.STLGRD.Contains("Q890-2"))
            { return true; }
            else if (ConvertToString(BOI.UST_FL).Contains("X") && BOI.ORD_THK >= 25)
            { return true; }
            else if (BOI.STDSPEC.Contains("TL"))
            { return true; }                     
            else if ((TS.OVER_FL == "3" || TS.OVER_FL == "6") && ConvertToString(BOI.UST_FL).Contains("NN11"))
            { return true; }
            else if (TS.STEEL_GRD_DETAIL.Contains("Ni") && (BOI.ORD_THK >= 12 || BOI.ORD_THK < 8))
            { return true; }
            else if (BOI.ORD_NO.StartsWith("OB5") || BOI.ORD_NO.StartsWith("OM8"))
            { return true; }
            else
                return false;
        }

        /// <summary>
        /// 20180126 校验板宽
        /// </summary>
        /// <param name="BOI"></param>
        /// <param name="TS"></param>
        /// <returns></returns>
        public static Boolean ChkBroad(BP_ORDER_ITEM BOI, TB_SLAB TS)
        {
            // Slab width limits come from the first SLABDESIGN001 row for plant C1, which must
            // exist.
            Decimal BRD_MIN = gltEpSlabDesign.FirstOrDefault(p => p.PLT == "C1" && p.APLY_ITEM == "SLABDESIGN001").MINI;
            Decimal BRD_MAX = gltEpSlabDesign.FirstOrDefault(p => p.PLT == "C1" && p.APLY_ITEM == "SLABDESIGN001").MAXI;
            // The margin comes from a matching width-standard row: thickness and width bands are
            // half-open [min, max), and STLGRD matches the order grade or "*". Descending order on
            // STLGRD puts a grade-specific row ahead of a "*" row. Without any match the margin
            // falls back to 63.
            Decimal decWID = gltEpPlateWidStd.Where(p => p.PLT == "C1" && p.PROD_CD == BOI.PROD_CD && p.TRIM_FL == BOI.TRIM_FL && p.THK_MIN <= BOI.ORD_THK && p.THK_MAX > BOI.ORD_THK && p.WID_MIN <= BOI.ORD_WID && p.WID_MAX > BOI.ORD_WID && (p.STLGRD == "*" || p.STLGRD == BOI.STLGRD)).Count() > 0
                ? gltEpPlateWidStd.Where(p => p.PLT == "C1" && p.PROD_CD == BOI.PROD_CD
                                        && p.TRIM_FL == BOI.TRIM_FL
                                        && p.THK_MIN <= BOI.ORD_THK && p.THK_MAX > BOI.ORD_THK
                                        && p.WID_MIN <= BOI.ORD_WID && p.WID_MAX > BOI.ORD_WID
                                        && (p.STLGRD == "*" || p.STLGRD == BOI.STLGRD)).OrderByDescending(p => p.STLGRD).FirstOrDefault().WID_MARGIN : 63;
            // Order width plus margin must fall within the slab limits, both ends inclusive; width
            // 2000 with the default 63 needs 2063 within [BRD_MIN, BRD_MAX].
            if ((BOI.ORD_WID + decWID < BRD_MIN) || BOI.ORD_WID + decWID > BRD_MAX)
            { return false; }
            else
                return true;
        }

        /// <summary>
        /// 20180126 校验压缩比
        /// </summary>
        /// <param name="BOI"></param>
        /// <param name="TS"></param>
        /// <returns></returns>
        public static Boolean ChkCompress(BP_ORDER_ITEM BOI, TB_SLAB TS)
        {
            // 有厚度上下限时检查
            if (glSubsThickLimit.Where(p => p.PLT == "C1" && p.SLAB_THICK == TS.THK).Count() > 0)
            {
                // The first limit row for the slab thickness gives the allowed order thickness
                // range, bounds included; a slab thickness with no row accepts any order
                // thickness.
                Decimal minThk = glSubsThickLimit.Where(p => p.PLT == "C1" && p.SLAB_THICK == TS.THK).FirstOrDefault().THK_MIN;
                Decimal maxThk = glSubsThickLimit.Where(p => p.PLT == "C1" && p.SLAB_THICK == TS.THK).FirstOrDefault().THK_MAX;
                // 小于最小值或大于最大值返回false
                if (BOI.ORD_THK < minThk || BOI.ORD_THK > maxThk)
                {
                    return false;
                }
            }
            // Reached when no limit row exists for this slab thickness or the order thickness lies
            // inside the range.
            return true;
        }

        /// <summary>
        /// 20180126 校验尺寸备注
        /// </summary>
        /// <param name="BOI"></param>
        /// <param name="TS"></param>
        /// <returns></returns>
        public static Boolean ChkDisMea(BP_ORDER_ITEM BOI, TB_SLAB TS)
        {
            // 流通备注检查
            if (TS.EST_COMMENT != null && (TS.EST_COMMENT.Contains("流通") || TS.EST_COMMENT.Contains("市场")))
            {
                // A slab whose comment carries either of the two marker words may only go to an
                // order whose STDSPEC contains "-NJ-".
                if (!BOI.STDSPEC.Contains("-NJ-"))
                {
                    return false;
                }
            }
            // 钢种备注检查
            if (TS.EST_COMMENT != null && TS.EST_COMMENT.Contains("Q345B") && !BOI.STDSPEC_STLGRD.Contains("Q345B"))
            {
                // Each grade named in the slab comment must appear in the order's STDSPEC_STLGRD,
                // so a comment naming several grades requires all of them; a null comment skips
                // every check.
                return false;
            }
            if (TS.EST_COMMENT != null && TS.EST_COMMENT.Contains("Q345C") && !BOI.STDSPEC_STLGRD.Contains("Q345C"))
            {
                return false;
            }
            if (TS.EST_COMMENT != null && TS.EST_COMMENT.Contains("Q355B") && !BOI.STDSPEC_STLGRD.Contains("Q355B"))
            {
                return false;
            }
            if (TS.EST_COMMENT != null && TS.EST_COMMENT.Contains("Q355C") && !BOI.STDSPEC_STLGRD.Contains("Q355C"))
            {
                return false;
            }
            if (TS.EST_COMMENT != null && TS.EST_COMMENT.Contains("Q235B") && !BOI.STDSPEC_STLGRD.Contains("Q235B"))
            {
                return false;
            }
            if (TS.EST_COMMENT != null && TS.EST_COMMENT.Contains("AH36") && !BOI.STDSPEC_STLGRD.Contains("AH36"))
            {
                return false;
            }

            // Reached only when no comment rule rejected the pairing.
            return true;
        }

    }
}
