/*
 * Extends a plate group (tpg) so that it uses more of its source slab's remaining length. It first
 * looks up a widening allowance and a template piece. It then requires a matching slab-length
 * standard row, and otherwise returns without changing anything. When the leftover slab falls into
 * one of two windows and delivery is due within a week, it appends a copy of the narrowest piece.
 * It then adds extra length in at most one of three regions, and finally snaps SLAB_LEN to the
 * slab's remaining length when it overshoots only slightly. Every change to length is followed by
 * recomputing weight as thk/1000 × wid/1000 × len/1000 × 7.85.
 */
using System;
using System.Linq;
using MES.Interface;
using Google.OrTools.Graph;
using SlabHandle.Enity;
namespace SlabHandle
{
    public partial class SlabCoilControler
    {
        public static void addSPlate(TB_SLAB tSlab, SlabHandle.Enity.TB_PLATE_GRP tpg)
        {
            // The passed slab is swapped for the gltMedSlab entry with the same SLAB_NO, so all
            // later REM_LEN, COM_LEN and THK reads come from that list. If no entry matches, tSlab
            // is null and the first property read throws.
            tSlab = gltMedSlab.Where(p => p.SLAB_NO == tSlab.SLAB_NO).FirstOrDefault();

            // The widening allowance is the MAXI of the first C1/PLATELEN_M011 row whose half-open
            // range [PROD_THK_MIN, PROD_THK_MAX) contains tpg.THK, or 0 when no row fits. It is
            // later subtracted from an added piece's order length.
            decimal dLen = 0;

            // 加宽余量
            dLen = gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M011" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).Count() > 0 ? gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M011" && p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).FirstOrDefault().MAXI : 0;
            TB_PLATE_FIC prod;
            // Pieces matching the group's second width, grade and spec are preferred, and among
            // them the narrowest and then shortest is taken. Otherwise the narrowest piece overall
            // is taken. prod is used only to find the standard row below. An empty CRU_PIEs_TMP
            // gives null, and the query then throws.
            if (tpg.CRU_PIEs_TMP.Where(p => p.ORD_WID == tpg.CAL_WID_2 && p.STLGRD == tpg.STLGRD_2 && p.Order.STDSPEC == tpg.STDSPEC_2).Count() > 0)
            {
                prod = tpg.CRU_PIEs_TMP.Where(p => p.ORD_WID == tpg.CAL_WID_2 && p.STLGRD == tpg.STLGRD_2 && p.Order.STDSPEC == tpg.STDSPEC_2).OrderBy(p => p.ORD_WID).ThenBy(p => p.ORD_LEN).FirstOrDefault();
            }
            else
            {
                prod = tpg.CRU_PIEs_TMP.OrderBy(p => p.ORD_WID).ThenBy(p => p.ORD_LEN).FirstOrDefault();
            }

            // Only a row whose SLAB_THK_MAX equals the slab thickness exactly is taken. A
            // grade-specific row wins over the wildcard "*" row.
            MES.Interface.EP_SLABLEN_STD ed = glEpSlabLenStd.Where(p => p.PLT == "C1" && p.PROD_CD == prod.Order.PROD_CD && p.SLAB_THK_MAX == tSlab.THK && p.SLAB_WID_MIN <= tSlab.WID && p.SLAB_WID_MAX >= tSlab.WID && p.PROD_THK_MIN <= prod.Order.ORD_THK && p.PROD_THK_MAX >= prod.Order.ORD_THK && (p.STLGRD == "*" || p.STLGRD == tSlab.STLGRD)).OrderBy(p => p.STLGRD == "*").FirstOrDefault();
            // With no standard row for this slab and product, the method leaves tpg untouched.
            if (ed == null)
            {
                return;
            }
            decimal decDate;

            // The date seven days ahead is formatted as yyyyMMdd and read as a number. Numeric
            // order then matches calendar order, so CUST_DEL_TO_DATE, which must hold the same
            // form, can be compared with <=.
            decDate = Convert.ToDecimal(DateTime.Now.AddDays(7).ToString("yyyyMMdd"));
            // First window: the slab left after this group lies strictly between 300 and 700 and
            // delivery is due within seven days. The else-if below checks the same window against
            // a fixed 3900 instead of REM_LEN, using a strict < on the date.
            if (tSlab.REM_LEN - tpg.SLAB_LEN < 700 &&
                tSlab.REM_LEN - tpg.SLAB_LEN > 300 &&
                Convert.ToDecimal(tpg.CUST_DEL_TO_DATE) <= decDate)
            {
                // 替换后的长度 机组宽度
                decimal dRH = (tSlab.REM_LEN - tpg.SLAB_LEN) * (1 - ScaleLoss / 100) * tSlab.THK / tpg.CAL_THK;

                // dRH turns leftover slab length into plate length by applying scale loss and the
                // thickness ratio. For example, a 500 leftover with ScaleLoss 1, slab THK 250 and
                // CAL_THK 25 gives 500 × 0.99 × 10 = 4950, which passes the under-5000 check.
                if (dRH < 5000 && dRH > 0)
                {
                    // The added piece goes to M_INFO_2 when that already holds actual pieces, and
                    // otherwise to M_INFO_1.
                    if (tpg.M_INFO_2.M_CRU_PIEs_ACT.Count() > 0)
                    {
                        // OrderBy is stable, so among pieces of equal width the earliest in the
                        // list is the template.
                        TB_PLATE_FIC enB = tpg.CRU_PIEs_TMP.OrderBy(p => p.ORD_WID).FirstOrDefault();
                        TB_PLATE_FIC oeB = new TB_PLATE_FIC();
                        oeB = CopyToModel<TB_PLATE_FIC, TB_PLATE_FIC>(enB);
                        // The order length is dRH minus the allowance, rounded to whole hundreds
                        // with decimal.Round's default to-even rule. For example, 4950 − 30 = 4920
                        // gives 49.2, which becomes 4900, while 4850 gives 48.5, which becomes
                        // 4800.
                        oeB.ORD_LEN = decimal.Round((dRH - dLen) / 100) * 100;
                        // The piece is registered both in the group's piece list and in the chosen
                        // M_INFO list. M_LEN then grows by the unrounded dRH, not by ORD_LEN.
                        tpg.CRU_PIEs_TMP.Add(oeB);
                        tpg.M_INFO_2.M_CRU_PIEs_ACT.Add(oeB);
                        tpg.M_INFO_2.M_LEN += dRH;
                        // Example: M_THK 25, M_WID 2500 and M_LEN 20000 give 0.025 × 2.5 × 20 ×
                        // 7.85 = 9.8125.
                        tpg.M_INFO_2.M_WGT = tpg.M_INFO_2.M_THK / 1000
                                                * (tpg.M_INFO_2.M_WID / 1000)
                                                * (tpg.M_INFO_2.M_LEN / 1000)
                                                * Convert.ToDecimal(7.85);
                        tpg.M_INFO_2.M_SLAB_WGT = tpg.M_INFO_2.M_WGT;
                    }
                    else
                    {
                        TB_PLATE_FIC enB = tpg.CRU_PIEs_TMP.OrderBy(p => p.ORD_WID).FirstOrDefault();
                        TB_PLATE_FIC oeB = CopyToModel<TB_PLATE_FIC, TB_PLATE_FIC>(enB);
                        oeB.ORD_LEN = decimal.Round((dRH - dLen) / 100) * 100;
                        tpg.CRU_PIEs_TMP.Add(oeB);
                        tpg.M_INFO_1.M_CRU_PIEs_ACT.Add(oeB);
                        tpg.M_INFO_1.M_LEN += dRH;
                        tpg.M_INFO_1.M_WGT = tpg.M_INFO_1.M_THK / 1000
                                                * (tpg.M_INFO_1.M_WID / 1000)
                                                * (tpg.M_INFO_1.M_LEN / 1000)
                                                * Convert.ToDecimal(7.85);
                        tpg.M_INFO_1.M_SLAB_WGT = tpg.M_INFO_1.M_WGT;
                    }
                    tpg.MAX_LEN += dRH;
                    tpg.MAX_WGT = tpg.CAL_THK / 1000
                               * (tpg.CAL_WID / 1000)
                               * (tpg.MAX_LEN / 1000)
                               * Convert.ToDecimal(7.85);

                    // SLAB_LEN is rebuilt by inverting the dRH conversion, so it rises by about
                    // the leftover that was consumed.
                    tpg.SLAB_LEN = tpg.MAX_LEN * tpg.CAL_THK / (1 - ScaleLoss / 100) / tSlab.THK;
                }


            }
            else if (3900 - tpg.SLAB_LEN < 700 &&
                     3900 - tpg.SLAB_LEN > 300 &&
                     Convert.ToDecimal(tpg.CUST_DEL_TO_DATE) < decDate)
            {
                // 替换后的长度 机组宽度
                decimal dRH = (3920 - tpg.SLAB_LEN) * (1 - ScaleLoss / 100) * tSlab.THK / tpg.CAL_THK;
                // In this branch dRH is sized from 3920 rather than 3900. For example, SLAB_LEN
                // 3500 converts a 420 gap, so the slab ends slightly past 3900.
                if (dRH < 5000 && dRH > 0)
                {
                    if (tpg.M_INFO_2.M_CRU_PIEs_ACT.Count() > 0)
                    {
                        TB_PLATE_FIC enB = tpg.CRU_PIEs_TMP.OrderBy(p => p.ORD_WID).FirstOrDefault();
                        TB_PLATE_FIC oeB = CopyToModel<TB_PLATE_FIC, TB_PLATE_FIC>(enB);
                        oeB.ORD_LEN = decimal.Round((dRH - dLen) / 100) * 100;
                        tpg.CRU_PIEs_TMP.Add(oeB);
                        tpg.M_INFO_2.M_CRU_PIEs_ACT.Add(oeB);
                        tpg.M_INFO_2.M_LEN += dRH;
                        tpg.M_INFO_2.M_WGT = tpg.M_INFO_2.M_THK / 1000
                                                * (tpg.M_INFO_2.M_WID / 1000)
                                                * (tpg.M_INFO_2.M_LEN / 1000)
                                                * Convert.ToDecimal(7.85);
                        tpg.M_INFO_2.M_SLAB_WGT = tpg.M_INFO_2.M_WGT;
                    }
                    else
                    {
                        TB_PLATE_FIC enB = tpg.CRU_PIEs_TMP.OrderBy(p => p.ORD_WID).FirstOrDefault();
                        TB_PLATE_FIC oeB = CopyToModel<TB_PLATE_FIC, TB_PLATE_FIC>(enB);
                        oeB.ORD_LEN = decimal.Round((dRH - dLen) / 100) * 100;
                        tpg.CRU_PIEs_TMP.Add(oeB);
                        tpg.M_INFO_1.M_CRU_PIEs_ACT.Add(oeB);
                        tpg.M_INFO_1.M_LEN += dRH;
                        tpg.M_INFO_1.M_WGT = tpg.M_INFO_1.M_THK / 1000
                                                * (tpg.M_INFO_1.M_WID / 1000)
                                                * (tpg.M_INFO_1.M_LEN / 1000)
                                                * Convert.ToDecimal(7.85);
                        tpg.M_INFO_1.M_SLAB_WGT = tpg.M_INFO_1.M_WGT;
                    }
                    tpg.MAX_LEN += dRH;
                    tpg.MAX_WGT = tpg.CAL_THK / 1000
                               * (tpg.CAL_WID / 1000)
                               * (tpg.MAX_LEN / 1000)
                               * Convert.ToDecimal(7.85);

                    tpg.SLAB_LEN = tpg.MAX_LEN * tpg.CAL_THK / (1 - ScaleLoss / 100) / tSlab.THK;
                }

            }


            // COM_LEN is cleared so that it only carries an amount when one of the regions below,
            // or the final clamp, sets it.
            tpg.COM_LEN = 0;
            #region 1、没到正常定尺，板坯还能满足用
            // Region 1 applies when the leftover, measured after any piece added above, is
            // positive but below the slab's COM_LEN, and REM_LEN is at most 4300 or at least 5900.
            // Regions 1–3 are exclusive: if region 1's outer test holds but its inner test fails,
            // regions 2 and 3 are skipped.
            if (tSlab.REM_LEN - tpg.SLAB_LEN < tSlab.COM_LEN &&
                tSlab.REM_LEN - tpg.SLAB_LEN > 0 &&
                (tSlab.REM_LEN <= 4300 || tSlab.REM_LEN >= 5900)
                )
            {
                // If no SLABDESIGN003 row exists, FirstOrDefault returns null and reading MAXI
                // throws.
                decimal dMaxLen = gltEpSlabDesign.Where(p => p.PLT == "C1" && p.APLY_ITEM == "SLABDESIGN003").FirstOrDefault().MAXI;
                // 替换后的长度 机组宽度
                decimal dRH = (tSlab.REM_LEN - tpg.SLAB_LEN) * (1 - ScaleLoss / 100) * tSlab.THK / tpg.CAL_THK;

                // Extension is refused if it would push MAX_LEN to dMaxLen or beyond, or when a
                // slab thicker than 150 has more than 8800 remaining.
                if (tpg.MAX_LEN + dRH < dMaxLen && !(tSlab.THK > 150 && tSlab.REM_LEN > 8800))
                {
                    // Unlike the piece step, length goes to M_INFO_1 only when it has pieces and
                    // M_INFO_2 has none. Every other case, including both being empty, goes to
                    // M_INFO_2.
                    if (tpg.M_INFO_1.M_CRU_PIEs_ACT.Count() > 0 && tpg.M_INFO_2.M_CRU_PIEs_ACT.Count() == 0)
                    {
                        tpg.M_INFO_1.M_LEN += dRH;
                        tpg.M_INFO_1.M_WGT = tpg.M_INFO_1.M_THK / 1000
                                                * (tpg.M_INFO_1.M_WID / 1000)
                                                * (tpg.M_INFO_1.M_LEN / 1000)
                                                * Convert.ToDecimal(7.85);
                        tpg.M_INFO_1.M_SLAB_WGT = tpg.M_INFO_1.M_WGT;
                    }
                    else
                    {
                        tpg.M_INFO_2.M_LEN += dRH;
                        tpg.M_INFO_2.M_WGT = tpg.M_INFO_2.M_THK / 1000
                                                * (tpg.M_INFO_2.M_WID / 1000)
                                                * (tpg.M_INFO_2.M_LEN / 1000)
                                                * Convert.ToDecimal(7.85);
                        tpg.M_INFO_2.M_SLAB_WGT = tpg.M_INFO_2.M_WGT;
                    }
                    tpg.MAX_LEN += dRH;
                    tpg.COM_LEN = dRH;
                    // Here the whole remainder is used, so SLAB_LEN is set directly rather than
                    // back-calculated.
                    tpg.SLAB_LEN = tSlab.REM_LEN;

                    tpg.MAX_WGT = tpg.CAL_THK / 1000
                               * (tpg.CAL_WID / 1000)
                               * (tpg.MAX_LEN / 1000)
                               * Convert.ToDecimal(7.85);
                }
            }
            #endregion

            #region 2 、满足一个优转满足。
            else if (tSlab.REM_LEN - tpg.SLAB_LEN < 4300 + tSlab.COM_LEN &&
                    tSlab.REM_LEN - tpg.SLAB_LEN > 4300)
            {
                // 替换后的长度 机组宽度
                decimal dRH = (tSlab.REM_LEN - tpg.SLAB_LEN - 4300) * (1 - ScaleLoss / 100) * tSlab.THK / tpg.CAL_THK;

                // Region 2 applies when the leftover exceeds 4300 by less than COM_LEN. Only the
                // excess is absorbed, so 4300 of slab stays free. For example, REM_LEN 10000,
                // SLAB_LEN 5500 and COM_LEN 300 give an excess of 200. Unlike region 1, it has no
                // dMaxLen check.
                if (tpg.M_INFO_1.M_CRU_PIEs_ACT.Count() > 0 && tpg.M_INFO_2.M_CRU_PIEs_ACT.Count() == 0)
                {
                    tpg.M_INFO_1.M_LEN += dRH;
                    tpg.M_INFO_1.M_WGT = tpg.M_INFO_1.M_THK / 1000
                                            * (tpg.M_INFO_1.M_WID / 1000)
                                            * (tpg.M_INFO_1.M_LEN / 1000)
                                            * Convert.ToDecimal(7.85);
                    tpg.M_INFO_1.M_SLAB_WGT = tpg.M_INFO_1.M_WGT;
                }
                else
                {
                    tpg.M_INFO_2.M_LEN += dRH;
                    tpg.M_INFO_2.M_WGT = tpg.M_INFO_2.M_THK / 1000
                                            * (tpg.M_INFO_2.M_WID / 1000)
                                            * (tpg.M_INFO_2.M_LEN / 1000)
                                            * Convert.ToDecimal(7.85);
                    tpg.M_INFO_2.M_SLAB_WGT = tpg.M_INFO_2.M_WGT;
                }
                tpg.MAX_LEN += dRH;
                tpg.COM_LEN = dRH;
                tpg.SLAB_LEN = tpg.MAX_LEN * tpg.CAL_THK / (1 - ScaleLoss / 100) / tSlab.THK;
                tpg.MAX_WGT = tpg.CAL_THK / 1000
                           * (tpg.CAL_WID / 1000)
                           * (tpg.MAX_LEN / 1000)
                           * Convert.ToDecimal(7.85);
            }
            #endregion

            #region 3、 薄试制 低于3900则一定满足。
            else if (tpg.SLAB_LEN < 3900 &&
                     3900 - tpg.SLAB_LEN < tSlab.COM_LEN)
            {
                // 替换后的长度 机组宽度
                decimal dRH = (3910 - tpg.SLAB_LEN) * (1 - ScaleLoss / 100) * tSlab.THK / tpg.CAL_THK;

                // Region 3 applies when SLAB_LEN is under 3900 and the gap is smaller than
                // COM_LEN; the group is stretched to 3910 of slab. For example, SLAB_LEN 3800 with
                // COM_LEN 200 has a gap of 100 and converts 110.
                if (tpg.M_INFO_1.M_CRU_PIEs_ACT.Count() > 0 && tpg.M_INFO_2.M_CRU_PIEs_ACT.Count() == 0)
                {
                    tpg.M_INFO_1.M_LEN += dRH;
                    tpg.M_INFO_1.M_WGT = tpg.M_INFO_1.M_THK / 1000
                                            * (tpg.M_INFO_1.M_WID / 1000)
                                            * (tpg.M_INFO_1.M_LEN / 1000)
                                            * Convert.ToDecimal(7.85);
                    tpg.M_INFO_1.M_SLAB_WGT = tpg.M_INFO_1.M_WGT;
                }
                else
                {
                    tpg.M_INFO_2.M_LEN += dRH;
                    tpg.M_INFO_2.M_WGT = tpg.M_INFO_2.M_THK / 1000
                                            * (tpg.M_INFO_2.M_WID / 1000)
                                            * (tpg.M_INFO_2.M_LEN / 1000)
                                            * Convert.ToDecimal(7.85);
                    tpg.M_INFO_2.M_SLAB_WGT = tpg.M_INFO_2.M_WGT;
                }
                tpg.MAX_LEN += dRH;
                tpg.COM_LEN = dRH;
                tpg.SLAB_LEN = tpg.MAX_LEN * tpg.CAL_THK / (1 - ScaleLoss / 100) / tSlab.THK;

                tpg.MAX_WGT = tpg.CAL_THK / 1000
                           * (tpg.CAL_WID / 1000)
                           * (tpg.MAX_LEN / 1000)
                           * Convert.ToDecimal(7.85);
            }
            #endregion


            #region 4、小于部门线设计长度时，有些同管理需要强制设计长度，超部门线设计长度

            // This runs after any of the steps above. When SLAB_LEN overshoots REM_LEN by less
            // than AddLen, the group is clamped to the slab's remainder.
            if (tpg.SLAB_LEN - tSlab.REM_LEN < AddLen && tpg.SLAB_LEN - tSlab.REM_LEN > 0)
            {
                // COM_LEN becomes negative here, equal to the overshoot times the thickness ratio,
                // and no scale loss is applied to it.
                tpg.COM_LEN = (tSlab.REM_LEN - tpg.SLAB_LEN) * tSlab.THK / tpg.CAL_THK;
                tpg.SLAB_LEN = tSlab.REM_LEN;
                // MAX_LEN and MAX_WGT are recomputed from the clamped slab length, while the
                // M_INFO lengths and weights keep their earlier values.
                tpg.MAX_LEN = tpg.SLAB_LEN * (1 - ScaleLoss / 100) * tSlab.THK / tpg.CAL_THK;
                tpg.MAX_WGT = tpg.CAL_THK / 1000
                           * (tpg.CAL_WID / 1000)
                           * (tpg.MAX_LEN / 1000)
                           * Convert.ToDecimal(7.85);
                tpg.SLAB_LEN = tSlab.REM_LEN;
            }
            #endregion
        }
    }
}
