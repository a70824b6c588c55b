/*
 * Works out how much slab length can go to plate thickness groups and fills it. getMaxLen caps a
 * requested length using the glEpSlabLenStd table, a weight-based limit and fixed caps for some
 * thin specification plates. recThkGrp keeps picking one group that fits the remaining length,
 * appending its pieces to the shared TPF_TMP, until less than 300 is left. addSplate can append
 * one extra piece sized from a leftover gap, then calls getCalInfo and ChkLenCCL again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MES.Interface;

using log4net;

using SlabHandle.Enity;

namespace SlabHandle
{
    /// <summary>
    /// 板坯計劃控制器
    /// </summary>
    public partial class SlabCoilControler
    {
        /// <summary>
        /// 計算極限長度
        /// </summary>
        /// <param name="tSlab"></param>
        /// <param name="tB_PLATE_GRP_THKGRP"></param>
        /// <param name="decSlabLen"></param>
        /// <returns></returns>
        private static decimal getMaxLen(TB_SLAB tSlab, TB_PLATE_GRP_THKGRP tB_PLATE_GRP_THKGRP, decimal decSlabLen)
        {
            // The lookup uses only the first piece of the first group; an empty THK_GRP or
            // CRU_PIEs makes prod null and the lookups below throw.
            var prod = tB_PLATE_GRP_THKGRP.THK_GRP.FirstOrDefault().CRU_PIEs.FirstOrDefault();

            // A row matches on plant C1, the product code, slab thickness equal to SLAB_THK_MAX,
            // width and ordered thickness in range, and the exact or wildcard grade.
            decimal count = glEpSlabLenStd.Where(p => p.PLT == "C1" && p.PROD_CD == prod.Order.PROD_CD && p.SLAB_THK_MAX == tSlab.THK
                                && p.SLAB_WID_MIN <= tSlab.WID && p.SLAB_WID_MAX >= tSlab.WID
                                && p.PROD_THK_MIN <= prod.Order.ORD_THK && p.PROD_THK_MAX >= prod.Order.ORD_THK
                                && (p.STLGRD == "*" || p.STLGRD == tSlab.STLGRD)).
                                OrderBy(p => p.STLGRD).Count();
            // Exact-grade rows sort before wildcard "*" rows, so when both match the grade-specific
            // row wins; with no matching row the cap falls back to 20000.
            decimal MaxSlabLen = count > 0 ? glEpSlabLenStd.Where(p => p.PLT == "C1" && p.PROD_CD == prod.Order.PROD_CD && p.SLAB_THK_MAX == tSlab.THK
                                && p.SLAB_WID_MIN <= tSlab.WID && p.SLAB_WID_MAX >= tSlab.WID
                                && p.PROD_THK_MIN <= prod.Order.ORD_THK && p.PROD_THK_MAX >= prod.Order.ORD_THK
                                && (p.STLGRD == "*" || p.STLGRD == tSlab.STLGRD)).
                                OrderBy(p => p.STLGRD == "*").FirstOrDefault().SLAB_LEN_MAX : 20000;

            // The result starts as the smaller of request and table cap, and every later step only
            // lowers it.
            decimal getExLen = decSlabLen > MaxSlabLen ? MaxSlabLen : decSlabLen;
            // The weight limit applies when the original width exceeds CAL_WID by more than 31 yet
            // is within 115 of the widest ordered piece, or when head and tail widths differ by
            // over 40 on a slab number ending below 30.
            if (tSlab.ORG_WID - 31 > tB_PLATE_GRP_THKGRP.CAL_WID && tSlab.ORG_WID - tB_PLATE_GRP_THKGRP.THK_GRP.Max(p => p.CRU_PIEs.Max(q => q.ORD_WID)) <= 115 ||
                tSlab.TAIL_SLAB_WID != tSlab.HEAD_SLAB_WID && SOA.Persistent.ExtentDataTable.ToInt(tSlab.SLAB_NO.Substring(tSlab.SLAB_NO.Length - 2)) < 30 &&
                Math.Abs(tSlab.HEAD_SLAB_WID - tSlab.TAIL_SLAB_WID) > 40)
            {
                //鼓肚極限長度
                decimal MaxDrum = 40 * (decimal.One - SlabCoilControler.ScaleLoss / 100) / (Convert.ToDecimal(7.85) * (tSlab.THK / 1000) * (tSlab.WID / 1000)) * 1000;
                // MaxDrum is the length in mm whose mass at 7.85 per unit volume equals 40 less
                // ScaleLoss percent; e.g. THK 200, WID 1500, ScaleLoss 1 gives 39.6 / 2.355 * 1000
                // ≈ 16815.
                getExLen = getExLen > MaxDrum ? MaxDrum : getExLen;
            }


            //長さ上線元長大於8800採用8800誤差計算全部使用8800
            if (decSlabLen > 8800 && tSlab.THK > 150)
            {
                getExLen = getExLen > 8800 ? 8800 : getExLen;
            }

            // Applies when any group's STDSPEC contains Q345C/D or Q355C/D and the group THK is at
            // most 10.
            if (tB_PLATE_GRP_THKGRP.THK_GRP.Where(p => p.STDSPEC.Contains("Q345C") || p.STDSPEC.Contains("Q345D") || p.STDSPEC.Contains("Q355C") || p.STDSPEC.Contains("Q355D")).Count() > 0 && tB_PLATE_GRP_THKGRP.THK <= 10 && getExLen > 8700)
            {
                getExLen = 8700;
                //長度元長小於14500改為元長/2
                if (decSlabLen < 14500)
                {
                    // E.g. a requested 12000 gives 6000; a half of anything under 14500 stays
                    // below 7250.
                    getExLen = decSlabLen / 2;
                }
            }

            // These caps run in order: Q345qD gets 6900 at THK 8 and 4300 at THK 10, and Q420qD/E
            // gets 4300 for THK 8 to 10.
            if (tB_PLATE_GRP_THKGRP.THK_GRP.Where(p => p.STDSPEC.Contains("Q345qD")).Count() > 0 && tB_PLATE_GRP_THKGRP.THK == 8 && getExLen > 6900)
            {
                getExLen = 6900;
            }

            if (tB_PLATE_GRP_THKGRP.THK_GRP.Where(p => p.STDSPEC.Contains("Q345qD")).Count() > 0 && tB_PLATE_GRP_THKGRP.THK == 10 && getExLen > 4300)
            {
                getExLen = 4300;
            }

            if ((tB_PLATE_GRP_THKGRP.THK_GRP.Where(p => p.STDSPEC.Contains("Q420qD") || p.STDSPEC.Contains("Q420qE")).Count() > 0) && tB_PLATE_GRP_THKGRP.THK >= 8 && tB_PLATE_GRP_THKGRP.THK <= 10 && getExLen > 4300)
            {
                getExLen = 4300;
            }

            return getExLen;
        }

        /// <summary>
        /// 添加尾料
        /// </summary>
        /// <param name="tpgt"></param>
        /// <param name="tSlab"></param>
        public static void addSplate(TB_PLATE_GRP_THKGRP tpgt, TB_SLAB tSlab)
        {
            decimal compareDate;
            // A yyyyMMdd number compares in calendar order, so this marks groups due within seven
            // days.
            compareDate = Convert.ToDecimal(DateTime.Now.AddDays(7).ToString("yyyyMMdd"));

            if (Convert.ToDecimal(tpgt.CUST_DEL_TO_DATE) < compareDate)
            {
                //追加圖面板
                if (tSlab.REM_LEN - tpgt.SLAB_LEN < 700 && tSlab.REM_LEN - tpgt.SLAB_LEN > 300)
                {
                    // For a leftover strictly between 300 and 700: keep back 50, remove scale
                    // loss, scale by slab THK over CAL_THK and round to hundreds (halves go to
                    // even); e.g. leftover 500, ScaleLoss 1, THK 200, CAL_THK 20 gives 450 * 0.99
                    // * 10 = 4455, stored as 4500.
                    decimal cal_len = (tSlab.REM_LEN - tpgt.SLAB_LEN - 50) * (decimal.One - ScaleLoss / 100) * tSlab.THK / tpgt.CAL_THK;
                    // The new piece copies the narrowest piece in TPF_TMP and only its ORD_LEN
                    // differs.
                    var subChange = tpgt.TPF_TMP.OrderBy(p => p.ORD_WID).FirstOrDefault();
                    TB_PLATE_FIC subO = CopyToModel<TB_PLATE_FIC, TB_PLATE_FIC>(subChange);
                    subO.ORD_LEN = Math.Round(cal_len / 100) * 100;
                    tpgt.TPF_TMP.Add(subO);
                    getCalInfo(tpgt, tSlab);
                    ChkLenCCL(tpgt, tSlab);
                }
                //追加圖面板薄板
                else if (3900 - tpgt.SLAB_LEN < 700 && 3900 - tpgt.SLAB_LEN > 300 && tpgt.THK > 8)
                {
                    // Only one branch runs; this one and the next ignore REM_LEN and size from the
                    // gap to 3900 (THK above 8) or 5900 (THK up to 8), measured to 3920 or 5920.
                    decimal cal_len = (3920 - tpgt.SLAB_LEN) * (decimal.One - ScaleLoss / 100) * tSlab.THK / tpgt.CAL_THK;
                    var subChange = tpgt.TPF_TMP.OrderBy(p => p.ORD_WID).FirstOrDefault();
                    TB_PLATE_FIC subO = CopyToModel<TB_PLATE_FIC, TB_PLATE_FIC>(subChange);
                    subO.ORD_LEN = Math.Round(cal_len / 100) * 100;
                    tpgt.TPF_TMP.Add(subO);
                    getCalInfo(tpgt, tSlab);
                    ChkLenCCL(tpgt, tSlab);
                } else if (5900 - tpgt.SLAB_LEN < 700 && 5900 - tpgt.SLAB_LEN > 300 && tpgt.THK <= 8)
                {
                    decimal cal_len = (5920 - tpgt.SLAB_LEN) * (decimal.One - ScaleLoss / 100) * tSlab.THK / tpgt.CAL_THK;
                    var subChange = tpgt.TPF_TMP.OrderBy(p => p.ORD_WID).FirstOrDefault();
                    TB_PLATE_FIC subO = CopyToModel<TB_PLATE_FIC, TB_PLATE_FIC>(subChange);
                    subO.ORD_LEN = Math.Round(cal_len / 100) * 100;
                    tpgt.TPF_TMP.Add(subO);
                    getCalInfo(tpgt, tSlab);
                    ChkLenCCL(tpgt, tSlab);
                }
            }
        }
        /// <summary>
        /// 再帰的厚板分組處理
        /// </summary>
        /// <param name="tpgt"></param>
        /// <param name="tSlab"></param>
        /// <param name="REM_LEN"></param>
        public static void recThkGrp(TB_PLATE_GRP_THKGRP tpgt, TB_SLAB tSlab, decimal REM_LEN)
        {
            foreach (var p in tpgt.THK_GRP)
            {
                // Each pass clears CRU_PIEs_TMP and calls SetGrpInfo with the current, smaller
                // REM_LEN.
                p.CRU_PIEs_TMP = new List<TB_PLATE_FIC>();
                SetGrpInfo(p, tSlab, REM_LEN, tpgt);
            }

            // Six tiers run in turn, each needing pieces in CRU_PIEs_ACT and SLAB_LEN below
            // REM_LEN: first groups due within seven days, preferring the slab's grade, then
            // VAC_FLG 1, then any, by earliest due date and largest MAX_WGT; then the same filters
            // without the date, by widest CAL_WID.
            TB_PLATE_GRP ttf = null;

            //再帰的ターゲットの板
            ttf = tpgt.THK_GRP.Where(p => p.CRU_PIEs_ACT.Count() > 0 && REM_LEN - p.SLAB_LEN > decimal.Zero && p.STLGRD == tSlab.STLGRD && Convert.ToDecimal(p.CUST_DEL_TO_DATE) < Convert.ToDecimal(DateTime.Now.AddDays(7).ToString("yyyyMMdd"))).OrderBy(p => p.CUST_DEL_TO_DATE).ThenByDescending(p => p.MAX_WGT).FirstOrDefault();
            if (ttf == null)
            {
                ttf = tpgt.THK_GRP.Where(p => p.CRU_PIEs_ACT.Count() > 0 && REM_LEN - p.SLAB_LEN > decimal.Zero && p.VAC_FLG == "1" && Convert.ToDecimal(p.CUST_DEL_TO_DATE) < Convert.ToDecimal(DateTime.Now.AddDays(7).ToString("yyyyMMdd"))).OrderBy(p => p.CUST_DEL_TO_DATE).ThenByDescending(p => p.MAX_WGT).FirstOrDefault();
            }

            if (ttf == null)
            {
                ttf = tpgt.THK_GRP.Where(p => p.CRU_PIEs_ACT.Count() > 0 && REM_LEN - p.SLAB_LEN > decimal.Zero && Convert.ToDecimal(p.CUST_DEL_TO_DATE) < Convert.ToDecimal(DateTime.Now.AddDays(7).ToString("yyyyMMdd"))).OrderBy(p => p.CUST_DEL_TO_DATE).ThenByDescending(p => p.MAX_WGT).FirstOrDefault();
            }

            if (ttf == null)
            {
                ttf = tpgt.THK_GRP.Where(p => p.CRU_PIEs_ACT.Count() > 0 && REM_LEN - p.SLAB_LEN > decimal.Zero && p.STLGRD == tSlab.STLGRD).OrderByDescending(p => p.CAL_WID).ThenBy(p => p.CUST_DEL_TO_DATE).FirstOrDefault();
            }

            if (ttf == null)
            {
                ttf = tpgt.THK_GRP.Where(p => p.CRU_PIEs_ACT.Count() > 0 && REM_LEN - p.SLAB_LEN > decimal.Zero && p.VAC_FLG == "1").OrderByDescending(p => p.CAL_WID).ThenBy(p => p.CUST_DEL_TO_DATE).FirstOrDefault();
            }

            if (ttf == null)
            {
                ttf = tpgt.THK_GRP.Where(p => p.CRU_PIEs_ACT.Count() > 0 && REM_LEN - p.SLAB_LEN > decimal.Zero).OrderByDescending(p => p.CAL_WID).ThenBy(p => p.CUST_DEL_TO_DATE).FirstOrDefault();
            }

            if (ttf == null)
            {
                return;
            }
            else
            {
                //残りの長さ
                REM_LEN = REM_LEN - ttf.SLAB_LEN;

                // An empty TB_PLATE_GRP is recorded per chosen group, while its pieces join the
                // shared TPF_TMP.
                TB_PLATE_GRP tG = new TB_PLATE_GRP();
                tpgt.GRP_TMP.Add(tG);

                foreach (var BasePlate in ttf.CRU_PIEs_ACT)
                {
                    tpgt.TPF_TMP.Add(BasePlate);
                }

                // E.g. 10000 minus a 6000 group leaves 4000 and recurses; a 3800 group then leaves
                // 200 and stops.
                if (REM_LEN < 300)
                {
                    return;
                }
                recThkGrp(tpgt, tSlab, REM_LEN);
            }
        }
    }
}
