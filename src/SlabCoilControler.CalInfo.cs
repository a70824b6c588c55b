/*
 * Splits a thickness group's pieces into sub-groups and sizes the slab they need. getCalInfo sorts
 * the pieces widest first, then longest, and adds them one by one to an open sub-group. When
 * GetPieceLen reports that a piece pushes the length past the C1 SLABDESIGN008 limit, it closes
 * that sub-group and opens a new one. It then totals the sub-groups onto tpgt, adds margins from
 * gltEpPlatelenM, and adjusts the result against the slab's remaining length. SetGrpInfo looks up
 * the same length limit and passes the work to GetMaxGrp.
 */
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SlabHandle.Enity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace SlabHandle
{
    public partial class SlabCoilControler
    {
        /// <summary>
        /// Results are written onto tpgt; tSlab is only read. An empty GRP_TMP returns with nothing
        /// changed. Otherwise GRP_TMP is cleared and rebuilt below.
        /// </summary>
        public static void getCalInfo(TB_PLATE_GRP_THKGRP tpgt, TB_SLAB tSlab)
        {
            TB_PLATE_GRP tpg;
            decimal CommW = 0;
            decimal HotW = 0;
            decimal CLE_SIDE_TRIM_W = 0;
            decimal D_RollEndLen = 0;
            decimal I_LengthHeadNCrop = 0;
            decimal I_LengthTailNCrop = 0;
            decimal I_HeadCrop = 0;
            decimal MaxLen = gltEpSlabDesign.Where(p => p.PLT == "C1" && p.APLY_ITEM == "SLABDESIGN008").FirstOrDefault().MAXI;
            if (tpgt.GRP_TMP.Count == 0) { return; }
            tpgt.GRP_TMP = new List<TB_PLATE_GRP>();
            decimal Slablen = 0;
            // The first sub-group is copied from the THK_GRP entry that holds the widest, then
            // longest, piece, matched by PL_CD. Its piece lists are then emptied so it can be
            // refilled.
            tpg = CopyToModel<TB_PLATE_GRP, TB_PLATE_GRP>(tpgt.THK_GRP.Where(p => p.CRU_PIEs.Where(m => m.PL_CD == tpgt.TPF_TMP.OrderByDescending(q => q.ORD_WID).ThenByDescending(f => f.ORD_LEN).FirstOrDefault().PL_CD).Count() > 0).FirstOrDefault());
            tpg.CRU_PIEs_TMP = new List<TB_PLATE_FIC>();
            tpg.CRU_PIEs_ACT = new List<TB_PLATE_FIC>();
            tpg.CRU_PIEs = new List<TB_PLATE_FIC>();

            tpgt.CAL_WID = 0;
            tpgt.TPF_TMP = tpgt.TPF_TMP.OrderByDescending(p => p.Order.ORD_WID).ThenByDescending(p => p.ORD_LEN).ToList();
            foreach (TB_PLATE_FIC tpf in tpgt.TPF_TMP)
            {
                int Idx = 0;
                // The width margin defaults to 63 when no width-standard row matches the order's
                // product, trim flag, thickness range, width range and grade. If rows match, the
                // one with the greatest STLGRD value supplies WID_MARGIN.
                decimal Stl = 63;
                Idx = gltEpPlateWidStd.Where(p => p.PLT == "C1" && p.PROD_CD == tpf.Order.PROD_CD && p.TRIM_FL == tpf.Order.TRIM_FL &&
                p.THK_MIN <= tpg.THK && p.THK_MAX > tpg.THK &&
                p.WID_MIN <= tpg.WID && p.WID_MAX > tpg.WID &&
                (p.STLGRD == "*" || p.STLGRD == tpf.STLGRD)).Count();
                if (Idx > 0)
                {
                    Stl = gltEpPlateWidStd.Where(p => p.PLT == "C1" && p.PROD_CD == tpf.Order.PROD_CD && p.TRIM_FL == tpf.Order.TRIM_FL &&
                 p.THK_MIN <= tpg.THK && p.THK_MAX > tpg.THK &&
                 p.WID_MIN <= tpg.WID && p.WID_MAX > tpg.WID &&
                 (p.STLGRD == "*" || p.STLGRD == tpf.STLGRD)).OrderByDescending(p => p.STLGRD).FirstOrDefault().WID_MARGIN;
                }

                // CAL_WID keeps the largest order width plus margin across all pieces. For
                // example, ORD_WID 2400 with margin 63 gives 2463.
                tpgt.CAL_WID = tpf.ORD_WID + Stl > tpgt.CAL_WID ? tpf.ORD_WID + Stl : tpgt.CAL_WID;

                tpg.CRU_PIEs_TMP.Add(tpf);
                // GetPieceLen returns the length of the open sub-group with this piece tried in.
                // Through its ref arguments it also sets the roll-end and head-crop values used
                // below.
                Slablen = GetPieceLen(tSlab, tpg, ref D_RollEndLen, ref I_HeadCrop);
                // On overflow the piece is removed, and the sub-group is closed at its length
                // without it. A new sub-group is then copied from the THK_GRP entry containing the
                // piece's order and item, and the piece starts it.
                if (Slablen > MaxLen)//Maximum length of slabs limit
                {
                    tpg.CRU_PIEs_TMP.Remove(tpf);
                    tpg.MAX_LEN = GetPieceLen(tSlab, tpg, ref D_RollEndLen, ref I_HeadCrop);
                    tpgt.GRP_TMP.Add(tpg);
                    tpg = new TB_PLATE_GRP();
                    tpg = CopyToModel<TB_PLATE_GRP, TB_PLATE_GRP>(tpgt.THK_GRP.Where(p => p.CRU_PIEs.Where(m => m.Order.ORD_NO == tpf.Order.ORD_NO && m.Order.ORD_ITEM == tpf.Order.ORD_ITEM).Count() > 0).FirstOrDefault());
                    tpg.CRU_PIEs = new List<TB_PLATE_FIC>();
                    tpg.CRU_PIEs_TMP = new List<TB_PLATE_FIC>();
                    tpg.CRU_PIEs_ACT = new List<TB_PLATE_FIC>();
                    tpg.CRU_PIEs_TMP.Add(tpf);
                }

                // These values are recalculated after every piece, so when the loop ends the open
                // sub-group already reflects all of its pieces.
                tpg.CAL_THK = tpg.CRU_PIEs_TMP.Max(p => p.ROLL_THK);
                tpg.MAX_LEN = GetPieceLen(tSlab, tpg, ref D_RollEndLen, ref I_HeadCrop);
                tpg.HEAD_LEN = I_HeadCrop;
                tpg.CAL_LEN = D_RollEndLen;
                tpg.TAIL_LEN = I_HeadCrop;
                // Thickness, width and length in mm are divided by 1000 to get m³, then multiplied
                // by the steel density of 7.85 to give tonnes. For example, 20 × 2000 × 10000 mm
                // gives 0.02 × 2 × 10 × 7.85 = 3.14.
                tpg.MAX_WGT = tpg.CAL_THK / 1000 * (tpg.CAL_WID / 1000) * (tpg.MAX_LEN / 1000) * Convert.ToDecimal(7.85);
                tpg.SLAB_WID = tSlab.WID;
                // Slab length keeps volume equal: plate thickness × length ÷ slab thickness, then
                // enlarged for scale loss. For example, 20 × 30000 / 200 = 3000, and with
                // ScaleLoss 1 this becomes 3000 / 0.99 ≈ 3030.3.
                tpg.SLAB_LEN = tpg.CAL_THK * tpg.MAX_LEN / tSlab.THK / (1 - ScaleLoss / 100);

                tpg.CUST_DEL_TO_DATE = tpg.CRU_PIEs_TMP.Min(p => p.Order.CUST_DEL_TO_DATE);

            }
            // The last open sub-group is only added here, and only if it has pieces.
            if (tpg.CRU_PIEs_TMP.Count() > 0)
            {
                tpgt.GRP_TMP.Add(tpg);
            }
            tpgt.MAX_LEN = 0;
            foreach (TB_PLATE_GRP tB_PLATE_GRP in tpgt.GRP_TMP)
            {
                // CRU_PIEs_ACT now refers to the same list object as CRU_PIEs_TMP.
                tB_PLATE_GRP.CRU_PIEs_ACT = tB_PLATE_GRP.CRU_PIEs_TMP;
                tpgt.MAX_LEN = tpgt.MAX_LEN + tB_PLATE_GRP.MAX_LEN;
            }
            tpgt.CAL_THK = tpgt.GRP_TMP.Max(p => p.CAL_THK);
            tpgt.CUST_DEL_TO_DATE = tpgt.GRP_TMP.Min(p => p.CUST_DEL_TO_DATE);

            // If the widest sub-group has a piece longer than 13000, and the widest such long
            // piece matches that sub-group's widest order width, the total width gains 10.
            if (tpgt.GRP_TMP.OrderByDescending(p => p.CAL_WID).FirstOrDefault().CRU_PIEs_TMP.Where(q => q.ORD_LEN > 13000).Count() > 0)
            {
                TB_PLATE_FIC bck = tpgt.GRP_TMP.OrderByDescending(p => p.CAL_WID).FirstOrDefault().CRU_PIEs_TMP.Where(q => q.ORD_LEN > 13000).OrderByDescending(p => p.Order.ORD_WID).FirstOrDefault();
                if (bck.Order.ORD_WID == tpgt.GRP_TMP.OrderByDescending(p => p.CAL_WID).FirstOrDefault().CRU_PIEs_TMP.Max(q => q.Order.ORD_WID))
                {
                    tpgt.CAL_WID += 10;
                }
            }

            // When the slab is less than 1000 wider than the last sub-group and XY_FLG is "1", the
            // full slab width is used.
            if (tSlab.WID - tpg.CAL_WID < 1000 & tSlab.XY_FLG == "1")
            {
                tpgt.CAL_WID = tSlab.WID;
            }


            // Each margin is MAXI from the first C1 row for its APLY_ITEM whose thickness range
            // [PROD_THK_MIN, PROD_THK_MAX) contains tpgt.THK. It is 0 when no row matches.
            CommW = gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M005" && p.PROD_THK_MIN <= Convert.ToDecimal(tpgt.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpgt.THK)).Count() > 0 ? gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M005" && p.PROD_THK_MIN <= Convert.ToDecimal(tpgt.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpgt.THK)).FirstOrDefault().MAXI : 0;
            CLE_SIDE_TRIM_W = gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M001" && p.PROD_THK_MIN <= Convert.ToDecimal(tpgt.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpgt.THK)).Count() > 0 ? gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M001" && p.PROD_THK_MIN <= Convert.ToDecimal(tpgt.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpgt.THK)).FirstOrDefault().MAXI : 0;
            HotW = gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M002" && p.PROD_THK_MIN <= Convert.ToDecimal(tpgt.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpgt.THK)).Count() > 0 ? gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M002" && p.PROD_THK_MIN <= Convert.ToDecimal(tpgt.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpgt.THK)).FirstOrDefault().MAXI : 0;
            I_LengthHeadNCrop = gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M011" && p.PROD_THK_MIN <= Convert.ToDecimal(tpgt.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpgt.THK)).Count() > 0 ? gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M011" && p.PROD_THK_MIN <= Convert.ToDecimal(tpgt.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpgt.THK)).FirstOrDefault().MAXI : 0;
            I_LengthTailNCrop = gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M006" && p.PROD_THK_MIN <= Convert.ToDecimal(tpgt.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpgt.THK)).Count() > 0 ? gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M006" && p.PROD_THK_MIN <= Convert.ToDecimal(tpgt.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpgt.THK)).FirstOrDefault().MAXI : 0;
            decimal running = CommW + CLE_SIDE_TRIM_W + HotW + I_LengthHeadNCrop;
            decimal tail = I_LengthTailNCrop + I_LengthHeadNCrop;
            // PLATELEN_M011 is counted at both ends, as the head and tail pieces (addhead, addTail)
            // each carry it.
            tpgt.MAX_LEN = tpgt.MAX_LEN + running + tail;
            tpgt.MAX_WGT = tpgt.CAL_THK / 1000 * (tpgt.CAL_WID / 1000) * (tpgt.MAX_LEN / 1000) * Convert.ToDecimal(7.85);
            tpgt.SLAB_WID = tSlab.WID;
            tpgt.SLAB_LEN = tpgt.CAL_THK * tpgt.MAX_LEN / tSlab.THK;
            tpgt.SLAB_LEN = tpgt.SLAB_LEN / (1 - ScaleLoss / 100);

            // This branch runs when the slab left over after this cut would be positive but
            // shorter than COM_LEN. It is skipped if REM_LEN lies between 4300 and 5900, or if the
            // slab is thicker than 150 with REM_LEN over 8800. When it runs, the leftover is
            // turned back into plate length and absorbed, so the slab uses all of REM_LEN.
            if (tSlab.REM_LEN - tpgt.SLAB_LEN < tSlab.COM_LEN && tSlab.REM_LEN - tpgt.SLAB_LEN > 0 && !(tSlab.REM_LEN > 4300 && tSlab.REM_LEN < 5900) && !(tSlab.THK > 150 && tSlab.REM_LEN > 8800))
            {
                // This is the slab-length formula inverted. For example, a leftover of 300 with
                // ScaleLoss 1, slab THK 200 and CAL_THK 20 gives 300 × 0.99 × 10 = 2970 of plate
                // length.
                tpgt.COM_LEN = (tSlab.REM_LEN - tpgt.SLAB_LEN) * (1 - ScaleLoss / 100) * tSlab.THK / tpgt.CAL_THK;
                tpgt.MAX_LEN = tpgt.MAX_LEN + tpgt.COM_LEN;
                tpgt.MAX_WGT = tpgt.CAL_THK / 1000 * (tpgt.CAL_WID / 1000) * (tpgt.MAX_LEN / 1000) * Convert.ToDecimal(7.85);
                tpgt.SLAB_LEN = tSlab.REM_LEN;
            }
            else if (tpgt.SLAB_LEN < 3900 && 3900 - tpgt.SLAB_LEN < tSlab.COM_LEN)
            {

                // A slab just under 3900 is lengthened to about 3910 when the shortfall is below
                // COM_LEN. SLAB_LEN is then recomputed from the new MAX_LEN.
                tpgt.COM_LEN = (3910 - tpgt.SLAB_LEN) * (1 - ScaleLoss / 100) * tSlab.THK / tpgt.CAL_THK;
                tpgt.MAX_LEN = tpgt.MAX_LEN + tpgt.COM_LEN;
                tpgt.MAX_WGT = tpgt.CAL_THK / 1000 * (tpgt.CAL_WID / 1000) * (tpgt.MAX_LEN / 1000) * Convert.ToDecimal(7.85);
                // This uses the totals' MAX_LEN and CAL_THK, so SLAB_LEN here matches the MAX_LEN
                // just raised.
                tpgt.SLAB_LEN = tpgt.MAX_LEN * tpgt.CAL_THK / tSlab.THK;
                tpgt.SLAB_LEN = tpgt.SLAB_LEN / (1 - ScaleLoss / 100);
            }
            else if (tpgt.SLAB_LEN < 5900 && 5900 - tpgt.SLAB_LEN < tSlab.COM_LEN && tpg.CAL_THK < 7)
            {
                // This is the same raise to about 5910, applied only when the last sub-group's
                // CAL_THK is below 7.
                tpgt.COM_LEN = (5910 - tpgt.SLAB_LEN) * (1 - ScaleLoss / 100) * tSlab.THK / tpgt.CAL_THK;
                tpgt.MAX_LEN = tpgt.MAX_LEN + tpgt.COM_LEN;
                tpgt.MAX_WGT = tpgt.CAL_THK / 1000 * (tpgt.CAL_WID / 1000) * (tpgt.MAX_LEN / 1000) * Convert.ToDecimal(7.85);
                tpgt.SLAB_LEN = tpgt.MAX_LEN * tpgt.CAL_THK / tSlab.THK;
                tpgt.SLAB_LEN = tpgt.SLAB_LEN / (1 - ScaleLoss / 100);
            }

            // A slab that exceeds REM_LEN by less than AddLen is cut back to REM_LEN. COM_LEN is
            // then negative, and MAX_LEN and weight are recomputed from REM_LEN.
            if (tpgt.SLAB_LEN - tSlab.REM_LEN < AddLen && tpgt.SLAB_LEN - tSlab.REM_LEN > 0)
            {
                tpgt.COM_LEN = (tSlab.REM_LEN - tpgt.SLAB_LEN) * (1 - ScaleLoss / 100) * tSlab.THK / tpgt.CAL_THK;
                tpgt.SLAB_LEN = tSlab.REM_LEN;
                tpgt.MAX_LEN = tpgt.SLAB_LEN * (1 - ScaleLoss / 100) * tSlab.THK / tpg.CAL_THK;
                tpgt.MAX_WGT = tpgt.CAL_THK / 1000 * (tpgt.CAL_WID / 1000) * (tpgt.MAX_LEN / 1000) * Convert.ToDecimal(7.85);
                tpgt.SLAB_LEN = tSlab.REM_LEN;
            }
        }

        public static void SetGrpInfo(TB_PLATE_GRP tpg, TB_SLAB tSlab, decimal REM_LEN, TB_PLATE_GRP_THKGRP tB_PLATE_GRP_THKGRP)
        {
            // Reads the same C1 SLABDESIGN008 maximum as getCalInfo. GetMaxGrp receives tpg by
            // ref, so it may replace the caller's group object.
            decimal MaxLen = gltEpSlabDesign.Where(p => p.PLT == "C1" && p.APLY_ITEM == "SLABDESIGN008").FirstOrDefault().MAXI;
            GetMaxGrp(tSlab, ref tpg, MaxLen, REM_LEN, tB_PLATE_GRP_THKGRP);
        }
    }
}
