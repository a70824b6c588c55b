/*
 * Decides whether a slab may be matched to an order item under CAD restrictions, and rates a plate
 * group cut from a slab by its leftover length and yield. The two-argument ChkDisMea_CAD applies
 * grade and delivery-date gates, then passes the CAD rows found for the slab, its mother slab and
 * its grandmother slab to the three-argument overload, stopping at the first rejection. ChkLenCCL
 * changes the plate group in place: it always sets ChkDiffStdl and RATE, and sets decTpfWgt and
 * CCL only when a slab length rule matches. Several lookups are limited to plant C1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using SlabHandle.Enity;
using System.Data.SqlClient;
using System.Data;
using Newtonsoft.Json;
using log4net;
using Newtonsoft.Json.Linq;
using MES.Interface;

namespace SlabHandle
{
    /// <summary>
    /// SlabHandle.Controler
    /// </summary>
    public partial class SlabCoilControler
    {
        /// <summary>
        /// CAD資料檢查(異議碼2017/003新增)
        /// </summary>
        /// <param name="BOI"></param>
        /// <param name="TS"></param>
        /// <returns></returns>
        public static bool ChkDisMea_CAD(BP_ORDER_ITEM BOI, TB_SLAB TS)
        {
            // DecNum counts CAD rows for the slab or its mother slab that carry a MILL_GZ value;
            // zero means neither has a grade-restricted CAD row.
            decimal DecNum = glFPCadInf.Where(p => (p.SLAB_NO == TS.SLAB_NO || p.SLAB_NO == TS.MOTHER_SLAB) && p.MILL_GZ != null).Count();
            //若判斷之板坯在鄭州熱安檢(C1牌坯延續新廠之轉檢，會碰到之前能檢但現在不能檢也不延運的情況，故只判斷CC)
            if (glTB_STLGRD_CHMC.Where(p => p.PLT == "C1" && p.STLGRD == TS.STLGRD).Count() > 0 || gLFB_SLAB_001.Where(p => p.SLAB_NO == TS.SLAB_NO && p.TYPE1 == "Y").Count() > 0)
            {
                // Within the C1-grade or TYPE1 "Y" case, the date and grade gate applies only when
                // no grade-restricted CAD row exists and OVER_FL is not 2, 3, 5 or 6.
                if (DecNum == 0 && TS.OVER_FL != "2" && TS.OVER_FL != "3" && TS.OVER_FL != "5" && TS.OVER_FL != "6")
                {
                    // The dates are compared as yyyyMMdd strings turned into decimals, which keeps
                    // calendar order because the digits run from year down to day.
                    if (TS.STLGRD != BOI.STLGRD || System.Convert.ToDecimal(BOI.CUST_DEL_TO_DATE) > System.Convert.ToDecimal(DateTime.Now.AddDays(6).ToString("yyyyMMdd")))
                    {
                        return false;
                    }
                }
            }
            // A slab whose detail grade contains -ZB- with XY_FLG "1" can go only to an order
            // whose standard grade is NG-XYB.
            if (TS.STEEL_GRD_DETAIL.Contains("-ZB-") && TS.XY_FLG == "1")
            {
                if (BOI.STDSPEC_STLGRD != "NG-XYB")
                {
                    return false;
                }
            }
            // The -QT- case also allows NM400-X; a detail grade holding both markers must pass
            // both checks, so in effect only NG-XYB passes.
            if (TS.STEEL_GRD_DETAIL.Contains("-QT-") && TS.XY_FLG == "1")
            {
                if (BOI.STDSPEC_STLGRD != "NG-XYB" && BOI.STDSPEC_STLGRD != "NM400-X")
                {
                    return false;
                }
            }
            // For each of the three slab numbers only the first matching CAD row is checked, and a
            // rejection ends the check without looking at later rows.
            if (glFPCadInf.Where(p => p.SLAB_NO == TS.SLAB_NO).Count() > 0)
            {
                var myModel = glFPCadInf.Where(p => p.SLAB_NO == TS.SLAB_NO).FirstOrDefault();
                if (!ChkDisMea_CAD(BOI, TS, myModel)) { return false; }
            }
            if (glFPCadInf.Where(p => p.SLAB_NO == TS.MOTHER_SLAB).Count() > 0)
            {
                var myModel = glFPCadInf.Where(p => p.SLAB_NO == TS.MOTHER_SLAB).FirstOrDefault();
                if (!ChkDisMea_CAD(BOI, TS, myModel)) { return false; }
            }
            if (glFPCadInf.Where(p => p.SLAB_NO == TS.GMOTHER_SLAB).Count() > 0)
            {
                var myModel = glFPCadInf.Where(p => p.SLAB_NO == TS.GMOTHER_SLAB).FirstOrDefault();
                if (!ChkDisMea_CAD(BOI, TS, myModel)) { return false; }
            }
            return true;
        }

        /// <summary>
        /// CAD資料檢查(異議碼2017/003新增)
        /// </summary>
        /// <param name="BOI"></param>
        /// <param name="TS"></param>
        /// <param name="FCI"></param>
        /// <returns></returns>
        public static bool ChkDisMea_CAD(BP_ORDER_ITEM BOI, TB_SLAB TS,FP_CAD_INF FCI)
        {            
            // A MILL_CK of "1" rejects orders whose number starts with OM8.
            if (ConverDataToString(FCI.MILL_CK) == "1")
            {
                if (BOI.ORD_NO.StartsWith("OM8"))
                {
                    return false;
                }
            }
            // A MILL_UST of "1" accepts only orders whose UST_FL is empty or "X".
            if (ConverDataToString(FCI.MILL_UST) == "1")
            {
                if (ConverDataToString(BOI.UST_FL) != "X" && ConverDataToString(BOI.UST_FL) != string.Empty)
                {
                    return false;
                }
            }
            if (ConverDataToString(FCI.MILL_GZ) != string.Empty)
            {
                // Splits on both ASCII and full-width separators. The slash is also a separator,
                // so a listed "Q355B/C/D" arrives as "Q355B", "C" and "D"; the combined groups
                // are therefore looked up in a list split without the slash.
                List<string> lstMill = FCI.MILL_GZ.Split('、', '/', ',', '，').ToList();
                if (lstMill.Count() > 0)
                {
                    // Only the first matching branch decides. For MILL_GZ "Q355B/C/D、Q235", the
                    // unslashed split holds "Q355B/C/D" and "Q235", so this branch runs: an order
                    // for Q355C passes on the explicit test, and Q235 passes because lstMill holds
                    // it.
                    if (FCI.MILL_GZ.Split('、', ',', '，').Contains("Q355B/C/D") || lstMill.Contains("Q355"))
                    {
                        if (BOI.STDSPEC_STLGRD != "Q355B" && BOI.STDSPEC_STLGRD != "Q355C"
                            && BOI.STDSPEC_STLGRD != "Q355D" && !lstMill.Contains(BOI.STDSPEC_STLGRD))
                        {
                            return false;
                        }
                    }
                    else if (FCI.MILL_GZ.Split('、', ',', '，').Contains("Q345B/C/D"))
                    {
                        // The same rule holds for the Q345 family, but only when the combined
                        // entry is listed, not bare "Q345".
                        if (BOI.STDSPEC_STLGRD != "Q345B" && BOI.STDSPEC_STLGRD != "Q345C"
                            && BOI.STDSPEC_STLGRD != "Q345D" && !lstMill.Contains(BOI.STDSPEC_STLGRD))
                        {
                            return false;
                        }
                    }
                    else if (lstMill.Contains("Q355-X") || lstMill.Contains("Q355B-X"))
                    {
                        // The -X entries compare the order's full STDSPEC, not its grade, against
                        // one fixed standard; grades listed in lstMill still pass.
                        if (BOI.STDSPEC != "GB1591-Q355B-NG" && !lstMill.Contains(BOI.STDSPEC_STLGRD))
                        {
                            return false;
                        }
                    }
                    else if (lstMill.Contains("Q235-X") || lstMill.Contains("Q235B-X"))
                    {
                        if (BOI.STDSPEC != "GB3274-17-Q235B-NG" && !lstMill.Contains(BOI.STDSPEC_STLGRD))
                        {
                            return false;
                        }
                    }
                    else if (lstMill.Contains("XYB"))
                    {
                        if (BOI.STDSPEC != "NG-XYB" && !lstMill.Contains(BOI.STDSPEC_STLGRD))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // With no family entry listed, the order's standard grade must equal one
                        // of the split entries exactly.
                        if (!lstMill.Contains(BOI.STDSPEC_STLGRD))
                        {
                            return false;
                        }
                    }
                }
            }
            // A zero limit means the limit is unset. Both thickness bounds are inclusive: with
            // THK_MIN 10 and THK_MAX 40, an order 8 thick fails and one 40 thick passes.
            if (ConverDataToDecimal(FCI.THK_MIN) != 0)
            {
                if (BOI.ORD_THK < ConverDataToDecimal(FCI.THK_MIN))
                {
                    return false;
                }
            }
            if (ConverDataToDecimal(FCI.THK_MAX) != 0)
            {
                if (BOI.ORD_THK > ConverDataToDecimal(FCI.THK_MAX))
                {
                    return false;
                }
            }
            // Width is bounded only from above.
            if (ConverDataToDecimal(FCI.WID) != 0)
            {
                if (BOI.ORD_WID > ConverDataToDecimal(FCI.WID))
                {
                    return false;
                }
            }
            // An FZ_DX of "1" rejects orders whose Z_FLG is "1".
            if (ConverDataToString(FCI.FZ_DX) == "1")
            {
                if (BOI.Z_FLG == "1")
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 延長率
        /// </summary>
        /// <param name="tpg"></param>
        /// <param name="iSlab"></param>
        public static void ChkLenCCL(Enity.TB_PLATE_GRP_THKGRP tpg, TB_SLAB iSlab)
        {
            // Each value is MAXI from the first C1 row whose band contains the group thickness, or
            // 0 when no row matches. The band includes PROD_THK_MIN but excludes PROD_THK_MAX, so
            // a thickness equal to the maximum falls into the next band.
            decimal decPlatelenM001 = gltEpPlatelenM.Where(p =>
                            p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M001"
                            && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).Count() > 0 ?
                            gltEpPlatelenM.Where(p =>
                            p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M001"
                            && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).FirstOrDefault().MAXI : 0;
            decimal decPlatelenM002 = gltEpPlatelenM.Where(p =>
                            p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M002"
                            && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).Count() > 0 ?
                            gltEpPlatelenM.Where(p =>
                            p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M002"
                            && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).FirstOrDefault().MAXI : 0;

            // RATE is reset so that each call rates from zero, whatever an earlier call left.
            tpg.RATE = 0;
            // When every plate shares one grade equal to the slab's, or one standard that
            // ChkDiffStdl accepts, the group is marked without consulting telmerex rows.
            if (tpg.TPF_TMP.GroupBy(p => p.Order.STLGRD).Count() == 1 && tpg.TPF_TMP.FirstOrDefault().STLGRD == iSlab.STLGRD)//如果鋼種一樣
            {
                tpg.ChkDiffStdl = "1";
            }
            else if (tpg.TPF_TMP.GroupBy(p => p.Order.STDSPEC).Count() == 1 && ChkDiffStdl(iSlab, tpg.TPF_TMP[0].Order))//如果標準一樣
            {
                tpg.ChkDiffStdl = "1";
            }
            else
            {
                // These rows use the opposite half-open band from the plate length lookup: THK_MIN
                // is excluded and THK_MAX included.
                IList<CP_TELMEREX_CHMC_SL> lstTelmerex = glCpTelmerexChmcSl.Where(p => p.ZZ_PLT == "C1" && p.STLGRD == iSlab.STLGRD && p.THK_MIN < tpg.THK && p.THK_MAX >= tpg.THK).ToList();
                // A single plate whose standard has no telmerex row marks the whole group "0".
                if (tpg.TPF_TMP.Where(p => lstTelmerex.Where(q => q.STDSPEC == p.Order.STDSPEC).Count() == 0).Count() > 0)
                {
                    tpg.ChkDiffStdl = "0";
                }
                else
                {
                    //STL_SEQ越小越嚴格
                    //如果找到STL_SEQ最大的那一條，看還有沒有大於等於它的
                    //FirstOrDefault是因為List最下面的一筆STL_SEQ永遠是1
                    TB_PLATE_FIC tpf = tpg.TPF_TMP.OrderBy(p => lstTelmerex.Where(q => q.STDSPEC == p.Order.STDSPEC).FirstOrDefault().STL_SEQ).FirstOrDefault();
                    // Plates are ordered by the sequence of their standard's first telmerex row,
                    // so tpf holds the lowest sequence.
                    int STL_SEQ = lstTelmerex.Where(q => q.STDSPEC == tpf.Order.STDSPEC).FirstOrDefault().STL_SEQ;
                    // Only plates at that lowest sequence are tested: with sequences 3, 1 and 1,
                    // the two plates at 1 are checked, and one passing ChkDiffStdl is enough.
                    if (tpg.TPF_TMP.Where(p => lstTelmerex.Where(q => q.STDSPEC == p.Order.STDSPEC).FirstOrDefault().STL_SEQ == STL_SEQ && ChkDiffStdl(iSlab, p.Order)).Count() > 0)
                    {
                        tpg.ChkDiffStdl = "1";
                    }
                    else
                    {
                        tpg.ChkDiffStdl = "0";
                    }
                }

                
            }
            // The slab length rule is looked up for the longest plate of the widest group, and
            // must match SLAB_THK_MAX exactly. An exact-grade row comes before the "*" row when
            // both exist.
            TB_PLATE_FIC Prod = tpg.GRP_TMP.OrderByDescending(p => p.WID).FirstOrDefault().CRU_PIEs_TMP.OrderByDescending(q => q.ORD_LEN).FirstOrDefault();
            // Ordering by the boolean puts false before true, which is how rows for the exact
            // grade come ahead of the "*" rows. Slab width must fall within the inclusive width
            // range.
            MES.Interface.EP_SLABLEN_STD slabLenModel = glEpSlabLenStd.Where(p => p.PLT == "C1"
                && p.PROD_CD == Prod.Order.PROD_CD
                && p.SLAB_THK_MAX == iSlab.THK
                && p.SLAB_WID_MIN <= iSlab.WID && p.SLAB_WID_MAX >= iSlab.WID
                && p.PROD_THK_MIN <= Prod.Order.ORD_THK && p.PROD_THK_MAX >= Prod.Order.ORD_THK
                && (p.STLGRD == "*" || p.STLGRD == iSlab.STLGRD)).OrderBy(p=>p.STLGRD == "*").FirstOrDefault();
            // Without a rule, decTpfWgt and CCL keep whatever values they already had.
            if (slabLenModel == null)
            {
                tpg.RATE = 0;
            }
            else
            {
                // The longer side of the group is treated as its length and the shorter as its
                // width.
                decimal decSlabLen = tpg.SLAB_LEN > tpg.SLAB_WID ? tpg.SLAB_LEN : tpg.SLAB_WID;
                decimal decSlabWid = tpg.SLAB_LEN > tpg.SLAB_WID ? tpg.SLAB_WID : tpg.SLAB_LEN;
                // Sizes in millimetres are divided by 1000. For width 2000, extra lengths of 300
                // and 200, and thickness 20, the base is 2 × 0.5 × 0.02 × 7.85 = 0.157, and each
                // plate's SetSubNum value is then added.
                tpg.decTpfWgt = Prod.ORD_WID / 1000 * (decPlatelenM001 + decPlatelenM002) / 1000
                    * Prod.ORD_THK / 1000 * ConverDataToDecimal(7.85);
                foreach (TB_PLATE_FIC tpf in tpg.TPF_TMP)
               {
                    tpg.decTpfWgt += SetSubNum(tpf.Order, tpf.ORD_LEN);
               }
                // The group counts here when its length exceeds SLAB_LEN_MIN, lies outside the
                // banned band, and its width exceeds 1600.
                if (decSlabLen > slabLenModel.SLAB_LEN_MIN &&
                        (decSlabLen < slabLenModel.BAN_SLAB_LEN_MIN_1 || decSlabLen > slabLenModel.BAN_SLAB_LEN_MAX_1)
                        && decSlabWid > 1600)//1級米板
                {
                    // decNum is the slab length left after this group is cut. RATE becomes 1 when
                    // the leftover itself would qualify by the same length and width tests, with
                    // XY_FLG "0".
                    decimal decNum = iSlab.REM_LEN - tpg.SLAB_LEN;
                    if (decNum > slabLenModel.SLAB_LEN_MIN &&
                        (decNum < slabLenModel.BAN_SLAB_LEN_MIN_1 || decNum > slabLenModel.BAN_SLAB_LEN_MAX_1)
                        && tpg.SLAB_WID > 1600 && iSlab.XY_FLG == "0")
                    {
                        tpg.RATE = 1;
                    }
                    // This is the same test with the sides swapped, taking the group width as
                    // length and the leftover as width.
                    if (tpg.SLAB_WID > slabLenModel.SLAB_LEN_MIN &&
                        (tpg.SLAB_WID < slabLenModel.BAN_SLAB_LEN_MIN_1 || tpg.SLAB_WID > slabLenModel.BAN_SLAB_LEN_MAX_1)
                        && decNum > 1600 && iSlab.XY_FLG == "0")
                    {
                        tpg.RATE = 1;
                    }
                    // Because these checks run after the RATE 1 tests, a short tail overrides them
                    // with RATE 2. For example, SLAB_LEN 8000 on REM_LEN 8350 gives decNum 350,
                    // under 400, so RATE is 2.
                    if (tpg.SLAB_LEN > 10000)//軧板76s要求
                    {
                        // The -3 lower bound lets a group slightly longer than the remaining
                        // length still count as an exact cut.
                        if (decNum < 700 && decNum > -3)
                        {
                            tpg.RATE = 2;
                        }
                    }
                    else if (tpg.SLAB_LEN > 5900)//軧板76s要求
                    {
                        if (decNum < 400 && decNum > -3)
                        {
                            tpg.RATE = 2;
                        }
                    }
                    else
                    {
                        if (decNum < 300 && decNum > -3)
                        {
                            tpg.RATE = 2;
                        }
                    }
                }
                // Set after all the length rules, this zeroes RATE for slabs 155 or thinner when
                // the group is shorter than 12000 and its thickness lies strictly between 9 and
                // 12.
                if (iSlab.THK <= 155 && tpg.SLAB_LEN < 12000 && tpg.THK < 12 && tpg.THK > 9)//異議單20160505_157
                {
                    tpg.RATE = 0;
                }
                // Groups 8 or thinner and shorter than 5900 that are due within seven days also
                // lose their rate.
                if (tpg.THK <= 8 && tpg.SLAB_LEN < 5900
                    && Convert.ToDecimal(tpg.CUST_DEL_TO_DATE) < Convert.ToDecimal(DateTime.Now.AddDays(7).ToString("yyyyMMdd")))
                {
                    tpg.RATE = 0;
                }
                // When the group leaves under 1600 of the slab, the yield is measured against the
                // whole remaining length. For example, REM_LEN 9000 with SLAB_LEN 8000 leaves
                // 1000, so 9000 is used.
                if (Math.Round(tpg.SLAB_LEN) != Math.Round(iSlab.REM_LEN) && iSlab.REM_LEN - tpg.SLAB_LEN < 1600)
                {
                    tpg.CCL = tpg.decTpfWgt / (iSlab.REM_LEN / 1000 * iSlab.WID / 1000 * iSlab.THK / 1000 * ConverDataToDecimal(7.85));
                }
                else
                {
                    
                    // Otherwise, including a group that consumes the remaining length after
                    // rounding, the group's own length is the denominator.
                    tpg.CCL = tpg.decTpfWgt / (tpg.SLAB_LEN / 1000 * iSlab.WID / 1000 * iSlab.THK / 1000 * ConverDataToDecimal(7.85));
                }
            }
        }
    }
}
