/*
 * Cuts a slab into plate groups and decides whether the resulting slab design is kept. recPlateGrp
 * repeatedly picks a group through getTpg and hands it to SavePlate. SavePlate copies the group
 * into gltTbPlateGrp_T, marks its plate codes in glLtPlate and glLtPlateFilter, lowers the order's
 * WGT_MIN and SUB_LACK, and shortens the slab's REM_LEN. CheckSizeKnd evens piece lengths and
 * spreads short leftovers over the cut groups. FilterSlabDesInfo adds a remainder row to
 * glFbSlabDes_T and undoes the slab's design when yield or rolled length fails. All of these work
 * on shared static lists, so each one sees what the earlier calls left behind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SOA.Persistent;
using log4net;
using SlabHandle.Enity;
using System.Data;
using Google.OrTools.Sat;
using Google.OrTools.LinearSolver;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace SlabHandle
{
    public partial class SlabWidThkControler
    {
        #region 按谱系规定
        /// <summary>
        /// Works on the groups already cut into gltTbPlateGrp_T in two passes. The first pass
        /// equalises piece lengths across uniform groups. The second adds a short slab leftover to
        /// the groups that can still take it.
        /// </summary>
        private static void CheckSizeKnd(TB_SLAB iSlab)
        {
            if (gltTbPlateGrp_T.Count > 1)
            {
                List<TB_PLATE_FIC> glPlateInfo = new List<TB_PLATE_FIC>();
                foreach (TB_PLATE_GRP tpg in gltTbPlateGrp_T)
                {
                    glPlateInfo.AddRange(tpg.CRU_PIEs_ACT);
                }
                // Each GroupBy must give exactly one distinct value, and the shared SIZE_KND must
                // be "02". An empty piece list gives zero groups, so the block is skipped and the
                // mean below never divides by zero.
                if (glPlateInfo.GroupBy(p => p.ORD_WID).Count() == 1 && glPlateInfo.GroupBy(p => p.Order.ORD_LEN_MIN).Count() == 1
                    && glPlateInfo.GroupBy(p => p.Order.ORD_LEN_MAX).Count() == 1 && glPlateInfo.GroupBy(p => p.Order.ORD_THK).Count() == 1
                    && glPlateInfo.GroupBy(p => p.Order.SIZE_KND).Count() == 1 && glPlateInfo.GroupBy(p => p.Order.SIZE_KND).FirstOrDefault().Key == "02")
                {
                    // Mean ordered length of all pieces, for example 6000, 6200 and 6400 give
                    // 6200.
                    decimal DecOrdLen = glPlateInfo.Sum(p => p.ORD_LEN) / glPlateInfo.Count();
                    // All pieces share ORD_LEN_MIN and ORD_LEN_MAX, so this is one window check.
                    // With a minimum of 5800 and a maximum of 6500, the mean must lie between 6000
                    // and 6400, so 6200 passes.
                    if (glPlateInfo.All(p => DecOrdLen >= p.Order.ORD_LEN_MIN + 200 && DecOrdLen <= p.Order.ORD_LEN_MAX - 100))
                    {
                        foreach (TB_PLATE_GRP tpg in gltTbPlateGrp_T)
                        {
                            decimal decSLAB_LEN = 0;
                            decimal decSLAB_WGT = 0;
                            decimal decLen = 0;
                            foreach (TB_PLATE_FIC p in tpg.CRU_PIEs_ACT)
                            {
                                p.ORD_LEN = DecOrdLen;
                            }
                            // GetPieceLen returns the group's maximum length and fills decSLAB_LEN
                            // and decLen through ref. The same decLen is used for both the head
                            // and the tail.
                            tpg.MAX_LEN = GetPieceLen(iSlab, tpg, ref decSLAB_LEN, ref decLen);
                            tpg.HEAD_LEN = decLen;
                            tpg.CAL_LEN = decSLAB_LEN;
                            tpg.TAIL_LEN = decLen;
                            // Weight is the product of the three dimensions, each divided by 1000,
                            // times 7.85. For example, 20 × 2500 × 30000 gives 0.02 × 2.5 × 30 ×
                            // 7.85 = 11.775.
                            tpg.MAX_WGT = tpg.CAL_THK / 1000 * (tpg.CAL_WID / 1000) * (tpg.MAX_LEN / 1000) * Convert.ToDecimal(7.85);
                            tpg.SLAB_WID = iSlab.WID;
                            // A rolled width narrower than the slab keeps the slab width, so only
                            // the thickness ratio scales the length. For example, MAX_LEN 30000
                            // with CAL_THK 20 on a 200 slab gives 3000. Otherwise the length comes
                            // from the weight over the slab's cross-section.
                            if (tpg.CAL_WID < iSlab.WID)
                            {
                                tpg.SLAB_LEN = tpg.MAX_LEN * tpg.CAL_THK / iSlab.THK;
                            }
                            else
                            {
                                tpg.SLAB_LEN = tpg.MAX_WGT / (Convert.ToDecimal(7.85) * (iSlab.THK / 1000) * (iSlab.WID / 1000)) * 1000;
                            }
                            // Enlarges the slab length to cover ScaleLoss percent. With ScaleLoss
                            // 2, 3000 becomes 3000 / 0.98 ≈ 3061.2.
                            tpg.SLAB_LEN = tpg.SLAB_LEN / (1 - ScaleLoss / 100);
                        }
                    }
                }
            }
            // Only leftovers strictly between 10 and 1600 are spread. Longer leftovers are handled
            // by further cutting.
            if (gltTbPlateGrp_T.Count > 0 && iSlab.REM_LEN > 10 && iSlab.REM_LEN < 1600)
            {
                // Equal share per group, so 900 over 3 groups is 300 each. A skipped group's share
                // stays in REM_LEN.
                decimal decChkRemLEN = iSlab.REM_LEN / gltTbPlateGrp_T.Count;
                foreach (TB_PLATE_GRP tpg in gltTbPlateGrp_T)
                {
                    // && binds tighter than ||, so slabs 150 thick or thinner cap at 4000, and
                    // every slab caps at 4500.
                    if (iSlab.THK <= 150 && tpg.SLAB_LEN + decChkRemLEN > 4000
                        || tpg.SLAB_LEN + decChkRemLEN > 4500)
                    {
                        continue;
                    }
                    // Slabs wider than 2800 also cap the group's slab length at 2800.
                    if (iSlab.WID > 2800 && tpg.SLAB_LEN + decChkRemLEN > 2800)
                    {
                        continue;
                    }
                    // Picks the as-roll length limit for plant "C2", for the slab grade or the "*"
                    // wildcard. Thickness must fall in [THK_MIN, THK_MAX) and width in
                    // [ASROLL_WID_MIN, ASROLL_WID_MAX). The descending sort on STLGRD decides
                    // which row wins when both match.
                    decimal decASROLL_LEN_MAX = glEpAsrollLenStd.Where(p => p.PLT == "C2"
                    && (p.STLGRD == iSlab.STLGRD
                    || p.STLGRD == "*")
                    &&
     (p.THK_MIN <= tpg.CAL_THK && p.THK_MAX > tpg.CAL_THK && p.ASROLL_WID_MIN <= tpg.WID && p.ASROLL_WID_MAX > tpg.WID)
                     ).OrderByDescending(p => p.STLGRD).FirstOrDefault().ASROLL_LEN_MAX;
                    decimal decSLAB_LEN = 0;
                    // Converts the lengthened slab back to rolled length. Continuing the example,
                    // (3061.2 + 300) × 0.98 × 200 / 20 ≈ 32940. The full width ratio is used
                    // unless the group is narrower and FL is "Y".
                    if (tpg.CAL_WID < iSlab.WID && tpg.FL == "Y")
                    {
                        decSLAB_LEN = (tpg.SLAB_LEN + decChkRemLEN) * (1 - ScaleLoss / 100) * iSlab.THK / tpg.CAL_THK;
                    }
                    else
                    {
                        decSLAB_LEN = (tpg.SLAB_LEN + decChkRemLEN) * (1 - ScaleLoss / 100) * iSlab.THK * iSlab.WID / (tpg.CAL_THK * tpg.CAL_WID);
                    }
                    // A group whose new rolled length would exceed the table limit keeps its old
                    // lengths.
                    if (decSLAB_LEN > decASROLL_LEN_MAX)
                    {
                        continue;
                    }
                    // Only accepted shares grow the group and leave REM_LEN.
                    tpg.SLAB_LEN += decChkRemLEN;
                    tpg.MAX_LEN = decSLAB_LEN;
                    tpg.MAX_WGT = tpg.CAL_THK / 1000 * (tpg.CAL_WID / 1000) * (tpg.MAX_LEN / 1000) * Convert.ToDecimal(7.85);
                    iSlab.REM_LEN -= decChkRemLEN;
                }
                // REM_WGT is recomputed from whatever length is left, even if no group accepted a
                // share.
                iSlab.REM_WGT = iSlab.THK / 1000 * (iSlab.WID / 1000) * (iSlab.REM_LEN / 1000) * Convert.ToDecimal(7.85);
            }

        }

        #endregion

        /// <summary>
        /// 验证金相结果是否符合要求
        /// </summary>
        /// <returns></returns>
        public static bool ChkStldStand(TB_SLAB iSlab, BP_ORDER_ITEM boi)
        {
            // A non-empty BEF_STLGRD replaces STLGRD for the direct grade match only. The
            // chemistry lookup below still uses STLGRD.
            if (!string.IsNullOrEmpty(iSlab.BEF_STLGRD))
            {
                // An exact grade match passes without any table lookup.
                if (iSlab.BEF_STLGRD == boi.STLGRD)
                {
                    return true;
                }
            }
            else
            {
                if (iSlab.STLGRD == boi.STLGRD)
                {
                    return true;
                }
            }
            // The thickness range here is open at THK_MIN and closed at THK_MAX, the reverse of
            // the as-roll table.
            IList<CP_TELMEREX_CHMC_SL> cpChmc = glCpTelmerexChmcSl.Where(p => p.ZZ_PLT == "C2" && p.STLGRD == iSlab.STLGRD
            && p.THK_MIN < boi.ORD_THK && p.THK_MAX >= boi.ORD_THK).ToList();

            // Passes when any matching row carries the order's STDSPEC; otherwise the decision
            // rests on ChkDiffStdl.
            if (cpChmc.Where(p => p.STDSPEC == boi.STDSPEC).Count() > 0
              || ChkDiffStdl(iSlab, boi))
            {
                return true;
            }
            else
                return false;

        }





        #region  20190904 check条件更改
        /// <summary>
        /// 按照成材率规则更改剩余量
        /// </summary>
        /// <param name="iSlab">板坯</param>
        /// <param name="intCut"></param>
        #endregion
        public static void FilterSlabDesInfo(TB_SLAB iSlab, ref int intCut)
        {
            // Judges the design rows for this slab in glFbSlabDes_T. It may add a remainder row,
            // then removes all of the slab's rows and frees their plate codes when yield or rolled
            // length fails. tp is a snapshot taken before any change.
            List<FP_SLAB_DES> tp = glFbSlabDes_T.Where(x => x.SLAB_NO == iSlab.SLAB_NO).ToList();
            // Despite its name, this sums WGT, not length, over rows whose SEQ and BLOCK_SEQ are
            // both not "00".
            decimal decFixLen = tp.Where(p => p.SEQ != "00" && p.BLOCK_SEQ != "00").Sum(q => q.WGT);
            // Length of the slab-level rows (SEQ and BLOCK_SEQ both "00") that are wider than
            // 1600.
            decimal decRemLen = tp.Where(p => p.SEQ == "00" && p.BLOCK_SEQ == "00" && p.WID > 1600).Sum(q => q.SLAB_LEN);
            decimal decStdWGT = iSlab.WGT;
            // If such rows exist and fall more than 200 short of the slab length, the yield base
            // is their own weight rather than the whole slab weight.
            if (decRemLen > 0 && iSlab.LEN - decRemLen > 200)
            {
                // For example, 8000 long, 2000 wide and 200 thick gives 8 × 2 × 0.2 × 7.85 =
                // 25.12.
                decStdWGT = decRemLen / 1000 * iSlab.WID / 1000 * iSlab.THK / 1000 * ConverDataToDecimal(7.85);
            }
            // A remainder row is added only for a leftover of at least 1600, and only when
            // something has already been cut. intCut 2 becomes 3 and SLAB_CUT_SEQ "03".
            if (iSlab.REM_LEN >= 1600 && intCut > 0)
            {
                //插入剩余量
                string curDate = date.ToString("yyyyMMdd");
                string curTime = date.ToString("HHmmss");
                intCut = intCut + 1;
                // The order number and item are copied from the slab's row with SLAB_CUT_SEQ "01"
                // at block and sequence "00".
                var tpRem = new FP_SLAB_DES
                {
                    SLAB_NO = iSlab.SLAB_NO,
                    BLOCK_SEQ = "00",
                    SEQ = "00",
                    SLAB_CUT_SEQ = intCut.ToString().PadLeft(2, Convert.ToChar("0")),
                    PROC_CD = "CAC",
                    BEF_PROC_CD = "CAC",
                    INS_DATE = curDate,
                    INS_TIME = curTime,
                    ORD_NO = glFbSlabDes_T.FirstOrDefault(p => p.SLAB_NO == iSlab.SLAB_NO
                    && p.SLAB_CUT_SEQ == "01" && p.BLOCK_SEQ == "00" && p.SEQ == "00").ORD_NO,
                    ORD_ITEM = glFbSlabDes_T.FirstOrDefault(p => p.SLAB_NO == iSlab.SLAB_NO
                    && p.SLAB_CUT_SEQ == "01" && p.BLOCK_SEQ == "00" && p.SEQ == "00").ORD_ITEM,
                    STLGRD = iSlab.STLGRD,
                    ORD_FL = "2",
                    PLT = "C2",
                    SLAB_LEN = iSlab.REM_LEN,
                    SLAB_WGT = iSlab.REM_WGT,
                    REM_LEN = iSlab.REM_LEN,
                    REM_WGT = iSlab.REM_WGT
                };
                //直接添加
                glFbSlabDes_T.Add(tpRem);
            }
            // Re-reads the slab's rows so a rollback also removes the remainder row just added.
            tp = glFbSlabDes_T.Where(x => x.SLAB_NO == iSlab.SLAB_NO).ToList();
            if (tp.Count() > 0)
            {
                // Yield is fixed weight over the base weight. For example, 16 / 25.12 ≈ 0.64 is at
                // or below 0.7, so the design is undone.
                if (decFixLen / decStdWGT <= new decimal(0.7))
                {
                    logger.Info("成材率：" + (decFixLen / decStdWGT * 100).ToString());
                    // Rollback removes every row of the slab, takes every code in glLtPlateFilter
                    // back out of glLtPlate, and restores the full length and weight.
                    foreach (FP_SLAB_DES ffst in tp)
                    {
                        glFbSlabDes_T.Remove(ffst);
                    }
                    foreach (string PL_CD in glLtPlateFilter)
                    {
                        glLtPlate.Remove(PL_CD);
                    }
                    iSlab.REM_LEN = iSlab.LEN;
                    iSlab.REM_WGT = iSlab.WGT;
                    logger.Info("已删除：" + iSlab.SLAB_NO + "==>");
                }
                // tp is a separate list, so this check still runs after a rollback. Removing rows
                // that are already gone just returns false.
                foreach (FP_SLAB_DES fst in tp)
                {
                    if (fst.BLOCK_SEQ != "00" || fst.SEQ != "00") continue;
                    // Same as-roll lookup as in CheckSizeKnd, applied to the row's own thickness
                    // and width.
                    var ltCpSpmis = glEpAsrollLenStd.Where(p => p.PLT == "C2" && (p.STLGRD == iSlab.STLGRD || p.STLGRD == "*")
            && (p.THK_MIN <= fst.THK && p.THK_MAX > fst.THK && p.ASROLL_WID_MIN <= fst.WID && p.ASROLL_WID_MAX > fst.WID)
            ).OrderByDescending(p => p.STLGRD).FirstOrDefault();
                    decimal decASROLL_LEN_MAX = ltCpSpmis.ASROLL_LEN_MAX;
                    decimal decLEN = fst.LEN;
                    // A slab-level row whose LEN exceeds the as-roll limit triggers the same full
                    // rollback.
                    if (decLEN > decASROLL_LEN_MAX)
                    {
                        //删除本单
                        logger.Info("长度大于：" + decASROLL_LEN_MAX.ToString() + "-" + decLEN.ToString());
                        foreach (FP_SLAB_DES ffst in tp)
                        {
                            glFbSlabDes_T.Remove(ffst);
                        }
                        foreach (string PL_CD in glLtPlateFilter)
                        {
                            glLtPlate.Remove(PL_CD);
                        }
                        iSlab.REM_LEN = iSlab.LEN;
                        iSlab.REM_WGT = iSlab.WGT;
                        logger.Info("已删除：" + iSlab.SLAB_NO + "==>");
                    }
                }
            }
            // With backMode 0, a leftover of 1600 or more discards the whole glFbSlabDes_T list,
            // not only this slab's rows. The slab is also dropped from glLtSlab and its codes are
            // freed.
            if (iSlab.REM_LEN >= 1600 && backMode == 0 && glFbSlabDes_T.Count > 0)
            {
                glFbSlabDes_T = new List<FP_SLAB_DES>();
                glLtSlab.Remove(iSlab.SLAB_NO);
                iSlab.REM_LEN = iSlab.LEN;
                iSlab.REM_WGT = iSlab.WGT;
                foreach (string PL_CD in glLtPlateFilter)
                {
                    glLtPlate.Remove(PL_CD);
                }
                logger.Info("挂回原单已删除：" + iSlab.SLAB_NO + "==>");
            }
        }

        #region 切割

        /// <summary>
        /// 切分板坯为板小组，剩余长度足够时继续切分
        /// </summary>
        /// <param name="ltTbPlateUseGrp">可用的板小组</param> 
        /// <param name="iSlab">板坯</param>
        /// <param name="intCut"></param>
        public static void recPlateGrp(IList<SlabHandle.Enity.TB_PLATE_GRP> ltTbPlateUseGrp, TB_SLAB iSlab, ref int intCut)
        {
            //一次切割后
            ResetGrpInfo(iSlab, 1);
            // An empty candidate list ends the recursion before anything is saved.
            if (ltTbPlateUseGrp.Count == 0)
            {
                return;
            }
            var TPG = new SlabHandle.Enity.TB_PLATE_GRP();
            // The getTpg calls are tried in order until one returns a group. Between 140 and 160
            // thick, for grades whose detail lacks "Ni", the tries are flag 1 then 0 with 10.
            // Between 210 and 230, they are 1/12, 0/12, 1/14, then 0/14. Other slabs try 1 with
            // 99999.
            if (iSlab.THK > 140 && iSlab.THK < 160 && !iSlab.STEEL_GRD_DETAIL.Contains("Ni"))
            {
                //140厚度剔除Ni类材料判断还可以再多切一块
                TPG = getTpg(ltTbPlateUseGrp, iSlab, 1, 10);
                if (TPG == null)
                {
                    TPG = getTpg(ltTbPlateUseGrp, iSlab, 0, 10);
                }
            }
            else if (iSlab.THK > 210 && iSlab.THK < 230)
            {
                TPG = getTpg(ltTbPlateUseGrp, iSlab, 1, 12);
                if (TPG == null)
                {
                    TPG = getTpg(ltTbPlateUseGrp, iSlab, 0, 12);
                }
                if (TPG == null)
                {
                    TPG = getTpg(ltTbPlateUseGrp, iSlab, 1, 14);
                }
                if (TPG == null)
                {
                    TPG = getTpg(ltTbPlateUseGrp, iSlab, 0, 14);
                }
            }
            else
            {
                TPG = getTpg(ltTbPlateUseGrp, iSlab, 1, 99999);
            }
            // Every band finally falls back to flag 0 with 99999 before giving up.
            if (TPG == null)
            {
                TPG = getTpg(ltTbPlateUseGrp, iSlab, 0, 99999);
            }
            if (TPG == null)
            {
                return;
            }

            // SavePlate shortens REM_LEN, which is what lets the recursion stop.
            SavePlate(iSlab, TPG);
            // Below 1600 no further group is tried. The recursive call passes the shared
            // gltTbPlateUseGrp, not the parameter list.
            if (iSlab.REM_LEN < 1600)
            {
                return;
            }
            //递归调用
            recPlateGrp(gltTbPlateUseGrp, iSlab, ref intCut);
        }

        /// <summary>
        /// 保存切割信息
        /// </summary>
        /// <param name="iSlab">板坯</param>
        /// <param name="TPG">切分出来的板小组</param>
        private static void SavePlate(TB_SLAB iSlab, SlabHandle.Enity.TB_PLATE_GRP TPG)
        {
            var tbPlateGrp = new TB_PLATE_GRP();
            // The group is stored as a deep copy, so later edits to TPG do not change the saved
            // group.
            tbPlateGrp = TPG.DeepCopy();
            gltTbPlateGrp_T.Add(tbPlateGrp);
            // Pieces with PL_CD "0" are skipped and neither update orders nor mark codes.
            foreach (TB_PLATE_FIC tpf in TPG.CRU_PIEs_TMP)
            {
                if (tpf.PL_CD != "0")
                {
                    //保存PL_CD
                    if (tpf.PL_CDs != null)
                    {
                        // A piece with PL_CDs stands for two plate codes. Both are marked used and
                        // remembered for rollback, and each is resolved to its own order.
                        glLtPlate.Add(tpf.PL_CDs[0]);
                        glLtPlate.Add(tpf.PL_CDs[1]);
                        glLtPlateFilter.Add(tpf.PL_CDs[0]);
                        glLtPlateFilter.Add(tpf.PL_CDs[1]);

                        var tbpfOne = glAllPlatePic.Where(p => p.PL_CD == tpf.PL_CDs[0]).FirstOrDefault();
                        var boiOne = gltOrder.Where(p => p.ORD_NO == tbpfOne.ORD_NO && p.ORD_ITEM == tbpfOne.ORD_ITEM).FirstOrDefault();

                        // SetSubNum gives the amount taken off the order's outstanding minimum
                        // weight for this length and width.
                        boiOne.WGT_MIN -= SetSubNum(boiOne, tpf.ORD_LEN, tpf.Order.ORD_WID);

                        var tbpfTwo = glAllPlatePic.Where(p => p.PL_CD == tpf.PL_CDs[1]).FirstOrDefault();
                        var boiTwo = gltOrder.Where(p => p.ORD_NO == tbpfTwo.ORD_NO && p.ORD_ITEM == tbpfTwo.ORD_ITEM).FirstOrDefault();

                        boiTwo.WGT_MIN -= SetSubNum(boiTwo, tpf.ORD_LEN, tpf.Order.ORD_WID);
                        // SUB_LACK is keyed "ORD_NO-ORD_ITEM". It drops by ORD_LEN − ORD_LEN_MIN
                        // plus 70 for "-THB" specs, or plus 200 otherwise; for example, 6200 −
                        // 5800 + 200 = 600. The spec is taken from tpf's order for both codes.
                        if (tpf.Order.SIZE_KND == "02")
                        {
                            if (tpf.Order.STDSPEC.Contains("-THB"))
                            {
                                SUB_LACK[tbpfOne.ORD_NO + "-" + tbpfOne.ORD_ITEM] -= tbpfOne.ORD_LEN - tbpfOne.Order.ORD_LEN_MIN + 70;
                                SUB_LACK[tbpfTwo.ORD_NO + "-" + tbpfTwo.ORD_ITEM] -= tbpfTwo.ORD_LEN - tbpfTwo.Order.ORD_LEN_MIN + 70;
                            }
                            else
                            {
                                SUB_LACK[tbpfOne.ORD_NO + "-" + tbpfOne.ORD_ITEM] -= tbpfOne.ORD_LEN - tbpfOne.Order.ORD_LEN_MIN + 200;
                                SUB_LACK[tbpfTwo.ORD_NO + "-" + tbpfTwo.ORD_ITEM] -= tbpfTwo.ORD_LEN - tbpfTwo.Order.ORD_LEN_MIN + 200;
                            }

                            // Once an order's minimum weight is met, all its still-unused pieces
                            // are marked used so they are not picked again.
                            if (boiOne.WGT_MIN <= 0)
                            {
                                foreach (TB_PLATE_FIC tp in glAllPlatePic.Where(p => p.ORD_NO == boiOne.ORD_NO && p.ORD_ITEM == boiOne.ORD_ITEM && !glLtPlate.Contains(p.PL_CD)).ToList())
                                {
                                    glLtPlate.Add(tp.PL_CD);
                                }
                            }
                            if (boiTwo.WGT_MIN <= 0)
                            {
                                foreach (TB_PLATE_FIC tp in glAllPlatePic.Where(p => p.ORD_NO == boiTwo.ORD_NO && p.ORD_ITEM == boiTwo.ORD_ITEM && !glLtPlate.Contains(p.PL_CD)).ToList())
                                {
                                    glLtPlate.Add(tp.PL_CD);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Single-code piece: the same order updates apply to its own order.
                        var boi = gltOrder.Where(p => p.ORD_NO == tpf.ORD_NO && p.ORD_ITEM == tpf.ORD_ITEM).FirstOrDefault();
                        boi.WGT_MIN -= SetSubNum(boi, tpf.ORD_LEN, tpf.Order.ORD_WID);
                        if (tpf.Order.SIZE_KND == "02")
                        {
                            if (tpf.Order.STDSPEC.Contains("-THB"))
                            {
                                SUB_LACK[tpf.ORD_NO + "-" + tpf.ORD_ITEM] -= tpf.ORD_LEN - tpf.Order.ORD_LEN_MIN + 70;
                            }
                            else
                            {
                                SUB_LACK[tpf.ORD_NO + "-" + tpf.ORD_ITEM] -= tpf.ORD_LEN - tpf.Order.ORD_LEN_MIN + 200;
                            }

                            // Also closes the order when none of its unused pieces has OVER_FLG
                            // "0".
                            if (boi.WGT_MIN <= 0 || glAllPlatePic.Where(p => p.ORD_NO == boi.ORD_NO && p.ORD_ITEM == boi.ORD_ITEM && !glLtPlate.Contains(p.PL_CD)
                               && p.OVER_FLG == "0").Count() == 0)
                            {
                                foreach (TB_PLATE_FIC tp in glAllPlatePic.Where(p => p.ORD_NO == boi.ORD_NO && p.ORD_ITEM == boi.ORD_ITEM && !glLtPlate.Contains(p.PL_CD)).ToList())
                                {
                                    glLtPlate.Add(tp.PL_CD);
                                }
                            }
                        }
                        glLtPlate.Add(tpf.PL_CD);
                        glLtPlateFilter.Add(tpf.PL_CD);
                    }
                    // For the three listed grades, a count per heat, thickness and spec is kept.
                    // An existing entry is incremented; a new one starts at 0.
                    if (tpf.STLGRD == "B20072NMQT9" || tpf.STLGRD == "B20072NMQT6" || tpf.STLGRD == "B19110M2CRA")
                    {
                        if (glAddPlateCount.Where(p => p.HEAT_NO == iSlab.HEAT_NO && p.THK == tpf.ORD_THK && p.aply_stdspec == tpf.Order.STDSPEC).Count() > 0)
                        {
                            glAddPlateCount.Where(p => p.HEAT_NO == iSlab.HEAT_NO && p.THK == tpf.ORD_THK && p.aply_stdspec == tpf.Order.STDSPEC).FirstOrDefault().COUNT++;
                        }
                        else
                        {

                            // HEAT_NO for a new entry is taken from SLAB_NO, eight characters from
                            // index 1, while lookups match on iSlab.HEAT_NO.
                            var intCountAdd = new AddPlateCount
                            {
                                HEAT_NO = iSlab.SLAB_NO.Substring(1, 8),
                                THK = tpf.ORD_THK,
                                aply_stdspec = tpf.Order.STDSPEC,
                                COUNT = 0
                            };
                            glAddPlateCount.Add(intCountAdd);
                        }
                    }
                }
            }
            // Weight leaves at the slab's own cross-section for the group's slab length. It uses
            // TPG.SLAB_LEN, so it does not depend on the REM_LEN update that follows.
            iSlab.REM_WGT = iSlab.REM_WGT - (TPG.SLAB_LEN / 1000 * iSlab.WID / 1000 * iSlab.THK / 1000 * ConverDataToDecimal(7.85));
            iSlab.REM_LEN = iSlab.REM_LEN - TPG.SLAB_LEN;
            logger.InfoFormat("剩余长度：{0}", iSlab.REM_LEN);
        }
        #endregion
    }
}
