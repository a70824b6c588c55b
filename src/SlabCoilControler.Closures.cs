/*
 * Holds small nested classes that each carry captured values, such as a slab, a plate group, a
 * plate row or a slab-design row, along with predicates and routines that filter the controller's
 * lists against those values. Most members are one-line tests that match records by slab number,
 * by order number and item, or by a plant C1 parameter whose thickness range covers a captured
 * thickness. The routines in o, fc and fe follow one sequence. They label the slab from OVER_FL
 * and look up a grinding allowance in gltSPECIAL_VARIETIES for listed slab thicknesses. They
 * subtract it from THK on the slab returned by DeepCopy and pass that slab to a group-reset
 * routine. fc and fe then retry ResetGrpInfo with other lengths while the group's RATE stays 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using log4net;
using Google.OrTools.Sat;
using Newtonsoft.Json;
using SlabHandle.Enity;

namespace SlabHandle
{
    public partial class SlabCoilControler
    {
        private sealed partial class o {
            /// <summary>
            /// Computes a thickness-reduced slab and hands it to ResetGrpInfoPz1 with false and
            /// tpg. The reduction is written only to the object returned by DeepCopy, and that
            /// object is what gets passed on.
            /// </summary>
            internal void ahm()
            {
                TB_SLAB b = ahl.tSlab.DeepCopy();
                // The default label holds for every OVER_FL other than "2", "3", "5" and "6",
                // including null.
                string strOverFl = "正常"; //行头行尾标识
                decimal thk_up;
                thk_up = 0;
               
                // For example, OVER_FL "5" gives "头坯" and "6" gives "尾坯". The two tests cannot
                // both match, so at most one overwrites the default.
                if (ahl.tSlab.OVER_FL == "2" || ahl.tSlab.OVER_FL == "5")
                {
                    strOverFl = "头坯";
                }
                if (ahl.tSlab.OVER_FL == "3" || ahl.tSlab.OVER_FL == "6")
                {
                    strOverFl = "尾坯";
                }
                // Unlike fc and fe, this outer test matches on grade alone; the plant C1 condition
                // appears only in the inner query.
                if (gltSPECIAL_VARIETIES.Where(p => p.STLGRD == ahl.tSlab.STEEL_GRD_DETAIL).Count() > 0)
                {
                    // Only these six exact slab thicknesses get a deduction; a slab of THK 200
                    // keeps its thickness even when its grade is listed.
                    if (ahl.tSlab.THK == 150 || ahl.tSlab.THK == 220 || ahl.tSlab.THK == 260 || ahl.tSlab.THK == 320 || ahl.tSlab.THK == 370 || ahl.tSlab.THK == 460)
                    {
                        // A row must match grade, slab thickness, the head/tail label and plant
                        // C1, and its closed range THK_MIN..THK_MAX must contain tpg.THK. If
                        // several rows match, FirstOrDefault takes the first in list order.
                        // Example: UPPER_GRIND_THK 2 and LOWER_GRIND_THK 3 give thk_up 5.
                        if (gltSPECIAL_VARIETIES.Where(p => p.STLGRD == ahl.tSlab.STEEL_GRD_DETAIL && p.SLAB_THK == ahl.tSlab.THK && p.OVER_FL == strOverFl && p.PLT == "C1" && p.THK_MIN <= tpg.THK && p.THK_MAX >= tpg.THK).Count() > 0)
                            thk_up = gltSPECIAL_VARIETIES.Where(p => p.STLGRD == ahl.tSlab.STEEL_GRD_DETAIL && p.SLAB_THK == ahl.tSlab.THK && p.OVER_FL == strOverFl && p.PLT == "C1" && p.THK_MIN <= tpg.THK && p.THK_MAX >= tpg.THK).FirstOrDefault().UPPER_GRIND_THK + gltSPECIAL_VARIETIES.Where(p => p.STLGRD == ahl.tSlab.STEEL_GRD_DETAIL && p.SLAB_THK == ahl.tSlab.THK && p.OVER_FL == strOverFl && p.PLT == "C1" && p.THK_MIN <= tpg.THK && p.THK_MAX >= tpg.THK).FirstOrDefault().LOWER_GRIND_THK;
                        // This runs for every listed thickness, so with no matching row thk_up
                        // stays 0 and THK is unchanged. With the example above, a THK of 220
                        // becomes 215.
                        b.THK = b.THK - thk_up;
                    }
                }
                ResetGrpInfoPz1(b, false, tpg);
            }
        }

        /// <summary>
        /// Holds a plate group and predicates against it. The EP_PLATELEN_M tests select plant C1
        /// rows for one APLY_ITEM code. The TB_PLATE_FIC tests match the group's first or second
        /// width, grade and spec set.
        /// </summary>
        private sealed class ck {
            internal TB_PLATE_GRP tpg;
            internal System.Func<TB_PLATE_FIC, bool> aqx;
            internal System.Func<TB_PLATE_FIC, bool> aqy;

            /// <summary>
            /// The thickness range is half-open: with tpg.THK 20, a row with PROD_THK_MIN 20 and
            /// PROD_THK_MAX 40 matches, but a row whose PROD_THK_MAX is 20 does not.
            /// </summary>
            internal bool aqz(EP_PLATELEN_M p) => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M011" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK);

            internal bool ara(EP_PLATELEN_M p) => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M011" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK);

            internal bool arb(EP_PLATELEN_M p) => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M007" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK);

            internal bool arc(EP_PLATELEN_M p) => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M007" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK);

            internal bool ard(EP_PLATELEN_M p) => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M008" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK);

            internal bool are(EP_PLATELEN_M p) => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M008" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK);

            internal bool arf(EP_PLATELEN_M p) => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M010" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK);

            internal bool arg(EP_PLATELEN_M p) => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M010" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK);

            /// <summary>
            /// Suffix 1 fields are compared here; arj, ark and arl compare the suffix 2 fields
            /// instead. p.Order is dereferenced, so a plate row with a null Order throws
            /// NullReferenceException.
            /// </summary>
            internal bool arh(TB_PLATE_FIC p) => p.ORD_WID == tpg.CAL_WID_1 && p.STLGRD == tpg.STLGRD_1 && p.Order.STDSPEC == tpg.STDSPEC_1;

            internal bool ari(TB_PLATE_FIC p) => p.ORD_WID == tpg.CAL_WID_1 && p.STLGRD == tpg.STLGRD_1 && p.Order.STDSPEC == tpg.STDSPEC_1;

            internal bool arj(TB_PLATE_FIC p) => p.ORD_WID == tpg.CAL_WID_2 && p.STLGRD == tpg.STLGRD_2 && p.Order.STDSPEC == tpg.STDSPEC_2;

            internal bool ark(TB_PLATE_FIC p) => p.ORD_WID == tpg.CAL_WID_2 && p.STLGRD == tpg.STLGRD_2 && p.Order.STDSPEC == tpg.STDSPEC_2;

            internal bool arl(TB_PLATE_FIC p) => p.ORD_WID == tpg.CAL_WID_2 && p.STLGRD == tpg.STLGRD_2 && p.Order.STDSPEC == tpg.STDSPEC_2;

            internal bool arm(TB_PLATE_FIC p) => p.ORD_WID == tpg.CAL_WID_1 && p.STLGRD == tpg.STLGRD_1 && p.Order.STDSPEC == tpg.STDSPEC_1;
        }

        /// <summary>
        /// cl through cq each hold one plate row, and all their predicates select quality-matrix
        /// rows with the same order number and item. Both fields must be equal; matching ORD_NO
        /// alone is not enough.
        /// </summary>
        private sealed class cl {
            internal TB_PLATE_FIC item;

            internal bool arn(QP_QLTY_MATR p) => p.ORD_NO == item.ORD_NO && p.ORD_ITEM == item.ORD_ITEM;

            internal bool aro(QP_QLTY_MATR p) => p.ORD_NO == item.ORD_NO && p.ORD_ITEM == item.ORD_ITEM;

            internal bool arp(QP_QLTY_MATR p) => p.ORD_NO == item.ORD_NO && p.ORD_ITEM == item.ORD_ITEM;
        }

        private sealed class cm {
            internal TB_PLATE_FIC item;

            internal bool arq(QP_QLTY_MATR p) => p.ORD_NO == item.ORD_NO && p.ORD_ITEM == item.ORD_ITEM;

            internal bool arr(QP_QLTY_MATR p) => p.ORD_NO == item.ORD_NO && p.ORD_ITEM == item.ORD_ITEM;

            internal bool ars(QP_QLTY_MATR p) => p.ORD_NO == item.ORD_NO && p.ORD_ITEM == item.ORD_ITEM;
        }

        private sealed class cn {
            internal TB_PLATE_FIC item;

            internal bool art(QP_QLTY_MATR p) => p.ORD_NO == item.ORD_NO && p.ORD_ITEM == item.ORD_ITEM;

            internal bool aru(QP_QLTY_MATR p) => p.ORD_NO == item.ORD_NO && p.ORD_ITEM == item.ORD_ITEM;

            internal bool arv(QP_QLTY_MATR p) => p.ORD_NO == item.ORD_NO && p.ORD_ITEM == item.ORD_ITEM;
        }

        private sealed class co {
            internal TB_PLATE_FIC item;

            internal bool arw(QP_QLTY_MATR p) => p.ORD_NO == item.ORD_NO && p.ORD_ITEM == item.ORD_ITEM;

            internal bool arx(QP_QLTY_MATR p) => p.ORD_NO == item.ORD_NO && p.ORD_ITEM == item.ORD_ITEM;

            internal bool ary(QP_QLTY_MATR p) => p.ORD_NO == item.ORD_NO && p.ORD_ITEM == item.ORD_ITEM;
        }

        private sealed class cp {
            internal TB_PLATE_FIC item;

            internal bool arz(QP_QLTY_MATR p) => p.ORD_NO == item.ORD_NO && p.ORD_ITEM == item.ORD_ITEM;

            internal bool asa(QP_QLTY_MATR p) => p.ORD_NO == item.ORD_NO && p.ORD_ITEM == item.ORD_ITEM;

            internal bool asb(QP_QLTY_MATR p) => p.ORD_NO == item.ORD_NO && p.ORD_ITEM == item.ORD_ITEM;
        }

        private sealed class cq {
            internal TB_PLATE_FIC item;

            internal bool asc(QP_QLTY_MATR p) => p.ORD_NO == item.ORD_NO && p.ORD_ITEM == item.ORD_ITEM;

            internal bool asd(QP_QLTY_MATR p) => p.ORD_NO == item.ORD_NO && p.ORD_ITEM == item.ORD_ITEM;

            internal bool ase(QP_QLTY_MATR p) => p.ORD_NO == item.ORD_NO && p.ORD_ITEM == item.ORD_ITEM;
        }

        /// <summary>
        /// Holds the slab-design list so that dl instances, through their aud field, can all read
        /// the same list.
        /// </summary>
        private sealed class dk {
            internal IList<FP_SLAB_DES> glFbSlabDes;
        }

        /// <summary>
        /// Holds one slab-design row and tests records against its SLAB_NO. The Func fields keep
        /// delegates, as aux shows with auh, which is created from auy on first use and reused
        /// afterwards.
        /// </summary>
        private sealed class dl {
            internal FP_SLAB_DES iSlabDes;
            internal dk aud;
            internal System.Func<FP_SLAB_DES, bool> aue;
            internal System.Func<FP_SLAB_DES, bool> auf;
            internal System.Func<FP_SLAB_DES, bool> aug;
            internal System.Func<FP_SLAB_DES, bool> auh;
            internal System.Func<FP_SLAB_DES, bool> aui;
            internal System.Func<TB_SLAB, bool> auj;
            internal System.Func<FP_SLAB_DES, bool> auk;
            internal System.Func<TB_SLAB, bool> aul;

            internal bool aum(TB_SLAB p) => p.SLAB_NO == iSlabDes.SLAB_NO;

            /// <summary>
            /// Adds the condition that BEF_STLGRD, after ConverDataToString, is not the empty
            /// string and differs from STLGRD.
            /// </summary>
            internal bool aun(TB_SLAB p) => p.SLAB_NO == iSlabDes.SLAB_NO && ConverDataToString(p.BEF_STLGRD) != string.Empty && p.BEF_STLGRD != p.STLGRD;

            internal bool auo(TB_SLAB p) => p.SLAB_NO == iSlabDes.SLAB_NO;

            internal bool aup(TB_SLAB p) => p.SLAB_NO == iSlabDes.SLAB_NO;

            /// <summary>
            /// Selects the slab's row whose BLOCK_SEQ and SEQ are both "00", and only when WID is
            /// strictly over 1600.
            /// </summary>
            internal bool auq(FP_SLAB_DES p) => p.SLAB_NO == iSlabDes.SLAB_NO && p.BLOCK_SEQ == "00" && p.SEQ == "00" && p.WID > 1600;

            internal bool aur(FP_SLAB_DES p) => p.SLAB_NO == iSlabDes.SLAB_NO;

            internal bool aus(TB_SLAB p) => p.SLAB_NO == iSlabDes.SLAB_NO;

            internal bool aut(TB_SLAB p) => p.SLAB_NO == iSlabDes.SLAB_NO;

            /// <summary>
            /// Both sequence fields must differ from "00", so a row with BLOCK_SEQ "01" and SEQ
            /// "00" is excluded here but is exactly what auv selects.
            /// </summary>
            internal bool auu(FP_SLAB_DES p) => p.SLAB_NO == iSlabDes.SLAB_NO && p.BLOCK_SEQ != "00" && p.SEQ != "00";

            internal bool auv(FP_SLAB_DES p) => p.SLAB_NO == iSlabDes.SLAB_NO && p.BLOCK_SEQ == "01" && p.SEQ == "00";

            internal bool auw(FP_SLAB_DES m) => m.SLAB_NO == iSlabDes.SLAB_NO;

            /// <summary>
            /// Accepts the slab's row that has the largest BLOCK_SEQ together with SEQ "00". The
            /// early return skips the list scan for rows from other slabs.
            /// </summary>
            internal bool aux(FP_SLAB_DES p)
            {
                if (p.SLAB_NO != iSlabDes.SLAB_NO)
                    return false;
                // The maximum is recomputed for every row tested, by scanning all of
                // aud.glFbSlabDes for this slab's rows. The values are strings, so they are
                // compared as strings rather than numbers. If no row in the list has this slab
                // number, Max yields null.
                string maxBlockSeq = aud.glFbSlabDes.Where(auh ?? (auh = auy)).Max(g.hm ?? (g.hm = g.fu.vc));
                return p.BLOCK_SEQ == maxBlockSeq && p.SEQ == "00";
            }

            internal bool auy(FP_SLAB_DES m) => m.SLAB_NO == iSlabDes.SLAB_NO;

            internal bool auz(TB_SLAB p) => p.SLAB_NO == iSlabDes.SLAB_NO;

            internal bool ava(FP_SLAB_DES p) => p.SLAB_NO == iSlabDes.SLAB_NO && p.BLOCK_SEQ != "00" && p.SEQ != "00";

            internal bool avb(TB_SLAB p) => p.SLAB_NO == iSlabDes.SLAB_NO;

            internal bool avc(FP_SLAB_DES p) => p.SLAB_NO == iSlabDes.SLAB_NO;

            internal bool avd(TB_SLAB p) => p.SLAB_NO == iSlabDes.SLAB_NO;
        }

        /// <summary>
        /// Pairs one order row with its parent dl, reached through ave, so that tests can combine
        /// the parent's slab number with this row's order number and item.
        /// </summary>
        private sealed class dm {
            internal FP_SLAB_DES iSlabOrder;
            internal dl ave;

            /// <summary>
            /// Selects the slab's non-header rows, where both sequence fields are not "00", that
            /// belong to the same order and item as iSlabOrder.
            /// </summary>
            internal bool avf(FP_SLAB_DES p) => p.SLAB_NO == ave.iSlabDes.SLAB_NO && p.BLOCK_SEQ != "00" && p.SEQ != "00" && p.ORD_NO == iSlabOrder.ORD_NO && p.ORD_ITEM == iSlabOrder.ORD_ITEM;

            internal bool avg(FP_SLAB_DES p) => p.SLAB_NO == ave.iSlabDes.SLAB_NO && p.BLOCK_SEQ != "00" && p.SEQ != "00" && p.ORD_NO == iSlabOrder.ORD_NO && p.ORD_ITEM == iSlabOrder.ORD_ITEM;

            internal bool avh(BP_ORDER_ITEM p) => p.ORD_NO == iSlabOrder.ORD_NO && p.ORD_ITEM == iSlabOrder.ORD_ITEM;

            internal bool avi(BP_ORDER_ITEM p) => p.ORD_NO == iSlabOrder.ORD_NO && p.ORD_ITEM == iSlabOrder.ORD_ITEM;

            internal bool avj(BP_ORDER_ITEM p) => p.ORD_NO == iSlabOrder.ORD_NO && p.ORD_ITEM == iSlabOrder.ORD_ITEM;
        }

        /// <summary>
        /// Same pairing as dm, with the parent dl held in avk.
        /// </summary>
        private sealed class dn {
            internal FP_SLAB_DES iSlabOrder;
            internal dl avk;

            internal bool avl(FP_SLAB_DES p) => p.SLAB_NO == avk.iSlabDes.SLAB_NO && p.BLOCK_SEQ != "00" && p.SEQ != "00" && p.ORD_NO == iSlabOrder.ORD_NO && p.ORD_ITEM == iSlabOrder.ORD_ITEM;

            /// <summary>
            /// Besides the order number and item, requires WGT_MIN to be strictly positive, so
            /// items with a zero or negative minimum weight are skipped.
            /// </summary>
            internal bool avm(BP_ORDER_ITEM p) => p.ORD_NO == iSlabOrder.ORD_NO && p.ORD_ITEM == iSlabOrder.ORD_ITEM && p.WGT_MIN > 0;

            internal bool avn(BP_ORDER_ITEM p) => p.ORD_NO == iSlabOrder.ORD_NO && p.ORD_ITEM == iSlabOrder.ORD_ITEM;

            internal bool avo(BP_ORDER_ITEM p) => p.ORD_NO == iSlabOrder.ORD_NO && p.ORD_ITEM == iSlabOrder.ORD_ITEM;
        }

        /// <summary>
        /// Holds a cut-sequence key and one slab-design row. It selects detail rows by
        /// SLAB_CUT_SEQ, and plant C1 length parameters for fps1's thickness.
        /// </summary>
        private sealed class dr {
            internal string SLAB_CUT_SEQ;
            internal FP_SLAB_DES fps1;
            internal System.Func<FP_SLAB_DES, bool> avt;

            /// <summary>
            /// Unlike dl's tests, this one does not check SLAB_NO; any detail row with the same
            /// SLAB_CUT_SEQ passes.
            /// </summary>
            internal bool avu(FP_SLAB_DES p) => p.BLOCK_SEQ != "00" && p.SEQ != "00" && p.SLAB_CUT_SEQ == SLAB_CUT_SEQ;

            /// <summary>
            /// Uses the same half-open range rule as ck, applied to fps1.THK with the item codes
            /// PLATELEN_M006 and PLATELEN_M005.
            /// </summary>
            internal bool avv(EP_PLATELEN_M p) => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M006" && p.PROD_THK_MIN <= Convert.ToDecimal(fps1.THK) && p.PROD_THK_MAX > Convert.ToDecimal(fps1.THK);

            internal bool avw(EP_PLATELEN_M p) => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M006" && p.PROD_THK_MIN <= Convert.ToDecimal(fps1.THK) && p.PROD_THK_MAX > Convert.ToDecimal(fps1.THK);

            internal bool avx(EP_PLATELEN_M p) => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M005" && p.PROD_THK_MIN <= Convert.ToDecimal(fps1.THK) && p.PROD_THK_MAX > Convert.ToDecimal(fps1.THK);

            internal bool avy(EP_PLATELEN_M p) => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M005" && p.PROD_THK_MIN <= Convert.ToDecimal(fps1.THK) && p.PROD_THK_MAX > Convert.ToDecimal(fps1.THK);

            internal bool avz(FP_SLAB_DES p) => p.BLOCK_SEQ != "00" && p.SEQ != "00" && p.SLAB_CUT_SEQ == SLAB_CUT_SEQ;
        }

        /// <summary>
        /// Selects plate rows belonging to the same order number and item as the captured
        /// slab-design row.
        /// </summary>
        private sealed class ds {
            internal FP_SLAB_DES fps;

            internal bool awa(TB_PLATE_FIC p) => p.ORD_NO == fps.ORD_NO && p.ORD_ITEM == fps.ORD_ITEM;
        }

        /// <summary>
        /// Holds the slab that fc and fe both read through baq and baw, so the two routines work on
        /// the same slab reference.
        /// </summary>
        private sealed class fb {
            internal TB_SLAB tSlab;
            internal System.Func<SPECIAL_VARIETIES, bool> bam;
            internal System.Func<SPECIAL_VARIETIES, bool> ban;
        }

        /// <summary>
        /// Holds a thickness-group record and the shared slab. bar fills the record for OVER_FLG
        /// "0".
        /// </summary>
        private sealed class fc {
            internal TB_PLATE_GRP_THKGRP tB_PLATE_GRP_THKGRP;
            internal fb baq;

            /// <summary>
            /// Derives the reduced-thickness slab, then calls ResetGrpInfo with a series of
            /// lengths. Each later call is made only if the group's SLAB_LEN and RATE, as they
            /// stand after the previous call, satisfy its condition.
            /// </summary>
            internal void bar()
            {
                TB_SLAB tSlab = baq.tSlab;
                TB_SLAB tB_SLAB = tSlab.DeepCopy();
                String strOverFl = "正常"; //行头行尾标识
                if (tSlab.OVER_FL == "2" || tSlab.OVER_FL == "5")
                {
                    strOverFl = "头坯";
                }
                if (tSlab.OVER_FL == "3" || tSlab.OVER_FL == "6")
                {
                    strOverFl = "尾坯";
                }
                decimal thk_up;
                thk_up = 0;
                // Here the outer test requires plant C1, and the inner range check uses the
                // thickness record's THK, not a plate group's.
                if (gltSPECIAL_VARIETIES.Where(p => p.STLGRD == tSlab.STEEL_GRD_DETAIL && p.PLT == "C1").Count() > 0)
                {
                    if (tSlab.THK == 150 || tSlab.THK == 220 || tSlab.THK == 260 || tSlab.THK == 320 || tSlab.THK == 370 || tSlab.THK == 460)
                    {
                        if (gltSPECIAL_VARIETIES.Where(p => p.STLGRD == tSlab.STEEL_GRD_DETAIL && p.SLAB_THK == tSlab.THK && p.OVER_FL == strOverFl && p.PLT == "C1" && p.THK_MIN <= tB_PLATE_GRP_THKGRP.THK && p.THK_MAX >= tB_PLATE_GRP_THKGRP.THK).Count() > 0)
                            thk_up = gltSPECIAL_VARIETIES.Where(p => p.STLGRD == tSlab.STEEL_GRD_DETAIL && p.SLAB_THK == tSlab.THK && p.OVER_FL == strOverFl && p.PLT == "C1" && p.THK_MIN <= tB_PLATE_GRP_THKGRP.THK && p.THK_MAX >= tB_PLATE_GRP_THKGRP.THK).FirstOrDefault().UPPER_GRIND_THK + gltSPECIAL_VARIETIES.Where(p => p.STLGRD == tSlab.STEEL_GRD_DETAIL && p.SLAB_THK == tSlab.THK && p.OVER_FL == strOverFl && p.PLT == "C1" && p.THK_MIN <= tB_PLATE_GRP_THKGRP.THK && p.THK_MAX >= tB_PLATE_GRP_THKGRP.THK).FirstOrDefault().LOWER_GRIND_THK;
                        tB_SLAB.THK = tB_SLAB.THK - thk_up;
                    }
                }
                // Set before any ResetGrpInfo call, so every call in this routine sees OVER_FLG
                // "0"; fe sets "1" instead.
                tB_PLATE_GRP_THKGRP.OVER_FLG = "0";
                // The first try uses the remaining length plus AddLen.
                ResetGrpInfo(tB_SLAB, tB_PLATE_GRP_THKGRP, tSlab.REM_LEN + AddLen);
                // Retried only when the result exceeds REM_LEN and RATE is still 0. For example,
                // REM_LEN 9000 gives a second call with 8950.
                if (tB_PLATE_GRP_THKGRP.SLAB_LEN > tSlab.REM_LEN && tB_PLATE_GRP_THKGRP.RATE == 0)
                {
                    ResetGrpInfo(tB_SLAB, tB_PLATE_GRP_THKGRP, tSlab.REM_LEN - 50);
                }

                // The thickness compared here is the group's THK, not the slab's. Groups thicker
                // than 8 follow the first branch.
                if (tB_PLATE_GRP_THKGRP.THK > 8)
                {
                    // For example, with REM_LEN 9000 and RATE still 0, this calls ResetGrpInfo
                    // with 5100. A REM_LEN of 7800 or less skips both calls in this branch.
                    if (tSlab.REM_LEN > 7800 && tB_PLATE_GRP_THKGRP.RATE == 0)
                    {
                        ResetGrpInfo(tB_SLAB, tB_PLATE_GRP_THKGRP, tSlab.REM_LEN - 3900);
                    }
                    // The condition is re-read after the call above, so the fixed length 4300 is
                    // tried only when 5100 also left RATE at 0.
                    if (tSlab.REM_LEN > 7800 && tB_PLATE_GRP_THKGRP.RATE == 0)
                    {
                        ResetGrpInfo(tB_SLAB, tB_PLATE_GRP_THKGRP, 4300);
                    }
                }
                else
                {
                    // For a group of THK 8 or less with REM_LEN 12000 and RATE 0, this calls
                    // ResetGrpInfo with 6080.
                    if (tSlab.REM_LEN > 11800 && tB_PLATE_GRP_THKGRP.RATE == 0)
                    {
                        ResetGrpInfo(tB_SLAB, tB_PLATE_GRP_THKGRP, tSlab.REM_LEN - 5920);
                    }
                }
            }
        }

        /// <summary>
        /// Identical to fc apart from OVER_FLG "1" and the absence of the REM_LEN minus 50 retry.
        /// </summary>
        private sealed class fe {
            internal TB_PLATE_GRP_THKGRP tB_PLATE_GRP_THKGRP;
            internal fb baw;

            /// <summary>
            /// After the first ResetGrpInfo, the next try depends only on the group's THK, REM_LEN
            /// and RATE. A result longer than REM_LEN gets no separate retry here.
            /// </summary>
            internal void bax()
            {
                TB_SLAB tSlab = baw.tSlab;
                TB_SLAB tB_SLAB = tSlab.DeepCopy();
                String strOverFl = "正常"; //行头行尾标识
                if (tSlab.OVER_FL == "2" || tSlab.OVER_FL == "5")
                {
                    strOverFl = "头坯";
                }
                if (tSlab.OVER_FL == "3" || tSlab.OVER_FL == "6")
                {
                    strOverFl = "尾坯";
                }
                decimal thk_up;
                thk_up = 0;
                if (gltSPECIAL_VARIETIES.Where(p => p.STLGRD == tSlab.STEEL_GRD_DETAIL && p.PLT == "C1").Count() > 0)
                {
                    if (tSlab.THK == 150 || tSlab.THK == 220 || tSlab.THK == 260 || tSlab.THK == 320 || tSlab.THK == 370 || tSlab.THK == 460)
                    {
                        if (gltSPECIAL_VARIETIES.Where(p => p.STLGRD == tSlab.STEEL_GRD_DETAIL && p.SLAB_THK == tSlab.THK && p.OVER_FL == strOverFl && p.PLT == "C1" && p.THK_MIN <= tB_PLATE_GRP_THKGRP.THK && p.THK_MAX >= tB_PLATE_GRP_THKGRP.THK).Count() > 0)
                            thk_up = gltSPECIAL_VARIETIES.Where(p => p.STLGRD == tSlab.STEEL_GRD_DETAIL && p.SLAB_THK == tSlab.THK && p.OVER_FL == strOverFl && p.PLT == "C1" && p.THK_MIN <= tB_PLATE_GRP_THKGRP.THK && p.THK_MAX >= tB_PLATE_GRP_THKGRP.THK).FirstOrDefault().UPPER_GRIND_THK + gltSPECIAL_VARIETIES.Where(p => p.STLGRD == tSlab.STEEL_GRD_DETAIL && p.SLAB_THK == tSlab.THK && p.OVER_FL == strOverFl && p.PLT == "C1" && p.THK_MIN <= tB_PLATE_GRP_THKGRP.THK && p.THK_MAX >= tB_PLATE_GRP_THKGRP.THK).FirstOrDefault().LOWER_GRIND_THK;
                        tB_SLAB.THK = tB_SLAB.THK - thk_up;
                    }
                }
                // Written before the first call so that every ResetGrpInfo call in this routine
                // sees OVER_FLG "1".
                tB_PLATE_GRP_THKGRP.OVER_FLG = "1";
                ResetGrpInfo(tB_SLAB, tB_PLATE_GRP_THKGRP, tSlab.REM_LEN + AddLen);

                // Uses the same thresholds and fallback lengths as fc. For example, with THK 10,
                // REM_LEN 9000 and RATE 0, the lengths tried are REM_LEN plus AddLen, then 5100,
                // then 4300.
                if (tB_PLATE_GRP_THKGRP.THK > 8)
                {
                    if (tSlab.REM_LEN > 7800 && tB_PLATE_GRP_THKGRP.RATE == 0)
                    {
                        ResetGrpInfo(tB_SLAB, tB_PLATE_GRP_THKGRP, tSlab.REM_LEN - 3900);
                    }
                    if (tSlab.REM_LEN > 7800 && tB_PLATE_GRP_THKGRP.RATE == 0)
                    {
                        ResetGrpInfo(tB_SLAB, tB_PLATE_GRP_THKGRP, 4300);
                    }
                }
                else
                {
                    if (tSlab.REM_LEN > 11800 && tB_PLATE_GRP_THKGRP.RATE == 0)
                    {
                        ResetGrpInfo(tB_SLAB, tB_PLATE_GRP_THKGRP, tSlab.REM_LEN - 5920);
                    }
                }
            }
        }
    }
}
