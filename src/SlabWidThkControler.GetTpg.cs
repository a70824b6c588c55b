/*
 * Picks one plate group for a slab from the candidate groups, or returns null when nothing fits.
 * It first keeps groups that have actual pieces and suit the slab width, then marks each with
 * FLG_COM "1" when its length could combine to use up the slab's remaining length. A chain of LINQ
 * queries then runs in order, each only while the previous one returned null, with different rules
 * depending on whether the slab's XY_FLG is "1". Most queries require the group weight to fit the
 * slab's remaining weight, ChkDiffStdl "1" and a minimum size, and rank by RATE, then FLG_COM,
 * then decTpfWgt. A final pass re-chooses among THB groups when the pick holds a THB order and the
 * slab is at least 370 thick.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SlabHandle
{
    public partial class SlabWidThkControler
    {
        /// <summary>
        /// 取得板坯块
        /// </summary>
        /// <returns></returns>
        public static Enity.TB_PLATE_GRP getTpg(IList<Enity.TB_PLATE_GRP> gltTbPlateUseGrp, TB_SLAB iSlab, decimal RATE, decimal thk)
        {
            // The empty instance is never returned: every path below assigns result from a query
            // before the method ends.
            Enity.TB_PLATE_GRP result = new Enity.TB_PLATE_GRP();

            // Keeps groups with at least one actual piece that either reach the slab width, carry
            // FL "Y" when narrower, or have CAL_WID at least their own SLAB_LEN. Every later query
            // reads this materialised list, so the FLG_COM values set below are seen by all of
            // them.
            IList<Enity.TB_PLATE_GRP> fliterGrp = gltTbPlateUseGrp.Where(p => p.CRU_PIEs_ACT.Count > 0 &&
            (p.CAL_WID >= iSlab.WID || (p.CAL_WID < iSlab.WID && p.FL == "Y") || p.CAL_WID >= p.SLAB_LEN)).ToList();


            foreach (var tpg in fliterGrp)
            {
                // Reset for each call so that a flag set on the same group object for an earlier
                // slab does not carry over.
                tpg.FLG_COM = "0";
                // Only groups that leave more than 1600 of remaining length are checked. Example:
                // REM_LEN 8000 and SLAB_LEN 3900 leave 4100, so the checks below run.
                if ((iSlab.REM_LEN - tpg.SLAB_LEN) > 1600)
                {
                    // Group length must lie in the 200 band just below half the remaining length.
                    // For REM_LEN 8000 that band is 3800 to 4000, so two such cuts nearly use up
                    // the slab.
                    if (tpg.SLAB_LEN <= iSlab.REM_LEN / 2 && tpg.SLAB_LEN >= iSlab.REM_LEN / 2 - 200)
                    {
                        bool bl = true;
                        List<string> PLCDs = new List<string>();
                        // Each temporary piece needs a piece in CRU_PIEs whose ORD_LEN is within
                        // 500 of its own and whose PL_CD is in neither glLtPlate nor PLCDs. One
                        // unmatched piece clears bl, and an empty CRU_PIEs_TMP leaves bl true.
                        foreach (TB_PLATE_FIC tpf in tpg.CRU_PIEs_TMP)
                        {
                            if (tpg.CRU_PIEs.Count(p => p.ORD_LEN >= (tpf.ORD_LEN) - 500 && p.ORD_LEN <= (tpf.ORD_LEN) + 500 && !glLtPlate.Contains(p.PL_CD) && !PLCDs.Contains(p.PL_CD)) > 0)
                            {
                                // The matched temporary piece's PL_CD is recorded, so later
                                // candidates carrying that code are skipped.
                                PLCDs.Add(tpf.PL_CD);
                            }
                            else
                            {
                                bl = false;
                            }
                        }
                        if (bl)
                        {
                            // FLG_COM is compared as a string, so descending order puts "1" before
                            // "0" in every ranking below.
                            tpg.FLG_COM = "1";
                        }
                    }
                    //代表两块组合
                    if (fliterGrp.Where(p => p.SLAB_LEN + tpg.SLAB_LEN >= iSlab.REM_LEN - 200 && p.SLAB_LEN + tpg.SLAB_LEN <= iSlab.REM_LEN + 20 && p.RATE > 0).Count() > 0)
                    {
                        // Also set when any filtered group with RATE above zero, tpg itself
                        // included, adds to tpg's length to land between REM_LEN - 200 and REM_LEN
                        // + 20. With REM_LEN 8000 and tpg at 3900, a 3950 group gives 7850 and
                        // qualifies.
                        tpg.FLG_COM = "1";
                    }
                }
            }


            // XY_FLG "1" slabs need size-qualified groups, and after the XYB step also RATE above
            // the RATE argument and THK at most thk.
            if (iSlab.XY_FLG == "1")
            {
                // When the slab's estimate comment names XYB, first look for a group whose order
                // is also listed in glTB_APPOINT_ORDER with XYB.
                if (iSlab.EST_COMMENT.Contains("XYB"))
                {
                    //固定切割条件

                    //1，所有切割订单中有钢种
                    //2，板坯宽≥2500mm，且长≥1600mm或者板坯宽≥1600mm，且长≥2500mm。
                    //3，按照最小切损

                    result = fliterGrp
                        .Where(p =>
                        {
                            // Besides the weight and piece checks, this needs RATE above zero, a
                            // temporary piece whose order has FIRST_FLG "1", and a temporary piece
                            // whose order number and item match an appointed order whose XY_FLG
                            // contains XYB.
                            if (p.MAX_WGT <= iSlab.REM_WGT && p.CRU_PIEs_ACT.Count() > 0 && p.ChkDiffStdl == "1"
                                && p.RATE > 0 && p.CRU_PIEs_TMP.Where(m => m.Order.FIRST_FLG == "1").Count() > 0
                                && p.CRU_PIEs_TMP.Where(e => glTB_APPOINT_ORDER.Where(f => f.ORD_NO == e.ORD_NO && f.ORD_ITEM == e.ORD_ITEM && f.XY_FLG.Contains("XYB")).Count() > 0).Count() > 0)
                            {
                                // Size rule used throughout: length at least 2500 with width at
                                // least 1600, or length at least 1600 with width at least 2500. A
                                // 2000 by 2000 group fails both.
                                return (p.SLAB_LEN >= 2500 && p.SLAB_WID >= 1600 || (p.SLAB_LEN >= 1600 && p.SLAB_WID >= 2500));
                            }
                            return false;
                        })
                        .OrderByDescending(p => p.RATE)
                        .ThenByDescending(p => p.FLG_COM)
                        .ThenByDescending(p => p.decTpfWgt)
                        .FirstOrDefault();
                }

                // Runs when the XYB step found nothing or was skipped, and a hit from the XYB step
                // is kept. It looks for groups holding an order whose standard spec contains THB.
                if (result == null || !iSlab.EST_COMMENT.Contains("XYB")) result = fliterGrp
                   .Where(p =>
                   {
                       if (p.MAX_WGT <= iSlab.REM_WGT && p.CRU_PIEs_ACT.Count() > 0 && p.ChkDiffStdl == "1"
                           && ((p.SLAB_LEN >= 2500 && p.SLAB_WID >= 1600) || (p.SLAB_LEN >= 1600 && p.SLAB_WID >= 2500))
                           && (p.RATE > RATE && p.THK <= thk))
                       {
                           // Only temporary pieces are checked for THB here.
                           return p.CRU_PIEs_TMP.Where(q => q.Order.STDSPEC.Contains("THB")).Count() > 0;
                       }
                       return false;
                   })
                   .OrderByDescending(p => p.RATE)
                   .ThenByDescending(p => p.FLG_COM)
                   .ThenByDescending(p => p.decTpfWgt)
                   .FirstOrDefault();

                if (result == null)
                {
                    // The slab's CAD record may be absent, in which case ltGlt stays empty and
                    // this step matches nothing.
                    FP_CAD_INF fpCadInf = glFPCadInf.Where(p => p.SLAB_NO == iSlab.SLAB_NO).FirstOrDefault();
                    List<string> ltGlt = new List<string>();
                    if (fpCadInf != null && ConverDataToString(fpCadInf.MILL_GZ) != string.Empty)
                    {
                        // MILL_GZ is split on both full-width and ASCII separators. A group
                        // qualifies when any actual piece's STDSPEC_STLGRD or STDSPEC equals one
                        // of the parts exactly.
                        ltGlt = fpCadInf.MILL_GZ.Split('、', '/', ',', '，').ToList();
                    }
                    result = fliterGrp
                       .Where(p =>
                       {
                           if (p.MAX_WGT <= iSlab.REM_WGT && p.CRU_PIEs_ACT.Count() > 0 && p.ChkDiffStdl == "1"
                           && ((p.SLAB_LEN >= 2500 && p.SLAB_WID >= 1600) || (p.SLAB_LEN >= 1600 && p.SLAB_WID >= 2500)) && (p.RATE > RATE && p.THK <= thk))
                           {
                               return p.CRU_PIEs_ACT.Where(q => ltGlt.Contains(q.Order.STDSPEC_STLGRD) || ltGlt.Contains(q.Order.STDSPEC)).Count() > 0;
                           }
                           return false;
                       })
                       .OrderByDescending(p => p.RATE)
                       .ThenByDescending(p => p.FLG_COM)
                       .ThenByDescending(p => p.decTpfWgt)
                       .FirstOrDefault();
                }

                if (result == null)
                {
                    result = fliterGrp
                       .Where(p =>
                       {
                           // Last XY step: the same size, weight, rate and thickness limits with
                           // no requirement on order content.
                           if (p.MAX_WGT <= iSlab.REM_WGT && p.CRU_PIEs_ACT.Count() > 0 && p.ChkDiffStdl == "1" && ((p.SLAB_LEN >= 2500 && p.SLAB_WID >= 1600) || (p.SLAB_LEN >= 1600 && p.SLAB_WID >= 2500)) && (p.RATE > RATE && p.THK <= thk))
                           {
                               return true;
                           }
                           return false;
                       })
                       .OrderByDescending(p => p.RATE)
                       .ThenByDescending(p => p.FLG_COM)
                       .ThenByDescending(p => p.decTpfWgt)
                       .FirstOrDefault();
                }
            }
            else
            {
                // Slabs without XY_FLG "1" first try groups with RATE above zero that hold a
                // first-flag order. Unlike the XY branch, no thk or RATE-argument limit applies
                // here.
                result = fliterGrp
                       .Where(p =>
                       {
                           if (p.MAX_WGT <= iSlab.REM_WGT && p.CRU_PIEs_ACT.Count() > 0 && p.ChkDiffStdl == "1" && p.RATE > 0
                               && p.CRU_PIEs_TMP.Where(m => m.Order.FIRST_FLG == "1").Count() > 0)
                           { return (p.SLAB_LEN >= 2500 && p.SLAB_WID >= 1600) || (p.SLAB_LEN >= 1600 && p.SLAB_WID >= 2500); }
                           return false;
                       })
                           .OrderByDescending(p => p.RATE)
                           .ThenByDescending(p => p.FLG_COM)
                           .ThenByDescending(p => p.decTpfWgt)
                           .FirstOrDefault();

                if (result == null)
                {
                    //再取交货期的
                    result = fliterGrp.Where(p =>
                   {
                       // Next come groups with RATE exactly 3 whose customer delivery date is
                       // today or earlier.
                       if (p.MAX_WGT <= iSlab.REM_WGT && p.CRU_PIEs_ACT.Count() > 0 && p.ChkDiffStdl == "1"
                               && ((p.SLAB_LEN >= 2500 && p.SLAB_WID >= 1600) || (p.SLAB_LEN >= 1600 && p.SLAB_WID >= 2500))
                               && (p.RATE == 3))
                       {
                           // Both sides are yyyyMMdd numbers, so numeric order matches date order.
                           // Candidates are ranked by fewest temporary pieces having OVER_FLG "1"
                           // or PL_CD "0", then FLG_COM, then weight.
                           return ConverDataToDecimal(p.CUST_DEL_TO_DATE) <= ConverDataToDecimal(DateTime.Now.ToString("yyyyMMdd")) ;
                       }
                       return false;
                   }
                               )
                                   .OrderBy(p => p.CRU_PIEs_TMP.Where(q => q.OVER_FLG == "1" || q.PL_CD == "0").Count())
                                   .ThenByDescending(p => p.FLG_COM)
                                   .ThenByDescending(p => p.decTpfWgt)
                                   .FirstOrDefault();


                    if (result == null)
                    {
                        result = fliterGrp.Where(p =>
                        {
                            // The same RATE 3 query without the delivery-date limit.
                            if (p.MAX_WGT <= iSlab.REM_WGT && p.CRU_PIEs_ACT.Count() > 0 && p.ChkDiffStdl == "1"
                               && ((p.SLAB_LEN >= 2500 && p.SLAB_WID >= 1600) || (p.SLAB_LEN >= 1600 && p.SLAB_WID >= 2500))
                               && (p.RATE == 3))
                            {
                                return true;
                            }
                            return false;
                        }
                               )
                                   .OrderBy(p => p.CRU_PIEs_TMP.Where(q => q.OVER_FLG == "1" || q.PL_CD == "0").Count())
                                   .ThenByDescending(p => p.FLG_COM)
                                   .ThenByDescending(p => p.decTpfWgt)
                                   .FirstOrDefault();
                    }

                    if (result == null)
                    {

                        result = fliterGrp.Where(p =>
                        {
                            // Then groups holding an actual piece from the slab's original order
                            // and item, with RATE above the argument and THK at most thk. After
                            // RATE, the ranking prefers fewer distinct order widths among
                            // temporary pieces, then a delivery month equal to the current month.
                            if (p.MAX_WGT <= iSlab.REM_WGT && p.CRU_PIEs_ACT.Count() > 0 && p.ChkDiffStdl == "1"
                               && ((p.SLAB_LEN >= 2500 && p.SLAB_WID >= 1600) || (p.SLAB_LEN >= 1600 && p.SLAB_WID >= 2500))
                               && p.CRU_PIEs_ACT.Where(q =>
                               {
                                   return q.ORD_NO == iSlab.ORG_ORD_NO && q.ORD_ITEM == iSlab.ORG_ORD_ITEM;
                               }).Count() > 0 && p.RATE > RATE)
                            {
                                return p.THK <= thk;
                            }
                            return false;
                        }
                               )
                                   .OrderByDescending(p => p.RATE)
                                   .ThenBy(p => p.CRU_PIEs_TMP.GroupBy(q => q.Order.ORD_WID).Count())                                  
                                   .ThenByDescending(p => p.CUST_DEL_TO_DATE.Substring(0, 6) == DateTime.Now.ToString("yyyyMM")?1:0)
                                   .ThenByDescending(p => p.FLG_COM)
                                   .ThenByDescending(p => p.decTpfWgt)
                                   .FirstOrDefault();


                    }

                    if (result == null)
                    {
                        // GTTPG receives only groups due this month, dropping any whose temporary
                        // pieces include a grade containing all of -THB, -NJ and -XHPL. If that
                        // gives null, it is called again with every filtered group.
                        result = GTTPG(iSlab, RATE, thk, result, fliterGrp
                             .Where(p => p.CUST_DEL_TO_DATE.Substring(0, 6) == DateTime.Now.ToString("yyyyMM") && p.CRU_PIEs_TMP.Where(q => q.Order.STDSPEC_STLGRD.Contains("-THB") && q.Order.STDSPEC_STLGRD.Contains("-NJ") && q.Order.STDSPEC_STLGRD.Contains("-XHPL")).Count() == 0)
                           .ToList());
                    }
                    if (result == null)
                    {
                        result = GTTPG(iSlab, RATE, thk, result, fliterGrp);
                    }
                }
            }

            // Applies after either branch: a pick holding a THB actual piece is re-chosen among
            // THB groups, but only for slabs 370 or thicker.
            if (result != null && result.CRU_PIEs_ACT.Where(q => q.Order.STDSPEC.Contains("THB")).Count() > 0)
            {
                if (iSlab.THK >= 370)
                {
                    // Prefers groups with a THB order of at least 370 order thickness, then
                    // highest RATE, then thicker groups, then the narrowest CAL_WID.
                    result = fliterGrp
                       .Where(p =>
                       {
                           if (p.MAX_WGT <= iSlab.REM_WGT && p.CRU_PIEs_ACT.Count() > 0 && p.ChkDiffStdl == "1" && p.CRU_PIEs_ACT.Where(q => q.Order.STDSPEC.Contains("THB") && q.Order.ORD_THK >= 370).Count() != 0 && ((p.SLAB_LEN >= 2500 && p.SLAB_WID >= 1600) || (p.SLAB_LEN >= 1600 && p.SLAB_WID >= 2500))
                            && p.RATE > RATE && p.THK <= thk)
                           {
                               return true;
                           }
                           return false;
                       })
                       .OrderByDescending(p => p.RATE)
                       .ThenByDescending(p => p.THK)
                       .ThenBy(p => p.CAL_WID)
                       .FirstOrDefault();
                    // Falls back to any THB group, ranked by RATE and then narrowest CAL_WID. If
                    // this also finds nothing, null is returned even though a group had been
                    // picked earlier.
                    if (result == null)
                    {
                        result = fliterGrp
                       .Where(p =>
                       {
                           if (p.MAX_WGT <= iSlab.REM_WGT && p.CRU_PIEs_ACT.Count() > 0 && p.ChkDiffStdl == "1" && p.CRU_PIEs_ACT.Where(q => q.Order.STDSPEC.Contains("THB")).Count() != 0 && ((p.SLAB_LEN >= 2500 && p.SLAB_WID >= 1600) || (p.SLAB_LEN >= 1600 && p.SLAB_WID >= 2500))
                                  && p.RATE > RATE && p.THK <= thk)
                           {
                               return true;
                           }
                           return false;
                       })
                       .OrderByDescending(p => p.RATE)
                       .ThenBy(p => p.CAL_WID)
                       .FirstOrDefault();
                    }
                }
            }
            // Null means no group passed any step.
            return result;
        }
    }
}
