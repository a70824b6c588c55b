/*
 * Static checks that test an order item against a slab, or a plate group against a slab, using
 * fixed grade, spec, flag and thickness rules and lookup lists held by the partial class
 * (gltQpStdHead, gltQpQltyTech, gltChmc, gltAngleWidLimit, gltEpSlabDesign, gltEpPlateWidStd).
 * ChkVacuum and ChkHeadTail return true as soon as any rule matches and false when none does.
 * ChkAngle, ChkBroadSingle and ChkBroad return false at the first width or length limit broken and
 * true otherwise. The methods share no state except those lists, and none calls another.
 */
#region Using Directives

using System;
using System.Linq;
using log4net;
using SOA.Persistent;

#endregion

namespace SlabHandle {
    public partial class SlabWidThkControler {
        #region Public 方法

        #region Public Methods

        /// <summary>
        /// Returns true when the slab needs the treatment, testing rules in order and stopping at
        /// the first match, so an earlier rule hides every later one.
        /// </summary>
        public static bool ChkVacuum(BP_ORDER_ITEM BOI, TB_SLAB TS) {
            // With no standard header for the spec and year, or a null English name, the pipeline
            // test below returns true.
            string tmp = gltQpStdHead.Where(p => p.STDSPEC == BOI.STDSPEC && p.STDSPEC_YY == BOI.STDSPEC_YY).Select(p => p.STDSPEC_NAME_ENG).FirstOrDefault();
            int VacValue = TS.VAC_FLG.ToInt();
            int density = 0;
            string processCD = string.Empty;
            // Nickel grades on over flags 22 or 33 need it from 12 in order thickness up, before
            // any list lookup is made.
            if ((TS.OVER_FL == "22" || TS.OVER_FL == "33") && (TS.STEEL_GRD_DETAIL == "5Ni" || TS.STEEL_GRD_DETAIL == "7Ni" || TS.STEEL_GRD_DETAIL == "06Ni9DR" || TS.STEEL_GRD_DETAIL == "X12Ni5(5Ni)" || TS.STEEL_GRD_DETAIL == "X7Ni9") && BOI.ORD_THK >= 12) {
                return true;
            }
            // The double negation reads as: the spec contains either of the first two JALVORIA
            // codes, or the third one.
            if ((TS.OVER_FL == "2" || TS.OVER_FL == "3" || TS.OVER_FL == "5" || TS.OVER_FL == "6" || TS.OVER_FL == "22" || TS.OVER_FL == "33") && (!(!BOI.STDSPEC.Contains("G2-0345B-JALVORIA-YC") && !BOI.STDSPEC.Contains("G2-GB/T-Q345B-JALVORIA")) || BOI.STDSPEC.Contains("G1-21934-Q355B-JALVORIA"))) {
                return true;
            }
            if ((TS.OVER_FL == "22" || TS.OVER_FL == "33") && BOI.STDSPEC.Contains("-JALVORIA")) {
                return true;
            }

            // Expects gltQpQltyTech to hold a row for this order and item. With none, reading
            // MLT_PROC_CD throws.
            processCD = gltQpQltyTech.Where(p => p.ORD_NO == BOI.ORD_NO && p.ORD_ITEM == BOI.ORD_ITEM).FirstOrDefault().MLT_PROC_CD;
            // For kind A orders on a slab whose VAC_FLG converts to 0, any UST_FL other than "X"
            // (null included) from 16 thick up is enough.
            if (BOI.UST_FL != "X" && density == 0 && BOI.ORD_KND == "A" && VacValue == 0 && BOI.ORD_THK >= 16) {
                return true;
            }
            if (processCD.Contains("BH") && VacValue == 0 && density == 0) {
                return true;
            }
            // The remaining rules apply only to kind A orders on over flags 2, 3, 5 or 6 outside
            // the three listed order numbers. Every other case ends in false.
            if ((TS.OVER_FL == "2" || TS.OVER_FL == "3" || TS.OVER_FL == "5" || TS.OVER_FL == "6") && density == 0 && BOI.ORD_KND == "A" && !BOI.ORD_NO.Contains("OMA18020002") && !BOI.ORD_NO.Contains("OM820060010") && !BOI.ORD_NO.Contains("OM820060012")) {
                // Both ends are inclusive: order thickness 12 and 50 match, 50.5 does not.
                if (BOI.ORD_THK >= 12 && BOI.ORD_THK <= 50 && BOI.UST_FL != "X" && BOI.UST_FL != "GK31" && BOI.UST_FL != "GK41") {
                    return true;
                }
                // Matches when the English spec name contains PIPELINE STEEL in any case, or when
                // the end-use code contains G01, G02 or G04.
                if (!(tmp != null && !tmp.ToUpper().Contains("PIPELINE STEEL") && !BOI.ENDUSE_CD.Contains("G01") && !BOI.ENDUSE_CD.Contains("G02")) || BOI.ENDUSE_CD.Contains("G04")) {
                    return true;
                }
                if (BOI.STDSPEC.Contains("TL") && !BOI.STDSPEC.Contains("YTLNG-X7Ni9")) {
                    return true;
                }
                // Detail class level G1 or G2 counts only when neither the order grade nor the
                // slab grade is one of the listed high-strength or wear grades.
                if ((ConvertToString(BOI.STD_DET_CLASS_LVL).ToUpper().Contains("G1") || ConvertToString(BOI.STD_DET_CLASS_LVL).ToUpper().Contains("G2"))
                    && !BOI.STLGRD.Contains("Q550-QT-1") && !BOI.STLGRD.Contains("Q550-QT-2") && !BOI.STLGRD.Contains("Q960-1") && !BOI.STLGRD.Contains("Q960-2") && !BOI.STLGRD.Contains("Q960-3") && !BOI.STLGRD.Contains("Q890-1") && !BOI.STLGRD.Contains("Q890-2")
                    && !TS.STLGRD.Contains("Q960-1") && !TS.STLGRD.Contains("Q960-2") && !TS.STLGRD.Contains("Q960-3") && !TS.STLGRD.Contains("Q890-1") && !TS.STLGRD.Contains("Q890-3") && !TS.STLGRD.Contains("Q1100-2") && !TS.STLGRD.Contains("QQ1100-1") && !TS.STLGRD.Contains("NM400-2") && !TS.STLGRD.Contains("NM400-1") && !TS.STLGRD.Contains("NM400-3") && !TS.STLGRD.Contains("NM400-4") && !TS.STLGRD.Contains("NM450-1") && !TS.STLGRD.Contains("NM450-2") && !TS.STLGRD.Contains("NM450-3") && !TS.STLGRD.Contains("NM450-4") && !TS.STLGRD.Contains("NM500-1") && !TS.STLGRD.Contains("NM500-2") && !TS.STLGRD.Contains("NM500-3") && !TS.STLGRD.Contains("NM500-4")) {
                    return true;
                }
                // Orders numbered from OM7 over 50 thick match unless the slab detail grade
                // contains 5Ni or X7Ni9.
                if (BOI.ORD_NO.StartsWith("OM7") && BOI.ORD_THK > 50 && !TS.STEEL_GRD_DETAIL.Contains("5Ni") && !TS.STEEL_GRD_DETAIL.Contains("X7Ni9")) {
                    return true;
                }
                if ((TS.OVER_FL == "2" || TS.OVER_FL == "3" || TS.OVER_FL == "5" || TS.OVER_FL == "6")
                    && ConvertToString(BOI.STD_DET_CLASS_CD).ToUpper().Contains("Y") && !BOI.STLGRD.Contains("Q550-QT-1") && !BOI.STLGRD.Contains("Q550-QT-2") && !BOI.STLGRD.Contains("Q960-1") && !BOI.STLGRD.Contains("Q960-2") && !BOI.STLGRD.Contains("Q960-3") && !BOI.STLGRD.Contains("Q890-1") && !BOI.STLGRD.Contains("Q890-2") && !BOI.ORD_NO.Contains("OM820060010") && !BOI.ORD_NO.Contains("OM820060012")
                    && !TS.STLGRD.Contains("Q960-1") && !TS.STLGRD.Contains("Q960-2") && !TS.STLGRD.Contains("Q960-3") && !TS.STLGRD.Contains("Q890-1") && !TS.STLGRD.Contains("Q890-3") && !TS.STLGRD.Contains("Q1100-2") && !TS.STLGRD.Contains("QQ1100-1") && !TS.STLGRD.Contains("NM400-2") && !TS.STLGRD.Contains("NM400-1") && !TS.STLGRD.Contains("NM400-3") && !TS.STLGRD.Contains("NM400-4") && !TS.STLGRD.Contains("NM450-1") && !TS.STLGRD.Contains("NM450-2") && !TS.STLGRD.Contains("NM450-3") && !TS.STLGRD.Contains("NM450-4") && !TS.STLGRD.Contains("NM500-1") && !TS.STLGRD.Contains("NM500-2") && !TS.STLGRD.Contains("NM500-3") && !TS.STLGRD.Contains("NM500-4")) {
                    return true;
                }
                if ((TS.OVER_FL == "3" || TS.OVER_FL == "6") && BOI.UST_FL != null && BOI.UST_FL.Contains("NN11") && (BOI.ORD_NO.Contains("OM820060010") || BOI.ORD_NO.Contains("OM820060012"))) {
                    return true;
                }
                return false;
            }
            return false;

        }

        /// <summary>
        /// Returns true when head and tail handling applies, stopping at the first rule that
        /// matches.
        /// </summary>
        public static bool ChkHeadTail(BP_ORDER_ITEM BOI, TB_SLAB TS) {
            // The thickness and nickel-grade rules below apply only on over flags 2, 3, 5 or 6 and
            // only when the spec lacks THB and the spec grade lacks XHPL.
            if ((TS.OVER_FL == "2" || TS.OVER_FL == "3" || TS.OVER_FL == "5" || TS.OVER_FL == "6") && !BOI.STDSPEC.Contains("THB") && !BOI.STDSPEC_STLGRD.Contains("XHPL")) {
                // S45C and S50C grades have a 200 thickness limit. Every other grade uses 80.
                if (BOI.STDSPEC_STLGRD.Contains("S45C") || BOI.STDSPEC_STLGRD.Contains("S50C")) {
                    if (BOI.ORD_THK >= 200) {
                        return true;
                    }
                } else {
                    if (BOI.ORD_THK >= 80) {
                        return true;
                    }
                }
                if ((TS.STEEL_GRD_DETAIL == "5Ni" || TS.STEEL_GRD_DETAIL == "7Ni" || TS.STEEL_GRD_DETAIL == "06Ni9DR" || TS.STEEL_GRD_DETAIL == "X12Ni5(5Ni)" || TS.STEEL_GRD_DETAIL == "X7Ni9") && BOI.ORD_THK >= 12) {
                    return true;
                }
                // A null UST_FL is excluded here, and the NN11 check at the end of the method
                // also treats a null flag as not matching.
                if (BOI.UST_FL != "X" && BOI.UST_FL != null && BOI.ORD_THK > 50) {
                    return true;
                }
            }

            // From here on, every rule applies whatever the over flag is.
            if (BOI.UST_FL == "AA00") {
                return true;
            }
            string tmp = gltQpStdHead.Where(p => p.STDSPEC == BOI.STDSPEC && p.STDSPEC_YY == BOI.STDSPEC_YY).Select(p => p.STDSPEC_NAME_ENG).FirstOrDefault();
            // True when the spec name is missing or contains PIPELINE STEEL, or when the order
            // grade contains G01, G02, G03 or G04. This list tests STLGRD, not ENDUSE_CD as
            // ChkVacuum does.
            if (!(tmp != null && !tmp.ToUpper().Contains("PIPELINE STEEL") && !BOI.STLGRD.Contains("G01") && !BOI.STLGRD.Contains("G02") && !BOI.STLGRD.Contains("G03")) || BOI.STLGRD.Contains("G04")) {
                return true;
            }

            // The null test comes first so that Contains is never called on a null stroke text.
            if (BOI.COLOR_STROKE != null && (BOI.COLOR_STROKE.Contains("复合板"))) {
                return true;
            }
            if (ConvertToString(BOI.STD_DET_CLASS_CD).ToUpper().Contains("Y")
                && (!BOI.STLGRD.Contains("Q550-QT-1") && !BOI.STLGRD.Contains("Q550-QT-2") && !BOI.STLGRD.Contains("Q960-1") && !BOI.STLGRD.Contains("Q960-2") && !BOI.STLGRD.Contains("Q960-3") && !BOI.STLGRD.Contains("Q890-1") && !BOI.STLGRD.Contains("Q890-2"))) {
                return true;
            }

            if ((ConvertToString(BOI.STD_DET_CLASS_LVL).ToUpper().Contains("G1") || ConvertToString(BOI.STD_DET_CLASS_LVL).ToUpper().Contains("G2"))
                && (!BOI.STLGRD.Contains("Q550-QT-1") && !BOI.STLGRD.Contains("Q550-QT-2") && !BOI.STLGRD.Contains("Q960-1") && !BOI.STLGRD.Contains("Q960-2") && !BOI.STLGRD.Contains("Q960-3") && !BOI.STLGRD.Contains("Q890-1") && !BOI.STLGRD.Contains("Q890-2"))) {
                return true;
            }
            if (ConvertToString(BOI.JIT_FLAG).Contains("Y")) {
                return true;
            }
            // The order-number prefixes OB5 and OM8 always match.
            if (BOI.ORD_NO.StartsWith("OB5") || BOI.ORD_NO.StartsWith("OM8")) {
                return true;
            }
            // Matches when any chemistry row with the same grade has a detail code containing one
            // of the three listed codes.
            if (gltChmc.Where(p => p.STLGRD == BOI.STLGRD && (p.STEEL_GRD_DETAIL.Contains("1E1006") || p.STEEL_GRD_DETAIL.Contains("1E0170") || p.STEEL_GRD_DETAIL.Contains("1E1839"))).Count() > 0) {
                return true;
            }

            if (BOI.STDSPEC.Contains("TL") && !BOI.STDSPEC.Contains("YTLNG-X7Ni9")) {
                return true;
            }
            if ((TS.OVER_FL == "3" || TS.OVER_FL == "6") && BOI.UST_FL != null && BOI.UST_FL.Contains("NN11")) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns false when the plate group is too wide for the slab and the derived length
        /// figure is over 4.85, and true otherwise.
        /// </summary>
        public static bool ChkAngle(SlabHandle.Enity.TB_PLATE_GRP tpg, TB_SLAB tSlab, decimal maxlen) {

            // With all sizes in one unit, this is the plate volume over the slab cross-section,
            // divided by 1000. Example: plate 20 by 3000 by 30000 on slab 1500 by 300 gives 1800 /
            // 0.45 / 1000 = 4.
            decimal calWeight = tpg.THK / 1000 * (tpg.CAL_WID / 1000) * maxlen / (tSlab.WID / 1000 * tSlab.THK / 1000) / 1000;
            // A limit row must match the slab's original width and thickness exactly, and its
            // length range includes the minimum but not the maximum.
            if (gltAngleWidLimit.Where(p => p.SLAB_WIDTH == tSlab.ORG_WID && p.SLAB_THICK == tSlab.THK && p.SLAB_LENGTH_MIN <= tSlab.ORG_LEN && p.SLAB_LENGTH_MAX > tSlab.ORG_LEN).Count() > 0) {
                if (tpg.CAL_WID > gltAngleWidLimit.Where(p => p.SLAB_WIDTH == tSlab.ORG_WID && p.SLAB_THICK == tSlab.THK && p.SLAB_LENGTH_MIN <= tSlab.ORG_LEN && p.SLAB_LENGTH_MAX > tSlab.ORG_LEN).FirstOrDefault().CAL_WIDTH_MAX && calWeight > Convert.ToDecimal(4.85)) {
                    return false;
                }
            } else {
                // With no limit row, the ratio uses the current slab width. CAL_WID 1545 on WID
                // 1500 gives exactly 1.03, which counts as too wide.
                if (tpg.CAL_WID / tSlab.WID >= Convert.ToDecimal(1.03) && calWeight > Convert.ToDecimal(4.85)) {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns false when a single slab would be spread too wide for its derived length figure.
        /// Any exception, such as dividing by a zero slab width or thickness, also gives false.
        /// </summary>
        public static bool ChkBroadSingle(SlabHandle.Enity.TB_PLATE_GRP tpg, TB_SLAB TS, decimal maxlen) {
            try {
                decimal wider = tpg.CAL_WID / TS.WID;
                decimal calWeight = tpg.THK / 1000 * (tpg.CAL_WID / 1000) * maxlen / (TS.WID / 1000 * TS.THK / 1000) / 1000;
                // Slabs wider than 2800 are rejected from a length figure of 2.8 up, whatever the
                // ratio.
                if (TS.WID > 2800 && calWeight >= Convert.ToDecimal(2.8)) {
                    return false;
                }
                // Only inside the inclusive band 4.6 to 4.85 is the width ratio limited. Example:
                // ratio 1.5 at figure 4.7 fails on a 300-thick slab but passes on a 370-thick one.
                if (calWeight >= Convert.ToDecimal(4.6) && calWeight <= Convert.ToDecimal(4.85)) {
                    if (TS.THK < 370 && wider > Convert.ToDecimal(1.4)) {
                        return false;
                    }
                    if (TS.THK >= 370 && wider > Convert.ToDecimal(1.6)) {
                        return false;
                    }
                }
                return true;
            } catch (Exception) {
                return false;
            }
        }

        /// <summary>
        /// Derives the rolled width for one order width (tmp 1) or two side-by-side widths (tmp 2)
        /// and returns false when it breaks a design range, gap or ratio limit.
        /// </summary>
        public static bool ChkBroad(BP_ORDER_ITEM BOI, TB_SLAB TS, decimal tmp) {
            // Expects a C2 SLABDESIGN001 row in gltEpSlabDesign. Its MINI and MAXI bound the
            // target width.
            decimal MIN = gltEpSlabDesign.Where(p => p.PLT == "C2" && p.APLY_ITEM == "SLABDESIGN001").FirstOrDefault().MINI;
            decimal MAX = gltEpSlabDesign.Where(p => p.PLT == "C2" && p.APLY_ITEM == "SLABDESIGN001").FirstOrDefault().MAXI;
            decimal mar = 85;
            decimal WID = 0;

            if (tmp == 2) {//两块坯合板
                // The margin row is found from the doubled width ORD_WID*2+5, ordered by STLGRD
                // descending. A missing row or a zero margin falls back to 85.
                mar = gltEpPlateWidStd.Where(p => p.PLT == "C2" && p.PROD_CD == BOI.PROD_CD && p.TRIM_FL == BOI.TRIM_FL && (p.THK_MIN <= BOI.ORD_THK && p.THK_MAX > BOI.ORD_THK) && (p.WID_MIN <= (BOI.ORD_WID * 2 + 5) && p.WID_MAX > (BOI.ORD_WID * 2 + 5)) && (p.STLGRD == "*" || p.STLGRD == BOI.STLGRD) && (p.PLTHK_MIN <= TS.THK && p.PLTHK_MAX > TS.THK)).Count() > 0 ? gltEpPlateWidStd.Where(p => p.PLT == "C2" && p.PROD_CD == BOI.PROD_CD && p.TRIM_FL == BOI.TRIM_FL && (p.THK_MIN <= BOI.ORD_THK && p.THK_MAX > BOI.ORD_THK) && (p.WID_MIN <= (BOI.ORD_WID * 2 + 5) && p.WID_MAX > (BOI.ORD_WID * 2 + 5)) && (p.STLGRD == "*" || p.STLGRD == BOI.STLGRD) && (p.PLTHK_MIN <= TS.THK && p.PLTHK_MAX > TS.THK)).OrderByDescending(p => p.STLGRD).FirstOrDefault().WID_MARGIN_2 : 85;
                // Example: order width 1500 and margin 85 give 2*1505-5+85 = 3090.
                WID = (2 * (BOI.ORD_WID + 5) - 5) + (mar == 0 ? 85 : mar);
            } else if (tmp == 1) {
                mar = gltEpPlateWidStd.Where(p => p.PLT == "C2" && p.PROD_CD == BOI.PROD_CD && p.TRIM_FL == BOI.TRIM_FL && (p.THK_MIN <= BOI.ORD_THK && p.THK_MAX > BOI.ORD_THK) && (p.WID_MIN <= BOI.ORD_WID && p.WID_MAX > BOI.ORD_WID) && (p.STLGRD == "*" || p.STLGRD == BOI.STLGRD) && (p.PLTHK_MIN <= TS.THK && p.PLTHK_MAX > TS.THK)).Count() > 0 ? gltEpPlateWidStd.Where(p => p.PLT == "C2" && p.PROD_CD == BOI.PROD_CD && p.TRIM_FL == BOI.TRIM_FL && (p.THK_MIN <= BOI.ORD_THK && p.THK_MAX > BOI.ORD_THK) && (p.WID_MIN <= BOI.ORD_WID && p.WID_MAX > BOI.ORD_WID) && (p.STLGRD == "*" || p.STLGRD == BOI.STLGRD) && (p.PLTHK_MIN <= TS.THK && p.PLTHK_MAX > TS.THK)).OrderByDescending(p => p.STLGRD).FirstOrDefault().WID_MARGIN : 85;
                WID = (BOI.ORD_WID + (mar == 0 ? 85 : mar));
            }


            // When tmp is neither 1 nor 2, WID stays 0 and is tested against MIN like any other
            // value.
            if (WID < MIN || WID > MAX) {
                return false;
            }
            decimal calWider = WID / TS.WID;
            // The target must exceed the slab width by more than 30. A gap of exactly 30 fails.
            if (WID - TS.WID <= 30) {
                return false;
            }
            // TS.THK*TS.WID/WID is the thickness once the slab is spread to WID. Example: 370 by
            // 2000 spread to 3090 gives about 239.5, which fails for a 20-thick order.
            if ((TS.THK == 370 || TS.THK == 460) && TS.THK * TS.WID / WID - BOI.ORD_THK > 15) {
                return false;
            }
            // The ratio limit is 1.8 from 360 thick up and 2.0 below. The added 0.0001 lets a
            // ratio of exactly 1.8 or 2.0 pass.
            if (TS.THK >= 360) {
                if (calWider > Convert.ToDecimal(1.8001)) {
                    return false;
                }
            } else {
                if (calWider > Convert.ToDecimal(2.0001)) {
                    return false;
                }
            }

            return true;
        }
        #endregion Public Methods

        #endregion
    }
}
