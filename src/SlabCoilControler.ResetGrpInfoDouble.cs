/*
 * Chooses and scores plate pieces for slab cutting groups. ResetTmp builds two candidate piece
 * lists for a group and stores the one with the larger SetSubNum total in CRU_PIEs_TMP. The first
 * list is a greedy first fit. The second is up to two seeded pieces plus the codes returned by
 * OR_T.Main. ResetGrpInfoDouble pairs groups from gltTbPlateUseGrp that share a calculated
 * thickness and have compatible specs, and keeps each non-empty result of GrpInfoDouble in
 * gltTbPlateDoubleGrp. ChkLenCCL reads CRU_PIEs_TMP to set ChkDiffStdl, decTpfWgt, RATE and CCL,
 * so that list must be filled before it runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Data;
using System.Text;
using System.Collections;
using System.Net.Sockets;
using MES.Interface;
using SlabHandle.Enity;
using System.IO.Compression;

namespace SlabHandle
{
    public partial class SlabCoilControler
    {
        public static void ResetTmp(TB_SLAB tSlab, TB_PLATE_GRP tpg, decimal cutLoss, bool flag, decimal maxLen)
        {
            // Slots hold, in order, the piece codes, their encoded lengths and the encoded
            // capacity passed to OR_T.Main.
            string[] strLpsolve = new string[3];
            StringBuilder sbOrd_no = new StringBuilder();
            StringBuilder sbMaxLen = new StringBuilder();
            // Lengths of the solver candidates, used to cap repeats of one length and the
            // candidate count.
            List<decimal> ltMaxLen = new List<decimal>();
            List<TB_PLATE_FIC> ltPlFic1 = new List<TB_PLATE_FIC>();
            List<TB_PLATE_FIC> ltPlFic2 = new List<TB_PLATE_FIC>();
            // decTotal2 is the running length of the greedy list; decTotal1 is a 1-based sequence
            // number for solver candidates.
            decimal decTotal1 = 0, decTotal2 = 0;


            // Greedy first fit: widest pieces first, earliest customer delivery date on ties, and
            // a piece that does not fit is skipped rather than ending the loop.
            foreach (TB_PLATE_FIC tpf in tpg.CRU_PIEs.OrderByDescending(p => p.ORD_WID).ThenBy(p => p.Order.CUST_DEL_TO_DATE))
            {
                if (tpf.OVER_FLG == "1" & flag)
                {
                    continue;
                }

                if (glLtPlate.Contains(tpf.PL_CD))
                {
                    continue;
                }

                // This overwrites ORD_LEN on the shared piece object, so the later loops and any
                // caller see the adjusted length.
                if (tpf.Order.SIZE_KND == "02")
                {
                    tpf.ORD_LEN = tpf.Order.ORD_LEN_MIN + 100;
                }
                // A piece consumes ORD_LEN plus cutLoss, plus SMP_LEN when its quality entry has
                // SMP_LOT_UNIT "C", e.g. 3000 + 20 + 500 = 3520.
                if (gltQltyMatr.Where(p => p.ORD_NO == tpf.ORD_NO && p.ORD_ITEM == tpf.ORD_ITEM).FirstOrDefault().SMP_LOT_UNIT == "C")
                {
                    decTotal2 += tpf.ORD_LEN + cutLoss + gltQltyMatr.Where(p => p.ORD_NO == tpf.ORD_NO && p.ORD_ITEM == tpf.ORD_ITEM).FirstOrDefault().SMP_LEN;
                }
                else
                {
                    decTotal2 += tpf.ORD_LEN + cutLoss;
                }
                // The total must stay strictly below maxLen; otherwise the piece's length is
                // subtracted back so shorter later pieces can still fit.
                if (decTotal2 < maxLen)
                {
                    ltPlFic1.Add(tpf);
                }
                else
                {
                    if (gltQltyMatr.Where(p => p.ORD_NO == tpf.ORD_NO && p.ORD_ITEM == tpf.ORD_ITEM).FirstOrDefault().SMP_LOT_UNIT == "C")
                    {
                        decTotal2 -= tpf.ORD_LEN + cutLoss + gltQltyMatr.Where(p => p.ORD_NO == tpf.ORD_NO && p.ORD_ITEM == tpf.ORD_ITEM).FirstOrDefault().SMP_LEN;
                    }
                    else
                    {
                        decTotal2 -= (tpf.ORD_LEN + cutLoss);
                    }
                }
            }

            try
            {
                // With more than 35 pieces, up to two pieces are seeded first and their lengths
                // are deducted from maxLen, so the solver only gets the remaining capacity.
                if (tpg.CRU_PIEs.Count > 35)
                {
                    foreach (TB_PLATE_FIC tpf in tpg.CRU_PIEs.OrderByDescending(p => p.ORD_WID).ThenBy(p => p.Order.CUST_DEL_TO_DATE))
                    {
                        if (tpf.OVER_FLG == "1" & flag)
                        {
                            continue;
                        }

                        if (glLtPlate.Contains(tpf.PL_CD))
                        {
                            continue;
                        }

                        if (tpf.Order.SIZE_KND == "02")
                        {
                            tpf.ORD_LEN = tpf.Order.ORD_LEN_MIN + 100;
                        }

                        ltPlFic2.Add(tpf);
                        if (gltQltyMatr.Where(p => p.ORD_NO == tpf.ORD_NO && p.ORD_ITEM == tpf.ORD_ITEM).FirstOrDefault().SMP_LOT_UNIT == "C")
                        {
                            maxLen -= tpf.ORD_LEN + cutLoss + gltQltyMatr.Where(p => p.ORD_NO == tpf.ORD_NO && p.ORD_ITEM == tpf.ORD_ITEM).FirstOrDefault().SMP_LEN;
                        }
                        else
                        {
                            maxLen -= tpf.ORD_LEN + cutLoss;
                        }
                        // A piece that drives maxLen below zero has its length restored and is
                        // dropped, and the scan moves on to the next piece.
                        if (maxLen < 0)
                        {
                            if (gltQltyMatr.Where(p => p.ORD_NO == tpf.ORD_NO && p.ORD_ITEM == tpf.ORD_ITEM).FirstOrDefault().SMP_LOT_UNIT == "C")
                            {
                                maxLen += tpf.ORD_LEN + cutLoss + gltQltyMatr.Where(p => p.ORD_NO == tpf.ORD_NO && p.ORD_ITEM == tpf.ORD_ITEM).FirstOrDefault().SMP_LEN;
                            }
                            else
                            {
                                maxLen += tpf.ORD_LEN + cutLoss;
                            }
                            ltPlFic2.Remove(tpf);
                        }
                        if (ltPlFic2.Count >= 2)
                        {
                            break;
                        }
                    }
                }
                // Collects the solver candidates from pieces not already seeded, in the same width
                // and delivery order.
                foreach (TB_PLATE_FIC tpf in tpg.CRU_PIEs.OrderByDescending(p => p.ORD_WID).ThenBy(p => p.Order.CUST_DEL_TO_DATE))
                {
                    if (ltPlFic2.Where(p => p.PL_CD == tpf.PL_CD).Count() > 0)
                    {
                        continue;
                    }
                    // Because the check runs before adding, at most 36 candidates are collected.
                    if (ltMaxLen.Count > 35)
                    {
                        break;
                    }

                    if (tpf.OVER_FLG == "1" & flag)
                    {
                        continue;
                    }

                    if (glLtPlate.Contains(tpf.PL_CD))
                    {
                        continue;
                    }

                    // Skips a length once more copies are listed than could fit, e.g. maxLen 10000
                    // and ORD_LEN 3000 give 3.33, so a fifth 3000 piece is skipped after four are
                    // listed.
                    if (ltMaxLen.Where(p => p == tpf.ORD_LEN).Count() > maxLen / tpf.ORD_LEN)
                    {
                        continue;
                    }

                    if (tpf.Order.SIZE_KND == "02")
                    {
                        tpf.ORD_LEN = tpf.Order.ORD_LEN_MIN + 100;
                    }

                    sbOrd_no.Append(tpf.PL_CD + ",");
                    decTotal1++;
                    ltMaxLen.Add(tpf.ORD_LEN);
                    // Each value is the consumed length times 100000 plus the sequence number, so
                    // the third piece of length 3000 with cutLoss 20 encodes as 302000003.
                    if (gltQltyMatr.Where(p => p.ORD_NO == tpf.ORD_NO && p.ORD_ITEM == tpf.ORD_ITEM).FirstOrDefault().SMP_LOT_UNIT == "C")
                    {
                        sbMaxLen.Append(((tpf.ORD_LEN + cutLoss + gltQltyMatr.Where(p => p.ORD_NO == tpf.ORD_NO && p.ORD_ITEM == tpf.ORD_ITEM).FirstOrDefault().SMP_LEN) * 100000 + decTotal1) + ",");
                    }
                    else
                    {
                        sbMaxLen.Append(((tpf.ORD_LEN + cutLoss) * 100000 + decTotal1) + ",");
                    }
                }

                // Trailing commas are trimmed and braces added. Capacity is rounded then scaled
                // the same way, e.g. 12345.6 becomes 1234600000.
                if (sbOrd_no.Length > 0)
                {
                    strLpsolve[0] = "{" + sbOrd_no.ToString().Substring(0, sbOrd_no.Length - 1) + "}";
                    strLpsolve[1] = "{" + sbMaxLen.ToString().Substring(0, sbMaxLen.Length - 1) + "}";
                    strLpsolve[2] = "{" + (Math.Round(maxLen) * 100000).ToString() + "}";
                    // The strings in the first value of the result are treated as PL_CD codes and
                    // looked up in CRU_PIEs.
                    var D1_CHXX = OR_T.Main(strLpsolve);
                    foreach (string strRowNum in D1_CHXX.Values.First())
                    {
                        ltPlFic2.Add(tpg.CRU_PIEs.Where(e => e.PL_CD == strRowNum).FirstOrDefault());
                    }
                }
            }
            catch (Exception ex)
            {
                // The comparison below still runs after this, so it can replace this assignment
                // with whatever ltPlFic2 holds.
                tpg.CRU_PIEs_TMP = ltPlFic1;
            }

            // The list with the larger SetSubNum total wins; ties go to the seeded and solver
            // list.
            decimal decTotals1 = ltPlFic1.Sum(p => SetSubNum(p.Order, p.ORD_LEN));
            decimal decTotals2 = ltPlFic2.Sum(p => SetSubNum(p.Order, p.ORD_LEN));
            if (decTotals1 > decTotals2)
            {
                tpg.CRU_PIEs_TMP = ltPlFic1;
            }
            else
            {
                tpg.CRU_PIEs_TMP = ltPlFic2;
            }
        }

        /// <summary>
        /// When Flag is 0, both groups of a pair must have the slab's steel grade.
        /// </summary>
        public static void ResetGrpInfoDouble(TB_SLAB tSlab, decimal Flag)
        {

            // Rebuilt from scratch on each call.
            gltTbPlateDoubleGrp = new List<TB_PLATE_GRP>();
            foreach (TB_PLATE_GRP iTbPlateGrp_F in gltTbPlateUseGrp.OrderByDescending(p => p.CRU_PIEs.Count))
            {
                // The limit is only checked here, so one pass of the inner loop can add pairs
                // beyond 101.
                if (gltTbPlateDoubleGrp.Count() > 100)
                {
                    break;
                }
                if (Flag == 0 && iTbPlateGrp_F.STLGRD != tSlab.STLGRD)
                {
                    continue;
                }

                if (iTbPlateGrp_F.CAL_THK == 0)
                {
                    continue;
                }

                if (iTbPlateGrp_F.THK < 12)
                {
                    continue;
                }
                if (iTbPlateGrp_F.THK < 7 && tSlab.REM_LEN < 5900)
                {
                    continue;
                }

                decimal MAXI = gltEpSlabDesign.Where(p => p.PLT == "C1" && p.APLY_ITEM == "SLABDESIGN003").FirstOrDefault().MAXI;
                // Spec rows for plant C1 and the slab grade whose thickness range, exclusive of
                // THK_MIN and inclusive of THK_MAX, contains the first group's THK.
                IList<CP_TELMEREX_CHMC_SL> glsCP_TELMEREX = glCpTelmerexChmcSl.Where(p => p.ZZ_PLT == "C1" && p.STLGRD == tSlab.STLGRD && p.THK_MIN < iTbPlateGrp_F.THK && p.THK_MAX >= iTbPlateGrp_F.THK).ToList();
                // The inner loop walks the same list, so a group can be paired with itself.
                foreach (TB_PLATE_GRP iTbPlateGrp_S in gltTbPlateUseGrp.OrderByDescending(p => p.CRU_PIEs.Count))
                {
                    if (Flag == 0 && iTbPlateGrp_S.STLGRD != tSlab.STLGRD)
                    {
                        continue;
                    }

                    if (iTbPlateGrp_S.CAL_THK == 0)
                    {
                        continue;
                    }

                    // The second group needs the same CAL_THK and must be narrower than or equal
                    // to the first by at most 400, e.g. 2400 and 2100 pass, 2400 and 2500 are
                    // rejected by the check below.
                    if (!(iTbPlateGrp_S.CAL_THK == iTbPlateGrp_F.CAL_THK && Convert.ToDecimal(iTbPlateGrp_F.CAL_WID - iTbPlateGrp_S.CAL_WID) <= Convert.ToDecimal(400)))
                    {
                        continue;
                    }
                    else
                    {
                        if ((iTbPlateGrp_F.CAL_WID - iTbPlateGrp_S.CAL_WID) < 0)
                        {
                            continue;
                        }
                    }


                    // The class of the first group's spec, left empty when no spec row matches it.
                    string strCLASS_FL = string.Empty;

                    if (glsCP_TELMEREX.Where(q => q.STDSPEC == iTbPlateGrp_F.STDSPEC).Count() > 0)
                    {
                        strCLASS_FL = glsCP_TELMEREX.Where(q => q.STDSPEC == iTbPlateGrp_F.STDSPEC).FirstOrDefault().CLASS_FL;
                    }
                    // Differing specs need at least two rows matching either the second spec or
                    // the first spec with its class.
                    if (iTbPlateGrp_F.STDSPEC != iTbPlateGrp_S.STDSPEC && (glsCP_TELMEREX.Where(p => p.STDSPEC == iTbPlateGrp_S.STDSPEC || (p.STDSPEC == iTbPlateGrp_F.STDSPEC && p.CLASS_FL == strCLASS_FL)).Count()) < 2)
                    {

                        continue;
                    }
                    decimal decMAXI = gltEpSlabDesign.Where(p => p.PLT == "C1" && p.APLY_ITEM == "SLABDESIGN003").FirstOrDefault().MAXI;
                    TB_PLATE_GRP iTbPlateGrp = new TB_PLATE_GRP();
                    // GrpInfoDouble fills a new group from the pair; only pairs with selected
                    // pieces are kept.
                    iTbPlateGrp = GrpInfoDouble(tSlab, iTbPlateGrp, iTbPlateGrp_F, iTbPlateGrp_S, decMAXI, true);


                    if (iTbPlateGrp.CRU_PIEs_TMP.Count() > 0)
                    {

                        gltTbPlateDoubleGrp.Add(iTbPlateGrp);
                    }

                }
            }
        }

        /// <summary>
        /// Sets ChkDiffStdl to "1" when the pieces' grades or specs are judged compatible with the
        /// slab, and "0" otherwise.
        /// </summary>
        public static void ChkLenCCL(TB_PLATE_GRP tpg, TB_SLAB iSlab)
        {
            // Checks whether all orders share one grade and the first piece's STLGRD equals the
            // slab's.
            if (tpg.CRU_PIEs_TMP.GroupBy(p => p.Order.STLGRD).Count() == 1 && tpg.CRU_PIEs_TMP.FirstOrDefault().STLGRD == iSlab.STLGRD)
            {
                tpg.ChkDiffStdl = "1";
            }
            else if (tpg.CRU_PIEs_TMP.GroupBy(p => p.Order.STDSPEC).Count() == 1 && ChkDiffStdl(iSlab, tpg.CRU_PIEs_TMP[0].Order))
            {
                // Set when all orders share one STDSPEC and ChkDiffStdl accepts the slab against
                // the first order.
                tpg.ChkDiffStdl = "1";
            }
            else
            {
                IList<CP_TELMEREX_CHMC_SL> cP_NISCOs = glCpTelmerexChmcSl.Where(p => p.ZZ_PLT == "C1" && p.STLGRD == iSlab.STLGRD && p.THK_MIN < tpg.THK && p.THK_MAX >= tpg.THK).ToList();
                // Any piece whose spec has no row for this slab grade and thickness makes the
                // group "0".
                if (tpg.CRU_PIEs_TMP.Where(p => cP_NISCOs.Where(q => q.STDSPEC == p.Order.STDSPEC).Count() == 0).Count() > 0)
                {
                    tpg.ChkDiffStdl = "0";
                }
                else
                {
                    // Finds the lowest STL_SEQ among the pieces' specs; the group is "1" if any
                    // piece at that sequence passes ChkDiffStdl.
                    TB_PLATE_FIC tpf = tpg.CRU_PIEs_TMP.OrderBy(p => cP_NISCOs.Where(q => q.STDSPEC == p.Order.STDSPEC).FirstOrDefault().STL_SEQ).FirstOrDefault();
                    int iSTL_SEQ = cP_NISCOs.Where(q => q.STDSPEC == tpf.Order.STDSPEC).FirstOrDefault().STL_SEQ;
                    if (tpg.CRU_PIEs_TMP.Where(p => cP_NISCOs.Where(q => q.STDSPEC == p.Order.STDSPEC).FirstOrDefault().STL_SEQ == iSTL_SEQ && ChkDiffStdl(iSlab, p.Order)).Count() > 0)
                    {
                        tpg.ChkDiffStdl = "1";
                    }
                    else
                    {
                        tpg.ChkDiffStdl = "0";
                    }
                }
            }




            // Reassigns the parameter to the matching gltMedSlab entry, so the caller's reference
            // is unchanged.
            iSlab = gltMedSlab.Where(p => p.SLAB_NO == iSlab.SLAB_NO).FirstOrDefault();
            // The widest piece, then the longest, selects the product code and thickness for the
            // length standard lookup.
            TB_PLATE_FIC prod = tpg.CRU_PIEs_TMP.OrderByDescending(p => p.ORD_WID).ThenByDescending(p => p.ORD_LEN).FirstOrDefault();
            // Ordering by STLGRD == "*" puts false first, so a row for the exact grade is
            // preferred over the wildcard.
            EP_SLABLEN_STD iEp_Slablen_Std = glEpSlabLenStd.Where(p => p.PLT == "C1" && p.PROD_CD == prod.Order.PROD_CD && p.SLAB_THK_MAX == iSlab.THK
             && p.SLAB_WID_MIN <= iSlab.WID && p.SLAB_WID_MAX >= iSlab.WID && p.PROD_THK_MIN <= prod.Order.ORD_THK
             && p.PROD_THK_MAX >= prod.Order.ORD_THK && (p.STLGRD == "*" || p.STLGRD == iSlab.STLGRD)).OrderBy(p => p.STLGRD == "*").FirstOrDefault();
            decimal decXAxisLen, decYAxisLen;
            // X is the longer side of the group's slab and Y the shorter.
            decXAxisLen = tpg.SLAB_LEN > tpg.SLAB_WID ? tpg.SLAB_LEN : tpg.SLAB_WID;
            decYAxisLen = tpg.SLAB_LEN > tpg.SLAB_WID ? tpg.SLAB_WID : tpg.SLAB_LEN;
            tpg.decTpfWgt = 0;
            foreach (TB_PLATE_FIC tpf in tpg.CRU_PIEs_TMP)
            {
                tpg.decTpfWgt += SetSubNum(tpf.Order, tpf.ORD_LEN);
            }
            tpg.RATE = 0;

            // RATE stays 0 unless the long side exceeds SLAB_LEN_MIN, lies outside the banned
            // range, and the short side exceeds 1600.
            if (decXAxisLen > iEp_Slablen_Std.SLAB_LEN_MIN && !(decXAxisLen >= iEp_Slablen_Std.BAN_SLAB_LEN_MIN_1 && decXAxisLen <= iEp_Slablen_Std.BAN_SLAB_LEN_MAX_1) && decYAxisLen > 1600)
            {
                // The length left on the slab after this group is cut.
                decimal decTop_Plate_Length = iSlab.REM_LEN - tpg.SLAB_LEN;
                if (decTop_Plate_Length > iEp_Slablen_Std.SLAB_LEN_MIN && !(decTop_Plate_Length >= iEp_Slablen_Std.BAN_SLAB_LEN_MIN_1 && decTop_Plate_Length <= iEp_Slablen_Std.BAN_SLAB_LEN_MAX_1) && tpg.SLAB_WID > 1600 && iSlab.XY_FLG == "0")
                {
                    tpg.RATE = 1;
                }
                if (tpg.SLAB_WID > iEp_Slablen_Std.SLAB_LEN_MIN && !(tpg.SLAB_WID >= iEp_Slablen_Std.BAN_SLAB_LEN_MIN_1 && tpg.SLAB_WID <= iEp_Slablen_Std.BAN_SLAB_LEN_MAX_1) && decTop_Plate_Length > 1600 && iSlab.XY_FLG == "0")
                {
                    tpg.RATE = 1;
                }
                // A small leftover sets RATE 2, overriding a 1 set above. For slabs up to 10000
                // long the leftover must be between -3 and 300, e.g. 9200 - 9000 = 200 qualifies.
                if (tpg.SLAB_LEN > 10000)
                {
                    if (decTop_Plate_Length < 600 && decTop_Plate_Length > -3)
                    {
                        tpg.RATE = 2;
                    }
                }
                else
                {
                    if (decTop_Plate_Length < 300 && decTop_Plate_Length > -3)
                    {
                        tpg.RATE = 2;
                    }
                }
            }
            // A leftover under 1600 that is not just rounding is counted in the base, so the full
            // remaining length is used.
            if (Math.Round(tpg.SLAB_LEN) != Math.Round(iSlab.REM_LEN) && iSlab.REM_LEN - tpg.SLAB_LEN < 1600)
            {
                // Base mass is mm converted to m times 7.85, the density of steel, e.g. 10000 x
                // 2000 x 250 gives 10 x 2 x 0.25 x 7.85 = 39.25.
                tpg.CCL = tpg.decTpfWgt / (iSlab.REM_LEN / 1000 * iSlab.WID / 1000 * iSlab.THK / 1000 * ConverDataToDecimal(7.85));
            }
            else
            {
                tpg.CCL = tpg.decTpfWgt / (tpg.SLAB_LEN / 1000 * iSlab.WID / 1000 * iSlab.THK / 1000 * ConverDataToDecimal(7.85));
            }
            // Thin groups on long slab pieces always end with RATE 0, regardless of the checks
            // above.
            if (tpg.THK < 12 && tpg.SLAB_LEN > 4300)
            {
                tpg.RATE = 0;
            }
        }
    }
}
