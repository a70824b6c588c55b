/*
 * Builds the cutting-design records for one slab from a plate group and appends them to the shared
 * list glFbSlabDes_T. The records come in a fixed order: a parent record (BLOCK_SEQ and SEQ "00"),
 * then a block record (BLOCK_SEQ "01", SEQ "00"), then one record per active piece, or two side by
 * side for a piece that carries a plate-code list. When the group is narrower than the slab and
 * its FL is "Y", a final record for the leftover width follows under a new cut sequence. The
 * caller's intCut counter advances through ref once per cut sequence used, and piece request
 * numbers are drawn from glEpReqSlabD rows, which are marked used as they are taken. After the
 * pieces are added, their SEQ values are renumbered in sort order, and records flagged "X" lose
 * their sample lengths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SlabHandle.Enity;

namespace SlabHandle
{
    public partial class SlabWidThkControler
    {
        /// <summary>
        /// Requires CRU_PIEs_ACT to hold at least one piece, since tpfLast and several
        /// FirstOrDefault() results are dereferenced unchecked. Each glAllPlatePic and gltQltyMatr
        /// lookup below must also find a row. intCut is the last cut sequence already used for the
        /// slab: passing 0 gives these records "01", and the width-remainder record, if any, "02".
        /// </summary>
        public static void SetCutSlabInfo(SlabHandle.Enity.TB_PLATE_GRP TPG, TB_SLAB iSlab, ref int intCut)
        {
            // The piece with the greatest ORD_THK, ties broken by the greatest ORD_WID, supplies
            // the order number, item and grade of the parent and block records. For example,
            // pieces of 20 × 1500 and 20 × 1800 pick the 1800 one.
            TB_PLATE_FIC tpfLast = TPG.CRU_PIEs_ACT.OrderByDescending(o => o.ORD_THK).ThenByDescending(o => o.ORD_WID).FirstOrDefault();
            // Both stamps are formatted once from date, so every record written in this call
            // carries the same insert date and time.
            string strDate = date.ToString("yyyyMMdd");
            string strTime = date.ToString("HHmmss");

            // Advanced before any record is built, so the parent, block and piece records share
            // the new value, and the caller sees it through ref.
            intCut = intCut + 1;

            FP_SLAB_DES fsd = new FP_SLAB_DES();

            fsd.SLAB_NO = iSlab.SLAB_NO;

            // Zero-padded to two digits, so cut 3 becomes "03"; values of 100 or more stay three
            // digits.
            fsd.SLAB_CUT_SEQ = intCut.ToString().PadLeft(2, Convert.ToChar("0"));
            fsd.BLOCK_SEQ = "00";
            fsd.SEQ = "00";
            // A slab with PROC_CD "CAD" keeps it, with previous code "CAA"; any other slab code
            // gives "CAA" with previous "CAC". The block record repeats this choice.
            if (iSlab.PROC_CD == "CAD")
            {
                fsd.PROC_CD = "CAD";
                fsd.BEF_PROC_CD = "CAA";
            }
            else
            {
                fsd.PROC_CD = "CAA";
                fsd.BEF_PROC_CD = "CAC";
            }
            fsd.ORD_NO = tpfLast.ORD_NO;
            fsd.ORD_ITEM = tpfLast.ORD_ITEM;
            fsd.STLGRD = tpfLast.STLGRD;
            fsd.THK = TPG.CAL_THK;
            fsd.WID = TPG.CAL_WID;
            fsd.LEN = TPG.MAX_LEN;
            fsd.WGT = TPG.MAX_WGT;
            fsd.PLT = "C2";
            fsd.PROD_CD = "PP";
            fsd.UST_FL = "X";
            fsd.TRIM_FL = "";
            fsd.SMP_FL = "";
            fsd.SMP_LOC = "";
            fsd.SMP_LEN = 0;
            fsd.INS_DATE = strDate;
            fsd.INS_TIME = strTime;
            fsd.UPD_PGMID = "SYS";
            fsd.REC_STS = "2";
            fsd.DESIGN_SMP_LEN = 0;
            fsd.HTM_SHOT_BLAST = "";
            fsd.HTM_COND1 = "";
            fsd.HTM_METH1 = "";
            fsd.HTM_COND2 = "";
            fsd.HTM_METH2 = "";
            fsd.HTM_COND3 = "";
            fsd.HTM_METH3 = "";
            fsd.ORD_FL = "1";
            // Sets POSITION_TYPE to "M" when some pieces carry plate codes and others have none
            // (a single piece has a null code list).
            if (TPG.CRU_PIEs_ACT.Where(w => w.PL_CDs != null && w.PL_CDs.Count() > 0).Count() > 0 && TPG.CRU_PIEs_ACT.Where(w => w.PL_CDs == null || w.PL_CDs.Count() == 0).Count() > 0)
            {
                fsd.POSITION_TYPE = "M";
            }
            else if (TPG.CRU_PIEs_ACT.Where(w => w.PL_CDs != null).Count() > 0)
            {
                fsd.POSITION_TYPE = "2";
                foreach (var item in TPG.CRU_PIEs_ACT)
                {
                    // Only pieces whose code list holds nothing but "0" are checked. The group's
                    // PL_CD "1" and "2" rows must both exist, and if they name different order
                    // numbers or items the parent becomes "M".
                    if (item.PL_CDs.Where(w => w != "0").Count() == 0)
                    {
                        TB_PLATE_FIC tpf1 = glAllPlatePic.Where(w => w.PL_CD == "1" && w.PL_GRP_NO == item.PL_GRP_NO).FirstOrDefault();
                        TB_PLATE_FIC tpf2 = glAllPlatePic.Where(w => w.PL_CD == "2" && w.PL_GRP_NO == item.PL_GRP_NO).FirstOrDefault();
                        if (tpf1.ORD_NO != tpf2.ORD_NO || tpf1.ORD_ITEM != tpf2.ORD_ITEM)
                        {
                            fsd.POSITION_TYPE = "M";
                        }
                    }
                }
            }
            else
            {
                // Reached when no active piece has a code list.
                fsd.POSITION_TYPE = "1";
            }
            fsd.POSITION_X = TPG.HEAD_LEN;
            // Half the width margin, rounded to a whole number by the default to-even rule: a
            // margin of 50 gives 25, and 45 gives 22.5, which rounds to 22.
            fsd.POSITION_Y = Math.Round(TPG.WID_MRGIN / 2);
            fsd.SLAB_LEN = TPG.SLAB_LEN;
            // When the group is narrower than the slab and marked FL "Y", the slab weight uses the
            // group's width, matching the remainder record added at the end; otherwise it uses the
            // slab's own width. Example: length 8000, width 1800 and thickness 250 give 8 × 1.8 ×
            // 0.25 × 7.85 = 28.26.
            if (TPG.CAL_WID < iSlab.WID && TPG.FL == "Y")
            {
                fsd.SLAB_WGT = (TPG.SLAB_LEN / 1000) * (TPG.CAL_WID / 1000) * (iSlab.THK / 1000) * ConverDataToDecimal(7.85);
            }
            else
            {
                fsd.SLAB_WGT = (TPG.SLAB_LEN / 1000) * (iSlab.WID / 1000) * (iSlab.THK / 1000) * ConverDataToDecimal(7.85);
            }
            // The slab's original length, weight, width and thickness go only on the parent
            // record.
            fsd.ORG_LEN = iSlab.LEN;
            fsd.ORG_WGT = iSlab.WGT;
            fsd.ORG_WID = iSlab.WID;
            fsd.ORG_THK = iSlab.THK;
            fsd.SUB_KND = "3";

            // FL "Y" on the parent marks the same narrowed-width case that adds the remainder
            // record at the end.
            if (TPG.CAL_WID < iSlab.WID && TPG.FL == "Y")
            {
                fsd.FL = "Y";
            }

            glFbSlabDes_T.Add(fsd);

            // Block record: same cut sequence, BLOCK_SEQ "01" and SEQ "00". It carries the group's
            // head, tail and width margins, sample length, cut loss and the slab-to-group ratios
            // that the parent lacks.
            fsd = new FP_SLAB_DES();

            fsd.SLAB_NO = iSlab.SLAB_NO;

            fsd.SLAB_CUT_SEQ = intCut.ToString().PadLeft(2, Convert.ToChar("0"));
            fsd.BLOCK_SEQ = "01";
            fsd.SEQ = "00";
            if (iSlab.PROC_CD == "CAD")
            {
                fsd.PROC_CD = "CAD";
                fsd.BEF_PROC_CD = "CAA";
            }
            else
            {
                fsd.PROC_CD = "CAA";
                fsd.BEF_PROC_CD = "CAC";
            }
            fsd.ORD_NO = tpfLast.ORD_NO;
            fsd.ORD_ITEM = tpfLast.ORD_ITEM;
            fsd.STLGRD = tpfLast.STLGRD;
            fsd.THK = TPG.CAL_THK;
            fsd.WID = TPG.CAL_WID;
            fsd.LEN = TPG.MAX_LEN;
            fsd.WGT = TPG.MAX_WGT;
            fsd.SLAB_LEN = TPG.SLAB_LEN;
            if (TPG.CAL_WID < iSlab.WID && TPG.FL == "Y")
            {
                fsd.SLAB_WGT = (TPG.SLAB_LEN / 1000) * (TPG.CAL_WID / 1000) * (iSlab.THK / 1000) * ConverDataToDecimal(7.85);
            }
            else
            {
                fsd.SLAB_WGT = (TPG.SLAB_LEN / 1000) * (iSlab.WID / 1000) * (iSlab.THK / 1000) * ConverDataToDecimal(7.85);
            }
            fsd.HEAD_LEN = TPG.HEAD_LEN;
            fsd.TAIL_LEN = TPG.TAIL_LEN;
            fsd.WID_MRGIN = TPG.WID_MRGIN;
            fsd.SAMP_LEN = TPG.SAMP_LEN;
            fsd.CUT_LOSS = TPG.CUT_LOSS;
            fsd.PLT = "C2";
            // Cross-section of the slab over that of the group, rounded to two places: 250 × 2000
            // against 200 × 1800 gives 500000 / 360000 = 1.39. A group thickness or width of zero
            // makes the divisor zero.
            fsd.THK_RATIO = Math.Round((iSlab.THK * iSlab.WID) / (TPG.CAL_THK * TPG.CAL_WID), 2);
            // For example, a group width of 1800 on a 2000 slab gives 0.90.
            fsd.WID_RATIO = Math.Round(TPG.CAL_WID / iSlab.WID, 2);
            fsd.PROD_CD = "PP";
            // Taken from the first active piece's order, not from tpfLast.
            fsd.UST_FL = TPG.CRU_PIEs_ACT.FirstOrDefault().Order.UST_FL;
            fsd.TRIM_FL = "Y";
            // The slab's sample flag and location go only on the block record; piece records clear
            // them.
            fsd.SMP_FL = iSlab.SMP_FL;
            fsd.SMP_LOC = iSlab.SMP_LOC;
            fsd.SMP_LEN = TPG.SAMP_LEN;
            fsd.INS_DATE = strDate;
            fsd.INS_TIME = strTime;
            fsd.UPD_PGMID = "SYS";
            fsd.REC_STS = "2";
            fsd.DESIGN_SMP_LEN = 0;
            fsd.HTM_SHOT_BLAST = "";
            fsd.HTM_COND1 = "";
            fsd.HTM_METH1 = "";
            fsd.HTM_COND2 = "";
            fsd.HTM_METH2 = "";
            fsd.HTM_COND3 = "";
            fsd.HTM_METH3 = "";
            fsd.ORD_FL = "1";
            // Same position-type rule as for the parent record, evaluated again on the same
            // pieces.
            if (TPG.CRU_PIEs_ACT.Where(w => w.PL_CDs != null && w.PL_CDs.Count() > 0).Count() > 0 && TPG.CRU_PIEs_ACT.Where(w => w.PL_CDs == null || w.PL_CDs.Count() == 0).Count() > 0)
            {
                fsd.POSITION_TYPE = "M";
            }
            else if (TPG.CRU_PIEs_ACT.Where(w => w.PL_CDs != null).Count() > 0)
            {
                fsd.POSITION_TYPE = "2";
                foreach (var item in TPG.CRU_PIEs_ACT)
                {
                    if (item.PL_CDs.Where(w => w != "0").Count() == 0)
                    {
                        TB_PLATE_FIC tpf1 = glAllPlatePic.Where(w => w.PL_CD == "1" && w.PL_GRP_NO == item.PL_GRP_NO).FirstOrDefault();
                        TB_PLATE_FIC tpf2 = glAllPlatePic.Where(w => w.PL_CD == "2" && w.PL_GRP_NO == item.PL_GRP_NO).FirstOrDefault();
                        if (tpf1.ORD_NO != tpf2.ORD_NO || tpf1.ORD_ITEM != tpf2.ORD_ITEM)
                        {
                            fsd.POSITION_TYPE = "M";
                        }
                    }
                }
            }
            else
            {
                fsd.POSITION_TYPE = "1";
            }
            fsd.SUB_KND = "3";
            glFbSlabDes_T.Add(fsd);

            // Spacing loss for X positions: MAXI of the first gltEpPlatelenM row whose KEY5 is
            // "CUT_LOSS", or 0 when none exists. The records' own CUT_LOSS field and the Y offset
            // of paired records use TPG.CUT_LOSS instead.
            decimal CUT_LOSS = gltEpPlatelenM.Where(w => w.KEY5 == "CUT_LOSS").Count() > 0 ? gltEpPlatelenM.Where(w => w.KEY5 == "CUT_LOSS").FirstOrDefault().MAXI : 0;
            // Each branch below adds exactly one entry per piece index, so sampLenList[k] is piece
            // k's sample length when later X positions are summed.
            IList<decimal> sampLenList = new List<decimal>();
            IList<decimal> sampLenList1 = new List<decimal>();
            for (int i = 0; i < TPG.CRU_PIEs_ACT.Count(); i++)
            {
                // Logs each piece's order number and item before its records are built.
                logger.InfoFormat($"{TPG.CRU_PIEs_ACT[i].ORD_NO}-{TPG.CRU_PIEs_ACT[i].ORD_ITEM}");
                // A piece without a plate-code list yields one record. Any other piece yields two,
                // built from its plate group's rows in glAllPlatePic and placed side by side
                // across the width.
                if (TPG.CRU_PIEs_ACT[i].PL_CDs == null)
                {
                    fsd = new FP_SLAB_DES();

                    fsd.SLAB_NO = iSlab.SLAB_NO;

                    fsd.SLAB_CUT_SEQ = intCut.ToString().PadLeft(2, Convert.ToChar("0"));
                    fsd.BLOCK_SEQ = "01";
                    // A provisional SEQ, used only to order the records before the renumbering
                    // below. A PL_CD "0" piece gets 2 × (pieces with no list) + (pieces with an
                    // empty list), so with three list-less pieces it is "06". Other pieces use
                    // their index plus one.
                    if (TPG.CRU_PIEs_ACT[i].PL_CD == "0")
                    {
                        fsd.SEQ = ((TPG.CRU_PIEs_ACT.Where(w => w.PL_CDs == null).Count() * 2) + TPG.CRU_PIEs_ACT.Where(w => w.PL_CDs != null && w.PL_CDs.Count() == 0).Count()).ToString().PadLeft(2, Convert.ToChar("0"));
                    }
                    else
                    {
                        fsd.SEQ = (i + 1).ToString().PadLeft(2, Convert.ToChar("0"));
                    }
                    // On a "CAD" slab every piece gets "CAD", with previous code "CAC" for a PL_CD
                    // "0" piece and "CAA" otherwise. On other slabs a "0" piece gets "CAC"/"CAC"
                    // and the rest "CAA"/"CAC". PL_CD "0" pieces are also flagged OVER_FL "X",
                    // which later clears their sample lengths.
                    if (iSlab.PROC_CD == "CAD")
                    {
                        if (TPG.CRU_PIEs_ACT[i].PL_CD == "0")
                        {
                            fsd.PROC_CD = "CAD";
                            fsd.BEF_PROC_CD = "CAC";
                            fsd.OVER_FL = "X";
                        }
                        else
                        {
                            fsd.PROC_CD = "CAD";
                            fsd.BEF_PROC_CD = "CAA";
                        }
                    }
                    else
                    {
                        if (TPG.CRU_PIEs_ACT[i].PL_CD == "0")
                        {
                            fsd.PROC_CD = "CAC";
                            fsd.BEF_PROC_CD = "CAC";
                            fsd.OVER_FL = "X";
                        }
                        else
                        {
                            fsd.PROC_CD = "CAA";
                            fsd.BEF_PROC_CD = "CAC";
                        }
                    }
                    // "*" is set only when the record is not already "X" and the piece's OVER_FLG
                    // is "1", so "X" takes precedence.
                    if (fsd.OVER_FL != "X" && TPG.CRU_PIEs_ACT[i].OVER_FLG == "1")
                    {
                        fsd.OVER_FL = "*";
                    }
                    fsd.ORD_NO = TPG.CRU_PIEs_ACT[i].ORD_NO;
                    fsd.ORD_ITEM = TPG.CRU_PIEs_ACT[i].ORD_ITEM;
                    fsd.STLGRD = TPG.CRU_PIEs_ACT[i].STLGRD;
                    fsd.THK = TPG.CRU_PIEs_ACT[i].ORD_THK;
                    fsd.WID = TPG.CRU_PIEs_ACT[i].ORD_WID;
                    fsd.LEN = TPG.CRU_PIEs_ACT[i].ORD_LEN;
                    // A PL_CD "0" piece is weighed from its ordered length, width and thickness
                    // with the slab formula: 3000 × 1500 × 20 gives 3 × 1.5 × 0.02 × 7.85 =
                    // 0.7065. Other pieces go through SetSubNum, using the order's width rather
                    // than the piece's ORD_WID.
                    if (TPG.CRU_PIEs_ACT[i].PL_CD == "0")
                    {
                        fsd.WGT = (TPG.CRU_PIEs_ACT[i].ORD_LEN / 1000) * (TPG.CRU_PIEs_ACT[i].ORD_WID / 1000) * (TPG.CRU_PIEs_ACT[i].ORD_THK / 1000) * ConverDataToDecimal(7.85);
                    }
                    else
                    {
                        fsd.WGT = SetSubNum(TPG.CRU_PIEs_ACT[i].Order, TPG.CRU_PIEs_ACT[i].ORD_LEN, TPG.CRU_PIEs_ACT[i].Order.ORD_WID);
                    }
                    fsd.PLT = "C2";
                    fsd.PROD_CD = "PP";
                    fsd.UST_FL = TPG.CRU_PIEs_ACT.FirstOrDefault().Order.UST_FL;
                    fsd.TRIM_FL = "Y";
                    fsd.SMP_FL = "";
                    fsd.SMP_LOC = "";
                    fsd.SMP_LEN = 0;
                    fsd.INS_DATE = strDate;
                    fsd.INS_TIME = strTime;
                    fsd.UPD_PGMID = "SYS";
                    fsd.REC_STS = "2";
                    fsd.DESIGN_SMP_LEN = 0;
                    fsd.HTM_SHOT_BLAST = TPG.CRU_PIEs_ACT[i].Order.HTM_SHOT_BLAST;
                    fsd.HTM_COND1 = TPG.CRU_PIEs_ACT[i].Order.HTM_COND1;
                    fsd.HTM_METH1 = TPG.CRU_PIEs_ACT[i].Order.HTM_METH1;
                    fsd.HTM_COND2 = TPG.CRU_PIEs_ACT[i].Order.HTM_COND2;
                    fsd.HTM_METH2 = TPG.CRU_PIEs_ACT[i].Order.HTM_METH2;
                    fsd.HTM_COND3 = TPG.CRU_PIEs_ACT[i].Order.HTM_COND3;
                    fsd.HTM_METH3 = TPG.CRU_PIEs_ACT[i].Order.HTM_METH3;
                    // ORD_FL "2" marks a PL_CD "0" piece and "1" any other. The parent and block
                    // records are always "1", and the remainder record is "2".
                    if (TPG.CRU_PIEs_ACT[i].PL_CD == "0")
                    {
                        fsd.ORD_FL = "2";
                    }
                    else
                    {
                        fsd.ORD_FL = "1";
                    }
                    fsd.POSITION_TYPE = "L";
                    fsd.THK_RATIO = Math.Round((iSlab.THK * iSlab.WID) / (TPG.CAL_THK * TPG.CAL_WID), 2);
                    fsd.WID_RATIO = Math.Round(TPG.CAL_WID / iSlab.WID, 2);
                    fsd.HEAD_LEN = TPG.HEAD_LEN;
                    fsd.TAIL_LEN = TPG.TAIL_LEN;
                    fsd.WID_MRGIN = TPG.WID_MRGIN;
                    // The quality row is matched by grade and by THK within MIN_THK..MAX_THK, and
                    // it must exist. With lot unit "C" every piece gets a sample length; otherwise
                    // only the first piece does, and later ones keep the new record's initial
                    // value. The length comes from the first row with the grade alone, without the
                    // thickness bounds.
                    if (gltQltyMatr.Where(w => w.STLGRD == fsd.STLGRD && fsd.THK <= w.MAX_THK && fsd.THK >= w.MIN_THK).FirstOrDefault().SMP_LOT_UNIT == "C")
                    {
                        fsd.SAMP_LEN = gltQltyMatr.Where(w => w.STLGRD == fsd.STLGRD).FirstOrDefault().SMP_LEN;
                        fsd.SMP_LEN = gltQltyMatr.Where(w => w.STLGRD == fsd.STLGRD).FirstOrDefault().SMP_LEN;
                    }
                    else
                    {
                        if (i == 0)
                        {
                            fsd.SAMP_LEN = gltQltyMatr.Where(w => w.STLGRD == fsd.STLGRD).FirstOrDefault().SMP_LEN;
                            fsd.SMP_LEN = gltQltyMatr.Where(w => w.STLGRD == fsd.STLGRD).FirstOrDefault().SMP_LEN;
                        }
                    }
                    // Added even when no sample length was set, so the list index stays equal to
                    // i.
                    sampLenList.Add(fsd.SAMP_LEN);
                    fsd.CUT_LOSS = TPG.CUT_LOSS;
                    fsd.SUB_KND = "3";
                    // The request number starts as GetSlabNo's result. If glEpReqSlabD still has
                    // an unused row (USE_FLG "0") for the same order number and item, that row's
                    // REQ_SEQ_NO replaces it and the row is set to "1". The next piece of the same
                    // order then takes the next unused row.
                    if (fsd.BLOCK_SEQ != "00" && fsd.SEQ != "00")
                    {
                        string strReqSeq = SlabWidThkService.GetSlabNo(fsd);
                        fsd.REQ_SEQ_NO = strReqSeq;
                        if (glEpReqSlabD.Where(w => w.ORD_NO == fsd.ORD_NO && w.ORD_ITEM == fsd.ORD_ITEM && w.USE_FLG == "0").Count() > 0)
                        {
                            strReqSeq = glEpReqSlabD.Where(w => w.ORD_NO == fsd.ORD_NO && w.ORD_ITEM == fsd.ORD_ITEM && w.USE_FLG == "0").FirstOrDefault().REQ_SEQ_NO;
                            glEpReqSlabD.Where(w => w.ORD_NO == fsd.ORD_NO && w.ORD_ITEM == fsd.ORD_ITEM && w.REQ_SEQ_NO == strReqSeq).FirstOrDefault().USE_FLG = "1";
                        }
                        fsd.REQ_SEQ_NO = strReqSeq;
                    }
                    // Every record lies at half the width margin across. The first piece starts at
                    // HEAD_LEN; each later piece adds, for every earlier piece, its ORD_LEN, the
                    // cut loss looked up above and its sample length. With HEAD_LEN 100, a first
                    // piece of 3000, sample 300 and cut loss 10, the second piece starts at 100 +
                    // 3000 + 10 + 300 = 3410.
                    if (i == 0)
                    {
                        fsd.POSITION_X = TPG.HEAD_LEN;
                        fsd.POSITION_Y = Math.Round(TPG.WID_MRGIN / 2);
                    }
                    else
                    {
                        decimal dePos = TPG.HEAD_LEN;
                        for (int k = 0; k < i; k++)
                        {
                            dePos = dePos + TPG.CRU_PIEs_ACT[k].ORD_LEN + CUT_LOSS + sampLenList[k];
                        }
                        fsd.POSITION_X = Math.Round(dePos);
                        fsd.POSITION_Y = Math.Round(TPG.WID_MRGIN / 2);
                    }
                    glFbSlabDes_T.Add(fsd);
                }
                else
                {
                    // First record of the pair. By default it uses the first glAllPlatePic row of
                    // the piece's plate group, whatever its PL_CD; a PL_CD "0" piece uses the
                    // group's PL_CD "1" row. Order, grade, thickness, width and heat-treatment
                    // fields come from this row, while the length comes from the piece.
                    TB_PLATE_FIC tpf1 = glAllPlatePic.Where(w => w.PL_GRP_NO == TPG.CRU_PIEs_ACT[i].PL_GRP_NO).FirstOrDefault();
                    if (TPG.CRU_PIEs_ACT[i].PL_CD == "0")
                    {
                        tpf1 = glAllPlatePic.Where(w => w.PL_CD == "1" && w.PL_GRP_NO == TPG.CRU_PIEs_ACT[i].PL_GRP_NO).FirstOrDefault();
                    }
                    fsd = new FP_SLAB_DES();

                    fsd.SLAB_NO = iSlab.SLAB_NO;

                    fsd.SLAB_CUT_SEQ = intCut.ToString().PadLeft(2, Convert.ToChar("0"));
                    fsd.BLOCK_SEQ = "01";
                    // Index plus one, the same provisional sort key as an unpaired piece.
                    fsd.SEQ = (i + 1).ToString().PadLeft(2, Convert.ToChar("0"));
                    if (iSlab.PROC_CD == "CAD")
                    {
                        if (TPG.CRU_PIEs_ACT[i].PL_CD == "0")
                        {
                            fsd.PROC_CD = "CAD";
                            fsd.BEF_PROC_CD = "CAC";
                            fsd.OVER_FL = "X";
                        }
                        else
                        {
                            fsd.PROC_CD = "CAD";
                            fsd.BEF_PROC_CD = "CAA";
                        }
                    }
                    else
                    {
                        if (TPG.CRU_PIEs_ACT[i].PL_CD == "0")
                        {
                            fsd.PROC_CD = "CAC";
                            fsd.BEF_PROC_CD = "CAC";
                            fsd.OVER_FL = "X";
                        }
                        else
                        {
                            fsd.PROC_CD = "CAA";
                            fsd.BEF_PROC_CD = "CAC";
                        }
                    }
                    if (fsd.OVER_FL != "X" && tpf1.OVER_FLG == "1")
                    {
                        fsd.OVER_FL = "*";
                    }
                    fsd.ORD_NO = tpf1.ORD_NO;
                    fsd.ORD_ITEM = tpf1.ORD_ITEM;
                    fsd.STLGRD = tpf1.STLGRD;
                    fsd.THK = tpf1.ORD_THK;
                    fsd.WID = tpf1.ORD_WID;
                    fsd.LEN = TPG.CRU_PIEs_ACT[i].ORD_LEN;
                    // Weighed from the piece length and the plate row's order width.
                    fsd.WGT = SetSubNum(tpf1.Order, TPG.CRU_PIEs_ACT[i].ORD_LEN, tpf1.Order.ORD_WID);
                    fsd.PLT = "C2";
                    fsd.PROD_CD = "PP";
                    fsd.UST_FL = tpf1.Order.UST_FL;
                    fsd.TRIM_FL = "Y";
                    fsd.SMP_FL = "";
                    fsd.SMP_LOC = "";
                    fsd.INS_DATE = strDate;
                    fsd.INS_TIME = strTime;
                    fsd.UPD_PGMID = "SYS";
                    fsd.REC_STS = "2";
                    fsd.DESIGN_SMP_LEN = 0;
                    fsd.HTM_SHOT_BLAST = tpf1.Order.HTM_SHOT_BLAST;
                    fsd.HTM_COND1 = tpf1.Order.HTM_COND1;
                    fsd.HTM_METH1 = tpf1.Order.HTM_METH1;
                    fsd.HTM_COND2 = tpf1.Order.HTM_COND2;
                    fsd.HTM_METH2 = tpf1.Order.HTM_METH2;
                    fsd.HTM_COND3 = tpf1.Order.HTM_COND3;
                    fsd.HTM_METH3 = tpf1.Order.HTM_METH3;
                    if (TPG.CRU_PIEs_ACT[i].PL_CD == "0")
                    {
                        fsd.ORD_FL = "2";
                    }
                    else
                    {
                        fsd.ORD_FL = "1";
                    }
                    fsd.POSITION_TYPE = "L";
                    fsd.THK_RATIO = Math.Round((iSlab.THK * iSlab.WID) / (TPG.CAL_THK * TPG.CAL_WID), 2);
                    fsd.WID_RATIO = Math.Round(TPG.CAL_WID / iSlab.WID, 2);
                    fsd.HEAD_LEN = TPG.HEAD_LEN;
                    fsd.TAIL_LEN = TPG.TAIL_LEN;
                    fsd.WID_MRGIN = TPG.WID_MRGIN;
                    // Same sample-length rule as for unpaired pieces, matched on the plate row's
                    // grade and thickness.
                    if (gltQltyMatr.Where(w => w.STLGRD == fsd.STLGRD && fsd.THK <= w.MAX_THK && fsd.THK >= w.MIN_THK).FirstOrDefault().SMP_LOT_UNIT == "C")
                    {
                        fsd.SAMP_LEN = gltQltyMatr.Where(w => w.STLGRD == fsd.STLGRD).FirstOrDefault().SMP_LEN;
                        fsd.SMP_LEN = gltQltyMatr.Where(w => w.STLGRD == fsd.STLGRD).FirstOrDefault().SMP_LEN;
                    }
                    else
                    {
                        if (i == 0)
                        {
                            fsd.SAMP_LEN = gltQltyMatr.Where(w => w.STLGRD == fsd.STLGRD).FirstOrDefault().SMP_LEN;
                            fsd.SMP_LEN = gltQltyMatr.Where(w => w.STLGRD == fsd.STLGRD).FirstOrDefault().SMP_LEN;
                        }
                    }
                    sampLenList.Add(fsd.SAMP_LEN);
                    fsd.CUT_LOSS = TPG.CUT_LOSS;
                    fsd.SUB_KND = "3";
                    if (fsd.BLOCK_SEQ != "00" && fsd.SEQ != "00")
                    {
                        string strReqSeq = SlabWidThkService.GetSlabNo(fsd);
                        if (glEpReqSlabD.Where(w => w.ORD_NO == fsd.ORD_NO && w.ORD_ITEM == fsd.ORD_ITEM && w.USE_FLG == "0").Count() > 0)
                        {
                            strReqSeq = glEpReqSlabD.Where(w => w.ORD_NO == fsd.ORD_NO && w.ORD_ITEM == fsd.ORD_ITEM && w.USE_FLG == "0").FirstOrDefault().REQ_SEQ_NO;
                            glEpReqSlabD.Where(w => w.ORD_NO == fsd.ORD_NO && w.ORD_ITEM == fsd.ORD_ITEM && w.REQ_SEQ_NO == strReqSeq).FirstOrDefault().USE_FLG = "1";
                        }
                        fsd.REQ_SEQ_NO = strReqSeq;
                    }
                    if (i == 0)
                    {
                        fsd.POSITION_X = TPG.HEAD_LEN;
                        fsd.POSITION_Y = Math.Round(TPG.WID_MRGIN / 2);
                    }
                    else
                    {
                        decimal dePos = TPG.HEAD_LEN;
                        for (int k = 0; k < i; k++)
                        {
                            dePos = dePos + TPG.CRU_PIEs_ACT[k].ORD_LEN + CUT_LOSS + sampLenList[k];
                        }
                        fsd.POSITION_X = Math.Round(dePos);
                        fsd.POSITION_Y = Math.Round(TPG.WID_MRGIN / 2);
                    }
                    glFbSlabDes_T.Add(fsd);


                    // Second record of the pair: the group's PL_CD "2" row, or the group's PL_CD
                    // "0" row for a PL_CD "0" piece. It must exist.
                    TB_PLATE_FIC tpf2 = glAllPlatePic.Where(w => w.PL_CD == "2" && w.PL_GRP_NO == TPG.CRU_PIEs_ACT[i].PL_GRP_NO).FirstOrDefault();
                    if (TPG.CRU_PIEs_ACT[i].PL_CD == "0")
                    {
                        tpf2 = glAllPlatePic.Where(w => w.PL_CD == "0" && w.PL_GRP_NO == TPG.CRU_PIEs_ACT[i].PL_GRP_NO).FirstOrDefault();
                    }
                    fsd = new FP_SLAB_DES();

                    fsd.SLAB_NO = iSlab.SLAB_NO;

                    fsd.SLAB_CUT_SEQ = intCut.ToString().PadLeft(2, Convert.ToChar("0"));
                    fsd.BLOCK_SEQ = "01";
                    // Provisional key placing these after the first records. It is index plus
                    // piece count when exactly one piece has a one-entry code list, and one more
                    // otherwise: with three pieces, index 1 gives "04" or "05".
                    if (TPG.CRU_PIEs_ACT.Where(w => w.PL_CDs != null && w.PL_CDs.Count() == 1).Count() == 1)
                    {
                        fsd.SEQ = (i + TPG.CRU_PIEs_ACT.Count()).ToString().PadLeft(2, Convert.ToChar("0"));
                    }
                    else
                    {
                        fsd.SEQ = (i + TPG.CRU_PIEs_ACT.Count() + 1).ToString().PadLeft(2, Convert.ToChar("0"));
                    }
                    if (iSlab.PROC_CD == "CAD")
                    {
                        if (TPG.CRU_PIEs_ACT[i].PL_CD == "0")
                        {
                            fsd.PROC_CD = "CAD";
                            fsd.BEF_PROC_CD = "CAC";
                            fsd.OVER_FL = "X";
                        }
                        else
                        {
                            fsd.PROC_CD = "CAD";
                            fsd.BEF_PROC_CD = "CAA";
                        }
                    }
                    else
                    {
                        if (TPG.CRU_PIEs_ACT[i].PL_CD == "0")
                        {
                            fsd.PROC_CD = "CAC";
                            fsd.BEF_PROC_CD = "CAC";
                            fsd.OVER_FL = "X";
                        }
                        else
                        {
                            fsd.PROC_CD = "CAA";
                            fsd.BEF_PROC_CD = "CAC";
                        }
                    }
                    if (fsd.OVER_FL != "X" && tpf1.OVER_FLG == "1")
                    {
                        fsd.OVER_FL = "*";
                    }
                    fsd.ORD_NO = tpf2.ORD_NO;
                    fsd.ORD_ITEM = tpf2.ORD_ITEM;
                    fsd.STLGRD = tpf2.STLGRD;
                    fsd.THK = tpf2.ORD_THK;
                    fsd.WID = tpf2.ORD_WID;
                    // When the two rows name different orders, the second row's own ORD_LEN is
                    // used only if it differs from the piece length and its order's SIZE_KND is
                    // "01"; otherwise the piece length is used. When both rows name the same
                    // order, the row's length is used unless SIZE_KND is "02". The weight follows
                    // the chosen length through SetSubNum.
                    if (tpf1.ORD_NO != tpf2.ORD_NO || tpf1.ORD_ITEM != tpf2.ORD_ITEM)
                    {
                        if (TPG.CRU_PIEs_ACT[i].ORD_LEN != tpf2.ORD_LEN && tpf2.Order.SIZE_KND == "01")
                        {
                            fsd.LEN = tpf2.ORD_LEN;
                            fsd.WGT = SetSubNum(tpf2.Order, tpf2.ORD_LEN, tpf2.Order.ORD_WID);
                        }
                        else
                        {
                            fsd.LEN = TPG.CRU_PIEs_ACT[i].ORD_LEN;
                            fsd.WGT = SetSubNum(tpf2.Order, TPG.CRU_PIEs_ACT[i].ORD_LEN, tpf2.Order.ORD_WID);
                        }
                    }
                    else
                    {
                        if (tpf2.Order.SIZE_KND != "02")
                        {
                            fsd.LEN = tpf2.ORD_LEN;
                            fsd.WGT = SetSubNum(tpf2.Order, tpf2.ORD_LEN, tpf2.Order.ORD_WID);
                        }
                        else
                        {
                            fsd.LEN = TPG.CRU_PIEs_ACT[i].ORD_LEN;
                            fsd.WGT = SetSubNum(tpf2.Order, TPG.CRU_PIEs_ACT[i].ORD_LEN, tpf2.Order.ORD_WID);
                        }
                    }
                    fsd.PLT = "C2";
                    fsd.PROD_CD = "PP";
                    // Taken from this piece's own order, whereas unpaired pieces use the first
                    // piece's order.
                    fsd.UST_FL = TPG.CRU_PIEs_ACT[i].Order.UST_FL;
                    fsd.TRIM_FL = "Y";
                    fsd.SMP_FL = "";
                    fsd.SMP_LOC = "";
                    fsd.SMP_LEN = 0;
                    fsd.INS_DATE = strDate;
                    fsd.INS_TIME = strTime;
                    fsd.UPD_PGMID = "SYS";
                    fsd.REC_STS = "2";
                    fsd.DESIGN_SMP_LEN = 0;
                    fsd.HTM_SHOT_BLAST = TPG.CRU_PIEs_ACT[i].Order.HTM_SHOT_BLAST;
                    fsd.HTM_COND1 = tpf1.Order.HTM_COND1;
                    fsd.HTM_METH1 = tpf1.Order.HTM_METH1;
                    fsd.HTM_COND2 = tpf1.Order.HTM_COND2;
                    fsd.HTM_METH2 = tpf1.Order.HTM_METH2;
                    fsd.HTM_COND3 = tpf1.Order.HTM_COND3;
                    fsd.HTM_METH3 = tpf1.Order.HTM_METH3;
                    if (TPG.CRU_PIEs_ACT[i].PL_CD == "0")
                    {
                        fsd.ORD_FL = "2";
                    }
                    else
                    {
                        fsd.ORD_FL = "1";
                    }
                    fsd.POSITION_TYPE = "L";
                    fsd.THK_RATIO = Math.Round((iSlab.THK * iSlab.WID) / (TPG.CAL_THK * TPG.CAL_WID), 2);
                    fsd.WID_RATIO = Math.Round(TPG.CAL_WID / iSlab.WID, 2);
                    fsd.HEAD_LEN = TPG.HEAD_LEN;
                    fsd.TAIL_LEN = TPG.TAIL_LEN;
                    fsd.WID_MRGIN = TPG.WID_MRGIN;
                    // Only lot unit "C" sets a sample length here. There is no first-piece case,
                    // so under any other unit the record keeps its initial value.
                    if (gltQltyMatr.Where(w => w.STLGRD == fsd.STLGRD && fsd.THK <= w.MAX_THK && fsd.THK >= w.MIN_THK).FirstOrDefault().SMP_LOT_UNIT == "C")
                    {
                        fsd.SAMP_LEN = gltQltyMatr.Where(w => w.STLGRD == fsd.STLGRD).FirstOrDefault().SMP_LEN;
                        fsd.SMP_LEN = gltQltyMatr.Where(w => w.STLGRD == fsd.STLGRD).FirstOrDefault().SMP_LEN;
                    }
                    sampLenList1.Add(fsd.SAMP_LEN);
                    fsd.CUT_LOSS = TPG.CUT_LOSS;
                    fsd.SUB_KND = "3";
                    if (fsd.BLOCK_SEQ != "00" && fsd.SEQ != "00")
                    {
                        string strReqSeq = SlabWidThkService.GetSlabNo(fsd);
                        if (glEpReqSlabD.Where(w => w.ORD_NO == fsd.ORD_NO && w.ORD_ITEM == fsd.ORD_ITEM && w.USE_FLG == "0").Count() > 0)
                        {
                            strReqSeq = glEpReqSlabD.Where(w => w.ORD_NO == fsd.ORD_NO && w.ORD_ITEM == fsd.ORD_ITEM && w.USE_FLG == "0").FirstOrDefault().REQ_SEQ_NO;
                            glEpReqSlabD.Where(w => w.ORD_NO == fsd.ORD_NO && w.ORD_ITEM == fsd.ORD_ITEM && w.REQ_SEQ_NO == strReqSeq).FirstOrDefault().USE_FLG = "1";
                        }
                        fsd.REQ_SEQ_NO = strReqSeq;
                    }
                    // X is the same as the first record of the pair. Y shifts across by
                    // TPG.CUT_LOSS plus the order width: margin 50, cut loss 10 and width 1200
                    // give 25 + 10 + 1200 = 1235.
                    if (i == 0)
                    {
                        fsd.POSITION_X = TPG.HEAD_LEN;
                        fsd.POSITION_Y = Math.Round(TPG.WID_MRGIN / 2) + TPG.CUT_LOSS + TPG.CRU_PIEs_ACT[i].Order.ORD_WID;
                    }
                    else
                    {
                        decimal dePos = TPG.HEAD_LEN;
                        for (int k = 0; k < i; k++)
                        {
                            // The same X as the first pair record's, sample lengths included.
                            dePos = dePos + TPG.CRU_PIEs_ACT[k].ORD_LEN + CUT_LOSS + sampLenList[k];
                        }
                        fsd.POSITION_X = Math.Round(dePos);
                        fsd.POSITION_Y = Math.Round(TPG.WID_MRGIN / 2) + TPG.CUT_LOSS + TPG.CRU_PIEs_ACT[i].Order.ORD_WID;
                    }
                    glFbSlabDes_T.Add(fsd);

                }

            }

            // Renumbers the piece records of this cut from "01" by ascending SEQ string. Two-digit
            // padding keeps string order equal to numeric order up to 99. The parent and block
            // records keep SEQ "00", which is how FilterSlabDesInfo and SaveFSD find them.
            string slabcutseq = intCut.ToString().PadLeft(2, Convert.ToChar("0"));
            decimal dePosSeq = 1;
            foreach (var item in glFbSlabDes_T.Where(w => w.SLAB_NO == iSlab.SLAB_NO && w.SLAB_CUT_SEQ == slabcutseq && w.SEQ != "00").OrderBy(o => o.SEQ))
            {
                item.SEQ = dePosSeq.ToString().PadLeft(2, Convert.ToChar("0"));
                dePosSeq++;
            }

            // Runs over every record in glFbSlabDes_T, including those from earlier calls, so any
            // record flagged "X" ends with no sample length while "*" records keep theirs. X
            // positions were summed from sampLenList before this step, so clearing here does not
            // move them.
            foreach (var item in glFbSlabDes_T)
            {
                if (item.OVER_FL == "X")
                {
                    item.SAMP_LEN = 0;
                    item.SMP_LEN = 0;
                }
            }


            // Width remainder: one more record under the next cut sequence, again with BLOCK_SEQ
            // and SEQ "00" and process codes "CAC"/"CAC".
            if (TPG.CAL_WID < iSlab.WID && TPG.FL == "Y")
            {
                fsd = new FP_SLAB_DES();

                fsd.SLAB_NO = iSlab.SLAB_NO;
                fsd.BLOCK_SEQ = "00";
                fsd.SEQ = "00";
                // Pre-increment advances the caller's counter a second time. A call entered with
                // intCut 0 writes cut "01" for the group and "02" here, and returns 2.
                fsd.SLAB_CUT_SEQ = (++intCut).ToString().PadLeft(2, Convert.ToChar("0"));
                fsd.PROC_CD = "CAC";
                fsd.BEF_PROC_CD = "CAC";
                fsd.INS_DATE = strDate;
                fsd.INS_TIME = strTime;
                // The first active piece labels the remainder, with the grade read from its order.
                fsd.ORD_NO = TPG.CRU_PIEs_ACT.FirstOrDefault().ORD_NO;
                fsd.ORD_ITEM = TPG.CRU_PIEs_ACT.FirstOrDefault().ORD_ITEM;
                fsd.STLGRD = TPG.CRU_PIEs_ACT.FirstOrDefault().Order.STLGRD;
                fsd.ORD_FL = "2";
                fsd.PLT = "C2";
                fsd.THK = TPG.CAL_THK;
                // The slab's ORG_WID, not WID, minus the group width: 2000 − 1800 = 200.
                fsd.WID = iSlab.ORG_WID - TPG.CAL_WID;
                fsd.LEN = TPG.MAX_LEN;
                fsd.FL = "Y";
                // Weighed from this record's own thickness, width and maximum length: 200 × 200 ×
                // 8000 gives 0.2 × 0.2 × 8 × 7.85 = 2.512. SLAB_WGT instead uses the group's slab
                // length and the slab thickness, rounded to three places.
                fsd.WGT = ((fsd.THK / 1000) * (fsd.WID / 1000) * (fsd.LEN / 1000)) * ConverDataToDecimal(7.85);
                fsd.SLAB_LEN = TPG.SLAB_LEN;
                fsd.SLAB_WGT = (TPG.SLAB_LEN / 1000) * (fsd.WID / 1000) * (iSlab.THK / 1000) * ConverDataToDecimal(7.85);
                fsd.SLAB_WGT = Math.Round(fsd.SLAB_WGT, 3);
                glFbSlabDes_T.Add(fsd);
            }
        }

    }
}
