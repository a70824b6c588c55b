/*
 * Turns one cut of a slab into design records appended to the shared glFbSlabDes_T list, and
 * updates the slab's remaining length and weight. SetCutSlabInfo advances a cut counter, writes
 * the main cut record, then calls addhead, AddInfo once per group and addTail, sharing that
 * counter by reference so sequence numbers follow one another. When a width test holds, it adds a
 * second record for the leftover width. INS_DATE, INS_TIME and logger are class-level members
 * outside this method.
 */
using Newtonsoft.Json;
using SlabHandle.Enity;
using System;
using System.Linq;

namespace SlabHandle
{
    public partial class SlabCoilControler
    {
        /// <summary>
        /// Takes one thickness group TPG and its source slab; intCut is the running cut number for
        /// the slab, read and advanced here and in the helpers.
        /// </summary>
        public static void SetCutSlabInfo(TB_PLATE_GRP_THKGRP TPG, TB_SLAB iSlab
    , ref int intCut)
        {


            logger.Info(" 最早交货期：" + TPG.CUST_DEL_TO_DATE);
            // The counter is raised before use, so a first call with intCut 0 gives SLAB_CUT_SEQ
            // "01" on the next lines.
            intCut = intCut + 1;
            //GRP_TMP
            TPG.GRP_TMP = TPG.GRP_TMP.OrderByDescending(p => p.CRU_PIEs_TMP.Max(q => q.ORD_WID)).ThenByDescending(p => p.MAX_LEN).ToList();
            FP_SLAB_DES glFbSlabDes = new FP_SLAB_DES();
            glFbSlabDes.SLAB_NO = iSlab.SLAB_NO;
            glFbSlabDes.BLOCK_SEQ = "00";
            glFbSlabDes.SEQ = "00";
            glFbSlabDes.SLAB_CUT_SEQ = intCut.ToString().PadLeft(2, Convert.ToChar("0"));
            // Only process code "CAD" is kept with "CAA" as its previous step; any other code,
            // including null, becomes "CAA" after "CAC".
            if (iSlab.PROC_CD == "CAD")
            {
                glFbSlabDes.PROC_CD = "CAD";
                glFbSlabDes.BEF_PROC_CD = "CAA";
            }
            else
            {
                glFbSlabDes.PROC_CD = "CAA";
                glFbSlabDes.BEF_PROC_CD = "CAC";
            }
            glFbSlabDes.INS_DATE = INS_DATE;
            glFbSlabDes.INS_TIME = INS_TIME;
            // Order number, item and grade come from the first piece of the first group, which the
            // sort just above makes the group with the widest order.
            glFbSlabDes.ORD_NO = TPG.GRP_TMP.FirstOrDefault().CRU_PIEs_ACT.FirstOrDefault().ORD_NO;
            glFbSlabDes.ORD_ITEM = TPG.GRP_TMP.FirstOrDefault().CRU_PIEs_ACT.FirstOrDefault().ORD_ITEM;
            glFbSlabDes.STLGRD = TPG.GRP_TMP.FirstOrDefault().CRU_PIEs_ACT.FirstOrDefault().Order.STLGRD;
            glFbSlabDes.THK = TPG.CAL_THK;
            glFbSlabDes.WID = TPG.CAL_WID;
            glFbSlabDes.LEN = TPG.MAX_LEN;
            glFbSlabDes.WGT = TPG.MAX_WGT;
            glFbSlabDes.SUB_KND = "3";
            glFbSlabDes.PLT = "C1";
            glFbSlabDes.ORD_CNT = 1;
            glFbSlabDes.PROD_CD = "PP";
            glFbSlabDes.UST_FL = "X";
            glFbSlabDes.TRIM_FL = "";
            glFbSlabDes.SMP_FL = "";
            glFbSlabDes.SMP_LOC = "";
            glFbSlabDes.SMP_LEN = 0;//设计样长度
            glFbSlabDes.INS_DATE = INS_DATE;
            glFbSlabDes.INS_TIME = INS_TIME;
            glFbSlabDes.UPD_PGMID = "SYS";
            glFbSlabDes.REC_STS = "2";
            glFbSlabDes.DESIGN_SMP_LEN = 0;
            glFbSlabDes.HTM_SHOT_BLAST = "";
            glFbSlabDes.HTM_COND1 = "";
            glFbSlabDes.HTM_METH1 = "";
            glFbSlabDes.HTM_COND2 = "";
            glFbSlabDes.HTM_METH2 = "";
            glFbSlabDes.HTM_COND3 = "";
            glFbSlabDes.HTM_METH3 = "";
            glFbSlabDes.ORD_FL = "1";
            glFbSlabDes.POSITION_TYPE = "1";
            glFbSlabDes.SLAB_LEN = TPG.SLAB_LEN;
            // Each dimension is divided by 1000 and multiplied by 7.85; for SLAB_LEN 2000, THK 200
            // and WID 1500 that is 2 × 0.2 × 1.5 × 7.85 = 4.71.
            glFbSlabDes.SLAB_WGT = TPG.SLAB_LEN / 1000 * iSlab.THK / 1000 * iSlab.WID / 1000 * ConverDataToDecimal(7.85);
            glFbSlabDes.ORG_LEN = iSlab.LEN;
            glFbSlabDes.ORG_WGT = iSlab.WGT;
            glFbSlabDes.ORG_WID = iSlab.WID;
            glFbSlabDes.ORG_THK = iSlab.THK;
            // These remainders are computed before iSlab itself is reduced at the end of the
            // method.
            glFbSlabDes.REM_WGT = iSlab.REM_WGT - TPG.MAX_WGT;
            glFbSlabDes.REM_LEN = iSlab.REM_LEN - TPG.SLAB_LEN;
            glFbSlabDes.SUB_KND = "3";
            // Because && binds tighter than ||, this is (original width clears CAL_WID by more
            // than 31 and the widest TPF_TMP order by more than 115) or (head and tail widths
            // differ, the last two characters of SLAB_NO parse below 30, and head width is more
            // than 30 away from CAL_WID).
            if (iSlab.ORG_WID - 31 > TPG.CAL_WID && iSlab.ORG_WID - TPG.TPF_TMP.Max(p=>p.ORD_WID)> 115 || (((iSlab.TAIL_SLAB_WID != iSlab.HEAD_SLAB_WID && SOA.Persistent.ExtentDataTable.ToInt(iSlab.SLAB_NO.Substring(iSlab.SLAB_NO.Length - 2)) < 30 && Math.Abs(iSlab.HEAD_SLAB_WID - TPG.CAL_WID) > 30))))
            {
                glFbSlabDes.FL = "Y";
                // When flagged, the slab weight uses the group's calculated width instead of the
                // slab width.
                glFbSlabDes.SLAB_WGT = TPG.SLAB_LEN / 1000 * iSlab.THK / 1000 * TPG.CAL_WID / 1000 * ConverDataToDecimal(7.85);
            }

            // Rounded after the possible recalculation so both paths store three decimals.
            glFbSlabDes.SLAB_WGT = Math.Round(glFbSlabDes.SLAB_WGT, 3);
            glFbSlabDes_T.Add(glFbSlabDes);
            //主钢卷卷取后，钢坯头部剩余部分生成钢卷(该钢卷容易发生黏结)
            addhead(TPG, iSlab, ref intCut);
            // iCnt is passed by reference to AddInfo, so it can change between groups; it starts
            // at 2.
            decimal iCnt = 2;

            foreach (TB_PLATE_GRP gp in TPG.GRP_TMP)
            {
                //端部关键出钢卷排上更多的钢卷
                if (iCnt == 2)
                {
                    // Only while iCnt is still 2 are pieces ordered by width and then latest
                    // delivery date; later groups fall back to width and then order length.
                    gp.CRU_PIEs_ACT = gp.CRU_PIEs_ACT.OrderByDescending(p => p.ORD_WID).ThenByDescending(p => p.Order.CUST_DEL_TO_DATE).ToList();
                }
                else
                {
                    gp.CRU_PIEs_ACT = gp.CRU_PIEs_ACT.OrderByDescending(p => p.ORD_WID).ThenByDescending(p => p.ORD_LEN).ToList();
                }
                AddInfo(gp, TPG.CAL_WID, iSlab, ref iCnt, ref intCut);
            }
            //处理钢坯尾部
            addTail(TPG, iSlab, iCnt, ref intCut);

            // Same test as above, so every main cut that sets FL also gets its strip record.
            if (iSlab.ORG_WID - 31 > TPG.CAL_WID && iSlab.ORG_WID  -TPG.TPF_TMP.Max(p=>p.ORD_WID) > 115 || (((iSlab.TAIL_SLAB_WID != iSlab.HEAD_SLAB_WID && SOA.Persistent.ExtentDataTable.ToInt(iSlab.SLAB_NO.Substring(iSlab.SLAB_NO.Length - 2)) < 30 && Math.Abs(iSlab.HEAD_SLAB_WID - TPG.CAL_WID) > 30))))
            {
                // The strip record gets its own cut number after the tail's, and its width is what
                // remains of the original slab after CAL_WID.
                glFbSlabDes = new FP_SLAB_DES();
                glFbSlabDes.SLAB_NO = iSlab.SLAB_NO;
                glFbSlabDes.BLOCK_SEQ = "00";
                glFbSlabDes.SEQ = "00";
                // Pre-increment keeps the strip's sequence after every number already used by the
                // head, groups and tail.
                glFbSlabDes.SLAB_CUT_SEQ = (++intCut).ToString().PadLeft(2, Convert.ToChar("0"));
                glFbSlabDes.PROC_CD = "CAC";
                glFbSlabDes.BEF_PROC_CD = "CAC";
                glFbSlabDes.INS_DATE = INS_DATE;
                glFbSlabDes.INS_TIME = INS_TIME;
                glFbSlabDes.ORD_NO = TPG.GRP_TMP.FirstOrDefault().CRU_PIEs_ACT.FirstOrDefault().ORD_NO;
                glFbSlabDes.ORD_ITEM = TPG.GRP_TMP.FirstOrDefault().CRU_PIEs_ACT.FirstOrDefault().ORD_ITEM;
                glFbSlabDes.STLGRD = TPG.GRP_TMP.FirstOrDefault().CRU_PIEs_ACT.FirstOrDefault().Order.STLGRD;
                glFbSlabDes.ORD_FL = "2";
                glFbSlabDes.PLT = "C1";
                glFbSlabDes.THK = TPG.CAL_THK;
                glFbSlabDes.WID = iSlab.ORG_WID - TPG.CAL_WID;
                glFbSlabDes.LEN = TPG.MAX_LEN;
                glFbSlabDes.FL = "Y";
                glFbSlabDes.WGT = glFbSlabDes.THK / 1000 * (glFbSlabDes.WID / 1000) * (glFbSlabDes.LEN / 1000) * ConverDataToDecimal(7.85);
                glFbSlabDes.SLAB_LEN = TPG.SLAB_LEN;
                glFbSlabDes.SLAB_WGT = TPG.SLAB_LEN / 1000 * glFbSlabDes.WID / 1000 * iSlab.THK / 1000 * ConverDataToDecimal(7.85);
                glFbSlabDes.SLAB_WGT = Math.Round(glFbSlabDes.SLAB_WGT, 3);
                glFbSlabDes_T.Add(glFbSlabDes);
            }


            //变更板坯剩余信息
            iSlab.REM_WGT = iSlab.REM_WGT - TPG.SLAB_LEN / 1000 * iSlab.ORG_WID / 1000 * iSlab.THK / 1000 * ConverDataToDecimal(7.85);
            // The slab is reduced by the full original width, whatever the records above recorded,
            // so the next cut starts from these values.
            iSlab.REM_LEN = iSlab.REM_LEN - TPG.SLAB_LEN;
            // COM_LEN is only logged here and does not change any record.
            if (TPG.COM_LEN != 0)
            {
                logger.Info(" 补偿长度：" + TPG.COM_LEN.ToString());
            }
        }
    }
}
