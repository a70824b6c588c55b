/*
 * Works out thickness, length and weight figures for slabs, plate groups and order items by
 * reading shared static rule lists such as gltEpPlatelenM, gltGPTHKADD and gltQpStdHead. Most
 * length lookups keep rows for plant "C1" with one apply-item code whose thickness range holds the
 * given thickness, and take the first such row's MAXI, or zero if none matches. The thickness and
 * length methods add or subtract these values, and on any exception they return zero. SetSubNum
 * joins a thickness allowance and a specific gravity into a rounded weight. Small helpers turn
 * null into an empty string or zero, and CopyToModel copies same-named properties by reflection.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SlabHandle.Enity;
using System;
using System.Linq;

namespace SlabHandle
{
    public partial class SlabCoilControler
    {
        /// <summary>
        /// 设置轧制厚度
        /// </summary>
        /// <param name="BOI"></param>
        /// <returns></returns>
        public static decimal SetThkMin(BP_ORDER_ITEM BOI)
        {
            try
            {
                // The lower limit starts as order thickness plus the minimum tolerance, and gets a
                // rule-based allowance added below.
                decimal thkMin = BOI.ORD_THK + Convert.ToDecimal(BOI.THK_TOL_MIN);//订单厚度+负公差

                decimal thkMax = BOI.ORD_THK + Convert.ToDecimal(BOI.THK_TOL_MAX);//订单厚度+正公差

                // "N" is the IF_HOT key for items with no quench step, and "Q" for items that have
                // one.
                string if_hot = "N";
                // Heat treatment counts as quenched ("Q") if any of the three method codes
                // contains Q. A null method code is treated as empty and does not count as Q.
                if (ConvertToString(BOI.HTM_METH1).Contains("Q") || ConvertToString(BOI.HTM_METH2).Contains("Q") || ConvertToString(BOI.HTM_METH3).Contains("Q"))
                {
                    if_hot = "Q";
                }
                // Both ends of the thickness range are inclusive here, while the lookups in the
                // other methods exclude PROD_THK_MAX.
                int iCount = gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M009" && p.IF_HOT == if_hot && p.PROD_THK_MIN <= Convert.ToDecimal(BOI.ORD_THK) && p.PROD_THK_MAX >= Convert.ToDecimal(BOI.ORD_THK)).Count();
                // Example: ORD_THK 20, THK_TOL_MIN -0.3 and a matched MAXI of 0.2 give 19.7 + 0.2
                // = 19.9; with no matching row nothing is added and 19.7 is returned.
                decimal dec = iCount > 0 ? gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M009" && p.IF_HOT == if_hot && p.PROD_THK_MIN <= Convert.ToDecimal(BOI.ORD_THK) && p.PROD_THK_MAX >= Convert.ToDecimal(BOI.ORD_THK)).FirstOrDefault().MAXI : decimal.Zero;
                thkMin = thkMin + dec;
                return thkMin;
            }
            catch (Exception e)
            {
                // The error is logged and zero is returned, so a caller cannot tell a failure
                // apart from a zero result.
                logger.ErrorFormat(" SetThkMin报错 : {0}", e);
                return decimal.Zero;
            }
        }

        /// <summary>
        /// 根据板坯头部切除 : 板坯头部切除+板坯尾部切除
        /// </summary>
        /// <param name="tpgt">钢板组</param>
        /// <param name="tSlab">板坯</param>
        /// <returns></returns>
        public static decimal GetLenHeadCrop(Enity.TB_PLATE_GRP_THKGRP tpgt, TB_SLAB tSlab)
        {
            try
            {
                //厚度范围-切割方式              
                decimal endNum = decimal.Zero, vsnd = decimal.Zero, lend = decimal.Zero, knfj = decimal.Zero, hbje = decimal.Zero, jd = decimal.Zero, dobihui = decimal.Zero;
                // Each lookup below uses the group thickness with an inclusive lower and exclusive
                // upper bound, so a thickness equal to PROD_THK_MAX falls into the next row's
                // range.
                endNum = gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M005" && p.PROD_THK_MIN <= Convert.ToDecimal(tpgt.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpgt.THK)).Count() > 0 ? gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M005" && p.PROD_THK_MIN <= Convert.ToDecimal(tpgt.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpgt.THK)).FirstOrDefault().MAXI : decimal.Zero;

                //宽度范围-切割方式
                vsnd = gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M001" && p.PROD_THK_MIN <= Convert.ToDecimal(tpgt.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpgt.THK)).Count() > 0 ? gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M001" && p.PROD_THK_MIN <= Convert.ToDecimal(tpgt.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpgt.THK)).FirstOrDefault().MAXI : decimal.Zero;

                lend = gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M002" && p.PROD_THK_MIN <= Convert.ToDecimal(tpgt.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpgt.THK)).Count() > 0 ? gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M002" && p.PROD_THK_MIN <= Convert.ToDecimal(tpgt.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpgt.THK)).FirstOrDefault().MAXI : decimal.Zero;

                //块度
                jd = gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M011" && p.PROD_THK_MIN <= Convert.ToDecimal(tpgt.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpgt.THK)).Count() > 0 ? gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M011" && p.PROD_THK_MIN <= Convert.ToDecimal(tpgt.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpgt.THK)).FirstOrDefault().MAXI : decimal.Zero;

                //吨boihui
                dobihui = gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M006" && p.PROD_THK_MIN <= Convert.ToDecimal(tpgt.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpgt.THK)).Count() > 0 ? gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M006" && p.PROD_THK_MIN <= Convert.ToDecimal(tpgt.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpgt.THK)).FirstOrDefault().MAXI : decimal.Zero;

                //头+尾
                knfj = endNum + vsnd + lend + jd;
                //板坯尾部切除
                hbje = dobihui + jd;
                // Example: M005=100, M001=50, M002=30, M011=20, M006=40 gives a head part of 200
                // and a tail part of 60, so 260 is returned; the M011 value is counted in both
                // parts.
                return knfj + hbje;
            }
            catch (Exception e)
            {
                // Unlike SetThkMin, the failure is not logged.
                return decimal.Zero;
            }
        }

        /// <summary>
        /// 获取板坯切割
        /// </summary>
        /// <param name="tpg"></param>
        /// <param name="tSlab"></param>
        /// <param name="intMax"></param>
        /// <param name="intLen"></param>
        /// <param name="cutLoss"></param>
        /// <returns></returns>
        public static decimal GetLenHeadTailCropTemp(Enity.TB_PLATE_GRP tpg, TB_SLAB tSlab, decimal intMax, decimal intLen, ref decimal cutLoss)
        {
            // cutLoss is set through ref to the M011 MAXI. The result scales intLen by slab
            // thickness over the group's CAL_THK, since slab width cancels. For each started 50000
            // of that scaled length it then subtracts the M007, M008 and M010 MAXI values plus
            // 150. Math.Round on decimal rounds halves to even. Example: intLen 2000, slab THK
            // 250, CAL_THK 10 gives 50000 and one block; 100+50+30+150 = 330 is subtracted,
            // returning 49670.
            try
            {
                //获取定尺切损
                cutLoss = gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M011" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).Count() > 0 ? gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M011" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).FirstOrDefault().MAXI : decimal.Zero;

                //头部切制：头部切制+开孔废量+边部+块度
                decimal headFLTemp = intLen * tSlab.WID * tSlab.THK / (tpg.CAL_THK * tSlab.WID);
                //头部切制
                decimal headFLKK = gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M007" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).Count() > 0 ? gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M007" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).FirstOrDefault().MAXI : decimal.Zero;

                //开孔废量
                decimal headKKFL = gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M008" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).Count() > 0 ? gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M008" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).FirstOrDefault().MAXI : decimal.Zero;

                //边部MAXI
                decimal bianbu = gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M010" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).Count() > 0 ? gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M010" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).FirstOrDefault().MAXI : decimal.Zero;

                //数值
                headFLTemp = Math.Round(headFLTemp - (headFLKK + headKKFL + bianbu + 150) * Math.Ceiling(headFLTemp / 50000));

                //返回
                return headFLTemp;
            }
            catch (Exception e)
            {
                // A CAL_THK of zero throws on the division and ends here with zero, while cutLoss
                // keeps the value already assigned before the failure.
                return decimal.Zero;
            }
        }

        /// <summary>
        /// 设置订单钢板不含余量重量
        /// </summary>
        /// <param name="prorder">订单</param>
        /// <param name="ORD_LEN">长度</param>
        public static decimal SetSubNum(BP_ORDER_ITEM prorder, decimal ORD_LEN)
        {
            decimal subLength = decimal.Zero;
            decimal thkAdd = decimal.Zero;
            // 7.85 is the specific gravity used unless the standard supplies a usable one.
            double gravity = 7.85; //比重
            #region 获取订合同余量
            // If the allowance lookup fails or finds no row, thkAdd stays zero.
            try
            {
                // A row matches on end use (null compared as empty), on thickness in (THK_MIN,
                // THK_MAX] and on width in (WID_MIN, WID_MAX], with USE_CD "Y"; the first match
                // wins. For example, ORD_THK 10 falls in a row with THK_MIN 8 and THK_MAX 10, but
                // not in one with THK_MIN 10.
                var temp = gltGPTHKADD.Where(p => ConverDataToString(p.ENDUSE_CD) == ConverDataToString(prorder.ENDUSE_CD)
                && ConverDataToDecimal(p.THK_MIN) < ConverDataToDecimal(prorder.ORD_THK)
                && ConverDataToDecimal(p.THK_MAX) >= ConverDataToDecimal(prorder.ORD_THK)
                && ConverDataToDecimal(p.WID_MIN) < ConverDataToDecimal(prorder.ORD_WID)
                && ConverDataToDecimal(p.WID_MAX) >= ConverDataToDecimal(prorder.ORD_WID)
                && ConverDataToString(p.USE_CD) == "Y").FirstOrDefault();
                if (temp != null)
                {
                    thkAdd = ConverDataToDecimal(temp.THK_ADD);
                }
            }
            catch (Exception e)
            {

            }
            #endregion

            #region 标准库厚度及重量
            try
            {
                // This picks the highest STDSPEC_YY for the order's standard, skipping rows whose
                // character code is "N". The next query fetches the row of that standard and year,
                // whose GRAVITY is used.
                var tepe = gltQpStdHead.Where(p => p.STDSPEC == prorder.STDSPEC && ConverDataToString(p.STDSPEC_CHR_CD) != "N").OrderByDescending(p => p.STDSPEC_YY).FirstOrDefault();
                if (tepe != null)
                {
                    var strYY = ConverDataToString(tepe.STDSPEC_YY);
                    var tqsh = gltQpStdHead.Where(p => ConverDataToString(p.STDSPEC) == prorder.STDSPEC && ConverDataToString(p.STDSPEC_YY) == strYY && ConverDataToString(p.STDSPEC_CHR_CD) != "N").FirstOrDefault();
                    if (tqsh != null)
                    {
                        try
                        {
                            // A GRAVITY value that cannot be converted leaves the default in
                            // place.
                            gravity = Convert.ToDouble(tqsh.GRAVITY);
                        }
                        catch (Exception e)
                        { }
                    }
                }
            }
            catch (Exception e)
            {

            }

            if (!(gravity >= 4 && gravity <= 10)) gravity = 7.85;
            #endregion
            // Example: ORD_THK 10, thkAdd 0.5, ORD_WID 2000, ORD_LEN 10000 and gravity 7.85 give
            // 10.5*2000*10000*7.85/1e9 = 1.6485, which rounds away from zero to 1.649.
            subLength = Math.Round(ConverDataToDecimal((thkAdd + ConverDataToDecimal(prorder.ORD_THK))
                       * ConverDataToDecimal(prorder.ORD_WID) * ConverDataToDecimal(ORD_LEN)
                       * ConverDataToDecimal(gravity) / 1000000000)
                       , 3, MidpointRounding.AwayFromZero);
            return subLength;
        }


        public static string ConverDataToString(string obj)
        {
            if (obj == null)
            {
                return string.Empty;
            }
            return obj;
        }

        /// <summary>
        /// Null gives zero, and any other value goes through Convert.ToDecimal, so a string that is
        /// not a number throws.
        /// </summary>
        public static decimal ConverDataToDecimal(object obj)
        {
            if (obj == null)
            {
                return decimal.Zero;
            }
            return Convert.ToDecimal(obj);
        }

        /// <summary>
        /// 获取card钢种组
        /// </summary>
        /// <param name="strStl"></param>
        /// <returns></returns>
        public static string GetSTLGrp(string strStl)
        {
            // The grade is mapped to STEEL_GRD_DETAIL in gltChmc and then to GRD_GROUP in
            // gltEpGrdGrop, giving empty if no group row exists. There is no catch here, so strStl
            // must exist in gltChmc or the null result's property access throws to the caller.
            var strStl_R = gltChmc.Where(p => p.STLGRD == strStl).FirstOrDefault().STEEL_GRD_DETAIL;

            var r = gltEpGrdGrop.Where(p => p.STLGRD == strStl_R).Count() > 0 ? gltEpGrdGrop.Where(p => p.STLGRD == strStl_R).FirstOrDefault().GRD_GROUP : string.Empty;

            return r;
        }

        /// <summary>
        /// 转换成String处理
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string ConvertToString(object str)
        {
            // Null becomes empty, so callers such as SetThkMin can call Contains on the result
            // directly.
            if (str == null)
            {
                return string.Empty;
            }
            return Convert.ToString(str);
        }

        /// <summary>
        /// 数据拷贝用
        /// </summary>
        /// <typeparam name="FP_SLAB_DES"></typeparam>
        /// <typeparam name="EP_REQ_SLAB_D"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        public static FP_SLAB_DES CopyToModel<FP_SLAB_DES, EP_REQ_SLAB_D>(EP_REQ_SLAB_D source)
        {
            // FP_SLAB_DES and EP_REQ_SLAB_D are only type-parameter names, so any pair of types
            // can be used, as long as the destination has a public parameterless constructor.
            var dest = default(FP_SLAB_DES);
            var destProps = typeof(FP_SLAB_DES).GetProperties();
            var srcProps = typeof(EP_REQ_SLAB_D).GetProperties();
            dest = Activator.CreateInstance<FP_SLAB_DES>();
            for (int i = 0; i < destProps.Length; i++)
            {
                for (int j = 0; j < srcProps.Length; j++)
                {
                    // The first source property with the same name is copied and the search stops.
                    // Destination properties with no match keep their defaults. A read-only
                    // property or a mismatched type makes SetValue throw.
                    if (destProps[i].Name == srcProps[j].Name)
                    {
                        destProps[i].SetValue(dest, srcProps[j].GetValue(source, null), null);
                        break;
                    }
                }
            }
            return dest;
        }
    }
}
