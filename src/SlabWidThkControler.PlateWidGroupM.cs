/*
 * Builds paired plate groups for one slab: each eligible plate group is matched against every
 * other eligible group, and when the thickness, length, width and standard checks pass, the
 * leading pieces of the two groups are merged side by side into one new TB_PLATE_GRP. Candidates
 * come from ltTbPlateUseGrp. The filters read the shared lookup lists glCpTelmerexChmcSl,
 * gLTB_ONLY_TYPE, gltChmc and gltEpPlateWidStd. New groups are collected locally and appended to
 * the shared gltTbPlateUseGrp only after the whole scan completes. Any exception is logged and
 * ends the pass with nothing appended.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SlabHandle;
using log4net;
using Google.OrTools.ConstraintSolver;
using SlabHandle.Enity;
namespace SlabHandle
{
 public partial class SlabWidThkControler
    {
        /// <summary>
        /// M组模型
        /// </summary>
        /// <param name="ltTbPlateUseGrp"></param>
        /// <param name="tSlab"></param>
        public static void SetPlateWidGroupM(IList<TB_PLATE_GRP> ltTbPlateUseGrp, TB_SLAB tSlab)
        {
            // The whole pairing pass runs inside one try block, so a failure on any pair abandons
            // every pair built so far.
            try
            {
                // Collects the combined groups so that gltTbPlateUseGrp is only changed once the
                // scan has finished without an exception.
                var ltnew = new List<TB_PLATE_GRP>();
                // Suffix counter for the combined PL_CD. It runs over all base groups, so pairs
                // whose codes add up to the same sum still get different suffixes.
                decimal num1 = 0;

                if (ltTbPlateUseGrp.Count > 200)//规划数据多于200的话，按照交货期升序并只取200个
                {
                    // Only the local reference is replaced here, so the caller's list keeps all
                    // its groups. The scan cost grows with the square of the count, and this caps
                    // it at 200 × 200 pairs.
                    ltTbPlateUseGrp = ltTbPlateUseGrp.OrderBy(p => p.CUST_DEL_TO_DATE).Take(200).ToList();
                }


                // Both loops walk the same list in ascending CAL_WID. A pair A,B is therefore
                // tried twice, once with each group as the outer one, and each direction that
                // passes adds its own group.
                foreach (var glt in ltTbPlateUseGrp.OrderBy(p => p.CAL_WID).ToList())
                {

                    // Standard rows for plant C2 and the slab's steel grade whose thickness band
                    // (exclusive lower, inclusive upper) holds this group's thickness. They supply
                    // CLASS_FL and STL_SEQ for the standard checks below.
                    var ltChmcSl = glCpTelmerexChmcSl.Where(p => p.ZZ_PLT == "C2" && p.STLGRD == tSlab.STLGRD && p.THK_MIN < glt.THK && p.THK_MAX >= glt.THK).ToList();

                    // The first piece not flagged OVER_FLG "1"-style, that is the first with
                    // OVER_FLG "0", stands for the whole group in the pairing. Only this piece's
                    // sizes are combined.
                    var Tb_PlateFic = glt.CRU_PIEs.Where(p => p.OVER_FLG == "0").FirstOrDefault();

                    // Groups whose leading order has SIZE_KND "02" never take part in pairing.
                    if (Tb_PlateFic.Order.SIZE_KND == "02")
                    {
                        continue;
                    }
                    // With a slab thicker than 360, a group that is both 2100 or wider and thicker
                    // than 50 is left out.
                    if (tSlab.THK > 360 && glt.WID >= 2100 && glt.THK > 50)
                        continue;



                    // Grade and size combinations listed in gLTB_ONLY_TYPE (inclusive width and
                    // thickness ranges) are never paired.
                    if (gLTB_ONLY_TYPE.Where(p => p.STLGRD == glt.STLGRD && p.ORD_WID_MAX >= glt.WID && p.ORD_WID_MIN <= glt.WID &&
                                                 p.ORD_THK_MAX >= glt.THK && p.ORD_THK_MIN <= glt.THK).Count() > 0)
                    {
                        continue;
                    }

                    // These two grade checks skip a group whose grade detail contains any listed
                    // text once its width exceeds the limit: above 1800 for the first list, 2000
                    // or more for the second.
                    if (gltChmc.Where(p => p.STLGRD == glt.STLGRD && (p.STEEL_GRD_DETAIL.Contains("P690") ||
                      p.STEEL_GRD_DETAIL.Contains("Q690"))).Count() > 0 && glt.WID > 1800)
                        continue;


                    if (gltChmc.Where(p => p.STLGRD == glt.STLGRD && (p.STEEL_GRD_DETAIL.Contains("1E1006") ||
                      p.STEEL_GRD_DETAIL.Contains("1E0170") || p.STEEL_GRD_DETAIL.Contains("1E1839") || p.STEEL_GRD_DETAIL.Contains("Q345qD"))).Count() > 0 &&
                      glt.WID >= 2000)
                        continue;

                    // A group with a G1 or G2 standard and any FLG_GB "1" order is not used as the
                    // outer group. The inner loop repeats this test for partners.
                    if ((glt.STDSPEC.StartsWith("G1") || glt.STDSPEC.StartsWith("G2")) && glt.CRU_PIEs.Where(p => p.Order.FLG_GB == "1").Count() > 0)
                    {
                        continue;
                    }

                    // For these four grades a group qualifies only without ABS in its standard and
                    // with thickness below 70 and width below 1800.
                    if (glt.STLGRD == "B06155L3CUA" || glt.STLGRD == "B06155L3CUB" || glt.STLGRD == "B09150EHJCF" || glt.STLGRD == "B09151EHJCF")
                    {
                        if (glt.STDSPEC.Contains("ABS") || !(glt.THK < 70 && glt.WID < 1800))
                            continue;
                    }







                    {
                        {


                            // The partner scan applies the same exclusions to lt as the outer loop
                            // applied to glt, plus the pair-specific checks that follow.
                            foreach (var lt in ltTbPlateUseGrp.OrderBy(p => p.CAL_WID).ToList())
                            {


                                if (tSlab.THK > 360 && lt.WID >= 2100 && lt.THK > 50)
                                    continue;//大钢锭不与超宽板合并

                                if (gltChmc.Where(p => p.STLGRD == lt.STLGRD && (p.STEEL_GRD_DETAIL.Contains("P690") ||
                              p.STEEL_GRD_DETAIL.Contains("Q690"))).Count() > 0 && lt.WID > 1800)
                                    continue;

                                // Skips the pair when exactly one of the two groups has an FLG_GB
                                // "1" order. Both groups must have such orders or both must have
                                // none.
                                if (!(glt.CRU_PIEs.Where(p => p.Order.FLG_GB == "1").Count() <= 0 || lt.CRU_PIEs.Where(p => p.Order.FLG_GB == "1").Count() != 0) ||
                                    (glt.CRU_PIEs.Where(p => p.Order.FLG_GB == "1").Count() == 0 && lt.CRU_PIEs.Where(p => p.Order.FLG_GB == "1").Count() > 0))
                                {
                                    continue;
                                }

                                if (gLTB_ONLY_TYPE.Where(p => p.STLGRD == lt.STLGRD && p.ORD_WID_MAX >= lt.WID && p.ORD_WID_MIN <= lt.WID &&
                                                            p.ORD_THK_MAX >= lt.THK && p.ORD_THK_MIN <= lt.THK).Count() > 0)
                                {
                                    continue;
                                }
                                if (gltChmc.Where(p => p.STLGRD == lt.STLGRD && (p.STEEL_GRD_DETAIL.Contains("1E1006") ||
                                 p.STEEL_GRD_DETAIL.Contains("1E0170") || p.STEEL_GRD_DETAIL.Contains("1E1839") || p.STEEL_GRD_DETAIL.Contains("Q345qD"))).Count() > 0
                                 && lt.WID >= 2000)
                                    continue;



                                if ((lt.STDSPEC.StartsWith("G1") || lt.STDSPEC.StartsWith("G2")) && lt.CRU_PIEs.Where(p => p.Order.FLG_GB == "1").Count() > 0)
                                {
                                    continue;
                                }

                                if (lt.STLGRD == "B06155L3CUA" || lt.STLGRD == "B06155L3CUB" || lt.STLGRD == "B09150EHJCF" || lt.STLGRD == "B09151EHJCF")
                                {
                                    if (lt.STDSPEC.Contains("ABS") || !(lt.THK < 70 && lt.WID < 1800))
                                        continue;
                                }

                                var par = new TB_PLATE_GRP();

                                // Copy of the outer group. Its CRU_PIEs and thickness range feed
                                // the checks below, and it is replaced by a fresh group if the
                                // pair is accepted.
                                par = glt.DeepCopy();

                                // Partner's leading piece, chosen the same way as Tb_PlateFic.
                                var Tb_PlateFic1 = lt.CRU_PIEs.Where(p => p.OVER_FLG == "0").FirstOrDefault();
                                if (Tb_PlateFic1.Order.SIZE_KND == "02")
                                {
                                    continue;
                                }

                                // An outer group with TRIM_FL "4" needs a partner with "4". The
                                // reverse direction is not checked.
                                if (glt.TRIM_FL == "4" && lt.TRIM_FL != "4")
                                {
                                    continue;
                                }

                                //判断组合宽度是否大于4500
                                if (Tb_PlateFic.ORD_WID + Tb_PlateFic1.ORD_WID > 4500)
                                {
                                    // The two order widths may add up to at most 4500. For example
                                    // 2200 + 2300 passes and gives a combined ORD_WID of 4505.
                                    continue;
                                }

                                if (lt.GRP_ID == glt.GRP_ID)
                                {
                                    // Prevents pairing a group with itself.
                                    continue;
                                }
                                //计算板厚范围是否重合
                                var min = par.THK_MIN > lt.THK_MIN ? par.THK_MIN : lt.THK_MIN;
                                // min and max bound the overlap of the two thickness ranges. For
                                // example 10–20 and 15–25 give 15–20.
                                var max = par.THK_MAX < lt.THK_MAX ? par.THK_MAX : lt.THK_MAX;

                                // Identical ranges are accepted directly. Otherwise the overlap
                                // must be at least the converted 0.6 and the ranges must not be
                                // disjoint.
                                if (par.THK_MIN != lt.THK_MIN || par.THK_MAX != lt.THK_MAX)
                                {
                                    if (max - min < ConverDataToDecimal(0.6m) || glt.THK_MAX < lt.THK_MIN || glt.THK_MIN > lt.THK_MAX)
                                    {
                                        continue;
                                    }
                                }

                                //板厚范围重合时，两张板的实绩板厚相差不超过0.6，且长度相差不超过2000
                                if (glt.THK - ConverDataToDecimal(0.6m) <= lt.THK && glt.THK + ConverDataToDecimal(0.6m) >= lt.THK
                                    && Tb_PlateFic1.ORD_LEN >= Tb_PlateFic.ORD_LEN - 2000 && Tb_PlateFic1.ORD_LEN <= Tb_PlateFic.ORD_LEN
                                    )
                                {
                                    // The pair also needs actual thicknesses within 0.6 of each
                                    // other, and the partner's length between the outer length
                                    // minus 2000 and the outer length. For an outer length of
                                    // 10000 that means 8000–10000.
                                    var strCLASS_FL = string.Empty;

                                    // CLASS_FL of the outer group's standard, or empty when that
                                    // standard has no row. Every later standard lookup is
                                    // restricted to this class.
                                    if (ltChmcSl.Where(q => q.STDSPEC == glt.STDSPEC).Count() > 0)
                                    {
                                        strCLASS_FL = ltChmcSl.Where(q => q.STDSPEC == glt.STDSPEC).FirstOrDefault().CLASS_FL;
                                    }

                                    // IsOK is set by either of two tests, and the pair is built if
                                    // at least one passes.
                                    bool IsOK = false;

                                    //成品标准全部一样
                                    if (par.CRU_PIEs.GroupBy(p => p.Order.STDSPEC).Count() == 1 && lt.STDSPEC == glt.STDSPEC && lt.ChkDiffStdl == "1")
                                    {
                                        //需要同时计算同一钢种、同一成品标准
                                        IsOK = true;
                                    }

                                    // Second test: every outer piece's standard and the partner's
                                    // standard must have a row in the same class.
                                    if (par.CRU_PIEs.All(p => ltChmcSl.Where(q => q.STDSPEC == p.Order.STDSPEC && q.CLASS_FL == strCLASS_FL).Count() > 0)
                                                 && ltChmcSl.Where(q => q.STDSPEC == lt.STDSPEC && q.CLASS_FL == strCLASS_FL).Count() > 0)
                                    {
                                        var stl_seq = ltChmcSl.Where(q => q.STDSPEC == lt.STDSPEC && q.CLASS_FL == strCLASS_FL).FirstOrDefault().STL_SEQ;

                                        foreach (var tpf in par.CRU_PIEs)
                                        {
                                            // Reduces stl_seq to the smallest STL_SEQ among the
                                            // partner's standard and all outer pieces' standards.
                                            // For example, seqs 3, 1 and 2 leave 1.
                                            stl_seq = ltChmcSl.Where(p => p.STDSPEC == tpf.Order.STDSPEC && p.CLASS_FL == strCLASS_FL).FirstOrDefault().STL_SEQ
                                                      > stl_seq ? stl_seq : ltChmcSl.Where(p => p.STDSPEC == tpf.Order.STDSPEC && p.CLASS_FL == strCLASS_FL).FirstOrDefault().STL_SEQ;
                                        }
                                        // Accepts when the partner's standard holds the lowest
                                        // sequence and the partner's ChkDiffStdl is "1".
                                        if (stl_seq == ltChmcSl.Where(q => q.STDSPEC == lt.STDSPEC && q.CLASS_FL == strCLASS_FL).FirstOrDefault().STL_SEQ && lt.ChkDiffStdl == "1")
                                        {
                                            IsOK = true;
                                        }
                                        // Also accepts when any outer piece holding the lowest
                                        // sequence passes ChkDiffStdl for this slab.
                                        if (par.CRU_PIEs.Where(p => ltChmcSl.Where(q => q.STDSPEC == p.Order.STDSPEC && q.CLASS_FL == strCLASS_FL).FirstOrDefault().STL_SEQ == stl_seq
                                        && ChkDiffStdl(tSlab, p.Order)).Count() > 0)
                                        {
                                            IsOK = true;
                                        }
                                    }

                                    if (IsOK)
                                    {
                                        TB_PLATE_FIC tpf = new TB_PLATE_FIC();

                                        // The combined piece starts as a copy of the outer leading
                                        // piece, so its order data, length and thickness come from
                                        // that side.
                                        tpf = CopyToModel<TB_PLATE_FIC, TB_PLATE_FIC>(Tb_PlateFic);
                                        // Side-by-side width plus 5. For example 2000 + 2400 gives
                                        // 4405.
                                        tpf.ORD_WID = Tb_PlateFic.ORD_WID + Tb_PlateFic1.ORD_WID + 5m;
                                        tpf.PL_CDs = new List<string>();
                                        tpf.PL_CDs.Add(Tb_PlateFic.PL_CD);
                                        tpf.PL_CDs.Add(Tb_PlateFic1.PL_CD);
                                        // Codes that convert to 100 and 205 with the counter at 0
                                        // give "3050". The counter advances after each use.
                                        tpf.PL_CD = (ConverDataToDecimal(Tb_PlateFic.PL_CD) + ConverDataToDecimal(Tb_PlateFic1.PL_CD)).ToString() + num1++;


                                        // The accepted pair becomes a new group holding only the
                                        // combined piece. The two source pieces are kept as copies
                                        // in tpflist.
                                        par = new TB_PLATE_GRP();
                                        par.CRU_PIEs = new List<TB_PLATE_FIC>();
                                        tpf.tpflist = new List<TB_PLATE_FIC>();
                                        var Tb_PlateFic2 = CopyToModel<TB_PLATE_FIC, TB_PLATE_FIC>(Tb_PlateFic);
                                        var par1 = CopyToModel<TB_PLATE_FIC, TB_PLATE_FIC>(Tb_PlateFic1);
                                        tpf.tpflist.Add(Tb_PlateFic2);
                                        tpf.tpflist.Add(par1);
                                        par.CRU_PIEs.Add(tpf);
                                        par.STLGRD = tpf.Order.STLGRD;
                                        par.STDSPEC_STLGRD = tpf.Order.STDSPEC_STLGRD;

                                        par.WID = tpf.ORD_WID;

                                        par.THK = tpf.ORD_THK;
                                        // The stored thickness range is the overlap computed
                                        // above, not either group's own range.
                                        par.THK_MAX = max;
                                        par.THK_MIN = min;
                                        par.XY_FLG = tpf.Order.XY_FLG;
                                        par.STDSPEC = tpf.Order.STDSPEC;
                                        par.VAC_FLG = tpf.Order.VAC_FLG;
                                        par.SIZE_KND = tpf.Order.SIZE_KND;
                                        par.TRIM_FL = tpf.Order.TRIM_FL;
                                        // Edge margin for the combined width, taken from the first
                                        // C2 width-standard row (ordered by STLGRD descending)
                                        // whose half-open thickness, width and slab-thickness
                                        // bands match. It falls back to 85 when no row matches.
                                        decimal WID_MRGIN = gltEpPlateWidStd.Where(p => p.PLT == "C2" && p.PROD_CD == tpf.Order.PROD_CD && p.TRIM_FL == tpf.Order.TRIM_FL && p.THK_MIN <= tpf.ORD_THK &&
                                                                     p.THK_MAX > tpf.ORD_THK && p.WID_MIN <= tpf.ORD_WID && p.WID_MAX > tpf.ORD_WID && (p.STLGRD == "*" || p.STLGRD == tpf.STLGRD)
                                                                     && p.PLTHK_MIN <= tSlab.THK && p.PLTHK_MAX > tSlab.THK).Count() > 0
                                                      ? gltEpPlateWidStd.Where(p => p.PLT == "C2" && p.PROD_CD == tpf.Order.PROD_CD && p.TRIM_FL == tpf.Order.TRIM_FL && p.THK_MIN <= tpf.ORD_THK &&
                                                                     p.THK_MAX > tpf.ORD_THK && p.WID_MIN <= tpf.ORD_WID && p.WID_MAX > tpf.ORD_WID && (p.STLGRD == "*" || p.STLGRD == tpf.STLGRD)
                                                                     && p.PLTHK_MIN <= tSlab.THK && p.PLTHK_MAX > tSlab.THK).OrderByDescending(p => p.STLGRD).FirstOrDefault().WID_MARGIN : new decimal(85);
                                        par.WID_MRGIN = WID_MRGIN;
                                        // Adds 5 once more, so the 4405 example gets a CAL_WID of
                                        // 4410.
                                        par.CAL_WID = tpf.ORD_WID + 5;
                                        // Uses the larger of the two orders' SetThkMin results.
                                        par.CAL_THK = SetThkMin(Tb_PlateFic.Order) > SetThkMin(Tb_PlateFic1.Order) ? SetThkMin(Tb_PlateFic.Order) : SetThkMin(Tb_PlateFic1.Order);
                                        ltnew.Add(par);
                                    }
                                }

                            }
                        }

                    }


                }


                // Appends every accepted pair to the shared list only after both loops finish.
                foreach (var par in ltnew)
                {
                    gltTbPlateUseGrp.Add(par);
                }
            }
            catch (Exception ex)
            {
                // Logs the exception and returns. Pairs built before the failure are dropped
                // because they were never appended.
                logger.Error(ex);
            }
        }
    }
}
