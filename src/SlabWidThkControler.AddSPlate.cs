/*
 * Tries to add a filler plate, marked with plate code "0", to a plate group when the leftover
 * length can hold one, then recomputes the group's sizes from the enlarged piece list. Groups of
 * two specs take a separate path with a length window near 6000 and may give the filler two
 * sub-pieces. Every other group must first pass sampling, slab-length and order-demand checks.
 * Each branch that adds a piece repeats the same chain: re-sort the active list, take the largest
 * roll thickness, call GetPieceLen (which fills decBlank and decHeadTail through ref), derive
 * weight and slab length, then call ChkLenCCL.
 */
using Google.OrTools.Sat;
using Newtonsoft.Json;
using SlabHandle;
using SlabHandle.Enity;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime;
using System.Security.AccessControl;

namespace SlabHandle
{
    public partial class SlabWidThkControler
    {
        /// <summary>
        /// Len is passed by value, so every adjustment to it below stays local. OverFLG must equal
        /// 1 for the general branches to add anything. decBlank and decHeadTail change only when a
        /// piece is added, through GetPieceLen.
        /// </summary>
        private static void addSPlate(TB_SLAB tSlab, SlabHandle.Enity.TB_PLATE_GRP tpg, decimal OverFLG, ref decimal decBlank, ref decimal decHeadTail, decimal Len)
        {
            // Groups of these two specs skip the sampling and over-flag logic below; the method
            // returns after this block whether or not a piece was added.
            if (tpg.STDSPEC == "NM400-T" || tpg.STDSPEC == "NM500-T")
            {
                // A filler is added only when Len is above 5920 and still shorter than the
                // shortest active piece.
                if (Len > 5920 && Len < tpg.CRU_PIEs_ACT.Min(P => P.ORD_LEN))
                {
                    // Lengths between 5920 and 6000 are lifted to 6000, so the rounded filler
                    // length here is never below 6000.
                    if (Len < 6000)
                    {
                        Len = 6000;
                    }
                    TB_PLATE_FIC tsPlate = new TB_PLATE_FIC();
                    // The filler is built with CopyToModel from the narrowest template piece;
                    // FirstOrDefault over the width-ascending order takes the first of any tie.
                    tsPlate = CopyToModel<TB_PLATE_FIC, TB_PLATE_FIC>(tpg.CRU_PIEs_TMP.OrderBy(p => p.ORD_WID).FirstOrDefault());
                    tsPlate.PL_CD = "0";
                    // Fillers wider than 4000 get two "0" codes and two sub-pieces, each built
                    // from the same narrowest piece at the same rounded length.
                    if (tsPlate.ORD_WID > 4000)
                    {
                        tsPlate.PL_CDs = new List<string>();
                        tsPlate.PL_CDs.Add("0");
                        tsPlate.PL_CDs.Add("0");
                        tsPlate.tpflist = new List<TB_PLATE_FIC>();


                        TB_PLATE_FIC tsc = new TB_PLATE_FIC();
                        TB_PLATE_FIC tsc1 = new TB_PLATE_FIC();

                        tsc = CopyToModel<TB_PLATE_FIC, TB_PLATE_FIC>(tpg.CRU_PIEs_TMP.OrderBy(p => p.ORD_WID).FirstOrDefault());
                        tsc1 = CopyToModel<TB_PLATE_FIC, TB_PLATE_FIC>(tpg.CRU_PIEs_TMP.OrderBy(p => p.ORD_WID).FirstOrDefault());
                        // Math.Round on decimal rounds halves to even, so 6050 gives 60.5, then
                        // 60, then 6000, while 6150 gives 62 and 6200.
                        tsc.ORD_LEN = Math.Round(Len / 100) * 100;
                        tsc1.ORD_LEN = Math.Round(Len / 100) * 100;
                        tsPlate.tpflist.Add(tsc);
                        tsPlate.tpflist.Add(tsc1);
                    }
                    else
                    {
                        tsPlate.PL_CDs = null;
                    }
                    tsPlate.ORD_LEN = Math.Round(Len / 100) * 100;
                    tpg.CRU_PIEs_TMP.Add(tsPlate);
                    // The active list is rebuilt from the template list after the add, widest
                    // first and longest first within a width, and CAL_THK is then read from it.
                    tpg.CRU_PIEs_ACT = tpg.CRU_PIEs_TMP.OrderByDescending(p => p.ORD_WID).ThenByDescending(p => p.ORD_LEN).ToList();
                    tpg.CAL_THK = tpg.CRU_PIEs_ACT.Max(p => p.ROLL_THK);
                    // GetPieceLen returns the group length and writes the blank and head/tail
                    // values into the ref arguments; the one head/tail value is used for both
                    // ends.
                    tpg.MAX_LEN = GetPieceLen(tSlab, tpg, ref decBlank, ref decHeadTail);
                    tpg.HEAD_LEN = decHeadTail;
                    tpg.CAL_LEN = decBlank;
                    tpg.TAIL_LEN = decHeadTail;

                    // Each dimension is divided by 1000 before being multiplied by the 7.85
                    // factor.
                    tpg.MAX_WGT = ((tpg.CAL_THK) / 1000 * (tpg.CAL_WID) / 1000 * (tpg.MAX_LEN) / 1000 * Convert.ToDecimal(7.85));

                    tpg.SLAB_WID = tSlab.WID;
                    if (tpg.CAL_WID < tSlab.WID && tpg.CAL_WID + 20 >= tSlab.WID)
                    {
                        // As in the later branches, this one uses the volume-by-thickness form
                        // only when the group is narrower than the slab within the 20 mm width
                        // window.
                        tpg.SLAB_LEN = (tpg.MAX_LEN) * tpg.CAL_THK / tSlab.THK;
                    }
                    else
                    {
                        // Dividing the weight by the same factor and the slab's scaled
                        // cross-section reduces to MAX_LEN × CAL_THK × CAL_WID / (THK × WID); for
                        // example 10000 × 20 × 2000 / (200 × 2500) gives 800.
                        tpg.SLAB_LEN = (tpg.MAX_WGT) / (Convert.ToDecimal(7.85) * (tSlab.THK / 1000) * (tSlab.WID / 1000)) * 1000;
                    }
                    // The slab length is then grossed up for ScaleLoss percent; with ScaleLoss 2,
                    // 800 becomes 800 / 0.98, about 816.3.
                    tpg.SLAB_LEN = tpg.SLAB_LEN / (1 - ScaleLoss / 100);
                    // The group due date becomes the earliest customer delivery date among its
                    // active pieces.
                    tpg.CUST_DEL_TO_DATE = tpg.CRU_PIEs_ACT.Min(p => p.Order.CUST_DEL_TO_DATE);
                    ChkLenCCL(tpg, tSlab, 80, -10);
                }

                return;
            }

            // Only the first template piece's order item is looked up in gltQltyMatr; when its
            // sample lot unit is "C", the sample length is taken out of the room for the filler.
            if (gltQltyMatr.Where(p => p.ORD_NO == tpg.CRU_PIEs_TMP.FirstOrDefault().Order.ORD_NO
                && p.ORD_ITEM == tpg.CRU_PIEs_TMP.FirstOrDefault().Order.ORD_ITEM).FirstOrDefault().SMP_LOT_UNIT == "C")
            {
                Len -= tpg.SAMP_LEN;
            }
            // When more than 1600 of the remaining slab would be left beyond the group, Len is
            // recomputed: the shortfall to a target slab length is turned into plate length at
            // equal volume, scaled by the slab over the group cross-section.
            if (tSlab.REM_LEN - tpg.SLAB_LEN > 1600)
            {
                if (tpg.SLAB_LEN < 1600)
                {
                    // Example: group slab length 1200, slab 2000 wide and 200 thick, group 20
                    // thick and 2000 wide gives (1620 − 1200) × 2000 × 200 / 20 / 2000 = 4200.
                    Len = (1620 - tpg.SLAB_LEN) * tSlab.WID * tSlab.THK / tpg.CAL_THK / tpg.CAL_WID;
                }
                // For slabs narrower than 2500 this overwrites the previous result when both
                // apply; with the same numbers it gives 1320 × 200 / 20 = 13200.
                if (tpg.SLAB_LEN < 2500 && tSlab.WID < 2500)
                {
                    Len = (2520 - tpg.SLAB_LEN) * tSlab.WID * tSlab.THK / tpg.CAL_THK / tpg.CAL_WID;
                }
            }

            // The cutoff is today plus six days, written as a yyyyMMdd number so that it compares
            // in date order with the converted delivery date.
            DateTime dt = DateTime.Now;
            dt = dt.AddDays(6);
            decimal dtdt = Convert.ToDecimal(dt.ToString("yyyyMMdd"));
            // The upper bound on Len is the shortest template order length, capped at 8000.
            decimal minOrdLen = tpg.CRU_PIEs_TMP.Min(p => p.ORD_LEN) < 8000 ? tpg.CRU_PIEs_TMP.Min(p => p.ORD_LEN) : 8000;

            // The over-flag path needs a zero RATE, Len strictly between 1000 and that bound, at
            // least one piece in CRU_PIEs with OVER_FLG "1", backMode 1 and OverFLG 1.
            if (tpg.RATE == 0 && Len > 1000 && Len < minOrdLen && tpg.CRU_PIEs.Where(p => p.OVER_FLG == "1").Count() > 0 && backMode == 1 &&
                OverFLG == 1)
            {
                // Goes ahead when the group's slab length is below the minimum for the slab width
                // (1600 for widths of 2500 and up, 2500 below that), or when less than 1000 of the
                // remaining slab length would be left after it.
                if (!(tSlab.WID >= 2500 && tpg.SLAB_LEN >= 1600 || tSlab.WID < 2500 && tpg.SLAB_LEN >= 2500) || tSlab.REM_LEN - tpg.SLAB_LEN < 1000)
                {
                    // blhas turns true as soon as any qualifying template piece meets one of the
                    // tests below; if none does, no filler is added on this path.
                    bool blhas = true;
                    blhas = false;
                    foreach (TB_PLATE_FIC tpf3 in tpg.CRU_PIEs_TMP)
                    {
                        // Only template pieces whose order item has an over-flagged piece in
                        // CRU_PIEs are examined.
                        if (tpg.CRU_PIEs.Where(p => p.ORD_NO == tpf3.ORD_NO && p.ORD_ITEM == tpf3.ORD_ITEM && p.OVER_FLG == "1").Count() > 0)
                        {
                            // The group due date is tested, not the piece's own, so once it falls
                            // before the cutoff the first examined piece sets blhas.
                            if (ConverDataToDecimal(tpg.CUST_DEL_TO_DATE) < dtdt)
                            {
                                blhas = true;
                                break;
                            }
                            // OM8 orders qualify while the group has fewer than 5 pieces.
                            if (tpf3.ORD_NO.StartsWith("OM8") && tpg.CRU_PIEs.Count < 5)
                            {
                                blhas = true;
                                break;
                            }
                            // Counts the plates of this order item that are not over-flagged and
                            // not in glLtPlate, minus this item's pieces already in the group;
                            // zero or less means the group already holds all of them.
                            if (glAllPlatePic.Where(p => p.ORD_NO == tpf3.ORD_NO && p.ORD_ITEM == (tpf3.ORD_ITEM) && !glLtPlate.Contains(p.PL_CD) && p.OVER_FLG == "0").Count()
                                - tpg.CRU_PIEs_TMP.Where(p => p.ORD_NO == tpf3.ORD_NO && p.ORD_ITEM == (tpf3.ORD_ITEM)).Count() <= 0)
                            {
                                // In that case the item qualifies if at most 2 groups in
                                // gltTbPlateUseGrp hold it with PL_CDs null or set to match this
                                // piece; otherwise the checks go on.
                                if (tpf3.PL_CDs != null)
                                {
                                    if (gltTbPlateUseGrp.Where(p => p.CRU_PIEs.Where(q => q.ORD_NO == tpf3.ORD_NO && q.ORD_ITEM == (tpf3.ORD_ITEM) && q.PL_CDs != null).Count() > 0).Count() <= 2)
                                    {
                                        blhas = true;
                                        break;
                                    }
                                }
                                else
                                {
                                    if (gltTbPlateUseGrp.Where(p => p.CRU_PIEs.Where(q => q.ORD_NO == tpf3.ORD_NO && q.ORD_ITEM == (tpf3.ORD_ITEM) && q.PL_CDs == null).Count() > 0).Count() <= 2)
                                    {
                                        blhas = true;
                                        break;
                                    }
                                }
                            }

                            // Applies the same exhaustion test at the order level, across all of
                            // the order's items.
                            if (glAllPlatePic.Where(p => p.ORD_NO == tpf3.ORD_NO && !glLtPlate.Contains(p.PL_CD) && p.OVER_FLG == "0").Count()
                                - tpg.CRU_PIEs_TMP.Where(p => p.ORD_NO == tpf3.ORD_NO).Count() <= 0)
                            {
                                blhas = true;
                                break;
                            }

                            // Applies it again at the steel grade level, across all orders of that
                            // grade.
                            if (glAllPlatePic.Where(p => p.STLGRD == tpf3.STLGRD && !glLtPlate.Contains(p.PL_CD) && p.OVER_FLG == "0").Count()
                                - tpg.CRU_PIEs_TMP.Where(p => p.STLGRD == tpf3.STLGRD).Count() <= 0)
                            {
                                blhas = true;
                                break;
                            }
                        }
                    }
                    if (blhas)
                    {
                        TB_PLATE_FIC tsPlate = CopyToModel<TB_PLATE_FIC, TB_PLATE_FIC>(tpg.CRU_PIEs_TMP.OrderBy(p => p.ORD_WID).FirstOrDefault());
                        tsPlate.PL_CD = "0";
                        tsPlate.PL_CDs = null;
                        // PL_CDs is set to null here whatever the width, unlike in the spec
                        // branch.
                        tsPlate.ORD_LEN = Math.Round(Len / 100) * 100;
                        tpg.CRU_PIEs_TMP.Add(tsPlate);
                        tpg.CRU_PIEs_ACT = tpg.CRU_PIEs_TMP.OrderByDescending(p => p.ORD_WID).ThenByDescending(p => p.ORD_LEN).ToList();
                        tpg.CAL_THK = tpg.CRU_PIEs_ACT.Max(p => p.ROLL_THK);
                        tpg.MAX_LEN = GetPieceLen(tSlab, tpg, ref decBlank, ref decHeadTail);
                        tpg.HEAD_LEN = decHeadTail;
                        tpg.CAL_LEN = decBlank;
                        tpg.TAIL_LEN = decHeadTail;
                        tpg.MAX_WGT = ((tpg.CAL_THK) / 1000 * (tpg.CAL_WID) / 1000 * (tpg.MAX_LEN) / 1000 * Convert.ToDecimal(7.85));

                        tpg.SLAB_WID = tSlab.WID;
                        if (tpg.CAL_WID < tSlab.WID && tpg.CAL_WID + 20 >= tSlab.WID)
                        {
                            tpg.SLAB_LEN = (tpg.MAX_LEN) * tpg.CAL_THK / tSlab.THK;
                        }
                        else
                        {
                            tpg.SLAB_LEN = (tpg.MAX_WGT) / (Convert.ToDecimal(7.85) * (tSlab.THK / 1000) * (tSlab.WID / 1000)) * 1000;
                        }
                        tpg.SLAB_LEN = tpg.SLAB_LEN / (1 - ScaleLoss / 100);
                        tpg.CUST_DEL_TO_DATE = tpg.CRU_PIEs_ACT.Min(p => p.Order.CUST_DEL_TO_DATE);

                        ChkLenCCL(tpg, tSlab, 80, -10);
                    }
                }
                else if (tpg.RATE == 0 && Len < 4000 && Len > 500 && backMode == 1 &&
                    OverFLG == 1 && tpg.CRU_PIEs_TMP.Where(p => p.Order.SIZE_KND == "02").Count() == 0)
                {
                    // Reached only when the size and remaining-length test above has failed, so
                    // the first part here is false and a filler is added only when the full slab
                    // length LEN leaves less than 1000 beyond the group's slab length.
                    if (!(tSlab.WID >= 2500 && tpg.SLAB_LEN >= 1600 || tSlab.WID < 2500 && tpg.SLAB_LEN >= 2500) || tSlab.LEN - tpg.SLAB_LEN < 1000)
                    {
                        TB_PLATE_FIC tsPlate = CopyToModel<TB_PLATE_FIC, TB_PLATE_FIC>(tpg.CRU_PIEs_TMP.OrderBy(p => p.ORD_WID).FirstOrDefault());
                        tsPlate.PL_CD = "0";
                        tsPlate.PL_CDs = null;
                        tsPlate.ORD_LEN = Math.Round(Len / 100) * 100;
                        tpg.CRU_PIEs_TMP.Add(tsPlate);
                        tpg.CRU_PIEs_ACT = tpg.CRU_PIEs_TMP.OrderByDescending(p => p.ORD_WID).ThenByDescending(p => p.ORD_LEN).ToList();
                        tpg.CAL_THK = tpg.CRU_PIEs_ACT.Max(p => p.ROLL_THK);
                        tpg.MAX_LEN = GetPieceLen(tSlab, tpg, ref decBlank, ref decHeadTail);
                        tpg.HEAD_LEN = decHeadTail;
                        tpg.CAL_LEN = decBlank;
                        tpg.TAIL_LEN = decHeadTail;
                        tpg.MAX_WGT = ((tpg.CAL_THK) / 1000 * (tpg.CAL_WID) / 1000 * (tpg.MAX_LEN) / 1000 * Convert.ToDecimal(7.85));

                        tpg.SLAB_WID = tSlab.WID;
                        if (tpg.CAL_WID < tSlab.WID && tpg.CAL_WID + 20 >= tSlab.WID)
                        {
                            tpg.SLAB_LEN = (tpg.MAX_LEN) * tpg.CAL_THK / tSlab.THK;
                        }
                        else
                        {
                            tpg.SLAB_LEN = (tpg.MAX_WGT) / (Convert.ToDecimal(7.85) * (tSlab.THK / 1000) * (tSlab.WID / 1000)) * 1000;
                        }
                        tpg.SLAB_LEN = tpg.SLAB_LEN / (1 - ScaleLoss / 100);
                        tpg.CUST_DEL_TO_DATE = tpg.CRU_PIEs_ACT.Min(p => p.Order.CUST_DEL_TO_DATE);

                        ChkLenCCL(tpg, tSlab, 80, -10);
                    }
                }
            }
            else if (tpg.RATE == 0 && Len < 4000 && Len > 500 && backMode == 1 &&
                OverFLG == 1 && tpg.CRU_PIEs_TMP.Where(p => p.Order.SIZE_KND == "02").Count() == 0)
            {
                // With no over-flag requirement and no demand checks, a filler between 500 and
                // 4000 is added whenever the group's slab is below the width minimum or the full
                // slab length leaves less than 1000 beyond it, provided no order in the group has
                // SIZE_KND "02".
                if (!(tSlab.WID >= 2500 && tpg.SLAB_LEN >= 1600 || tSlab.WID < 2500 && tpg.SLAB_LEN >= 2500) || tSlab.LEN - tpg.SLAB_LEN < 1000)
                {
                    TB_PLATE_FIC tsPlate = CopyToModel<TB_PLATE_FIC, TB_PLATE_FIC>(tpg.CRU_PIEs_TMP.OrderBy(p => p.ORD_WID).FirstOrDefault());
                    tsPlate.PL_CD = "0";
                    tsPlate.PL_CDs = null;
                    tsPlate.ORD_LEN = Math.Round(Len / 100) * 100;
                    tpg.CRU_PIEs_TMP.Add(tsPlate);
                    tpg.CRU_PIEs_ACT = tpg.CRU_PIEs_TMP.OrderByDescending(p => p.ORD_WID).ThenByDescending(p => p.ORD_LEN).ToList();
                    tpg.CAL_THK = tpg.CRU_PIEs_ACT.Max(p => p.ROLL_THK);
                    tpg.MAX_LEN = GetPieceLen(tSlab, tpg, ref decBlank, ref decHeadTail);
                    tpg.HEAD_LEN = decHeadTail;
                    tpg.CAL_LEN = decBlank;
                    tpg.TAIL_LEN = decHeadTail;
                    tpg.MAX_WGT = ((tpg.CAL_THK) / 1000 * (tpg.CAL_WID) / 1000 * (tpg.MAX_LEN) / 1000 * Convert.ToDecimal(7.85));

                    tpg.SLAB_WID = tSlab.WID;
                    if (tpg.CAL_WID < tSlab.WID && tpg.CAL_WID + 20 >= tSlab.WID)
                    {
                        tpg.SLAB_LEN = (tpg.MAX_LEN) * tpg.CAL_THK / tSlab.THK;
                    }
                    else
                    {
                        tpg.SLAB_LEN = (tpg.MAX_WGT) / (Convert.ToDecimal(7.85) * (tSlab.THK / 1000) * (tSlab.WID / 1000)) * 1000;
                    }
                    tpg.SLAB_LEN = tpg.SLAB_LEN / (1 - ScaleLoss / 100);
                    tpg.CUST_DEL_TO_DATE = tpg.CRU_PIEs_ACT.Min(p => p.Order.CUST_DEL_TO_DATE);

                    // Every branch calls ChkLenCCL with the same fixed arguments 80 and -10 after
                    // the group values are set.
                    ChkLenCCL(tpg, tSlab, 80, -10);
                }
            }
        }
    }
}
