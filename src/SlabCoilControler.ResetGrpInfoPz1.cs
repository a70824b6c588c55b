/*
 * Fits a plate group's pieces to a slab by rebuilding its piece lists and lengths over a series of
 * passes. ResetGrpInfoPz1 reads two design limits. In each pass it caps the crop minimum, refills
 * CRU_PIEs_TMP through GetLenHeadTailCropTemp and ResetTmp, and recomputes lengths, weight and
 * slab length. It then runs sizeKndChange, addSPlate and ChkLenCCL before publishing CRU_PIEs_TMP
 * as CRU_PIEs_ACT. Each later pass runs only when the result of the passes before it meets that
 * pass's condition, and cropmin can only shrink from pass to pass. Any exception leaves the group
 * with both lists empty.
 */
using MES.Interface;
using System;
using System.Linq;
using System.Collections.Generic;

namespace SlabHandle
{
    public partial class SlabCoilControler
    {
        /// <summary>
        /// Mutates tpg in place and returns nothing; callers read the outcome from CRU_PIEs_ACT and
        /// the length, weight and date fields.
        /// </summary>
        public static void ResetGrpInfoPz1(TB_SLAB tSlab, bool flag, Enity.TB_PLATE_GRP tpg)
        {
            try
            {
                // Both lists start empty, so the early return below and a failed ResetTmp both
                // leave the group with no pieces.
                tpg.CRU_PIEs_TMP = new List<TB_PLATE_FIC>();
                tpg.CRU_PIEs_ACT = new List<TB_PLATE_FIC>();
                decimal Len_cal;
                decimal Len_pie;
                decimal Len_hea;
                decimal Len_tail;
                Len_cal = 0M;
                Len_pie = 0M;
                Len_hea = 0M;
                Len_tail = 0M;
                // FirstOrDefault returns null when no design row matches, and reading MAXI then
                // throws; the catch block turns that into empty piece lists.
                decimal cropmin = gltEpSlabDesign.Where(p => p.PLT == "C1" && p.APLY_ITEM == "SLABDESIGN003").FirstOrDefault().MAXI;
                decimal maxCrop = gltEpSlabDesign.Where(p => p.PLT == "C1" && p.APLY_ITEM == "SLABDESIGN008").FirstOrDefault().MAXI;
                if (tSlab.THK > 160 && tpg.THK < 12)
                {

                    return;

                }
                // Len_cal and Len_tail are filled through ref and reused by ResetTmp and by the
                // spare length handed to sizeKndChange.
                decimal Cropler = GetLenHeadTailCropTemp(tpg, tSlab, cropmin, ref Len_cal, ref Len_tail);

                ResetTmp(tSlab, tpg, Len_cal, flag, Cropler);
                if (tpg.CRU_PIEs_TMP.Count() > 0)
                {
                    // GetPieceLenDouble returns the group's total length and fills the piece
                    // length and head length through ref.
                    tpg.MAX_LEN = GetPieceLenDouble(tSlab, tpg, ref Len_pie, ref Len_hea);
                    tpg.HEAD_LEN = Len_hea;
                    tpg.CAL_LEN = Len_pie;
                    tpg.TAIL_LEN = Len_hea;
                    // Dimensions are divided by 1000 before multiplying by 7.85; for example 20
                    // thick, 2500 wide and 30000 long gives 0.02*2.5*30*7.85 = 11.775.
                    tpg.MAX_WGT = tpg.CAL_THK / 1000 * (tpg.CAL_WID / 1000) * (tpg.MAX_LEN / 1000) * Convert.ToDecimal(7.85);
                    // The next slab length scales MAX_LEN by CAL_THK/THK and divides by (1 -
                    // ScaleLoss/100); for example 30000*20/200 = 3000, and with ScaleLoss 1 that
                    // becomes 3000/0.99 ≈ 3030.3.
                    tpg.SLAB_WID = tSlab.WID;
                    //fill slab length
                    tpg.SLAB_LEN = tpg.MAX_LEN * tpg.CAL_THK / tSlab.THK / (1 - ScaleLoss / 100);

                    #region adjust 
                    //更新长度
                    sizeKndChange(tpg, Cropler + Len_tail - tpg.MAX_LEN - 200, tSlab);
                    // This runs only inside the Count() > 0 branch, so Min never sees an empty
                    // list.
                    tpg.CUST_DEL_TO_DATE = tpg.CRU_PIEs_TMP.Min(p => p.Order.CUST_DEL_TO_DATE);
                    if (tpg.MAX_LEN == 0)
                    {
                        // A zero total length drops every piece; because ACT is later set to this
                        // same list, ACT ends up empty too.
                        tpg.CRU_PIEs_TMP.Clear();
                    }
                    //补9300小板
                    addSPlate(tSlab, tpg);

                    //回最小材料长度
                    ChkLenCCL(tpg, tSlab);
                    #endregion
                    // This copies the reference, not the list, so both properties point to one
                    // object from here on.
                    tpg.CRU_PIEs_ACT = tpg.CRU_PIEs_TMP;
                    #region 切除小于9000
                    // This pass runs when the computed slab length exceeds the slab's remaining
                    // length by more than 30.
                    if (tpg.SLAB_LEN - (tSlab.REM_LEN) > 30)
                    {
                        // Fresh lists are assigned instead of calling Clear, because TMP and ACT
                        // share one list and clearing it would wipe the previous result through
                        // both.
                        tpg.CRU_PIEs_TMP = new List<TB_PLATE_FIC>();
                        tpg.CRU_PIEs_ACT = new List<TB_PLATE_FIC>();
                        // cropmin becomes the smaller of itself and (REM_LEN - 30) converted to
                        // product length; for example REM_LEN 10030, ScaleLoss 1, THK 200 and
                        // CAL_THK 20 give 10000*0.99*200/20 = 99000.
                        cropmin = cropmin < (tSlab.REM_LEN - 30) * (1 - ScaleLoss / 100) * tSlab.THK / tpg.CAL_THK ? cropmin : (tSlab.REM_LEN - 30) * (1 - ScaleLoss / 100) * tSlab.THK / tpg.CAL_THK;
                        decimal cropler = GetLenHeadTailCropTemp(tpg, tSlab, cropmin, ref Len_cal, ref Len_tail);
                        ResetTmp(tSlab, tpg, Len_cal, flag, cropler);
                        // If ResetTmp places nothing, both lists stay empty while MAX_LEN,
                        // SLAB_LEN and the other fields keep the previous pass's values.
                        if (tpg.CRU_PIEs_TMP.Count() > 0)
                        {
                            tpg.MAX_LEN = GetPieceLenDouble(tSlab, tpg, ref Len_pie, ref Len_hea);
                            tpg.HEAD_LEN = Len_hea;
                            tpg.CAL_LEN = Len_pie;
                            tpg.TAIL_LEN = Len_hea;
                            tpg.MAX_WGT = tpg.CAL_THK / 1000 * (tpg.CAL_WID / 1000) * (tpg.MAX_LEN / 1000) * Convert.ToDecimal(7.85);
                            tpg.SLAB_WID = tSlab.WID;
                            tpg.SLAB_LEN = tpg.MAX_LEN * tpg.CAL_THK / tSlab.THK / (1 - ScaleLoss / 100);
                            // The first pass subtracts a flat 200 from the spare length. Later
                            // passes take 200 off Len_tail only when the crop plus tail exceeds
                            // maxCrop.
                            if ((cropler + Len_tail) > maxCrop)
                            {
                                Len_tail = Len_tail - 200;

                            }
                            sizeKndChange(tpg, cropler + Len_tail - tpg.MAX_LEN, tSlab);
                            tpg.CUST_DEL_TO_DATE = tpg.CRU_PIEs_TMP.Min(p => p.Order.CUST_DEL_TO_DATE);
                            if (tpg.MAX_LEN == 0)
                            {
                                tpg.CRU_PIEs_TMP.Clear();
                            }
                            //补9300小板
                            addSPlate(tSlab, tpg);
                            //回最小材料长度
                            ChkLenCCL(tpg, tSlab);
                            tpg.CRU_PIEs_ACT = tpg.CRU_PIEs_TMP;
                        }
                    }
                    #endregion
                    //切除剩余大于3000，小于8000
                    if (tpg.RATE == 0M && tSlab.REM_LEN - tpg.SLAB_LEN > 300 && tpg.SLAB_LEN > 5900 && tSlab.REM_LEN > 12000 && tSlab.XY_FLG == "0")
                    {
                        // The condition is checked against SLAB_LEN as left by the earlier passes.
                        // It needs RATE zero, more than 300 left on the slab, a slab length above
                        // 5900, a remaining length above 12000 and XY_FLG "0".
                        tpg.CRU_PIEs_TMP = new List<TB_PLATE_FIC>();
                        tpg.CRU_PIEs_ACT = new List<TB_PLATE_FIC>();
                        // The cap here keeps 3900 of the remaining slab out of the product length.
                        cropmin = cropmin < (tSlab.REM_LEN - 3900) * (1 - ScaleLoss / 100) * tSlab.THK / tpg.CAL_THK ? cropmin : (tSlab.REM_LEN - 3900) * (1 - ScaleLoss / 100) * tSlab.THK / tpg.CAL_THK;
                        decimal cropler = GetLenHeadTailCropTemp(tpg, tSlab, cropmin, ref Len_cal, ref Len_tail);
                        ResetTmp(tSlab, tpg, Len_cal, flag, cropler);
                        if (tpg.CRU_PIEs_TMP.Count() > 0)
                        {
                            tpg.MAX_LEN = GetPieceLenDouble(tSlab, tpg, ref Len_pie, ref Len_hea);
                            tpg.HEAD_LEN = Len_hea;
                            tpg.CAL_LEN = Len_pie;
                            tpg.TAIL_LEN = Len_hea;
                            tpg.MAX_WGT = tpg.CAL_THK / 1000 * (tpg.CAL_WID / 1000) * (tpg.MAX_LEN / 1000) * Convert.ToDecimal(7.85);
                            tpg.SLAB_WID = tSlab.WID;
                            tpg.SLAB_LEN = tpg.MAX_LEN * tpg.CAL_THK / tSlab.THK / (1 - ScaleLoss / 100);
                            if ((cropler + Len_tail) > maxCrop)
                            {
                                Len_tail = Len_tail - 200;
                            }
                            sizeKndChange(tpg, cropler + Len_tail - tpg.MAX_LEN, tSlab);
                            tpg.CUST_DEL_TO_DATE = tpg.CRU_PIEs_TMP.Min(p => p.Order.CUST_DEL_TO_DATE);
                            if (tpg.MAX_LEN == 0)
                            {
                                tpg.CRU_PIEs_TMP.Clear();
                            }
                            addSPlate(tSlab, tpg);
                            //回最小材料长度
                            ChkLenCCL(tpg, tSlab);
                            tpg.CRU_PIEs_ACT = tpg.CRU_PIEs_TMP;
                        }
                    }
                    //切300
                    if (tpg.RATE == 0M && tSlab.REM_LEN - tpg.SLAB_LEN > 300 && tpg.SLAB_LEN > 5900 && tSlab.REM_LEN > 12000 && tSlab.XY_FLG == "0")
                    {
                        // The same condition is evaluated again on the SLAB_LEN that the previous
                        // pass produced, and this time 5900 of the remaining slab is held back.
                        tpg.CRU_PIEs_TMP = new List<TB_PLATE_FIC>();
                        tpg.CRU_PIEs_ACT = new List<TB_PLATE_FIC>();
                        cropmin = cropmin < (tSlab.REM_LEN - 5900) * (1 - ScaleLoss / 100) * tSlab.THK / tpg.CAL_THK ? cropmin : (tSlab.REM_LEN - 5900) * (1 - ScaleLoss / 100) * tSlab.THK / tpg.CAL_THK;
                        decimal cropler = GetLenHeadTailCropTemp(tpg, tSlab, cropmin, ref Len_cal, ref Len_tail);
                        ResetTmp(tSlab, tpg, Len_cal, flag, cropler);
                        if (tpg.CRU_PIEs_TMP.Count() > 0)
                        {
                            tpg.MAX_LEN = GetPieceLenDouble(tSlab, tpg, ref Len_pie, ref Len_hea);
                            tpg.HEAD_LEN = Len_hea;
                            tpg.CAL_LEN = Len_pie;
                            tpg.TAIL_LEN = Len_hea;
                            tpg.MAX_WGT = tpg.CAL_THK / 1000 * (tpg.CAL_WID / 1000) * (tpg.MAX_LEN / 1000) * Convert.ToDecimal(7.85);
                            tpg.SLAB_WID = tSlab.WID;
                            tpg.SLAB_LEN = tpg.MAX_LEN * tpg.CAL_THK / tSlab.THK / (1 - ScaleLoss / 100);
                            if ((cropler + Len_tail) > maxCrop)
                            {
                                Len_tail = Len_tail - 200;
                            }
                            sizeKndChange(tpg, cropler + Len_tail - tpg.MAX_LEN, tSlab);
                            tpg.CUST_DEL_TO_DATE = tpg.CRU_PIEs_TMP.Min(p => p.Order.CUST_DEL_TO_DATE);
                            if (tpg.MAX_LEN == 0)
                            {
                                tpg.CRU_PIEs_TMP.Clear();
                            }
                            addSPlate(tSlab, tpg);
                            //回最小材料长度
                            ChkLenCCL(tpg, tSlab);
                            tpg.CRU_PIEs_ACT = tpg.CRU_PIEs_TMP;
                        }
                    }
                    //切除最小值
                    decimal mabCropLen = 4300;

                    // With no pieces, the standard lookup is skipped and the default of 4300
                    // stands.
                    if (tpg.CRU_PIEs_TMP.Count > 0)
                    {
                        // The standard row is matched on the first piece's product code and order
                        // thickness, on slab thickness and width, and on a steel grade that is
                        // either exact or "*"; an exact grade comes first.
                        var SlabInfo=glEpSlabLenStd.Where(p => p.PLT == "C1" && p.PROD_CD == tpg.CRU_PIEs_TMP.FirstOrDefault().Order.PROD_CD 
                       && p.SLAB_THK_MAX == tSlab.THK && p.SLAB_WID_MIN <= tSlab.WID && p.SLAB_WID_MAX >= tSlab.WID 
                       && p.PROD_THK_MIN <= tpg.CRU_PIEs_TMP.FirstOrDefault().Order.ORD_THK 
                       && p.PROD_THK_MAX >= tpg.CRU_PIEs_TMP.FirstOrDefault().Order.ORD_THK 
                       && (p.STLGRD == "*" || p.STLGRD == tSlab.STLGRD)).OrderBy(p => p.STLGRD == "*").FirstOrDefault();
                        // With no matching row the default stays. A row value under 3900 is
                        // replaced by 4300, so this pass never targets less than 3900.
                        mabCropLen = SlabInfo != null ? SlabInfo.BAN_SLAB_LEN_MIN_1 : mabCropLen;
                        if(mabCropLen<3900)
                        {
                            mabCropLen = 4300;
                        }
                    }
                    // The last pass reruns the fit with cropmin capped by mabCropLen whenever the
                    // slab length still exceeds it.
                    if (tpg.RATE == 0M && (tpg.SLAB_LEN > mabCropLen && tSlab.XY_FLG == "0"))
                    {
                        tpg.CRU_PIEs_TMP = new List<TB_PLATE_FIC>();
                        tpg.CRU_PIEs_ACT = new List<TB_PLATE_FIC>();
                        // mabCropLen is converted to product length the same way as the
                        // remaining-length caps above.
                        cropmin = cropmin < mabCropLen * (1 - ScaleLoss / 100) * tSlab.THK / tpg.CAL_THK ? cropmin : mabCropLen * (1 - ScaleLoss / 100) * tSlab.THK / tpg.CAL_THK;
                        decimal cropler = GetLenHeadTailCropTemp(tpg, tSlab, cropmin, ref Len_cal, ref Len_tail);
                        ResetTmp(tSlab, tpg, Len_cal, flag, cropler);
                        if (tpg.CRU_PIEs_TMP.Count() > 0)
                        {
                            tpg.MAX_LEN = GetPieceLenDouble(tSlab, tpg, ref Len_pie, ref Len_hea);
                            tpg.HEAD_LEN = Len_hea;
                            tpg.CAL_LEN = Len_pie;
                            tpg.TAIL_LEN = Len_hea;
                            tpg.MAX_WGT = tpg.CAL_THK / 1000 * (tpg.CAL_WID / 1000) * (tpg.MAX_LEN / 1000) * Convert.ToDecimal(7.85);
                            tpg.SLAB_WID = tSlab.WID;
                            tpg.SLAB_LEN = tpg.MAX_LEN * tpg.CAL_THK / tSlab.THK / (1 - ScaleLoss / 100);
                            if ((cropler + Len_tail) > maxCrop)
                            {
                                Len_tail = Len_tail - 200;
                            }
                            sizeKndChange(tpg, cropler + Len_tail - tpg.MAX_LEN, tSlab);
                            tpg.CUST_DEL_TO_DATE = tpg.CRU_PIEs_TMP.Min(p => p.Order.CUST_DEL_TO_DATE);
                            if (tpg.MAX_LEN == 0)
                            {
                                tpg.CRU_PIEs_TMP.Clear();
                            }
                            addSPlate(tSlab, tpg);
                            //回最小材料长度
                            ChkLenCCL(tpg, tSlab);
                            tpg.CRU_PIEs_ACT = tpg.CRU_PIEs_TMP;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any failure in the passes or the helpers leaves the group with no pieces, even
                // if an earlier pass had succeeded.
                tpg.CRU_PIEs_TMP = new List<TB_PLATE_FIC>();
                tpg.CRU_PIEs_ACT = new List<TB_PLATE_FIC>();
            }

        }


        #region 共通方法
        /// <summary>
        /// 切板用最小长度调整
        /// </summary>
        public static void sizeKndChange(SlabHandle.Enity.TB_PLATE_GRP tpg, decimal Len, TB_SLAB tSlab)     //尺寸分类
        {
            decimal Len_cal;
            decimal Len_hea;

            // PoCount counts only pieces whose order has SIZE_KND "02"; these are the only pieces
            // lengthened below.
            int PoCount = tpg.CRU_PIEs_TMP.Where(p => p.Order.SIZE_KND == "02").Count();
            Len_cal = 0;
            Len_hea = 0;
            // Work is done only when there is spare length and either the slab length is under
            // 3900 or the slab's leftover is between 50 and 3900, both exclusive.
            if (PoCount > 0 && Len > 0 && ((tSlab.REM_LEN - tpg.SLAB_LEN < 3900 && tSlab.REM_LEN - tpg.SLAB_LEN > 50) || tpg.SLAB_LEN < 3900))
            {
                //余量到极限减一圈
                decimal mLit = 0;
                // At most two rounds are made (mLit 0 and 1). The second round runs only if spare
                // length is left after the first.
                while (Len > 0 && mLit < 2)
                {
                    // This is the even share per eligible piece; for example Len 1000 over two
                    // pieces gives 500 each.
                    decimal min = Math.Floor(Len / PoCount);

                    foreach (TB_PLATE_FIC tpf in tpg.CRU_PIEs_TMP)
                    {
                        if (tpf.Order.SIZE_KND == "02")
                        {
                            // CNT is the number of pieces for the same order number and item, used
                            // to split that order's SUB_LACK allowance.
                            decimal CNT = tpg.CRU_PIEs_TMP.Where(p => p.ORD_NO == tpf.ORD_NO && p.ORD_ITEM == tpf.ORD_ITEM).Count();
                            decimal ORD_LEN = 0;
                            if (mLit == 1)
                            {
                                // In the second round, the allowance is first reduced by how far
                                // all sibling pieces already stand above ORD_LEN_MIN + 100.
                                ORD_LEN = ORD_LEN - tpg.CRU_PIEs_TMP.Where(p => p.ORD_NO == tpf.ORD_NO && p.ORD_ITEM == tpf.ORD_ITEM).Sum(p => p.ORD_LEN - (p.Order.ORD_LEN_MIN + 100));
                            }
                            // SUB_LACK is indexed by "ORD_NO-ORD_ITEM"; for example an allowance
                            // of 900 over one piece gives 900.
                            ORD_LEN = ORD_LEN + SUB_LACK[tpf.ORD_NO + "-" + tpf.ORD_ITEM] / Convert.ToDecimal(CNT);

                            // This break leaves only the foreach, so later pieces are skipped for
                            // this round; the while loop still moves on to the next round.
                            if (ORD_LEN <= 5)
                            {
                                break;
                            }
                            // The growth limit is ORD_LEN_MAX - 100 minus the current length, and
                            // it is further capped by the allowance. For example, max 12000 and
                            // current 11500 give 400.
                            decimal MaxLen = tpf.Order.ORD_LEN_MAX - 100 - tpf.ORD_LEN;
                            if (ORD_LEN < MaxLen)
                            {
                                MaxLen = ORD_LEN;
                            }
                            // When the even share exceeds the limit, only the limit is added and
                            // only that much is taken from Len. With a share of 500 and a limit of
                            // 400, Len drops from 1000 to 600 and the leftover goes to later
                            // pieces or the next round.
                            if (min > MaxLen)
                            {
                                tpf.ORD_LEN = tpf.ORD_LEN + MaxLen;
                                Len = Len - MaxLen;
                            }
                            else
                            {
                                tpf.ORD_LEN = tpf.ORD_LEN + Math.Floor(min);
                                Len = Len - min;
                            }
                        }
                    }
                    mLit++;
                }
                // After lengths change, total length, head and piece lengths, weight and slab
                // length are recomputed with the same formulas as in ResetGrpInfoPz1.
                tpg.MAX_LEN = GetPieceLenDouble(tSlab, tpg, ref Len_cal, ref Len_hea);
                tpg.HEAD_LEN = Len_hea;
                tpg.CAL_LEN = Len_cal;
                tpg.TAIL_LEN = Len_hea;
                tpg.MAX_WGT = tpg.CAL_THK / 1000 * (tpg.CAL_WID / 1000) * (tpg.MAX_LEN / 1000) * Convert.ToDecimal(7.85);
                tpg.SLAB_WID = tSlab.WID;
                tpg.SLAB_LEN = tpg.MAX_LEN * tpg.CAL_THK / tSlab.THK / (1 - ScaleLoss / 100);

            }
        }
        /// <summary>
        /// 切板用最小长度调整  单块大板（单块大板切板兼容重量级差分组）
        /// </summary>
        public static void sizeKndChange(SlabHandle.Enity.TB_PLATE_GRP_THKGRP tpg, decimal Len, TB_SLAB tSlab)     //尺寸分类
        {
            // Same distribution as the TB_PLATE_GRP overload, but over TPF_TMP.
            int PoCount = tpg.TPF_TMP.Where(p => p.Order.SIZE_KND == "02").Count();
            if (PoCount > 0 && Len > 0 && ((tSlab.REM_LEN - tpg.SLAB_LEN < 3900 && tSlab.REM_LEN - tpg.SLAB_LEN > 50) || tpg.SLAB_LEN < 3900))
            {
                //余量到极限减一圈
                decimal mLit = 0;
                while (Len > 0 && mLit < 2)
                {
                    decimal min = Math.Floor(Len / PoCount);

                    foreach (TB_PLATE_FIC tpf in tpg.TPF_TMP)
                    {
                        if (tpf.Order.SIZE_KND == "02")
                        {
                            decimal CNT = tpg.TPF_TMP.Where(p => p.ORD_NO == tpf.ORD_NO && p.ORD_ITEM == tpf.ORD_ITEM).Count();
                            decimal ORD_LEN = 0;
                            if (mLit == 1)
                            {
                                ORD_LEN = ORD_LEN - tpg.TPF_TMP.Where(p => p.ORD_NO == tpf.ORD_NO && p.ORD_ITEM == tpf.ORD_ITEM).Sum(p => p.ORD_LEN - (p.Order.ORD_LEN_MIN + 100));
                            }
                            ORD_LEN = ORD_LEN + SUB_LACK[tpf.ORD_NO + "-" + tpf.ORD_ITEM] / Convert.ToDecimal(CNT);

                            if (ORD_LEN <= 5)
                            {
                                break;
                            }
                            decimal MaxLen = tpf.Order.ORD_LEN_MAX - 100 - tpf.ORD_LEN;
                            if (ORD_LEN < MaxLen)
                            {
                                MaxLen = ORD_LEN;
                            }
                            if (min > MaxLen)
                            {
                                tpf.ORD_LEN = tpf.ORD_LEN + MaxLen;
                                Len = Len - MaxLen;
                            }
                            else
                            {
                                tpf.ORD_LEN = tpf.ORD_LEN + Math.Floor(min);
                                Len = Len - min;
                            }
                        }
                    }
                    mLit++;
                }
                // After the rounds, the group and slab are passed to getCalInfo instead of
                // recomputing the fields inline.
                getCalInfo(tpg, tSlab);


            }
        }

        #endregion
    }
}
