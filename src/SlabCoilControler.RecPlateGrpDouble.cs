/*
 * Fills a slab's remaining length with ordered plates, group by group. For one plate group,
 * candidate plates are filtered and turned into three brace-wrapped strings: plate codes, weights
 * and a capacity. These go to OR_T.Main, and the plate codes it returns become the group's
 * selection, from which rolled length, weight and slab length are derived. When ChkLenCCL leaves
 * RATE at zero, the selection is redone with smaller capacities taken from the slab.
 * recPlateGrpDouble rebuilds gltTbPlateDoubleGrp, cuts the widest qualifying group from the slab
 * and recurses until nothing qualifies or the remainder is small.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using SlabHandle.Enity;
using log4net;

namespace SlabHandle
{
    public partial class SlabCoilControler
    {
        /// <summary>
        /// 计算分组后各组的相关参数
        /// </summary>
        public static void ResetGrpInfoPz(TB_SLAB tSlab, bool flag, TB_PLATE_GRP tpg)
        {
            // Any exception below, including a missing design row or quality record reached
            // through FirstOrDefault, lands in the catch, which leaves the group with empty TMP
            // and ACT lists.
            try
            {
                // Holds the three solver arguments in order: plate codes, per-plate weights,
                // capacity.
                string[] strSolver = new string[3];

                decimal headTemp = 0; decimal calTemp = 0; decimal tailTemp = 0; decimal cutTemp2 = 0;
                // Starting value passed to GetLenHeadTailCropTemp; each retry below overwrites it
                // with a length derived from the slab.
                decimal cutTemp = gltEpSlabDesign.Where(p => p.PLT == "C1" && p.APLY_ITEM == "SLABDESIGN003").FirstOrDefault().MAXI;

                // totalLen becomes the first solver capacity, and headTemp, set by reference, is
                // added to every plate length when the weights are built.
                decimal totalLen = GetLenHeadTailCropTemp(tpg, tSlab, cutTemp, ref headTemp, ref cutTemp2);

                StringBuilder strKey = new StringBuilder();
                StringBuilder strValue = new StringBuilder();

                List<decimal> listInt = new List<decimal>();
                // Sequence number kept in the lowest digits of each weight, so plates of equal
                // length still get distinct weights.
                decimal j = 0;
                // Plates with higher numeric PL_CD are offered first; a PL_CD that does not parse
                // as a decimal sends control to the catch.
                foreach (TB_PLATE_FIC tpf in tpg.CRU_PIEs.OrderByDescending(p => Convert.ToDecimal(p.PL_CD)))
                {
                    // With flag set, plates whose delivery date, read as an 8-digit yyyyMMdd
                    // number, exceeds today's number plus 10 are left out.
                    if (Convert.ToDecimal(tpf.Order.CUST_DEL_TO_DATE) > Convert.ToDecimal(DateTime.Now.ToString("yyyyMMdd")) + 10 && flag)
                    {
                        continue;
                    }
                    if (tpf.PL_CDs != null) { continue; }
                    // The check runs before adding, so at most 51 plates reach the solver.
                    if (listInt.Count > 50) { continue; }
                    if (glLtPlate.Contains(tpf.PL_CD)) { continue; }
                    // Caps repeats of one length: with totalLen 20000 and ORD_LEN 6000 the ratio
                    // is 3.33, so counts 0 to 3 pass and at most four 6000 plates are offered.
                    if (listInt.Where(p => p == tpf.ORD_LEN).Count() > totalLen / tpf.ORD_LEN) { continue; }
                    strKey.Append(tpf.PL_CD + ",");
                    j++;
                    // For sample lot unit C the sample length is added. Example: ORD_LEN 6000,
                    // headTemp 50, SMP_LEN 300, j 2 gives 6350*100000+2 = 635000002, otherwise
                    // 605000002. The 100000 scale keeps j, at most 51, below the length digits.
                    if (gltQltyMatr.Where(p => p.ORD_NO == tpf.ORD_NO && p.ORD_ITEM == tpf.ORD_ITEM).FirstOrDefault().SMP_LOT_UNIT == "C")
                    {
                        strValue.Append(((tpf.ORD_LEN + headTemp) * 100000 + (gltQltyMatr.Where(p => p.ORD_NO == tpf.ORD_NO && p.ORD_ITEM == tpf.ORD_ITEM).FirstOrDefault().SMP_LEN) * 100000 + j).ToString() + ",");
                    }
                    else
                    {
                        strValue.Append(((tpf.ORD_LEN + headTemp) * 100000 + j).ToString() + ",");
                    }
                    listInt.Add(tpf.ORD_LEN);
                }

                // Both lists are reset first, so a group with no candidate plates ends with empty
                // lists.
                tpg.CRU_PIEs_TMP = new List<TB_PLATE_FIC>();
                tpg.CRU_PIEs_ACT = new List<TB_PLATE_FIC>();
                if (strKey.Length > 0)
                {
                    // Drops the trailing comma; codes and weights stay aligned because both are
                    // appended for the same plates.
                    strSolver[0] = "{" + strKey.ToString().Substring(0, strKey.Length - 1) + "}";
                    strSolver[1] = "{" + strValue.ToString().Substring(0, strValue.Length - 1) + "}";
                    // Capacity uses the same 100000 scale as the weights.
                    strSolver[2] = "{" + (totalLen * 100000).ToString() + "}";

                    // The first value list of the result is read as the chosen plate codes and
                    // mapped back to the group's plates.
                    IDictionary<string, IList<string>> iDicSolver = OR_T.Main(strSolver);
                    foreach (string strRowNum in iDicSolver.Values.First())
                    {
                        tpg.CRU_PIEs_TMP.Add(tpg.CRU_PIEs.Where(e => e.PL_CD == strRowNum).FirstOrDefault());
                    }

                    if (tpg.CRU_PIEs_TMP.Count() > 0)
                    {
                        //计算长度
                        tpg.MAX_LEN = GetPieceLenDouble(tSlab, tpg, ref calTemp, ref tailTemp);
                        // Head and tail both take tailTemp from GetPieceLenDouble; CAL_LEN takes
                        // calTemp.
                        tpg.HEAD_LEN = tailTemp;
                        tpg.CAL_LEN = calTemp;
                        tpg.TAIL_LEN = tailTemp;

                        // Weight is thickness, width and length, each divided by 1000, multiplied
                        // together and by 7.85.
                        tpg.MAX_WGT = tpg.CAL_THK / 1000 * (tpg.CAL_WID / 1000) * (tpg.MAX_LEN / 1000) * Convert.ToDecimal(7.85);
                        tpg.SLAB_WID = tSlab.WID;
                        // Converts rolled length back to slab length by thickness ratio and scale
                        // loss: MAX_LEN 20000, CAL_THK 20, slab THK 200, ScaleLoss 1 gives
                        // 20000*20/200/0.99 ≈ 2020.2.
                        tpg.SLAB_LEN = tpg.MAX_LEN * tpg.CAL_THK / tSlab.THK / (1 - ScaleLoss / 100);
                        // The group's delivery date is the earliest among the chosen plates'
                        // orders.
                        tpg.CUST_DEL_TO_DATE = tpg.CRU_PIEs_TMP.Min(p => p.Order.CUST_DEL_TO_DATE);

                        // A zero rolled length empties the selection before addSPlate and
                        // ChkLenCCL see it.
                        if (tpg.MAX_LEN == 0)
                        {
                            tpg.CRU_PIEs_TMP.Clear();
                        }
                        addSPlate(tSlab, tpg);

                        //是否满足出炉机组的要求
                        ChkLenCCL(tpg, tSlab);

                        // ACT and TMP now refer to the same list instance.
                        tpg.CRU_PIEs_ACT = tpg.CRU_PIEs_TMP;

                        // With RATE still zero after ChkLenCCL, a slab over 12000 long and more
                        // than 300 left over, the selection is redone with capacity from the
                        // remaining length less 3900.
                        if (tpg.RATE == 0 && tSlab.REM_LEN - tpg.SLAB_LEN > 300 && tpg.SLAB_LEN > 5900 && tSlab.REM_LEN > 12000)
                        {
                            tpg.CRU_PIEs_TMP = new List<TB_PLATE_FIC>();
                            tpg.CRU_PIEs_ACT = new List<TB_PLATE_FIC>();
                            // Inverse of the SLAB_LEN formula: REM_LEN 15000, ScaleLoss 1, THK
                            // 200, CAL_THK 20 gives 11100*0.99*200/20 = 109890.
                            cutTemp = (tSlab.REM_LEN - 3900) * (1 - ScaleLoss / 100) * tSlab.THK / tpg.CAL_THK;
                            decimal tmp = GetLenHeadTailCropTemp(tpg, tSlab, cutTemp, ref headTemp, ref cutTemp2);
                            // Codes and weights are reused from the first pass, so the weights
                            // keep the headTemp from the first GetLenHeadTailCropTemp call even if
                            // the call above changes it.
                            strSolver[0] = "{" + strKey.ToString().Substring(0, strKey.Length - 1) + "}";
                            strSolver[1] = "{" + strValue.ToString().Substring(0, strValue.Length - 1) + "}";
                            // Capacity is rounded to whole units before scaling.
                            strSolver[2] = "{" + (Math.Round(tmp) * 100000).ToString() + "}";
                            iDicSolver = OR_T.Main(strSolver);
                            foreach (string strRowNum in iDicSolver.Values.First())
                            {
                                tpg.CRU_PIEs_TMP.Add(tpg.CRU_PIEs.Where(e => e.PL_CD == strRowNum).FirstOrDefault());
                            }
                            
                            // If this call returns no plates, the lists stay empty while MAX_LEN,
                            // SLAB_LEN and RATE keep their earlier values, which the next test
                            // reads.
                            if (tpg.CRU_PIEs_TMP.Count() > 0)
                            {
                                //计算长度
                                tpg.MAX_LEN = GetPieceLenDouble(tSlab, tpg, ref calTemp, ref tailTemp);
                                tpg.HEAD_LEN = tailTemp;
                                tpg.CAL_LEN = calTemp;
                                tpg.TAIL_LEN = tailTemp;

                                tpg.MAX_WGT = tpg.CAL_THK / 1000 * (tpg.CAL_WID / 1000) * (tpg.MAX_LEN / 1000) * Convert.ToDecimal(7.85);
                                tpg.SLAB_WID = tSlab.WID;
                                tpg.SLAB_LEN = tpg.MAX_LEN * tpg.CAL_THK / tSlab.THK / (1 - ScaleLoss / 100);
                                tpg.CUST_DEL_TO_DATE = tpg.CRU_PIEs_TMP.Min(p => p.Order.CUST_DEL_TO_DATE);
                                if (tpg.MAX_LEN == 0)
                                {
                                    tpg.CRU_PIEs_TMP.Clear();
                                }
                                addSPlate(tSlab, tpg);

                                //是否满足出炉机组的要求
                                ChkLenCCL(tpg, tSlab);

                                tpg.CRU_PIEs_ACT = tpg.CRU_PIEs_TMP;
                            }
                        }

                        // Same test, evaluated on the values left by the first retry, now
                        // reserving 5900 instead of 3900.
                        if (tpg.RATE == 0 && tSlab.REM_LEN - tpg.SLAB_LEN > 300 && tpg.SLAB_LEN > 5900 && tSlab.REM_LEN > 12000)
                        {
                            tpg.CRU_PIEs_TMP = new List<TB_PLATE_FIC>();
                            tpg.CRU_PIEs_ACT = new List<TB_PLATE_FIC>();
                            cutTemp = (tSlab.REM_LEN - 5900) * (1 - ScaleLoss / 100) * tSlab.THK / tpg.CAL_THK;
                            decimal tmp = GetLenHeadTailCropTemp(tpg, tSlab, cutTemp, ref headTemp, ref cutTemp2);
                            strSolver[0] = "{" + strKey.ToString().Substring(0, strKey.Length - 1) + "}";
                            strSolver[1] = "{" + strValue.ToString().Substring(0, strValue.Length - 1) + "}";
                            strSolver[2] = "{" + (Math.Round(tmp) * 100000).ToString() + "}";
                            iDicSolver = OR_T.Main(strSolver);
                            foreach (string strRowNum in iDicSolver.Values.First())
                            {
                                tpg.CRU_PIEs_TMP.Add(tpg.CRU_PIEs.Where(e => e.PL_CD == strRowNum).FirstOrDefault());
                            }

                            if (tpg.CRU_PIEs_TMP.Count() > 0)
                            {
                                //计算长度
                                tpg.MAX_LEN = GetPieceLenDouble(tSlab, tpg, ref calTemp, ref tailTemp);
                                tpg.HEAD_LEN = tailTemp;
                                tpg.CAL_LEN = calTemp;
                                tpg.TAIL_LEN = tailTemp;

                                tpg.MAX_WGT = tpg.CAL_THK / 1000 * (tpg.CAL_WID / 1000) * (tpg.MAX_LEN / 1000) * Convert.ToDecimal(7.85);
                                tpg.SLAB_WID = tSlab.WID;
                                tpg.SLAB_LEN = tpg.MAX_LEN * tpg.CAL_THK / tSlab.THK / (1 - ScaleLoss / 100);
                                tpg.CUST_DEL_TO_DATE = tpg.CRU_PIEs_TMP.Min(p => p.Order.CUST_DEL_TO_DATE);
                                if (tpg.MAX_LEN == 0)
                                {
                                    tpg.CRU_PIEs_TMP.Clear();
                                }
                                addSPlate(tSlab, tpg);

                                //是否满足出炉机组的要求
                                ChkLenCCL(tpg, tSlab);

                                tpg.CRU_PIEs_ACT = tpg.CRU_PIEs_TMP;
                            }
                        }

                        // A slab length between 4300 and 5900 with zero RATE is retried with
                        // capacity derived from a 4300 slab length.
                        if (tpg.RATE == 0 && (tpg.SLAB_LEN > 4300 && tpg.SLAB_LEN < 5900))
                        {
                            tpg.CRU_PIEs_TMP = new List<TB_PLATE_FIC>();
                            tpg.CRU_PIEs_ACT = new List<TB_PLATE_FIC>();
                            // Unlike the retries above, this target does not depend on REM_LEN.
                            cutTemp = (4300) * (1 - ScaleLoss / 100) * tSlab.THK / tpg.CAL_THK;
                            decimal tmp = GetLenHeadTailCropTemp(tpg, tSlab, cutTemp, ref headTemp, ref cutTemp2);
                            strSolver[0] = "{" + strKey.ToString().Substring(0, strKey.Length - 1) + "}";
                            strSolver[1] = "{" + strValue.ToString().Substring(0, strValue.Length - 1) + "}";
                            strSolver[2] = "{" + (Math.Round(tmp) * 100000).ToString() + "}";
                            iDicSolver = OR_T.Main(strSolver);
                            foreach (string strRowNum in iDicSolver.Values.First())
                            {
                                tpg.CRU_PIEs_TMP.Add(tpg.CRU_PIEs.Where(e => e.PL_CD == strRowNum).FirstOrDefault());
                            }

                            if (tpg.CRU_PIEs_TMP.Count() > 0)
                            {
                                //计算长度
                                tpg.MAX_LEN = GetPieceLenDouble(tSlab, tpg, ref calTemp, ref tailTemp);
                                tpg.HEAD_LEN = tailTemp;
                                tpg.CAL_LEN = calTemp;
                                tpg.TAIL_LEN = tailTemp;

                                tpg.MAX_WGT = tpg.CAL_THK / 1000 * (tpg.CAL_WID / 1000) * (tpg.MAX_LEN / 1000) * Convert.ToDecimal(7.85);
                                tpg.SLAB_WID = tSlab.WID;
                                tpg.SLAB_LEN = tpg.MAX_LEN * tpg.CAL_THK / tSlab.THK / (1 - ScaleLoss / 100);
                                tpg.CUST_DEL_TO_DATE = tpg.CRU_PIEs_TMP.Min(p => p.Order.CUST_DEL_TO_DATE);
                                if (tpg.MAX_LEN == 0)
                                {
                                    tpg.CRU_PIEs_TMP.Clear();
                                }
                                addSPlate(tSlab, tpg);

                                //是否满足出炉机组的要求
                                ChkLenCCL(tpg, tSlab);

                                tpg.CRU_PIEs_ACT = tpg.CRU_PIEs_TMP;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Callers that filter on CRU_PIEs_ACT.Count() then skip this group.
                tpg.CRU_PIEs_TMP = new List<TB_PLATE_FIC>();
                tpg.CRU_PIEs_ACT = new List<TB_PLATE_FIC>();
            }
        }

        /// <summary>
        /// 规划模型，选择合适宽度的产品
        /// </summary>
        public static List<TB_PLATE_FIC> getOtString(TB_SLAB tSlab, TB_PLATE_GRP_THKGRP tpgt, decimal REM_LEN, ref StringBuilder strKey, ref StringBuilder strValue)
        {
            // Accepted plates are kept in the same order as the codes in strKey, so positions
            // match.
            List<TB_PLATE_FIC> aTpfic = new List<TB_PLATE_FIC>();
            strKey = new StringBuilder();
            // Stays 0, so each weight is ORD_LEN*1000000 + j.
            decimal order_len = 0;
            strValue = new StringBuilder();

            List<string> lstOrd = new List<string>();
            // Incremented before the checks, so the first plate gets 2 and rejected plates also
            // use up a number.
            decimal j = 1;

            foreach (TB_PLATE_GRP tpg in tpgt.THK_GRP.OrderByDescending(p=>p.CAL_WID))
            {
                foreach (TB_PLATE_FIC tpf in tpg.CRU_PIEs.OrderByDescending(p => Convert.ToDecimal(p.PL_CD)).Where(e => !glLtPlate.Contains(e.PL_CD)))
                {
                    // The order key is added before the check and again on acceptance, so accepted
                    // plates count twice. Example: REM_LEN 20000, ORD_LEN 6000, ratio 3.33: the
                    // first plate sees 1, the second 3, the third 5 and is rejected.
                    lstOrd.Add(tpf.ORD_NO + "-" + tpf.ORD_ITEM);
                    j++;

                    if (lstOrd.Where(p => p == tpf.ORD_NO + "-" + tpf.ORD_ITEM).Count() > REM_LEN / tpf.ORD_LEN) { continue; }
                    // Once more than 50 plates are collected, only plates with the slab's STLGRD
                    // are taken.
                    if (aTpfic.Count() > 50 && tpf.STLGRD != tSlab.STLGRD) { continue; }
                    aTpfic.Add(tpf);
                    strKey.Append(tpf.PL_CD + ",");
                    strValue.Append(((tpf.ORD_LEN + order_len) * 1000000 + j).ToString() + ",");
                    lstOrd.Add(tpf.ORD_NO + "-" + tpf.ORD_ITEM);
                }
            }

            return aTpfic;
        }

        /// <summary>
        /// Each call rebuilds gltTbPlateDoubleGrp through ResetGrpInfoDouble, cuts one qualifying
        /// group and calls itself again; intCut travels by reference through every level to
        /// SetCutSlabInfoDouble.
        /// </summary>
        public static void recPlateGrpDouble(IList<TB_PLATE_GRP> gltTbPlateUseGrp, TB_SLAB iSlab, ref int intCut)
        {
            // Mode 0 is tried first; mode 1 only when mode 0 yields no qualifying group.
            ResetGrpInfoDouble(iSlab, 0);
            logger.Info("   分组数：" + gltTbPlateDoubleGrp.Count.ToString());
            TB_PLATE_GRP tbPlateGrp = new TB_PLATE_GRP();

            // Qualifies with plates selected, nonzero RATE, CAL_WID less than 300 below the slab
            // width, and one slab dimension at least 3900 with the other at least 1600, since &&
            // binds tighter than ||; 2000 by 4000 passes, 2000 by 3000 fails.
            tbPlateGrp = gltTbPlateDoubleGrp
            .Where(p => p.CRU_PIEs_ACT.Count() > 0 && (p.SLAB_LEN >= 1600 && p.SLAB_WID >= 3900 || p.SLAB_LEN >= 3900 && p.SLAB_WID >= 1600) && iSlab.WID - p.CAL_WID < 300 && p.RATE != 0)
            .OrderByDescending(p => p.CAL_WID).FirstOrDefault();
            
            if (tbPlateGrp == null)
            {
                ResetGrpInfoDouble(iSlab, 1);
                logger.Info("   分组数：" + gltTbPlateDoubleGrp.Count.ToString());

                tbPlateGrp = gltTbPlateDoubleGrp
                .Where(p => p.CRU_PIEs_ACT.Count() > 0 && (p.SLAB_LEN >= 1600 && p.SLAB_WID >= 3900 || p.SLAB_LEN >= 3900 && p.SLAB_WID >= 1600) && iSlab.WID - p.CAL_WID < 300 && p.RATE != 0)
                .OrderByDescending(p => p.CAL_WID).FirstOrDefault();
            }
            
            // No qualifying group in either mode ends the recursion.
            if (tbPlateGrp == null || tbPlateGrp.CRU_PIEs_ACT == null)
            {
                return;
            }

            // The stop test below reads iSlab.REM_LEN as left by this call.
            SetCutSlabInfoDouble(tbPlateGrp, iSlab, ref intCut);

            // A remainder strictly between -3 and 300 ends cutting; otherwise recursion continues
            // until no group qualifies.
            if (iSlab.REM_LEN < 300 && iSlab.REM_LEN > -3)
            {
                return;
            }
            recPlateGrpDouble(gltTbPlateUseGrp, iSlab, ref intCut);

            return;
        }
    }
}
