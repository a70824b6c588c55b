/*
 * Works out how long a slab must be cut for a plate group, and splits the group's ordered pieces
 * into two slab segments. GetPieceLenDouble calls GetBlankLenDouble first, which rebuilds
 * tpg.M_INFO_1 and tpg.M_INFO_2, fills them with pieces and sets the width, thickness, sample and
 * cut-loss fields on tpg. GetPieceLenDouble then adds the tail cut to one segment and, for split
 * slabs of one size, may drop the second segment's sample. It then fixes each segment's width,
 * thickness and weight and returns the total cut length. Every length allowance comes from the
 * plant-C1 rows of the shared lookup lists whose thickness range holds tpg.THK, and falls back to
 * 0 when no row matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using log4net;
using Google.OrTools.Algorithms;
using SlabHandle.Enity;

namespace SlabHandle
{
    public partial class SlabCoilControler //铸坯与成品的套裁计算
    {
        /// <summary>
        /// 计算计划的长度
        /// </summary>
        public static decimal GetPieceLenDouble(TB_SLAB tSlab, SlabHandle.Enity.TB_PLATE_GRP tpg, ref decimal decblank, ref decimal decHeadTail)
        {
            decimal Resul = new decimal();//切割总长
            decimal decBlankLen = new decimal();//下料长度
            decimal decBottomCutLen = new decimal();//尾部切除长度 
            decimal decHeadCutLen = new decimal();//头部切除长度

            // This must run before the branch below, because GetBlankLenDouble replaces M_INFO_1
            // and M_INFO_2 and fills their piece lists, which the branch then reads.
            decBlankLen = GetBlankLenDouble(tSlab, tpg);
            decblank = decBlankLen;//下料长

            tpg.CAL_LEN = decBlankLen;

            // Tail cut (PLATELEN_M001) and head cut (PLATELEN_M002) take MAXI from the first row
            // whose range satisfies MIN <= THK < MAX, so a THK equal to a row's maximum falls into
            // the next row.
            decBottomCutLen = gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M001" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).Count() > 0 ? gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M001" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).FirstOrDefault().MAXI : 0;
            decHeadCutLen = gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M002" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).Count() > 0 ? gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M002" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).FirstOrDefault().MAXI : 0;
            // Only the tail cut is passed back through decHeadTail; the head cut is counted only
            // in the returned total.
            decHeadTail = decBottomCutLen;
            // The tail cut goes to segment 1 when it has pieces (split slab or all-segment-1), and
            // otherwise to segment 2.
            if (tpg.M_INFO_1.M_CRU_PIEs_ACT.Count > 0 && tpg.M_INFO_2.M_CRU_PIEs_ACT.Count > 0)//分坯
            {
                tpg.M_INFO_1.M_LEN += decBottomCutLen;
                // Same size means every piece matches the first piece on width, length, thickness
                // and steel grade.
                if (tpg.CRU_PIEs_TMP.All(p => p.ORD_WID == tpg.CRU_PIEs_TMP.FirstOrDefault().ORD_WID && p.ORD_LEN == tpg.CRU_PIEs_TMP.FirstOrDefault().ORD_LEN && p.ORD_THK == tpg.CRU_PIEs_TMP.FirstOrDefault().ORD_THK && p.STLGRD == tpg.CRU_PIEs_TMP.FirstOrDefault().STLGRD))//同规格
                {
                    // The quality row is looked up by the first piece's order number and item.
                    // When its sample lot unit is not "C", segment 2's sample is removed from
                    // segment 2's length, from the blank length, from the group sample total and
                    // from the segment itself, so the returned total shrinks by that amount.
                    if (gltQltyMatr.Where(p => p.ORD_NO == tpg.CRU_PIEs_TMP.FirstOrDefault().ORD_NO && p.ORD_ITEM == tpg.CRU_PIEs_TMP.FirstOrDefault().ORD_ITEM).FirstOrDefault().SMP_LOT_UNIT != "C")//0.2样加到第一段 如果同规格不取样则重新计算板头板尾
                    {
                        tpg.M_INFO_2.M_LEN -= tpg.M_INFO_2.M_SAMP_LEN;//总长-0.2样
                        decBlankLen -= tpg.M_INFO_2.M_SAMP_LEN;//下料长
                        tpg.SAMP_LEN -= tpg.M_INFO_2.M_SAMP_LEN;//分段取样取样长
                        tpg.M_INFO_2.M_SAMP_LEN = 0;//取消0.2取样长
                    }
                }
            }
            else if (tpg.M_INFO_1.M_CRU_PIEs_ACT.Count > 0 && tpg.M_INFO_2.M_CRU_PIEs_ACT.Count == 0)//全跳绕
            {
                tpg.M_INFO_1.M_LEN += decBottomCutLen;
            }
            else//全横切
            {
                tpg.M_INFO_2.M_LEN += decBottomCutLen;
            }
            // If any piece at the group's largest ordered width is longer than 13000 and the
            // slab's XY_FLG is "0", the calculated width gets 10 more.
            if (tpg.CRU_PIEs_TMP.Where(p => p.ORD_WID == tpg.CRU_PIEs_TMP.OrderByDescending(q => q.ORD_WID).FirstOrDefault().ORD_WID && p.ORD_LEN > 13000).Count() > 0 && tSlab.XY_FLG == "0")
            {
                tpg.CAL_WID += 10;
            }
            tpg.M_INFO_1.M_WID = tpg.CAL_WID;
            tpg.M_INFO_1.M_THK = tpg.CAL_THK;
            tpg.M_INFO_2.M_WID = tpg.CAL_WID;
            tpg.M_INFO_2.M_THK = tpg.CAL_THK;
            // Dimensions are in millimetres, and dividing each by 1000 gives cubic metres; times
            // 7.85 this gives tonnes of steel. For example, 200 x 2000 x 10000 gives 0.2*2*10*7.85
            // = 31.4.
            tpg.M_INFO_1.M_WGT = tpg.M_INFO_1.M_THK / 1000M * (tpg.M_INFO_1.M_WID / 1000M) * (tpg.M_INFO_1.M_LEN / 1000M) * Convert.ToDecimal(7.85);//计算重量
            tpg.M_INFO_2.M_WGT = tpg.M_INFO_2.M_THK / 1000M * (tpg.M_INFO_2.M_WID / 1000M) * (tpg.M_INFO_2.M_LEN / 1000M) * Convert.ToDecimal(7.85);//计算重量
            tpg.M_INFO_1.M_SLAB_WGT = tpg.M_INFO_1.M_WGT;//铸坯重量
            tpg.M_INFO_2.M_SLAB_WGT = tpg.M_INFO_2.M_WGT;//铸坯重量
            // The total is tail cut + blank length + head cut, where the blank length may already
            // have lost segment 2's sample above.
            Resul = decBottomCutLen + decBlankLen + decHeadCutLen;

            return Resul;
        }

        /// <summary>
        /// 计算计划每版的下料长
        /// </summary>
        public static decimal GetBlankLenDouble(TB_SLAB tSlab, SlabHandle.Enity.TB_PLATE_GRP tpg)
        {
            decimal Resul = new decimal();//下料长度
            decimal decCutLoss = new decimal();//头/尾切损 
            decimal decSampLen = new decimal();//取样长度
            decimal decSamp2Len = new decimal();//0.2%C取样长度
            decimal decMAXLen = new decimal();//最大范围
            decimal decBottomCutLen = new decimal();//尾部切除长度 
            decimal decHeadCutLen = new decimal();//头部切除长度
            decimal decSampLen_1 = new decimal();//取样长度 头尾小于等于9000
            decimal decSampLen_2 = new decimal();//取样长度 头尾大于3000
            decimal decSampLen_3 = new decimal();//取样长度 头尾大于9000

            // Per-piece cut loss (M011) and the three head/tail sample lengths (M007, M008, M010)
            // are taken for the group thickness, or 0 when no row matches.
            decCutLoss = gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M011" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).Count() > 0 ? gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M011" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).FirstOrDefault().MAXI : 0;
            decSampLen_1 = gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M007" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).Count() > 0 ? gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M007" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).FirstOrDefault().MAXI : 0;
            decSampLen_2 = gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M008" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).Count() > 0 ? gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M008" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).FirstOrDefault().MAXI : 0;
            decSampLen_3 = gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M010" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).Count() > 0 ? gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M010" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).FirstOrDefault().MAXI : 0;
            // The segment length limit is the SLABDESIGN008 maximum less 3000. For example, a
            // maximum of 12000 allows a segment of up to 9000.
            decMAXLen = gltEpSlabDesign.Where(p => p.PLT == "C1" && p.APLY_ITEM == "SLABDESIGN008").FirstOrDefault().MAXI - 3000;
            // CAL_WID is reset so that the loop leaves it at the largest ordered width plus its
            // width margin.
            tpg.CAL_WID = 0;
            decimal decWidLoss = 0;
            foreach (TB_PLATE_FIC tpf in tpg.CRU_PIEs_TMP)
            {
                tpf.ROLL_THK = SetThkMin(tpf.Order);
                //计算减宽
                decWidLoss = gltEpPlateWidStd.Where(p => p.PLT == "C1" && p.PROD_CD == tpf.Order.PROD_CD && p.TRIM_FL == tpf.Order.TRIM_FL
                    && p.THK_MIN <= tpg.THK && p.THK_MAX > tpg.THK && p.WID_MIN <= tpg.WID && p.WID_MAX > tpg.WID && (p.STLGRD == "*" || p.STLGRD == tpf.STLGRD)).Count() > 0 ? gltEpPlateWidStd.Where(p => p.PLT == "C1" && p.PROD_CD == tpf.Order.PROD_CD && p.TRIM_FL == tpf.Order.TRIM_FL
                    && p.THK_MIN <= tpg.THK && p.THK_MAX > tpg.THK && p.WID_MIN <= tpg.WID && p.WID_MAX > tpg.WID && (p.STLGRD == "*" || p.STLGRD == tpf.STLGRD)).OrderByDescending(p => p.STLGRD).FirstOrDefault().WID_MARGIN : 63;
                // The margin is WID_MARGIN from the first matching width-standard row, sorted by
                // STLGRD descending, and 63 when none matches. For example, widths 2000 and 2100
                // with margins 63 and 40 give 2140.
                tpg.CAL_WID = tpf.ORD_WID + decWidLoss > tpg.CAL_WID ? tpf.ORD_WID + decWidLoss : tpg.CAL_WID;
            }
            if (tSlab.XY_FLG == "1")
            {
                // When XY_FLG is "1" and the slab is less than 1000 wider than the calculated
                // width, the slab's ORG_WID is used instead.
                if (tSlab.WID - tpg.CAL_WID < 1000)
                {
                    tpg.CAL_WID = tSlab.ORG_WID;
                }
            }
            tpg.CAL_THK = tpg.CRU_PIEs_TMP.Max(p => p.ROLL_THK);
            // Both segments are built afresh on each call, so earlier assignments to this group
            // are dropped.
            tpg.M_INFO_1 = new SlabHandle.Enity.TB_M_INFO();
            tpg.M_INFO_1.M_CRU_PIEs_ACT = new List<TB_PLATE_FIC>();
            tpg.M_INFO_2 = new SlabHandle.Enity.TB_M_INFO();
            tpg.M_INFO_2.M_CRU_PIEs_ACT = new List<TB_PLATE_FIC>();
            // Pieces are added widest first, then longest, and segment 1's length is recomputed
            // each time. The first piece that pushes it past the limit is taken out again and
            // filling stops, so no later pieces are tried.
            foreach (TB_PLATE_FIC tpf in tpg.CRU_PIEs_TMP.OrderByDescending(p => p.ORD_WID).ThenByDescending(p => p.ORD_LEN))
            {
                tpg.M_INFO_1.M_CRU_PIEs_ACT.Add(tpf);
                tpg.M_INFO_1.M_LEN = GetBlankLen(tSlab,tpg, tpg.M_INFO_1.M_CRU_PIEs_ACT,ref decSampLen);
                if (tpg.M_INFO_1.M_LEN > decMAXLen)
                {
                    tpg.M_INFO_1.M_CRU_PIEs_ACT.Remove(tpf);
                    tpg.M_INFO_1.M_LEN = GetBlankLen(tSlab, tpg, tpg.M_INFO_1.M_CRU_PIEs_ACT, ref decSampLen);
                    break;
                }
            }
            foreach (TB_PLATE_FIC tpf in tpg.CRU_PIEs_TMP.OrderByDescending(p => p.ORD_WID).ThenByDescending(p => p.ORD_LEN))
            {
                // Pieces are matched by PL_CD, so anything not kept in segment 1 goes to segment 2
                // in the same order.
                if (tpg.M_INFO_1.M_CRU_PIEs_ACT.Where(p => p.PL_CD == tpf.PL_CD).Count() > 0) { continue; }
                tpg.M_INFO_2.M_CRU_PIEs_ACT.Add(tpf);
            }
            // When segment 1 holds more than one piece more than a non-empty segment 2, the loop
            // moves floor(diff/2) of its narrowest pieces across. For example, 7 against 2 gives a
            // difference of 5, so 2 pieces move, leaving 5 and 4.
            decimal decCount_dvalue = tpg.M_INFO_1.M_CRU_PIEs_ACT.Count - tpg.M_INFO_2.M_CRU_PIEs_ACT.Count;
            if (decCount_dvalue > 1 && tpg.M_INFO_2.M_CRU_PIEs_ACT.Count != 0)
            {
                for (int i = 1; i <= decCount_dvalue / 2; i++)
                {
                    TB_PLATE_FIC tpf_tmp = tpg.M_INFO_1.M_CRU_PIEs_ACT.OrderBy(p => p.ORD_WID).FirstOrDefault();
                    tpg.M_INFO_1.M_CRU_PIEs_ACT.Remove(tpf_tmp);
                    // Recomputing here also refreshes decSampLen, so segment 1's sample length
                    // matches what it finally holds.
                    tpg.M_INFO_1.M_LEN = GetBlankLen(tSlab, tpg, tpg.M_INFO_1.M_CRU_PIEs_ACT, ref decSampLen);
                    tpg.M_INFO_2.M_CRU_PIEs_ACT.Add(tpf_tmp);
                }
            }
            // decSamp2Len stays 0 when segment 2 is empty.
            if (tpg.M_INFO_2.M_CRU_PIEs_ACT.Count() > 0)
            {
                tpg.M_INFO_2.M_LEN = GetBlankLen(tSlab, tpg, tpg.M_INFO_2.M_CRU_PIEs_ACT, ref decSamp2Len);
            }
            // FD_FLG is 2 when both segments hold pieces and 1 otherwise.
            if (tpg.M_INFO_1.M_CRU_PIEs_ACT.Count > 0 && tpg.M_INFO_2.M_CRU_PIEs_ACT.Count > 0)//分坯
            {
                tpg.FD_FLG = 2;//倍号
            }
            else
            {
                tpg.FD_FLG = 1;//分块
            }
            Resul = 0;
            foreach (TB_PLATE_FIC tpf in tpg.CRU_PIEs_TMP)
            {
                // Each piece adds its ordered length plus one cut loss. For example, three 4000
                // pieces with a loss of 50 add 12150.
                Resul += Convert.ToDecimal(tpf.ORD_LEN) + decCutLoss;//成品长之和 + 切损 * 成品张数
            }
            Resul += decBottomCutLen;//板坯尾部切损      
            Resul += decSampLen;//取样长度
            Resul += decSamp2Len;//0.2%C取样长度
            Resul += decHeadCutLen;//板坯头部切损    
            // The three head/tail sample lengths are added once, and once more when the slab is
            // split, since each segment then has its own head and tail.
            Resul += decSampLen_1;//板头板尾长度小于等于9000时取样
            Resul += decSampLen_2;//头尾大于3000
            Resul += decSampLen_3;//头尾大于9000
            if (tpg.FD_FLG == 2)
            {
                Resul += decSampLen_1;//板坯头尾取样
                Resul += decSampLen_2;
                Resul += decSampLen_3;
            }
            // The sample and cut-loss values are stored on the group so that GetPieceLenDouble can
            // adjust them.
            tpg.M_INFO_1.M_SAMP_LEN = decSampLen;
            tpg.M_INFO_2.M_SAMP_LEN = decSamp2Len;
            tpg.CUT_LOSS = decCutLoss;
            tpg.SAMP_LEN = decSampLen + decSamp2Len;
            decimal decBlankLen = Resul;
            
            return decBlankLen;
        }
    }
}
