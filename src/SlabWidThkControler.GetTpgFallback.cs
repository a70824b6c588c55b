/*
 * Picks a plate-use group for a slab when none has been chosen yet. It runs up to five
 * filter-and-rank passes over the candidate list and stops at the first pass that finds a match.
 * Each later pass asks less of the group's pieces. Every pass keeps the same weight, size, rate
 * and thickness limits and nearly the same ranking order.
 */
using log4net;
using SlabHandle.Enity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SlabHandle
{
    public partial class SlabWidThkControler
    {
        /// <summary>
        /// Returns TPG untouched when it is non-null. Otherwise each pass runs only if all earlier
        /// passes found nothing, and an empty list or no match in any pass yields null.
        /// </summary>
        static TB_PLATE_GRP GTTPG(TB_SLAB iSlab, decimal RATE, decimal thk, TB_PLATE_GRP TPG, IList<TB_PLATE_GRP> ltTbPlateUseGrp)
        {
            if (TPG == null)
            {
                // Common limits: MAX_WGT within the slab's remaining weight, at least one piece,
                // rate strictly above RATE (an equal rate is rejected), THK at most thk, and a
                // size of 2500 by 1600 either way round, so 2600x1700 and 2000x2600 pass but
                // 2400x2400 fails. This pass also wants a piece of the slab's steel grade. Ties on
                // rate favour decTpfWgt_ACT above 85, then a delivery month equal to the current
                // one, then FLG_COM, then decTpfWgt.
                TPG = ltTbPlateUseGrp.Where(p => p.MAX_WGT <= iSlab.REM_WGT && p.CRU_PIEs_ACT.Count() > 0 && p.ChkDiffStdl == "1" && (((p.SLAB_LEN >= 2500m) && (p.SLAB_WID >= 1600m)) || ((p.SLAB_LEN >= 1600m) && (p.SLAB_WID >= 2500m))) && p.CRU_PIEs_ACT.Where(q => q.STLGRD == iSlab.STLGRD).Count() > 0 && p.RATE > RATE && p.THK <= thk)
                       .OrderByDescending(p => p.RATE).ThenByDescending(p => p.decTpfWgt_ACT > 85 ? "1" : "0")
                       .ThenByDescending(p => p.CUST_DEL_TO_DATE.Substring(0, 6) == DateTime.Now.ToString("yyyyMM") ? 1 : 0).ThenByDescending(p => p.FLG_COM).ThenByDescending(p => p.decTpfWgt).FirstOrDefault();
            }
            if (TPG == null)
            {
                // Drops the steel-grade match and instead asks for a piece whose order has VAC_FLG
                // "1".
                TPG = ltTbPlateUseGrp.Where(p => p.MAX_WGT <= iSlab.REM_WGT && p.CRU_PIEs_ACT.Count() > 0 && p.ChkDiffStdl == "1" && p.CRU_PIEs_ACT.Where(e => e.Order.VAC_FLG == "1").Count() > 0 && (((p.SLAB_LEN >= 2500m) && (p.SLAB_WID >= 1600m)) || ((p.SLAB_LEN >= 1600m) && (p.SLAB_WID >= 2500m))) && p.RATE > RATE && p.THK <= thk)
                        .OrderByDescending(p => p.RATE).ThenByDescending(p => p.decTpfWgt_ACT > 85 ? "1" : "0")
                        .ThenByDescending(p => p.CUST_DEL_TO_DATE.Substring(0, 6) == DateTime.Now.ToString("yyyyMM") ? 1 : 0).ThenByDescending(p => p.FLG_COM).ThenByDescending(p => p.decTpfWgt).FirstOrDefault();//代钢板真空
            }
            if (TPG == null)
            {
                // Accepts any steel grade but rejects groups holding a piece whose STDSPEC
                // contains XHPL, NJ or THB.
                TPG = ltTbPlateUseGrp.Where(p => p.MAX_WGT <= iSlab.REM_WGT && p.CRU_PIEs_ACT.Count() > 0 && p.ChkDiffStdl == "1" && (p.SLAB_LEN >= 2500m && p.SLAB_WID >= 1600m || p.SLAB_LEN >= 1600m && p.SLAB_WID >= 2500m) && p.CRU_PIEs_ACT.Where(q => q.Order.STDSPEC.Contains("XHPL")).Count() == 0
                && p.CRU_PIEs_ACT.Where(q => q.Order.STDSPEC.Contains("NJ")).Count() == 0 && p.CRU_PIEs_ACT.Where(q => q.Order.STDSPEC.Contains("THB")).Count() == 0 && p.RATE > RATE && p.THK <= thk)
                    .OrderByDescending(p => p.RATE).ThenByDescending(p => p.decTpfWgt_ACT > 85 ? "1" : "0")
                    .ThenByDescending(p => p.CUST_DEL_TO_DATE.Substring(0, 6) == DateTime.Now.ToString("yyyyMM") ? 1 : 0).ThenByDescending(p => p.FLG_COM).ThenByDescending(p => p.decTpfWgt).FirstOrDefault();
            }
            if (TPG == null)
            {
                // Same as the previous pass but lets NJ pieces through.
                TPG = ltTbPlateUseGrp.Where(p => p.MAX_WGT <= iSlab.REM_WGT && p.CRU_PIEs_ACT.Count() > 0 && p.ChkDiffStdl == "1" && (p.SLAB_LEN >= 2500m && p.SLAB_WID >= 1600m || p.SLAB_LEN >= 1600m && p.SLAB_WID >= 2500m) && p.CRU_PIEs_ACT.Where(q => q.Order.STDSPEC.Contains("XHPL")).Count() == 0
                && p.CRU_PIEs_ACT.Where(q => q.Order.STDSPEC.Contains("THB")).Count() == 0 && p.RATE > RATE && p.THK <= thk)
                    .OrderByDescending(p => p.RATE).ThenByDescending(p => p.decTpfWgt_ACT > 85 ? "1" : "0")
                    .ThenByDescending(p => p.CUST_DEL_TO_DATE.Substring(0, 6) == DateTime.Now.ToString("yyyyMM") ? 1 : 0).ThenByDescending(p => p.FLG_COM).ThenByDescending(p => p.decTpfWgt).FirstOrDefault();
            }
            if (TPG == null)
            {
                // Final pass keeps only the common limits and ranks without the decTpfWgt_ACT key.
                TPG = ltTbPlateUseGrp.Where(p => p.MAX_WGT <= iSlab.REM_WGT && p.CRU_PIEs_ACT.Count() > 0 && p.ChkDiffStdl == "1"
                 && (p.SLAB_LEN >= 2500m && p.SLAB_WID >= 1600m || p.SLAB_LEN >= 1600m && p.SLAB_WID >= 2500m) && p.RATE > RATE && p.THK <= thk)
                       .OrderByDescending(p => p.RATE)
                       .ThenByDescending(p => p.CUST_DEL_TO_DATE.Substring(0, 6) == DateTime.Now.ToString("yyyyMM") ? 1 : 0).ThenByDescending(p => p.FLG_COM).ThenByDescending(p => p.decTpfWgt).FirstOrDefault();
            }
            return TPG;
        }
    }
}
