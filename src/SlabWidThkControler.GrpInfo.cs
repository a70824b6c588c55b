/*
 * Decides whether a slab may be assigned to an order item, and works out the downstream group
 * results for each candidate plate group. ResetGrpInfo runs SetGrpInfo on parallel tasks, one per
 * group in gltTbPlateUseGrp, first with OverFLG 0. If getTpg then returns null, it runs a second
 * pass with OverFLG 1. SetGrpInfo subtracts any grinding allowance from a copy of the slab and
 * calls GetMaxGrp up to four times while tpg.RATE stays 0. ChkDisMea, the two ChkDisMea_CAD
 * overloads, ChkDiffStdl and ChkChemCom each return pass or fail for a slab and order pair,
 * reading shared static lists such as glFPCadInf, gltChmc and glQpChemRslt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SlabHandle.Enity;
using log4net;
using System.Data;
using Google.OrTools.LinearSolver;
using System.Globalization;

namespace SlabHandle
{
    /// <summary>
    /// 板坯宽度切边及厚度精整类
    /// </summary>
    public partial class SlabWidThkControler
    {
        /// <summary>
        /// 重置下工序规格
        /// </summary>
        /// <param name="tSlab"></param>
        /// <param name="i"></param>
        public static void ResetGrpInfo(TB_SLAB tSlab, decimal i)
        {
            #region
            // The array gets one slot per group, and idx starts at -1 so the pre-increment fills
            // slot 0 first.
            int iTaskCnt = gltTbPlateUseGrp.Count();
            System.Threading.Tasks.Task[] ltTask = new System.Threading.Tasks.Task[iTaskCnt];
            int idx = -1;
            foreach (TB_PLATE_GRP tpg in gltTbPlateUseGrp)
            {
                // The foreach variable is fresh on each iteration in C# 5 and later, so each
                // lambda works on its own group while all tasks share tSlab and the static lists.
                ltTask[++idx] = Task.Factory.StartNew(() =>
                {
                    // Lists and FL are cleared first so that a group SetGrpInfo leaves early (no
                    // usable piece) holds no results from an earlier slab.
                    tpg.CRU_PIEs_TMP = new List<TB_PLATE_FIC>();
                    tpg.CRU_PIEs_ACT = new List<TB_PLATE_FIC>();
                    tpg.FL = null;
                    try
                    {
                        SetGrpInfo(tpg, tSlab, 0);
                    }
                    catch (Exception ex)
                    {
                        // Any exception empties the piece lists again, so that group carries no
                        // pieces; the exception is discarded.
                        tpg.CRU_PIEs_TMP = new List<TB_PLATE_FIC>();
                        tpg.CRU_PIEs_ACT = new List<TB_PLATE_FIC>();
                    }
                });
            }
            // Every group must be finished before getTpg below inspects them all.
            Task.WaitAll(ltTask);

            #region
            // When getTpg finds no group for this slab with these bounds, the whole pass is
            // repeated with OverFLG 1, which per SetGrpInfo's parameter comment allows one
            // over-width cut.
            if (SlabWidThkControler.getTpg(gltTbPlateUseGrp, tSlab, 0, 99999) == null)
            {
                iTaskCnt = gltTbPlateUseGrp.Count();
                ltTask = new System.Threading.Tasks.Task[iTaskCnt];
                idx = -1;
                foreach (TB_PLATE_GRP tpg in gltTbPlateUseGrp)
                {
                    ltTask[++idx] = Task.Factory.StartNew(() =>
                    {
                        // This pass resets only the piece lists; FL keeps whatever the first pass
                        // left.
                        tpg.CRU_PIEs_TMP = new List<TB_PLATE_FIC>();
                        tpg.CRU_PIEs_ACT = new List<TB_PLATE_FIC>();
                        try
                        {
                            SetGrpInfo(tpg, tSlab, 1);
                        }
                        catch (Exception ex)
                        {
                            tpg.CRU_PIEs_TMP = new List<TB_PLATE_FIC>();
                            tpg.CRU_PIEs_ACT = new List<TB_PLATE_FIC>();
                        }
                    });
                }
                Task.WaitAll(ltTask);
            }
            #endregion

            #endregion
        }

        /// <summary>
        /// 检查合约尺寸和图纸非常规尺寸
        /// </summary>
        /// <param name="BOI">合同子项</param>
        /// <param name="TS">板坯信息</param>
        /// <returns>是否符合要求</returns>
        public static bool ChkDisMea(BP_ORDER_ITEM BOI, TB_SLAB TS)
        {
            #region 统计CAD非常规条件
            // Counts CAD records for the slab or its mother slab that carry a mill rule or a
            // composition grade; a nonzero count lifts the rejection further down for
            // grade-mismatched XY_FLG "0" slabs.
            var cnt = glFPCadInf.Where(p => (p.SLAB_NO == TS.SLAB_NO || p.SLAB_NO == TS.MOTHER_SLAB)
                                            && (p.MILL_GZ != null || p.GP_STLGRD != null)).Count();
            #endregion
            #region 不保性能板坯
            // Slabs whose comment holds the no-performance-guarantee mark are refused unless the
            // order's standard grade contains Q235B-THB or Q355B-THB, or the order's XY_FLG is
            // "1".
            if (TS.EST_COMMENT != null && TS.EST_COMMENT.Contains("不保性能") && !BOI.STDSPEC_STLGRD.Contains("Q235B-THB") && !BOI.STDSPEC_STLGRD.Contains("Q355B-THB") && (BOI.XY_FLG != "1"))
            {
                return false;
            }
            #endregion
            string EST_STEEL_GRD_DETAIL = TS.STEEL_GRD_DETAIL;
            #region  
            // For this single order number, slabs whose detailed grade contains any listed
            // fragment, or equals "50", are refused.
            if (BOI.ORD_NO == "OMA24010037")
            {
                if ((EST_STEEL_GRD_DETAIL.Contains("NM") || EST_STEEL_GRD_DETAIL.Contains("453")
                                                    || EST_STEEL_GRD_DETAIL.Contains("454") || EST_STEEL_GRD_DETAIL.Contains("K4505")
                                                    || EST_STEEL_GRD_DETAIL.Contains("N45") || EST_STEEL_GRD_DETAIL.Contains("31099")
                                                    || EST_STEEL_GRD_DETAIL.Contains("C45VD") || EST_STEEL_GRD_DETAIL.Contains("22Si")
                                                    || EST_STEEL_GRD_DETAIL.Contains("27Mn") || EST_STEEL_GRD_DETAIL.Contains("S50")) || EST_STEEL_GRD_DETAIL == "50")
                {
                    return false;
                }
            }
            #endregion
            #region 钢板时效判断
            // PROD_DATE must be an exact yyyyMMdd string, otherwise ParseExact throws out of this
            // method. A slab older than 90 days (for example 91 days) returns true here and skips
            // every later check.
            TimeSpan ts = DateTime.Now - DateTime.ParseExact(TS.PROD_DATE, "yyyyMMdd", CultureInfo.InvariantCulture);
            double d = ts.TotalDays;
            if (d > 90)
            {
                return true;
            }
            #endregion
            // For an XY_FLG "0" slab whose grade differs from the order grade, orders whose
            // standard contains THB, XHPL or -NJ, or NMXY when the slab grade lacks NM, are
            // refused. The exception is a slab that has a CAD record (cnt > 0) or OVER_FL 2, 3, 5
            // or 6.
            if (TS.XY_FLG == "0" && TS.STLGRD != BOI.STLGRD)
            {
                if (BOI.STDSPEC.Contains("THB") || BOI.STDSPEC.Contains("XHPL")
                    || (BOI.STDSPEC.Contains("NMXY") && !TS.STEEL_GRD_DETAIL.Contains("NM")) || BOI.STDSPEC.Contains("-NJ"))
                {
                    if (cnt == 0 && (!(TS.OVER_FL == "2" || TS.OVER_FL == "3" || TS.OVER_FL == "5" || TS.OVER_FL == "6")))
                    {
                        return false;
                    }
                }
            }           
            // Q235B-NG slabs cannot serve orders whose number starts with OMZ.
            if (TS.STLGRD == "Q235B-NG" && BOI.ORD_NO.StartsWith("OMZ"))
            {
                return false;
            }
            #region 备注标记板坯只能接指定订单
            // A slab with the marker text tested here may only go to an order that both starts
            // with OMZ and has NMXY in its standard; failing either refuses it.
            if (TS.EST_COMMENT != null && TS.EST_COMMENT.Contains("金润") && (!BOI.ORD_NO.StartsWith("OMZ") || !BOI.STDSPEC.Contains("NMXY")))
            {
                return false;
            }
            #endregion

            return true;
        }

        /// <summary>
        /// 检查合约尺寸和图纸非常规尺寸
        /// </summary>
        /// <param name="BOI">合同子项</param>
        /// <param name="TS">板坯信息</param>
        /// <returns>是否符合要求</returns>
        public static bool ChkDisMea_CAD(BP_ORDER_ITEM BOI, TB_SLAB TS)
        {
            // Stays true only if no CAD record found below has a non-empty MILL_GZ.
            bool blNoMillGz = true;
            // The slab, mother slab and grandmother slab are tried in that order, each using only
            // its first CAD record; the first record that fails the three-argument check refuses
            // the order.
            if (glFPCadInf.Where(p => p.SLAB_NO == TS.SLAB_NO).Count() > 0)
            {
                var item = glFPCadInf.Where(p => p.SLAB_NO == TS.SLAB_NO).FirstOrDefault();
                if (!string.IsNullOrEmpty(item.MILL_GZ))
                {
                    blNoMillGz = false;
                }

                if (!ChkDisMea_CAD(BOI, TS, item))
                {
                    return false;
                }
            }

            if (glFPCadInf.Where(p => p.SLAB_NO == TS.MOTHER_SLAB).Count() > 0)
            {
                var item = glFPCadInf.Where(p => p.SLAB_NO == TS.MOTHER_SLAB).FirstOrDefault();
                if (!string.IsNullOrEmpty(item.MILL_GZ))
                {
                    blNoMillGz = false;
                }

                if (!ChkDisMea_CAD(BOI, TS, item))
                {
                    return false;
                }
            }

            if (glFPCadInf.Where(p => p.SLAB_NO == TS.GMOTHER_SLAB).Count() > 0)
            {
                var item = glFPCadInf.Where(p => p.SLAB_NO == TS.GMOTHER_SLAB).FirstOrDefault();
                if (!string.IsNullOrEmpty(item.MILL_GZ))
                {
                    blNoMillGz = false;
                }

                if (!ChkDisMea_CAD(BOI, TS, item))
                {
                    return false;
                }
            }
            // An XY_FLG "1" slab passes only if some record carried a mill rule, so with no CAD
            // records at all it is refused.
            if (TS.XY_FLG == "1" && blNoMillGz)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 检查合约尺寸和图纸非常规尺寸
        /// </summary>
        /// <param name="BOI">合同子项</param>
        /// <param name="TS">板坯信息</param>
        /// <param name="FCI">CAD非常规条件</param>
        /// <returns>是否符合要求</returns>
        public static bool ChkDisMea_CAD(BP_ORDER_ITEM BOI, TB_SLAB TS, FP_CAD_INF FCI)
        {
            #region 检查钢种成分是否异常
            // A composition grade on the record must exist as a detailed grade in gltChmc,
            // otherwise the order is refused. The order's STLGRD must equal the STLGRD of the
            // first gltChmc row for that grade. For AH36, AH32 and LR-A32, an order whose standard
            // grade is Q355B or NJ-Q355B also passes.
            if (ConverDataToString(FCI.GP_STLGRD) != string.Empty)
            {
                if (gltChmc.Where(p => p.STEEL_GRD_DETAIL == FCI.GP_STLGRD).Count() > 0)
                {
                    if (FCI.GP_STLGRD == "AH36" || FCI.GP_STLGRD == "AH32" || FCI.GP_STLGRD == "LR-A32")
                    {
                        if (BOI.STDSPEC_STLGRD != "Q355B" && BOI.STDSPEC_STLGRD != "NJ-Q355B" && BOI.STLGRD != gltChmc.Where(p => p.STEEL_GRD_DETAIL == FCI.GP_STLGRD).FirstOrDefault().STLGRD)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (BOI.STLGRD != gltChmc.Where(p => p.STEEL_GRD_DETAIL == FCI.GP_STLGRD).FirstOrDefault().STLGRD)
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    return false;
                }
            }
            #endregion
            #region 钢板矫直
            // A straightening flag of "1" excludes orders whose number starts with OM8.
            if (ConverDataToString(FCI.MILL_CK) == "1")
            {
                if (BOI.ORD_NO.StartsWith("OM8"))
                {
                    return false;
                }
            }
            #endregion
            #region 钢板探伤
            // An ultrasonic flag of "1" admits only orders whose UST_FL is "X" or empty.
            if (ConverDataToString(FCI.MILL_UST) == "1")
            {
                if (ConverDataToString(BOI.UST_FL) != "X" && ConverDataToString(BOI.UST_FL) != string.Empty)
                {
                    return false;
                }
            }
            #endregion
            #region 钢板规则

            #region 扎钢，轧  特殊的一个板坯的用轧钢，导致绕过预排，去仓库抓差
            // This one slab number gets its mill rule overwritten before the rule check. The write
            // lands on the shared record, so it persists.
            if (TS.SLAB_NO == "2331066004")  
            {
                FCI.MILL_GZ = "NM400-T";
            }
            #endregion

            // The prefix removal also writes to FCI.MILL_GZ on the shared record, so later calls
            // see the shortened text. Replace removes every occurrence of the text, not only the
            // leading one.
            if (ConverDataToString(FCI.MILL_GZ) != string.Empty)
            {
                if (FCI.MILL_GZ.StartsWith("轧"))
                {
                    FCI.MILL_GZ = FCI.MILL_GZ.Replace("轧", "");
                } 
                if (FCI.MILL_GZ.StartsWith("改轧"))
                {
                    FCI.MILL_GZ = FCI.MILL_GZ.Replace("改轧", "");
                }
                // Splits on the enumeration comma, slash, ASCII comma and full-width comma, so
                // "Q355B、Q235B" gives two grades. Split on a non-empty string yields at least one
                // element, so the count test below holds.
                var ls = FCI.MILL_GZ.Split('、', '/', ',', '，').ToList();
                if (ls.Count() > 0)
                {
                    // The expansions that follow are order-dependent, because each test sees what
                    // earlier ones added. For example, "Q345" adds Q345B; that adds Q355B, which
                    // then adds NJ-Q355B, Q355B-THB and NG-XHPL. The Q355 test runs earlier, so it
                    // does not fire from that chain.
                    if (TS.XY_FLG == "1" || TS.OVER_FL == "2" || TS.OVER_FL == "3" || TS.OVER_FL == "5" || TS.OVER_FL == "6")
                    {
                        ls.Add("Q355B-THB");
                        ls.Add("Q355B-TH");
                        ls.Add("Q235B-THB");
                        ls.Add("NG-XHPL");
                    }
                    if (TS.XY_FLG == "1" && ls.Contains("Q355B"))
                    {
                        ls.Add("Q355B-X");
                    }

                    if (ls.Contains("Q355B-X"))
                    {
                        ls.Add("NG-XYB");
                    }
                    if (ls.Contains("Q355"))
                    {
                        ls.Add("NJ-Q355B");
                        ls.Add("Q355B");
                        ls.Add("Q355A");
                        ls.Add("Q355C");
                    }
                    if (ls.Contains("Q345"))
                    {
                        ls.Add("Q345B");
                        ls.Add("Q345C");
                        ls.Add("Q345D");
                        ls.Add("Q345A");
                    }
                    if (ls.Contains("Q345B"))
                    {
                        ls.Add("Q355B");
                    }
                    if (ls.Contains("Q355B"))
                    {
                        ls.Add("NJ-Q355B");
                        ls.Add("Q355B-THB");
                        ls.Add("NG-XHPL");
                    }
                    // Q235B-YL is accepted only for slabs thicker than 250; a 250-thick slab does
                    // not get it.
                    if (ls.Contains("Q235B") && TS.THK > 250)
                    {
                        ls.Add("Q235B-YL");
                    }
                    if (ls.Contains("Q235B"))
                    {
                        ls.Add("Q235B-THB");
                    }
                    if (ls.Contains("NM400-T"))
                    {
                        ls.Add("NMXY-450QT");
                        ls.Add("NMXY-250");
                    }
                    if (ls.Contains("NM500-T"))
                    {
                        ls.Add("NMXY-500");
                    }
                    if (ls.Contains("Q355B-X"))
                    {
                        ls.Add("GB1591-Q355B-NG");
                    }
                    if (ls.Contains("Q235B-X"))
                    {
                        ls.Add("GB3274-17-Q235B-NG");
                    }

                    // When the rule text contains "-TH", orders whose standard contains -TH or
                    // -XHPL pass regardless of the list. Otherwise the order's standard grade or
                    // standard must appear in ls.
                    if (FCI.MILL_GZ.Contains("-TH"))
                    {
                        if (!BOI.STDSPEC.Contains("-TH") && !BOI.STDSPEC.Contains("-XHPL")
                            && !ls.Contains(BOI.STDSPEC_STLGRD) && !ls.Contains(BOI.STDSPEC))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (!ls.Contains(BOI.STDSPEC_STLGRD) && !ls.Contains(BOI.STDSPEC))
                        {
                            return false;
                        }
                    }
                }
            }
            #endregion

            #region 板厚
            // A zero THK_MIN or THK_MAX means no bound on that side; both bounds are inclusive.
            if (ConverDataToDecimal(FCI.THK_MIN) != 0)
            {
                if (BOI.ORD_THK < ConverDataToDecimal(FCI.THK_MIN))
                {
                    return false;
                }
            }
            if (ConverDataToDecimal(FCI.THK_MAX) != 0)
            {
                if (BOI.ORD_THK > ConverDataToDecimal(FCI.THK_MAX))
                {
                    return false;
                }
            }
            #endregion
            #region 板宽
            // Width limits apply only above 1000, so 0 or small values impose none. A record width
            // of 2400 refuses a 2500-wide order.
            if (ConverDataToDecimal(FCI.WID) > 1000)
            {
                if (BOI.ORD_WID > ConverDataToDecimal(FCI.WID))
                {
                    return false;
                }
            }
            #endregion
            #region 非定向
            // A non-directional flag of "1" excludes orders with Z_FLG "1".
            if (ConverDataToString(FCI.FZ_DX) == "1")
            {
                if (BOI.Z_FLG == "1")
                {
                    return false;
                }
            }
            #endregion
            #region 飞剪切
            // With this shearing flag set, a class "Y" order passes only if its standard grade is
            // in ltSrdOrd or the slab's detailed grade is in ltSrdSlb.
            if (ConverDataToString(FCI.FGCJX) == "1")
            {
                if (ConvertToString(BOI.STD_DET_CLASS_CD) == "Y" && !ltSrdOrd.Contains(BOI.STDSPEC_STLGRD)
                    && !ltSrdSlb.Contains(TS.STEEL_GRD_DETAIL))
                {
                    return false;
                }
            }
            #endregion
            return true;
        }

        /// <summary>
        /// 钢种差异替代检查
        /// </summary>
        /// <param name="tSlab"></param>
        /// <param name="BOI"></param>
        /// <returns></returns>
        public static bool ChkDiffStdl(TB_SLAB tSlab, BP_ORDER_ITEM BOI)
        {
            string slabStlgrd;

            // Both sides are reduced to detailed grades through the first matching gltChmc row.
            // The slab side uses BEF_STLGRD when set, otherwise the slab's own detailed grade.
            string orderStlgrd = gltChmc.Where(p => p.STLGRD == BOI.STLGRD).FirstOrDefault().STEEL_GRD_DETAIL;

            if (string.IsNullOrEmpty(tSlab.BEF_STLGRD))
            {
                slabStlgrd = tSlab.STEEL_GRD_DETAIL;
            }
            else
            {
                slabStlgrd = gltChmc.Where(p => p.STLGRD == tSlab.BEF_STLGRD).FirstOrDefault().STEEL_GRD_DETAIL;
            }

            // Identical detailed grades need no replacement rule.
            if (orderStlgrd == slabStlgrd)
            {
                return true;
            }

            // Any non-blank heat-treatment text on the order sets the difference code to "1"; with
            // none it stays "0".
            string sHTM_Q = ConvertToString(BOI.HTM_METH1) + ConvertToString(BOI.HTM_METH2) + ConvertToString(BOI.HTM_METH3);
            string strDiffCode = "0";
            if (sHTM_Q.Trim() != string.Empty)
            {
                strDiffCode = "1";
            }
            // A replacement rule must be for plant C2, map the slab grade to the order's standard
            // grade, and have inclusive order-thickness and slab-thickness ranges holding both
            // values (a 40 order under a 20–60 rule passes). Its MES_STDSPEC must equal the order
            // standard or be "*", COOLHOT_LOAD must be "0", and the difference code must match.
            if (glQpQltyTechReplace.Where(p => p.MILL_PLT == "C2"
                                            && p.ORESTLGRD == slabStlgrd
                                            && p.TGT_STLGRD == BOI.STDSPEC_STLGRD
                                            && p.ORD_THK_MIN <= BOI.ORD_THK && p.ORD_THK_MAX >= BOI.ORD_THK && (p.MES_STDSPEC == BOI.STDSPEC || p.MES_STDSPEC == "*")
                                            && (p.SLAB_THK_MIN <= tSlab.THK && p.SLAB_THK_MAX >= tSlab.THK && p.COOLHOT_LOAD == "0")
                                            && p.DIFFER_CODE == strDiffCode).Count() == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 设置下工序相关信息
        /// </summary>
        /// <param name="tpg"></param>
        /// <param name="tSlab"></param>
        /// <param name="OverFLG">0：不允许超宽切 1:允许超宽切一刀</param>
        public static void SetGrpInfo(TB_PLATE_GRP tpg, TB_SLAB tSlab, decimal OverFLG)
        {
            #region 计算下工序宽度
            // The group is left untouched when none of its pieces has OVER_FLG "0" with a PL_CD
            // outside glLtPlate. After ResetGrpInfo's clearing, such a group stays empty.
            if (tpg.CRU_PIEs.Where(p => p.OVER_FLG == "0" && !glLtPlate.Contains(p.PL_CD)).Count() < 1)
            {
                return;
            }
            #endregion
            // Takes the as-rolled length limit from a C2 row whose ranges (min inclusive, max
            // exclusive) hold CAL_THK and WID, for the slab grade or "*". The descending sort on
            // STLGRD decides which qualifying row wins. With no row, FirstOrDefault gives null and
            // the property read throws, which ResetGrpInfo turns into an empty group.
            var asrollLenStd = glEpAsrollLenStd.Where(p => p.PLT == "C2"
                                                         && (p.STLGRD == tSlab.STLGRD || p.STLGRD == "*")
                                                         && p.THK_MIN <= tpg.CAL_THK && p.THK_MAX > tpg.CAL_THK
                                                         && p.ASROLL_WID_MIN <= tpg.WID && p.ASROLL_WID_MAX > tpg.WID)
                                                 .OrderByDescending(p => p.STLGRD)
                                                 .FirstOrDefault().ASROLL_LEN_MAX;
     

            // Grinding adjustments go to a deep copy so tSlab, shared by all parallel tasks, is
            // left as it was.
            TB_SLAB mySlab = new TB_SLAB();
            mySlab = tSlab.DeepCopy();
            decimal decThkDim = 0;

            // OVER_FL 2 or 5 maps to the head-slab text and 3 or 6 to the tail-slab text; these
            // texts key the special-variety lookup.
            string strOverFl = "正常";
            if (tSlab.OVER_FL == "2" || tSlab.OVER_FL == "5")
            {
                strOverFl = "头坯";
            }
            if (tSlab.OVER_FL == "3" || tSlab.OVER_FL == "6")
            {
                strOverFl = "尾坯";
            }
            if (gltSPECIAL_VARIETIES.Where(p => p.STLGRD == tSlab.STEEL_GRD_DETAIL).Count() > 0)
            {
                // For special varieties at these slab thicknesses, the first matching row's upper
                // plus lower grind allowance comes off thickness, and the matching volume times
                // 7.85 comes off weight. For example, 10 total on a 2000-wide, 3000-long slab
                // removes 0.01×2×3×7.85 = 0.471; with no row, nothing is removed.
                if (tSlab.THK == 150 || tSlab.THK == 220 || tSlab.THK == 260 || tSlab.THK == 320 || tSlab.THK == 370 || tSlab.THK == 460)
                {
                    if (gltSPECIAL_VARIETIES.Where(p => p.STLGRD == tSlab.STEEL_GRD_DETAIL && p.SLAB_THK == tSlab.THK && p.OVER_FL == strOverFl && p.PLT == "C2" && p.THK_MIN <= tpg.THK && p.THK_MAX >= tpg.THK).Count() > 0)
                    {
                        decThkDim = gltSPECIAL_VARIETIES.Where(p => p.STLGRD == tSlab.STEEL_GRD_DETAIL && p.SLAB_THK == tSlab.THK && p.OVER_FL == strOverFl && p.PLT == "C2" && p.THK_MIN <= tpg.THK && p.THK_MAX >= tpg.THK).FirstOrDefault().UPPER_GRIND_THK
                                  + gltSPECIAL_VARIETIES.Where(p => p.STLGRD == tSlab.STEEL_GRD_DETAIL && p.SLAB_THK == tSlab.THK && p.OVER_FL == strOverFl && p.PLT == "C2" && p.THK_MIN <= tpg.THK && p.THK_MAX >= tpg.THK).FirstOrDefault().LOWER_GRIND_THK;
                    }
                    mySlab.THK = mySlab.THK - decThkDim;
                    mySlab.REM_WGT = mySlab.REM_WGT - (decThkDim / 1000) * tSlab.WID / 1000 * tSlab.REM_LEN / 1000 * ConverDataToDecimal(7.85);
                }
            }

            // First attempt uses mode 0; the later attempts run only while tpg.RATE is still 0
            // after the previous call.
            GetMaxGrp(mySlab, ref tpg, asrollLenStd, 0, OverFLG);

            // 成材率为0时重新计算
            if (tpg.RATE == 0)
            {
                // The same call is repeated only when the group's SLAB_LEN exceeds the slab's
                // remaining length by more than 10.
                if (tpg.SLAB_LEN > tSlab.REM_LEN + 10)
                {
                    GetMaxGrp(mySlab, ref tpg, asrollLenStd, 0, OverFLG);
                }
            }
            if (tpg.RATE == 0)
            {
                // Modes 1 and 2 are tried only on longer slabs, with lower thresholds for widths
                // of 2500 and up. A 2600-wide, 4000-long slab qualifies for mode 1 (over 3200) but
                // not mode 2 (needs over 4800).
                if (tSlab.WID >= 2500 && tSlab.REM_LEN > 3200
                    || tSlab.WID < 2500 && tSlab.REM_LEN > 5000)
                {
                    GetMaxGrp(mySlab, ref tpg, asrollLenStd, 1, OverFLG);

                }
            }
            if (tpg.RATE == 0)
            {
                if (tSlab.WID >= 2500 && tSlab.REM_LEN > 4800
                    || tSlab.WID < 2500 && tSlab.REM_LEN > 7500)
                {
                    GetMaxGrp(mySlab, ref tpg, asrollLenStd, 2, OverFLG);
                }
            }
        }


        /// <summary>
        /// 化学成分匹配设定
        /// </summary>
        /// <param name="tSlab">板坯信息</param>
        /// <param name="prorde">生产合同</param>
        /// <returns>true：通过 false：不通过</returns>
        public static bool ChkChemCom(TB_SLAB tSlab, BP_ORDER_ITEM prorde)
        {
            // Requirements come from the order item; results come from the slab's heat.
            List<QP_QLTY_CHEM> ltQltyChem = glQpQltyChem.Where(p => p.ORD_NO == prorde.ORD_NO && p.ORD_ITEM == prorde.ORD_ITEM).ToList();
            List<QP_CHEM_RSLT> chemRData = glQpChemRslt.Where(p => p.HEAT_NO == tSlab.HEAT_NO).ToList();
            // A heat with no results passes unchecked, and an order item with no requirements also
            // passes.
            if (chemRData.Count == 0)
            {
                return true;
            }

            if (ltQltyChem.Count > 0)
            {
                foreach (QP_QLTY_CHEM itemQP_QLTY_CHEM in ltQltyChem)
                {
                    try
                    {
                        // Each requirement needs at least one result with the same component code
                        // whose value is within min and max inclusive. A 0.10–0.20 requirement
                        // passes on 0.15 and fails on 0.25; any value that fails decimal
                        // conversion refuses the pair.
                        var chemItemData = chemRData.Where(p => Convert.ToDecimal(itemQP_QLTY_CHEM.CHEM_COMP_MIN) <= Convert.ToDecimal(p.CHEM_RSLT) &&
                                                       Convert.ToDecimal(itemQP_QLTY_CHEM.CHEM_COMP_MAX) >= Convert.ToDecimal(p.CHEM_RSLT) && itemQP_QLTY_CHEM.CHEM_COMP_CD == p.CHEM_COMP_CD).ToList();
                        if (chemItemData.Count == 0)
                        {
                            return false;
                        }
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
