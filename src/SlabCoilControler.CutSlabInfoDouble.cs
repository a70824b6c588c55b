/*
 * Turns one group that has already been sized into cutting records in glFbSlabDes_T. The records
 * are a parent slab, then a header and one record per plate for each non-empty coil info, then a
 * scrap-strip record when the slab is much wider than the cut. Dimensions, weights and sample
 * lengths are read from values already stored on the group and its two coil infos; nothing here
 * recalculates them. The method also changes shared state: plate codes go into glLtPlate and
 * glLtPlateFilter, order weight windows in gltOrder and SUB_LACK entries are reduced, and the
 * slab's remaining weight, length and compensation length are used up. intCut is advanced on entry
 * and advanced again for a scrap strip, so the caller's counter keeps moving.
 */
using SlabHandle.Enity;
using Google.OrTools.ConstraintSolver;
using Newtonsoft.Json;
using log4net;
using System;
using System.Collections;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using SOA.Persistent;
using ArrayList = System.Collections.ArrayList;
using Regex = System.Text.RegularExpressions.Regex;

namespace SlabHandle
{
    public partial class SlabCoilControler
    {
        /// <summary>
        /// 正常切割（如果多块切割也要分多个模式）
        /// </summary>
        public static void SetCutSlabInfoDouble(SlabHandle.Enity.TB_PLATE_GRP TPG, TB_SLAB iSlab, ref int intCut)
        {
            logger.Info(" 最早交货期：" + TPG.CUST_DEL_TO_DATE);
            // Incremented before first use, so a caller that passes 0 gets "01" on every record of
            // this pattern. Because intCut is by ref, the caller sees the new count.
            intCut++;

            // Widest plates first, then longest, so the first plate's order supplies the parent's
            // order fields. An empty list makes plate null and the parent record throws.
            TPG.CRU_PIEs_ACT = TPG.CRU_PIEs_ACT.OrderByDescending(p => p.ORD_WID).ThenByDescending(p => p.ORD_LEN).ToList();//子锭集排序，按照宽度降序，按照长度降序

            TB_PLATE_FIC plate = TPG.CRU_PIEs_ACT.FirstOrDefault();

            FP_SLAB_DES slabdes = new FP_SLAB_DES();

            slabdes.SLAB_NO = iSlab.SLAB_NO;

            #region 母锭

            #region 生成钢坯信息
            slabdes.BLOCK_SEQ = "00";
            slabdes.SEQ = "00";

            // All records of one pattern share this two-digit cut sequence. BLOCK_SEQ "00" marks
            // the parent, and SEQ "00" marks a slab rather than a plate.
            slabdes.SLAB_CUT_SEQ = intCut.ToString().PadLeft(2, Convert.ToChar("0"));
            // A "CAD" slab gives the parent PROC_CD "CAD" and BEF_PROC_CD "CAA". Any other code
            // gives "CAA" and "CAC". Both sub-slab headers repeat this mapping.
            slabdes.PROC_CD = iSlab.PROC_CD == "CAD" ? "CAD" : "CAA";
            slabdes.BEF_PROC_CD = iSlab.PROC_CD == "CAD" ? "CAA" : "CAC";
            slabdes.INS_DATE = INS_DATE;
            slabdes.INS_TIME = INS_TIME;
            slabdes.ORD_NO = plate.ORD_NO;
            slabdes.ORD_ITEM = plate.ORD_ITEM;
            // The parent always records ORD_CNT 2, whether one or two sub-slab blocks follow.
            slabdes.ORD_CNT = 2;
            slabdes.STLGRD = plate.Order.STLGRD;
            // The parent is described in rolled terms: THK, WID, LEN and WGT are the group's
            // computed thickness, width, length and weight, not the slab's.
            slabdes.THK = TPG.CAL_THK;
            slabdes.WID = TPG.CAL_WID;
            slabdes.LEN = TPG.MAX_LEN;
            slabdes.WGT = TPG.MAX_WGT;
            slabdes.SUB_KND = "3";
            slabdes.PLT = "C1";
            slabdes.PROD_CD = "PP";
            slabdes.UST_FL = "X";
            slabdes.TRIM_FL = "";
            slabdes.SMP_FL = "";
            slabdes.SMP_LOC = "";
            // This is the group's combined total sample length for both coils.
            slabdes.SMP_LEN = TPG.SAMP_LEN;
            slabdes.INS_DATE = INS_DATE;
            slabdes.INS_TIME = INS_TIME;
            slabdes.UPD_PGMID = "SYS";
            slabdes.REC_STS = "2";
            slabdes.DESIGN_SMP_LEN = 0;
            slabdes.HTM_SHOT_BLAST = "";
            slabdes.HTM_COND1 = "";
            slabdes.HTM_METH1 = "";
            slabdes.HTM_COND2 = "";
            slabdes.HTM_METH2 = "";
            slabdes.HTM_COND3 = "";
            slabdes.HTM_METH3 = "";
            slabdes.ORD_FL = "1";
            slabdes.POSITION_TYPE = "1";

            // SLAB_LEN is the length of slab used by this pattern, while LEN above is the rolled
            // length.
            slabdes.SLAB_LEN = TPG.SLAB_LEN;
            // Weight is length × width × thickness in metres × 7.85. For example, 2000, 2000 and
            // 200 mm give 6.28.
            slabdes.SLAB_WGT = TPG.SLAB_LEN / 1000 * iSlab.WID / 1000 * iSlab.THK / 1000 * ConverDataToDecimal(7.85);
            // The ORG_* fields copy the slab's own size and weight and are repeated unchanged on
            // every sub-slab and plate record.
            slabdes.ORG_LEN = iSlab.LEN;
            slabdes.ORG_WGT = iSlab.WGT;
            slabdes.ORG_WID = iSlab.WID;
            slabdes.ORG_THK = iSlab.THK;
            // These remainders are taken from iSlab before it is reduced at the end of the method,
            // so they show what is left after this pattern.
            slabdes.REM_WGT = iSlab.REM_WGT - TPG.MAX_WGT;
            slabdes.REM_LEN = iSlab.REM_LEN - TPG.SLAB_LEN;
            slabdes.SUB_KND = "3";
            // The scrap test is repeated verbatim before the scrap record is written; both copies
            // must stay identical or the parent's FL and SLAB_WGT will disagree with whether a
            // scrap strip exists. It is true when the slab is more than 31 wider than the cut
            // width and more than 115 wider than the widest plate, or when head and tail widths
            // differ by more than 40 and the last two characters of SLAB_NO parse below 30.
            if (iSlab.ORG_WID - 31 > TPG.CAL_WID && iSlab.ORG_WID - TPG.CRU_PIEs_TMP.Max(p => p.ORD_WID) > 115 || iSlab.TAIL_SLAB_WID != iSlab.HEAD_SLAB_WID && iSlab.SLAB_NO.Substring(iSlab.SLAB_NO.Length - 2).ToInt() < 30 && (Math.Abs(iSlab.HEAD_SLAB_WID - iSlab.TAIL_SLAB_WID) > 40))
            {
                // FL "Y" on the parent marks that a scrap-strip record will follow for this
                // pattern.
                slabdes.FL = "Y";
                // When the width is trimmed, the parent weight uses the cut width instead of the
                // slab width, so the scrap strip's weight is not counted twice. At 2000 length,
                // 1800 width and 200 thickness this gives 2 × 1.8 × 0.2 × 7.85 = 5.652.
                slabdes.SLAB_WGT = TPG.SLAB_LEN / 1000 * TPG.CAL_WID / 1000 * iSlab.THK / 1000 * ConverDataToDecimal(7.85);
            }

            // Rounded to three decimals after either weight formula, so the example 6.28 is stored
            // as is.
            slabdes.SLAB_WGT = Math.Round(slabdes.SLAB_WGT, 3);


            // The parent is added first, so in glFbSlabDes_T it comes before its sub-slab, plate
            // and scrap records.
            glFbSlabDes_T.Add(slabdes);

            #endregion

            #endregion

            #region 计算子板截取x 起始位置

            // Num_X is shared by both sub-slabs, so sub-slab 2's plates continue after sub-slab
            // 1's without a gap for cut loss.
            Decimal Num_X = TPG.HEAD_LEN;

            #endregion

            #region 子锭1

            // Block numbers start at 1 and advance only after a non-empty sub-slab, so sub-slab 2
            // becomes block 01 when sub-slab 1 is empty.
            int Num_K = 1;

            // Coil 1 gets a header and plate records only when it holds pieces. When it is empty,
            // nothing is written for it and Num_K stays at 1.
            if (TPG.M_INFO_1.M_CRU_PIEs_ACT.Count() > 0)
            {
                // The sorted list is written back to the coil info. Its first entry supplies the
                // header's order fields, and its order sets the plate sequence and X positions
                // below.
                TPG.M_INFO_1.M_CRU_PIEs_ACT = TPG.M_INFO_1.M_CRU_PIEs_ACT.OrderByDescending(p => p.ORD_WID).ThenByDescending(p => p.ORD_LEN).ToList();//按照宽度降序，按照长度降序

                #region 生成钢坯信息

                slabdes = new FP_SLAB_DES();

                slabdes.SLAB_NO = iSlab.SLAB_NO;
                slabdes.SLAB_CUT_SEQ = intCut.ToString().PadLeft(2, Convert.ToChar("0"));
                // BLOCK_SEQ is the two-digit Num_K, so this block is "01".
                slabdes.BLOCK_SEQ = Num_K.ToString().PadLeft(2, Convert.ToChar("0"));

                slabdes.SEQ = "00";

                slabdes.PROC_CD = iSlab.PROC_CD == "CAD" ? "CAD" : "CAA";
                slabdes.BEF_PROC_CD = iSlab.PROC_CD == "CAD" ? "CAA" : "CAC";


                // The header takes its order number, item and steel grade from the widest, then
                // longest, plate. ORD_CNT is the number of plates in this coil.
                slabdes.ORD_NO = TPG.M_INFO_1.M_CRU_PIEs_ACT.FirstOrDefault().ORD_NO;
                slabdes.ORD_ITEM = TPG.M_INFO_1.M_CRU_PIEs_ACT.FirstOrDefault().ORD_ITEM;
                slabdes.ORD_CNT = TPG.M_INFO_1.M_CRU_PIEs_ACT.Count();
                slabdes.STLGRD = TPG.M_INFO_1.M_CRU_PIEs_ACT.FirstOrDefault().Order.STLGRD;
                // Thickness comes from the coil's own M_THK, while width is the group's shared
                // CAL_WID.
                slabdes.THK = TPG.M_INFO_1.M_THK;
                slabdes.WID = TPG.CAL_WID;
                // Length, weight and slab length and weight are read from the coil info as stored,
                // without any recalculation here.
                slabdes.LEN = TPG.M_INFO_1.M_LEN;
                slabdes.WGT = TPG.M_INFO_1.M_WGT;
                slabdes.SLAB_LEN = TPG.M_INFO_1.M_SLAB_LEN;
                slabdes.SLAB_WGT = TPG.M_INFO_1.M_SLAB_WGT;
                slabdes.ORG_LEN = iSlab.LEN;
                slabdes.ORG_WGT = iSlab.WGT;
                slabdes.ORG_WID = iSlab.WID;
                slabdes.ORG_THK = iSlab.THK;
                // Head, tail and width-margin values are copied from the group onto every sub-slab
                // header and plate record.
                slabdes.HEAD_LEN = TPG.HEAD_LEN;
                slabdes.TAIL_LEN = TPG.TAIL_LEN;
                slabdes.WID_MRGIN = TPG.WID_MRGIN;
                // The coil's sample length is written to both SMP_LEN and SAMP_LEN.
                slabdes.SMP_LEN = TPG.M_INFO_1.M_SAMP_LEN;
                slabdes.CUT_LOSS = TPG.CUT_LOSS;
                slabdes.PLT = "C1";
                slabdes.PROD_CD = "PP";
                // UST_FL comes from the first plate's order. Sub-slabs and plates get TRIM_FL "Y",
                // while the parent leaves it blank.
                slabdes.UST_FL = TPG.M_INFO_1.M_CRU_PIEs_ACT.FirstOrDefault().Order.UST_FL;
                slabdes.TRIM_FL = "Y";
                // Sample flag and location come from the slab, and only headers carry them; plate
                // records blank them.
                slabdes.SMP_FL = iSlab.SMP_FL;
                slabdes.SMP_LOC = iSlab.SMP_LOC;
                slabdes.SAMP_LEN = TPG.M_INFO_1.M_SAMP_LEN;

                slabdes.INS_DATE = INS_DATE;
                slabdes.INS_TIME = INS_TIME;
                slabdes.UPD_PGMID = "SYS";
                slabdes.REC_STS = "2";
                slabdes.DESIGN_SMP_LEN = 0;
                slabdes.HTM_SHOT_BLAST = "";
                slabdes.HTM_COND1 = "";
                slabdes.HTM_METH1 = "";
                slabdes.HTM_COND2 = "";
                slabdes.HTM_METH2 = "";
                slabdes.HTM_COND3 = "";
                slabdes.HTM_METH3 = "";
                slabdes.ORD_FL = "1";
                // POSITION_TYPE is "1" on the parent, empty on sub-slab headers and "L" on plates.
                slabdes.POSITION_TYPE = "";
                slabdes.SUB_KND = "3";
                //增加子与母的厚宽比和子宽母宽比
                slabdes.THK_RATIO = Math.Round((iSlab.THK * iSlab.WID) / (TPG.CAL_THK * TPG.CAL_WID), 2);
                // Rolled width over slab width, for example 1800 / 2000 = 0.9.
                slabdes.WID_RATIO = Math.Round(TPG.CAL_WID / iSlab.WID, 2);

                glFbSlabDes_T.Add(slabdes);

                // The plate count restarts for each sub-slab, so plates are numbered 01, 02 and so
                // on within each block. "00" is left for the header.
                int intSeq = 0;

                foreach (TB_PLATE_FIC plate_fic_tmp in TPG.M_INFO_1.M_CRU_PIEs_ACT)
                {
                    // Incremented before use, so the first plate gets SEQ "01" and the sample rule
                    // below sees 1.
                    intSeq++;

                    // Each plate code is recorded as used so later patterns can exclude it.
                    glLtPlate.Add(plate_fic_tmp.PL_CD);
                    glLtPlateFilter.Add(plate_fic_tmp.PL_CD);
                    // Each plate gets a fresh record. Reusing slabdes would change the header that
                    // was already added to the list.
                    slabdes = new FP_SLAB_DES();

                    slabdes.SLAB_NO = iSlab.SLAB_NO;
                    slabdes.SLAB_CUT_SEQ = intCut.ToString().PadLeft(2, Convert.ToChar("0"));
                    slabdes.BLOCK_SEQ = Num_K.ToString().PadLeft(2, Convert.ToChar("0"));
                    slabdes.SEQ = intSeq.ToString().PadLeft(2, Convert.ToChar("0"));

                    //判断是否超出长度范围，超出则工序改为CAC

                    if (iSlab.PROC_CD == "CAD")//动态规划法切割
                    {
                        // For a "CAD" slab, only BEF_PROC_CD depends on the plate. It is "CAC"
                        // with OVER_FL "X" when the length differs from the order and the order is
                        // SIZE_KND "01", or is outside its min/max. Otherwise it is "CAA". For an
                        // order of 8000 with min 7800 and max 8200 on another size kind, 8100
                        // gives "CAA" and 8300 gives "CAC".
                        if (plate_fic_tmp.Order.ORD_LEN != plate_fic_tmp.ORD_LEN)
                        {
                            if (plate_fic_tmp.Order.SIZE_KND == "01")
                            {
                                slabdes.BEF_PROC_CD = "CAC";
                                slabdes.OVER_FL = "X";
                            }
                            else
                            {

                                if (plate_fic_tmp.ORD_LEN < plate_fic_tmp.Order.ORD_LEN_MIN || plate_fic_tmp.ORD_LEN > plate_fic_tmp.Order.ORD_LEN_MAX)
                                {
                                    slabdes.BEF_PROC_CD = "CAC";
                                    slabdes.OVER_FL = "X";
                                }
                                else
                                {
                                    slabdes.BEF_PROC_CD = "CAA";
                                }
                            }
                        }
                        else
                        {
                            slabdes.BEF_PROC_CD = "CAA";
                        }

                        // In this branch PROC_CD stays "CAD" for every plate, whatever its length.
                        slabdes.PROC_CD = "CAD";

                    }
                    else
                    {
                        // For other slabs the same length test picks PROC_CD instead, and
                        // BEF_PROC_CD below is always "CAC".
                        if (plate_fic_tmp.Order.ORD_LEN != plate_fic_tmp.ORD_LEN)
                        {
                            if (plate_fic_tmp.Order.SIZE_KND == "01")
                            {
                                slabdes.PROC_CD = "CAC";
                                slabdes.OVER_FL = "X";
                            }
                            else
                            {

                                if (plate_fic_tmp.ORD_LEN < plate_fic_tmp.Order.ORD_LEN_MIN || plate_fic_tmp.ORD_LEN > plate_fic_tmp.Order.ORD_LEN_MAX)
                                {
                                    slabdes.PROC_CD = "CAC";
                                    slabdes.OVER_FL = "X";
                                }
                                else
                                {
                                    slabdes.PROC_CD = "CAA";
                                }
                            }
                        }
                        else
                        {
                            slabdes.PROC_CD = "CAA";
                        }
                        slabdes.BEF_PROC_CD = "CAC";
                    }

                    // "*" marks a planner over-length plate only when no harder "X" flag was
                    // already set.
                    if (slabdes.OVER_FL != "X" && plate_fic_tmp.OVER_FLG == "1")
                    {
                        slabdes.OVER_FL = "*";
                    }
                    // Plates carry their own order number and item, with ORD_CNT 1 each.
                    slabdes.ORD_NO = plate_fic_tmp.ORD_NO;
                    slabdes.ORD_ITEM = plate_fic_tmp.ORD_ITEM;
                    slabdes.ORD_CNT = 1;
                    slabdes.STLGRD = plate_fic_tmp.Order.STLGRD;
                    // Thickness, width and length are the plate's ordered size, not the group's
                    // rolled size.
                    slabdes.THK = plate_fic_tmp.ORD_THK;
                    slabdes.WID = plate_fic_tmp.ORD_WID;
                    slabdes.LEN = plate_fic_tmp.ORD_LEN;
                    // The weight comes from SetSubNum using the order and this plate's length. The
                    // same value is subtracted from the order's weight window further down.
                    slabdes.WGT = SetSubNum(plate_fic_tmp.Order, plate_fic_tmp.ORD_LEN);
                    slabdes.PLT = "C1";
                    slabdes.PROD_CD = "PP";
                    slabdes.UST_FL = plate_fic_tmp.Order.UST_FL;
                    slabdes.TRIM_FL = "Y";
                    // Plate records start with no sample. SMP_LEN is set again below when a sample
                    // length applies.
                    slabdes.SMP_FL = "";
                    slabdes.SMP_LOC = "";
                    slabdes.SMP_LEN = 0;
                    slabdes.INS_DATE = INS_DATE;
                    slabdes.INS_TIME = INS_TIME;
                    slabdes.UPD_PGMID = "SYS";
                    slabdes.REC_STS = "2";
                    slabdes.DESIGN_SMP_LEN = 0;
                    // Heat-treatment fields come from the order and are filled only on plate
                    // records. The parent and headers leave them blank.
                    slabdes.HTM_SHOT_BLAST = plate_fic_tmp.Order.HTM_SHOT_BLAST;
                    slabdes.HTM_COND1 = plate_fic_tmp.Order.HTM_COND1;
                    slabdes.HTM_METH1 = plate_fic_tmp.Order.HTM_METH1;
                    slabdes.HTM_COND2 = plate_fic_tmp.Order.HTM_COND2;
                    slabdes.HTM_METH2 = plate_fic_tmp.Order.HTM_METH2;
                    slabdes.HTM_COND3 = plate_fic_tmp.Order.HTM_COND3;
                    slabdes.HTM_METH3 = plate_fic_tmp.Order.HTM_METH3;

                    // This repeats the routing test, so ORD_FL is "2" exactly when OVER_FL was set
                    // to "X" above.
                    if (plate_fic_tmp.Order.ORD_LEN != plate_fic_tmp.ORD_LEN)
                    {
                        if (plate_fic_tmp.Order.SIZE_KND == "01")
                        {
                            // A SIZE_KND "01" order is off-order at any length other than the
                            // ordered one.
                            slabdes.ORD_FL = "2";
                        }
                        else
                        {

                            // A plate outside the order's min/max length is recorded as off-order
                            // and is not subtracted from the order weights below.
                            if (plate_fic_tmp.ORD_LEN < plate_fic_tmp.Order.ORD_LEN_MIN || plate_fic_tmp.ORD_LEN > plate_fic_tmp.Order.ORD_LEN_MAX)
                            {
                                slabdes.ORD_FL = "2";
                            }
                            else
                            {
                                slabdes.ORD_FL = "1";
                            }

                        }

                    }
                    else
                    {
                        slabdes.ORD_FL = "1";
                    }

                    // "L" marks a plate placed along the slab's length, matching the X positions
                    // assigned below.
                    slabdes.POSITION_TYPE = "L";
                    slabdes.ORG_LEN = iSlab.LEN;
                    slabdes.ORG_WGT = iSlab.WGT;
                    slabdes.ORG_WID = iSlab.WID;
                    slabdes.ORG_THK = iSlab.THK;
                    // These are the same ratios as the header, repeated on each plate.
                    slabdes.THK_RATIO = Math.Round((iSlab.THK * iSlab.WID) / (TPG.CAL_THK * TPG.CAL_WID), 2);
                    slabdes.WID_RATIO = Math.Round(TPG.CAL_WID / iSlab.WID, 2);
                    slabdes.HEAD_LEN = TPG.HEAD_LEN;
                    slabdes.TAIL_LEN = TPG.TAIL_LEN;
                    slabdes.WID_MRGIN = TPG.WID_MRGIN;


                    // The first plate always takes its order's sample length. Later plates take it
                    // only when the sample lot unit is "C". A missing quality row throws here.
                    if (intSeq == 1)
                    {
                        // The quality row is looked up by order number and item, not by steel
                        // grade.
                        QP_QLTY_MATR QP_QLTY_MATR_TMP = gltQltyMatr.Where(p => p.ORD_NO == plate_fic_tmp.Order.ORD_NO && p.ORD_ITEM == plate_fic_tmp.Order.ORD_ITEM).FirstOrDefault();

                        slabdes.SAMP_LEN = QP_QLTY_MATR_TMP.SMP_LEN;
                        slabdes.SMP_LEN = slabdes.SAMP_LEN;
                    }
                    else
                    {
                        QP_QLTY_MATR QP_QLTY_MATR_TMP = gltQltyMatr.Where(p => p.ORD_NO == plate_fic_tmp.Order.ORD_NO && p.ORD_ITEM == plate_fic_tmp.Order.ORD_ITEM).FirstOrDefault();
                        // Later plates add a sample only for lot unit "C". Other units leave
                        // SMP_LEN at 0 and SAMP_LEN unset.
                        if (QP_QLTY_MATR_TMP.SMP_LOT_UNIT == "C")
                        {
                            slabdes.SAMP_LEN = QP_QLTY_MATR_TMP.SMP_LEN;
                            slabdes.SMP_LEN = slabdes.SAMP_LEN;
                        }
                    }
                    // Every plate records the group's per-piece cut loss, but it is not added to
                    // Num_X.
                    slabdes.CUT_LOSS = TPG.CUT_LOSS;
                    slabdes.SUB_KND = "3";
                    // Plates are placed end to end along the length, starting after the head crop.
                    // The Y offset is always the width margin. With HEAD_LEN 150 and lengths 4000
                    // and 3500, X is 150 and then 4150.
                    slabdes.POSITION_X = Num_X;
                    slabdes.POSITION_Y = TPG.WID_MRGIN;

                    // Only the plate length is added, so the next plate starts where this one
                    // ends, with no cut loss between them.
                    Num_X += plate_fic_tmp.ORD_LEN;

                    // Only plates matching the order reduce its remaining weight window.
                    // FirstOrDefault must find the order, or a NullReferenceException is thrown.
                    if (slabdes.ORD_FL == "1")
                    {
                        // Both ends of the weight window shrink by the plate weight. With WGT_MIN
                        // 20, WGT_MAX 25 and a plate of 3.9, they become 16.1 and 21.1.
                        gltOrder.Where(p => p.ORD_NO == slabdes.ORD_NO && p.ORD_ITEM == slabdes.ORD_ITEM).FirstOrDefault().WGT_MIN -= slabdes.WGT;
                        gltOrder.Where(p => p.ORD_NO == slabdes.ORD_NO && p.ORD_ITEM == slabdes.ORD_ITEM).FirstOrDefault().WGT_MAX -= slabdes.WGT;
                    }

                    // The plate record is added only after its routing, order flag and position
                    // are set.
                    glFbSlabDes_T.Add(slabdes);

                    #endregion
                    // Each SIZE_KND "02" plate deducts its own length past its order's minimum,
                    // plus 100. The SUB_LACK key must already exist or the indexer throws. For
                    // example, 8200 − 8000 + 100 = 300.
                    if (plate_fic_tmp.Order.SIZE_KND == "02")
                    {
                        SUB_LACK[plate_fic_tmp.ORD_NO + "-" + plate_fic_tmp.ORD_ITEM] -= plate_fic_tmp.ORD_LEN - plate_fic_tmp.Order.ORD_LEN_MIN + 100;
                    }
                }
                // Advanced only after a non-empty sub-slab 1, so the next block takes the next
                // number.
                Num_K += 1;
            }


            #endregion

            #region 子锭2

            // Sub-slab 2 follows the same layout as sub-slab 1, with its own coil info and the
            // current Num_K.
            if (TPG.M_INFO_2.M_CRU_PIEs_ACT.Count() > 0)
            {
                // Reordered and written back as for coil 1. The first entry supplies this header's
                // order fields.
                TPG.M_INFO_2.M_CRU_PIEs_ACT = TPG.M_INFO_2.M_CRU_PIEs_ACT.OrderByDescending(p => p.ORD_WID).ThenByDescending(p => p.ORD_LEN).ToList();//按照宽度降序，按照长度降序

                #region 生成钢坯信息

                slabdes = new FP_SLAB_DES();

                slabdes.SLAB_NO = iSlab.SLAB_NO;
                slabdes.SLAB_CUT_SEQ = intCut.ToString().PadLeft(2, Convert.ToChar("0"));
                // This is "02" after a non-empty sub-slab 1 and "01" otherwise.
                slabdes.BLOCK_SEQ = Num_K.ToString().PadLeft(2, Convert.ToChar("0"));
                slabdes.SEQ = "00";
                slabdes.PROC_CD = iSlab.PROC_CD == "CAD" ? "CAD" : "CAA";
                slabdes.BEF_PROC_CD = iSlab.PROC_CD == "CAD" ? "CAA" : "CAC";
                slabdes.ORD_NO = TPG.M_INFO_2.M_CRU_PIEs_ACT.FirstOrDefault().ORD_NO;
                slabdes.ORD_ITEM = TPG.M_INFO_2.M_CRU_PIEs_ACT.FirstOrDefault().ORD_ITEM;
                slabdes.ORD_CNT = TPG.M_INFO_2.M_CRU_PIEs_ACT.Count();
                slabdes.STLGRD = TPG.M_INFO_2.M_CRU_PIEs_ACT.FirstOrDefault().Order.STLGRD;
                // Thickness and lengths come from coil 2's info, while width is still the group's
                // CAL_WID.
                slabdes.THK = TPG.M_INFO_2.M_THK;
                slabdes.WID = TPG.CAL_WID;
                slabdes.LEN = TPG.M_INFO_2.M_LEN;
                slabdes.WGT = TPG.M_INFO_2.M_WGT;
                slabdes.SLAB_LEN = TPG.M_INFO_2.M_SLAB_LEN;
                slabdes.SLAB_WGT = TPG.M_INFO_2.M_SLAB_WGT;
                slabdes.ORG_LEN = iSlab.LEN;
                slabdes.ORG_WGT = iSlab.WGT;
                slabdes.ORG_WID = iSlab.WID;
                slabdes.ORG_THK = iSlab.THK;
                slabdes.HEAD_LEN = TPG.HEAD_LEN;
                slabdes.TAIL_LEN = TPG.TAIL_LEN;
                slabdes.WID_MRGIN = TPG.WID_MRGIN;
                // Coil 2's sample length is written to SAMP_LEN here and to SMP_LEN below.
                slabdes.SAMP_LEN = TPG.M_INFO_2.M_SAMP_LEN;
                slabdes.CUT_LOSS = TPG.CUT_LOSS;
                slabdes.PLT = "C1";
                slabdes.PROD_CD = "PP";
                slabdes.UST_FL = TPG.M_INFO_2.M_CRU_PIEs_ACT.FirstOrDefault().Order.UST_FL;
                slabdes.TRIM_FL = "Y";
                slabdes.SMP_FL = iSlab.SMP_FL;
                slabdes.SMP_LOC = iSlab.SMP_LOC;
                slabdes.SMP_LEN = TPG.M_INFO_2.M_SAMP_LEN;
                slabdes.INS_DATE = INS_DATE;
                slabdes.INS_TIME = INS_TIME;
                slabdes.UPD_PGMID = "SYS";
                slabdes.REC_STS = "2";
                slabdes.DESIGN_SMP_LEN = 0;
                slabdes.HTM_SHOT_BLAST = "";
                slabdes.HTM_COND1 = "";
                slabdes.HTM_METH1 = "";
                slabdes.HTM_COND2 = "";
                slabdes.HTM_METH2 = "";
                slabdes.HTM_COND3 = "";
                slabdes.HTM_METH3 = "";
                slabdes.ORD_FL = "1";
                slabdes.POSITION_TYPE = "";
                slabdes.SUB_KND = "3";
                //增加子与母的厚宽比和子宽母宽比
                slabdes.THK_RATIO = Math.Round((iSlab.THK * iSlab.WID) / (TPG.CAL_THK * TPG.CAL_WID), 2);
                slabdes.WID_RATIO = Math.Round(TPG.CAL_WID / iSlab.WID, 2);

                // The header is added before its plates, keeping the header-then-plates order
                // within each block.
                glFbSlabDes_T.Add(slabdes);

                // Restarts so this block's plates are numbered from 01 again.
                int intSeq = 0;

                foreach (TB_PLATE_FIC plate_fic_tmp in TPG.M_INFO_2.M_CRU_PIEs_ACT)
                {
                    intSeq++;

                    // Plate codes from coil 2 are recorded in the same two lists as coil 1's.
                    glLtPlate.Add(plate_fic_tmp.PL_CD);
                    glLtPlateFilter.Add(plate_fic_tmp.PL_CD);

                    slabdes = new FP_SLAB_DES();

                    slabdes.SLAB_NO = iSlab.SLAB_NO;
                    slabdes.SLAB_CUT_SEQ = intCut.ToString().PadLeft(2, Convert.ToChar("0"));
                    slabdes.BLOCK_SEQ = Num_K.ToString().PadLeft(2, Convert.ToChar("0"));
                    slabdes.SEQ = intSeq.ToString().PadLeft(2, Convert.ToChar("0"));

                    // Same routing rule as sub-slab 1: "CAD" slabs vary BEF_PROC_CD, and others
                    // vary PROC_CD with BEF_PROC_CD fixed at "CAC".
                    if (iSlab.PROC_CD == "CAD")//动态规划法切割
                    {
                        if (plate_fic_tmp.Order.ORD_LEN != plate_fic_tmp.ORD_LEN)
                        {
                            if (plate_fic_tmp.Order.SIZE_KND == "01")
                            {
                                slabdes.BEF_PROC_CD = "CAC";
                                slabdes.OVER_FL = "X";
                            }
                            else
                            {

                                if (plate_fic_tmp.ORD_LEN < plate_fic_tmp.Order.ORD_LEN_MIN || plate_fic_tmp.ORD_LEN > plate_fic_tmp.Order.ORD_LEN_MAX)
                                {
                                    slabdes.BEF_PROC_CD = "CAC";
                                    slabdes.OVER_FL = "X";
                                }
                                else
                                {
                                    slabdes.BEF_PROC_CD = "CAA";
                                }
                            }
                        }
                        else
                        {
                            slabdes.BEF_PROC_CD = "CAA";
                        }

                        slabdes.PROC_CD = "CAD";

                    }
                    else
                    {
                        if (plate_fic_tmp.Order.ORD_LEN != plate_fic_tmp.ORD_LEN)
                        {
                            if (plate_fic_tmp.Order.SIZE_KND == "01")
                            {
                                slabdes.PROC_CD = "CAC";
                                slabdes.OVER_FL = "X";
                            }
                            else
                            {

                                if (plate_fic_tmp.ORD_LEN < plate_fic_tmp.Order.ORD_LEN_MIN || plate_fic_tmp.ORD_LEN > plate_fic_tmp.Order.ORD_LEN_MAX)
                                {
                                    slabdes.PROC_CD = "CAC";
                                    slabdes.OVER_FL = "X";
                                }
                                else
                                {
                                    slabdes.PROC_CD = "CAA";
                                }
                            }
                        }
                        else
                        {
                            slabdes.PROC_CD = "CAA";
                        }
                        slabdes.BEF_PROC_CD = "CAC";
                    }

                    // The same "*" rule as in sub-slab 1.
                    if (slabdes.OVER_FL != "X" && plate_fic_tmp.OVER_FLG == "1")
                    {
                        slabdes.OVER_FL = "*";
                    }
                    slabdes.ORD_NO = plate_fic_tmp.ORD_NO;
                    slabdes.ORD_ITEM = plate_fic_tmp.ORD_ITEM;
                    slabdes.ORD_CNT = 1;
                    slabdes.STLGRD = plate_fic_tmp.Order.STLGRD;
                    slabdes.THK = plate_fic_tmp.ORD_THK;
                    slabdes.WID = plate_fic_tmp.ORD_WID;
                    slabdes.LEN = plate_fic_tmp.ORD_LEN;
                    // The same SetSubNum weight as coil 1's plates, later taken off the order
                    // window.
                    slabdes.WGT = SetSubNum(plate_fic_tmp.Order, plate_fic_tmp.ORD_LEN);
                    slabdes.PLT = "C1";
                    slabdes.PROD_CD = "PP";
                    slabdes.UST_FL = plate_fic_tmp.Order.UST_FL;
                    slabdes.TRIM_FL = "Y";
                    slabdes.SMP_FL = "";
                    slabdes.SMP_LOC = "";
                    slabdes.SMP_LEN = 0;
                    slabdes.INS_DATE = INS_DATE;
                    slabdes.INS_TIME = INS_TIME;
                    slabdes.UPD_PGMID = "SYS";
                    slabdes.REC_STS = "2";
                    slabdes.DESIGN_SMP_LEN = 0;
                    slabdes.HTM_SHOT_BLAST = plate_fic_tmp.Order.HTM_SHOT_BLAST;
                    slabdes.HTM_COND1 = plate_fic_tmp.Order.HTM_COND1;
                    slabdes.HTM_METH1 = plate_fic_tmp.Order.HTM_METH1;
                    slabdes.HTM_COND2 = plate_fic_tmp.Order.HTM_COND2;
                    slabdes.HTM_METH2 = plate_fic_tmp.Order.HTM_METH2;
                    slabdes.HTM_COND3 = plate_fic_tmp.Order.HTM_COND3;
                    slabdes.HTM_METH3 = plate_fic_tmp.Order.HTM_METH3;

                    // As in sub-slab 1, ORD_FL "2" matches the cases flagged "X".
                    if (plate_fic_tmp.Order.ORD_LEN != plate_fic_tmp.ORD_LEN)
                    {
                        if (plate_fic_tmp.Order.SIZE_KND == "01")
                        {
                            slabdes.ORD_FL = "2";
                        }
                        else
                        {

                            // A plate outside the order's min/max length is recorded as off-order
                            // and is not subtracted from the order weights below.
                            if (plate_fic_tmp.ORD_LEN < plate_fic_tmp.Order.ORD_LEN_MIN || plate_fic_tmp.ORD_LEN > plate_fic_tmp.Order.ORD_LEN_MAX)
                            {
                                slabdes.ORD_FL = "2";
                            }
                            else
                            {
                                slabdes.ORD_FL = "1";
                            }

                        }

                    }
                    else
                    {
                        slabdes.ORD_FL = "1";
                    }

                    // Plate records in this block carry the same position type, ratios and margins
                    // as in sub-slab 1.
                    slabdes.POSITION_TYPE = "L";
                    slabdes.ORG_LEN = iSlab.LEN;
                    slabdes.ORG_WGT = iSlab.WGT;
                    slabdes.ORG_WID = iSlab.WID;
                    slabdes.ORG_THK = iSlab.THK;
                    slabdes.THK_RATIO = Math.Round((iSlab.THK * iSlab.WID) / (TPG.CAL_THK * TPG.CAL_WID), 2);
                    slabdes.WID_RATIO = Math.Round(TPG.CAL_WID / iSlab.WID, 2);
                    slabdes.HEAD_LEN = TPG.HEAD_LEN;
                    slabdes.TAIL_LEN = TPG.TAIL_LEN;
                    slabdes.WID_MRGIN = TPG.WID_MRGIN;

                    // Unlike sub-slab 1, the first plate takes the sample length only when this
                    // sub-slab plans sampling. Otherwise it falls through to the lot-unit check.
                    if (intSeq == 1 && TPG.M_INFO_2.M_SAMP_LEN != 0)
                    {
                        // Lookup is again by order number and item. A missing row makes the member
                        // access throw.
                        QP_QLTY_MATR QP_QLTY_MATR_TMP = gltQltyMatr.Where(p => p.ORD_NO == plate_fic_tmp.Order.ORD_NO && p.ORD_ITEM == plate_fic_tmp.Order.ORD_ITEM).FirstOrDefault();

                        slabdes.SAMP_LEN = QP_QLTY_MATR_TMP.SMP_LEN;
                        slabdes.SMP_LEN = slabdes.SAMP_LEN;
                    }
                    else
                    {
                        // When M_SAMP_LEN is 0, the first plate also lands here and takes a sample
                        // only for lot unit "C".
                        QP_QLTY_MATR QP_QLTY_MATR_TMP = gltQltyMatr.Where(p => p.ORD_NO == plate_fic_tmp.Order.ORD_NO && p.ORD_ITEM == plate_fic_tmp.Order.ORD_ITEM).FirstOrDefault();
                        if (QP_QLTY_MATR_TMP.SMP_LOT_UNIT == "C")
                        {
                            slabdes.SAMP_LEN = QP_QLTY_MATR_TMP.SMP_LEN;
                            slabdes.SMP_LEN = slabdes.SAMP_LEN;
                        }
                    }
                    slabdes.CUT_LOSS = TPG.CUT_LOSS;
                    slabdes.SUB_KND = "3";
                    // X carries on from sub-slab 1. If its plates 4000 and 3500 began at 150, this
                    // block's first plate is at 7650.
                    slabdes.POSITION_X = Num_X;
                    slabdes.POSITION_Y = TPG.WID_MRGIN;

                    Num_X += plate_fic_tmp.ORD_LEN;

                    if (slabdes.ORD_FL == "1")
                    {
                        // As in sub-slab 1, only matching plates reduce the order's weight window.
                        gltOrder.Where(p => p.ORD_NO == slabdes.ORD_NO && p.ORD_ITEM == slabdes.ORD_ITEM).FirstOrDefault().WGT_MIN -= slabdes.WGT;
                        gltOrder.Where(p => p.ORD_NO == slabdes.ORD_NO && p.ORD_ITEM == slabdes.ORD_ITEM).FirstOrDefault().WGT_MAX -= slabdes.WGT;
                    }

                    glFbSlabDes_T.Add(slabdes);
                    #endregion
                    // The same per-plate deduction as in sub-slab 1.
                    if (plate_fic_tmp.Order.SIZE_KND == "02")
                    {
                        // The same SIZE_KND "02" deduction, taken from the same SUB_LACK key
                        // format.
                        SUB_LACK[plate_fic_tmp.ORD_NO + "-" + plate_fic_tmp.ORD_ITEM] -= plate_fic_tmp.ORD_LEN - plate_fic_tmp.Order.ORD_LEN_MIN + 100;
                    }
                }


            }

            #endregion

            // Same condition as the parent's FL test above. The strip is ORG_WID minus CAL_WID
            // wide, always routed CAC, and marked ORD_FL "2" so it never reduces order weights.
            if (iSlab.ORG_WID - 31 > TPG.CAL_WID && iSlab.ORG_WID - TPG.CRU_PIEs_TMP.Max(p => p.ORD_WID) > 115 || iSlab.TAIL_SLAB_WID != iSlab.HEAD_SLAB_WID && iSlab.SLAB_NO.Substring(iSlab.SLAB_NO.Length - 2).ToInt() < 30 && (Math.Abs(iSlab.HEAD_SLAB_WID - iSlab.TAIL_SLAB_WID) > 40))
            {
                #region 生成下脚料钢坯信息
                // The scrap strip is a separate record with its own cut sequence, written after
                // all plate records.
                slabdes = new FP_SLAB_DES();
                //废料

                slabdes.SLAB_NO = iSlab.SLAB_NO;
                // Like the parent, it uses block and sequence "00".
                slabdes.BLOCK_SEQ = "00";
                slabdes.SEQ = "00";
                // The pre-increment gives the scrap strip its own cut sequence after the parent
                // and sub-slabs. Because intCut is passed by ref, the caller's next pattern
                // continues after it.
                slabdes.SLAB_CUT_SEQ = (++intCut).ToString().PadLeft(2, Convert.ToChar("0"));

                // Scrap is always routed "CAC" for both the current and previous process.
                slabdes.PROC_CD = "CAC";
                slabdes.BEF_PROC_CD = "CAC";
                slabdes.INS_DATE = INS_DATE;
                slabdes.INS_TIME = INS_TIME;
                // Order number, item and grade come from the widest, then longest, plate, because
                // CRU_PIEs_ACT was sorted at the top.
                slabdes.ORD_NO = TPG.CRU_PIEs_ACT.FirstOrDefault().ORD_NO;
                slabdes.ORD_ITEM = TPG.CRU_PIEs_ACT.FirstOrDefault().ORD_ITEM;
                slabdes.STLGRD = TPG.CRU_PIEs_ACT.FirstOrDefault().Order.STLGRD;
                // With ORD_FL "2" the strip is off-order. No order weight is reduced for it, since
                // no code here does so.
                slabdes.ORD_FL = "2";
                slabdes.PLT = "C1";
                slabdes.THK = TPG.CAL_THK;
                // The strip takes the width left after the cut, for example 2200 − 1800 = 400, at
                // the rolled thickness and length.
                slabdes.WID = iSlab.ORG_WID - TPG.CAL_WID;
                slabdes.LEN = TPG.MAX_LEN;
                // This FL "Y" matches the flag set on the parent.
                slabdes.FL = "Y";
                // Rolled weight of the strip, left unrounded. For 20 × 400 × 10000 it is 0.02 ×
                // 0.4 × 10 × 7.85 = 0.628.
                slabdes.WGT = slabdes.THK / 1000 * (slabdes.WID / 1000) * (slabdes.LEN / 1000) * ConverDataToDecimal(7.85);
                slabdes.SLAB_LEN = TPG.SLAB_LEN;
                // Slab weight of the strip uses the slab length used, the strip width and the slab
                // thickness. For 2000, 400 and 200 it is 2 × 0.4 × 0.2 × 7.85 = 1.256.
                slabdes.SLAB_WGT = TPG.SLAB_LEN / 1000 * slabdes.WID / 1000 * iSlab.THK / 1000 * ConverDataToDecimal(7.85);
                slabdes.SLAB_WGT = Math.Round(slabdes.SLAB_WGT, 3);

                // Added last, so it is the final record of this pattern.
                glFbSlabDes_T.Add(slabdes);

                #endregion
            }

            #region 统计钢坯剩余量
            // Stock is reduced by the full original width, including any scrap strip, while the
            // REM_WGT recorded on the parent used MAX_WGT. The two remaining-weight figures can
            // therefore differ.
            iSlab.REM_WGT -= TPG.SLAB_LEN / 1000 * iSlab.ORG_WID / 1000 * iSlab.THK / 1000 * ConverDataToDecimal(7.85);
            // Reduced by the same SLAB_LEN as the parent's REM_LEN, so the two remaining lengths
            // agree.
            iSlab.REM_LEN -= TPG.SLAB_LEN;



            //统计钢坯剩余量 并且剩余补偿长度  。此切割模式使用之后就要进行判断
            if (TPG.COM_LEN != 0)
            {
                // The compensation length is scaled by thickness. A COM_LEN of 300 planned at a
                // CAL_THK of 100 on a 200-thick slab uses 150 of slab length.
                iSlab.COM_LEN -= TPG.COM_LEN * TPG.CAL_THK / iSlab.THK;
                // The log records the compensation length in rolled terms, before the thickness
                // scaling applied above.
                logger.Info(" 补偿长度：" + TPG.COM_LEN.ToString());
            }
            #endregion
        }




    }
}
