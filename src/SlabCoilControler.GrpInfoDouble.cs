/*
 * Splits a slab's candidate plates into rolling groups. It hands plate codes and encoded lengths
 * to the OR_T.Main solver, then turns the plates it picks into groups with lengths, margins,
 * weight and slab length. ThkGrp works inside one thickness group: it takes crop allowances off
 * the remaining length, asks the solver for a fit and walks the picks widest first. It opens a new
 * group whenever a plate belongs to another thickness group or would push the piece past the
 * hot-cut maximum, and calls itself with a shorter length while the groups need more than the slab
 * can give. GrpInfoDouble joins two groups side by side, builds its own solver input, fills the
 * group figures and, when Flag is set, retries once with a length taken from a 4300 slab. Both
 * read the shared static lookup lists and ScaleLoss.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SlabHandle.Enity;
using System.Collections;
using Newtonsoft.Json;

namespace SlabHandle
{
    public partial class SlabCoilControler
    {
        
        /// <summary>
        /// 获取板坯宽度
        /// </summary>
        public static decimal CAL_WID { get; set; }

        /// <summary>
        /// 厚度分组算法
        /// </summary>
        public static void ThkGrp(TB_PLATE_GRP_THKGRP tpgt, TB_SLAB tSlab, decimal REM_LEN, List<TB_PLATE_FIC> CRU_PIEs, StringBuilder strKey, StringBuilder strValue)
        {

            // The three slots hold plate codes, encoded lengths and the match length, each wrapped
            // in braces as OR_T.Main expects.
            string[] args = new string[3];

            // intMinLen and intMaxRmgn are filled through ref by every GetPieceLen call, so they
            // always hold the figures of the latest call, and these are then copied into CAL_LEN,
            // HEAD_LEN and TAIL_LEN.
            decimal intMinLen = decimal.Zero;

            // 热切最大余量
            decimal intMaxRmgn = decimal.Zero;

            // Reset on every call, recursive ones included, so a retry with a shorter length
            // replaces the groups from the earlier attempt instead of adding to them.
            tpgt.GRP_TMP = new List<TB_PLATE_GRP>();

            // 获取热切最大长度
            decimal intMaxLen = gltEpSlabDesign.Where(p => p.PLT == "C1" && p.APLY_ITEM == "SLABDESIGN008").FirstOrDefault().MAXI;

            // 在钢板对应的厚度范围内取值
            // 定尺前切余量
            decimal intHeadCrop = gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M007" && p.PROD_THK_MIN <= Convert.ToDecimal(tpgt.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpgt.THK)).Count() > 0 ?
                    gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M007" && p.PROD_THK_MIN <= Convert.ToDecimal(tpgt.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpgt.THK)).FirstOrDefault().MAXI : decimal.Zero;

            // 定尺后切余量
            decimal intTailCrop = gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M008" && p.PROD_THK_MIN <= Convert.ToDecimal(tpgt.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpgt.THK)).Count() > 0 ?
                    gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M008" && p.PROD_THK_MIN <= Convert.ToDecimal(tpgt.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpgt.THK)).FirstOrDefault().MAXI : decimal.Zero;

            // 端部切余量
            decimal intEndCrop = gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M010" && p.PROD_THK_MIN <= Convert.ToDecimal(tpgt.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpgt.THK)).Count() > 0 ?
                    gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M010" && p.PROD_THK_MIN <= Convert.ToDecimal(tpgt.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpgt.THK)).FirstOrDefault().MAXI : decimal.Zero;

            // 此时板剩余减去切余量
            REM_LEN = REM_LEN - intHeadCrop - intTailCrop - intEndCrop;

            // 分配后的钢板集合
            List<TB_PLATE_FIC> CRU_PIEs_TMP = new List<TB_PLATE_FIC>();

            // 调用加载钢板算法
            if (strKey.Length > 0)
            {
                // 第一个参数是KEY
                args[0] = "{" + strKey.ToString().Substring(0, strKey.Length - 1) + "}";
                // 第二个参数是VALUE
                args[1] = "{" + strValue.ToString().Substring(0, strValue.Length - 1) + "}";
                // 第三个参数是MATCHLEN  Round:四舍五入
                args[2] = "{" + (Math.Round(REM_LEN) * 1000000).ToString() + "}";

                // The key and value lists come from the caller and only lose their trailing comma
                // here, so the caller must append one comma-terminated entry per plate, in
                // matching order. The match length is the crop-reduced REM_LEN rounded and scaled,
                // e.g. 12345.6 becomes 12346 and then 12346000000. The first value of the result
                // is read as the list of chosen plate codes.
                var result = OR_T.Main(args);

                // 钢卷号
                foreach (var strRowNum in result.Values.First())
                {
                    // Each chosen code is mapped back to its plate object in CRU_PIEs. ROLL_THK is
                    // written on that shared object, so the caller and any recursive call see the
                    // new value.
                    CRU_PIEs_TMP.Add(CRU_PIEs.Where(e => e.PL_CD == strRowNum).FirstOrDefault());
                    CRU_PIEs.Where(e => e.PL_CD == strRowNum).FirstOrDefault().ROLL_THK = SetThkMin(CRU_PIEs.Where(e => e.PL_CD == strRowNum).FirstOrDefault().Order);
                }
                if (CRU_PIEs_TMP.Count() > 0)
                {
                    // Holds the piece length measured with the plate just tried, which is compared
                    // with the hot-cut maximum.
                    decimal decMaxPieLen = Convert.ToDecimal("0");

                    // 材料分组
                    TB_PLATE_GRP tpg = tpgt.THK_GRP.Where(p => p.CRU_PIEs.Contains(CRU_PIEs_TMP.OrderByDescending(q => q.ORD_WID).ThenByDescending(f => f.ORD_LEN).FirstOrDefault())).FirstOrDefault().DeepCopy();

                    tpg.CRU_PIEs_TMP = new List<TB_PLATE_FIC>();
                    tpg.CRU_PIEs_ACT = new List<TB_PLATE_FIC>();

                    // Uses the same width-then-length order that chose the first group's source,
                    // so the first plate handled is a member of that group.
                    foreach (TB_PLATE_FIC tpf in CRU_PIEs_TMP.OrderByDescending(p => p.ORD_WID).ThenByDescending(p => p.ORD_LEN))
                    {
                        tpg.CRU_PIEs_TMP.Add(tpf);

                        // The plate is added first and the length measured afterwards, so the
                        // check below sees the group as it would be with this plate.
                        decMaxPieLen = GetPieceLen(tSlab, tpg, ref intMinLen, ref intMaxRmgn);

                        // The current group is closed when the plate is not in the copied group's
                        // CRU_PIEs, because it comes from another thickness group, or when adding
                        // it would exceed intMaxLen. The plate is taken out, the length is
                        // recomputed without it and the group is stored. A new group then starts
                        // with this plate alone.
                        if (tpg.CRU_PIEs.Where(p => p.PL_CD == tpf.PL_CD).Count() == 0 || decMaxPieLen > intMaxLen)
                        {
                            tpg.CRU_PIEs_TMP.Remove(tpf);

                            // 最大头尾余量
                            tpg.MAX_LEN = GetPieceLen(tSlab, tpg, ref intMinLen, ref intMaxRmgn);

                            tpgt.GRP_TMP.Add(tpg);

                            tpg = new TB_PLATE_GRP();
                            // The new group copies the thickness group that holds this plate, but
                            // its temporary and actual plate lists are emptied so only plates
                            // picked by the solver are counted.
                            tpg = tpgt.THK_GRP.Where(p => p.CRU_PIEs.Contains(tpf)).FirstOrDefault().DeepCopy();
                            tpg.CRU_PIEs_TMP = new List<TB_PLATE_FIC>();
                            tpg.CRU_PIEs_ACT = new List<TB_PLATE_FIC>();

                            // A group started here holds this single plate even if its own length
                            // exceeds intMaxLen, since nothing checks it again.
                            tpg.CRU_PIEs_TMP.Add(tpf);
                        }

                        // 以pg阈最厚钢板为组定量
                        tpg.CAL_THK = tpg.CRU_PIEs_TMP.Max(p => p.ROLL_THK);

                        // 最大头尾余量
                        tpg.MAX_LEN = GetPieceLen(tSlab, tpg, ref intMinLen, ref intMaxRmgn);

                        // 头部余量
                        tpg.HEAD_LEN = intMaxRmgn;

                        // 实际长度
                        tpg.CAL_LEN = intMinLen;

                        // 尾部余量
                        tpg.TAIL_LEN = intMaxRmgn;

                        // All group figures are recomputed after every plate, so they describe the
                        // group as it stands. The weight divides each dimension by 1000 and
                        // multiplies by 7.85: thickness 20, width 2000 and length 10000 give 0.02
                        // × 2 × 10 × 7.85 = 3.14. The slab length below turns rolled length back
                        // into slab length: 20 × 10000 / 200 / 0.98 ≈ 1020.4 when the slab is 200
                        // thick and ScaleLoss is 2.
                        tpg.MAX_WGT = tpg.CAL_THK / 1000 * (tpg.CAL_WID / 1000) * (tpg.MAX_LEN / 1000) * Convert.ToDecimal(7.85);

                        // 板坯宽度
                        tpg.SLAB_WID = tSlab.WID;

                        // 板坯长度
                        tpg.SLAB_LEN = tpg.CAL_THK * tpg.MAX_LEN / tSlab.THK / (Decimal.One - SlabCoilControler.ScaleLoss / 100);

                        //客户交货日期
                        tpg.CUST_DEL_TO_DATE = tpg.CRU_PIEs_ACT.Min(p => p.Order.CUST_DEL_TO_DATE);
                    }

                    // The last open group is never stored inside the loop, so it is added here
                    // unless it ended empty.
                    if (tpg.CRU_PIEs_TMP.Count() > 0)
                    {
                        tpgt.GRP_TMP.Add(tpg);
                    }

                    // 组信息反算板卷尺寸 并判断是否符合定尺
                    getCalInfo(tpgt, tSlab);

                    // 计算板坯剩余量
                    var remain = tSlab.REM_LEN * (Decimal.One - SlabCoilControler.ScaleLoss / 100) * tSlab.THK / tpgt.CAL_THK;

                    //以可分配长度为1.0m为临界点（因热切最小精度为1m故规定临界点为1.0m）
                    if (tpgt.MAX_LEN > remain + 1)
                    {
                        // remain converts the slab's remaining length into rolled length: REM_LEN
                        // 3000, ScaleLoss 2, slab THK 200 and CAL_THK 20 give 3000 × 0.98 × 10 =
                        // 29400, so the retry runs when MAX_LEN exceeds 29401. The new length is
                        // this call's crop-reduced REM_LEN minus the overshoot, e.g. 30000 −
                        // (32000 − 30000) = 28000. Crops are subtracted again inside the next
                        // call.
                        ThkGrp(tpgt, tSlab,
                               REM_LEN - (tpgt.MAX_LEN - REM_LEN),
                               CRU_PIEs, strKey, strValue);
                    }
                }
            }
        }


        /// <summary>
        /// 计算双拼分组具体信息
        /// </summary>
        public static TB_PLATE_GRP GrpInfoDouble(TB_SLAB tSlab, TB_PLATE_GRP tBPlateGrpDouble, TB_PLATE_GRP iTbPlateGrp_F, TB_PLATE_GRP iTbPlateGrp_S, decimal intMaxLen, bool Flag)
        {
            // Takes the wider of the two CAL_WID values; when they are equal, the first group's
            // value is used.
            decimal dec_BOARD_WID = iTbPlateGrp_F.CAL_WID < iTbPlateGrp_S.CAL_WID ? iTbPlateGrp_S.CAL_WID : iTbPlateGrp_F.CAL_WID;

            // The incoming tBPlateGrpDouble is discarded, and a new object is always built.
            tBPlateGrpDouble = new TB_PLATE_GRP();
            // Thickness, width margin and grade come from the first group. The second group
            // contributes only its width, grade, spec and plates to the _2 fields.
            tBPlateGrpDouble.CAL_THK = iTbPlateGrp_F.CAL_THK;
            tBPlateGrpDouble.WID_MRGIN = iTbPlateGrp_F.WID_MRGIN;
            tBPlateGrpDouble.STLGRD = iTbPlateGrp_F.STLGRD;
            tBPlateGrpDouble.STDSPEC_STLGRD = iTbPlateGrp_F.STDSPEC_STLGRD;
            tBPlateGrpDouble.CAL_WID = dec_BOARD_WID;
            tBPlateGrpDouble.WID = iTbPlateGrp_F.WID;
            tBPlateGrpDouble.CAL_WID_1 = iTbPlateGrp_F.WID;
            tBPlateGrpDouble.CAL_WID_2 = iTbPlateGrp_S.WID;
            tBPlateGrpDouble.STLGRD_1 = iTbPlateGrp_F.STLGRD;
            tBPlateGrpDouble.STLGRD_2 = iTbPlateGrp_S.STLGRD;
            tBPlateGrpDouble.STDSPEC_1 = iTbPlateGrp_F.STDSPEC;
            tBPlateGrpDouble.STDSPEC_2 = iTbPlateGrp_S.STDSPEC;
            // VAC_FLG is "1" when either group has "1", otherwise "0".
            if (iTbPlateGrp_F.VAC_FLG == "1" || iTbPlateGrp_S.VAC_FLG == "1")
            {
                tBPlateGrpDouble.VAC_FLG = "1";
            }
            else
            {
                tBPlateGrpDouble.VAC_FLG = "0";
            }
            tBPlateGrpDouble.THK = iTbPlateGrp_F.THK;
            tBPlateGrpDouble.CRU_PIEs = new List<TB_PLATE_FIC>();
            tBPlateGrpDouble.CRU_PIEs_1 = iTbPlateGrp_F.CRU_PIEs;
            tBPlateGrpDouble.CRU_PIEs_2 = iTbPlateGrp_S.CRU_PIEs;
            // The same GRP_ID means a group is paired with itself, so the second side is blanked.
            // The union below then holds that group's plates once.
            if (iTbPlateGrp_S.GRP_ID == iTbPlateGrp_F.GRP_ID)
            {
                tBPlateGrpDouble.CAL_WID_2 = decimal.Zero;
                tBPlateGrpDouble.CRU_PIEs_2 = null;
            }

            // 组包含钢卷集合
            tBPlateGrpDouble.CRU_PIEs = iTbPlateGrp_F.CRU_PIEs.Union(iTbPlateGrp_S.CRU_PIEs).ToList();

            // 调用加载钢板算法
            string[] args2 = new string[3];


            // decMaxHL, from GetLenHeadTailCropTemp, is the length available for plates. decMinHL
            // is the allowance added to each plate length in the encoded values.
            decimal decMinHL = decimal.Zero, decMaxHL = decimal.Zero, decMaxRmgn = decimal.Zero, decMaxPieLen = decimal.Zero, decCropRmgn = decimal.Zero;

            decMaxHL = GetLenHeadTailCropTemp(tBPlateGrpDouble, tSlab, intMaxLen, ref decMinHL, ref decCropRmgn);


            // 无法进行双拼
            if (decMaxHL < decimal.Zero)
            {
                // A negative available length means the two groups cannot share a slab, and
                // callers receive null.
                return null;
            }
            else
            {
                StringBuilder strKey = new StringBuilder();
                StringBuilder strValue = new StringBuilder();

                List<decimal> lstLEN = new List<decimal>();

                // inerNum counts the plates actually appended (1, 2, 3 …) and fills the low digits
                // of each value, so plates of equal length still get distinct values.
                decimal inerNum = decimal.Zero;

                //将钢卷集合放进去进行分配
                foreach (var tpf in tBPlateGrpDouble.CRU_PIEs.OrderByDescending(p => Convert.ToDecimal(p.PL_CD)))
                {
                    //超过钢板的最大数量，break
                    if (lstLEN.Count > 50)
                    { break; }

                    //外部集合有了就跳过
                    if (glLtPlate.Contains(tpf.PL_CD))
                        continue;

                    //集合里相同长度的数量超过可分配长度能容纳的根数也不放入（因为底层程序是晶格算法，长度种类过多无法生成最优解）
                    if (lstLEN.Where(p => p == tpf.ORD_LEN).Count() > (decMaxHL / tpf.ORD_LEN))
                        continue;

                    // Plates are taken in descending numeric PL_CD order, so Convert.ToDecimal
                    // throws on a code that is not numeric. The check above stops after 51 plates
                    // have been accepted. Plates already listed in glLtPlate are skipped. A length
                    // is capped by decMaxHL / ORD_LEN: with 30000 and 8000 the limit is 3.75, so a
                    // fifth plate of that length is refused, and a zero ORD_LEN would throw
                    // DivideByZeroException. Key and value are appended in the same step, so their
                    // positions always match.
                    strKey.Append(tpf.PL_CD + ",");
                    inerNum = inerNum + 1;

                    // Orders whose sampling unit is "C" also add SMP_LEN. Without sampling,
                    // ORD_LEN 8000, decMinHL 50 and inerNum 3 encode as 8050 × 100000 + 3 =
                    // 805000003.
                    if (gltQltyMatr.FirstOrDefault(s => s.ORD_NO == tpf.ORD_NO && s.ORD_ITEM == tpf.ORD_ITEM).SMP_LOT_UNIT == "C")//取样方式按件取样
                    {
                        strValue.Append(((tpf.ORD_LEN + decMinHL + gltQltyMatr.FirstOrDefault(s => s.ORD_NO == tpf.ORD_NO && s.ORD_ITEM == tpf.ORD_ITEM).SMP_LEN) * 100000 + inerNum).ToString() + ",");
                    }
                    else
                    {
                        strValue.Append(((tpf.ORD_LEN + decMinHL) * 100000 + inerNum).ToString() + ",");
                    }

                    // Only accepted plates are recorded, so the 51-plate cap and the per-length
                    // cap count accepted plates alone.
                    lstLEN.Add(tpf.ORD_LEN);
                }

                // The lists are reset before the solver runs, so an empty key list or empty result
                // leaves the group with no plates and no length figures set.
                tBPlateGrpDouble.CRU_PIEs_TMP = new List<TB_PLATE_FIC>();
                tBPlateGrpDouble.CRU_PIEs_ACT = new List<TB_PLATE_FIC>();

                if (strKey.Length > 0)
                {
                    // 第一个参数是KEY
                    args2[0] = "{" + strKey.ToString().Substring(0, strKey.Length - 1) + "}";
                    // 第二个参数是VALUE
                    args2[1] = "{" + strValue.ToString().Substring(0, strValue.Length - 1) + "}";
                    // 第三个参数是MATCHLEN
                    args2[2] = "{" + (decMaxHL * 100000).ToString() + "}";

                    // The match length uses the same ×100000 scale as the values. The first value
                    // of the result is read as the chosen plate codes.
                    var result = OR_T.Main(args2);

                    foreach (var strRowNum in result.Values.First())
                    {
                        tBPlateGrpDouble.CRU_PIEs_TMP.Add(tBPlateGrpDouble.CRU_PIEs.Where(e => e.PL_CD == strRowNum).FirstOrDefault());
                    }

                    if (tBPlateGrpDouble.CRU_PIEs_TMP.Count() > 0)
                    {
                        // CAL_THK一分组钢卷厚度定量
                        tBPlateGrpDouble.CAL_THK = iTbPlateGrp_F.CAL_THK;

                        // 最大头尾余量
                        tBPlateGrpDouble.MAX_LEN = GetPieceLenDouble(tSlab, tBPlateGrpDouble, ref decMaxPieLen, ref decMaxRmgn);

                        // 头部余量
                        tBPlateGrpDouble.HEAD_LEN = decMaxRmgn;

                        // 实际长度
                        tBPlateGrpDouble.CAL_LEN = decMaxPieLen;

                        // 尾部余量
                        tBPlateGrpDouble.TAIL_LEN = decMaxRmgn;

                        // When no picked plate matches side 1's width, grade and spec, the width
                        // is rebuilt from side 2. The margin comes from the first picked plate's
                        // product code and trim flag, the group thickness and the CAL_WID_2 range,
                        // with grade "*" or the group grade. The descending grade order decides
                        // which row wins when both match, and 85 is used if no row is found.
                        if (tBPlateGrpDouble.CRU_PIEs_TMP.Where(p => p.ORD_WID == tBPlateGrpDouble.CAL_WID_1
                                            && p.STLGRD == tBPlateGrpDouble.STLGRD_1
                                            && p.Order.STDSPEC == tBPlateGrpDouble.STDSPEC_1).Count() == 0)
                        {
                            decimal widMargin = gltEpPlateWidStd.Where(p => p.PLT == "C1"
                                                              && p.PROD_CD == tBPlateGrpDouble.CRU_PIEs_TMP[0].Order.PROD_CD
                                                              && p.TRIM_FL == tBPlateGrpDouble.CRU_PIEs_TMP[0].Order.TRIM_FL
                                                              && p.THK_MIN <= tBPlateGrpDouble.THK && p.THK_MAX > tBPlateGrpDouble.THK
                                                              && p.WID_MIN <= tBPlateGrpDouble.CAL_WID_2 && p.WID_MAX > tBPlateGrpDouble.CAL_WID_2
                                                              && (p.STLGRD == "*" || p.STLGRD == tBPlateGrpDouble.STLGRD)).Count() > 0 ?
                                                      gltEpPlateWidStd.Where(p => p.PLT == "C1"
                                                              && p.PROD_CD == tBPlateGrpDouble.CRU_PIEs_TMP[0].Order.PROD_CD
                                                              && p.TRIM_FL == tBPlateGrpDouble.CRU_PIEs_TMP[0].Order.TRIM_FL
                                                              && p.THK_MIN <= tBPlateGrpDouble.THK && p.THK_MAX > tBPlateGrpDouble.THK
                                                              && p.WID_MIN <= tBPlateGrpDouble.CAL_WID_2 && p.WID_MAX > tBPlateGrpDouble.CAL_WID_2
                                                              && (p.STLGRD == "*" || p.STLGRD == tBPlateGrpDouble.STLGRD)).OrderByDescending(p => p.STLGRD).FirstOrDefault().WID_MARGIN
                                                      : 85;

                            // CAL_WID二分组钢卷宽度定量
                            tBPlateGrpDouble.CAL_WID = tBPlateGrpDouble.CAL_WID_2 + widMargin;
                        }

                        // This mirrors the check above for side 2, using CAL_WID_1 and falling
                        // back to 63. If both checks fire, this assignment wins; if neither fires,
                        // CAL_WID stays the wider of the two groups. For example, CAL_WID_1 1500
                        // with a margin of 40 gives 1540.
                        if (tBPlateGrpDouble.CRU_PIEs_TMP.Where(p => p.ORD_WID == tBPlateGrpDouble.CAL_WID_2
                                            && p.STLGRD == tBPlateGrpDouble.STLGRD_2
                                            && p.Order.STDSPEC == tBPlateGrpDouble.STDSPEC_2).Count() == 0)
                        {
                            decimal widMargin = gltEpPlateWidStd.Where(p => p.PLT == "C1"
                                                          && p.PROD_CD == tBPlateGrpDouble.CRU_PIEs_TMP[0].Order.PROD_CD
                                                          && p.TRIM_FL == tBPlateGrpDouble.CRU_PIEs_TMP[0].Order.TRIM_FL
                                                          && p.THK_MIN <= tBPlateGrpDouble.THK && p.THK_MAX > tBPlateGrpDouble.THK
                                                          && p.WID_MIN <= tBPlateGrpDouble.CAL_WID_1 && p.WID_MAX > tBPlateGrpDouble.CAL_WID_1
                                                          && (p.STLGRD == "*" || p.STLGRD == tBPlateGrpDouble.STLGRD)).Count() > 0 ?
                                                  gltEpPlateWidStd.Where(p => p.PLT == "C1"
                                                          && p.PROD_CD == tBPlateGrpDouble.CRU_PIEs_TMP[0].Order.PROD_CD
                                                          && p.TRIM_FL == tBPlateGrpDouble.CRU_PIEs_TMP[0].Order.TRIM_FL
                                                          && p.THK_MIN <= tBPlateGrpDouble.THK && p.THK_MAX > tBPlateGrpDouble.THK
                                                          && p.WID_MIN <= tBPlateGrpDouble.CAL_WID_1 && p.WID_MAX > tBPlateGrpDouble.CAL_WID_1
                                                          && (p.STLGRD == "*" || p.STLGRD == tBPlateGrpDouble.STLGRD)).OrderByDescending(p => p.STLGRD).FirstOrDefault().WID_MARGIN
                                                  : 63;

                            tBPlateGrpDouble.CAL_WID = tBPlateGrpDouble.CAL_WID_1 + widMargin;
                        }

                        // The weight formula is the same as in ThkGrp, using the width chosen
                        // above.
                        tBPlateGrpDouble.MAX_WGT = tBPlateGrpDouble.CAL_THK / 1000 * (tBPlateGrpDouble.CAL_WID / 1000) * (tBPlateGrpDouble.MAX_LEN / 1000) * Convert.ToDecimal(7.85);
                        // Slab length reverses rolling: MAX_LEN 40000, CAL_THK 20, slab THK 200
                        // and ScaleLoss 2 give 40000 × 20 / 200 / 0.98 ≈ 4081.6.
                        tBPlateGrpDouble.SLAB_WID = tSlab.WID;
                        // 板坯长度
                        tBPlateGrpDouble.SLAB_LEN = tBPlateGrpDouble.MAX_LEN * tBPlateGrpDouble.CAL_THK / tSlab.THK / (Decimal.One - SlabCoilControler.ScaleLoss / 100);
                        //客户交货日期
                        tBPlateGrpDouble.CUST_DEL_TO_DATE = tBPlateGrpDouble.CRU_PIEs_TMP.Min(p => p.Order.CUST_DEL_TO_DATE);

                        // A zero length empties the picks, so the group ends with no plates,
                        // although weight and date were already set.
                        if (tBPlateGrpDouble.MAX_LEN == decimal.Zero)
                        {
                            tBPlateGrpDouble.CRU_PIEs_TMP.Clear();
                        }

                        //棒线垛板宽
                        addSPlate(tSlab, tBPlateGrpDouble);

                        //校验长度
                        ChkLenCCL(tBPlateGrpDouble, tSlab);

                        // ACT and TMP now refer to the same list object, so a later change to
                        // either shows in both.
                        tBPlateGrpDouble.CRU_PIEs_ACT = tBPlateGrpDouble.CRU_PIEs_TMP;
                    }
                }

                #region 当前双拼板坯长度在4300与5900之间，或超过5900且板坯剩余超过300时，按4300毫米板坯长度重新添料，宽度还是AB中最大的宽度
                // A slab length of exactly 5900 meets neither branch. With SLAB_LEN 6000 and slab
                // REM_LEN 6400, the remainder of 400 exceeds 300, so the retry runs.
                if (Flag && ((tBPlateGrpDouble.SLAB_LEN > 4300 && tBPlateGrpDouble.SLAB_LEN < 5900) || (tSlab.REM_LEN - tBPlateGrpDouble.SLAB_LEN > 300 && tBPlateGrpDouble.SLAB_LEN > 5900)))
                {
                    // Converts a 4300 slab into rolled length: ScaleLoss 2, slab THK 200 and
                    // CAL_THK 20 give 4300 × 0.98 × 10 = 42140.
                    intMaxLen = 4300 * (Decimal.One - SlabCoilControler.ScaleLoss / 100) * tSlab.THK / tBPlateGrpDouble.CAL_THK;

                    // Passing false allows only one retry. Its result, which may be null, replaces
                    // everything computed above.
                    tBPlateGrpDouble = GrpInfoDouble(tSlab, tBPlateGrpDouble, iTbPlateGrp_F, iTbPlateGrp_S, intMaxLen, false);

                }
                #endregion

                return tBPlateGrpDouble;
            }

        }

    }
}
