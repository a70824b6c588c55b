/*
 * Builds the extra head and tail design rows added to a slab's cut plan for one thickness group.
 * addhead and addTail each read four length allowances from the shared gltEpPlatelenM list, chosen
 * by plant "C1", an APLY_ITEM key and the group's thickness. Each method then appends two
 * FP_SLAB_DES rows to the shared glFbSlabDes_T list. The first row of each pair holds the summed
 * allowance length at CAL_THK and CAL_WID, with weight and original-slab data; the second holds
 * only the clipper allowance at THK and WID. Rows are stamped with whatever the shared INS_DATE
 * and INS_TIME hold at call time.
 */
using Google.OrTools.LinearSolver;
using log4net;
using Newtonsoft.Json;
using SlabHandle.Enity;
using System;
using System.Linq;

namespace SlabHandle
{
    public partial class SlabCoilControler
    {
        /// <summary>
        /// Appends the head pair for cut intCut: both rows get BLOCK_SEQ "01", with SEQ "00" for
        /// the first row and "01" for the second.
        /// </summary>
        public static void addhead(TB_PLATE_GRP_THKGRP TPG, TB_SLAB iSlab, ref int intCut)
        {
            Decimal inRollH_Clipper;
            Decimal inRollH_Bending;
            Decimal inRollH_Knife;
            Decimal inRollH_HeatTreatment;
            // Each allowance is the MAXI of the first gltEpPlatelenM row, in list order, that has
            // PLT "C1", the given APLY_ITEM and PROD_THK_MIN <= THK < PROD_THK_MAX; with no match
            // it is 0. The band is half-open, so with bands 10–20 and 20–30 a thickness of 20
            // matches only the second. The head uses PLATELEN_M005 for the clipper value, where
            // addTail uses PLATELEN_M006.
            inRollH_Clipper = gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M005" && p.PROD_THK_MIN <= Convert.ToDecimal(TPG.THK) && p.PROD_THK_MAX > Convert.ToDecimal(TPG.THK)).Count() > 0 ?
                      gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M005" && p.PROD_THK_MIN <= Convert.ToDecimal(TPG.THK) && p.PROD_THK_MAX > Convert.ToDecimal(TPG.THK)).FirstOrDefault().MAXI : 0.0M;
            inRollH_Bending = gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M001" && p.PROD_THK_MIN <= Convert.ToDecimal(TPG.THK) && p.PROD_THK_MAX > Convert.ToDecimal(TPG.THK)).Count() > 0 ?
                      gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M001" && p.PROD_THK_MIN <= Convert.ToDecimal(TPG.THK) && p.PROD_THK_MAX > Convert.ToDecimal(TPG.THK)).FirstOrDefault().MAXI : 0.0M;
            // The knife allowance does not enter LEN in the head rows; it is stored only as
            // TAIL_LEN on the first row.
            inRollH_Knife = gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M002" && p.PROD_THK_MIN <= Convert.ToDecimal(TPG.THK) && p.PROD_THK_MAX > Convert.ToDecimal(TPG.THK)).Count() > 0 ?
                      gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M002" && p.PROD_THK_MIN <= Convert.ToDecimal(TPG.THK) && p.PROD_THK_MAX > Convert.ToDecimal(TPG.THK)).FirstOrDefault().MAXI : 0.0M;
            inRollH_HeatTreatment = gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M011" && p.PROD_THK_MIN <= Convert.ToDecimal(TPG.THK) && p.PROD_THK_MAX > Convert.ToDecimal(TPG.THK)).Count() > 0 ?
                      gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M011" && p.PROD_THK_MIN <= Convert.ToDecimal(TPG.THK) && p.PROD_THK_MAX > Convert.ToDecimal(TPG.THK)).FirstOrDefault().MAXI : 0.0M;


            // First head row: the allowance block at the group's calculated size, with weight and
            // the source slab's original dimensions filled in.
            FP_SLAB_DES iFoSlab = new FP_SLAB_DES();
            // PadLeft(2,'0') gives at least two digits: intCut 3 becomes "03", 12 stays "12" and
            // 123 stays "123".
            iFoSlab.SLAB_NO = iSlab.SLAB_NO; iFoSlab.SLAB_CUT_SEQ = intCut.ToString().PadLeft(2, char.Parse("0")); iFoSlab.BLOCK_SEQ = "01";
            iFoSlab.SEQ = "00";
            // A slab with PROC_CD "CAD" keeps it, and any other value, null included, becomes
            // "CAC". BEF_PROC_CD is "CAC" in both branches.
            if (iSlab.PROC_CD == "CAD")
            {
                iFoSlab.PROC_CD = "CAD"; iFoSlab.BEF_PROC_CD = "CAC";
            }
            else
            {
                iFoSlab.PROC_CD = "CAC"; iFoSlab.BEF_PROC_CD = "CAC";
            }
            // GRP_TMP and the CRU_PIEs_ACT of its first entry must be non-empty, and that piece's
            // Order non-null, because each FirstOrDefault result is dereferenced directly. Order
            // number, item, grade and UST_FL all come from that one piece.
            iFoSlab.ORD_NO = TPG.GRP_TMP.FirstOrDefault().CRU_PIEs_ACT.FirstOrDefault().ORD_NO;
            iFoSlab.ORD_ITEM = TPG.GRP_TMP.FirstOrDefault().CRU_PIEs_ACT.FirstOrDefault().ORD_ITEM;
            iFoSlab.STLGRD = TPG.GRP_TMP.FirstOrDefault().CRU_PIEs_ACT.FirstOrDefault().Order.STLGRD;
            // LEN adds the clipper, bending and heat-treatment allowances, so values of 300, 200
            // and 0 give a row 500 long.
            iFoSlab.THK = TPG.CAL_THK; iFoSlab.WID = TPG.CAL_WID; iFoSlab.LEN = inRollH_Clipper + inRollH_Bending + inRollH_HeatTreatment;
            // Weight divides each dimension by 1000 and multiplies by 7.85: LEN 500, THK 20 and
            // WID 2000 give 0.5 × 0.02 × 2 × 7.85 = 0.157.
            iFoSlab.WGT = iFoSlab.LEN / 1000 * (iFoSlab.THK / 1000) * (iFoSlab.WID / 1000) * Convert.ToDecimal(7.85);
            iFoSlab.SLAB_WGT = iFoSlab.WGT;
            iFoSlab.ORG_LEN = iSlab.LEN;
            iFoSlab.ORG_WGT = iSlab.WGT;
            iFoSlab.ORG_WID = iSlab.WID;
            iFoSlab.ORG_THK = iSlab.THK;
            iFoSlab.HEAD_LEN = inRollH_Bending;
            iFoSlab.TAIL_LEN = inRollH_Knife;
            iFoSlab.WID_MRGIN = TPG.WID_MRGIN;
            iFoSlab.SAMP_LEN = 0;
            iFoSlab.CUT_LOSS = TPG.CUT_LOSS;
            iFoSlab.PLT = "C1"; iFoSlab.PROD_CD = "PP";
            iFoSlab.UST_FL = TPG.GRP_TMP.FirstOrDefault().CRU_PIEs_ACT.FirstOrDefault().Order.UST_FL;
            iFoSlab.TRIM_FL = "Y"; iFoSlab.SMP_FL = ""; iFoSlab.SMP_LOC = iSlab.SMP_LOC; iFoSlab.SMP_LEN = 0;
            iFoSlab.INS_DATE = INS_DATE; iFoSlab.INS_TIME = INS_TIME; iFoSlab.UPD_PGMID = "SYS"; iFoSlab.REC_STS = "2"; iFoSlab.DESIGN_SMP_LEN = 0;
            iFoSlab.HTM_SHOT_BLAST = ""; iFoSlab.HTM_COND1 = ""; iFoSlab.HTM_METH1 = ""; iFoSlab.HTM_COND2 = ""; iFoSlab.HTM_METH2 = ""; iFoSlab.HTM_COND3 = ""; iFoSlab.HTM_METH3 = ""; iFoSlab.ORD_FL = "2";
            iFoSlab.POSITION_TYPE = ""; iFoSlab.SUB_KND = "3";
            // Decimal Math.Round rounds half to even at two places. A 250 × 2000 slab against
            // CAL_THK 20 and CAL_WID 2500 gives THK_RATIO 500000 / 50000 = 10.00 and WID_RATIO
            // 2500 / 2000 = 1.25. A zero CAL_THK, CAL_WID or slab WID throws
            // DivideByZeroException.
            iFoSlab.THK_RATIO = Math.Round((iSlab.THK * iSlab.WID) / (TPG.CAL_THK * TPG.CAL_WID), 2); iFoSlab.WID_RATIO = Math.Round(TPG.CAL_WID / iSlab.WID, 2);
            // The SEQ "00" row is added before the SEQ "01" row, so the list holds the pair in
            // that order.
            glFbSlabDes_T.Add(iFoSlab);

            // Second head row: only the clipper allowance, at the group's THK and WID. SLAB_WGT,
            // the ORG_ fields, HEAD_LEN, TAIL_LEN and WID_MRGIN are not assigned here.
            iFoSlab = new FP_SLAB_DES();
            iFoSlab.SLAB_NO = iSlab.SLAB_NO; iFoSlab.SLAB_CUT_SEQ = intCut.ToString().PadLeft(2, char.Parse("0")); iFoSlab.BLOCK_SEQ = "01";
            iFoSlab.SEQ = "01";
            if (iSlab.PROC_CD == "CAD")
            {
                iFoSlab.PROC_CD = "CAD"; iFoSlab.BEF_PROC_CD = "CAC";
            }
            else
            {
                iFoSlab.PROC_CD = "CAC"; iFoSlab.BEF_PROC_CD = "CAC";
            }
            iFoSlab.ORD_NO = TPG.GRP_TMP.FirstOrDefault().CRU_PIEs_ACT.FirstOrDefault().ORD_NO;
            iFoSlab.ORD_ITEM = TPG.GRP_TMP.FirstOrDefault().CRU_PIEs_ACT.FirstOrDefault().ORD_ITEM;
            iFoSlab.STLGRD = TPG.GRP_TMP.FirstOrDefault().CRU_PIEs_ACT.FirstOrDefault().Order.STLGRD;
            iFoSlab.THK = TPG.THK; iFoSlab.WID = TPG.WID; iFoSlab.LEN = inRollH_Clipper;
            iFoSlab.WGT = iFoSlab.LEN / 1000 * (iFoSlab.THK / 1000) * (iFoSlab.WID / 1000) * Convert.ToDecimal(7.85);
            // Unlike the first head row, this row carries the group's SAMP_LEN; addTail does the
            // reverse.
            iFoSlab.SAMP_LEN = TPG.SAMP_LEN; iFoSlab.CUT_LOSS = TPG.CUT_LOSS;
            iFoSlab.PLT = "C1"; iFoSlab.PROD_CD = "PP";
            iFoSlab.UST_FL = TPG.GRP_TMP.FirstOrDefault().CRU_PIEs_ACT.FirstOrDefault().Order.UST_FL;
            iFoSlab.TRIM_FL = "Y"; iFoSlab.SMP_FL = ""; iFoSlab.SMP_LOC = iSlab.SMP_LOC; iFoSlab.SMP_LEN = 0;
            iFoSlab.INS_DATE = INS_DATE; iFoSlab.INS_TIME = INS_TIME; iFoSlab.UPD_PGMID = "SYS"; iFoSlab.REC_STS = "2"; iFoSlab.DESIGN_SMP_LEN = 0;
            iFoSlab.HTM_SHOT_BLAST = ""; iFoSlab.HTM_COND1 = ""; iFoSlab.HTM_METH1 = ""; iFoSlab.HTM_COND2 = ""; iFoSlab.HTM_METH2 = ""; iFoSlab.HTM_COND3 = ""; iFoSlab.HTM_METH3 = ""; iFoSlab.ORD_FL = "2";
            iFoSlab.POSITION_TYPE = ""; iFoSlab.SUB_KND = "3";
            iFoSlab.THK_RATIO = Math.Round((iSlab.THK * iSlab.WID) / (TPG.CAL_THK * TPG.CAL_WID), 2); iFoSlab.WID_RATIO = Math.Round(TPG.CAL_WID / iSlab.WID, 2);
            glFbSlabDes_T.Add(iFoSlab);
        }
        /// <summary>
        /// Appends the tail pair for cut intCut in block cut. It builds its rows the same way as
        /// addhead except for four things: the clipper key, BLOCK_SEQ taken from cut, the COM_LEN
        /// extension, and which row gets SAMP_LEN.
        /// </summary>
        public static void addTail(TB_PLATE_GRP_THKGRP TPG, TB_SLAB iSlab, Decimal cut, ref int intCut)
        {
            Decimal inRollH_Clipper;
            Decimal inRollH_Bending;
            Decimal inRollH_Knife;
            Decimal inRollH_HeatTreatment;
            // Uses the same lookup rule as addhead, but the clipper value comes from
            // PLATELEN_M006.
            inRollH_Clipper = gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M006" && p.PROD_THK_MIN <= Convert.ToDecimal(TPG.THK) && p.PROD_THK_MAX > Convert.ToDecimal(TPG.THK)).Count() > 0 ?
                      gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M006" && p.PROD_THK_MIN <= Convert.ToDecimal(TPG.THK) && p.PROD_THK_MAX > Convert.ToDecimal(TPG.THK)).FirstOrDefault().MAXI : 0.0M;
            inRollH_Bending = gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M001" && p.PROD_THK_MIN <= Convert.ToDecimal(TPG.THK) && p.PROD_THK_MAX > Convert.ToDecimal(TPG.THK)).Count() > 0 ?
                    gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M001" && p.PROD_THK_MIN <= Convert.ToDecimal(TPG.THK) && p.PROD_THK_MAX > Convert.ToDecimal(TPG.THK)).FirstOrDefault().MAXI : 0.0M;
            inRollH_Knife = gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M002" && p.PROD_THK_MIN <= Convert.ToDecimal(TPG.THK) && p.PROD_THK_MAX > Convert.ToDecimal(TPG.THK)).Count() > 0 ?
                     gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M002" && p.PROD_THK_MIN <= Convert.ToDecimal(TPG.THK) && p.PROD_THK_MAX > Convert.ToDecimal(TPG.THK)).FirstOrDefault().MAXI : 0.0M;
            inRollH_HeatTreatment = gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M011" && p.PROD_THK_MIN <= Convert.ToDecimal(TPG.THK) && p.PROD_THK_MAX > Convert.ToDecimal(TPG.THK)).Count() > 0 ?
                             gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M011" && p.PROD_THK_MIN <= Convert.ToDecimal(TPG.THK) && p.PROD_THK_MAX > Convert.ToDecimal(TPG.THK)).FirstOrDefault().MAXI : 0.0M;
            FP_SLAB_DES iFoSlab = new FP_SLAB_DES();
            // BLOCK_SEQ comes from the decimal's text: cut 2 gives "02" and 10 gives "10". A value
            // carrying a scale, such as 2.0M, stays "2.0", because decimal ToString keeps trailing
            // zeros.
            iFoSlab.SLAB_NO = iSlab.SLAB_NO; iFoSlab.SLAB_CUT_SEQ = intCut.ToString().PadLeft(2, char.Parse("0")); iFoSlab.BLOCK_SEQ = cut.ToString().PadLeft(2, char.Parse("0"));
            iFoSlab.SEQ = "00";
            if (iSlab.PROC_CD == "CAD")
            {
                iFoSlab.PROC_CD = "CAD"; iFoSlab.BEF_PROC_CD = "CAC";
            }
            else
            {
                iFoSlab.PROC_CD = "CAC"; iFoSlab.BEF_PROC_CD = "CAC";
            }
            iFoSlab.ORD_NO = TPG.GRP_TMP.FirstOrDefault().CRU_PIEs_ACT.FirstOrDefault().ORD_NO;
            iFoSlab.ORD_ITEM = TPG.GRP_TMP.FirstOrDefault().CRU_PIEs_ACT.FirstOrDefault().ORD_ITEM;
            iFoSlab.STLGRD = TPG.GRP_TMP.FirstOrDefault().CRU_PIEs_ACT.FirstOrDefault().Order.STLGRD;

            iFoSlab.THK = TPG.CAL_THK; iFoSlab.WID = TPG.CAL_WID;
            // COM_LEN is added only when it is positive; zero or a negative value leaves the
            // allowance sum unchanged. Clipper 300, knife 150, heat 0 and COM_LEN 1200 give 1650,
            // while COM_LEN -5 gives 450.
            if (TPG.COM_LEN <= 0)
            {
                iFoSlab.LEN = inRollH_Clipper + inRollH_Knife + inRollH_HeatTreatment;
            }
            else
            {
                iFoSlab.LEN = inRollH_Clipper + inRollH_Knife + inRollH_HeatTreatment + TPG.COM_LEN;
            }
            // Uses the same weight formula as the head rows, so the extended tail length raises
            // the weight in proportion.
            iFoSlab.WGT = iFoSlab.LEN / 1000 * (iFoSlab.THK / 1000) * (iFoSlab.WID / 1000) * Convert.ToDecimal(7.85);
            iFoSlab.SLAB_WGT = iFoSlab.WGT;
            iFoSlab.ORG_LEN = iSlab.LEN;
            iFoSlab.ORG_WGT = iSlab.WGT;
            iFoSlab.ORG_WID = iSlab.WID;
            iFoSlab.ORG_THK = iSlab.THK;
            iFoSlab.HEAD_LEN = inRollH_Bending;
            iFoSlab.TAIL_LEN = inRollH_Knife;
            iFoSlab.WID_MRGIN = TPG.WID_MRGIN;
            // In the tail pair the first row carries SAMP_LEN and the second gets 0, the opposite
            // of the head pair.
            iFoSlab.SAMP_LEN = TPG.SAMP_LEN;
            iFoSlab.CUT_LOSS = TPG.CUT_LOSS;
            iFoSlab.PLT = "C1"; iFoSlab.PROD_CD = "PP";
            iFoSlab.UST_FL = TPG.GRP_TMP.FirstOrDefault().CRU_PIEs_ACT.FirstOrDefault().Order.UST_FL;
            iFoSlab.TRIM_FL = "Y"; iFoSlab.SMP_FL = ""; iFoSlab.SMP_LOC = iSlab.SMP_LOC; iFoSlab.SMP_LEN = 0;
            iFoSlab.INS_DATE = INS_DATE; iFoSlab.INS_TIME = INS_TIME; iFoSlab.UPD_PGMID = "SYS"; iFoSlab.REC_STS = "2"; iFoSlab.DESIGN_SMP_LEN = 0;
            iFoSlab.HTM_SHOT_BLAST = ""; iFoSlab.HTM_COND1 = ""; iFoSlab.HTM_METH1 = ""; iFoSlab.HTM_COND2 = ""; iFoSlab.HTM_METH2 = ""; iFoSlab.HTM_COND3 = ""; iFoSlab.HTM_METH3 = ""; iFoSlab.ORD_FL = "2";
            iFoSlab.POSITION_TYPE = ""; iFoSlab.SUB_KND = "3";
            iFoSlab.THK_RATIO = Math.Round((iSlab.THK * iSlab.WID) / (TPG.CAL_THK * TPG.CAL_WID), 2); iFoSlab.WID_RATIO = Math.Round(TPG.CAL_WID / iSlab.WID, 2);
            glFbSlabDes_T.Add(iFoSlab);
            // Second tail row: only the clipper allowance at THK and WID, sharing the cut and
            // block sequence with the first row. Like the head's second row, it leaves the ORG_
            // fields, SLAB_WGT, HEAD_LEN and TAIL_LEN unassigned.
            iFoSlab = new FP_SLAB_DES();
            iFoSlab.SLAB_NO = iSlab.SLAB_NO; iFoSlab.SLAB_CUT_SEQ = intCut.ToString().PadLeft(2, char.Parse("0")); iFoSlab.BLOCK_SEQ = cut.ToString().PadLeft(2, char.Parse("0"));
            iFoSlab.SEQ = "01";
            if (iSlab.PROC_CD == "CAD")
            {
                iFoSlab.PROC_CD = "CAD"; iFoSlab.BEF_PROC_CD = "CAC";
            }
            else
            {
                iFoSlab.PROC_CD = "CAC"; iFoSlab.BEF_PROC_CD = "CAC";
            }
            iFoSlab.ORD_NO = TPG.GRP_TMP.FirstOrDefault().CRU_PIEs_ACT.FirstOrDefault().ORD_NO;
            iFoSlab.ORD_ITEM = TPG.GRP_TMP.FirstOrDefault().CRU_PIEs_ACT.FirstOrDefault().ORD_ITEM;
            iFoSlab.STLGRD = TPG.GRP_TMP.FirstOrDefault().CRU_PIEs_ACT.FirstOrDefault().Order.STLGRD;

            // The COM_LEN extension applies only to the first tail row; this row's length is the
            // clipper allowance alone.
            iFoSlab.THK = TPG.THK; iFoSlab.WID = TPG.WID; iFoSlab.LEN = inRollH_Clipper;
            iFoSlab.WGT = iFoSlab.LEN / 1000 * (iFoSlab.THK / 1000) * (iFoSlab.WID / 1000) * Convert.ToDecimal(7.85);
            iFoSlab.SAMP_LEN = 0;
            iFoSlab.CUT_LOSS = TPG.CUT_LOSS;
            iFoSlab.PLT = "C1"; iFoSlab.PROD_CD = "PP";
            iFoSlab.UST_FL = TPG.GRP_TMP.FirstOrDefault().CRU_PIEs_ACT.FirstOrDefault().Order.UST_FL;
            iFoSlab.TRIM_FL = "Y"; iFoSlab.SMP_FL = ""; iFoSlab.SMP_LOC = iSlab.SMP_LOC; iFoSlab.SMP_LEN = 0;
            iFoSlab.INS_DATE = INS_DATE; iFoSlab.INS_TIME = INS_TIME; iFoSlab.UPD_PGMID = "SYS"; iFoSlab.REC_STS = "2"; iFoSlab.DESIGN_SMP_LEN = 0;
            iFoSlab.HTM_SHOT_BLAST = ""; iFoSlab.HTM_COND1 = ""; iFoSlab.HTM_METH1 = ""; iFoSlab.HTM_COND2 = ""; iFoSlab.HTM_METH2 = ""; iFoSlab.HTM_COND3 = ""; iFoSlab.HTM_METH3 = ""; iFoSlab.ORD_FL = "2";
            iFoSlab.POSITION_TYPE = ""; iFoSlab.SUB_KND = "3";
            iFoSlab.THK_RATIO = Math.Round((iSlab.THK * iSlab.WID) / (TPG.CAL_THK * TPG.CAL_WID), 2); iFoSlab.WID_RATIO = Math.Round(TPG.CAL_WID / iSlab.WID, 2);
            // The SEQ "01" row follows SEQ "00", so each call that completes adds exactly two rows
            // to glFbSlabDes_T.
            glFbSlabDes_T.Add(iFoSlab);
        }
    }
}
