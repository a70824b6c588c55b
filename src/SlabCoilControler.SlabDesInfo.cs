/*
 * Builds the cutting-design rows for one slab in the shared list glFbSlabDes_T and then rejects
 * designs that break length or ordering rules. AddInfo is called once per block of a plate group.
 * It appends one mother row with SEQ "00", then one row per placed piece, and it also updates the
 * shared plate lists, SUB_LACK and order weight limits. FilterSlabDesInfo runs after the blocks
 * are added. It may append a row for the unused remainder, then runs each check. A failed check
 * replaces glFbSlabDes_T with a new empty list and removes the slab from glLtSlab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SlabHandle.Enity;

namespace SlabHandle
{
    public partial class SlabCoilControler
    {
        /// <summary>
        /// 添加进FT_SLAB_DES表和添加进钢板信息表和宽裕度、块段序号的表中
        /// </summary>
        public static void AddInfo(SlabHandle.Enity.TB_PLATE_GRP TPG,decimal Cal_Wid,TB_SLAB iSlab, ref decimal cut, ref int intCut)
        {
            // The mother row describes the whole block. Its size comes from the group's calculated
            // thickness, the Cal_Wid argument and the group's maximum length and weight, while the
            // ORG_ fields keep the source slab's own dimensions.
            FP_SLAB_DES temp = new FP_SLAB_DES();
            temp.SLAB_NO = iSlab.SLAB_NO;
            // Both sequence numbers are zero-padded to two characters: intCut 3 gives "03". A
            // value of 100 or more stays at its full width, so "100" and "03" would then differ in
            // length.
            temp.SLAB_CUT_SEQ = intCut.ToString().PadLeft(2, Convert.ToChar("0"));
            temp.BLOCK_SEQ = cut.ToString().PadLeft(2, Convert.ToChar("0"));
            // SEQ "00" marks the mother row. The piece rows below get "01", "02" and so on, and
            // FilterSlabDesInfo tells the two kinds apart by this value.
            temp.SEQ = "00";
            // A "CAD" slab keeps "CAD" with "CAA" before it. Any other process code is written as
            // "CAA" with "CAC" before it.
            if (iSlab.PROC_CD == "CAD")
            {
                temp.PROC_CD = "CAD";
                temp.BEF_PROC_CD = "CAA";
            }
            else
            {
                temp.PROC_CD = "CAA";
                temp.BEF_PROC_CD = "CAC";
            }
            // The mother row takes its order, item, grade and UST flag from the group's first
            // piece, so CRU_PIEs_ACT must hold at least one piece when this runs.
            temp.ORD_NO = TPG.CRU_PIEs_ACT.FirstOrDefault().ORD_NO;
            temp.ORD_ITEM = TPG.CRU_PIEs_ACT.FirstOrDefault().ORD_ITEM;
            temp.STLGRD = TPG.CRU_PIEs_ACT.FirstOrDefault().Order.STLGRD;
            temp.THK = TPG.CAL_THK;
            temp.WID = Cal_Wid;
            temp.LEN = TPG.MAX_LEN;
            // WGT and SLAB_WGT both take the group's maximum weight.
            temp.WGT = TPG.MAX_WGT;
            temp.SLAB_WGT = TPG.MAX_WGT;
            temp.ORG_LEN = iSlab.LEN;
            temp.ORG_WGT = iSlab.WGT;
            temp.ORG_WID = iSlab.WID;
            temp.ORG_THK = iSlab.THK;
            temp.HEAD_LEN = TPG.HEAD_LEN;
            temp.TAIL_LEN = TPG.TAIL_LEN;
            temp.WID_MRGIN = TPG.WID_MRGIN;

            temp.SAMP_LEN = TPG.SAMP_LEN;

            temp.CUT_LOSS = TPG.CUT_LOSS;
            temp.PLT = "C1";
            temp.PROD_CD = "PP";
            temp.UST_FL = TPG.CRU_PIEs_ACT.FirstOrDefault().Order.UST_FL;
            temp.TRIM_FL = "Y";
            temp.SMP_FL = iSlab.SMP_FL;
            temp.SMP_LOC = iSlab.SMP_LOC;
            temp.SMP_LEN = TPG.SAMP_LEN;
            temp.INS_DATE = INS_DATE;
            temp.INS_TIME = INS_TIME;
            temp.UPD_PGMID = "SYS";
            temp.REC_STS = "2";
            temp.DESIGN_SMP_LEN = 0;
            temp.HTM_SHOT_BLAST = "";
            temp.HTM_COND1 = "";
            temp.HTM_METH1 = "";
            temp.HTM_COND2 = "";
            temp.HTM_METH2 = "";
            temp.HTM_COND3 = "";
            temp.HTM_METH3 = "";
            temp.ORD_FL = "1";
            temp.POSITION_TYPE = ""; //板坯切割后的位置。
            temp.SUB_KND = "3";//切割后为母板坯
            // THK_RATIO is the source slab's cross-section over the calculated one. For example,
            // slab 250 × 2000 against calculated 50 × 2500 gives 500000 / 125000 = 4.00. WID_RATIO
            // gives 2500 / 2000 = 1.25 for the same values.
            temp.THK_RATIO = Math.Round(iSlab.THK * iSlab.WID / (TPG.CAL_THK * TPG.CAL_WID), 2);
            temp.WID_RATIO = Math.Round(TPG.CAL_WID / iSlab.WID, 2);
            // The mother row is added before its pieces, so within one block the list holds the
            // mother row first and then the pieces in order.
            glFbSlabDes_T.Add(temp);
            #region 添加进钢板信息表和宽裕度、块段序号的表中
            // Every piece's PL_CD goes into both glLtPlate and glLtPlateFilter, whether or not its
            // length later routes it away from the order.
            for (int i = 0; i < TPG.CRU_PIEs_ACT.Count(); i++)
            {
                glLtPlate.Add(TPG.CRU_PIEs_ACT[i].PL_CD);
                glLtPlateFilter.Add(TPG.CRU_PIEs_ACT[i].PL_CD);
                // The first piece is handled differently from the others. It checks only the lower
                // length bound, reads the sample length without testing SMP_LOT_UNIT, updates
                // SUB_LACK only when BLOCK_SEQ is not "00", and does not reduce the order's weight
                // limits.
                if (i == 0)
                {
                    #region 
                    temp = new FP_SLAB_DES();
                    temp.SLAB_NO = iSlab.SLAB_NO;
                    temp.SLAB_CUT_SEQ = intCut.ToString().PadLeft(2, Convert.ToChar("0"));
                    temp.BLOCK_SEQ = cut.ToString().PadLeft(2, Convert.ToChar("0"));
                    temp.SEQ = (i + 1).ToString().PadLeft(2, Convert.ToChar("0"));
                    // For a "CAD" slab the routing result goes into BEF_PROC_CD and PROC_CD stays
                    // "CAD". Otherwise the result goes into PROC_CD and BEF_PROC_CD is "CAC".
                    if (iSlab.PROC_CD == "CAD")
                    {
                        if (TPG.CRU_PIEs_ACT[i].ORD_LEN != TPG.CRU_PIEs_ACT[i].Order.ORD_LEN)
                        {
                            if (TPG.CRU_PIEs_ACT[i].Order.SIZE_KND == "02")
                            {
                                // For a variable-size order ("02"), a length below ORD_LEN_MIN is
                                // routed off-order. Example: ORD_LEN 7500 with a minimum of 8000
                                // gives "CAC", ORD_FL "2" and OVER_FL "X". A length of 8500 gives
                                // "CAA" and ORD_FL "1". Any other size kind is routed off-order as
                                // soon as the length differs from the order length.
                                if (TPG.CRU_PIEs_ACT[i].ORD_LEN < TPG.CRU_PIEs_ACT[i].Order.ORD_LEN_MIN)
                                {
                                    temp.BEF_PROC_CD = "CAC";
                                    temp.ORD_FL = "2";
                                    temp.OVER_FL = "X";
                                }
                                else
                                {
                                    temp.BEF_PROC_CD = "CAA";
                                    temp.ORD_FL = "1";
                                }
                            }
                            else
                            {
                                temp.BEF_PROC_CD = "CAC";
                                temp.ORD_FL = "2";
                                temp.OVER_FL = "X";
                            }
                        }
                        else
                        {
                            temp.BEF_PROC_CD = "CAA";
                            temp.ORD_FL = "1";
                        }
                        temp.PROC_CD = "CAD";


                    }
                    else
                    {
                        if (TPG.CRU_PIEs_ACT[i].ORD_LEN != TPG.CRU_PIEs_ACT[i].Order.ORD_LEN)
                        {
                            if (TPG.CRU_PIEs_ACT[i].Order.SIZE_KND == "02")
                            {
                                if (TPG.CRU_PIEs_ACT[i].ORD_LEN < TPG.CRU_PIEs_ACT[i].Order.ORD_LEN_MIN)
                                {
                                    temp.PROC_CD = "CAC";
                                    temp.ORD_FL = "2";
                                    temp.OVER_FL = "X";
                                }
                                else
                                {
                                    temp.PROC_CD = "CAA";
                                    temp.ORD_FL = "1";
                                }
                            }
                            else
                            {
                                temp.PROC_CD = "CAC";
                                temp.ORD_FL = "2";
                                temp.OVER_FL = "X";
                            }
                        }
                        else
                        {
                            temp.PROC_CD = "CAA";
                            temp.ORD_FL = "1";
                        }
                        temp.BEF_PROC_CD = "CAC";
                    }
                    // An "X" set by the routing always wins. "*" is written only when the piece's
                    // OVER_FLG is "1" and the length stayed within the order.
                    if (temp.OVER_FL != "X")
                    {
                        if (TPG.CRU_PIEs_ACT[i].OVER_FLG == "1")
                        {
                            temp.OVER_FL = "*";
                        }
                    }

                    temp.ORD_NO = TPG.CRU_PIEs_ACT[i].ORD_NO;
                    temp.ORD_ITEM = TPG.CRU_PIEs_ACT[i].ORD_ITEM;
                    temp.STLGRD = TPG.CRU_PIEs_ACT[i].Order.STLGRD;
                    temp.THK = TPG.CRU_PIEs_ACT[i].ORD_THK;
                    temp.WID = TPG.CRU_PIEs_ACT[i].ORD_WID;
                    temp.LEN = TPG.CRU_PIEs_ACT[i].ORD_LEN;
                    // The piece weight is not taken from the group. SetSubNum works it out from
                    // the order and this piece's own length.
                    temp.WGT= SetSubNum(TPG.CRU_PIEs_ACT[i].Order,TPG.CRU_PIEs_ACT[i].ORD_LEN);
                    temp.PLT = "C1";
                    temp.PROD_CD = "PP";//产品状态
                    temp.UST_FL = TPG.CRU_PIEs_ACT[i].Order.UST_FL;
                    temp.TRIM_FL = "Y";
                    temp.SMP_FL = "";
                    temp.SMP_LOC = "";
                    temp.SMP_LEN = 0;
                    temp.INS_DATE = INS_DATE;
                    temp.INS_TIME = INS_TIME;
                    temp.UPD_PGMID = "SYS";
                    temp.REC_STS = "2";
                    temp.DESIGN_SMP_LEN = 0;
                    temp.HTM_SHOT_BLAST = TPG.CRU_PIEs_ACT[i].Order.HTM_SHOT_BLAST;
                    temp.HTM_COND1 = TPG.CRU_PIEs_ACT[i].Order.HTM_COND1;
                    temp.HTM_METH1 = TPG.CRU_PIEs_ACT[i].Order.HTM_METH1;
                    temp.HTM_COND2 = TPG.CRU_PIEs_ACT[i].Order.HTM_COND2;
                    temp.HTM_METH2 = TPG.CRU_PIEs_ACT[i].Order.HTM_METH2;
                    temp.HTM_COND3 = TPG.CRU_PIEs_ACT[i].Order.HTM_COND3;
                    temp.HTM_METH3 = TPG.CRU_PIEs_ACT[i].Order.HTM_METH3;
                    temp.POSITION_TYPE = "L";//板坯切割后的位置。B母板坯首部LH头坯LT尾坯R中坯。
                    temp.ORG_LEN = iSlab.LEN;
                    temp.ORG_WGT = iSlab.WGT;
                    temp.ORG_WID = iSlab.WID;
                    temp.ORG_THK = iSlab.THK;
                    temp.THK_RATIO = Math.Round(iSlab.THK * iSlab.WID / (TPG.CAL_THK * TPG.CAL_WID), 2);
                    temp.WID_RATIO = Math.Round(TPG.CAL_WID / iSlab.WID, 2);
                    temp.HEAD_LEN = TPG.HEAD_LEN;
                    temp.TAIL_LEN = TPG.TAIL_LEN;
                    temp.WID_MRGIN = TPG.WID_MRGIN;
                    // A quality record matching the order and item must exist in gltQltyMatr,
                    // because FirstOrDefault() is dereferenced directly. The same SMP_LEN fills
                    // both SAMP_LEN and SMP_LEN.
                    temp.SAMP_LEN = gltQltyMatr.Where(p => p.ORD_NO == TPG.CRU_PIEs_ACT[i].Order.ORD_NO && p.ORD_ITEM == TPG.CRU_PIEs_ACT[i].Order.ORD_ITEM).FirstOrDefault().SMP_LEN;
                    temp.SMP_LEN = gltQltyMatr.Where(p => p.ORD_NO == TPG.CRU_PIEs_ACT[i].Order.ORD_NO && p.ORD_ITEM == TPG.CRU_PIEs_ACT[i].Order.ORD_ITEM).FirstOrDefault().SMP_LEN;
                    temp.CUT_LOSS = TPG.CUT_LOSS;


                    temp.SUB_KND = "3";//子件状态
                    // The first piece starts right after the head length. Y is the width margin
                    // for every piece.
                    temp.POSITION_X = TPG.HEAD_LEN;//X坐标位置
                    temp.POSITION_Y = TPG.WID_MRGIN;

                    // SEQ is always "01" here, so the test really depends on BLOCK_SEQ. With cut
                    // at 0, the SUB_LACK update is skipped.
                    if (temp.BLOCK_SEQ != "00" && temp.SEQ != "00")
                    {
                        if (TPG.CRU_PIEs_ACT[i].Order.SIZE_KND == "02")
                        {
                            // SUB_LACK for "order-item" drops by ORD_LEN − ORD_LEN_MIN + 100. A
                            // piece of 9000 on an order with a minimum of 8000 lowers it by 1100.
                            // The key must already be present in SUB_LACK.
                            SUB_LACK[TPG.CRU_PIEs_ACT[i].ORD_NO + "-" + TPG.CRU_PIEs_ACT[i].ORD_ITEM] = SUB_LACK[TPG.CRU_PIEs_ACT[i].ORD_NO + "-" + TPG.CRU_PIEs_ACT[i].ORD_ITEM] - (TPG.CRU_PIEs_ACT[i].ORD_LEN) + TPG.CRU_PIEs_ACT[i].Order.ORD_LEN_MIN - 100;
                        }
                    }

                    glFbSlabDes_T.Add(temp);
                    #endregion
                }
                else
                {
                    #region
                    temp = new FP_SLAB_DES();
                    temp.SLAB_NO = iSlab.SLAB_NO;
                    temp.SLAB_CUT_SEQ = intCut.ToString().PadLeft(2, Convert.ToChar("0"));
                    temp.BLOCK_SEQ = cut.ToString().PadLeft(2, Convert.ToChar("0"));
                    // From the second piece on, SEQ follows the index. The piece at index 2 gets
                    // "03".
                    temp.SEQ = (i + 1).ToString().PadLeft(2, Convert.ToChar("0"));
                    if (iSlab.PROC_CD == "CAD")
                    {
                        if (TPG.CRU_PIEs_ACT[i].ORD_LEN != TPG.CRU_PIEs_ACT[i].Order.ORD_LEN)
                        {
                            if (TPG.CRU_PIEs_ACT[i].Order.SIZE_KND == "02")
                            {
                                // Later pieces of a "02" order must fall between ORD_LEN_MIN and
                                // ORD_LEN_MAX inclusive. Either bound being crossed routes the
                                // piece to "CAC" with OVER_FL "X".
                                if (TPG.CRU_PIEs_ACT[i].ORD_LEN < TPG.CRU_PIEs_ACT[i].Order.ORD_LEN_MIN || TPG.CRU_PIEs_ACT[i].ORD_LEN > TPG.CRU_PIEs_ACT[i].Order.ORD_LEN_MAX)
                                {
                                    temp.BEF_PROC_CD = "CAC";
                                    temp.ORD_FL = "2";
                                    temp.OVER_FL = "X";
                                }
                                else
                                {
                                    temp.BEF_PROC_CD = "CAA";
                                    temp.ORD_FL = "1";
                                }
                            }
                            else
                            {
                                temp.BEF_PROC_CD = "CAC";
                                temp.ORD_FL = "2";
                                temp.OVER_FL = "X";
                            }
                        }
                        else
                        {
                            temp.BEF_PROC_CD = "CAA";
                            temp.ORD_FL = "1";
                        }
                        temp.PROC_CD = "CAD";
                    }
                    else
                    {
                        if (TPG.CRU_PIEs_ACT[i].ORD_LEN != TPG.CRU_PIEs_ACT[i].Order.ORD_LEN)
                        {
                            if (TPG.CRU_PIEs_ACT[i].Order.SIZE_KND == "02")
                            {
                                if (TPG.CRU_PIEs_ACT[i].ORD_LEN < TPG.CRU_PIEs_ACT[i].Order.ORD_LEN_MIN || TPG.CRU_PIEs_ACT[i].ORD_LEN > TPG.CRU_PIEs_ACT[i].Order.ORD_LEN_MAX)
                                {
                                    temp.PROC_CD = "CAC";
                                    temp.ORD_FL = "2";
                                    temp.OVER_FL = "X";
                                }
                                else
                                {
                                    temp.PROC_CD = "CAA";
                                    temp.ORD_FL = "1";
                                }
                            }
                            else
                            {
                                temp.PROC_CD = "CAC";
                                temp.ORD_FL = "2";
                                temp.OVER_FL = "X";
                            }
                        }
                        else
                        {
                            temp.PROC_CD = "CAA";
                            temp.ORD_FL = "1";
                        }
                        temp.BEF_PROC_CD = "CAC";
                    }
                    if (temp.OVER_FL != "X")
                    {
                        if (TPG.CRU_PIEs_ACT[i].OVER_FLG == "1")
                        {
                            temp.OVER_FL = "*";
                        }
                    }
                    temp.ORD_NO = TPG.CRU_PIEs_ACT[i].ORD_NO;
                    temp.ORD_ITEM = TPG.CRU_PIEs_ACT[i].ORD_ITEM;
                    temp.STLGRD = TPG.CRU_PIEs_ACT[i].Order.STLGRD;
                    temp.THK = TPG.CRU_PIEs_ACT[i].ORD_THK;
                    temp.WID = TPG.CRU_PIEs_ACT[i].ORD_WID;
                    temp.LEN = TPG.CRU_PIEs_ACT[i].ORD_LEN;
                    temp.WGT = SetSubNum(TPG.CRU_PIEs_ACT[i].Order, TPG.CRU_PIEs_ACT[i].ORD_LEN);
                    temp.PLT = "C1";
                    temp.PROD_CD = "PP";//产品状态
                    temp.UST_FL = TPG.CRU_PIEs_ACT[i].Order.UST_FL;
                    temp.TRIM_FL = "Y";
                    temp.SMP_FL = "";
                    temp.SMP_LOC = "";
                    temp.SMP_LEN = 0;
                    temp.INS_DATE = INS_DATE;
                    temp.INS_TIME = INS_TIME;
                    temp.UPD_PGMID = "SYS";
                    temp.REC_STS = "2";
                    temp.DESIGN_SMP_LEN = 0;
                    temp.HTM_SHOT_BLAST = TPG.CRU_PIEs_ACT[i].Order.HTM_SHOT_BLAST;
                    temp.HTM_COND1 = TPG.CRU_PIEs_ACT[i].Order.HTM_COND1;
                    temp.HTM_METH1 = TPG.CRU_PIEs_ACT[i].Order.HTM_METH1;
                    temp.HTM_COND2 = TPG.CRU_PIEs_ACT[i].Order.HTM_COND2;
                    temp.HTM_METH2 = TPG.CRU_PIEs_ACT[i].Order.HTM_METH2;
                    temp.HTM_COND3 = TPG.CRU_PIEs_ACT[i].Order.HTM_COND3;
                    temp.HTM_METH3 = TPG.CRU_PIEs_ACT[i].Order.HTM_METH3;
                    // This assignment comes after the routing branch and sets ORD_FL to "1" only
                    // when the branch left it unset, so ORD_FL, PROC_CD, BEF_PROC_CD and OVER_FL
                    // all keep the branch result.
                    temp.ORD_FL = temp.ORD_FL ?? "1";
                    temp.POSITION_TYPE = "L";//板坯切割后的位置。B母板坯首部LH头坯LT尾坯R中坯。
                    temp.ORG_LEN = iSlab.LEN;
                    temp.ORG_WGT = iSlab.WGT;
                    temp.ORG_WID = iSlab.WID;
                    temp.ORG_THK = iSlab.THK;
                    temp.THK_RATIO = Math.Round(iSlab.THK * iSlab.WID / (TPG.CAL_THK * TPG.CAL_WID), 2);
                    temp.WID_RATIO = Math.Round(TPG.CAL_WID / iSlab.WID, 2);
                    temp.HEAD_LEN = TPG.HEAD_LEN;
                    temp.TAIL_LEN = TPG.TAIL_LEN;
                    temp.WID_MRGIN = TPG.WID_MRGIN;
                    // The SMP_LOT_UNIT test matches on the piece's ORD_NO and ORD_ITEM, but the
                    // sample length is read with the Order's ORD_NO and ORD_ITEM. When the unit is
                    // not "C", both sample lengths are 0.
                    if (gltQltyMatr.Where(p => p.ORD_NO == TPG.CRU_PIEs_ACT[i].ORD_NO && p.ORD_ITEM == TPG.CRU_PIEs_ACT[i].ORD_ITEM).FirstOrDefault().SMP_LOT_UNIT == "C")
                    {
                        temp.SAMP_LEN = gltQltyMatr.Where(p => p.ORD_NO == TPG.CRU_PIEs_ACT[i].Order.ORD_NO && p.ORD_ITEM == TPG.CRU_PIEs_ACT[i].Order.ORD_ITEM).FirstOrDefault().SMP_LEN;
                        temp.SMP_LEN = gltQltyMatr.Where(p => p.ORD_NO == TPG.CRU_PIEs_ACT[i].Order.ORD_NO && p.ORD_ITEM == TPG.CRU_PIEs_ACT[i].Order.ORD_ITEM).FirstOrDefault().SMP_LEN;
                    }
                    else
                    {
                        temp.SAMP_LEN = 0;
                        temp.SMP_LEN = 0;
                    }
                    temp.CUT_LOSS = TPG.CUT_LOSS;

                    temp.SUB_KND = "3";//子件状态

                    // X is the head length plus the lengths of all earlier pieces. With HEAD_LEN
                    // 300 and earlier pieces of 8000 and 9000, the third piece sits at 17300.
                    decimal bc = TPG.HEAD_LEN;
                    for (int j = 0; j < i; j++)
                    {
                        bc += TPG.CRU_PIEs_ACT[j].ORD_LEN;
                    }

                    temp.POSITION_X = bc;//X坐标位置
                    temp.POSITION_Y = TPG.WID_MRGIN;
                    // Unlike the first piece, every later piece of a "02" order reduces SUB_LACK
                    // regardless of BLOCK_SEQ.
                    if (TPG.CRU_PIEs_ACT[i].Order.SIZE_KND == "02")
                    {
                        SUB_LACK[TPG.CRU_PIEs_ACT[i].ORD_NO + "-" + TPG.CRU_PIEs_ACT[i].ORD_ITEM] = SUB_LACK[TPG.CRU_PIEs_ACT[i].ORD_NO + "-" + TPG.CRU_PIEs_ACT[i].ORD_ITEM] - (TPG.CRU_PIEs_ACT[i].ORD_LEN) + TPG.CRU_PIEs_ACT[i].Order.ORD_LEN_MIN - 100;
                    }
                    // A piece kept on-order ("1") reduces both WGT_MIN and WGT_MAX of its order
                    // item in gltOrder by its weight. This changes the shared order list that
                    // later designs read.
                    if (temp.ORD_FL == "1")
                    {
                        gltOrder.Where(p => p.ORD_NO == temp.ORD_NO && p.ORD_ITEM == temp.ORD_ITEM).FirstOrDefault().WGT_MIN -= temp.WGT;
                        gltOrder.Where(p => p.ORD_NO == temp.ORD_NO && p.ORD_ITEM == temp.ORD_ITEM).FirstOrDefault().WGT_MAX -= temp.WGT;
                    }
                    glFbSlabDes_T.Add(temp);
                    #endregion
                }
            }
            #endregion
            // cut is passed by reference and advances by one for each call, so the next block gets
            // the next BLOCK_SEQ. intCut is left unchanged here.
            cut += 1;
        }
        /// <summary>
        /// 剔除不加工的块段
        /// </summary>
        public static void FilterSlabDesInfo(TB_SLAB iSlab, ref int intCut)
        {
            // A remainder row is added only when more than 1 of length is left and at least one
            // cut exists. intCut advances first, so the remainder takes the next cut number.
            if (iSlab.REM_LEN > 1 && intCut > 0)
            {
                intCut = intCut + 1;
                FP_SLAB_DES tempFp = new FP_SLAB_DES();
                tempFp.SLAB_NO = iSlab.SLAB_NO;
                tempFp.BLOCK_SEQ = "00";
                tempFp.SEQ = "00";
                tempFp.SLAB_CUT_SEQ = intCut.ToString().PadLeft(2, Convert.ToChar("0"));
                tempFp.PROC_CD = "CAC";
                tempFp.BEF_PROC_CD = "CAC";
                tempFp.INS_DATE = INS_DATE;
                tempFp.INS_TIME = INS_TIME;
                // The remainder inherits its order from this slab's row with SLAB_CUT_SEQ "01" and
                // both other sequences "00". That row must already be in the list, or the lookup
                // dereferences null.
                tempFp.ORD_NO = glFbSlabDes_T.Where(p => p.SLAB_NO == iSlab.SLAB_NO && p.SLAB_CUT_SEQ == "01" && p.BLOCK_SEQ == "00" && p.SEQ == "00").FirstOrDefault().ORD_NO;
                tempFp.ORD_ITEM = glFbSlabDes_T.Where(p => p.SLAB_NO == iSlab.SLAB_NO && p.SLAB_CUT_SEQ == "01" && p.BLOCK_SEQ == "00" && p.SEQ == "00").FirstOrDefault().ORD_ITEM;
                tempFp.STLGRD = iSlab.STLGRD;
                tempFp.ORD_FL = "2";
                tempFp.PLT = "C1";
                tempFp.SLAB_LEN = iSlab.REM_LEN;
                // The weight is length × thickness × width, each divided by 1000, times 7.85, then
                // rounded to 3 places. REM_LEN 2000, THK 250 and WID 2000 give 2 × 0.25 × 2 × 7.85
                // = 7.850.
                tempFp.SLAB_WGT = tempFp.SLAB_LEN / 1000 * iSlab.THK / 1000 * iSlab.WID / 1000 * ConverDataToDecimal(7.85);
                tempFp.SLAB_WGT = Math.Round(tempFp.SLAB_WGT, 3);
                tempFp.REM_LEN = iSlab.REM_LEN;
                tempFp.REM_WGT = iSlab.REM_WGT;
                glFbSlabDes_T.Add(tempFp);
            }
            // When AddLen is 50 and more than 300 length remains, the slab's whole design is
            // dropped.
            if (AddLen == 50 && iSlab.REM_LEN > 300)
            {
                glFbSlabDes_T = new List<FP_SLAB_DES>();
                glLtSlab.Remove(iSlab.SLAB_NO);
            }
            // Plate rows are the rows with neither field "00" and position "L" (the head and tail
            // crop pieces are not). A fixed-size order ("01") must be cut to exactly its order length.
            foreach (FP_SLAB_DES FPS in glFbSlabDes_T.Where(p => p.SEQ != "00" && p.BLOCK_SEQ != "00" && p.POSITION_TYPE == "L"))
            {
                // The order item must exist in gltOrder. Its SIZE_KND decides whether the exact
                // order length is required.
                BP_ORDER_ITEM BOI = gltOrder.Where(p => p.ORD_NO == FPS.ORD_NO && p.ORD_ITEM == FPS.ORD_ITEM).FirstOrDefault();
                if (BOI.SIZE_KND == "01" && FPS.LEN != BOI.ORD_LEN)
                {
                    // Assigning a new list does not stop this loop: it keeps walking the earlier
                    // list, so the reset and the Remove call may run more than once. Checks that
                    // start later read the new empty list and find nothing.
                    glFbSlabDes_T = new List<FP_SLAB_DES>();
                    glLtSlab.Remove(iSlab.SLAB_NO);
                }
            }
            // Rows with SEQ "00" and a real block number are mother rows. Any of them at 51000 or
            // longer drops the design.
            foreach (FP_SLAB_DES FPS in glFbSlabDes_T.Where(p => p.SEQ == "00" && p.BLOCK_SEQ != "00"))
            {
                if (FPS.LEN >= 51000)
                {
                    glFbSlabDes_T = new List<FP_SLAB_DES>();
                    glLtSlab.Remove(iSlab.SLAB_NO);
                    logger.Info("********母板不能大于51米");
                }
            }
            // Rows with both sequences "00" must stay below 89200 in length.
            foreach (FP_SLAB_DES FPS in glFbSlabDes_T.Where(p => p.SEQ == "00" && p.BLOCK_SEQ == "00"))
            {
                if (FPS.LEN >= 89200)
                {
                    glFbSlabDes_T = new List<FP_SLAB_DES>();
                    glLtSlab.Remove(iSlab.SLAB_NO);
                    logger.Info("********轧件不能大于89200");
                }
            }
            // Every pair of mother slabs is compared. Within one cut, a lower block number must
            // not be shorter than a higher one. Block "01" is the head crop, not a mother slab.
            foreach (FP_SLAB_DES FPS1 in glFbSlabDes_T.Where(p => p.SEQ == "00" && p.BLOCK_SEQ != "00" && p.BLOCK_SEQ != "01"))
            {
                foreach (FP_SLAB_DES FPS2 in glFbSlabDes_T.Where(p => p.SEQ == "00" && p.BLOCK_SEQ != "00"))
                {
                    // Block numbers are compared as decimals, so "10" ranks after "02". Example:
                    // in cut "01", block "02" at 20000 and block "03" at 25000 drop the design,
                    // because the lower-numbered block is shorter.
                    if (FPS1.SLAB_CUT_SEQ == FPS2.SLAB_CUT_SEQ && ConverDataToDecimal(FPS1.BLOCK_SEQ) < ConverDataToDecimal(FPS2.BLOCK_SEQ) && FPS1.LEN < FPS2.LEN)
                    {
                        glFbSlabDes_T = new List<FP_SLAB_DES>();
                        glLtSlab.Remove(iSlab.SLAB_NO);
                        logger.Info("********第一块母板长度要大于第二块母板长度");
                    }
                }
            }
        }
    }
}
