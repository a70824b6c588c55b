/*
 * Static checks decide whether a slab (TB_SLAB) can be rolled into an order item or plate group,
 * and the last method computes a target minimum thickness. Each check reads shared static lookup
 * lists (width standards, thickness limits, production ratios, grade details, quality replacement
 * rules, plate length rules), always filtered to plant "C2". They return false at the first rule
 * that fails and true otherwise. The lookup lists must be filled before any of these methods is
 * called.
 */
using SlabHandle.Enity;
using log4net;
using System;
using System.Linq;

namespace SlabHandle
{
    public  partial class SlabWidThkControler
    {
        /// <summary>
        /// TMP is the number of order widths taken across the plate: 1 or 2 select a width standard
        /// row, and any other value keeps the default margin of 85. The method returns false when
        /// the slab-to-plate area ratio is too low or a thickness or roll rule forbids the pairing.
        /// </summary>
        public static bool ChkCompress(BP_ORDER_ITEM BOI, TB_SLAB TS, decimal TMP)
        {
            decimal decWidMargin = 85;
            if (TMP == 1)
            {
                // When several width standard rows match, sorting by STLGRD in descending order
                // decides which row's WID_MARGIN is used.
                if (gltEpPlateWidStd.Where(p => p.PLT == "C2" && p.PROD_CD == BOI.PROD_CD && p.TRIM_FL == BOI.TRIM_FL && p.THK_MIN <= BOI.ORD_THK && p.THK_MAX > BOI.ORD_THK && p.WID_MIN <= BOI.ORD_WID && p.WID_MAX > BOI.ORD_WID && (p.STLGRD =="*" || p.STLGRD ==BOI.STLGRD) && p.PLTHK_MIN <= TS.THK && p.PLTHK_MAX > TS.THK).Count() > 0)
                    decWidMargin = gltEpPlateWidStd.Where(p => p.PLT == "C2" && p.PROD_CD == BOI.PROD_CD && p.TRIM_FL == BOI.TRIM_FL && p.THK_MIN <= BOI.ORD_THK && p.THK_MAX > BOI.ORD_THK && p.WID_MIN <= BOI.ORD_WID && p.WID_MAX > BOI.ORD_WID && (p.STLGRD == "*" || p.STLGRD == BOI.STLGRD) && p.PLTHK_MIN <= TS.THK && p.PLTHK_MAX > TS.THK).OrderByDescending(p => p.STLGRD).FirstOrDefault().WID_MARGIN;
                else
                    decWidMargin = 85;
            }

            if (TMP == 2)
            {
                // For two widths the lookup width is ORD_WID * 2 + 5, e.g. 2000 gives 4005, and
                // the margin comes from WID_MARGIN_2.
                if (gltEpPlateWidStd.Where(p => p.PLT == "C2" && p.PROD_CD == BOI.PROD_CD && p.TRIM_FL == BOI.TRIM_FL && p.THK_MIN <= BOI.ORD_THK && p.THK_MAX > BOI.ORD_THK && p.WID_MIN <= (BOI.ORD_WID * 2 + 5) && p.WID_MAX > (BOI.ORD_WID * 2 + 5) && (p.STLGRD == "*" || p.STLGRD== BOI.STLGRD) && p.PLTHK_MIN <= TS.THK && p.PLTHK_MAX > TS.THK).Count() > 0)
                    decWidMargin = gltEpPlateWidStd.Where(p => p.PLT == "C2" && p.PROD_CD == BOI.PROD_CD && p.TRIM_FL == BOI.TRIM_FL && p.THK_MIN <= BOI.ORD_THK && p.THK_MAX > BOI.ORD_THK && p.WID_MIN <= BOI.ORD_WID*2+5 && p.WID_MAX > (BOI.ORD_WID * 2 + 5) && (p.STLGRD == "*" || p.STLGRD == BOI.STLGRD) && p.PLTHK_MIN <= TS.THK && p.PLTHK_MAX > TS.THK).OrderByDescending(p => p.STLGRD).FirstOrDefault().WID_MARGIN_2;
                else
                    decWidMargin = 85;
            }
            // A thickness limit row matches when its SLAB_THICK is within 15 of the slab
            // thickness, e.g. slab 250 matches SLAB_THICK 235 to 265.
            if (glSubsThickLimit.Where(p => p.PLT == "C2" && p.SLAB_THICK + 15 >= TS.THK && p.SLAB_THICK - 15 <= TS.THK && (p.STLGRD == BOI.STLGRD || p.STLGRD == null || p.STLGRD == "*")).Count() > 0)
            {
                decimal decThkMin = glSubsThickLimit.Where(p => p.PLT == "C2" && p.SLAB_THICK + 15 >= TS.THK && p.SLAB_THICK - 15 <= TS.THK && (p.STLGRD == BOI.STLGRD || p.STLGRD == null || p.STLGRD == "*")).OrderByDescending(p => p.STLGRD).FirstOrDefault().THK_MIN;
                decimal decThkMax = glSubsThickLimit.Where(p => p.PLT == "C2" && p.SLAB_THICK + 15 >= TS.THK && p.SLAB_THICK - 15 <= TS.THK && (p.STLGRD == BOI.STLGRD || p.STLGRD == null || p.STLGRD == "*")).OrderByDescending(p => p.STLGRD).FirstOrDefault().THK_MAX;
                // Orders whose STDSPEC contains "THB" or "XHPL", or whose XY_FLG is "1", skip the
                // order thickness range check.
                if (!BOI.STDSPEC.Contains("THB") && !BOI.STDSPEC.Contains("XHPL") && (BOI.XY_FLG != "1"))
                {
                    if (BOI.ORD_THK < decThkMin || BOI.ORD_THK > decThkMax)
                    {
                        return false;
                    }
                }
            }

            // Reduction ratio is slab cross-section over plate cross-section. Example: slab 250 x
            // 1800, order 20 x 2000, TMP 1, margin 85 gives 450000 / (20 * 2085) ≈ 10.79; with TMP
            // 2 it is 450000 / (20 * 4090) ≈ 5.50.
            decimal decRED = TS.THK * TS.WID / (BOI.ORD_THK * ((BOI.ORD_WID + 5) * TMP + decWidMargin - 5));

            if (TMP > 1)
            {
                string gstrIfRoll;
                // If no ratio row matches, IF_ROLL is empty and rolling several widths stays
                // allowed; a row whose IF_ROLL contains "N" rejects it.
                if (gltQpProdRatio.Where(p => p.PLT == "C2" && p.ORD_THK_MIN <= BOI.ORD_THK && p.ORD_THK_MAX >= BOI.ORD_THK && p.THK_MAX >= TS.THK && p.THK_MIN <= TS.THK && p.STDSPEC == BOI.STDSPEC).Count() > 0)
                    gstrIfRoll = gltQpProdRatio.Where(p => p.PLT == "C2" && p.ORD_THK_MIN <= BOI.ORD_THK && p.ORD_THK_MAX >= BOI.ORD_THK && p.THK_MAX >= TS.THK && p.THK_MIN <= TS.THK && p.STDSPEC == BOI.STDSPEC).FirstOrDefault().IF_ROLL;
                else
                    gstrIfRoll = "";
                if (gstrIfRoll.Contains("N"))
                {
                    return false;
                }
            }
            // 3 is the fallback minimum ratio used by the branches below when no ratio row
            // matches.
            decimal decProRatio =3;
            if (gltQpProdRatio.Where(p => p.PLT == "C2" && p.ORD_THK_MIN <= BOI.ORD_THK && p.ORD_THK_MAX >= BOI.ORD_THK && p.THK_MAX >= TS.THK && p.THK_MIN <= TS.THK && p.STDSPEC == BOI.STDSPEC).Count() > 0)
            {
                decProRatio   = gltQpProdRatio.Where(p => p.PLT == "C2" && p.ORD_THK_MIN <= BOI.ORD_THK && p.ORD_THK_MAX >= BOI.ORD_THK && p.THK_MAX >= TS.THK && p.THK_MIN <= TS.THK && p.STDSPEC == BOI.STDSPEC).FirstOrDefault().RATE;
                // The ratio must be strictly greater than RATE; equal values fail.
                if (decRED <= decProRatio)
                {
                    return false;
                }
            }
            else
            {
                // Without a ratio row and with matching grades, the default ratio is enforced only
                // when CR_CD_3 is "Y".
                if (BOI.STLGRD == TS.STLGRD)
                {
                    if (BOI.CR_CD_3 == "Y")
                    {
                        if (decRED <= decProRatio)
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    string strchmc = gltChmc.Where(p => p.STLGRD == BOI.STLGRD).FirstOrDefault().STEEL_GRD_DETAIL;
                    string strSlabStlgrd;
                    // The slab grade detail comes from BEF_STLGRD through gltChmc when that field
                    // is set, otherwise from the slab's own detail.
                    if (string.IsNullOrEmpty(TS.BEF_STLGRD))
                        strSlabStlgrd = TS.STEEL_GRD_DETAIL;
                    else
                        strSlabStlgrd = gltChmc.Where(p => p.STLGRD == TS.BEF_STLGRD).FirstOrDefault().STEEL_GRD_DETAIL;

                    string strHTM_METH = ConvertToString(BOI.HTM_METH1) + ConvertToString(BOI.HTM_METH2) + ConvertToString(BOI.HTM_METH3);

                    // DIFFER_CODE "1" is matched when any of the three heat treatment methods is
                    // non-blank, "0" when all are blank.
                    string strDiffCode = "0";

                    if (strHTM_METH.Trim() != string.Empty)
                    {
                        strDiffCode = "1";
                    }
                 
                    // With no replacement rule the default ratio is enforced; with a rule, it is
                    // enforced only when that rule's CR_CD is "Y".
                    if (glQpQltyTechReplace.Where(p => p.MILL_PLT == "C2" && p.ORESTLGRD == strSlabStlgrd && p.TGT_STLGRD == BOI.STDSPEC_STLGRD && p.ORD_THK_MIN <= BOI.ORD_THK && p.ORD_THK_MAX >= BOI.ORD_THK && (p.MES_STDSPEC == BOI.STDSPEC || p.MES_STDSPEC == "*") && p.SLAB_THK_MIN <= TS.THK && p.SLAB_THK_MAX >= TS.THK && p.COOLHOT_LOAD == "0" && p.DIFFER_CODE == strDiffCode).Count() == 0)
                    {
                        if (decRED <= decProRatio)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        string strCR_CD = glQpQltyTechReplace.Where(p => p.MILL_PLT == "C2" && p.ORESTLGRD == strSlabStlgrd && p.TGT_STLGRD == BOI.STDSPEC_STLGRD && p.ORD_THK_MIN <= BOI.ORD_THK && p.ORD_THK_MAX >= BOI.ORD_THK && (p.MES_STDSPEC == BOI.STDSPEC || p.MES_STDSPEC == "*") && p.SLAB_THK_MIN <= TS.THK && p.SLAB_THK_MAX >= TS.THK && p.COOLHOT_LOAD == "0" && p.DIFFER_CODE == strDiffCode).FirstOrDefault().CR_CD;
                        if (strCR_CD == "Y")
                        {
                            if (decRED <= decProRatio)
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Checks that the slab yields enough length for the group, using the first piece in
        /// CRU_PIEs_TMP to get the grade and order.
        /// </summary>
        public static bool ChkCenterLen(TB_PLATE_GRP tpg, TB_SLAB TS)
        {
            // Slab volume, later divided by the group's thickness, width and a rate to give a
            // length compared to 5000.
            decimal decWeight = tpg.SLAB_LEN * TS.WID * TS.THK;
            TB_PLATE_FIC TPF = tpg.CRU_PIEs_TMP.FirstOrDefault();
            BP_ORDER_ITEM BOI = TPF.Order;

            if (TPF.STLGRD == TS.STLGRD)
            {
                if (TPF.Order.CR_CD_3 == "Y")
                {
                    // The chained ifs apply the check only for a non-null rate that is nonzero and
                    // below 100. Example: volume 3000 * 2000 * 250 = 1.5e9, CAL_THK 20, CAL_WID
                    // 2000 gives 37500; rate 5 gives 7500, which passes.
                    if (TPF.Order.CR_MILL_RATET1 != null && ConverDataToDecimal(TPF.Order.CR_MILL_RATET1) != 0)
                    if (TPF.Order.CR_MILL_RATET1 != null && ConverDataToDecimal(TPF.Order.CR_MILL_RATET1) < 100)
                    if (decWeight / tpg.CAL_THK / ConverDataToDecimal(TPF.Order.CR_MILL_RATET1) / tpg.CAL_WID < 5000)
                    {
                        return false;
                    }

                    // For rates of 100 or more the result is scaled by 100, e.g. 37500 / 150 * 100
                    // = 25000, which passes.
                    if (TPF.Order.CR_MILL_RATET1 != null && ConverDataToDecimal(TPF.Order.CR_MILL_RATET1) != 0)
                    if (TPF.Order.CR_MILL_RATET1 != null && ConverDataToDecimal(TPF.Order.CR_MILL_RATET1) >= 100){  
                        if (decWeight / tpg.CAL_THK / ConverDataToDecimal(TPF.Order.CR_MILL_RATET1) / tpg.CAL_WID * 100 < 5000) {
                        return false;
                        }
                    }

                }
            }
            else
            {
                // When grades differ, a matching quality replacement rule is required; without one
                // the group is rejected.
                string strchmc = gltChmc.Where(p => p.STLGRD == BOI.STLGRD).FirstOrDefault().STEEL_GRD_DETAIL;

                string strSlabStlgrd;
                if (string.IsNullOrEmpty(TS.BEF_STLGRD))
                    strSlabStlgrd = TS.STEEL_GRD_DETAIL;
                else
                    strSlabStlgrd = gltChmc.Where(p => p.STLGRD == TS.BEF_STLGRD).FirstOrDefault().STEEL_GRD_DETAIL;

                string strHTM_METH = ConvertToString(BOI.HTM_METH1) + ConvertToString(BOI.HTM_METH2) + ConvertToString(BOI.HTM_METH3);

                string strDiffCode = "0";

                if (strHTM_METH.Trim() != string.Empty)
                {
                    strDiffCode = "1";
                }

                if (glQpQltyTechReplace.Where(p => p.MILL_PLT == "C2" && p.ORESTLGRD == strSlabStlgrd && p.TGT_STLGRD == BOI.STDSPEC_STLGRD && p.ORD_THK_MIN <= BOI.ORD_THK && p.ORD_THK_MAX >= BOI.ORD_THK && (p.MES_STDSPEC == BOI.STDSPEC || p.MES_STDSPEC == "*") && p.SLAB_THK_MIN <= TS.THK && p.SLAB_THK_MAX >= TS.THK && p.COOLHOT_LOAD == "0" && p.DIFFER_CODE == strDiffCode).Count() == 0)
                {
                    return false;
                }
                decimal decCR_DIFF_RATIO = glQpQltyTechReplace.Where(p => p.MILL_PLT == "C2" && p.ORESTLGRD == strSlabStlgrd && p.TGT_STLGRD == BOI.STDSPEC_STLGRD && p.ORD_THK_MIN <= BOI.ORD_THK && p.ORD_THK_MAX >= BOI.ORD_THK && (p.MES_STDSPEC == BOI.STDSPEC || p.MES_STDSPEC == "*") && p.SLAB_THK_MIN <= TS.THK && p.SLAB_THK_MAX >= TS.THK && p.COOLHOT_LOAD == "0" && p.DIFFER_CODE == strDiffCode).FirstOrDefault().CR_MILL_RATET1;

                // A zero CR_MILL_RATET1 on the rule skips the length check.
                if (decCR_DIFF_RATIO != decimal.Zero)
                {
                    if (decWeight / tpg.CAL_THK / ConverDataToDecimal(decCR_DIFF_RATIO) / tpg.CAL_WID * 100 < 5000)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Rejects direct rolling only when the ratio A reaches 4.7 and the plate is wider than the
        /// slab. Example: THK 20, CAL_WID 2500, maxlen 30000, slab 1800 x 250 gives 1500 / 0.45 /
        /// 1000 ≈ 3.33, which passes.
        /// </summary>
        public static bool ChkDirRoll(TB_PLATE_GRP tpg, TB_SLAB TS, decimal maxlen)
        {
            decimal A = (tpg.THK / 1000 * (tpg.CAL_WID / 1000) * maxlen) / (TS.WID / 1000 * TS.THK / 1000) / 1000;
            if (A >= Convert.ToDecimal(4.7) && tpg.CAL_WID > TS.WID)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Minimum target thickness is the order thickness plus its lower tolerance, adjusted below
        /// and capped at the order thickness plus its upper tolerance.
        /// </summary>
        public static decimal SetThkMin(BP_ORDER_ITEM BOI)
        {
            decimal decThkMin = BOI.ORD_THK + Convert.ToDecimal(BOI.THK_TOL_MIN);
            decimal decThkMax = BOI.ORD_THK + Convert.ToDecimal(BOI.THK_TOL_MAX);
            if (((ConvertToString(BOI.HTM_METH1).Contains("Q"))) || ((ConvertToString(BOI.HTM_METH2).Contains("Q"))) || ((ConvertToString(BOI.HTM_METH3).Contains("Q"))))
            {
                // Any heat treatment method containing "Q" raises the minimum by 0.6%, e.g. 19.7
                // becomes about 19.818.
                decThkMin = decThkMin * Convert.ToDecimal(1.006);
            }
            // MAXI from a matching PLATELEN_M009 row is added to the minimum; without a row
            // nothing is added.
            decimal decDEL_MINI = gltEpPlatelenM.Where(p => p.PLT == "C2" && p.APLY_ITEM == "PLATELEN_M009" && p.PROD_THK_MIN <= Convert.ToDecimal(BOI.ORD_THK) && p.PROD_THK_MAX > Convert.ToDecimal(BOI.ORD_THK)).Count() > 0 ? gltEpPlatelenM.Where(p => p.PLT == "C2" && p.APLY_ITEM == "PLATELEN_M009" && p.PROD_THK_MIN <= Convert.ToDecimal(BOI.ORD_THK) && p.PROD_THK_MAX > Convert.ToDecimal(BOI.ORD_THK)).FirstOrDefault().MAXI : 0M;
            // Example: 19.818 + 0.2 = 20.018 is returned because it does not exceed an upper limit
            // of 21; a larger sum would return 21.
            return decThkMin + decDEL_MINI <= decThkMax ? decThkMin + decDEL_MINI : decThkMax;
        }
    }
}
