/*
 * Decides whether a candidate plate group can be cut from a slab's remaining length, and grades it
 * through tpg.RATE: it returns true with RATE 1, 2 or 3, or false, usually after setting RATE to
 * 0. ChkLenCCL first calls CHEPLCD, which may reassign the plate codes of paired pieces, then
 * ChkCenterLen. It then applies length, width and thickness limits, works out a target yield and a
 * minimum separation length, and compares the group's steel weight with the slab's weight. Finally
 * it grades the group by how much slab length remains after it. It reads shared static lists such
 * as gltYIELD_CONTROL, glYIElD_CONTROL, gltTbPlateGrp_T, glAllPlatePic and TB_CNF_C2, and writes
 * RATE, ChkDiffStdl, decTpfWgt and decTpfWgt_ACT on the group.
 */
using Google.OrTools.LinearSolver;
using Microsoft.SqlServer.Server;
using log4net;
using log4net.Repository.Hierarchy;
using Newtonsoft.Json;
using SlabHandle.Enity;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using static System.Net.Mime.MediaTypeNames;

namespace SlabHandle
{
    public partial class SlabWidThkControler
    {
        /// <summary>
        /// 校验分组在板坯上的长度、宽度及成材率，并给出评级
        /// </summary>
        public static Boolean ChkLenCCL(TB_PLATE_GRP tpg, TB_SLAB iSlab,decimal max ,decimal min)
        {
            // CHEPLCD may rewrite the plate codes of paired pieces in place, so the later
            // glAllPlatePic lookups by PL_CDs see the reassigned codes.
            if (!CHEPLCD(tpg))
            {
                tpg.RATE = 0;
                return false;
            }
            if (!ChkCenterLen(tpg, iSlab))
            {
                tpg.RATE = 0;
                return false;
            }
            // Groups longer than 4500 are allowed only when the C2 switch TSWITCH holds "是".
            if (tpg.SLAB_LEN > 4500 && TB_CNF_C2.TSWITCH != "是")
            {
                tpg.RATE = 0;
                return false;
            }
            // && binds tighter than ||, so this rejects any group under 1600 and, on slabs
            // narrower than 2500, any group under 2500; e.g. a 2000-long group passes on a
            // 2600-wide slab but fails on a 2400-wide one.
            if (tpg.SLAB_LEN < 1600 || tpg.SLAB_LEN < 2500 && iSlab.WID < 2500)
            {
                tpg.RATE = 0;
                return false;
            }
            // For specs containing "-TH" or "XHPL", the slab cross-section THK×WID must be at
            // least the group's CAL_THK×CAL_WID; a ratio below 1 rejects the group.
            if (iSlab.THK * iSlab.WID / (tpg.CAL_THK * tpg.CAL_WID) < 1 && (tpg.STDSPEC.Contains("-TH") || tpg.STDSPEC.Contains("XHPL")))
            {
                tpg.RATE = 0;
                return false;
            }
            // Ordering descending by STLGRD places an exact grade row ahead of the "*" wildcard
            // row, so a grade-specific REMLEN wins; FirstOrDefault().REMLEN requires at least one
            // matching C2 row.
            decimal MIN_YIELD = gltYIELD_CONTROL.Where(p => p.PLT == "C2" && (p.STLGRD == "*" || p.STLGRD == tpg.STLGRD)).OrderByDescending(p => p.STLGRD).FirstOrDefault().REMLEN;
            //单组最小长度
            //最小间切量
            decimal MIN_SEPA_LENGTH = MIN_YIELD * (gltTbPlateGrp_T.Count + 1);
            // The separation allowance grows with the groups already placed in gltTbPlateGrp_T
            // plus this one: with REMLEN 50 and two placed groups it is 150. Ni grades use 100 per
            // group instead, and a group made only of SIZE_KND "02" pieces uses a flat 20, which
            // overrides both.
            if (iSlab.STEEL_GRD_DETAIL.Contains("Ni"))
            {
                MIN_SEPA_LENGTH = (100 * (gltTbPlateGrp_T.Count + 1));
            }
            if (tpg.CRU_PIEs_TMP.All(p => p.Order.SIZE_KND == "02"))
            {
                MIN_SEPA_LENGTH = 20;
            }



            // The flag becomes "1" when the group's single shared spec passes ChkDiffStdl against
            // the slab. With mixed specs, every spec needs a glCpTelmerexChmcSl row for C2 and the
            // slab grade whose thickness range holds tpg.THK (lower bound exclusive). The flag is
            // stored on the group and plays no part in RATE here.
            tpg.ChkDiffStdl = "0";
            //先检验同一个组不同的标准
            if (tpg.CRU_PIEs_ACT.GroupBy(p => p.Order.STDSPEC).Count() == 1 && ChkDiffStdl(iSlab, tpg.CRU_PIEs_ACT[0].Order))
            {
                tpg.ChkDiffStdl = "1";
            }
            else
            {
                var cpNiscos = glCpTelmerexChmcSl.Where(p => p.ZZ_PLT == "C2" && p.STLGRD == iSlab.STLGRD && p.THK_MIN < tpg.THK && p.THK_MAX >= tpg.THK).ToList();
                // A piece whose spec has no matching row forces "0" without calling ChkDiffStdl.
                if (tpg.CRU_PIEs_ACT.Where(p => cpNiscos.Where(q => q.STDSPEC == p.Order.STDSPEC).Count() == 0).Count() > 0)
                {
                    tpg.ChkDiffStdl = "0";
                }
                else
                {
                    // Finds the piece whose spec has the smallest STL_SEQ; any piece whose spec
                    // shares that sequence and passes ChkDiffStdl sets the flag.
                    var tpf = tpg.CRU_PIEs_ACT.OrderBy(p => cpNiscos.Where(q => q.STDSPEC == p.Order.STDSPEC).FirstOrDefault().STL_SEQ).FirstOrDefault();
                    var STL_SEQ = cpNiscos.Where(q => q.STDSPEC == tpf.Order.STDSPEC).FirstOrDefault().STL_SEQ;
                    if (tpg.CRU_PIEs_ACT.Where(p => cpNiscos.Where(q => q.STDSPEC == p.Order.STDSPEC).FirstOrDefault().STL_SEQ == STL_SEQ && ChkDiffStdl(iSlab, p.Order)).Count() > 0)
                    {
                        tpg.ChkDiffStdl = "1";
                    }
                    else
                    {
                        tpg.ChkDiffStdl = "0";
                    }
                }
            }
            //满足基础成材率

            decimal YIELD = 0;
            // An exact grade row in glYIElD_CONTROL supplies YIELD_WGT and skips every cap below.
            // Otherwise YIELD comes from gltYIELD_CONTROL, preferring the exact grade over "*",
            // and stays 0 if no row matches.
            if (glYIElD_CONTROL.Where(p => p.STLGRD == tpg.STLGRD && p.PLT == "C2").Count() > 0)
            {
                YIELD = glYIElD_CONTROL.Where(p => p.STLGRD == tpg.STLGRD && p.PLT == "C2").FirstOrDefault().YIELD_WGT;
            }
            else
            {
                if (gltYIELD_CONTROL.Where(p => p.PLT == "C2" && (p.STLGRD == "*" || p.STLGRD == tpg.STLGRD)).OrderByDescending(p => p.STLGRD).Count() > 0)
                {
                    YIELD = gltYIELD_CONTROL.Where(p => p.PLT == "C2" && (p.STLGRD == "*" || p.STLGRD == tpg.STLGRD)).OrderByDescending(p => p.STLGRD).FirstOrDefault().YIELD;
                }
                // 85 > YIELD ? YIELD : 85 is min(YIELD, 85), so groups thinner than 8 or thicker
                // than 90 get at most 85.
                if (tpg.THK < 8)
                {
                    YIELD = 85 > YIELD ? YIELD : 85;
                }
                if (tpg.THK > 90)
                {
                    YIELD = 85 > YIELD ? YIELD : 85;
                }
                // The slab thickness is re-read from gltWidThkSlab by SLAB_NO, which requires a
                // row for this slab; for grade A11101HHCSR, any thickness outside the five listed
                // values caps the yield at 84.
                decimal slabThk = gltWidThkSlab.Where(p => p.SLAB_NO == iSlab.SLAB_NO).FirstOrDefault().THK;
                if (tpg.STLGRD == "A11101HHCSR" && slabThk != 150 && slabThk != 220 && slabThk != 370 && slabThk != 320 && slabThk != 460)
                {
                    YIELD = 84 > YIELD ? YIELD : 84;
                }
            }


            // A group of only SIZE_KND "01" pieces that uses all but at most 300 of the slab's
            // full LEN overrides both values, setting the yield to 80 and the separation allowance
            // to 300.
            if (
                tpg.SLAB_LEN >= iSlab.LEN - 300 && tpg.CRU_PIEs_TMP.All(p => p.Order.SIZE_KND == "01")
                )
            {
                MIN_SEPA_LENGTH = 300;
                YIELD = 80;
            }
            // On slabs thicker than 320, a group shorter than 2650 that leaves more than 200 of
            // remaining length is rejected.
            if (iSlab.THK > 320 && tpg.SLAB_LEN < 2650 && iSlab.REM_LEN - tpg.SLAB_LEN > 200 && !(iSlab.REM_LEN <= 2650 && iSlab.REM_LEN >= 2500 && tpg.SLAB_LEN > 2500))
            {
                tpg.RATE = 0;
                return false;
            }
            //针对不能轧制成2650短板成本过高
            else
            {
                // When FLG_BTF is "0", a group over 4000 may not cut a remainder over 4500 (over
                // 4400 on slabs thicker than 440) if less than 1600 would be left; e.g. REM_LEN
                // 5200 with a 4100 group leaves 1100 and is rejected.
                if (tpg.FLG_BTF == "0")
                {
                    if (iSlab.REM_LEN > 4500 && tpg.SLAB_LEN > 4000 && iSlab.REM_LEN - tpg.SLAB_LEN < 1600)
                    {
                        tpg.RATE = 0;
                        return false;
                    }
                    if (iSlab.REM_LEN > 4400 && tpg.SLAB_LEN > 4000 && iSlab.REM_LEN - tpg.SLAB_LEN < 1600 && iSlab.THK > 440)
                    {
                        tpg.RATE = 0;
                        return false;
                    }
                }
                // The same short-leftover rule applies at 4000/3800 to slabs thinner than 160,
                // whatever FLG_BTF holds.
                if (iSlab.REM_LEN > 4000 && tpg.SLAB_LEN > 3800 && iSlab.REM_LEN - tpg.SLAB_LEN < 1600 && iSlab.THK < 160)
                {
                    tpg.RATE = 0;
                    return false;
                }
            }

            tpg.decTpfWgt = 0;
            //单组重量
            decimal groupWgt = 0;
            //间切重量
            decimal slipWgt = 0;
            //解决github AAASIIJIAN54 存量解除后一列下单+涉及大块合并切样机的定尺板的情况，执行搜索时增加软约束导致存量不解除，不经济
            DateTime dt = DateTime.Now;
            dt = dt.AddDays(6);
            //解除存量的切样机大偏离的日期
            decimal ctime = Convert.ToDecimal(dt.ToString("yyyyMMdd"));
            // Counts glFPCadInf records with a MILL_GZ for this slab, its mother or its
            // grandmother; a nonzero count lets Q355B orders take the yield relaxation below.
            decimal cadCount = glFPCadInf.Where(p => (p.SLAB_NO == iSlab.SLAB_NO || p.SLAB_NO == iSlab.MOTHER_SLAB || p.SLAB_NO == iSlab.GMOTHER_SLAB) && p.MILL_GZ != null).Count();
            foreach (var item in tpg.CRU_PIEs_ACT)
            {
                // This group-wide test gives the same result on every pass. Only when no piece has
                // OVER_FLG "1" or PL_CD "0" can an order due by ctime lower a target of exactly 86
                // to 85; other yields stay untouched.
                if (tpg.CRU_PIEs_ACT.Where(p => p.OVER_FLG == "1" || p.PL_CD == "0").Count() == 0)
                {
                    if (Convert.ToDecimal(item.Order.CUST_DEL_TO_DATE) <= ctime && (!item.Order.STDSPEC.Contains("Q355B") || cadCount>0) && YIELD == 86)
                    {
                        YIELD = 85;
                    }
                }
                //求超长板重（物流）
                decimal tpfWgt = SetSubNum(item.Order, item.ORD_LEN, item.ORD_WID);
                // Pieces with PL_CD "0" are weighed as a steel block in tonnes: the mm sizes
                // divided by 1000 give metres, times density 7.85; e.g. 10000×2000×20 gives
                // 10×2×0.02×7.85 = 3.14.
                if (item.PL_CD == "0")
                {
                    tpfWgt = item.ORD_LEN / 1000 * item.ORD_WID / 1000 * item.ORD_THK / 1000 * ConverDataToDecimal(7.85);
                }
                // A piece carrying PL_CDs stands for two plates, so its weight is the SetSubNum
                // sum of the first two entries in tpflist.
                if (item.PL_CDs != null)
                {
                    tpfWgt = SetSubNum(item.tpflist[0].Order, item.tpflist[0].ORD_LEN, item.tpflist[0].ORD_WID) + SetSubNum(item.tpflist[1].Order, item.tpflist[1].ORD_LEN, item.tpflist[1].ORD_WID);
                }
                groupWgt += tpfWgt;
                // Flagged pieces with two plate codes add to slipWgt. They add their full weight
                // when neither code has a glAllPlatePic record whose OVER_FLG differs from "1",
                // and half their weight otherwise.
                if ((item.OVER_FLG == "1" || item.PL_CD == "0"))
                {
                    if (item.PL_CDs != null)
                    {
                        if (glAllPlatePic.Where(p => (p.PL_CD == item.PL_CDs[0] || p.PL_CD == item.PL_CDs[1]) && p.OVER_FLG != "1").Count() == 0)
                        {
                            slipWgt = slipWgt + tpfWgt;
                        }
                        else
                        {
                            slipWgt = slipWgt + tpfWgt / 2;
                        }
                    }
                }
            }
            // After the subtraction, slipWgt holds the group weight not counted above, and the
            // test below needs it to be at least half of groupWgt.
            slipWgt = groupWgt - slipWgt;
            decimal groupMaxWgt = tpg.MAX_WGT;
            // slabWgt covers the whole slab LEN while slabLenWgt covers only the group's SLAB_LEN;
            // decTpfWgt is the yield against the cut length and decTpfWgt_ACT the yield against
            // the whole slab.
            decimal slabWgt = iSlab.LEN / 1000 * iSlab.WID / 1000 * iSlab.THK / 1000 * ConverDataToDecimal(7.85);
            decimal slabLenWgt = tpg.SLAB_LEN / 1000 * iSlab.WID / 1000 * iSlab.THK / 1000 * ConverDataToDecimal(7.85);

            //解决B2303373653多余扣除了间切重量，并且钢种不一致的间切算成整体给了90物料，但实际板错母板，导致经济收取不稳定问题
            tpg.decTpfWgt = groupWgt / slabLenWgt * 100;
            tpg.decTpfWgt_ACT = groupWgt / slabWgt * 100;

            // With YIELD 85, a group weighing 9 on a cut weighing 10.8 gives 83.3, below 84.5, and
            // is rejected.
            if (tpg.decTpfWgt < (YIELD - ConverDataToDecimal(0.5)) || slipWgt / groupWgt * 100 < 50)
            {
                tpg.RATE = 0;
                return false;
            }
            else
            {
                // From here groupWgt also includes every group already placed in gltTbPlateGrp_T,
                // so the end-of-slab yield test measures the whole slab; pieces with PL_CDs add a
                // second SetSubNum term.
                if (gltTbPlateGrp_T.Count > 0)
                {
                    groupWgt += gltTbPlateGrp_T.Sum(p => p.CRU_PIEs_TMP.Sum(q => SetSubNum(q.Order, q.ORD_LEN, q.Order.ORD_WID)));
                    groupWgt += gltTbPlateGrp_T.Sum(p => p.CRU_PIEs_TMP.Where(q => q.PL_CDs != null).Sum(q => SetSubNum(q.Order, q.ORD_LEN, q.Order.ORD_WID)));
                }
                // Remainders between 9500 and 9700 may not take a group over 4000 unless TSWITCH
                // holds "是".
                if (iSlab.REM_LEN > 9500 && iSlab.REM_LEN < 9700 && tpg.SLAB_LEN > 4000 && TB_CNF_C2.TSWITCH != "是")
                {
                    tpg.RATE = 0;
                    return false;
                }
                // Groups due after ctime take this branch and can earn RATE 2 or fall through to
                // RATE 1; groups due earlier take the else branch and can earn RATE 3.
                if (Convert.ToDecimal(tpg.CUST_DEL_TO_DATE) > ctime)
                {
                    decimal wgt = 0;
                    // The cut's weight uses the narrower CAL_WID only when FL is "Y"; slabs at
                    // least 250 thick reject a cut lighter than 14 tonnes.
                    if (tpg.CAL_WID < iSlab.WID && tpg.FL == "Y")
                    {
                        wgt = tpg.SLAB_LEN / 1000 * tpg.CAL_WID / 1000 * iSlab.THK / 1000 * ConverDataToDecimal(7.85);
                    }
                    else
                    {
                        wgt = tpg.SLAB_LEN / 1000 * iSlab.WID / 1000 * iSlab.THK / 1000 * ConverDataToDecimal(7.85);
                    }
                    if (iSlab.THK >= 250 && wgt < ConverDataToDecimal(14))
                    {
                        tpg.RATE = 0;
                        return false;
                    }
                    // Here a group more than 20 narrower than the slab is rejected only when its
                    // width is also below its length.
                    if (tpg.CAL_WID + 20 < iSlab.WID && tpg.CAL_WID < tpg.SLAB_LEN)
                    {
                        tpg.RATE = 0;
                        return false;
                    }

                    // The group counts as finishing the slab when SLAB_LEN lies above REM_LEN −
                    // MIN_SEPA_LENGTH and below REM_LEN + 20, and all groups together weigh more
                    // than YIELD percent of the slab; e.g. REM_LEN 6000 with allowance 150 admits
                    // lengths above 5850 and below 6020.
                    if (tpg.SLAB_LEN > iSlab.REM_LEN - MIN_SEPA_LENGTH && tpg.SLAB_LEN < iSlab.REM_LEN + 20 && groupWgt / slabWgt * 100 > YIELD)
                    {
                        tpg.RATE = 2;
                        return true;
                    }
                    
                    //解决B2304110099因为配了20，但是工厂说实际后续无法锯切，因此加上软约束
                    if (iSlab.THK > 350 && iSlab.REM_LEN < 4600)
                    {
                        // These two blocks together cover every slab 220 or thicker with less than
                        // 4600 left; such a group is rejected when backMode is nonzero or CRU_PIEs
                        // and CRU_PIEs_TMP differ in count.
                        if (backMode != 0 || tpg.CRU_PIEs.Count != tpg.CRU_PIEs_TMP.Count)
                        {
                            tpg.RATE = 0;
                            return false;
                        }
                    }
                    if (iSlab.THK >= 220 && iSlab.THK <= 350 && iSlab.REM_LEN < 4600)
                    {
                        if (backMode != 0 || tpg.CRU_PIEs.Count != tpg.CRU_PIEs_TMP.Count)
                        {
                            tpg.RATE = 0;
                            return false;
                        }
                    }
                }
                else
                {
                    // For groups due by ctime, any width more than 20 below the slab's rejects the
                    // group, whatever its length.
                    if (tpg.CAL_WID + 20 < iSlab.WID)
                    {
                        tpg.RATE = 0;
                        return false;
                    }
                    if (tpg.SLAB_LEN > iSlab.REM_LEN - MIN_SEPA_LENGTH && tpg.SLAB_LEN < iSlab.REM_LEN + 20 && groupWgt / slabWgt * 100 > YIELD)
                    {
                        tpg.RATE = 3;
                        return true;
                    }
                    // Groups with a THB, -NJ or -YC spec or XY_FLG "1" are rejected on slabs 220
                    // or thicker with less than 4600 left.
                    if (tpg.CRU_PIEs_TMP.Where(p => p.Order.STDSPEC.Contains("THB") || p.Order.STDSPEC.Contains("-NJ") || p.Order.STDSPEC.Contains("-YC") || p.Order.XY_FLG == "1").Count() > 0)
                    {
                        //解决B2308488939 出现大量定尺物料实际剩余大板尺寸为3200*9900的物料后续无法轧制满足:500*500  
                        if (iSlab.THK > 350 && iSlab.REM_LEN < 4600)
                        {
                            tpg.RATE = 0;
                            return false;
                        }
                        if (iSlab.THK >= 220 && iSlab.THK <= 350 && iSlab.REM_LEN < 4600)
                        {
                            tpg.RATE = 0;
                            return false;
                        }
                    }
                    // This return leaves RATE as it was rather than setting it to 0.
                    if (groupMaxWgt == 0)
                    {
                        logger.Info($"头尾方尺不存在");
                        return false;
                    }

                    // Slabs thicker than 320 need at least 2650 left at width 1600 or more. Others
                    // need 2500 left at width 1600, or 1600 left at width 2500, and the leftover
                    // must avoid 4500–4600 (width 2500 or more) or 4500–5000 (narrower). E.g.
                    // width 2000, REM_LEN 9000 and a 4200 group leave 4800, which is not accepted.
                    if (iSlab.THK > 320)
                    {
                        //小于2650都需要扣除切头切尾
                        if (iSlab.REM_LEN - tpg.SLAB_LEN >= 2650 && iSlab.WID >= 1600)
                        {
                            tpg.RATE = 3;
                            return true;
                        }
                    }
                    else
                    {
                        if (iSlab.REM_LEN - tpg.SLAB_LEN >= 2500 && iSlab.WID >= 1600 || iSlab.REM_LEN - tpg.SLAB_LEN >= 1600 && iSlab.WID >= 2500)
                        //小于2650都需要扣除切头切尾
                        {
                            if (iSlab.WID >= 2500)
                            {
                                if (iSlab.REM_LEN - tpg.SLAB_LEN < 4500 || iSlab.REM_LEN - tpg.SLAB_LEN > 4600)
                                {
                                    tpg.RATE = 3;
                                    return true;
                                }
                            }
                            else
                            {
                                //小于2650都需要扣除切头切尾
                                if (iSlab.REM_LEN - tpg.SLAB_LEN < 4500 || iSlab.REM_LEN - tpg.SLAB_LEN > 5000)
                                {
                                    tpg.RATE = 3;
                                    return true;
                                }
                            }
                        }
                    }
                }
                // The same leftover rule grants RATE 1. For groups due by ctime it repeats
                // conditions that already failed above with unchanged values, so only groups due
                // after ctime can reach RATE 1.
                if (iSlab.THK > 320)
                {
                    //小于2650都需要扣除切头切尾
                    if (iSlab.REM_LEN - tpg.SLAB_LEN >= 2650 && iSlab.WID >= 1600)
                    {
                        tpg.RATE = 1;
                        return true;
                    }
                }
                else
                {
                    //小于2650都需要扣除切头切尾
                    if (iSlab.REM_LEN - tpg.SLAB_LEN >= 2500 && iSlab.WID >= 1600 || iSlab.REM_LEN - tpg.SLAB_LEN >= 1600 && iSlab.WID >= 2500)
                    {
                        if (iSlab.WID >= 2500)
                        {
                            if (iSlab.REM_LEN - tpg.SLAB_LEN < 4500 || iSlab.REM_LEN - tpg.SLAB_LEN > 4600)
                            {
                                tpg.RATE = 1;
                                return true;
                            }
                        }
                        else
                        {
                            //小于2650都需要扣除切头切尾
                            if (iSlab.REM_LEN - tpg.SLAB_LEN < 4500 || iSlab.REM_LEN - tpg.SLAB_LEN > 5000)
                            {
                                tpg.RATE = 1;
                                return true;
                            }
                        }
                    }
                }
                // Groups that meet neither the end-of-slab test nor the leftover rule are
                // rejected.
                tpg.RATE = 0;
                return false;
            }
        }


        /// <summary>
        /// Walks the pieces in order, recording the plate codes they use. A paired piece's code
        /// that is already recorded is swapped in place for another plate with the same ORD_NO and
        /// ORD_ITEM that is neither in glLtPlate nor recorded. The method returns false when no
        /// such plate exists.
        /// </summary>
        public static Boolean CHEPLCD(TB_PLATE_GRP tpg)
        {
            List<string> ltPL_CD = new List<string>();
            // Single pieces are recorded without a duplicate check; only a paired piece's two
            // codes are compared with codes recorded by earlier pieces, so earlier pieces keep
            // their codes.
            foreach (TB_PLATE_FIC tpf in tpg.CRU_PIEs_TMP)
            {
                if (tpf.PL_CDs == null)
                {
                    ltPL_CD.Add(tpf.PL_CD);
                }
                else
                {
                    TB_PLATE_FIC tpf1 = glAllPlatePic.Where(p => p.PL_CD == tpf.PL_CDs[0]).FirstOrDefault();
                    TB_PLATE_FIC tpf2 = glAllPlatePic.Where(p => p.PL_CD == tpf.PL_CDs[1]).FirstOrDefault();
                    // A code with no glAllPlatePic record is neither checked nor recorded.
                    if (tpf1 != null)
                    {
                        if (ltPL_CD.Contains(tpf.PL_CDs[0]))
                        {
                            // A replacement is written into tpf.PL_CDs and stays even if a later
                            // piece makes the method return false.
                            if (glAllPlatePic.Where(p => p.PL_CD != tpf1.PL_CD && p.ORD_NO == tpf1.ORD_NO && p.ORD_ITEM == tpf1.ORD_ITEM
                            && !glLtPlate.Contains(p.PL_CD)
                            && !ltPL_CD.Contains(p.PL_CD)).Count() > 0)
                            {
                                tpf.PL_CDs[0] = glAllPlatePic.Where(p => p.PL_CD != tpf1.PL_CD && p.ORD_NO == tpf1.ORD_NO && p.ORD_ITEM == tpf1.ORD_ITEM
                            && !glLtPlate.Contains(p.PL_CD)
                            && !ltPL_CD.Contains(p.PL_CD)).FirstOrDefault().PL_CD;
                                ltPL_CD.Add(tpf.PL_CDs[0]);
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            ltPL_CD.Add(tpf.PL_CDs[0]);
                        }
                    }
                    if (tpf2 != null)
                    {
                        if (ltPL_CD.Contains(tpf.PL_CDs[1]))
                        {
                            if (glAllPlatePic.Where(p => p.PL_CD != tpf2.PL_CD && p.ORD_NO == tpf2.ORD_NO && p.ORD_ITEM == tpf2.ORD_ITEM
                            && !glLtPlate.Contains(p.PL_CD)
                            && !ltPL_CD.Contains(p.PL_CD)).Count() > 0)
                            {
                                tpf.PL_CDs[1] = glAllPlatePic.Where(p => p.PL_CD != tpf2.PL_CD && p.ORD_NO == tpf2.ORD_NO && p.ORD_ITEM == tpf2.ORD_ITEM
                            && !glLtPlate.Contains(p.PL_CD)
                            && !ltPL_CD.Contains(p.PL_CD)).FirstOrDefault().PL_CD;
                                ltPL_CD.Add(tpf.PL_CDs[1]);
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            ltPL_CD.Add(tpf.PL_CDs[1]);
                        }
                    }
                }
            }
            return true;
        }
    }
}
