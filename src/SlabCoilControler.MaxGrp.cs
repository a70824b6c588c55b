/*
 * Matches plate pieces to a slab, one plate group at a time. ResetGrpInfoPz runs GrpCutOverFlPz1
 * on every group in parallel, asks getTpgPz for the best group, and starts a second parallel pass
 * if none was chosen. GetMaxGrp fills one group's usable length in three steps. It works out that
 * length, pre-fills it greedily through GETCruPileTmp when the group has more than 35 pieces, then
 * hands up to 36 further candidates to OR_T.Main as a packing problem. From the chosen pieces it
 * sets the group's length, thickness, weight and slab length. All of these read the static lists
 * glLtPlate, gltQltyMatr and gltTbPlatePzGrp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using log4net;
using Google.OrTools;
using SlabHandle.Enity;
using Google.OrTools.LinearSolver;
using System.Collections.Concurrent;
using System.Data;

namespace SlabHandle
{
    public partial class SlabCoilControler
    {
        /// <summary>
        /// 同钢种平扎分组匹配
        /// </summary>
        /// <param name="tSlab"></param>
        public static void ResetGrpInfoPz(TB_SLAB tSlab)
        {
            DateTime dtStart = DateTime.Now;
            // The array is sized to the group count, and idx is pre-incremented from -1, so each
            // group fills exactly one slot starting at 0.
            Task[] TaskArr = new Task[gltTbPlatePzGrp.Count];
            var idx = -1;
            foreach (var tpg in gltTbPlatePzGrp)
            {
                {
                    // The foreach variable is fresh on every iteration, so each lambda keeps its
                    // own group. Each call also gets a new controller instance.
                    TaskArr[++idx] = Task.Factory.StartNew(() => { new SlabCoilControler().GrpCutOverFlPz1(tSlab, tpg); });
                }
            }
            // Blocks until every task ends. getTpgPz must not run before all groups have been
            // processed.
            Task.WaitAll(TaskArr);
            TB_PLATE_GRP tpgMax = null;
            // The second pass reruns every group with the extra pieces (OVER_FLG "1") let in. It
            // runs only when the first pass picked no group.
            getTpgPz(ref tpgMax, gltTbPlatePzGrp, tSlab);
            if (tpgMax == null)
            {
                Task[] TaskArr2 = new Task[gltTbPlatePzGrp.Count];
                idx = -1;
                foreach (var tpg in gltTbPlatePzGrp)
                {
                    {
                        TaskArr2[++idx] = Task.Factory.StartNew(() => { ResetGrpInfoPz1(tSlab, false, tpg); });
                    }
                }
                Task.WaitAll(TaskArr2);
            }
            DateTime dtNow = DateTime.Now;
            logger.InfoFormat("同钢种平扎分组匹配结束 用时：{0}", ((TimeSpan)(dtNow - dtStart)).TotalSeconds.ToString());
        }
        /// <summary>
        /// 组内
        /// </summary>
        /// <param name="tSlab"></param>
        /// <param name="tpg"></param>
        /// <param name="intMax"></param>
        /// <param name="REM_LEN"></param>
        /// <param name="tpgt"></param>
        public static void GetMaxGrp(TB_SLAB tSlab, ref TB_PLATE_GRP tpg, decimal intMax, decimal REM_LEN, TB_PLATE_GRP_THKGRP tpgt)
        {
            string[] strResults = new string[3];
            decimal intHead = 0;
            decimal intTail = 0;
            decimal intCalLen = 0;
            if (tpgt.TPF_TMP.Count > 0)
            {
                // Raises CAL_THK to the largest SetThkMin over the pieces already in TPF_TMP. It
                // never lowers it.
                tpg.CAL_THK = tpgt.TPF_TMP.Max(p => SetThkMin(p.Order)) > tpg.CAL_THK ? tpgt.TPF_TMP.Max(p => SetThkMin(p.Order)) : tpg.CAL_THK;
            }
            //最大长度  头尾切损容许值
            decimal LenDif = GetLenHeadTailCropTemp(tpg, tSlab, intMax, REM_LEN * (1 - ScaleLoss / 100), ref intHead);
            //计算向下取最大值

            if (LenDif < 0)
            { return; }
            // stringBuilder holds the candidate PL_CD values for the solver. stringBuilder2 holds
            // their encoded lengths in the same order.
            StringBuilder stringBuilder = new StringBuilder();
            StringBuilder stringBuilder2 = new StringBuilder();
            List<decimal> lstLen = new List<decimal>();
            //保存临时结果
            tpg.CRU_PIEs_TMP = new List<TB_PLATE_FIC>();
            tpg.CRU_PIEs_ACT = new List<TB_PLATE_FIC>();
            // With more than 35 pieces, the greedy pre-fill claims length first. Because LenDif is
            // passed by ref, it shrinks, and the solver then packs only what is left.
            if (tpg.CRU_PIEs.Count > 35)
            {
                GETCruPileTmp(tpgt, tpg, ref LenDif, intHead);
            }
            // row is incremented before use, so the first candidate gets 2.
            decimal row = 1;
            foreach (var tpf in tpg.CRU_PIEs.OrderBy(p => Convert.ToDecimal(p.Order.CUST_DEL_TO_DATE)).ThenByDescending(p => p.ORD_LEN).Where(e => !glLtPlate.Contains(e.PL_CD)))
            {
                #region filter

                // The check runs before adding, so at most 36 candidates reach the solver.
                if (lstLen.Count > 35)
                {
                    break;
                }
                if (tpgt.OVER_FLG == "0" && tpf.OVER_FLG == "1")
                { continue; }
                //在临时结果中排除
                if (tpg.CRU_PIEs_TMP.Where(p => p.PL_CD == tpf.PL_CD).Count() > 0)
                { continue; }
                //在组中排除
                if (tpgt.TPF_TMP.Where(p => p.PL_CD == tpf.PL_CD).Count() > 0)
                { continue; }
                // Skips a length once it already appears more often than LenDif can hold. For
                // example, with LenDif 25000 and ORD_LEN 10000 the limit is 2.5, so a third 10000
                // piece is still accepted and a fourth is not.
                if ((decimal)lstLen.Where(p => p == tpf.ORD_LEN).Count() > LenDif / tpf.ORD_LEN)
                { continue; }

                #endregion
                stringBuilder.Append(tpf.PL_CD + ",");
                row++;
                if (gltQltyMatr.Where(p => p.ORD_NO == tpf.ORD_NO && p.ORD_ITEM == tpf.ORD_ITEM).FirstOrDefault().SMP_LOT_UNIT == "C")
                {
                    // Encodes each length as (length + head crop [+ sample length for unit "C"]) ×
                    // 100000 + row. The low digits keep the values distinct. For example, 8000 +
                    // 50 at row 2 gives 805000002.
                    stringBuilder2.Append(((tpf.ORD_LEN + intHead + gltQltyMatr.Where(p => p.ORD_NO == tpf.ORD_NO && p.ORD_ITEM == tpf.ORD_ITEM).FirstOrDefault().SMP_LEN) * 100000 + row).ToString() + ",");

                }
                else
                {
                    stringBuilder2.Append(((tpf.ORD_LEN + intHead) * 100000 + row).ToString() + ",");
                }
                lstLen.Add(tpf.ORD_LEN);
            }
            if (stringBuilder.Length > 0 || tpg.CRU_PIEs_TMP.Count() > 0)//某一组
            {
                if (stringBuilder.Length > 0)
                {
                strResults[0] = "{" + stringBuilder.ToString().Substring(0, stringBuilder.Length - 1) + "}";
                strResults[1] = "{" + stringBuilder2.ToString().Substring(0, stringBuilder2.Length - 1) + "}";
                // Capacity is scaled by the same 100000, so it matches the encoded lengths.
                strResults[2] = "{" + (LenDif * 100000).ToString() + "}";
                //优化算法
                IDictionary<string, IList<string>> dicAga = OR_T.Main(strResults);

                // The first value list from the solver holds chosen PL_CD strings, and each is
                // looked up again in CRU_PIEs.
                foreach (string strRowNum in dicAga.Values.First())
                {
                    tpg.CRU_PIEs_TMP.Add(tpg.CRU_PIEs.Where(e => e.PL_CD == strRowNum).FirstOrDefault());
                }
                }
                if (tpg.CRU_PIEs_TMP.Count() > 0)
                {
                    // ACT and TMP now refer to the same list, so the Clear below empties both.
                    tpg.CRU_PIEs_ACT = tpg.CRU_PIEs_TMP;
                    tpg.MAX_LEN = GetPieceLen(tSlab, tpg, ref intCalLen, ref intTail);
                    tpg.CAL_THK = tpg.CRU_PIEs_ACT.Max(p => p.ROLL_THK);
                    if (tpgt.TPF_TMP.Count > 0)
                    {
                        tpg.CAL_THK = tpgt.TPF_TMP.Max(p => SetThkMin(p.Order)) > tpg.CAL_THK ? tpgt.TPF_TMP.Max(p => SetThkMin(p.Order)) : tpg.CAL_THK;
                    }
                    tpg.HEAD_LEN = intTail;
                    tpg.CAL_LEN = intCalLen;
                    tpg.TAIL_LEN = intTail;
                    // Multiplies thickness, width and length, each divided by 1000, by 7.85.
                    tpg.MAX_WGT = tpg.CAL_THK / 1000 * (tpg.CAL_WID / 1000) * (tpg.MAX_LEN / 1000) * Convert.ToDecimal(7.85);
                    tpg.SLAB_WID = tSlab.WID;
                    // Keeps volume constant and adds scale loss. For example, CAL_THK 20, MAX_LEN
                    // 30000, slab THK 200 and ScaleLoss 1 give 20×30000/200/0.99 ≈ 3030.3.
                    tpg.SLAB_LEN = tpg.CAL_THK * tpg.MAX_LEN / tSlab.THK / (1 - ScaleLoss / 100);
                    tpg.CUST_DEL_TO_DATE = tpg.CRU_PIEs_ACT.Min(p => p.Order.CUST_DEL_TO_DATE);
                    // A zero length from GetPieceLen means no usable cut, so the selection is
                    // dropped.
                    if (tpg.MAX_LEN == 0)
                    {
                        tpg.CRU_PIEs_ACT.Clear();
                    }
                }
            }
        }
        /// <summary>
        /// 按d顺序截长度
        /// </summary>
        /// <param name="tpgt"></param>
        /// <param name="tpg"></param>
        /// <param name="Len"></param>
        /// <param name="cutLoss"></param>
        public static void GETCruPileTmp(TB_PLATE_GRP_THKGRP tpgt, TB_PLATE_GRP tpg, ref decimal Len, decimal cutLoss)
        {
            // Walks pieces in the same order GetMaxGrp uses: delivery date converted to a decimal
            // ascending, then longest first.
            tpg.CRU_PIEs_TMP = new List<TB_PLATE_FIC>();
            foreach (var tpf in tpg.CRU_PIEs.OrderBy(p => Convert.ToDecimal(p.Order.CUST_DEL_TO_DATE)).ThenByDescending(p => p.ORD_LEN).Where(e => !glLtPlate.Contains(e.PL_CD)))
            {
                if (tpgt.OVER_FLG == "0" && tpf.OVER_FLG == "1")
                { continue; }

                if (tpgt.TPF_TMP.Where(p => p.PL_CD == tpf.PL_CD).Count() > 0)
                { continue; }
                // For sample unit "C", the piece also consumes its SMP_LEN, both in the fit test
                // and in the deduction.
                if (gltQltyMatr.Where(p => p.ORD_NO == tpf.ORD_NO && p.ORD_ITEM == tpf.ORD_ITEM).FirstOrDefault().SMP_LOT_UNIT == "C")
                {
                    if (Len > tpf.ORD_LEN + cutLoss + gltQltyMatr.Where(p => p.ORD_NO == tpf.ORD_NO && p.ORD_ITEM == tpf.ORD_ITEM).FirstOrDefault().SMP_LEN)
                    {
                        tpg.CRU_PIEs_TMP.Add(tpf);
                        Len = Len - tpf.ORD_LEN - cutLoss - gltQltyMatr.Where(p => p.ORD_NO == tpf.ORD_NO && p.ORD_ITEM == tpf.ORD_ITEM).FirstOrDefault().SMP_LEN;
                    }
                }
                else
                {
                    // The fit test is strict. With Len 100000, cutLoss 50 and a 30000 piece,
                    // 100000 > 30050, so Len becomes 69950.
                    if (Len > tpf.ORD_LEN + cutLoss)
                    {
                        tpg.CRU_PIEs_TMP.Add(tpf);
                        Len = Len - tpf.ORD_LEN - cutLoss;
                    }
                }
                // The check runs after every candidate, skipped ones included. Continuing the
                // example, a second 30000 piece leaves 39900, and the loop stops.
                if (Len < 40000)
                {
                    break;
                }
            }

        }
    }
}
