/*
 * Chooses the next plate group to cut from a slab by searching single-width thickness groups
 * through getTpg and double-width groups through getTpgPz over the class-level gltTbPlatePzGrp,
 * then applying the winner with SetCutSlabInfo or SetCutSlabInfoDouble. When both sides offer a
 * candidate, a fixed ladder decides between them: first-flag orders, then due dates within seven
 * days, then steel-grade match, then weight. After each applied group the method recurses until
 * the slab's REM_LEN lies between -3 and 2000 or no candidate is found. getTpgPz tries ten
 * successively looser filters and keeps the first that yields a group, ranked by weight and then
 * due date.
 */
using Google.OrTools.LinearSolver;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SlabHandle.Enity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.WebSockets;

namespace SlabHandle
{
    public partial class SlabCoilControler
    {
        /// <summary>
        /// Fills the cut plan for iSlab one group per pass; intCut is passed by reference into each
        /// SetCutSlabInfo call, so every pass, recursive ones included, shares the same counter
        /// variable.
        /// </summary>
        public static void recPlateGrp(IList<TB_PLATE_GRP_THKGRP> glTHKGRP, TB_SLAB iSlab, ref int intCut)
        {

            // Stays null when glTHKGRP is empty, which leaves the single-width side out of the
            // comparison below.
            TB_PLATE_GRP_THKGRP TPGT = null;
            // ResetGrpInfo runs before the getTpg calls on every pass, recursive ones included.
            if (glTHKGRP.Count > 0)
            {
                //演算法1         
                ResetGrpInfo(iSlab);
                //頭板安排解析
                if (iSlab.VAC_FLG == "0")
                {                   
                    // Only slabs with VAC_FLG "0" try mode 1 first; if that yields nothing, or the
                    // slab has any other flag, mode 0 is tried.
                    getTpg(ref TPGT, glTHKGRP, iSlab, 1);
                }
                //頭板安排解析
                if (TPGT == null)
                    getTpg(ref TPGT, glTHKGRP, iSlab, 0);
            }
            TB_PLATE_GRP TPG_PZ = null;
            // Reads the class-level double-width list, not a parameter; when it is empty TPG_PZ
            // stays null and only the single-width result can be used.
            if (gltTbPlatePzGrp.Count> 0)
            {
                //演算法1         
                ResetGrpInfoPz(iSlab);              
                //頭板安排解析
                getTpgPz(ref TPG_PZ, gltTbPlatePzGrp, iSlab);
            }
            
            // With no candidate from either side nothing is applied and no recursion happens,
            // which ends the loop once groups run out.
            if (TPG_PZ == null && TPGT == null)
            {
                
            }
            else
            {
                //雙寬有最佳解
                if (TPGT != null && TPG_PZ != null)
                {
                    decimal dDtm;
                    DateTime emptyDt = DateTime.Now;
                    emptyDt = emptyDt.AddDays(7.0);
                    // The threshold is today plus seven days as a yyyyMMdd number, so comparing it
                    // with CUST_DEL_TO_DATE as decimals orders dates chronologically; a group due
                    // before it counts as urgent.
                    dDtm = Convert.ToDecimal(emptyDt.ToString("yyyyMMdd"));
                    // Decision order when both exist: a side holding first-flag orders wins if the
                    // other has none; otherwise urgency decides, with both urgent picking the
                    // earlier due date (a tie goes to double-width), and one urgent side beating a
                    // non-urgent one.
                    if ((from p in TPGT.TPF_TMP
                         where p.Order.FIRST_FLG == "1"
                         select p).Count() > 0
                        && (from p in TPG_PZ.CRU_PIEs_TMP
                            where p.Order.FIRST_FLG == "1"
                            select p).Count() == 0)
                    {

                        SetCutSlabInfo(TPGT, iSlab, ref intCut);

                    }
                    else if ((from p in TPGT.TPF_TMP
                              where p.Order.FIRST_FLG == "1"
                              select p).Count() == 0
                       && (from p in TPG_PZ.CRU_PIEs_TMP
                           where p.Order.FIRST_FLG == "1"
                           select p).Count() > 0)
                    {
                        SetCutSlabInfoDouble(TPG_PZ, iSlab, ref intCut);
                    }
                    else if (Convert.ToDecimal(TPGT.CUST_DEL_TO_DATE) < dDtm
                        && Convert.ToDecimal(TPG_PZ.CUST_DEL_TO_DATE) < dDtm)
                    {
                        //都 急單 
                        if (Convert.ToDecimal(TPGT.CUST_DEL_TO_DATE) < Convert.ToDecimal(TPG_PZ.CUST_DEL_TO_DATE))
                        {
                            //單寬
                            SetCutSlabInfo(TPGT, iSlab, ref intCut);
                        }
                        else
                        {
                            //雙寬
                            SetCutSlabInfoDouble(TPG_PZ, iSlab, ref intCut);
                        }
                    }
                    else if (Convert.ToDecimal(TPGT.CUST_DEL_TO_DATE) < dDtm
                        && Convert.ToDecimal(TPG_PZ.CUST_DEL_TO_DATE) > dDtm)
                    {//單寬急單雙寬常規
                        //單寬
                        SetCutSlabInfo(TPGT, iSlab, ref intCut);
                    }
                    else if (Convert.ToDecimal(TPGT.CUST_DEL_TO_DATE) > dDtm
                        && Convert.ToDecimal(TPG_PZ.CUST_DEL_TO_DATE) < dDtm)
                    {//單寬常規雙寬急單
                        //雙寬                                
                        SetCutSlabInfoDouble(TPG_PZ, iSlab, ref intCut);
                    }
                    else
                    {//都不是急單
                        // Reached when neither is urgent, and also when either due date equals the
                        // threshold exactly, since that matches neither < nor >. Double-width wins
                        // here if its group grade matches the slab while no single-width GRP_TMP
                        // entry does.
                        if ((from q in TPGT.GRP_TMP
                             where q.STLGRD == iSlab.STLGRD
                             select q).Count() == 0
                            && TPG_PZ.STLGRD == iSlab.STLGRD)
                        {
                            //雙 
                            //雙寬
                            SetCutSlabInfoDouble(TPG_PZ, iSlab, ref intCut);
                        }
                        else if ((from q in TPGT.GRP_TMP
                                  where q.STLGRD == iSlab.STLGRD
                                  select q).Count() > 0
                            && TPG_PZ.STLGRD != iSlab.STLGRD)
                        {//單
                            SetCutSlabInfo(TPGT, iSlab, ref intCut);

                        }
                        else
                        {//都有匹配鋼種
                            // Both or neither side match the grade: the larger decTpfWgt decides,
                            // and a tie goes to double-width because the comparison is strict.
                            if (TPGT.decTpfWgt > TPG_PZ.decTpfWgt)
                            {
                                //單寬
                                SetCutSlabInfo(TPGT, iSlab, ref intCut);
                            }
                            else
                            {
                                //雙寬
                                SetCutSlabInfoDouble(TPG_PZ, iSlab, ref intCut);
                            }
                        }
                    }
                }
                else
                {

                    // Only one side has a candidate here, so at most one of the two calls below
                    // runs.
                    if (TPGT != null)
                    {
                        SetCutSlabInfo(TPGT, iSlab, ref intCut);
                    }
                    if (TPGT == null && TPG_PZ != null)
                    {

                        SetCutSlabInfoDouble(TPG_PZ, iSlab, ref intCut);
                    }
                }
                var yeehaa = glFbSlabDes_T.Count();
                // Recursion ends once REM_LEN falls in [-3, 2000] or a pass finds no group;
                // otherwise the whole search repeats on the same slab. For example REM_LEN 5000
                // recurses, 1500 stops, -10 recurses.
                if(iSlab.REM_LEN >= (-3) && iSlab.REM_LEN <= 2000)//-3>=剩餘長度<=2000
                {
                }
                else
                {
                    recPlateGrp(glTHKGRP, iSlab, ref intCut);
                }
            }
           
        }
        /// <summary>
        /// Assigns TPG through a cascade: each later query runs only while the earlier ones found
        /// nothing, so the first matching tier wins even if a later tier holds a heavier group.
        /// </summary>
        public static void getTpgPz(ref TB_PLATE_GRP TPG, IList<TB_PLATE_GRP> gltTbPlatePzGrp, TB_SLAB iSlab)
        {
            // Filters shared by every tier: a nonempty CRU_PIEs_ACT, a slab covering 1600 by 3900
            // in either orientation, ChkDiffStdl "1", CAL_WID below slab width + 5, and nonzero
            // RATE. The width test parses as (WID − CAL_WID ≤ CAL_WID1 and AddLen 20) or AddLen
            // 50, so AddLen 50 skips the gap limit: slab 2000 with CAL_WID 1900 leaves a gap of
            // 100 that must be within CAL_WID1 only when AddLen is 20. This first tier needs a
            // first-flag piece and has no due-date limit.
            TPG = gltTbPlatePzGrp.Where(p => p.CRU_PIEs_ACT.Count() > 0
            && (p.SLAB_LEN >= 1600 && p.SLAB_WID >= 3900
            || p.SLAB_LEN >= 3900 && p.SLAB_WID >= 1600) &&
            p.ChkDiffStdl == "1" &&
            (from q in p.CRU_PIEs_TMP
             where q.Order.FIRST_FLG == "1"
             select q).Count() > 0 &&
             (((iSlab.WID - p.CAL_WID) <= CAL_WID1) && AddLen == 20 || AddLen == 50) &&
            p.CAL_WID < (iSlab.WID + 5) &&
            p.RATE != 0
            ).OrderByDescending(p => p.decTpfWgt).ThenBy(p => p.CUST_DEL_TO_DATE).FirstOrDefault();

            #region 加判斷本寬度有否安排過該鋼種
            if (TPG == null)
            {
                // Tier two: a CRU_PIEs_TMP piece of the slab's steel grade, with the group due
                // before today plus seven days; ranking stays highest decTpfWgt, then ascending
                // CUST_DEL_TO_DATE.
                TPG = gltTbPlatePzGrp.Where(p => p.CRU_PIEs_ACT.Count() > 0
                && (p.SLAB_LEN >= 1600 && p.SLAB_WID >= 3900
                || p.SLAB_LEN >= 3900 && p.SLAB_WID >= 1600) &&
                p.ChkDiffStdl == "1" && (from q in p.CRU_PIEs_TMP
                                         where q.STLGRD == iSlab.STLGRD
                                         select q).Count() > 0 &&
                 (((iSlab.WID - p.CAL_WID) <= CAL_WID1) && AddLen == 20 || AddLen == 50) &&
                p.CAL_WID < (iSlab.WID + 5) &&
                p.RATE != 0
                && Convert.ToDecimal(p.CUST_DEL_TO_DATE)
                < Convert.ToDecimal(DateTime.Now.AddDays(7).ToString("yyyyMMdd"))).OrderByDescending(p => p.decTpfWgt).ThenBy(p => p.CUST_DEL_TO_DATE).FirstOrDefault();
            }
            #endregion
            #region 寬度一致優先 
            if (TPG == null)
            {
                // Tier three: a piece whose order number begins "OM8", under the same due-date
                // limit.
                TPG = gltTbPlatePzGrp.Where(p => p.CRU_PIEs_ACT.Count() > 0
               && (p.SLAB_LEN >= 1600 && p.SLAB_WID >= 3900
               || p.SLAB_LEN >= 3900 && p.SLAB_WID >= 1600) &&
               p.ChkDiffStdl == "1"&&
                (from q in p.CRU_PIEs_TMP
                                         where q.ORD_NO.StartsWith("OM8")
                                         select q).Count() > 0 &&
               p.CAL_WID < (iSlab.WID + 5) &&
                (((iSlab.WID - p.CAL_WID) <= CAL_WID1) && AddLen == 20 || AddLen == 50) &&
               p.RATE != 0
               && Convert.ToDecimal(p.CUST_DEL_TO_DATE)
               < Convert.ToDecimal(DateTime.Now.AddDays(7).ToString("yyyyMMdd"))).OrderByDescending(p => p.decTpfWgt).ThenBy(p => p.CUST_DEL_TO_DATE).FirstOrDefault();

            }
            #endregion
            #region 加寬度有先搜尋鋼種
            if (TPG == null)
            {
                // Tier four: groups with VAC_FLG "1" due within the seven-day window.
                TPG = gltTbPlatePzGrp.Where(p => p.CRU_PIEs_ACT.Count() > 0
                && (p.SLAB_LEN >= 1600 && p.SLAB_WID >= 3900
                || p.SLAB_LEN >= 3900 && p.SLAB_WID >= 1600) &&
               p.CAL_WID < (iSlab.WID + 5) &&
               p.ChkDiffStdl == "1" && p.VAC_FLG == "1" &&
             Convert.ToDecimal(p.CUST_DEL_TO_DATE)
             < Convert.ToDecimal(DateTime.Now.AddDays(7).ToString("yyyyMMdd")) &&
               (((iSlab.WID - p.CAL_WID) <= CAL_WID1) && AddLen == 20 || AddLen == 50) &&
              p.RATE != 0).OrderByDescending(p => p.decTpfWgt).ThenBy(p => p.CUST_DEL_TO_DATE).FirstOrDefault();
            }
            #endregion
            #region 加月份判斷 20220906
             if (TPG == null)
            {
                // Tier five: no piece whose order STDSPEC is "NMXY"; this one checks CRU_PIEs
                // rather than CRU_PIEs_TMP.
                TPG = gltTbPlatePzGrp.Where(p => p.CRU_PIEs_ACT.Count() > 0
                && (p.SLAB_LEN >= 1600 && p.SLAB_WID >= 3900
                || p.SLAB_LEN >= 3900 && p.SLAB_WID >= 1600) &&
               p.CAL_WID < (iSlab.WID + 5) &&
               p.ChkDiffStdl == "1" &&
                (from q in p.CRU_PIEs
                 where q.Order.STDSPEC == "NMXY"
                 select q).Count() == 0
             && Convert.ToDecimal(p.CUST_DEL_TO_DATE)
             < Convert.ToDecimal(DateTime.Now.AddDays(7).ToString("yyyyMMdd")) &&
               (((iSlab.WID - p.CAL_WID) <= CAL_WID1) && AddLen == 20 || AddLen == 50) &&
              p.RATE != 0).OrderByDescending(p => p.decTpfWgt).ThenBy(p => p.CUST_DEL_TO_DATE).FirstOrDefault();
            }
            #endregion
            #region 加訂單寬度 鋼種
            if (TPG == null)
            {
                // From here on the gap limit uses CAL_WID instead of CAL_WID1 and the due-date
                // limit is dropped; this tier repeats the steel-grade match.
                TPG = gltTbPlatePzGrp.Where(p => p.CRU_PIEs_ACT.Count() > 0
                && (p.SLAB_LEN >= 1600 && p.SLAB_WID >= 3900
                || p.SLAB_LEN >= 3900 && p.SLAB_WID >= 1600) &&
               p.CAL_WID < (iSlab.WID + 5) &&
               p.ChkDiffStdl == "1" && (from q in p.CRU_PIEs_TMP
                                        where q.STLGRD == iSlab.STLGRD
                                        select q).Count() > 0 &&
               (((iSlab.WID - p.CAL_WID) <= CAL_WID && AddLen == 20 || AddLen == 50) &&
              p.RATE != 0)).OrderByDescending(p => p.decTpfWgt).ThenBy(p => p.CUST_DEL_TO_DATE).FirstOrDefault();
            }
            #endregion
            #region 加訂單寬度 鋼種
            if (TPG == null)
            {
                // Repeats the "OM8" order test under the CAL_WID gap limit.
                TPG = gltTbPlatePzGrp.Where(p => p.CRU_PIEs_ACT.Count() > 0
              && (p.SLAB_LEN >= 1600 && p.SLAB_WID >= 3900
              || p.SLAB_LEN >= 3900 && p.SLAB_WID >= 1600) &&
              p.CAL_WID < (iSlab.WID + 5) &&
              p.ChkDiffStdl == "1" &&
                (from q in p.CRU_PIEs_TMP
                 where q.ORD_NO.StartsWith("OM8")
                 select q).Count() > 0 &&
               (((iSlab.WID - p.CAL_WID) <= CAL_WID && AddLen == 20 || AddLen == 50) &&
              p.RATE != 0)).OrderByDescending(p => p.decTpfWgt).ThenBy(p => p.CUST_DEL_TO_DATE).FirstOrDefault();
            }
            #endregion
            #region 加寬度 真空
            if (TPG == null)
            {
                // Repeats the VAC_FLG "1" test without a due date.
                TPG = gltTbPlatePzGrp.Where(p => p.CRU_PIEs_ACT.Count() > 0
              && (p.SLAB_LEN >= 1600 && p.SLAB_WID >= 3900
              || p.SLAB_LEN >= 3900 && p.SLAB_WID >= 1600) &&
              p.CAL_WID < (iSlab.WID + 5) &&
              p.ChkDiffStdl == "1" && p.VAC_FLG == "1" &&
               (((iSlab.WID - p.CAL_WID) <= CAL_WID && AddLen == 20 || AddLen == 50) &&
              p.RATE != 0)).OrderByDescending(p => p.decTpfWgt).ThenBy(p => p.CUST_DEL_TO_DATE).FirstOrDefault();
            }
            #endregion
            #region 加寬度 排除NMXY
            if (TPG == null)
            {
                // Repeats the NMXY exclusion without a due date.
                TPG = gltTbPlatePzGrp.Where(p => p.CRU_PIEs_ACT.Count() > 0
              && (p.SLAB_LEN >= 1600 && p.SLAB_WID >= 3900
              || p.SLAB_LEN >= 3900 && p.SLAB_WID >= 1600) &&
              p.CAL_WID < (iSlab.WID + 5) &&
              p.ChkDiffStdl == "1" &&
                (from q in p.CRU_PIEs
                 where q.Order.STDSPEC == "NMXY"
                 select q).Count() == 0 &&
               (((iSlab.WID - p.CAL_WID) <= CAL_WID && AddLen == 20 || AddLen == 50) &&
              p.RATE != 0)).OrderByDescending(p => p.decTpfWgt).ThenBy(p => p.CUST_DEL_TO_DATE).FirstOrDefault();
            }
            #endregion
            #region 加寬度
            if (TPG == null)
            {
                // Last resort keeps only the shared filters; if nothing passes, TPG stays null and
                // recPlateGrp treats the double-width side as having no candidate.
                TPG = gltTbPlatePzGrp.Where(p => p.CRU_PIEs_ACT.Count() > 0
              && (p.SLAB_LEN >= 1600 && p.SLAB_WID >= 3900
              || p.SLAB_LEN >= 3900 && p.SLAB_WID >= 1600) &&
              p.CAL_WID < (iSlab.WID + 5) &&
              p.ChkDiffStdl == "1" &&
               (((iSlab.WID - p.CAL_WID) <= CAL_WID && AddLen == 20 || AddLen == 50) &&
              p.RATE != 0)).OrderByDescending(p => p.decTpfWgt).ThenBy(p => p.CUST_DEL_TO_DATE).FirstOrDefault();
            }
            #endregion
           
        }
    }
}
