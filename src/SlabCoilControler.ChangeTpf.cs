/*
 * Turns a cutting design for one mother slab into saved design rows, and picks plate pieces for a
 * two-row layout. SaveBackFbSlabDes sets one width and a length for each cut header row and
 * renumbers the cut sequences. It appends every row, plus any side-strip and remainder rows, to
 * glFbSlabDes_T, and it changes the slab's remaining length and weight in place. It also marks the
 * slab and the plates it uses in glLtSlab, glLtPlate and glAllPlatePic. ChangeTpf reads length
 * allowances for the plate group's thickness and turns the slab's remainder into a rolled length.
 * It then fills tpg.CRU_PIEs_TMP in a front pass and a back pass, passing brace-wrapped lists to
 * OR_T.Main, and ends by calling GetBlankLenDouble.
 */
using Newtonsoft.Json;
using SlabHandle.Enity;
using SOA.Persistent;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace SlabHandle
{
    public partial class SlabCoilControler
    {
        #region <二级切>
        /// <summary>
        /// All rows must belong to one slab, found by the first row's SLAB_NO in gltMedSlab. That
        /// slab, and the order item of each child row in gltOrder, are read without a null check,
        /// so they must exist. Rows with BLOCK_SEQ and SEQ both "00" are cut headers, rows with
        /// both not "00" are pieces, and rows with BLOCK_SEQ not "00" but SEQ "00" are block
        /// headers.
        /// </summary>
        public static void SaveBackFbSlabDes(List<FP_SLAB_DES> ltFbSlabDes)
        {
            TB_SLAB iSlab = gltMedSlab.Where(p => p.SLAB_NO == ltFbSlabDes[0].SLAB_NO).FirstOrDefault();

            // Counts the side-strip rows inserted so far; each one moves every later cut sequence
            // up by one.
            decimal iTmaxCutLen = 0;
            decimal idecTmpCurSeq = 0;
            decimal SLAB_WID = 0;
            List<decimal> lsCutLen=new List<decimal>();
            // Kept before the loop because iSlab.REM_LEN is overwritten for each header, while the
            // last header needs the original remainder.
            decimal iOrgRemLen = iSlab.REM_LEN;
            decimal iCutWgt = 0;
            foreach (FP_SLAB_DES ifsd_T in ltFbSlabDes.Where(p => p.BLOCK_SEQ != "00" && p.SEQ != "00"))
            {
                BP_ORDER_ITEM BOI = gltOrder.Where(p => p.ORD_NO == ifsd_T.ORD_NO && p.ORD_ITEM == ifsd_T.ORD_ITEM).FirstOrDefault();
                // Thickness and width ranges include the minimum and exclude the maximum.
                // Descending string order puts a named steel grade ahead of the "*" wildcard, so
                // the specific rule wins. With no matching rule the margin is 63.
                decimal WID_MARGIN = gltEpPlateWidStd.Where(p => p.PLT == "C1" && p.PROD_CD == BOI.PROD_CD && p.TRIM_FL == BOI.TRIM_FL &&
                                                                            p.THK_MIN <= BOI.ORD_THK && p.THK_MAX > BOI.ORD_THK && p.WID_MIN <= BOI.ORD_WID && p.WID_MAX > BOI.ORD_WID &&
                                                                            (p.STLGRD == "*" || p.STLGRD == BOI.STLGRD)).Count() > 0 ?
                                           gltEpPlateWidStd.Where(p => p.PLT == "C1" && p.PROD_CD == BOI.PROD_CD && p.TRIM_FL == BOI.TRIM_FL &&
                                                                            p.THK_MIN <= BOI.ORD_THK && p.THK_MAX > BOI.ORD_THK && p.WID_MIN <= BOI.ORD_WID && p.WID_MAX > BOI.ORD_WID &&
                                                                            (p.STLGRD == "*" || p.STLGRD == BOI.STLGRD)).OrderByDescending(p => p.STLGRD).FirstOrDefault().WID_MARGIN : 63;
                // Pieces longer than 14000 get 10 more margin.
                if (ifsd_T.LEN > 14000)
                {
                    WID_MARGIN += 10;
                }
                // Keeps the largest piece width plus margin. For example, pieces 1800+63 and
                // 2000+73 give 2073, and every header of the slab later receives this single
                // width.
                SLAB_WID = ifsd_T.WID + WID_MARGIN > SLAB_WID ? ifsd_T.WID + WID_MARGIN : SLAB_WID;
            }
            // OrderBy sorts once when the loop starts, so renumbering SLAB_CUT_SEQ inside the loop
            // does not reorder it. Within a cut sequence the header, whose BLOCK_SEQ is "00",
            // comes first, so idecTmpCurSeq holds its new number when its pieces follow.
            foreach (FP_SLAB_DES ifsd_T in ltFbSlabDes.OrderBy(p => p.SLAB_CUT_SEQ).ThenBy(p => p.BLOCK_SEQ).ThenBy(p => p.SEQ))
            {
                ifsd_T.INS_DATE = INS_DATE;
                ifsd_T.INS_TIME = INS_TIME;
                if (ifsd_T.BLOCK_SEQ == "00" && ifsd_T.SEQ == "00")
                {
                    if (iSlab.PROC_CD == "CAD")
                    {
                        ifsd_T.PROC_CD = "CAD";
                        ifsd_T.BEF_PROC_CD = "CAA";
                    }
                    else
                    {
                        ifsd_T.PROC_CD = "CAA";
                        ifsd_T.BEF_PROC_CD = "CAC";
                    }
                    ifsd_T.PLT = "C1";
                    ifsd_T.WID = SLAB_WID;
                    // If exactly one header is wider than 800, it takes the whole remaining slab
                    // length. Otherwise each header except the one with the highest SLAB_CUT_SEQ
                    // gets a length worked back from its plate, and the last takes what is left.
                    if (ltFbSlabDes.Where(p => p.BLOCK_SEQ == "00" && p.SEQ == "00" && p.WID > 800).Count() == 1)
                    {
                        ifsd_T.SLAB_LEN = iSlab.REM_LEN;
                    }
                    else
                    {
                        if (ifsd_T.SLAB_CUT_SEQ != ltFbSlabDes.Max(p => p.SLAB_CUT_SEQ))
                        {

                            // Slab length needed for the plate by volume, plus scale loss. A 10000
                            // long, 20 thick plate from a 200 thick slab with ScaleLoss 1 needs
                            // 10000*20/200/0.99 ≈ 1010.1.
                            ifsd_T.SLAB_LEN = ifsd_T.LEN * ifsd_T.THK / iSlab.THK / (1 - ScaleLoss / 100);
                            lsCutLen.Add(ifsd_T.SLAB_LEN);
                        }
                        else {
                            // For example, an original remainder of 3000 minus an earlier 1010.1
                            // leaves 1989.9.
                            ifsd_T.SLAB_LEN = iOrgRemLen - lsCutLen.Sum(p=>p);                           
                        }
                    }
                    // Weight in tonnes from millimetre sizes at density 7.85: 10000 x 2073 x 20
                    // gives 10*2.073*0.02*7.85 ≈ 3.255.
                    ifsd_T.WGT = ifsd_T.LEN / 1000 * ifsd_T.WID / 1000 * ifsd_T.THK / 1000 * ConverDataToDecimal(7.85);

                    // Adds the number of strips already inserted. Header "02" after one strip
                    // becomes "03", padded to two digits.
                    idecTmpCurSeq = ConverDataToDecimal(ifsd_T.SLAB_CUT_SEQ) + iTmaxCutLen;
                    ifsd_T.SLAB_CUT_SEQ = (idecTmpCurSeq.ToString()).PadLeft(2, Convert.ToChar("0"));

                    ifsd_T.ORG_LEN= iSlab.LEN;
                    ifsd_T.ORG_WGT=iSlab.WGT;
                    ifsd_T.ORG_WID=iSlab.WID;
                    ifsd_T.ORG_THK=iSlab.THK;

                    ifsd_T.REC_STS="2";
                    ifsd_T.REM_WGT=iSlab.WGT- ifsd_T.WGT;
                    // Turns only this header's weight back into a length of the full slab
                    // cross-section and subtracts it from the slab length. The slab's own
                    // remainder below uses the running total instead.
                    ifsd_T.REM_LEN=iSlab.LEN- ifsd_T.WGT / Convert.ToDecimal(iSlab.THK / 1000 * (iSlab.WID / 1000) * Convert.ToDecimal(7.85)) * 1000;
                    ifsd_T.SUB_KND="1";

                    // iCutWgt adds up over all headers, so iSlab.REM_LEN and REM_WGT always show
                    // every header processed so far. The remainder-row check at the end reads
                    // these changed values.
                    iCutWgt += ifsd_T.WGT;
                    //计算母板余料长度
                    iSlab.REM_LEN= iSlab.LEN - iCutWgt / Convert.ToDecimal(iSlab.THK / 1000 * (iSlab.WID / 1000) * Convert.ToDecimal(7.85)) * 1000;
                    //计算母板余料重量
                    iSlab.REM_WGT= iSlab.WGT- iCutWgt;
                    //余料尾部剪切，生成余料产品计划
                    if ((iSlab.ORG_WID - 31 > ifsd_T.WID) || (ifsd_T.THK < 12 && iSlab.TAIL_SLAB_WID != iSlab.HEAD_SLAB_WID && iSlab.SLAB_NO.Substring(iSlab.SLAB_NO.Length - 2).ToInt() < 30))
                    {
                        // Reached when the header is more than 31 narrower than the slab's
                        // original width, e.g. 2500 - 31 = 2469 > 2073. It is also reached for
                        // pieces under 12 thick when head and tail widths differ and the slab
                        // number's last two characters give a value below 30.
                        ifsd_T.FL="Y";
                        // Raising this count makes every later header skip the sequence number the
                        // strip takes.
                        iTmaxCutLen++;
                        FP_SLAB_DES ifsd = new FP_SLAB_DES();
                        ifsd.SUB_KND="1";
                        ifsd.SLAB_NO= iSlab.SLAB_NO;
                        ifsd.BLOCK_SEQ="00";
                        ifsd.SEQ="00";
                        ifsd.PROC_CD="CAC";
                        ifsd.BEF_PROC_CD="CAC";
                        ifsd.INS_DATE=INS_DATE;
                        ifsd.INS_TIME= INS_TIME;
                        // The strip takes the sequence right after its header.
                        ifsd.SLAB_CUT_SEQ=(idecTmpCurSeq + 1).ToString().PadLeft(2, Convert.ToChar("0"));
                        ifsd.ORD_NO= ifsd_T.ORD_NO;
                        ifsd.ORD_ITEM=ifsd_T.ORD_ITEM;
                        ifsd.STLGRD= ifsd_T.STLGRD;
                        ifsd.ORD_FL="2";
                        ifsd.PLT="C1";
                        ifsd.THK= ifsd_T.THK;
                        // The strip is the rest of the original width: 2500 - 2073 = 427.
                        ifsd.WID= iSlab.ORG_WID- ifsd_T.WID;
                        ifsd.LEN= ifsd_T.LEN;
                        ifsd.FL="Y";
                        ifsd.WGT= ifsd.THK / 1000 * (ifsd.WID / 1000) * (ifsd.LEN / 1000) * ConverDataToDecimal(7.85);
                        // Shares its header's slab length; its slab weight is its own weight.
                        ifsd.SLAB_LEN= ifsd_T.SLAB_LEN;
                        ifsd.SLAB_WGT= ifsd.WGT;
                        glFbSlabDes_T.Add(ifsd);
                    }
                }
                if (ifsd_T.BLOCK_SEQ != "00" && ifsd_T.SEQ != "00")
                {
                    // Pieces get a request number from SlabCoilService and inherit their header's
                    // renumbered sequence.
                    var backNO = SlabCoilService.GetSlabNo(ifsd_T);
                    ifsd_T.REQ_SEQ_NO=backNO;
                    ifsd_T.REC_STS="2";
                    ifsd_T.SLAB_CUT_SEQ=idecTmpCurSeq.ToString().PadLeft(2, Convert.ToChar("0"));
                    ifsd_T.SUB_KND="1";
                    if (iSlab.PROC_CD == "CAD")
                    {
                        ifsd_T.PROC_CD="CAD";
                        ifsd_T.BEF_PROC_CD="CAA";
                    }
                    else
                    {
                        ifsd_T.PROC_CD="CAA";
                        ifsd_T.BEF_PROC_CD="CAC";
                    }
                }
                // Block headers also take the common slab width, with their weight recomputed from
                // it.
                if (ifsd_T.BLOCK_SEQ != "00" && ifsd_T.SEQ == "00")
                {
                    var backNO = SlabCoilService.GetSlabNo(ifsd_T);
                    ifsd_T.REQ_SEQ_NO=backNO;
                    ifsd_T.REC_STS="2";
                    ifsd_T.SUB_KND="1";
                    ifsd_T.WID=SLAB_WID;
                    ifsd_T.WGT=ifsd_T.LEN / 1000 * ifsd_T.WID / 1000 * ifsd_T.THK / 1000 * ConverDataToDecimal(7.85);
                    ifsd_T.SLAB_CUT_SEQ=idecTmpCurSeq.ToString().PadLeft(2, Convert.ToChar("0"));
                    if (iSlab.PROC_CD == "CAD")
                    {
                        ifsd_T.PROC_CD="CAD";
                        ifsd_T.BEF_PROC_CD="CAA";
                    }
                    else
                    {
                        ifsd_T.PROC_CD="CAA";
                        ifsd_T.BEF_PROC_CD="CAC";
                    }
                }
                // Every input row is appended, after any strip row created for it.
                glFbSlabDes_T.Add(ifsd_T);
            }
            // Adding the slab number to glLtSlab records the slab as cut.
            ltFbSlabDes[0].SUB_KND="1";
            //找到原料编号已被切到，更改原料状态为已剪切
            glLtSlab.Add(ltFbSlabDes[0].SLAB_NO);
            //收集定尺，并且查看是否有其他切割选项

            List<string> Lsorder = new List<string>();
            // Handles each order and item among the pieces once; Lsorder holds the
            // "ORD_NO-ORD_ITEM" keys already done.
            foreach (FP_SLAB_DES item in ltFbSlabDes.Where(p => p.BLOCK_SEQ != "00" && p.SEQ != "00").ToList())
            {
                if (Lsorder.Contains(item.ORD_NO + "-" + item.ORD_ITEM))
                {
                    continue;
                }

                // The count comes from glFbSlabDes, not from the input list. That many plates of
                // the order item in glAllPlatePic, in list order, are flagged used and added to
                // glLtPlate, which ChangeTpf uses to skip them.
                int DingQiNumTmp = glFbSlabDes.Where(p =>
                        p.SLAB_NO == item.SLAB_NO &&
                        p.BLOCK_SEQ != "00" && p.SEQ != "00" &&
                        p.ORD_NO == item.ORD_NO &&
                        p.ORD_ITEM == item.ORD_ITEM
                       ).Count();
                Lsorder.Add(item.ORD_NO + "-" + item.ORD_ITEM);

                foreach (TB_PLATE_FIC item2 in glAllPlatePic.Where(p => p.ORD_NO == item.ORD_NO && p.ORD_ITEM == item.ORD_ITEM))
                {
                    if (DingQiNumTmp == 0)
                    {
                        break;
                    }
                    item2.USE_FLG = 1;
                    glLtPlate.Add(item2.PL_CD);
                    DingQiNumTmp--;
                }
            }
            // A remainder row is added only when more than 1000 of slab length is left and the
            // slab is wider than 2050.
            if (iSlab.REM_LEN > 1000 && iSlab.WID > 2050)
            {
                // Takes the highest header sequence for this slab in glFbSlabDes; string order
                // works because sequences are padded to two digits. At least one such header must
                // exist.
                int iRowCnt = Convert.ToInt32(glFbSlabDes.Where(p => p.SLAB_NO == ltFbSlabDes[0].SLAB_NO && p.BLOCK_SEQ == "00" && p.SEQ == "00").OrderByDescending(p => p.SLAB_CUT_SEQ).FirstOrDefault().SLAB_CUT_SEQ);
                // The highest "03" gives "04". ORD_NO and ORD_ITEM come from the slab's "01"
                // header in glFbSlabDes_T, which must exist.
                FP_SLAB_DES ipcp = new FP_SLAB_DES()
                {
                    SLAB_NO=iSlab.SLAB_NO,
                    BLOCK_SEQ="00",
                    SEQ="00",
                    SLAB_CUT_SEQ=Convert.ToString((iRowCnt + 1).ToString().Length == 1 ? "0" + (iRowCnt + 1).ToString() : (iRowCnt + 1).ToString()),
                    PROC_CD="CAC",
                    BEF_PROC_CD="CAC",
                    INS_DATE=INS_DATE,
                    INS_TIME=INS_TIME,
                    ORD_NO = glFbSlabDes_T.Where(p => p.SLAB_NO == iSlab.SLAB_NO && p.SLAB_CUT_SEQ == "01" && p.BLOCK_SEQ == "00" && p.SEQ == "00").FirstOrDefault().ORD_NO,
                    ORD_ITEM= glFbSlabDes_T.Where(p => p.SLAB_NO == iSlab.SLAB_NO && p.SLAB_CUT_SEQ == "01" && p.BLOCK_SEQ == "00" && p.SEQ == "00").FirstOrDefault().ORD_ITEM,
                    STLGRD=iSlab.STLGRD,
                    ORD_FL="2",
                    PLT="C1",                   
                    SLAB_LEN=iSlab.REM_LEN,
                    SLAB_WGT=iSlab.REM_WGT,
                    REM_LEN=iSlab.REM_LEN,
                    REM_WGT=iSlab.REM_WGT,
                    SUB_KND="1",
                };
                glFbSlabDes_T.Add(ipcp);
            }
        }
        #endregion
        /// <summary>
        /// Allowances come from gltEpPlatelenM rules for plant C1 whose thickness range covers
        /// tpg.THK, taking the first match's MAXI or 0. The front row is packed from CRU_PIEs_1 and
        /// the back row from CRU_PIEs_2. Plates already in glLtPlate are skipped in both.
        /// </summary>
        public static void ChangeTpf(TB_SLAB tSlab, TB_PLATE_GRP tpg, List<TB_PLATE_FIC> CRU_PIEs_1, List<TB_PLATE_FIC> CRU_PIEs_2, decimal cutLoss)
        {
            //单垛坯未切尾与剩余坯长
            decimal headCut = gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M001" &&
                                                  p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).Count() > 0 ?
                                    gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M001" &&
                                                             p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).FirstOrDefault().MAXI : 0;
            //计算母板尾部未切长（mm）EP_PLATELEN_M PLATELEN_M002
            decimal tailCut = gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M002" &&
                                                   p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).Count() > 0 ?
                                     gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M002" &&
                                                              p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).FirstOrDefault().MAXI : 0;

            //单垛坯头部干扰长度（mm）EP_PLATELEN_M PLATELEN_M007
            decimal headInter = gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M007" &&
                                                     p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).Count() > 0 ?
                                      gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M007" &&
                                                               p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).FirstOrDefault().MAXI : 0;
            //单垛坯中间干扰长度（mm）EP_PLATELEN_M PLATELEN_M008
            decimal middleInter = gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M008" &&
                                                       p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).Count() > 0 ?
                                        gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M008" &&
                                                                 p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).FirstOrDefault().MAXI : 0;
            //单垛坯尾部干扰长度（mm）EP_PLATELEN_M PLATELEN_M010
            decimal tailInter = gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M010" &&
                                                     p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).Count() > 0 ?
                                      gltEpPlatelenM.Where(p => p.PLT == "C1" && p.APLY_ITEM == "PLATELEN_M010" &&
                                                               p.PROD_THK_MIN <= Convert.ToDecimal(tpg.THK) && p.PROD_THK_MAX > Convert.ToDecimal(tpg.THK)).FirstOrDefault().MAXI : 0;

            // Rolled length from the slab remainder by volume: 2000 * 0.99 * 200 / 20 = 19800 with
            // ScaleLoss 1.
            decimal CAL_LEN = tSlab.REM_LEN * (1-ScaleLoss/100) * tSlab.THK / tpg.CAL_THK;

            // Counts the head, middle and tail interference lengths twice, once for each row.
            decimal Total = (headCut + tailCut + (headInter + middleInter + tailInter) * 2);

            StringBuilder PL_CDs = new StringBuilder();
            StringBuilder ORD_LENs = new StringBuilder();
            List<decimal> lsLen = new List<decimal>();
            string[] pps = new string[3];

            // Emptied so both passes collect fresh picks. The M_CRU_PIEs_ACT lists of M_INFO_1 and
            // M_INFO_2, which must be set, are only cleared here.
            tpg.CRU_PIEs_TMP = new List<TB_PLATE_FIC>();

            tpg.M_INFO_2.M_CRU_PIEs_ACT = new List<TB_PLATE_FIC>();
            tpg.M_INFO_1.M_CRU_PIEs_ACT = new List<TB_PLATE_FIC>();
            // SLABDESIGN003 caps CAL_LEN and SLABDESIGN008 sizes each row. Both C1 rules must
            // exist, since MAXI is read without a check.
            decimal MAXILEN = gltEpSlabDesign.Where(p => p.PLT == "C1" && p.APLY_ITEM == "SLABDESIGN003").FirstOrDefault().MAXI;
            decimal MAXILEN2 = gltEpSlabDesign.Where(p => p.PLT == "C1" && p.APLY_ITEM == "SLABDESIGN008").FirstOrDefault().MAXI;
            //计算余料长,不超过设备配置的最大长度
            CAL_LEN = CAL_LEN > MAXILEN ? MAXILEN : CAL_LEN;
            //前排板(切头+切尾+头尾干扰)
            decimal usefulLen = MAXILEN2 - (headInter + middleInter + tailInter) ;
            // Not reset between the two passes, so markers keep rising across both rows.
            int seq1 = 0;
            foreach (TB_PLATE_FIC item in CRU_PIEs_1.Where(e => !glLtPlate.Contains(e.PL_CD)))
            {
                //超过最大数量则跳过
                if (lsLen.Where(p => p == item.ORD_LEN).Count() > (usefulLen / item.ORD_LEN))
                {
                    // A length is accepted while its earlier count is at most usefulLen / ORD_LEN.
                    // With a ratio of 2.5, counts 0, 1 and 2 pass, so three copies go forward and
                    // a fourth is skipped.
                    continue;
                }
                else
                {
                    PL_CDs.Append(item.PL_CD + ",");
                    if (lsLen.Where(p => p == item.ORD_LEN).Count() > 0)
                    {
                        seq1++;
                        // Repeated lengths get the running seq1 added so their values differ. With
                        // ORD_LEN 12 and cutLoss 0.01 the first is 12010 and later ones 12011,
                        // 12012.
                        ORD_LENs.Append((((item.ORD_LEN + cutLoss) * 1000 + seq1)) + ",");
                    }
                    else
                    {
                        ORD_LENs.Append((((item.ORD_LEN + cutLoss) * 1000)) + ",");
                    }
                    lsLen.Add(item.ORD_LEN);
                }
            }
            if (PL_CDs.Length > 0)
            {
                // Drops the trailing comma and wraps each list in braces. The capacity in pps[2]
                // is scaled by 1000 like the lengths.
                pps[0] = "{" + PL_CDs.ToString().Substring(0, PL_CDs.Length - 1) + "}";
                pps[1] = "{" + ORD_LENs.ToString().Substring(0, ORD_LENs.Length - 1) + "}";
                pps[2] = "{" + (usefulLen * 1000).ToString() + "}";
                IDictionary<string, IList<string>> dicCpus = OR_T.Main(pps);
                // The first value list of the result is read as plate codes. Each is looked up in
                // tpg.CRU_PIEs, not in CRU_PIEs_1, so the chosen plates must be present there.
                foreach (string item in dicCpus.Values.First())
                {
                    tpg.CRU_PIEs_TMP.Add(tpg.CRU_PIEs.Where(e => e.PL_CD == item).FirstOrDefault());
                }
            }
            // Each chosen front piece counts its order length plus cutLoss.
            decimal sumLen = 0;
            foreach (var item in tpg.CRU_PIEs_TMP)
            {
                sumLen += item.ORD_LEN + cutLoss;
            }
            //后排板(实际需切余料-切头+切尾+头尾干扰)
            decimal uselessLen = CAL_LEN - sumLen - Total;
            // Caps the back row so that it, plus the cut and interference allowances, fits within
            // MAXILEN2.
            if (uselessLen + headCut + tailCut + (headInter + middleInter + tailInter) > MAXILEN2)
            {
                uselessLen = MAXILEN2 - headCut - tailCut - (headInter + middleInter + tailInter);
            }
            PL_CDs = new StringBuilder();
            ORD_LENs = new StringBuilder();
            lsLen = new List<decimal>();
            pps = new string[3];
            foreach (TB_PLATE_FIC item in CRU_PIEs_2.Where(e => !glLtPlate.Contains(e.PL_CD)))
            {
                // The copy limit here still uses the front row's usefulLen, not uselessLen.
                if (lsLen.Where(p => p == item.ORD_LEN).Count() > (usefulLen / item.ORD_LEN))
                {
                    continue;
                }
                else
                {
                    PL_CDs.Append(item.PL_CD + ",");
                    if (lsLen.Where(p => p == item.ORD_LEN).Count() > 0)
                    {
                        seq1++;
                        ORD_LENs.Append((((item.ORD_LEN + cutLoss) * 1000 + seq1)) + ",");
                    }
                    else
                    {
                        ORD_LENs.Append((((item.ORD_LEN + cutLoss) * 1000)) + ",");
                    }
                    lsLen.Add(item.ORD_LEN);
                }
            }
            if (PL_CDs.Length > 0)
            {
                pps[0] = "{" + PL_CDs.ToString().Substring(0, PL_CDs.Length - 1) + "}";
                pps[1] = "{" + ORD_LENs.ToString().Substring(0, ORD_LENs.Length - 1) + "}";
                // The back capacity is rounded to a whole number after scaling by 1000.
                pps[2] = "{" + Math.Round(uselessLen * 1000).ToString() + "}";
                IDictionary<string, IList<string>> dicCpus = OR_T.Main(pps);
                foreach (string item in dicCpus.Values.First())
                {
                    // Back-row picks are appended after the front-row picks in CRU_PIEs_TMP.
                    tpg.CRU_PIEs_TMP.Add(tpg.CRU_PIEs.Where(e => e.PL_CD == item).FirstOrDefault());
                }
            }
            // Called only after CRU_PIEs_TMP holds both rows' picks, passing false.
            GetBlankLenDouble(tSlab, tpg, false);
        }
    }
}
