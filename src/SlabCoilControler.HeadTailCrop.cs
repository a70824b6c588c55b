/*
 * Works out the plate length one slab can give a plate group, net of crop and sample allowances.
 * The slab length is capped by remaining length, thickness and order-spec rules. It is then turned
 * into plate length by keeping volume, with ScaleLoss as a percentage loss, and limited by intMax
 * and the slab length standard. The method reads the shared static tables gltEpPlatelenM,
 * gltEpSlabDesign, gltQltyMatr and glEpSlabLenStd, sets tpg.CAL_LEN, and passes cutLoss and TmpLen
 * back through ref. Any exception makes it return 0.
 */
using MES;
using MES.Interface;
using Newtonsoft.Json;
using SlabHandle.Enity;
using System;
using System.Collections.Concurrent;
using System.Linq;


namespace SlabHandle
{
    public partial class SlabCoilControler
    {
        /// <summary>
        /// 计算每刻钢坯的头尾切损，温降补偿后的定尺
        /// </summary>
        /// <param name="tpg"></param>
        /// <param name="tSlab"></param>
        /// <param name="intMax"></param>
        /// <param name="TmpLen"></param>
        /// <returns></returns>
        public static decimal GetLenHeadTailCropTemp(TB_PLATE_GRP tpg, TB_SLAB tSlab, decimal intMax, ref decimal cutLoss, ref decimal TmpLen)
        {
            // Each allowance stays 0 when no PLATELEN row covers the group thickness; the range
            // test is MIN <= THK < MAX.
            decimal headConfin_tubao = 0;
            decimal tailConfin_tubao = 0;
            decimal tailConfin_dingzheng = 0;
            decimal plate_len_min = 0;
            decimal smpLen = 0;
            decimal slabLen = 0;

            // These hold the fine-cut head and tail allowances; the rough-cut ones are declared
            // above.
            decimal headConfin_xibao = 0;
            decimal tailConfin_xibao = 0;

            // Any failure below returns 0, such as a missing SLABDESIGN008 row, no quality row for
            // the first order, or an empty CRU_PIEs. cutLoss and TmpLen may already have been set
            // when this happens.
            try
            {
                #region 取切损
                //切损计算
                //开切余量(粗切)
                headConfin_tubao = gltEpPlatelenM.Count(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M001" 
                && p.PROD_THK_MIN <= Convert.ToDecimal((tpg).THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)) > 0 ?
                 gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M001" && p.PROD_THK_MIN <= Convert.ToDecimal((tpg).THK)
                 && p.PROD_THK_MAX > Convert.ToDecimal((tpg).THK)).FirstOrDefault().MAXI : 0;

                //开切余量(精切)
                headConfin_xibao = gltEpPlatelenM.Count(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M002"
                && p.PROD_THK_MIN <= Convert.ToDecimal((tpg).THK) && p.PROD_THK_MAX > Convert.ToDecimal((tpg).THK)) > 0 ?
                gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M002" && p.PROD_THK_MIN <= Convert.ToDecimal((tpg).THK)
                && p.PROD_THK_MAX > Convert.ToDecimal((tpg).THK)).FirstOrDefault().MAXI : 0;
                //末尾余量(粗切)
                tailConfin_tubao = gltEpPlatelenM.Count(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M007"
                && p.PROD_THK_MIN <= Convert.ToDecimal((tpg).THK) && p.PROD_THK_MAX > Convert.ToDecimal((tpg).THK)) > 0 ?
                gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M007" && p.PROD_THK_MIN <= Convert.ToDecimal((tpg).THK)
                && p.PROD_THK_MAX > Convert.ToDecimal((tpg).THK)).FirstOrDefault().MAXI : 0;
                //末尾余量(精切)
                tailConfin_xibao = gltEpPlatelenM.Count(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M008"
                && p.PROD_THK_MIN <= Convert.ToDecimal((tpg).THK) && p.PROD_THK_MAX > Convert.ToDecimal((tpg).THK)) > 0 ?
                gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M008" && p.PROD_THK_MIN <= Convert.ToDecimal((tpg).THK)
                && p.PROD_THK_MAX > Convert.ToDecimal((tpg).THK)).FirstOrDefault().MAXI : 0;
                //定尺度
                tailConfin_dingzheng = gltEpPlatelenM.Count(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M010"
                              && p.PROD_THK_MIN <= Convert.ToDecimal((tpg).THK) && p.PROD_THK_MAX > Convert.ToDecimal((tpg).THK)) > 0 ?
                              gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M010" && p.PROD_THK_MIN <= Convert.ToDecimal((tpg).THK)
                              && p.PROD_THK_MAX > Convert.ToDecimal((tpg).THK)).FirstOrDefault().MAXI : 0;
                //工艺备用坯重
                plate_len_min = gltEpSlabDesign.Where(p => p.PLT == "C1" && p.APLY_ITEM == "SLABDESIGN008").FirstOrDefault().MAXI;
                //QP品质缩尺
                smpLen = gltQltyMatr.FirstOrDefault(p => p.ORD_NO == tpg.CRU_PIEs.FirstOrDefault().Order.ORD_NO && p.ORD_ITEM == tpg.CRU_PIEs.FirstOrDefault().Order.ORD_ITEM).SMP_LEN;
                // When the sample lot unit is "C", no sample length is reserved. The same lookup
                // runs again here; a missing row has already thrown on the line above.
                if (gltQltyMatr.FirstOrDefault(p => p.ORD_NO == tpg.CRU_PIEs.FirstOrDefault().Order.ORD_NO && p.ORD_ITEM == tpg.CRU_PIEs.FirstOrDefault().Order.ORD_ITEM).SMP_LOT_UNIT == "C")
                    { smpLen = 0; }
                #endregion
                //有效长度传入值
                slabLen = tSlab.REM_LEN + 20;
                //关于层板头部会起飞的问题，预计由151.9mm板厚的板坯开始，实行缩尺操作，使用最大缩尺长度8800，实施缩尺后明显减少，问题应该可以缓解

                if (tSlab.REM_LEN > 8800 && tSlab.THK > 150) { slabLen = 8800; }
                
                //质量限制结晶器长度在8700以内
                if (tpg.CRU_PIEs.Where(p =>
p.Order.STDSPEC.Contains("Q345C") || p.Order.STDSPEC.Contains("Q345D") || p.Order.STDSPEC.Contains("Q355C") || p.Order.STDSPEC.Contains("Q355D")).Count() > 0)
                {
                    slabLen = 8700;
                }
                // These checks use the plate group thickness, not the slab thickness. When more
                // than one matches, the last one wins.
                if (tpg.CRU_PIEs.Where(p => p.Order.STDSPEC.Contains("Q345qD")).Count() > 0 && tpg.THK == 8) { slabLen = 6900; }
                if (tpg.CRU_PIEs.Where(p => p.Order.STDSPEC.Contains("Q345qD")).Count() > 0 && tpg.THK == 10) { slabLen = 4300; }
                // For example, a Q420qE piece in a group 9 thick sets 4300.
                if (tpg.CRU_PIEs.Where(p => p.Order.STDSPEC.Contains("Q420qD") || p.Order.STDSPEC.Contains("Q420qE")).Count() > 0 && tpg.THK >= 8 && tpg.THK <= 10) { slabLen = 4300; }

                // Keeps the smaller of the two values. With REM_LEN 9000 and THK 200 the result is
                // 8800; with REM_LEN 8000 and a Q345C piece, min(8020, 8700) gives 8020.
                slabLen = tSlab.REM_LEN + 20 > slabLen ? slabLen : tSlab.REM_LEN + 20;

                // Converts slab length to plate length by keeping volume. With no scale loss, 8700
                // × 200 / 20 gives 87000.
                tpg.CAL_LEN = slabLen * (1 - ScaleLoss / 100) * tSlab.THK / tpg.CAL_THK;
                // Sums all head and tail allowances plus the sample length.
                TmpLen = headConfin_tubao + headConfin_xibao + (tailConfin_tubao + tailConfin_xibao + tailConfin_dingzheng) + smpLen;
                decimal cleanlen = Math.Round(tpg.CAL_LEN);
                // The computed length survives only in cleanlen; the caller sees CAL_LEN equal to
                // intMax.
                tpg.CAL_LEN = intMax;
                decimal tmaxlen = intMax;
                // This value is returned only through ref and plays no part in the returned
                // length.
                cutLoss = gltEpPlatelenM.Count(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M011"
                                && p.PROD_THK_MIN <= Convert.ToDecimal((tpg).THK) && p.PROD_THK_MAX > Convert.ToDecimal((tpg).THK)) > 0 ?
                                gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M011" && p.PROD_THK_MIN <= Convert.ToDecimal((tpg).THK)
                                && p.PROD_THK_MAX > Convert.ToDecimal((tpg).THK)).FirstOrDefault().MAXI : 0;

                // The first cut piece's order decides which length-standard row applies.
                TB_PLATE_FIC order = tpg.CRU_PIEs.FirstOrDefault();
                // Uses an exact grade row before a wildcard "*" row among those matching the first
                // order's product, thickness and width. A wildcard "*" row and an exact grade row can
                // both match. With no match the cap is 20000.
                decimal Min_len = glEpSlabLenStd.Where(p => p.PLT == "C1"
                    && p.PROD_CD == order.Order.PROD_CD && p.SLAB_THK_MAX == tSlab.THK
                   && p.SLAB_WID_MIN <= tSlab.WID && p.SLAB_WID_MAX >= tSlab.WID
                   && p.PROD_THK_MIN <= order.Order.ORD_THK && p.PROD_THK_MAX >= order.Order.ORD_THK
                    && (p.STLGRD == "*" || p.STLGRD == tSlab.STLGRD)
                    ).OrderBy(p => p.STLGRD).Count() > 0 ? glEpSlabLenStd.Where(p => p.PLT == "C1"
                    && p.PROD_CD == order.Order.PROD_CD && p.SLAB_THK_MAX == tSlab.THK
                   && p.SLAB_WID_MIN <= tSlab.WID && p.SLAB_WID_MAX >= tSlab.WID
                    && p.PROD_THK_MIN <= order.Order.ORD_THK && p.PROD_THK_MAX >= order.Order.ORD_THK 
                    && (p.STLGRD == "*" || p.STLGRD == tSlab.STLGRD)
                    ).OrderBy(p => p.STLGRD == "*").FirstOrDefault().SLAB_LEN_MAX : 20000;
                decimal tc = Min_len * ((decimal)1 - ScaleLoss / 100) * tSlab.THK / tpg.CAL_THK;
                //限制无缩尺长度
                decimal min = cleanlen > tmaxlen ? tmaxlen : cleanlen;
                // The result is the smallest of the converted slab length, intMax and the
                // converted standard maximum.
                min = tc > min ? min : tc;
                //最终结论
                if (min > plate_len_min)
                {
                    // Above the plate_len_min threshold, the tail allowances are added a second
                    // time, so TmpLen counts them twice.
                    TmpLen = TmpLen + (tailConfin_tubao + tailConfin_xibao + tailConfin_dingzheng);
                }
                // For example, min 30000 and TmpLen 650 return 29350.
                return Math.Round(min - TmpLen);
            }
            catch (Exception ex) { return 0; }
        }
    }
}
