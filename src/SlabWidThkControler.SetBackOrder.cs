/*
 * Reworks C2 slab plans held in the class's shared static lists. SetBackOrder takes C2 design rows
 * whose slab is not yet used. It checks each against open orders, and when every check passes it
 * deletes the slab and saves back the rows that name it as their former slab. SetErsJointSlab
 * numbers every short-length request and passes each remaining width/thickness slab to SetErsSlab.
 * SetErsSlab keeps the requests this slab can serve and lets OR_T pick a group of their lengths.
 * It then writes new design rows and marks the slab, requests and plates in the shared lists as
 * used.
 */
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SlabHandle;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Transactions;

namespace SlabHandle
{
    public partial class SlabWidThkControler
    {
        /// <summary>
        /// 板坯转移
        /// </summary>
        /// <param name="glFbSlabDes"></param>
        public static void SetBackOrder(IList<FP_SLAB_DES> glFbSlabDes)
        {
            // The list is rebuilt on every call, so slabs handled by an earlier call are not
            // skipped here; within one call it keeps a slab that appears on several rows from
            // being processed more than once.
            glLtSlabBack = new List<string>();
            foreach (var iSlabDes in glFbSlabDes.Where(m => m.PLT == "C2"))
            {
                #region 判断板坯是否已使用
                // glLtSlab holds slabs already used, including those SetErsSlab adds on success,
                // so such slabs are never moved back.
                if (glLtSlab.Where(m => m == iSlabDes.SLAB_NO).Count() > 0)
                {
                    continue;
                }
                else
                {
                    //已转移过的板坯不参与
                    if (glLtSlabBack.Contains(iSlabDes.SLAB_NO))
                    {
                        continue;
                    }

                    //如果板坯没有宽厚，则跳过
                    if (gltWidThkSlab.Where(m => m.SLAB_NO == iSlabDes.SLAB_NO).Count() == 0)
                    {
                        // Every later step reads the first gltWidThkSlab record for the slab, so a
                        // slab without one has to stop here.
                        continue;
                    }

                    //表面镀层渗油层的板坯不处理
                    if (gltWidThkSlab.Where(m => m.SLAB_NO == iSlabDes.SLAB_NO).FirstOrDefault().EST_COMMENT != null
                         && gltWidThkSlab.Where(m => m.SLAB_NO == iSlabDes.SLAB_NO).FirstOrDefault().EST_COMMENT.Contains("轧"))
                    {
                        continue;
                    }

                    //含镍的板坯不处理
                    if (gltWidThkSlab.Where(m => m.SLAB_NO == iSlabDes.SLAB_NO).FirstOrDefault().STEEL_GRD_DETAIL.Contains("Ni"))
                    {
                        continue;
                    }

                    // The slab is recorded before the transfer conditions below, so a slab skipped
                    // by the CHG_DEG_CHG_FLG or TEST_SPEC_REF checks is still not looked at again
                    // on its later rows.
                    glLtSlabBack.Add(iSlabDes.SLAB_NO);
                    #endregion

                    #region 判断板坯转移的条件
                    //变更指定--库房流动板坯，流动板坯不检查
                    if (gltWidThkSlab.Where(m => m.SLAB_NO == iSlabDes.SLAB_NO && m.CHG_DEG_CHG_FLG == "1").Count() > 0)
                    {
                        // A slab with any record flagged CHG_DEG_CHG_FLG "1" is left as it is.
                        continue;
                    }

                    //指定--产线车板坯,车板坯不检查
                    if (gltWidThkSlab.Where(m => m.SLAB_NO == iSlabDes.SLAB_NO && m.TEST_SPEC_REF != null && m.PLT == iSlabDes.PLT).Count() > 0)
                    {
                        // A record with a TEST_SPEC_REF on the same plant as the design row also
                        // leaves the slab as it is.
                        continue;
                    }
                    #endregion

                    //判断零余量板坯对应订单，是否可以用此板坯剪切并生产板坯
                    #region 判断是否可以生成板坯
                    if (glFbSlabDes.Where(m => m.SLAB_NO == iSlabDes.SLAB_NO).Count() >= 3)
                    {
                        //1、存在可用订单
                        //2、订单欠数大于此板坯分块数
                        //3、SIZE、炼钢等级一样
                        //4、真空
                        //5、轝头轝尾
                        //6、XY_FLG
                        bool ifok = true;
                        // The first branch is taken only when the slab's first width/thickness
                        // record has the same STLGRD as this design row. It then limits the order
                        // scan to TP02 rows of that grade and skips the ChkDiffStdl size check.
                        // Otherwise every TP02 row is scanned and ChkDiffStdl is also required.
                        if (gltWidThkSlab.Where(m => m.SLAB_NO == iSlabDes.SLAB_NO
                                                   && m.STLGRD == iSlabDes.STLGRD).Count() > 0
                                                   && iSlabDes.STLGRD == (gltWidThkSlab.Where(m => m.SLAB_NO == iSlabDes.SLAB_NO).FirstOrDefault()).STLGRD)
                        {
                            // The loop covers every TP02 row in the whole list, not only rows of
                            // this slab, so one failing order item blocks the transfer. If there
                            // are no such rows, ifok stays true and the slab is deleted.
                            foreach (var iSlabOrder in glFbSlabDes.Where(m => m.GRADE == "TP02" && m.STLGRD == iSlabDes.STLGRD))
                            {
                                // Counts how many design rows in the list belong to this order
                                // item; this count is compared with the order's SUB_LACK_NUM
                                // below.
                                var orderpoolcnt = glFbSlabDes.Where(m => m.ORD_NO == iSlabOrder.ORD_NO && m.ORD_ITEM == iSlabOrder.ORD_ITEM).Count();
                                //1、存在可用订单
                                if (gltOrder.Where(m => m.ORD_NO == iSlabOrder.ORD_NO && m.ORD_ITEM == iSlabOrder.ORD_ITEM).Count() == 0)
                                {
                                    ifok = false;
                                    // break leaves the scan at the first failing order; ifok false
                                    // then keeps the slab.
                                    break;
                                }

                                //2、订单欠数大于此板坯所有分块数
                                var sublackcnt = gltOrder.Where(m => m.ORD_NO == iSlabOrder.ORD_NO && m.ORD_ITEM == iSlabOrder.ORD_ITEM).FirstOrDefault().SUB_LACK_NUM;
                                // Fails when the order item has more rows than it still lacks,
                                // e.g. 4 rows against SUB_LACK_NUM 3; equal counts pass.
                                if (orderpoolcnt > sublackcnt)
                                {
                                    ifok = false;
                                    break;
                                }

                                // Both lookups are non-null here: the order was found at the check
                                // above and the slab record was confirmed before the transfer
                                // checks.
                                BP_ORDER_ITEM bP_ORDER_ITEM = gltOrder.Where(m => m.ORD_NO == iSlabOrder.ORD_NO && m.ORD_ITEM == iSlabOrder.ORD_ITEM).FirstOrDefault();
                                TB_SLAB tB_SLAB = gltWidThkSlab.Where(m => m.SLAB_NO == iSlabDes.SLAB_NO).FirstOrDefault();

                                //4、真空
                                if (ChkVacuum(bP_ORDER_ITEM, tB_SLAB))
                                {
                                    // ChkVacuum returning true means a vacuum mismatch, so true
                                    // rejects.
                                    ifok = false;
                                    break;
                                }
                                //5、轝头轝尾
                                if ((tB_SLAB.OVER_FL == "2" || tB_SLAB.OVER_FL == "3" || tB_SLAB.OVER_FL == "5" || tB_SLAB.OVER_FL == "6") && ChkHeadTail(bP_ORDER_ITEM, tB_SLAB))
                                {
                                    // ChkHeadTail is consulted only when OVER_FL is "2", "3", "5"
                                    // or "6", and a true result rejects.
                                    ifok = false;
                                    break;
                                }
                                //6、XY_FLG
                                if (bP_ORDER_ITEM.XY_FLG != tB_SLAB.XY_FLG)
                                {
                                    // The order and the slab must carry the same XY_FLG.
                                    ifok = false;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Same checks as the branch above over all TP02 rows, in a different
                            // order, with the ChkDiffStdl size and grade check added.
                            foreach (var iSlabOrder in glFbSlabDes
                                                       .Where(m => m.GRADE == "TP02"))
                            {
                                var orderpoolcnt = glFbSlabDes.Where(m => m.ORD_NO == iSlabOrder.ORD_NO && m.ORD_ITEM == iSlabOrder.ORD_ITEM).Count();
                                //1、存在可用订单
                                if (gltOrder.Where(m => m.ORD_NO == iSlabOrder.ORD_NO && m.ORD_ITEM == iSlabOrder.ORD_ITEM).Count() == 0)
                                {
                                    ifok = false;
                                    break;
                                }

                                //2、订单欠数大于此板坯分块数
                                var sublackcnt = gltOrder.Where(m => m.ORD_NO == iSlabOrder.ORD_NO && m.ORD_ITEM == iSlabOrder.ORD_ITEM).FirstOrDefault().SUB_LACK_NUM;
                                if (orderpoolcnt > sublackcnt)
                                {
                                    ifok = false;
                                    break;
                                }

                                BP_ORDER_ITEM bP_ORDER_ITEM = gltOrder.Where(m => m.ORD_NO == iSlabOrder.ORD_NO && m.ORD_ITEM == iSlabOrder.ORD_ITEM).FirstOrDefault();
                                TB_SLAB tB_SLAB = gltWidThkSlab.Where(m => m.SLAB_NO == iSlabDes.SLAB_NO).FirstOrDefault();

                                //5、轝头轝尾
                                if ((tB_SLAB.OVER_FL == "2" || tB_SLAB.OVER_FL == "3" || tB_SLAB.OVER_FL == "5" || tB_SLAB.OVER_FL == "6") && ChkHeadTail(bP_ORDER_ITEM, tB_SLAB))
                                {
                                    ifok = false;
                                    break;
                                }
                                //4、真空
                                if (ChkVacuum(bP_ORDER_ITEM, tB_SLAB))
                                {
                                    ifok = false;
                                    break;
                                }
                                //3.SIZE、炼钢等级一样
                                if (!ChkDiffStdl(tB_SLAB, bP_ORDER_ITEM))
                                {
                                    // ChkDiffStdl is read the other way round from ChkVacuum:
                                    // false rejects.
                                    ifok = false;
                                    break;
                                }
                                //6、XY_FLG
                                if (bP_ORDER_ITEM.XY_FLG != tB_SLAB.XY_FLG)
                                {
                                    ifok = false;
                                    break;
                                }
                            }
                        }

                        //删除增加的板坯，还原池板坯
                        if (ifok)
                        {
                            // The slab is deleted first, and then the rows whose BEF_SLAB_NO is
                            // this slab are written back together with its width/thickness record.
                            SlabWidThkService.DeleteSlab(iSlabDes.SLAB_NO);
                            SaveBackFbSlabDes(glFbSlabDes.Where(m => m.BEF_SLAB_NO == iSlabDes.SLAB_NO).ToList(), gltWidThkSlab.Where(m => m.SLAB_NO == iSlabDes.SLAB_NO).FirstOrDefault());
                        }

                    }

                    #endregion
                }
            }
        }

        /// <summary>
        /// 短尺提前生产
        /// </summary>
        public static void SetErsJointSlab()
        {
            // Numbers start at 10000 in glEpReqSlab order. The post-increment gives the first
            // request "10000" and leaves rowNum at 10001.
            int rowNum = 10000;
            foreach (var ERS in glEpReqSlab)
            {
                ERS.ROWNUM = rowNum++.ToString();
                //判断是否有交货期紧急计划，交货期为本月板坯优先处理
                foreach (var ERSD in glEpReqSlabD.Where(m => m.REQ_SEQ_NO == ERS.REQ_SEQ_NO && (m.SEQ != "00" || m.BLOCK_SEQ != "00")))
                {
                    // Matching on the joined "ORD_NO-ORD_ITEM" text gives the first order item for
                    // this detail row, or null when none exists.
                    var ord = gltOrder.Where(m => (m.ORD_NO + "-" + m.ORD_ITEM) == (ERSD.ORD_NO + "-" + ERSD.ORD_ITEM)).FirstOrDefault();
                    if (ord != null)
                    {
                        // A request is urgent when the delivery date's first six characters equal
                        // the current yyyyMM, or its value from ConverDataToDecimal is on or
                        // before today's value.
                        if (ord.CUST_DEL_TO_DATE.Substring(0, 6) == DateTime.Now.ToString("yyyyMM") || ConverDataToDecimal(ord.CUST_DEL_TO_DATE) <= ConverDataToDecimal(DateTime.Now.ToString("yyyyMMdd")))
                        {
                            // An urgent request gets twice the already-incremented counter. For
                            // example, the first request becomes "20002" instead of "10000", which
                            // lifts it above the plain numbers while there are fewer than 10002
                            // requests. One urgent row is enough.
                            ERS.ROWNUM = (rowNum * 2).ToString();
                            break;
                        }
                    }
                }
            }

            // Each slab is tried at most once per call. Slabs already in glLtSlab are skipped, and
            // a successful SetErsSlab adds its slab there.
            foreach (var iSlab in gltWidThkSlab)
            {
                //如果已生产的板坯不处理
                if (glLtSlab.Where(m => m == iSlab.SLAB_NO).Count() > 0)
                {
                    continue;
                }

                //表面按镜面指定不进行分块
                if (iSlab.OVER_FL == "2" || iSlab.OVER_FL == "3" || iSlab.OVER_FL == "5" || iSlab.OVER_FL == "6")
                {
                    continue;
                }

                // The bool result is not used here; success shows only through the lists that
                // SetErsSlab updates.
                SetErsSlab(iSlab);
            }
        }

        /// <summary>
        /// 短尺板坯生成
        /// </summary>
        /// <param name="iSlab"></param>
        /// <returns></returns>
        public static bool SetErsSlab(TB_SLAB iSlab)
        {
            // Written to the slab's GRP_CNT in the C2 status list when a group is accepted.
            decimal SLABCNT = 100;
            // Both stamps are read once, so every design row written by this call carries the same
            // date and time.
            String INS_DATE = date.ToString("yyyyMMdd");
            String INS_TIME = date.ToString("HHmmss");

            string[] cds = new string[3];

            // Only requests with SEND_STS "0" or "2" take part; when there are none, the method
            // returns false without changes.
            if (glEpReqSlab.Where(m => m.SEND_STS == "0" || m.SEND_STS == "2").Count() > 0)
            {
                StringBuilder strrownum = new StringBuilder();
                StringBuilder strlength = new StringBuilder();

                // ct counts every request looked at, including rejected ones.
                int ct = 0;
                foreach (var ERS in glEpReqSlab.Where(m => m.SEND_STS == "0" || m.SEND_STS == "2"))
                {
                    ct++;

                    //判断此规格的擦板坯能否生产此规格的板坯,是否允许切破
                    bool ok = true;
                    // Holds "ORD_NO-ORD_ITEM" keys already checked for this request, so repeated
                    // order items are checked once.
                    List<string> ltRecord = new List<string>();

                    foreach (var ERSD in glEpReqSlabD.Where(m => m.REQ_SEQ_NO == ERS.REQ_SEQ_NO))
                    {
                        // Only rows where both SEQ and BLOCK_SEQ differ from "00" are checked;
                        // rows with either one "00" never reject the request.
                        if (ERSD.SEQ != "00" && ERSD.BLOCK_SEQ != "00")
                        {
                            //已检查过就不检查了
                            if (ltRecord.Contains(ERSD.ORD_NO + "-" + ERSD.ORD_ITEM))
                            {
                                continue;
                            }

                            if (gltOrder.Where(m => m.ORD_NO == ERSD.ORD_NO && m.ORD_ITEM == ERSD.ORD_ITEM).Count() == 0)
                            {
                                ok = false;
                                break;
                            }

                            // ltRecord is filled only after the order is found, so a missing order
                            // rejects the request at its first such row.
                            var ORD = gltOrder.Where(m => m.ORD_NO == ERSD.ORD_NO && m.ORD_ITEM == ERSD.ORD_ITEM).FirstOrDefault();
                            ltRecord.Add(ORD.ORD_NO + "-" + ORD.ORD_ITEM);

                            //允许切破
                            if (!ChkDisMea_CAD(ORD, iSlab))
                            {
                                ok = false;
                                break;
                            }

                            //存在宽度大于2倍的先处理，宽材压窄不处理
                            if (glEpReqSlabD.Where(m => m.REQ_SEQ_NO == ERS.REQ_SEQ_NO).FirstOrDefault().WID > ERSD.WID * 2)
                            {
                                if (!ChkCompress(ORD, iSlab, 2))//压窄2倍的宽度不行
                                {
                                    ok = false;
                                    break;
                                }
                            }
                            else
                            {
                                if (!ChkCompress(ORD, iSlab, 1))//压窄不行
                                {
                                    ok = false;
                                    break;
                                }
                            }

                            //XY_FLG
                            if (iSlab.XY_FLG != ORD.XY_FLG)
                            {
                                ok = false;
                                break;
                            }

                            //存在SIZE订单，SIZE，炼钢等级
                            if (!ChkDiffStdl(iSlab, ORD))
                            {
                                ok = false;
                                break;
                            }
                            //真空
                            if (ChkVacuum(ORD, iSlab))
                            {
                                ok = false;
                                break;
                            }

                            //化学成分
                            if (!ChkChemCom(iSlab, ORD))
                            {
                                ok = false;
                                break;
                            }
                        }

                    }

                    // One failing detail row drops the whole request from the group.
                    if (!ok)
                    {
                        continue;
                    }
                    // After more than 300 requests have been counted, the next request that passes
                    // every check ends the scan and is not added.
                    if (ct > 300)
                    {
                        break;
                    }

                    // Both builders grow in step, so the n-th row number matches the n-th rounded
                    // length.
                    strrownum.Append(ERS.ROWNUM + ",");
                    strlength.Append(Math.Round(ERS.SLAB_LEN) + ",");
                }

                // No request passed, so there is nothing to group.
                if (strrownum.Length == 0)
                {
                    return false;
                }

                //将转换后的二维数组传入方法中，得到结果返回给result，key为零余量长度，value为弹出的序号  
                cds[0] = "{" + strrownum.ToString().Substring(0, strrownum.Length - 1) + "}";
                // For example, rows 10000 and 10003 with lengths 8000 and 3950 give
                // "{10000,10003}" and "{8000,3950}".
                cds[1] = "{" + strlength.ToString().Substring(0, strlength.Length - 1) + "}";
                // The limit is the slab length plus 10 in one pair of braces, e.g. "{12010}" for a
                // 12000 slab.
                cds[2] = "{" + Math.Round(iSlab.LEN + 10) + "}";

                //求出最优线分组
                IDictionary<string, IList<string>> result = OR_T.Main(cds);
                // Only the first key and its first list are used. The group is taken when its
                // length is non-zero and at most 50 below the slab length. For example, 11960 on a
                // 12000 slab leaves 40 and is accepted, while 11900 leaves 100 and is refused.
                if (long.Parse(result.Keys.First()) != 0 && (iSlab.LEN - long.Parse(result.Keys.First())) <= 50)
                {
                    //生成FP_SLAB_DES 记录
                    FP_SLAB_DES fsd = null;
                    // Logs the slab number and the grouped length minus the slab length, so a
                    // shortfall shows as a negative number.
                    logger.InfoFormat("--板坯号：" + iSlab.SLAB_NO + "==>>" + long.Parse(result.Keys.First()).ToString() + " - " + iSlab.LEN.ToString() + " = " + (long.Parse(result.Keys.First()) - iSlab.LEN).ToString());
                    int slab_cut_seq = 0;
                    foreach (var strRowNum in result.Values.First())
                    {
                        // Each returned number is mapped back to its request through ROWNUM, so
                        // the numbers set in SetErsJointSlab must be unique. The request key is
                        // recorded in gltStrNo.
                        var StrNo = glEpReqSlab.Where(m => m.ROWNUM == strRowNum).FirstOrDefault().REQ_SEQ_NO;
                        gltStrNo.Add(StrNo);
                        logger.Info(StrNo);

                        foreach (var ERSD in glEpReqSlabD.Where(m => m.REQ_SEQ_NO == StrNo))
                        {
                            fsd = new FP_SLAB_DES();
                            // Fields are copied from the request detail, and the lines below then
                            // replace the slab number, process codes, lengths, weights and stamps.
                            fsd = CopyToModel<FP_SLAB_DES, EP_REQ_SLAB_D>(ERSD);
                            fsd.SLAB_NO = iSlab.SLAB_NO;
                            fsd.BLOCK_SEQ = ERSD.BLOCK_SEQ;
                            fsd.SEQ = ERSD.SEQ;
                            if (fsd.BLOCK_SEQ == "00" && fsd.SEQ == "00")
                            {
                                // Each row with both SEQ and BLOCK_SEQ "00" starts a new cut. Its
                                // detail rows keep that number, and the counter runs on across all
                                // requests in the group.
                                slab_cut_seq = slab_cut_seq + 1;
                            }
                            // Padded to two characters, so cut 1 becomes "01"; from 100 up it is
                            // three characters.
                            fsd.SLAB_CUT_SEQ = slab_cut_seq.ToString().PadLeft(2, Convert.ToChar("0"));
                            // Process codes as pairs (PROC_CD, BEF_PROC_CD): ORD_FL "2" gives
                            // CAD/CAC for a CAD slab, otherwise CAC/CAC; any other ORD_FL gives
                            // CAD/CAA for a CAD slab, otherwise CAA/CAC.
                            if (fsd.ORD_FL == "2")
                            {
                                if (iSlab.PROC_CD == "CAD")
                                {
                                    fsd.PROC_CD = "CAD";
                                    fsd.BEF_PROC_CD = "CAC";
                                }
                                else
                                {
                                    fsd.PROC_CD = "CAC";
                                    fsd.BEF_PROC_CD = "CAC";
                                }
                            }
                            else
                            {
                                if (iSlab.PROC_CD == "CAD")
                                {
                                    fsd.PROC_CD = "CAD";
                                    fsd.BEF_PROC_CD = "CAA";
                                }
                                else
                                {
                                    fsd.PROC_CD = "CAA";
                                    fsd.BEF_PROC_CD = "CAC";
                                }
                            }
                            fsd.PLT = "C2";
                            fsd.SLAB_LEN = ERSD.SLAB_LEN;
                            fsd.SLAB_WGT = ERSD.SLAB_WGT;
                            fsd.INS_DATE = INS_DATE;
                            fsd.INS_TIME = INS_TIME;

                            // The ORG_ fields keep the source slab's size and weight, while
                            // SLAB_LEN and SLAB_WGT keep the request's values.
                            fsd.ORG_LEN = iSlab.LEN;
                            fsd.ORG_WGT = iSlab.WGT;
                            fsd.ORG_WID = iSlab.WID;
                            fsd.ORG_THK = iSlab.THK;

                            fsd.ORG_WID = iSlab.WID;
                            fsd.ORG_THK = iSlab.THK;

                            fsd.REC_STS = "2";
                            // Remainder length, thickness and width are each divided by 1000,
                            // multiplied by 7.85 and rounded to a whole number. For example, 40,
                            // 200 and 1500 give 0.0942, which rounds to 0.
                            fsd.REM_WGT = Math.Round((iSlab.LEN - long.Parse(result.Keys.First())) / 1000 * (iSlab.THK / 1000) * (iSlab.WID / 1000) * Convert.ToDecimal(7.85));
                            fsd.REM_LEN = iSlab.LEN - long.Parse(result.Keys.First());
                            // The shared slab record is also updated, so its REM_LEN matches the
                            // rows just written.
                            iSlab.REM_LEN = iSlab.LEN - long.Parse(result.Keys.First());
                            fsd.REQ_SEQ_NO = StrNo;
                            fsd.SUB_KND = "2";//设置折分记录类型为原始

                            // New rows go to glFbSlabDes_T, not to the design list that
                            // SetBackOrder reads.
                            glFbSlabDes_T.Add(fsd);

                            // USE_FLG "1" marks every detail row of the request, header rows
                            // included.
                            ERSD.USE_FLG = "1";

                            if (fsd.BLOCK_SEQ != "00" && fsd.SEQ != "00")
                            {
                                // Finds live plates (STATUS neither "D" nor "R") for the same
                                // order item with nominal sizes equal to the row's THK, WID and
                                // LEN.
                                var plates = glAllPlatePic.Where(m => m.ORD_NO == fsd.ORD_NO && m.ORD_ITEM == fsd.ORD_ITEM && m.STATUS != "D" && m.STATUS != "R" && m.PL_THK_NOM == fsd.THK
                                                        && m.PL_WID_NOM == fsd.WID && m.PL_LEN_NOM == fsd.LEN).Count();
                                if (plates > 0)
                                {
                                    var platepic = glAllPlatePic.Where(m => m.ORD_NO == fsd.ORD_NO && m.ORD_ITEM == fsd.ORD_ITEM && m.STATUS != "D" && m.STATUS != "R" && m.PL_THK_NOM == fsd.THK
                                                        && m.PL_WID_NOM == fsd.WID && m.PL_LEN_NOM == fsd.LEN).FirstOrDefault();
                                    // Only orders with SIZE_KND "02" reduce SUB_LACK. The
                                    // deduction is the row length minus the order's minimum length
                                    // plus 70 when STDSPEC contains "-THB", or plus 200 otherwise.
                                    // For example, 8000 and 7500 take off 570 or 700.
                                    if (platepic.Order.SIZE_KND == "02")//长材
                                    {
                                        if (platepic.Order.STDSPEC.Contains("-THB"))
                                        {
                                            SUB_LACK[platepic.ORD_NO + "-" + platepic.ORD_ITEM] = SUB_LACK[platepic.ORD_NO + "-" + platepic.ORD_ITEM] - (ERSD.LEN - platepic.Order.ORD_LEN_MIN + 70);
                                        }
                                        else
                                        {
                                            SUB_LACK[platepic.ORD_NO + "-" + platepic.ORD_ITEM] = SUB_LACK[platepic.ORD_NO + "-" + platepic.ORD_ITEM] - (ERSD.LEN - platepic.Order.ORD_LEN_MIN + 200);
                                        }
                                    }
                                    // The first matching plate is marked used whatever its
                                    // SIZE_KND.
                                    glLtPlate.Add(platepic.PL_CD);
                                }
                            }
                        }
                    }
                    // Marking the slab used makes the later slab loop and SetBackOrder skip it.
                    glLtSlab.Add(iSlab.SLAB_NO);
                    gltB_SLAB_STAT_C2s.Where(m => m.SLAB_NO == iSlab.SLAB_NO).FirstOrDefault().GRP_CNT = SLABCNT;
                    return true;
                }
            }
            return false;
        }

    }


}
