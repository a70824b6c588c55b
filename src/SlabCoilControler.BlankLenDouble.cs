/*
 * Computes how much slab length one plate group needs, and splits the group's pieces between
 * M_INFO_1 and M_INFO_2. Pieces with SRC_PROD "P" go to M_INFO_1 and all others to M_INFO_2. Each
 * side's M_LEN is its order lengths plus a per-piece cut loss, sample lengths looked up in
 * gltQltyMatr, and fixed loss rows from gltEpPlatelenM. A side longer than the MEASUREL limit is
 * halved into the other side when the other side has no pieces of its own, and ChangeTpf may then
 * be called. The method fills tpg's split, FD_FLG and sample fields and returns the total length.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using log4net;
using SlabHandle;
using SlabHandle.Enity;
using SOA.Persistent;
using System.Collections.Concurrent;
namespace SlabHandle
{
    public partial class SlabCoilControler 
    {
        /// <summary>
        /// Mutates tpg: it rebuilds M_INFO_1 and M_INFO_2 and sets ROLL_THK on each piece, plus
        /// CAL_THK, FD_FLG, CUT_LOSS and SAMP_LEN. Flag only gates the ChangeTpf call, and tSlab is
        /// only passed on to it.
        /// </summary>
        public static decimal GetBlankLenDouble(TB_SLAB  tSlab, Enity.TB_PLATE_GRP tpg, bool Flag)
        {
            decimal blankLen = 0;
            // Each loss is the MAXI of the first gltEpPlatelenM row with that CUT_LOSS_NO, or 0
            // when no row matches. CutLoss, taken from the group's own number, is charged once per
            // piece; rows 1, 3 and 4 are charged once per side.
            decimal CutLoss = gltEpPlatelenM.Count(c => c.CUT_LOSS_NO == tpg.CUT_LOSS_NO) > 0 ? gltEpPlatelenM.Where(c => c.CUT_LOSS_NO == tpg.CUT_LOSS_NO).FirstOrDefault().MAXI : 0;
            decimal HotCutLoss = gltEpPlatelenM.Count(c => c.CUT_LOSS_NO == 1) > 0 ? gltEpPlatelenM.Where(c => c.CUT_LOSS_NO == 1).FirstOrDefault().MAXI : 0;
            decimal ColdCutLoss = gltEpPlatelenM.Count(c => c.CUT_LOSS_NO == 3) > 0 ? gltEpPlatelenM.Where(c => c.CUT_LOSS_NO == 3).FirstOrDefault().MAXI : 0;
            decimal MathLoss = gltEpPlatelenM.Count(c => c.CUT_LOSS_NO == 4) > 0 ? gltEpPlatelenM.Where(c => c.CUT_LOSS_NO == 4).FirstOrDefault().MAXI : 0;
            // Unlike the loss lookups this has no fallback: with no MEASUREL row, FirstOrDefault
            // yields null and reading MAXI throws NullReferenceException. Len is the limit each
            // side's M_LEN is checked against.
            decimal Len = gltEpSlabDesign.Where(c => c.SLAB_TYP == "MEASUREL").FirstOrDefault().MAXI;
            decimal SMP_LEN = 0; //总样长度
            decimal MID_SMP_LEN = 0; //中样长度
            decimal SMP_LEN2 = 0;
            decimal MID_SMP_LEN2 = 0;
            //依次计算成品长度点材料长度
            List<string> noOver = new List<string>();
            // Sets every piece's ROLL_THK before anything reads it, since the split of side 1
            // orders pieces by ROLL_THK. The sum gathered here is overwritten by the recount near
            // the end.
            foreach (TB_PLATE_FIC tpf in tpg.CRU_PIEs_TMP)
            {
                blankLen += (Convert.ToDecimal(tpf.ORD_LEN) + CutLoss);
                tpf.ROLL_THK = SetThkMin(tpf.Order);
            }
            // CAL_THK is the largest ROLL_THK in the group.
            tpg.CAL_THK = tpg.CRU_PIEs_TMP.Max(c => c.ROLL_THK);

            // New M_INFO objects on every call, so nothing from an earlier call survives, and a
            // side that receives no pieces below keeps an empty list.
            tpg.M_INFO_1 = new TB_M_INFO();
            tpg.M_INFO_1.M_CRU_PIEs_ACT = new List<TB_PLATE_FIC>();
            tpg.M_INFO_2 = new TB_M_INFO();
            tpg.M_INFO_2.M_CRU_PIEs_ACT = new List<TB_PLATE_FIC>();

            // flag and samp make non-"C" sampling count once per side: flag for M_INFO_1, samp for
            // M_INFO_2.
            bool flag = false;
            bool samp = false;

            if (tpg.CRU_PIEs_TMP.Count(c => c.SRC_PROD == "P") > 0)
            {
                SMP_LEN = 0;
                MID_SMP_LEN = 0; //中样长度
                decimal actLength = 0;
                flag = false;
                tpg.M_INFO_1.M_CRU_PIEs_ACT = new List<TB_PLATE_FIC>();
                foreach (TB_PLATE_FIC item in tpg.CRU_PIEs_TMP.Where(c => c.SRC_PROD == "P"))
                {
                    // Each lookup takes the first gltQltyMatr row for the piece's steel grade; a
                    // grade with no row makes FirstOrDefault return null and the member access
                    // throw.
                    decimal smp_len_tmp = gltQltyMatr.Where(c => c.STLGRD_COD == item.STLGRD_COD).FirstOrDefault().SMP_LEN; //总样长度
                    decimal mid_smp_len_tmp = gltQltyMatr.Where(c => c.STLGRD_COD == item.STLGRD_COD).FirstOrDefault().MID_SMP_LEN;//中间样长度
                    // A grade with SMP_LOT_UNIT "C" adds its sample lengths for every piece; any
                    // other grade adds them only for the first such piece on the side. Example:
                    // grades A ("C", 500/300), B (other, 400/200) and C (other, 600/0) give
                    // SMP_LEN 500+400=900 and MID_SMP_LEN 300+200=500, and C adds nothing.
                    if (gltQltyMatr.Where(c => c.STLGRD_COD == item.STLGRD_COD).FirstOrDefault().SMP_LOT_UNIT == "C") //联坯取样
                    {
                        SMP_LEN += smp_len_tmp;
                        MID_SMP_LEN += mid_smp_len_tmp;
                    }
                    else //单个取样
                    {
                        if (!flag) //只算一次
                        {
                            SMP_LEN += smp_len_tmp;
                            MID_SMP_LEN += mid_smp_len_tmp;
                            flag = true;
                        }
                    }
                    tpg.M_INFO_1.M_CRU_PIEs_ACT.Add(item);
                    // Each piece costs its order length plus one CutLoss. For example, pieces of
                    // 4000, 5000 and 6000 with CutLoss 20 give 15060, and M_LEN then adds the
                    // samples and the three fixed losses.
                    actLength += Convert.ToDecimal(item.ORD_LEN) + CutLoss;
                }
                //判断一次优定尺是否小于母加长度16001  18000
                tpg.M_INFO_1.M_LEN = actLength + SMP_LEN + MID_SMP_LEN + HotCutLoss + ColdCutLoss + MathLoss;
                // Only a side strictly over Len is split; a length equal to Len stays as it is.
                if (tpg.M_INFO_1.M_LEN > Len ) //超过长度
                {
                    //优定尺是否大于一块
                    // Coil 1 is halved into coil 2 only when no other pieces take coil 2.
                    if (tpg.CRU_PIEs_TMP.Count(c => c.SRC_PROD != "P") == 0)
                    {
                        tpg.M_INFO_2.M_CRU_PIEs_ACT = new List<TB_PLATE_FIC>();
                        //母加长度大于16000 需要平分成两块

                        decimal count = tpg.M_INFO_1.M_CRU_PIEs_ACT.Count / 2;
                        // count is the integer half of side 1, because the division is done on
                        // ints before conversion. So 5 pieces move 2 and keep 3, and a single
                        // piece moves none, leaving side 1 unchanged.
                        for (int i = 0; i < count; i++)
                        {
                            // Each pass moves the thickest remaining piece by ROLL_THK, so side 2
                            // receives the thickest half. Among ties, OrderByDescending keeps list
                            // order, so the earliest of them is taken.
                            TB_PLATE_FIC TempModel = tpg.M_INFO_1.M_CRU_PIEs_ACT.OrderByDescending(c => c.ROLL_THK).FirstOrDefault();
                            tpg.M_INFO_1.M_CRU_PIEs_ACT.Remove(TempModel);
                            tpg.M_INFO_2.M_CRU_PIEs_ACT.Add(TempModel);
                        }
                        // Both sides are summed again from scratch with the same sampling rule,
                        // because moving pieces changes which piece is the first non-"C" grade on
                        // each side.
                        actLength = 0;
                        flag = false;
                        SMP_LEN = 0;
                        MID_SMP_LEN = 0;
                        
                        foreach(var item in tpg.M_INFO_1.M_CRU_PIEs_ACT)
                        {
                            decimal smp_len_tmp = gltQltyMatr.Where(c => c.STLGRD_COD == item.STLGRD_COD).FirstOrDefault().SMP_LEN; //总样长度
                            decimal mid_smp_len_tmp = gltQltyMatr.Where(c => c.STLGRD_COD == item.STLGRD_COD).FirstOrDefault().MID_SMP_LEN;//中间样长度
                            if (gltQltyMatr.Where(c => c.STLGRD_COD == item.STLGRD_COD).FirstOrDefault().SMP_LOT_UNIT == "C") //联坯取样
                            {
                                SMP_LEN += smp_len_tmp;
                                MID_SMP_LEN += mid_smp_len_tmp;
                            }
                            else //单个取样
                            {
                                if (!flag) //只算一次
                                {
                                    SMP_LEN += smp_len_tmp;
                                    MID_SMP_LEN += mid_smp_len_tmp;
                                    flag = true;
                                }
                            }
                            actLength += Convert.ToDecimal(item.ORD_LEN) + CutLoss;
                        }
                        tpg.M_INFO_1.M_LEN = actLength + SMP_LEN + MID_SMP_LEN + HotCutLoss + ColdCutLoss + MathLoss;
                        decimal M_LEN2 = 0;
                        samp = false;
                        SMP_LEN2 = 0;
                        MID_SMP_LEN2 = 0;
                        foreach (var item in tpg.M_INFO_2.M_CRU_PIEs_ACT)
                        {
                            decimal smp_len_tmp = gltQltyMatr.Where(c => c.STLGRD_COD == item.STLGRD_COD).FirstOrDefault().SMP_LEN; //总样长度
                            decimal mid_smp_len_tmp = gltQltyMatr.Where(c => c.STLGRD_COD == item.STLGRD_COD).FirstOrDefault().MID_SMP_LEN;//中间样长度
                            if (gltQltyMatr.Where(c => c.STLGRD_COD == item.STLGRD_COD).FirstOrDefault().SMP_LOT_UNIT == "C") //联坯取样
                            {
                                SMP_LEN2 += smp_len_tmp;
                                MID_SMP_LEN2 += mid_smp_len_tmp;
                            }
                            else //单个取样
                            {
                                if (!samp) //只算一次
                                {
                                    SMP_LEN2 += smp_len_tmp;
                                    MID_SMP_LEN2 += mid_smp_len_tmp;
                                    samp = true;
                                }
                            }
                            M_LEN2 += Convert.ToDecimal(item.ORD_LEN) + CutLoss;
                        }
                        // Side 2 carries its own copy of the three fixed losses.
                        tpg.M_INFO_2.M_LEN = M_LEN2 + SMP_LEN2 + MID_SMP_LEN2 + HotCutLoss + ColdCutLoss + MathLoss;

                    }
                }
            }
            // The two halving branches exclude each other. Side 1 is halved only when this set is
            // empty, and side 2 only when there are no "P" pieces, so a split never overwrites
            // pieces placed by the other branch.
            if (tpg.CRU_PIEs_TMP.Count(c => c.SRC_PROD != "P") > 0)
            {
                SMP_LEN2 = 0;
                MID_SMP_LEN2 = 0; //中样长度
                decimal actLength = 0;
                samp = false;
                tpg.M_INFO_2.M_CRU_PIEs_ACT = new List<TB_PLATE_FIC>();
                foreach (TB_PLATE_FIC item in tpg.CRU_PIEs_TMP.Where(c => c.SRC_PROD != "P"))
                {
                    decimal smp_len_tmp = gltQltyMatr.Where(c => c.STLGRD_COD == item.STLGRD_COD).FirstOrDefault().SMP_LEN; //总样长度
                    decimal mid_smp_len_tmp = gltQltyMatr.Where(c => c.STLGRD_COD == item.STLGRD_COD).FirstOrDefault().MID_SMP_LEN;//中间样长度
                    if (gltQltyMatr.Where(c => c.STLGRD_COD == item.STLGRD_COD).FirstOrDefault().SMP_LOT_UNIT == "C") //联坯取样
                    {
                        SMP_LEN2 += smp_len_tmp;
                        MID_SMP_LEN2 += mid_smp_len_tmp;
                    }
                    else //单个取样
                    {
                        if (!samp) //只算一次
                        {
                            SMP_LEN2 += smp_len_tmp;
                            MID_SMP_LEN2 += mid_smp_len_tmp;
                            samp = true;
                        }
                    }
                    tpg.M_INFO_2.M_CRU_PIEs_ACT.Add(item);
                    actLength += Convert.ToDecimal(item.ORD_LEN) + CutLoss;
                }
                //判断一次优定尺是否小于母加长度16001  18000
                tpg.M_INFO_2.M_LEN = actLength + SMP_LEN2 + MID_SMP_LEN2 + HotCutLoss + ColdCutLoss + MathLoss;
                if (tpg.M_INFO_2.M_LEN > Len) //超过长度
                {
                    //优定尺是否大于一块
                    // Coil 2 is halved into coil 1 only when no "P" pieces take coil 1.
                    if (tpg.CRU_PIEs_TMP.Count(c => c.SRC_PROD == "P") == 0)
                    {
                        tpg.M_INFO_1.M_CRU_PIEs_ACT = new List<TB_PLATE_FIC>();
                        //母加长度大于16000 需要平分成两块

                        decimal count = tpg.M_INFO_2.M_CRU_PIEs_ACT.Count / 2;
                        for (int i = 0; i < count; i++)
                        {
                            // Unlike side 1's split, pieces move from the front in list order, not
                            // by thickness: with pieces a, b, c and d, a and b go to side 1.
                            TB_PLATE_FIC TempModel = tpg.M_INFO_2.M_CRU_PIEs_ACT.FirstOrDefault();
                            tpg.M_INFO_2.M_CRU_PIEs_ACT.Remove(TempModel);
                            tpg.M_INFO_1.M_CRU_PIEs_ACT.Add(TempModel);
                        }
                        actLength = 0;
                        samp = false;
                        SMP_LEN2 = 0;
                        MID_SMP_LEN2 = 0;

                        // Side 2 is recounted first, then side 1, each with its own first-piece
                        // flag reset.
                        foreach (var item in tpg.M_INFO_2.M_CRU_PIEs_ACT)
                        {
                            decimal smp_len_tmp = gltQltyMatr.Where(c => c.STLGRD_COD == item.STLGRD_COD).FirstOrDefault().SMP_LEN; //总样长度
                            decimal mid_smp_len_tmp = gltQltyMatr.Where(c => c.STLGRD_COD == item.STLGRD_COD).FirstOrDefault().MID_SMP_LEN;//中间样长度
                            if (gltQltyMatr.Where(c => c.STLGRD_COD == item.STLGRD_COD).FirstOrDefault().SMP_LOT_UNIT == "C") //联坯取样
                            {
                                SMP_LEN2 += smp_len_tmp;
                                MID_SMP_LEN2 += mid_smp_len_tmp;
                            }
                            else //单个取样
                            {
                                if (!samp) //只算一次
                                {
                                    SMP_LEN2 += smp_len_tmp;
                                    MID_SMP_LEN2 += mid_smp_len_tmp;
                                    samp = true;
                                }
                            }
                            actLength += Convert.ToDecimal(item.ORD_LEN) + CutLoss;
                        }
                        tpg.M_INFO_2.M_LEN = actLength + SMP_LEN2 + MID_SMP_LEN2 + HotCutLoss + ColdCutLoss + MathLoss;
                        decimal M_LEN1 = 0;
                        SMP_LEN = 0;
                        MID_SMP_LEN = 0;
                        flag = false;

                        foreach (var item in tpg.M_INFO_1.M_CRU_PIEs_ACT)
                        {
                            decimal smp_len_tmp = gltQltyMatr.Where(c => c.STLGRD_COD == item.STLGRD_COD).FirstOrDefault().SMP_LEN; //总样长度
                            decimal mid_smp_len_tmp = gltQltyMatr.Where(c => c.STLGRD_COD == item.STLGRD_COD).FirstOrDefault().MID_SMP_LEN;//中间样长度
                            if (gltQltyMatr.Where(c => c.STLGRD_COD == item.STLGRD_COD).FirstOrDefault().SMP_LOT_UNIT == "C") //联坯取样
                            {
                                SMP_LEN += smp_len_tmp;
                                MID_SMP_LEN += mid_smp_len_tmp;
                            }
                            else //单个取样
                            {
                                if (!flag) //只算一次
                                {
                                    SMP_LEN += smp_len_tmp;
                                    MID_SMP_LEN += mid_smp_len_tmp;
                                    flag = true;
                                }
                            }
                            M_LEN1 += Convert.ToDecimal(item.ORD_LEN) + CutLoss;
                        }
                        tpg.M_INFO_1.M_LEN = M_LEN1 + SMP_LEN + MID_SMP_LEN + HotCutLoss + ColdCutLoss + MathLoss;


                    }

                }
            }
            // If either side is still over Len, CRU_PIEs_2 is set and Flag is true, CRU_PIEs_1,
            // CRU_PIEs_2 and CutLoss are handed to ChangeTpf. This runs after the M_LEN values
            // above and before FD_FLG and the total are derived.
            if ((tpg.M_INFO_2.M_LEN > Len|| tpg.M_INFO_1.M_LEN > Len )
                && tpg.CRU_PIEs_2 !=null)
            {
                //允许换坯的时候
                if (Flag)
                {
                    ChangeTpf(tSlab, tpg, tpg.CRU_PIEs_1, tpg.CRU_PIEs_2, CutLoss);
                }
            }

            // FD_FLG 2 means both sides hold pieces; 1 means at most one does.
            if (tpg.M_INFO_1.M_CRU_PIEs_ACT.Count() > 0 && tpg.M_INFO_2.M_CRU_PIEs_ACT.Count() > 0)
            {
                tpg.FD_FLG = 2;
            }
            else
            {
                tpg.FD_FLG = 1;
            }

            //总长度重新计算
            blankLen = 0;
            // The total is rebuilt from CRU_PIEs_TMP after any ChangeTpf call, instead of reusing
            // the sum from the start.
            foreach (TB_PLATE_FIC item in tpg.CRU_PIEs_TMP)
            {
                blankLen += (Convert.ToDecimal(item.ORD_LEN) + CutLoss);
            }
            // Sample lengths come from the last pass over each side, so after a split they reflect
            // the halves. Example: 3 pieces totalling 15000 with CutLoss 20 give 15060; adding
            // samples 900+500 and losses 100+50+30 gives 16640.
            blankLen = blankLen + MathLoss + SMP_LEN + MID_SMP_LEN + SMP_LEN2 + MID_SMP_LEN2 + HotCutLoss + ColdCutLoss;
            // A two-side result pays the three fixed losses twice, matching the copy already
            // counted in each side's M_LEN; with losses 100, 50 and 30 this adds 180 more.
            if (tpg.FD_FLG == 2) //物理卷拆分成两卷，再加一次切损
            {
                blankLen = blankLen + HotCutLoss + ColdCutLoss + MathLoss;
            }

            // M_SAMP_LEN and SAMP_LEN store only the total sample lengths; middle sample lengths
            // enter the lengths above but are not stored separately.
            tpg.M_INFO_1.M_SAMP_LEN = SMP_LEN;
            tpg.M_INFO_2.M_SAMP_LEN = SMP_LEN2;

            // CUT_LOSS records the per-piece loss found for the group's CUT_LOSS_NO, or 0 when
            // none matched.
            tpg.CUT_LOSS = CutLoss;

            tpg.SAMP_LEN = SMP_LEN + SMP_LEN2;

                return blankLen;
        }
    }
}
