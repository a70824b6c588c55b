/*
 * Builds candidate plate groupings for a slab by merging the pieces of compatible plate groups,
 * then sets each grouping's standard length, order length and crop size. Each CalWidThk method
 * takes every group in turn as a seed and deep-copies it. It then scans all groups narrowest first
 * and appends the pieces of each candidate that passes thickness, width and piece checks, stopping
 * after eight merges per seed. A merged copy narrows THK_MIN/THK_MAX to the shared range and keeps
 * the larger CAL_THK, and only seeds with at least one merge are returned. CutLossCheck handles a
 * bag of groups in parallel, reading PLATELEN_ADJ by plant, item and thickness to pick a standard
 * length, and falls back to the slab's maximum length when a chosen length exceeds the length
 * range or the group is wider than its target width.
 */
using Google.OrTools.Sat;
using log4net;
using SlabHandle.Enity;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace SlabHandle
{
    public partial class SlabWidThkControler
    {
        #region CalWidThk 若片料出現未劃入之Slab尋找符合條件Slab進行調整尺寸



        /// <summary>
        /// 若片料出現未劃入之Slab尋找符合條件Slab進行調整尺寸
        /// </summary>
        /// <param name="tSlab"></param>
        /// <param name="ltTbPlateUseGrp"></param>
        public static List<TB_PLATE_GRP> CalWidThkList(TB_SLAB tSlab, List<TB_PLATE_GRP> ltTbPlateUseGrp, decimal MODE)
        {
            #region
            // Under the KC4 type every check below is skipped, and the result comes entirely from
            // Orks_Thk_Jhegh on a new controller instance.
            if (Parm.type == "KC4")
            {
                var ttretrun
                = new
                SlabWidThkControler().
                Orks_Thk_Jhegh(tSlab, ltTbPlateUseGrp);
                return ttretrun;
            }
            #endregion
            // Merging runs only when the slab is at least as wide as the limit GetMaxWidth returns
            // for its width, or when MODE is 1; otherwise the empty list is returned.
            decimal GetMaxWidth = Mod.SlabWidThkControler.SlabWidThkControler.GetMaxWidth(tSlab.WID);
            List<CP_TELMEREX_CHMC_SL> cP_NISCOs = new List<CP_TELMEREX_CHMC_SL>();
            List<TB_PLATE_GRP> list = new List<TB_PLATE_GRP>();
            if (tSlab.WID >= GetMaxWidth || MODE == 1)
            {

                foreach (var glt in ltTbPlateUseGrp)
                {
                    // Counts qualifying candidates for this seed; it drives both the cap of eight
                    // merges and whether the seed's copy is returned.
                    decimal AddCount = 0;

                    // Spec rows for plant C2 and the slab's steel grade whose thickness band holds
                    // the seed thickness, exclusive at the bottom and inclusive at the top;
                    // rebuilt per seed because it depends on glt.THK.
                    cP_NISCOs = glCpTelmerexChmcSl.Where(p => p.ZZ_PLT == "C2" && p.STLGRD == tSlab.STLGRD && p.THK_MIN < glt.THK && p.THK_MAX >= glt.THK).ToList();
                    TB_PLATE_GRP tpg = new TB_PLATE_GRP();

                    // The seed is deep-copied so that appending pieces and narrowing the range
                    // leave glt as it was, since glt is still read as a candidate when other
                    // groups are the seed.
                    tpg = glt.DeepCopy();
                    
                    // Candidates are taken narrowest first, so when the cap of eight is reached
                    // the narrower qualifying groups have already been merged.
                    foreach (var lt in ltTbPlateUseGrp.OrderBy(r => r.WID))
                    {
                        // With MODE 0 only groups of exactly the seed's width are merged; MODE 1
                        // lets any width inside the windows below through.
                        if (MODE == 0)
                        {
                            //如果scan的CRU小於生成出來的CRU 重新生成
                            if (lt.WID != glt.WID)
                            {
                                continue;
                            }
                        }

                        //去除不同尺寸
                        if (glt.TRIM_FL == "4" && lt.TRIM_FL != "4")
                        {
                            continue;
                        }
                        //相同尺寸不拼
                        if (lt.GRP_ID == glt.GRP_ID)
                        {
                            continue;
                        }

                        // When both groups hold only D pieces (an empty piece list also counts,
                        // since All is true on empty), the candidate must be at most 100 narrower
                        // than the seed, e.g. a seed of width 2000 accepts 1900 to 2000.
                        if (glt.CRU_PIEs.All(r => r.CRU_KND == "D") && lt.CRU_PIEs.All(r => r.CRU_KND == "D") == true)
                        {
                            if (lt.WID <= glt.WID && lt.WID >= glt.WID - 100)
                            {

                            }
                            else
                            {
                                continue;
                            }

                        }
                        // Intersection of the copy's accumulated range and the candidate's range:
                        // copy 20–25 with candidate 22–30 gives 22–25.
                        decimal THK_MIN = tpg.THK_MIN > lt.THK_MIN ? tpg.THK_MIN : lt.THK_MIN;
                        decimal THK_MAX = tpg.THK_MAX < lt.THK_MAX ? tpg.THK_MAX : lt.THK_MAX;
                        // Only when the ranges differ, the candidate is dropped if the overlap is
                        // narrower than the converted 0.6 tolerance or lies wholly outside the
                        // seed's original range; identical ranges always pass.
                        if (tpg.THK_MIN != lt.THK_MIN || tpg.THK_MAX != lt.THK_MAX)
                        {
                            //片料範圍差異
                            if (THK_MAX - THK_MIN < ConverDataToDecimal(0.6) || glt.THK_MAX < lt.THK_MIN || glt.THK_MIN > lt.THK_MAX)
                            {
                                continue;
                            }
                        }
                        // A seed with B pieces needs a candidate with B pieces, and a seed with no
                        // D pieces refuses a candidate that has any; && binds tighter than ||, so
                        // these are two separate rejections.
                        if (glt.CRU_PIEs.Where(r => r.CRU_KND == "B").Count() > 0 && lt.CRU_PIEs.Where(r => r.CRU_KND == "B").Count() == 0 || glt.CRU_PIEs.Where(r => r.CRU_KND == "D").Count() == 0 && lt.CRU_PIEs.Where(r => r.CRU_KND == "D").Count() > 0)
                        {
                            continue;
                        }


                        // Main gate: candidate thickness within the converted 0.6 either side of
                        // the seed's, and width from 400 below up to the seed's width, e.g. seed
                        // 2000 takes candidates 1600 to 2000.
                        if (glt.THK - ConverDataToDecimal(0.6) <= lt.THK && glt.THK + ConverDataToDecimal(0.6) >= lt.THK
                            && lt.WID <= glt.WID
                            && lt.WID >= glt.WID - 400
                            )
                        {
                            // Each rule group below can only turn Add on, so one passing rule is
                            // enough to merge the candidate.
                            bool Add = false;

                            #region 資料檢查
                            //檢查LINE TRIM CROP

                            if (tpg.CRU_PIEs.Where(d => d.EST_LV != "OK").Count() == 0 && lt.STLGRD == tSlab.STLGRD)
                            {
                                Add = true;
                            }

                            // A group count of 1 means every piece in the copy, including pieces
                            // merged earlier, shares one EST_LV value, whatever it is; with the
                            // same STDSPEC and ChkDiffStdl "1" on the candidate that admits it.
                            if (tpg.CRU_PIEs.GroupBy(x => x.EST_LV).Count() == 1 && lt.STDSPEC == glt.STDSPEC && lt.ChkDiffStdl == "1")
                            {
                                Add = true;
                            }

                            // Class flag of the seed's own spec in the grade list; it stays empty
                            // when the seed spec has no row, and the checks below then look for
                            // rows whose CLASS_FL is empty.
                            string strCLASS_FL = string.Empty;
                            if (cP_NISCOs.Where(q => q.STDSPEC == glt.STDSPEC).Count() > 0)
                            {
                                strCLASS_FL = cP_NISCOs.Where(q => q.STDSPEC == glt.STDSPEC).FirstOrDefault().CLASS_FL;
                            }



                            // Applies only when every piece already in the copy and the
                            // candidate's spec all have rows of that class, which also guarantees
                            // the FirstOrDefault lookups inside find a row.
                            if (tpg.CRU_PIEs.All(p => cP_NISCOs.Where(q => q.STDSPEC == p.Order.STDSPEC && q.CLASS_FL == strCLASS_FL).Count() > 0) &&
                                cP_NISCOs.Where(q => q.STDSPEC == lt.STDSPEC && q.CLASS_FL == strCLASS_FL).Count() > 0
                                )
                            {
                                // ints ends as the lowest STL_SEQ among the candidate and all
                                // pieces in the copy; e.g. candidate 3 and pieces 5 and 2 give 2.
                                int ints = cP_NISCOs.Where(q => q.STDSPEC == lt.STDSPEC && q.CLASS_FL == strCLASS_FL).FirstOrDefault().STL_SEQ;
                                foreach (TB_PLATE_FIC tpf in tpg.CRU_PIEs)
                                {
                                    ints = cP_NISCOs.Where(q => q.STDSPEC == tpf.Order.STDSPEC && q.CLASS_FL == strCLASS_FL).FirstOrDefault().STL_SEQ > ints ? ints : cP_NISCOs.Where(q => q.STDSPEC == tpf.Order.STDSPEC && q.CLASS_FL == strCLASS_FL).FirstOrDefault().STL_SEQ;

                                }
                                // The candidate is accepted when its own STL_SEQ is that minimum
                                // and it carries ChkDiffStdl "1".
                                if (ints == cP_NISCOs.Where(q => q.STDSPEC == lt.STDSPEC && q.CLASS_FL == strCLASS_FL).FirstOrDefault().STL_SEQ)
                                {
                                    if (lt.ChkDiffStdl == "1")
                                    {
                                        Add = true;
                                    }
                                }
                                // It is also accepted when some piece holding the minimum STL_SEQ
                                // passes ChkDiffStdl against the slab.
                                if (tpg.CRU_PIEs.Where(p => cP_NISCOs.Where(q => q.STDSPEC == p.Order.STDSPEC && q.CLASS_FL == strCLASS_FL).FirstOrDefault().STL_SEQ == ints && ChkDiffStdl(tSlab, p.Order)).Count() > 0)
                                {
                                    Add = true;
                                }

                            }



                            if (Add)
                            {
                                //避免組合數量太大導致Timeout
                                AddCount++;
                                // AddCount is raised before merging, so the ninth qualifying
                                // candidate ends the scan without being merged; at most eight
                                // candidates join one seed.
                                if (AddCount > 8)
                                {
                                    break;
                                }
                                foreach (TB_PLATE_FIC t in lt.CRU_PIEs)
                                {
                                    TB_PLATE_FIC cru = CopyToModel<TB_PLATE_FIC, TB_PLATE_FIC>(t);
                                    tpg.CRU_PIEs.Add(cru);
                                }
                                // The narrowed range is written back, so later candidates for this
                                // seed are tested against the shrinking range, while CAL_THK keeps
                                // the larger value.
                                tpg.THK_MIN = THK_MIN;
                                tpg.THK_MAX = THK_MAX;
                                tpg.CAL_THK = tpg.CAL_THK > lt.CAL_THK ? tpg.CAL_THK : lt.CAL_THK;
                            }
                            #endregion
                        }
                    }
                    // Seeds that gained no candidate are left out of the result.
                    if (AddCount >= 1)
                    {
                        lock (lockObj)
                        {
                            list.Add(tpg);
                        }
                    }
                }
            }


            return list;
        }




        /// <summary>
        /// Same seed-and-candidate merge as CalWidThkList, but with no grade-spec sequence checks
        /// and a width window of 200. Candidates with B pieces are refused for seeds with D pieces,
        /// and admission also requires every piece in the copy to be OK and the candidate to share
        /// the slab's steel grade.
        /// </summary>
        public static List<TB_PLATE_GRP> CalWidThkReverCut(TB_SLAB tSlab, List<TB_PLATE_GRP> ltTbPlateUseGrp, decimal MODE)
        {

            decimal GetMaxWidth = Mod.SlabWidThkControler.SlabWidThkControler.GetMaxWidth(tSlab.WID);

            List<TB_PLATE_GRP> list = new List<TB_PLATE_GRP>();
            if (tSlab.WID >= GetMaxWidth || MODE == 1)
            {
                foreach (var glt in ltTbPlateUseGrp)
                {
                    decimal AddCount = 0;
                    TB_PLATE_GRP tpg = new TB_PLATE_GRP();

                    tpg = glt.DeepCopy();

                    foreach (var lt in ltTbPlateUseGrp.OrderBy(r => r.WID))
                    {
                        if (MODE == 0)
                        {
                            //如果scan的CRU小於生成出來的CRU 重新生成
                            if (lt.WID != glt.WID)
                            {
                                continue;
                            }
                        }

                        //去除不同尺寸
                        if (glt.TRIM_FL == "4" && lt.TRIM_FL != "4")
                        {
                            continue;
                        }
                        //TRIM只能拼LINE TRIM
                        if (glt.CRU_PIEs.Where(p => p.CRU_KND == "D").Count() > 0 && lt.CRU_PIEs.Where(Q => Q.CRU_KND == "B").Count() > 0)
                        {
                            continue;
                        }
                        //相同尺寸不拼
                        if (lt.GRP_ID == glt.GRP_ID)
                        {
                            continue;
                        }

                        if (glt.CRU_PIEs.All(r => r.CRU_KND == "D") && lt.CRU_PIEs.All(r => r.CRU_KND == "D") == true)
                        {
                            if (lt.WID <= glt.WID && lt.WID >= glt.WID - 100)
                            {

                            }
                            else
                            {
                                continue;
                            }

                        }
                        decimal THK_MIN = tpg.THK_MIN > lt.THK_MIN ? tpg.THK_MIN : lt.THK_MIN;
                        decimal THK_MAX = tpg.THK_MAX < lt.THK_MAX ? tpg.THK_MAX : lt.THK_MAX;
                        if (tpg.THK_MIN != lt.THK_MIN || tpg.THK_MAX != lt.THK_MAX)
                        {
                            //片料範圍差異
                            if (THK_MAX - THK_MIN < ConverDataToDecimal(0.6) || glt.THK_MAX < lt.THK_MIN || glt.THK_MIN > lt.THK_MAX)
                            {
                                continue;
                            }
                        }
                        // Rejects a candidate without D pieces when the seed has any, and
                        // separately a seed with B but no D meeting a candidate with D but no B;
                        // && binds tighter than ||.
                        if (glt.CRU_PIEs.Where(r => r.CRU_KND == "B").Count() > 0 && lt.CRU_PIEs.Where(r => r.CRU_KND == "B").Count() == 0 && glt.CRU_PIEs.Where(r => r.CRU_KND == "D").Count() == 0 && lt.CRU_PIEs.Where(r => r.CRU_KND == "D").Count() > 0 || (glt.CRU_PIEs.Where(r => r.CRU_KND == "D").Count() > 0 && lt.CRU_PIEs.Where(r => r.CRU_KND == "D").Count() == 0))
                        {
                            continue;
                        }


                        // Width window here is 200: seed 2000 accepts candidates from 1800 to
                        // 2000.
                        if (glt.THK - ConverDataToDecimal(0.6) <= lt.THK && glt.THK + ConverDataToDecimal(0.6) >= lt.THK
                            && lt.WID <= glt.WID
                            && lt.WID >= glt.WID - 200
                            )
                        {
                            bool Add = false;

                            #region 資料檢查
                            //檢查LINE TRIM CROP

                            if (tpg.CRU_PIEs.Where(d => d.EST_LV != "OK").Count() == 0 && lt.STLGRD == tSlab.STLGRD)
                            {
                                // Since every piece is OK at this point, a group count of 1 only
                                // means the copy is non-empty; the candidate then needs
                                // ChkDiffStdl "1" and a spec different from the seed's.
                                if (tpg.CRU_PIEs.GroupBy(x => x.EST_LV).Count() == 1 && lt.ChkDiffStdl == "1" && lt.STDSPEC != glt.STDSPEC)
                                {
                                    Add = true;
                                }
                                // Or some piece in the copy passes ChkDiffStdl against the
                                // candidate.
                                if (tpg.CRU_PIEs.Where(p => ChkDiffStdl(lt, p.Order)).Count() > 0)
                                {
                                    Add = true;
                                }



                                if (Add)
                                {
                                    //避免組合數量太大導致Timeout
                                    AddCount++;
                                    // Raised before merging, so at most eight candidates are
                                    // merged and the ninth ends the scan.
                                    if (AddCount > 8)
                                    {
                                        break;
                                    }
                                    foreach (TB_PLATE_FIC t in lt.CRU_PIEs)
                                    {
                                        TB_PLATE_FIC cru = CopyToModel<TB_PLATE_FIC, TB_PLATE_FIC>(t);
                                        tpg.CRU_PIEs.Add(cru);
                                    }
                                    // The copy keeps the narrowed thickness range and the larger
                                    // CAL_THK for the next candidates.
                                    tpg.THK_MIN = THK_MIN;
                                    tpg.THK_MAX = THK_MAX;
                                    tpg.CAL_THK = tpg.CAL_THK > lt.CAL_THK ? tpg.CAL_THK : lt.CAL_THK;
                                }
                            }
                            #endregion
                        }
                    }
                    if (AddCount >= 1)
                    {
                        lock (lockObj)
                        {
                            list.Add(tpg);
                        }
                    }
                }
            }


            return list;
        }


        /// <summary>
        /// 若片數跟EST片數無法確認問題,調整寬度
        /// </summary>
        /// <param name="tSlab"></param>
        /// <param name="ltTbPlateUseGrp"></param>
        public static List<TB_PLATE_GRP> CalWidThkCountChk(TB_SLAB tSlab, List<TB_PLATE_GRP> ltTbPlateUseGrp)
        {
            decimal GetMaxWidth = Mod.SlabWidThkControler.SlabWidThkControler.GetMaxWidth(tSlab.WID);
            List<CP_TELMEREX_CHMC_SL> cP_NISCOs = new List<CP_TELMEREX_CHMC_SL>();
            List<TB_PLATE_GRP> list = new List<TB_PLATE_GRP>();
            {
                // There is no slab-width or MODE gate here, and no trim, group-id, piece-kind or
                // range-overlap filter; only the thickness window and a 400 width window apply, so
                // a seed can be tested against itself.
                foreach (var glt in ltTbPlateUseGrp)
                {
                    decimal AddCount = 0;

                    cP_NISCOs = glCpTelmerexChmcSl.Where(p => p.ZZ_PLT == "C2" && p.STLGRD == tSlab.STLGRD && p.THK_MIN < glt.THK && p.THK_MAX >= glt.THK).ToList();
                    TB_PLATE_GRP tpg = new TB_PLATE_GRP();

                    tpg = glt.DeepCopy();
                    foreach (var lt in ltTbPlateUseGrp.OrderBy(r => r.WID))
                    {

                        // The range intersection is taken without the minimum-overlap check the
                        // other two methods apply.
                        decimal THK_MIN = tpg.THK_MIN > lt.THK_MIN ? tpg.THK_MIN : lt.THK_MIN;
                        decimal THK_MAX = tpg.THK_MAX < lt.THK_MAX ? tpg.THK_MAX : lt.THK_MAX;


                        if (glt.THK - ConverDataToDecimal(0.6) <= lt.THK && glt.THK + ConverDataToDecimal(0.6) >= lt.THK
                            && lt.WID <= glt.WID
                            && lt.WID >= glt.WID - 400
                            )
                        {
                            bool Add = false;

                            #region 資料檢查
                            //檢查LINE TRIM CROP

                            if (tpg.CRU_PIEs.Where(d => d.EST_LV != "OK").Count() == 0)
                            {

                                // With all pieces OK, a count of 1 means the copy is non-empty;
                                // the candidate also needs ChkDiffStdl "1" and a spec different
                                // from the seed's.
                                if (tpg.CRU_PIEs.GroupBy(x => x.EST_LV).Count() == 1 && lt.ChkDiffStdl == "1" && lt.STDSPEC != glt.STDSPEC)
                                {
                                    Add = true;
                                }

                                // The class flag comes from the candidate's own cP_NISCOs list,
                                // while the piece checks below use the list built for this seed
                                // from the slab grade.
                                string strCLASS_FL = string.Empty;
                                if (lt.cP_NISCOs.Where(q => q.STDSPEC == glt.STDSPEC).Count() > 0)
                                {
                                    strCLASS_FL = lt.cP_NISCOs.Where(q => q.STDSPEC == glt.STDSPEC).FirstOrDefault().CLASS_FL;
                                }



                                if (tpg.CRU_PIEs.All(p => cP_NISCOs.Where(q => q.STDSPEC == p.Order.STDSPEC && q.CLASS_FL == strCLASS_FL).Count() > 0) &&
                                    lt.cP_NISCOs.Where(q => q.STDSPEC == glt.STDSPEC && q.CLASS_FL == strCLASS_FL).Count() > 0)
                                {
                                    // The minimum starts from the candidate list's row for the
                                    // seed spec and takes in each piece's STL_SEQ; it is then
                                    // compared with the candidate list's row for the candidate
                                    // spec.
                                    int ints = lt.cP_NISCOs.Where(q => q.STDSPEC == glt.STDSPEC && q.CLASS_FL == strCLASS_FL).FirstOrDefault().STL_SEQ;
                                    foreach (TB_PLATE_FIC tpf in tpg.CRU_PIEs)
                                    {
                                        ints = cP_NISCOs.Where(q => q.STDSPEC == tpf.Order.STDSPEC && q.CLASS_FL == strCLASS_FL).FirstOrDefault().STL_SEQ > ints ? ints : cP_NISCOs.Where(q => q.STDSPEC == tpf.Order.STDSPEC && q.CLASS_FL == strCLASS_FL).FirstOrDefault().STL_SEQ;

                                    }
                                    if (ints == lt.cP_NISCOs.Where(q => q.STDSPEC == lt.STDSPEC && q.CLASS_FL == strCLASS_FL).FirstOrDefault().STL_SEQ)
                                    {
                                        if (lt.ChkDiffStdl == "1")
                                        {
                                            Add = true;
                                        }
                                    }
                                    if (tpg.CRU_PIEs.Where(p => ChkDiffStdl(lt, p.Order)).Count() > 0)
                                    {
                                        Add = true;
                                    }

                                }



                                if (Add)
                                {
                                    //避免組合數量太大導致Timeout
                                    AddCount++;
                                    // Raised before merging, so the ninth qualifying candidate
                                    // stops the scan unmerged.
                                    if (AddCount > 8)
                                    {
                                        break;
                                    }
                                    foreach (TB_PLATE_FIC t in lt.CRU_PIEs)
                                    {
                                        TB_PLATE_FIC cru = CopyToModel<TB_PLATE_FIC, TB_PLATE_FIC>(t);
                                        tpg.CRU_PIEs.Add(cru);
                                    }
                                    tpg.THK_MIN = THK_MIN;
                                    tpg.THK_MAX = THK_MAX;
                                    tpg.CAL_THK = tpg.CAL_THK > lt.CAL_THK ? tpg.CAL_THK : lt.CAL_THK;
                                }
                            }
                            #endregion
                        }
                    }
                    if (AddCount >= 1)
                    {
                        lock (lockObj)
                        {
                            list.Add(tpg);
                        }
                    }
                }
            }
            return list;
        }
        #endregion
        #region CutLossCheck 若片料小於規定則進行裁減
        /// <summary>
        /// 若片料小於規定則進行裁減
        /// </summary>
        /// <param name="tSlab">Slab</param>
        public static ConcurrentBag<TB_PLATE_GRP> CutLossCheck(TB_SLAB tSlab, ConcurrentBag<TB_PLATE_GRP> ltTbPlateUseGrp, DataTable PLATELEN_ADJ
            )
        {
            // Lock is shared by all parallel groups of this call; a new bag is built from the
            // input, the parameter is cleared, and the new bag is what gets returned.
            object Lock = new object();
            ConcurrentBag<TB_PLATE_GRP> bag = new ConcurrentBag<TB_PLATE_GRP>(ltTbPlateUseGrp);
            ltTbPlateUseGrp = null;

            // Table for the row scans further down, set only for KC4; for other types those scans
            // run zero times.
            var enumerable = Parm.type == "KC4" ? PLATELEN_ADJ : null;
            // Groups are handled concurrently, and each iteration writes only its own group's
            // fields and its own locals.
            Parallel.ForEach(bag, tpg =>
            {
                decimal cutLoss = 0;
                decimal STDLEN = 0;
                bool ReCreate = false;
                object LenLock = new object();
                decimal PITCH_LN = 0; //理論尺寸 EAP_SLAB_STD_CAL csv EP_PLATELEN_M swc
                decimal PRAC_LN = 0; //實際理論尺寸 EAP_SLAB_STD_OBS csv  EP_PLATELEN_M swc
                // Minimum crop: STD_LEN of the C2 row for item PLATELEN_M004 when the first piece
                // kind contains E, else PLATELEN_M003, whose band [min, max) holds the group
                // thickness, divided by 2000; e.g. 600 gives 0.3, a non-decimal cell gives 0.
                // First() needs at least one piece.
                decimal CRP_LOSS =
                #region
                 tpg.CRU_PIEs.First().CRU_KND.Contains("E")
                    ? PLATELEN_ADJ.AsEnumerable().FirstOrDefault(p => p.Field<string>("PLT") == "C2" &&
                            p.Field<string>("APLY_ITEM") == "PLATELEN_M004" && p.Field<decimal>("PROD_THK_MIN") <=
                            System.Convert.ToDecimal(tpg.THK) && p.Field<decimal>("PROD_THK_MAX") >
                            System.Convert.ToDecimal(tpg.THK))["STD_LEN"] is decimal CRP_LOSS0
                        ? CRP_LOSS0 / 2000
                        : 0
                    : PLATELEN_ADJ.AsEnumerable().FirstOrDefault(p => p.Field<string>("PLT") == "C2" &&
                            p.Field<string>("APLY_ITEM") == "PLATELEN_M003" && p.Field<decimal>("PROD_THK_MIN") <=
                            System.Convert.ToDecimal(tpg.THK) && p.Field<decimal>("PROD_THK_MAX") >
                            System.Convert.ToDecimal(tpg.THK))["STD_LEN"] is decimal CRP_LOSS1
                        ? CRP_LOSS1 / 2000
                        : 0;
                #endregion

                // Only groups no wider than their target width search for a length; wider groups
                // go straight to the slab-maximum fallback with cutLoss, PITCH_LN and PRAC_LN
                // still 0.
                if (tpg.WID <= tpg.TARGET_WID)
                //放大
                {
                    int MinNextNo = tSlab.SLB_LEN_MIN;
                    int MaxNextNo = tSlab.SLB_LEN_MAX;
                    int MinNextNo1 = 0;
                    int MaxNextNo1 = 0;
                    // Length range: the slab's limits when no piece is OK, otherwise the shortest
                    // to longest OK piece length clamped into the slab limits; e.g. OK lengths
                    // 8000 and 12000 with slab 9000–30000 give 9000–12000.
                    lock (Lock)
                    {

                        if (tpg.CRU_PIEs.Where(p => p.EST_LV == "OK").Count() == 0)
                        {
                            MinNextNo = tSlab.SLB_LEN_MIN;
                            MaxNextNo = tSlab.SLB_LEN_MAX;
                        }
                        else
                        {
                            MinNextNo = Convert.ToInt32(tpg.CRU_PIEs.Where(p => p.EST_LV == "OK").Min(p => p.LEN));
                            MaxNextNo = Convert.ToInt32(tpg.CRU_PIEs.Where(p => p.EST_LV == "OK").Max(p => p.LEN));
                            MinNextNo1 = MinNextNo;
                            MaxNextNo1 = MaxNextNo;
                            MinNextNo = MinNextNo < tSlab.SLB_LEN_MIN ? tSlab.SLB_LEN_MIN : MinNextNo;
                            MaxNextNo = MaxNextNo > tSlab.SLB_LEN_MAX ? tSlab.SLB_LEN_MAX : MaxNextNo;
                        }
                    }
                    decimal CAL_LEN = tpg.CAL_LEN;


                    // The computed length is floored to a whole number before it is compared with
                    // table lengths.
                    CAL_LEN = (decimal)Math.Floor((double)CAL_LEN);

                    // Tries each whole length No in the range, inclusive; an empty range runs
                    // nothing and leaves ReCreate false. LenLock makes iterations run one at a
                    // time but in no fixed order, so the fields left on the group come from
                    // whichever passing length ran last.
                    Parallel.For(MinNextNo, MaxNextNo + 1,
                    No =>
                    {
                        lock (LenLock)
                        {
                        #region
                        if (Parm.type == "KC4")
                        {
                            if (tpg.CRU_PIEs.First().CRU_KND.Contains("E"))
                            {
                                // Scans for a C2 PLATELEN_M004 row whose thickness band holds the
                                // group thickness; REF_LEN is used when it is above No, else
                                // 36000, and Stop ends the scan, though with several matching rows
                                // the winner is not fixed.
                                Parallel.For(0, enumerable?.Rows.Count ?? 0, (int i, ParallelLoopState state) =>
                                {
                                    if (!enumerable.Rows[i].Field<string>("PLT").Equals("C2") ||
                                        !enumerable.Rows[i].Field<string>("APLY_ITEM").Equals("PLATELEN_M004") ||
                                        enumerable.Rows[i].Field<decimal>("PROD_THK_MIN") > Convert.ToDecimal(tpg.THK) ||
                                        enumerable.Rows[i].Field<decimal>("PROD_THK_MAX") <= Convert.ToDecimal(tpg.THK))
                                        return;
                                    decimal REF_LEN =
                                            enumerable.Rows[i].Field<decimal>("REF_LEN") > No ? enumerable.Rows[i].Field<decimal>("REF_LEN") : 36000;
                                    STDLEN = REF_LEN;
                                    PITCH_LN = enumerable.Rows[i].Field<decimal>("STD_LEN");
                                    PRAC_LN = enumerable.Rows[i].Field<decimal>("REF_LEN");
                                    state.Stop();
                                });
                            }
                            else
                            {
                                // Same scan for item PLATELEN_M003.
                                Parallel.For(0, enumerable?.Rows.Count ?? 0, (int i, ParallelLoopState state) =>
                                {
                                    if (!enumerable.Rows[i].Field<string>("PLT").Equals("C2") ||
                                        !enumerable.Rows[i].Field<string>("APLY_ITEM").Equals("PLATELEN_M003") ||
                                        enumerable.Rows[i].Field<decimal>("PROD_THK_MIN") > Convert.ToDecimal(tpg.THK) ||
                                        enumerable.Rows[i].Field<decimal>("PROD_THK_MAX") <= Convert.ToDecimal(tpg.THK))
                                        return;
                                    decimal REF_LEN =
                                            enumerable.Rows[i].Field<decimal>("REF_LEN") > No ? enumerable.Rows[i].Field<decimal>("REF_LEN") : 36000;
                                    STDLEN = REF_LEN;
                                    PITCH_LN = enumerable.Rows[i].Field<decimal>("STD_LEN");
                                    PRAC_LN = enumerable.Rows[i].Field<decimal>("REF_LEN");
                                    state.Stop();
                                });
                            }
                        }
                        // For B groups narrower than 1650 cut from a slab of at least 1650,
                        // non-KC4 types take the first C2 row in the thickness band with REF_LEN
                        // above No, with no item filter; with no row, or under KC4 where window is
                        // null, STDLEN becomes 36000 and PITCH_LN and PRAC_LN follow it.
                        if (tpg.FX_GRP_ID == "B" && tpg.WID < 1650 && tSlab.WID >= 1650)
                        {
                            var window = (Parm.type != "KC4") ? PLATELEN_ADJ.AsEnumerable().FirstOrDefault(p => p.Field<string>("PLT") == "C2" &&
                                p.Field<decimal>("PROD_THK_MIN") <= Convert.ToDecimal(tpg.THK) &&
                                p.Field<decimal>("PROD_THK_MAX") > Convert.ToDecimal(tpg.THK)
                                && p.Field<decimal>("REF_LEN") > No) : null;
                            STDLEN = window?["REF_LEN"] is decimal REF_LEN ? REF_LEN : 36000;
                            PITCH_LN = (window?["STD_LEN"] is decimal STD_LEN ? STD_LEN : STDLEN);
                            PRAC_LN = (window?["REF_LEN"] is decimal PRAC_REF_LEN ? PRAC_REF_LEN : STDLEN);
                        }
                        else
                        {
                            // Otherwise non-KC4 types need a row whose REF_LEN equals No exactly;
                            // without one STDLEN keeps its earlier value (0 at first, or the KC4
                            // scan result), while PITCH_LN and PRAC_LN are reset to STDLEN.
                            var window = (Parm.type != "KC4") ? PLATELEN_ADJ.AsEnumerable().FirstOrDefault(p => p.Field<string>("PLT") == "C2" &&
                                p.Field<decimal>("PROD_THK_MIN") <= Convert.ToDecimal(tpg.THK) &&
                                p.Field<decimal>("PROD_THK_MAX") > Convert.ToDecimal(tpg.THK)
                                && p.Field<decimal>("REF_LEN") == No) : null;
                            STDLEN = (window?["REF_LEN"] is decimal REF_LEN ? REF_LEN : STDLEN);
                            PITCH_LN = (window?["STD_LEN"] is decimal STD_LEN ? STD_LEN : STDLEN);
                            PRAC_LN = (window?["REF_LEN"] is decimal PRAC_REF_LEN ? PRAC_REF_LEN : STDLEN);
                        }

                        // cutLoss is the larger of the length gap and the minimum crop; e.g.
                        // STDLEN 12000, CAL_LEN 11800 and CRP_LOSS 0.3 give 200.
                        cutLoss = STDLEN - CAL_LEN > CRP_LOSS ? STDLEN - CAL_LEN : CRP_LOSS;
                        #endregion
                        // A length whose gap is below the minimum crop writes nothing to the
                        // group, but cutLoss has already been updated and is what the fallback
                        // uses.
                        if (!(STDLEN - CAL_LEN >= CRP_LOSS)) return;
                        tpg.STD_LEN = STDLEN;
                        tpg.ORD_LEN = CAL_LEN;
                        tpg.CRP_SIZE = cutLoss;
                        tpg.PITCH_LN = PITCH_LN;
                        tpg.PRAC_LN = PRAC_LN;
                        // PTN_RMK is the integer part of the thickness text plus "-4", e.g. 25.4
                        // gives "25-4".
                        tpg.PTN_RMK = tpg.THK.ToString().Split('.')[0] + "-4";
                        tpg.USR = "DemoUser";
                        tpg.APLY_DEP = PCconfig.RGV_AP_DEP_8;
                        tpg.APLY_FCTY = "000";
                        tpg.APLY_LINE = "000";
                        // A chosen length above the top of the range marks the group for the
                        // fallback, which overwrites the values just written.
                        if (STDLEN > MaxNextNo)
                        {
                            ReCreate = true;
                        }
                        }
                    });
                    // Without such a length, the values from the last passing length stay and the
                    // group is finished.
                    if (!ReCreate)
                    {
                        return;
                    }
                }

                // Fallback: the standard length is the slab maximum and the order length is that
                // minus the last cutLoss, e.g. 30000 − 200 = 29800; only this path sets
                // PLATE_ORDER_Type to "2".
                tpg.STD_LEN = tSlab.SLB_LEN_MAX;
                tpg.ORD_LEN = tSlab.SLB_LEN_MAX - cutLoss;
                tpg.CRP_SIZE = cutLoss;
                tpg.PITCH_LN = PITCH_LN; //理論尺寸 EAP_SLAB_STD_CAL csv EP_PLATELEN_M swc
                tpg.PRAC_LN = PRAC_LN; //實際理論尺寸 EAP_SLAB_STD_OBS csv  EP_PLATELEN_M swc
                tpg.PTN_RMK = tpg.THK.ToString().Split('.')[0] + "-4";
                tpg.USR = "DemoUser";
                tpg.APLY_DEP = PCconfig.RGV_AP_DEP_8;
                tpg.APLY_FCTY = "000";
                tpg.APLY_LINE = "000";
                tpg.PLATE_ORDER_Type = "2";
            });
            // Returns the new bag, whose groups carry the fields set above.
            return bag;
        }
        #endregion
    }
}
