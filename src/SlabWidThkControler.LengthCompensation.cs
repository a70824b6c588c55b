/*
 * Adjusts a plate group's planned slab length and weight to what the real slab can give, and hands
 * a length amount out to the group's pieces of size kind "02". LenthCompenstation rewrites
 * MAX_LEN, MAX_WGT and SLAB_LEN of the group from the slab's remaining length, thickness and
 * width. SizeChange raises the ORD_LEN of "02" pieces and of their tpflist entries, then returns
 * the part of the amount it could not place. Both read the shared ScaleLoss, and SizeChange also
 * reads SUB_LACK.
 */
using System.Collections.Generic;
using System.Linq;
using System;

namespace SlabHandle
{
    public partial class SlabWidThkControler
    {

        /// <summary>
        /// 根据修正/提镰后的板坯进行长度补偿-三修
        /// </summary>
        /// <param name="tSlab">相应板坯</param>
        /// <param name="tpg">相应板坯生产计划</param>
        private static void LenthCompenstation(TB_SLAB tSlab, Enity.TB_PLATE_GRP tpg)
        {
            decimal oldMAX_LEN = tpg.MAX_LEN;
            decimal oldSLAB_LEN = tpg.SLAB_LEN;
            decimal oldMAX_WGT = tpg.MAX_WGT;
            // Groups shorter than 2450 (slab width under 2500) or shorter than 1550 (width 2500 or
            // more) are left unchanged; only longer groups reach the two compensation blocks.
            if (tpg.SLAB_LEN < 2450 && tSlab.WID < 2500)
            {
            }
            else if (tpg.SLAB_LEN < 1550 && tSlab.WID >= 2500)
            {
            }
            else
            {
                // Slab 1600 to 2500 wide with at least 2500 remaining and a group just under 2500:
                // the group is stretched to use the slab. If every piece is size kind "02", this
                // applies only above 2490, otherwise above 2350.
                if (tSlab.REM_LEN >= 2500 && tpg.SLAB_LEN < 2500 && (tSlab.WID >= 1600 && tSlab.WID <= 2500) &&
                     (!(tpg.SLAB_LEN <= 2350 || tpg.CRU_PIEs_TMP.All(p => p.Order.SIZE_KND == "02"))
                    || tpg.SLAB_LEN > 2490))
                {
                    if (tSlab.REM_LEN < 2600)
                    {
                        // Remaining length after scale loss, times the slab section over the
                        // calculated section, keeps volume equal; a remainder of 2600 or more is
                        // capped at 2501.
                        tpg.MAX_LEN = tSlab.REM_LEN * (1 - ScaleLoss / 100) * tSlab.THK * tSlab.WID / (tpg.CAL_THK * tpg.CAL_WID);
                    }
                    else
                    {
                        tpg.MAX_LEN = 2501 * (1 - ScaleLoss / 100) * tSlab.THK * tSlab.WID / (tpg.CAL_THK * tpg.CAL_WID);
                    }
                    tpg.MAX_WGT = (tpg.CAL_THK / 1000m) * (tpg.CAL_WID / 1000m) * (tpg.MAX_LEN / 1000) * Convert.ToDecimal(7.85);
                    // A slab at most 20 wider than the calculated width is converted back by the
                    // thickness ratio alone.
                    if (tpg.CAL_WID < tSlab.WID && tpg.CAL_WID + 20 >= tSlab.WID)
                    {
                        tpg.SLAB_LEN = tpg.MAX_LEN * tpg.CAL_THK / tSlab.THK;
                    }
                    else
                    {
                        // Weight divided by the slab's own section gives MAX_LEN times the section
                        // ratio, i.e. the source length after scale loss.
                        tpg.SLAB_LEN = (tpg.MAX_WGT / (Convert.ToDecimal(7.85) * (tSlab.THK / 1000m) * (tSlab.WID / 1000m)) * 1000);
                    }
                    // Undoing scale loss brings SLAB_LEN back to the source length in the weight
                    // branch: REM_LEN 2550 gives 2550, REM_LEN 3000 gives 2501. The near-width
                    // branch gives that length times WID/CAL_WID.
                    tpg.SLAB_LEN = tpg.SLAB_LEN / (1 - ScaleLoss / 100);
                }
                // The same compensation for slabs 2500 wide or more, using 1600/1700/1601 in place
                // of 2500/2600/2501. It cannot fire after the first block, which leaves SLAB_LEN
                // at 2500 or more.
                if (tSlab.REM_LEN >= 1600 && tpg.SLAB_LEN < 1600 && tSlab.WID >= 2500 &&
                     (!(tpg.SLAB_LEN <= 1450 || tpg.CRU_PIEs_TMP.All(p => p.Order.SIZE_KND == "02"))
                    || tpg.SLAB_LEN > 1590))
                {
                    if (tSlab.REM_LEN < 1700)
                    {
                        tpg.MAX_LEN = tSlab.REM_LEN * (1 - ScaleLoss / 100) * tSlab.THK * tSlab.WID / (tpg.CAL_THK * tpg.CAL_WID);
                    }
                    else
                    {
                        tpg.MAX_LEN = 1601 * (1 - ScaleLoss / 100) * tSlab.THK * tSlab.WID / (tpg.CAL_THK * tpg.CAL_WID);
                    }
                    tpg.MAX_WGT = (tpg.CAL_THK / 1000m) * (tpg.CAL_WID / 1000m) * (tpg.MAX_LEN / 1000) * Convert.ToDecimal(7.85);
                    if (tpg.CAL_WID < tSlab.WID && tpg.CAL_WID + 20 >= tSlab.WID)
                    {
                        tpg.SLAB_LEN = tpg.MAX_LEN * tpg.CAL_THK / tSlab.THK;
                    }
                    else
                    {
                        tpg.SLAB_LEN = tpg.MAX_WGT / (Convert.ToDecimal(7.85) * (tSlab.THK / 1000m) * (tSlab.WID / 1000m)) * 1000;
                    }
                    tpg.SLAB_LEN = tpg.SLAB_LEN / (1 - ScaleLoss / 100);
                }
            }
        }
        private static decimal SizeChange(TB_SLAB tSlab, Enity.TB_PLATE_GRP tpg, decimal Len, decimal slabL)
        {
            int count = tpg.CRU_PIEs_TMP.Where(p => p.Order.SIZE_KND == "02").Count();
            // Redistribution needs "02" pieces, a positive Len, and one of the listed cases, such
            // as a leftover between 10 and 1600.
            if (count > 0 && Len > 0
                 && (((tSlab.REM_LEN - slabL) < 1600 && (tSlab.REM_LEN - slabL) > 10) ||
                 ((tSlab.REM_LEN > 6000 && slabL < tSlab.REM_LEN / 2)) ||
                 (tpg.CAL_WID > 1600 && slabL < 2500) ||
                 (tpg.CAL_WID > 2500 && slabL < 1600))
                )
            {
                decimal times = 0;
                // At most two passes. On the second pass each piece's allowance shrinks by how far
                // its order's pieces exceed ORD_LEN_MIN plus 200, counted twice for pieces with
                // PL_CDs.
                while (Len > 0 && times < 2)
                {
                    // Even share per "02" piece, rounded down to a multiple of 10: Len 95 over 2
                    // pieces gives 40. The share stays fixed for the whole pass.
                    decimal plus = Math.Floor(Len / count / 10) * 10;
                    foreach (var item in tpg.CRU_PIEs_TMP)
                    {
                        if (item.Order.SIZE_KND == "02")
                        {
                            // Pieces of the same order and item count twice when PL_CDs is set and
                            // once otherwise; the SUB_LACK entry is split over this count.
                            decimal orderPlateCount = tpg.CRU_PIEs_TMP.Where(p => p.ORD_NO == item.ORD_NO && p.ORD_ITEM == item.ORD_ITEM && p.PL_CDs != null).Count() * 2;
                            orderPlateCount += tpg.CRU_PIEs_TMP.Where(p => p.ORD_NO == item.ORD_NO && p.ORD_ITEM == item.ORD_ITEM && p.PL_CDs == null).Count();
                            decimal nolimitLack = 0;
                            if (times == 1)
                            {
                                nolimitLack -= tpg.CRU_PIEs_TMP.Where(p => p.ORD_NO == item.ORD_NO && p.ORD_ITEM == item.ORD_ITEM && p.PL_CDs == null).Sum(p => p.ORD_LEN - p.Order.ORD_LEN_MIN - 200);
                                nolimitLack -= tpg.CRU_PIEs_TMP.Where(p => p.ORD_NO == item.ORD_NO && p.ORD_ITEM == item.ORD_ITEM && p.PL_CDs != null).Sum(p => p.ORD_LEN - p.Order.ORD_LEN_MIN - 200) * 2;
                            }
                            nolimitLack += SUB_LACK[item.ORD_NO + "-" + item.ORD_ITEM] / orderPlateCount;
                            if (nolimitLack <= 5)
                            {
                                // A small allowance ends the whole pass, not only this piece, so
                                // later "02" pieces get nothing in that pass.
                                break;
                            }
                            // This is the room left below ORD_LEN_MAX minus 100, limited by the
                            // allowance. The piece then gets the smaller of this room and the even
                            // share.
                            decimal xL = item.Order.ORD_LEN_MAX - 100 - item.ORD_LEN;
                            if (nolimitLack < xL)
                            {
                                xL = nolimitLack;
                            }
                            if (plus > xL)
                            {
                                {
                                    item.ORD_LEN += xL;
                                    // Linked tpflist entries are kept at the piece's new ORD_LEN.
                                    if (item.tpflist != null)
                                    {
                                        foreach (var pl in item.tpflist)
                                        {
                                            pl.ORD_LEN = item.ORD_LEN;
                                        }
                                    }
                                }
                                Len -= xL;
                            }
                            else
                            {
                                {
                                    item.ORD_LEN += Math.Floor(plus);
                                    if (item.tpflist != null)
                                    {
                                        foreach (var pl in item.tpflist)
                                        {
                                            pl.ORD_LEN = item.ORD_LEN;
                                        }
                                    }
                                }
                                Len -= plus;
                            }
                        }
                    }
                    times++;
                }
            }
            // The part of Len that could not be placed goes back to the caller.
            return Len;
        }
    }
}
