/*
 * Reads slab, order, quality and lookup data for plate design from database tables, mostly in the
 * TELMEREX schema, and writes slab design rows back. Most reads follow one pattern: build an SQL
 * string, open an IDbContext from ObjectContainer under the name "db_sur" or "db", map the rows to
 * an entity list or a DataTable, and dispose the context. If a read throws, the method returns
 * whatever its result variable held before the query, which is an empty list, an empty table or
 * null depending on the method. Several queries splice in the two fixed IN-list fields as text, so
 * the slab-scoped reads share one slab set and the order-scoped reads share one set of order
 * items. The static save and delete methods write through "db" inside a transaction, roll back and
 * log on failure, and do not rethrow. SaveFSD replaces a slab's design rows and then uses
 * GetTBDIBKDPDO, GetTimeStamp and CopyToModel to add a queue row and history copies in the same
 * transaction.
 */
using MES.Interface;
using SlabHandle.Enity;
using SOA.Persistent;
using SOA.Objects;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace SlabHandle
{
    /// <summary>
    /// Holds no state besides the two IN-list strings and the shared logger. Each instance method
    /// opens and disposes its own context, so the readers do not depend on one another's call
    /// order.
    /// </summary>
    public class SlabCoilService_test
    {
        /// <summary>
        /// A parenthesized SQL IN list that is appended as is after "A.SLAB_NO in" and "ACT_SLAB_NO
        /// IN". It must stay a valid list of quoted slab numbers, brackets included. GetMediumSlab,
        /// GetChemistry and getEP_SLAB_DES all read it, so editing it changes all three result sets
        /// together.
        /// </summary>
        private string slab_no = "  ('2520506606')";

        /// <summary>
        /// A parenthesized IN list of ORD_NO-ORD_ITEM keys, compared against boi.ORD_NO || '-' ||
        /// boi.ORD_ITEM. Each entry must join the number and the item with a single hyphen, exactly
        /// as stored. Repeated entries do not repeat rows, because IN only tests membership.
        /// GetQP_QLTY_MATR, GetOrder and GetOrderChemistry share it, so all three describe the same
        /// order items.
        /// </summary>
        private string ord_no = "('OME25060012-004','OME25060012-004','OME25060012-004','OME25060012-004','OME25060012-004','OME25060012-004','OME25060012-003','EMC25060027-011','EMC25060027-010','EMC25050012-006','EMC25050012-006','EMC25050012-005','EMC25050012-142','EMC25050012-142','EMC25050012-141','EMC25050012-145','EMC25050012-145','EMC25050012-144','EMC25050012-143','EMC25050012-143','EMC25050012-006','OME25060011-002','OME25060011-002','OME25060011-001','EMC25050012-146','EMC25050012-146','EMC25050012-141','EMC25050012-141','EMC25050012-004','EMC25050012-004','OME25060012-004','OME25060012-004')";

        /// <summary>
        /// A single log4net logger named after the declaring type, shared by the instance readers
        /// and the static save and delete methods.
        /// </summary>
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(object value)
        {
            // Doubles every single quote so the value can sit inside quotes in an SQL literal: O'B
            // becomes O''B, which the database reads back as O'B. A null value stays null, and the
            // callers' string concatenation then inserts it as empty text.
            return value == null ? null : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// 产线让板,从数据库MET库里面调取让DATATABLE
        /// </summary>       
        public IList<TB_SLAB> GetMediumSlab( string strWHere)
        {
            // Reads the slabs named in the slab_no field from FP_SLAB, adds derived columns, and
            // orders them by LOC descending, then SLAB_NO. On failure the method returns the empty
            // list created below, so a query error and an unknown slab look the same to the
            // caller.
            StringBuilder strSQL = new StringBuilder();

            IList<TB_SLAB> ltSlab = new List<TB_SLAB>();
            
            // The two CASEs swap width and length where needed, so WID holds the smaller side and
            // LEN the larger. For example, WID 2000 and LEN 1800 come back as WID 1800 and LEN
            // 2000, and REM_LEN repeats the larger value. ORG_WID, ORG_LEN and ACT_LEN keep the
            // stored, unswapped values, and COM_LEN is the constant 400. VAC_FLG is '1' when
            // FP_RHRSLT holds a HEAT_NO equal to the first eight characters of the slab number.
            strSQL.AppendLine("SELECT SLAB_NO  ,(SELECT  STEEL_GRD_DETAIL FROM  TELMEREX.QP_TELMEREX_CHMC WHERE  STLGRD = A.STLGRD )  STEEL_GRD_DETAIL, OCCR_CD, PLT, PRC_LINE, REC_STS, PROC_CD, BEF_PROC_CD, PROD_CD, STLGRD, THK, CASE WHEN  A.WID>A.LEN THEN A.LEN ELSE A.WID END WID , CASE WHEN  A.WID<A.LEN THEN A.LEN ELSE A.WID END LEN , WGT, CAL_WGT, THK_GRP, WID_GRP, OVER_FL, ORD_FL, WOO_RSN, ORD_NO, ORD_ITEM, ORG_ORD_NO, ORG_ORD_ITEM, ENDUSE_CD, DEL_TO_DATE, PROD_DATE, PROD_TIME, SHIFT, GROUP_CD, LOC, BED_PILE_DATE, SMP_FL, SMP_LOC, SMP_LEN, SMP_NO, INSP_EMP, DSC_DATE, DSC_TIME, PROD_GRD, SURF_GRD, QUALITY_GRD, QUALITY_UPD_GRD, APLY_STDSPEC, APLY_ENDUSE_CD, IN_PLT_CD, IN_PLT, IN_PLT_DATE, IN_PLT_TIME, IN_CAR_NO, IN_SHEET_NO, IN_PLT_CO, OUT_PLT_CD, OUT_PLT, OUT_PLT_DATE, OUT_PLT_TIME, OUT_CAR_NO, OUT_SHEET_NO, HOUSING_DATE, HOUSING_TIME, SHP_IST_NO, SHP_IST_DATE, SHP_IST_TIME, SHP_DATE, SHP_TIME, TRNS_NO, CAR_NO, TRNS_CMPY_CD, SHP_EMP, TRAIN_LINE_NAME, DEST_DETAIL, CERT_RPT_FL, CERT_RPT_DATE, CERT_RPT_TIME, SHP_IST_CAN_DATE, SHP_IST_CAN_TIME, SHP_IST_CAN_FL, INS_DATE, INS_EMP_CD, INS_PGMID, UPD_DATE, UPD_EMP_CD, UPD_PGM, SF_ORNOT, SLAB_RHF_IN_DATE, RHF_REJ_ORNOT, AIM_HCR_KND, HCR_KND, PRC, SCR_ORNOT, END_RES, MOTHER_SLAB, ORD_THK, ORD_WID, ORD_LEN, ORD_WGT, QUALITY_ID, TAPER_LEN, HEAD_SLAB_WID, TAIL_SLAB_WID, CUST_CD, IN_SLAB_NO, CUR_HCR_KND, WGT_L2, QUALITY_ID_L2, CUR_INV, SIZE_KND, MIXED_FL, BAOXIN_IF_DATE, CUST_SPEC_NO, STLGRD_UPD_FL, BEF_STLGRD, WGT_CAL_L2, LOAD_WGT, CHG_GRD_RES, MAT_OWNER_FL, MAT_OWNER_CUST_CD, PLAN_MILL_PLT, USE_MILL_PLT, PLAN_SLAB_CUT_CNT, CLAIM_RES, CLAIM_DATE, CLAIM_THK, CLAIM_WID, CLAIM_LEN, CLAIM_WGT, HTM_ORD_METH, HTM_RLT_METH, HTM_STATUS, SLAB_BACK_CNT, CUT_CNT, HTM_CNT, ERP_IF_DATE, PLAN_SLAB_CUT_FL, INGOT_FL, HEAD_SLAB_THK, TAIL_SLAB_THK, PLAN_SLAB_MERGE_FL, MOTHER_SLAB_MERGE, GRID_FL, GRID_RSLT, HEAT_NO, RH_CD, CAL_TM, CAL_TN, ACT_SMP_FL, SMP_NO1, SMP_NO2, GET_SMP_DATE, SMP_CAST_NO, SMP_FREQENCY, SMP_NOTE, SMP_NOTE1, SMP_NOTE2, SLAB_NO1, SLAB_NO2, UST_RLT_CD, UST_RSLT, UST_METH, CUT_AM, CUT_BM, CUT_CM, CUT_DM, CUT_EM, CUT_FM, MOTHER_SLAB_BILLET, BILLET_TYPE, MOTHER_SLAB_ELEC, RES_CM, RES_DM, RES_EM, RES_FM, RES_GM, CASE WHEN  A.WID<A.LEN THEN A.LEN ELSE A.WID END  REM_LEN  , A.WGT REM_WGT , A.LEN    ORG_LEN , A.WID    ORG_WID, A.LEN    ACT_LEN ,400  as  COM_LEN, CASE WHEN (SELECT COUNT(HEAT_NO) FROM TELMEREX.FP_RHRSLT WHERE HEAT_NO = SUBSTR(A.SLAB_NO,1,8))>0 THEN '1' ELSE '0' END  VAC_FLG ");
            // XY_FLG is '1' as soon as any delivery-detail row of the slab has an EST_CD starting
            // with 5 or 6. Only if none does is the newest-row test on the next lines used.
            strSQL.AppendLine(",(CASE WHEN(SELECT COUNT(*) FROM TELMEREX.CP_SLAB_DELI_DET CSDD WHERE （CSDD.EST_CD LIKE '5%' OR  CSDD.EST_CD LIKE '6%'） AND CSDD.SLAB_NO = A.SLAB_NO) > 0 THEN '1'");
            // The inner query sorts the slab's delivery rows by EST_DATE descending, and ROWNUM =
            // 1 is applied outside it, which is what picks the newest row. Putting ROWNUM in the
            // inner WHERE would cut the rows before sorting. That newest row's EST_CD and
            // EST_COMMENT, joined by an underscore, must contain the text 协议 for the flag to be
            // '1'.
            strSQL.AppendLine(" WHEN(SELECT COUNT(*) FROM(SELECT COM FROM(SELECT CSDD_C.EST_CD || '_' || CSDD_C.EST_COMMENT  COM  FROM  TELMEREX.CP_SLAB_DELI_DET CSDD_C                           ");
            strSQL.AppendLine(" WHERE CSDD_C.SLAB_NO = A.SLAB_NO  ORDER BY CSDD_C.EST_DATE DESC)  T_COM WHERE ROWNUM = 1)  T_L WHERE T_L.COM LIKE '%协议%') > 0 THEN '1'                        ");
            strSQL.AppendLine(" ELSE '0' END   ) XY_FLG                                                                                                                                         ");
            // EST_COMMENT repeats the same newest-row lookup and returns the joined
            // EST_CD_EST_COMMENT text itself. It is null when the slab has no delivery rows.
            strSQL.AppendLine(",(SELECT COM FROM(SELECT CSDD_C.EST_CD || '_' || CSDD_C.EST_COMMENT  COM FROM  TELMEREX.CP_SLAB_DELI_DET CSDD_C");
            strSQL.AppendLine(" WHERE CSDD_C.SLAB_NO = A.SLAB_NO  ORDER BY CSDD_C.EST_DATE DESC)  T_COM WHERE ROWNUM = 1)  EST_COMMENT     ");
            // FLG_LOWPOWER is 1 only when a single delivery row has EST_CD '0001', REASON_CD
            // '3010' and exactly this reason comment together. Any other combination gives 0.
            strSQL.AppendLine(" , case when (SELECT COUNT(*) FROM  TELMEREX.CP_SLAB_DELI_DET C WHERE C.SLAB_NO = A.SLAB_NO AND C.EST_CD = '0001' AND C.REASON_CD = '3010' AND C.REASON_COMMENT = '低倍不符合要求') >0  THEN 1 ELSE 0 END FLG_LOWPOWER");
            // Gmother_slab looks one level up: it takes the first ten characters of this slab's
            // MOTHER_SLAB, finds the FP_SLAB row with that number, and returns that row's own
            // MOTHER_SLAB. If no such row exists, or that row's MOTHER_SLAB is null, the column
            // gets the '' branch.
            strSQL.AppendLine(" , (case when (select substr(MOTHER_SLAB,1,10) from telmerex.fp_slab where slab_no=substr(A.MOTHER_SLAB,1,10)) is not null then (select mother_slab from telmerex.fp_slab where slab_no=substr(A.MOTHER_SLAB,1,10)) else '' end) Gmother_slab ");
            strSQL.AppendLine("FROM  TELMEREX.FP_SLAB A                                                 ");
            // WHERE 1 = 1 lets every following condition start with AND, so conditions can be
            // added or removed one line at a time.
            strSQL.AppendLine("WHERE 1 = 1                    ");

            strSQL.AppendLine(" AND A.SLAB_NO in");
            // The field's own parentheses supply the brackets of the IN list.
            strSQL.AppendLine(slab_no);
            strSQL.AppendLine(" ORDER BY A.LOC DESC, A.SLAB_NO ASC                                                                                                                   ");

            try
            {
                // 获取DbContext，调用IDBContext的接口给出相关服务
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    // Runs the assembled SQL once and returns the rows as TB_SLAB objects. The
                    // using block disposes the context whether or not the query throws.
                    ltSlab = ctx.Query<TB_SLAB>(strSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                // Logs the error and falls through, so the method returns the empty list.
                logger.Error("GetMediumSlab 报错", ex);
            }

            return ltSlab;
        }

        /// <summary>
        /// Returns every FP_SLAB column for one slab as a DataTable; this is the only reader here
        /// that does not return entity objects. The slab number passes through EscapeSql before
        /// quoting, so a number containing an apostrophe still forms a single literal. On failure
        /// the fresh DataTable, with no rows and no columns, is returned, so callers must check
        /// Rows.Count before reading a column by name.
        /// </summary>
        public DataTable GetSlab(string strSlabNo)
        {
            StringBuilder strSQL = new StringBuilder();
            DataTable dtSlab = new DataTable();
            try
            {
                // 获取DbContext，调用IDBContext的接口给出相关服务
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    strSQL.AppendLine("SELECT * FROM  TELMEREX.FP_SLAB A ");
                    strSQL.AppendLine("WHERE 1 = 1                    ");
                    strSQL.AppendLine("AND A.SLAB_NO = '" + EscapeSql(strSlabNo) + "'");
                    dtSlab = ctx.Query(strSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetSlab 报错", ex);
            }
            return dtSlab;
        }

        /// <summary>
        /// 获取QP_QLTY_MATR
        /// </summary>
        /// <param name="strWhere"></param>
        /// <returns></returns>
        public IList<QP_QLTY_MATR> GetQP_QLTY_MATR(string strWhere)
        {
            // Returns the QP_QLTY_MATR rows for the order items in ord_no, keeping only the rows
            // with the highest KND for each ORD_NO/ORD_ITEM. The item set is the cp_prc rows
            // joined to BP_ORDER_ITEM with nonzero width, length and thickness, then filtered by
            // the key list.
            StringBuilder strSQL = new StringBuilder();
            DataTable dtSlab = new DataTable();
            IList<QP_QLTY_MATR> MergeResult = new List<QP_QLTY_MATR>();
            strSQL.AppendLine("  SELECT* FROM(SELECT QQM.*,");
            // Uses rank(), not row_number(), so ties survive. An item with KND values 1, 2 and 2
            // gives rank 1 to both KND 2 rows, and the RK = 1 filter at the end returns both.
            strSQL.AppendLine("  rank() over(partition by QQM.ord_no, QQM.ord_item order by knd desc) rk");
            strSQL.AppendLine("  from TELMEREX.QP_QLTY_MATR QQM                                       ");
            strSQL.AppendLine("  where(QQM.ORD_NO, QQM.ORD_ITEM)  IN(                                   ");
            strSQL.AppendLine(" SELECT                                                                  ");
            // TO_CHAR turns the order keys into text before the tuple comparison with QQM.ORD_NO
            // and QQM.ORD_ITEM.
            strSQL.AppendLine(" TO_CHAR(BOI.ORD_NO), TO_CHAR(BOI.ORD_ITEM)                              ");
            strSQL.AppendLine("FROM TELMEREX.cp_prc CPP                               ");
            strSQL.AppendLine("INNER JOIN                                          ");
            strSQL.AppendLine("TELMEREX.BP_ORDER_ITEM boi                             ");
            strSQL.AppendLine("ON BOI.ORD_NO = CPP.ORD_NO                          ");
            strSQL.AppendLine("AND BOI.ORD_ITEM = CPP.ORD_ITEM                     ");
            // Items with any zero ordered dimension drop out of the key set, so they get no
            // quality rows even when ord_no lists them.
            strSQL.AppendLine("AND BOI.ORD_WID<> 0                                 ");
            strSQL.AppendLine("AND BOI.ORD_LEN<> 0                                 ");
            strSQL.AppendLine("AND BOI.ORD_THK<> 0                                 ");
            strSQL.AppendLine("            WHERE 1 = 1");

            // Joining number and item with '-' lets a single list of strings select (number, item)
            // pairs. The list text is appended on the next line.
            strSQL.AppendLine(" AND boi.ORD_NO|| '-' ||boi.ORD_ITEM  in ");
            strSQL.AppendLine(ord_no);
            strSQL.AppendLine(" )");

            // This filter runs after the analytic function, so the ranking sees every KND value of
            // an item before any rows are dropped.
            strSQL.AppendLine(") T WHERE T.RK = 1");

            try
            {
                // 获取DbContext，调用IDBContext的接口给出相关服务
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    MergeResult = ctx.Query<QP_QLTY_MATR>(strSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("QP_QLTY_MATR 报错 : ", ex);
            }
            // An empty list here means either that nothing matched or that the query failed.
            return MergeResult;
        }

        /// <summary>
        /// 获取订单
        /// </summary>
        /// <param name="strWHereOrd"></param>
        /// <returns></returns>
        public IList<BP_ORDER_ITEM> GetOrder(string strWHereOrd)
        {

            // Reads one row for each distinct combination of order-item, delivery, technology and
            // standard data for the order items in ord_no, with derived flags and fixed columns,
            // as BP_ORDER_ITEM objects. Unlike most readers here, the result starts as null, so a
            // failed query returns null rather than an empty list.
            StringBuilder strSQL = new StringBuilder();
            StringBuilder strOrderNo = new StringBuilder();
            IList<BP_ORDER_ITEM> ltOrderHead = null;

            // DISTINCT drops rows that are identical in every selected column. Such duplicates
            // arise when cp_prc or one of the left-joined tables holds more than one row for an
            // order item.
            strSQL.AppendLine("SELECT  DISTINCT ");
            // THK_TOL_MIN and THK_TOL_MAX come from QP_QLTY_DELV and are null when that left join
            // finds no row.
            strSQL.AppendLine("  BOI.ORD_NO, BOI.ORD_ITEM, QQD.THK_TOL_MIN ,QQD.THK_TOL_MAX ,BOI.REC_STS, BOI.PLN_ORD, BOI.PLN_ORD_ITEM, BOI.ORD_STS, BOI.HOLD_FL, BOI.HOLD_DATE, BOI.HOLD_TIME, BOI.HOLD_EMP_ID");
            strSQL.AppendLine(", BOI.CURRENCY, BOI.EXTRA_FL, BOI.DISCON_PRC, BOI.TOT_PRC, BOI.TRANS_PRC, BOI.EMP_ID, BOI.PROD_PRC, BOI.REG_DATE, BOI.REG_TIME, BOI.CONF_DATE                                    ");
            strSQL.AppendLine(", BOI.CONF_TIME, BOI.CONF_EMP_ID, BOI.CUST_CD, BOI.ORD_CUST_CD, BOI.PROD_DGR, BOI.SALE_WAY, BOI.DEPT_CD, BOI.DEST_CD, BOI.DEST_DETAIL                                            ");
            strSQL.AppendLine(", BOI.ENDUSE_CD, BOI.STLGRD, BOI.PAYMENT_COND, BOI.DEL_COND, BOI.DEL_TOL_UNIT, BOI.DEL_TOL_MAX, BOI.DEL_TOL_MIN, BOI.WGT_UNIT, BOI.WGT_GRP                                       ");
            strSQL.AppendLine(", BOI.PROD_WGT, BOI.PROD_WGT_MIN, BOI.PROD_WGT_MAX, BOI.TOT_WGT, BOI.STDSPEC, BOI.STDSPEC_YY, BOI.ORD_SIZE, BOI.ORD_WID, BOI.ORD_LEN, BOI.ORD_THK                                ");
            strSQL.AppendLine(", BOI.INDIA, BOI.OUTDIA, BOI.CAN_FL, BOI.CAN_DATE, BOI.CAN_TIME, BOI.CAN_EMP_ID, BOI.MOD_FL, BOI.MOD_DATE, BOI.MOD_TIME, BOI.DEL_FR_DATE, BOI.DEL_TO_DATE                        ");
            strSQL.AppendLine(", BOI.CUST_DEL_FR_DATE, BOI.CUST_DEL_TO_DATE, BOI.ORD_PROD_END_DATE, BOI.ORD_PROD_END_TIME, BOI.ORD_SHIP_END_DATE, BOI.ORD_SHIP_END_TIME, BOI.ORD_ACCP_DATE                      ");
            strSQL.AppendLine(", BOI.ORD_ACCP_TIME, BOI.CUST_REQ_PLANT, BOI.TENT_REQ_PLANT, BOI.CONF_PLANT, BOI.CUST_SPEC_NO, BOI.MARKING_WAY, BOI.STAMP, BOI.TRANSP_WAY, BOI.ORD_KND                           ");
            strSQL.AppendLine(", BOI.TRIM_FL, BOI.URGNT_FL, BOI.UST_FL, BOI.PAYMENT_FL, BOI.PAYMENT_DATE, BOI.PAYMENT_TIME, BOI.PAYMENT_EMP_ID, BOI.PACK_WAY, BOI.PACK_WGT_MAX                                  ");
            strSQL.AppendLine(", BOI.PACK_WGT_MIN, BOI.NUM_PROD, BOI.SALE_EMP_ID, BOI.END_CUST_CD, BOI.INSP_CD, BOI.DOME_FL, BOI.PROD_CD, BOI.PROD_THK_TGT, BOI.SIZE_KND, BOI.ORD_LEN_MIN                       ");
            strSQL.AppendLine(", BOI.ORD_LEN_MAX, BOI.MATR_FL, BOI.CONT_END_DATE, BOI.CONT_END_TIME, BOI.CONT_END_EMP_ID, BOI.VESSEL_NO, BOI.CUST_REQ_NO, BOI.COLOR_STROKE, BOI.RELEASE_DATE                    ");
            strSQL.AppendLine(", BOI.RELEASE_TIME, BOI.RELEASE_EMP_ID, BOI.PLN_SMS_PLT, BOI.PLN_MILL_PLT, BOI.CFM_SMS_PLT, BOI.CFM_MILL_PLT, BOI.HTM_SHOT_BLAST                                                 ");
            strSQL.AppendLine(", BOI.INS_DATE, BOI.INS_TIME, BOI.INS_EMPID, BOI.INS_PGMID, BOI.UPD_DATE, BOI.UPD_TIME, BOI.UPD_EMPID, BOI.UPD_PGMID, BOI.SEALMEMO                                               ");
            strSQL.AppendLine(", BOI.INSPUNITCODEA, BOI.INSPUNITCODEB, BOI.INSPUNITCODEC, BOI.PRODSPECNOA, BOI.PRODSPECNOB, BOI.PRODSPECNOC, BOI.PAINTNUM, BOI.LP_HD_THK, BOI.LP_MD_THK, BOI.LP_TL_THK          ");
            strSQL.AppendLine(", BOI.LP_LEN1, BOI.LP_LEN2, BOI.LP_LEN3, BOI.LP_LEN4, BOI.LP_LEN5, BOI.IMP_CONT, BOI.INSPECT_ORGAN, BOI.CONTRACT_NO, BOI.TRIAL_PRODUCT, BOI.TRIAL_NUM, BOI.TRIAL_STR             ");
            strSQL.AppendLine(", BOI.TRIAL_END, BOI.SIDEMARK, BOI.JIT_STRINGA, BOI.JIT_STRINGB, BOI.JIT_STRINGC, BOI.JITID, BOI.JIT_FLAG, BOI.QO_FL, BOI.SAMPLE_MEMO, BOI.SIZE_MEMO, BOI.PACK_MEMO              ");
            strSQL.AppendLine(", BOI.FLUSH_FL, BOI.APPOINT_PLT, BOI.MORD_DESIGN_WGT, BOI.MORD_FL, BOI.APPOINT_PLT_REASON, BOI.SURFACE_REQUESTS, BOI.STAMP_FL, BOI.UST_INSP_FL, BOI.SPRAY_FL                     ");
            strSQL.AppendLine(", BOI.BUFPOOL_CD, BOI.MULTI_INSP_FL, BOI.CONTRACT_DATE, BOI.DELIVERY_STATUS, BOI.CUST_CLASS, BOI.CUST_LEVEL, BOI.SPECIAL_OPR_REQ, BOI.WITNESS_CONTENT, BOI.COGGING_FLAG          ");
            strSQL.AppendLine(", BOI.STD_DET_CLASS_CD, BOI.STD_DET_CLASS_LVL, BOI.CERT_NOTE, BOI.INSPECT_FLAG, BOI.E2E_CUST, BOI.CUST_PURCHASE, BOI.GUID, BOI.NEW_CLASS_STATE, BOI.FACEPAINT                    ");
            strSQL.AppendLine(", BOI.IS_JC, BOI.UST_JC, BOI.LEVEL_JM, BOI.ORDER_NOFH, BOI.ITEM_NOFH, BOI.ORDER_THK_JC, BOI.ORDER_THK_FC, BOI.TYPEFH, BOI.PRODTYPENO, BOI.STEEL_SPRAY                            ");
            strSQL.AppendLine(", BOI.STEEL_PACK, BOI.STEEL_SHOTBLAST, BOI.STEEL_SLOTEPROCESS, BOI.ORDERQTY, BOI.ORDER_CNT, BOI.DELIVERY_STATUS1, BOI.DELIVERY_STATUS2, BOI.DELIVERY_STATUS3                     ");
            strSQL.AppendLine(", BOI.SPECNOA, BOI.SPECNOB, BOI.SPECNOC, BOI.SPECNOA_YY, BOI.SPECNOB_YY, BOI.SPECNOC_YY, BOI.INSPUNITCODE, BOI.SUBCUSTNO, BOI.ISSHIPORDER, BOI.SAILINGDATE                       ");
            strSQL.AppendLine(", BOI.MARINEBOARD, BOI.ORDERNOYPK, BOI.ORDERITEMYPK, BOI.SORTINGMARK, BOI.UST_FL_PRINT, BOI.PRINTUTLEVEL, BOI.RULLBOARDCUT, BOI.PAINTUPT, BOI.ORDERPRICEB                        ");
            strSQL.AppendLine(", BOI.ADJUSTPRICE, BOI.HOTUT, BOI.HOTUTRATE, BOI.SPECIALSIGN, BOI.UST_MODE, BOI.INSP_CD1, BOI.INSP_CD2, BOI.QKL_CUSTNO                                                           ");
            // ORD_WGT is taken from cp_prc, not from the order item.
            strSQL.AppendLine(", CPP.ORD_WGT                                                                                                                                                                    ");
            // SUB_LACK_WGT subtracts the whole tolerance band from the remaining weight. With
            // ORD_REM_WGT 50, ORD_WGT 100, DEL_TOL_MAX 5 and DEL_TOL_MIN -3, the band is 100 × (5
            // + 3) / 100 = 8 and the result is 42. ABS counts a negative or a positive minimum the
            // same way. A null remaining weight counts as 0, but a null ORD_WGT or tolerance makes
            // the whole value null.
            strSQL.AppendLine(",(NVL(CPP.ORD_REM_WGT, 0) - CPP.ORD_WGT * (CPP.DEL_TOL_MAX + ABS(CPP.DEL_TOL_MIN)) / 100)  AS SUB_LACK_WGT                                                                                                          ");
            // NVL turns a missing QP_QLTY_TECH row or a null field into a single space, so these
            // six heat-treatment columns are never null.
            strSQL.AppendLine(",NVL(QQT.HTM_METH1,' ')      HTM_METH1              ");
            strSQL.AppendLine(",NVL(QQT.HTM_METH2,' ')      HTM_METH2              ");
            strSQL.AppendLine(",NVL(QQT.HTM_METH3,' ')      HTM_METH3              ");
            strSQL.AppendLine(",NVL(QQT.HTM_COND1,' ')      HTM_COND1              ");
            strSQL.AppendLine(",NVL(QQT.HTM_COND2,' ')      HTM_COND2              ");
            strSQL.AppendLine(",NVL(QQT.HTM_COND3,' ')      HTM_COND3              ");

            // DEL_FLG is 0 when the customer delivery end date is more than seven days after
            // today, otherwise 1. The comparison is on text, so it orders correctly only while
            // CUST_DEL_TO_DATE is stored as eight digits in year-month-day order. A null date
            // fails the comparison and gives 1.
            strSQL.AppendLine(",CASE WHEN  BOI.CUST_DEL_TO_DATE > TO_CHAR(SYSDATE + 7, 'YYYYMMdd') THEN 0 ELSE 1 END DEL_FLG");
            // CHEM_FLG is '1' when QP_QLTY_CHEM_FP holds any row for the order item.
            strSQL.AppendLine(",(CASE WHEN ( SELECT COUNT(*) FROM TELMEREX.QP_QLTY_CHEM_FP QQCF WHERE QQCF.ORD_NO=BOI.ORD_NO AND QQCF.ORD_ITEM=BOI.ORD_ITEM  )>0 THEN '1' ELSE '0' END  )    CHEM_FLG  ");

            // STDSPEC_STLGRD comes from the standard header matched on both STDSPEC and
            // STDSPEC_YY; it is null when no header matches.
            strSQL.AppendLine(",QSH.STDSPEC_STLGRD");
            //XY_FLG
            strSQL.AppendLine(",(CASE WHEN ( SELECT COUNT(*) FROM TELMEREX.BP_ODER_XY BOXY WHERE BOXY.ORDER_NO=BOI.ORD_NO AND BOXY.ORDER_ITEM=BOI.ORD_ITEM  )>0 THEN '1' ELSE '0' END  )     XY_FLG                           ");

            // DECODE picks MLT_PROC_CD when MLT_PROC_LINE is '1' and MLT_PROC_CD2 in every other
            // case, including null. The flag is '1' when the picked code contains 'BH' anywhere.
            // The trailing \r\n together with AppendLine only adds a blank line to the SQL.
            strSQL.AppendLine(",(CASE WHEN  instr( DECODE(QQT.MLT_PROC_LINE, '1', QQT.MLT_PROC_CD, QQT.MLT_PROC_CD2),'BH') > 0 THEN '1' ELSE '0' END  )  VAC_FLG\r\n");

            //低倍评级oder
            strSQL.AppendLine(",(CASE WHEN(SELECT COUNT(*) FROM TELMEREX.QP_QLTY_MATR_HA  QQMH WHERE QQMH.ORD_NO = BOI.ORD_NO AND QQMH.ORD_ITEM = BOI.ORD_ITEM AND QQMH.TEST_KND  IN('8', '9')) > 0 THEN '1' ELSE '0' END  )  Z_FLG  ");

            // This FLG_LOWPOWER is 0 when qp_qlty_slab_lowpower has no row for the order item and
            // 1 for one or more rows. The slab-side flag of the same name in GetMediumSlab reads
            // delivery details instead.
            strSQL.AppendLine(" , case when (SELECT COUNT(*) FROM TELMEREX.qp_qlty_slab_lowpower where ord_no=boi.ord_no and ord_item=boi.ord_item)<1  THEN 0 ELSE 1 END  FLG_LOWPOWER");



            // FLG_GB is 1 for STD_DET_CLASS_LVL G1 or G2, unless the grade's STEEL_GRD_DETAIL is
            // one of the listed names. If QP_TELMEREX_CHMC has no row for the grade, the subquery
            // yields null, NOT IN is then unknown, and the flag is 0. If a grade has more than one
            // row, the scalar subquery raises an error for the whole query, and the catch leaves
            // the result null.
            strSQL.AppendLine(", CASE WHEN BOI.STD_DET_CLASS_LVL IN('G1','G2') and  (SELECT  STEEL_GRD_DETAIL FROM  TELMEREX.QP_TELMEREX_CHMC WHERE  STLGRD = BOI.STLGRD) not in ('Q550-QT-1','Q550-QT-2','Q906-1','Q960-2','Q960-3','Q890-1','Q890-2') THEN 1 ELSE 0 END FLG_GB");

            //私有字段
            strSQL.AppendLine(" , '100'  AS WGT_MAX                             ");
            strSQL.AppendLine("   ,  '0'     as    FIRST_FLG                                                        ");
            strSQL.AppendLine(",  '100' AS WGT_MIN                 ");

            strSQL.AppendLine(",'7'AS SUB_LACK_NUM");
            strSQL.AppendLine(",'7'AS LACK_NUM");

            // cp_prc drives the query. An order item appears only if it has a cp_prc row, and the
            // inner join repeats it once for each such row before DISTINCT applies.
            strSQL.AppendLine("FROM TELMEREX.cp_prc CPP                                                                                                                                                                                                      ");
            strSQL.AppendLine("INNER JOIN                                                                                                                                                                                                                 ");
            strSQL.AppendLine("TELMEREX.BP_ORDER_ITEM boi                                                                                                                                                                                                    ");
            strSQL.AppendLine("ON BOI.ORD_NO = CPP.ORD_NO                                                                                                                                                                                                 ");
            strSQL.AppendLine("AND BOI.ORD_ITEM = CPP.ORD_ITEM      ");
            // As in the key subqueries of the quality and chemistry readers, items with a zero
            // dimension are dropped, so all three order-scoped readers work on the same item set.
            strSQL.AppendLine("AND BOI.ORD_WID <> 0                 ");
            strSQL.AppendLine("AND BOI.ORD_LEN <> 0                 ");
            strSQL.AppendLine("AND BOI.ORD_THK <> 0                 ");
            // Left joins keep order items that lack technology, delivery or standard-header rows.
            // For such items those columns come back null, or a space for the NVL columns.
            strSQL.AppendLine("LEFT JOIN TELMEREX.QP_QLTY_TECH QQT     ");
            strSQL.AppendLine("ON BOI.ORD_NO = QQT.ORD_NO           ");
            strSQL.AppendLine("AND BOI.ORD_ITEM = QQT.ORD_ITEM      ");
            strSQL.AppendLine("LEFT JOIN TELMEREX.QP_QLTY_DELV QQD     ");
            strSQL.AppendLine("ON BOI.ORD_NO = QQD.ORD_NO           ");
            strSQL.AppendLine("AND BOI.ORD_ITEM = QQD.ORD_ITEM      ");
            strSQL.AppendLine("LEFT JOIN  TELMEREX.QP_STD_HEAD QSH ");
            strSQL.AppendLine(" ON boi.STDSPEC = QSH.STDSPEC           ");
            strSQL.AppendLine(" AND boi.STDSPEC_YY = QSH.STDSPEC_YY      ");

            strSQL.AppendLine("WHERE 1 = 1                          ");

            // The key list is the ord_no field, so every call reads the same fixed order items.
            strSQL.AppendLine(" AND boi.ORD_NO || '-' || boi.ORD_ITEM  in ");
            strSQL.AppendLine(ord_no);

            try
            {
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    // Replaces the null starting value only when the query succeeds.
                    ltOrderHead = ctx.Query<BP_ORDER_ITEM>(strSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetOrder 报错", ex);
            }

            // Null after a failed query, so callers must check before enumerating.
            return ltOrderHead;
        }




        /// <summary>
        /// 获取订单化学成分信息（分类区分后）
        /// </summary>
        /// <returns></returns>
        public IList<QP_QLTY_CHEM> GetOrderChemistry()
        {
            // Returns, for each order item in ord_no, the QP_QLTY_CHEM rows of the highest KND
            // among KND 1 and 2. On failure the empty list is returned.
            StringBuilder strSQL = new StringBuilder();
            DataTable dtSlab = new DataTable();
            IList<QP_QLTY_CHEM> dtChemistry = new List<QP_QLTY_CHEM>();


            strSQL.AppendLine("SELECT T.*FROM(");
            // The KND IN ('1','2') filter sits in the same WHERE as the key test, so it runs
            // before rank(). An item with KND 1, 2 and 3 rows therefore yields its KND 2 rows, not
            // the KND 3 ones, and an item with only KND 1 rows yields those. Rows with equal KND
            // share rank 1, so all rows of the top kind are kept.
            strSQL.AppendLine("SELECT QQC.*, rank() over(partition by QQC.ord_no, QQC.ord_item order by knd desc) rk from TELMEREX.QP_QLTY_CHEM QQC where (QQC.ORD_NO, QQC.ORD_ITEM)  IN(");

            strSQL.AppendLine("SELECT");
            strSQL.AppendLine("TO_CHAR(BOI.ORD_NO), TO_CHAR(BOI.ORD_ITEM)");
            strSQL.AppendLine("FROM TELMEREX.cp_prc CPP                                 ");
            strSQL.AppendLine("INNER  JOIN                                           ");
            strSQL.AppendLine("TELMEREX.BP_ORDER_ITEM boi                               ");
            strSQL.AppendLine("ON BOI.ORD_NO = CPP.ORD_NO                            ");
            strSQL.AppendLine("AND BOI.ORD_ITEM = CPP.ORD_ITEM                       ");
            strSQL.AppendLine("AND BOI.ORD_WID <> 0                                  ");
            strSQL.AppendLine("AND BOI.ORD_LEN <> 0                                  ");
            strSQL.AppendLine("AND BOI.ORD_THK <> 0                                  ");
            strSQL.AppendLine("           WHERE 1 = 1                                                                                                                                                                                           ");

            strSQL.AppendLine(" AND boi.ORD_NO || '-' || boi.ORD_ITEM  in ");
            strSQL.AppendLine(ord_no);
            strSQL.AppendLine(")                                 ");
            strSQL.AppendLine(" AND QQC.KND IN ('1','2') ) T WHERE T.rk = 1                ");

            try
            {
                // 获取DbContext，调用IDBContext的接口给出相关服务
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    dtChemistry = ctx.Query<QP_QLTY_CHEM>(strSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetOrderChemistry 报错 : ", ex);
            }

            return dtChemistry;
        }



        /// <summary>
        /// 获取EP_STD_CROP_LEN
        /// </summary>
        /// <returns></returns>
        public IList<EP_STD_CROP_LEN> GetEP_STD_CROP_LEN()
        {
            // Loads the whole EP_STD_CROP_LEN table, with no filter and no ORDER BY, so row order
            // is whatever the database returns. An error leaves the empty list.
            StringBuilder strSQL = new StringBuilder();
            DataTable dtSlab = new DataTable();
            IList<EP_STD_CROP_LEN> EP_STD_Len = new List<EP_STD_CROP_LEN>();

            strSQL.AppendLine("SELECT *  FROM TELMEREX.EP_STD_CROP_LEN");
            try
            {
                // 获取DbContext，调用IDBContext的接口给出相关服务
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    EP_STD_Len = ctx.Query<EP_STD_CROP_LEN>(strSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetEP_STD_CROP_LEN 报错 : ", ex);
            }
            return EP_STD_Len;
        }
        /// <summary>
        /// 获取EP_PLATELEN_M
        /// </summary>
        /// <returns></returns>
        public IList<EP_PLATELEN_M> GetEP_PLATELEN_M()
        {
            // Loads every EP_PLATELEN_M row, unordered; the result is an empty list on failure.
            StringBuilder strSQL = new StringBuilder();
            DataTable dtSlab = new DataTable();
            IList<EP_PLATELEN_M> EP_STD_Len = new List<EP_PLATELEN_M>();

            strSQL.AppendLine("SELECT *  FROM TELMEREX.EP_PLATELEN_M");
            try
            {
                // 获取DbContext，调用IDBContext的接口给出相关服务
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    EP_STD_Len = ctx.Query<EP_PLATELEN_M>(strSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetEP_PLATELEN_M 报错 : ", ex);
            }
            return EP_STD_Len;
        }

        /// <summary>
        /// 获取EP_PLATEWID_STD
        /// </summary>
        /// <returns></returns>
        public IList<EP_PLATEWID_STD> GetEP_PLATEWID_STD()
        {
            // Loads every EP_PLATEWID_STD row, unordered; the result is an empty list on failure.
            StringBuilder strSQL = new StringBuilder();
            DataTable dtSlab = new DataTable();
            IList<EP_PLATEWID_STD> EP_STD_Len = new List<EP_PLATEWID_STD>();

            strSQL.AppendLine("SELECT *  FROM TELMEREX.EP_PLATEWID_STD");
            try
            {
                // 获取DbContext，调用IDBContext的接口给出相关服务
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    EP_STD_Len = ctx.Query<EP_PLATEWID_STD>(strSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetEP_PLATEWID_STD 报错 : ", ex);
            }
            return EP_STD_Len;
        }


        /// <summary>
        /// 获取QP_STD_HEAD
        /// </summary>
        /// <returns></returns>
        public IList<QP_STD_HEAD> GetQP_STD_HEAD()
        {
            // Loads every standard header. GetOrder joins this same table on STDSPEC and
            // STDSPEC_YY to pull one column per order item, while this method returns all of its
            // rows.
            StringBuilder strSQL = new StringBuilder();
            DataTable dtSlab = new DataTable();
            IList<QP_STD_HEAD> EP_STD_Len = new List<QP_STD_HEAD>();

            strSQL.AppendLine("SELECT *  FROM TELMEREX.QP_STD_HEAD");
            try
            {
                // 获取DbContext，调用IDBContext的接口给出相关服务
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    EP_STD_Len = ctx.Query<QP_STD_HEAD>(strSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetQP_STD_HEAD 报错 : ", ex);
            }
            return EP_STD_Len;
        }



        /// <summary>
        /// 获QP_PROD_RATIO
        /// </summary>
        /// <returns></returns>
        public IList<QP_PROD_RATIO> GetQP_PROD_RATIO()
        {
            // Loads every QP_PROD_RATIO row through "db_sur"; the result is an empty list on
            // failure.
            StringBuilder strSQL = new StringBuilder();
            DataTable dtSlab = new DataTable();
            IList<QP_PROD_RATIO> EP_STD_Len = new List<QP_PROD_RATIO>();

            strSQL.AppendLine("SELECT *  FROM TELMEREX.QP_PROD_RATIO");
            try
            {
                // 获取DbContext，调用IDBContext的接口给出相关服务
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    EP_STD_Len = ctx.Query<QP_PROD_RATIO>(strSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetQP_PROD_RATIO 报错 : ", ex);
            }
            return EP_STD_Len;
        }


        /// <summary>
        /// 获取EP_SLABDESIGN
        /// </summary>
        /// <returns></returns>
        public IList<EP_SLABDESIGN> GetEP_SLABDESIGN()
        {
            // Loads every EP_SLABDESIGN row through "db_sur"; the result is an empty list on
            // failure.
            StringBuilder strSQL = new StringBuilder();
            DataTable dtSlab = new DataTable();
            IList<EP_SLABDESIGN> EP_STD_Len = new List<EP_SLABDESIGN>();

            strSQL.AppendLine("SELECT *  FROM TELMEREX.EP_SLABDESIGN");
            try
            {
                // 获取DbContext，调用IDBContext的接口给出相关服务
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    EP_STD_Len = ctx.Query<EP_SLABDESIGN>(strSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetEP_SLABDESIGN 报错 : ", ex);
            }
            return EP_STD_Len;
        }



        /// <summary>
        /// 获取EP_ASROLL_LEN_STD
        /// </summary>
        /// <returns></returns>
        public IList<EP_ASROLL_LEN_STD> getEP_ASROLL_LEN_STD()
        {
            // Loads every EP_ASROLL_LEN_STD row; the result is an empty list on failure.
            StringBuilder strSQL = new StringBuilder();
            DataTable dtSlab = new DataTable();
            IList<EP_ASROLL_LEN_STD> EP_STD_Len = new List<EP_ASROLL_LEN_STD>();

            strSQL.AppendLine("SELECT *  FROM TELMEREX.EP_ASROLL_LEN_STD");
            try
            {
                // 获取DbContext，调用IDBContext的接口给出相关服务
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    EP_STD_Len = ctx.Query<EP_ASROLL_LEN_STD>(strSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetEP_ASROLL_LEN_STD 报错 : ", ex);
            }
            return EP_STD_Len;
        }



        /// <summary>
        /// 获取EP_GRD_GROUP
        /// </summary>
        /// <returns></returns>
        public IList<EP_GRD_GROUP> getEP_GRD_GROUP()
        {
            // Loads every EP_GRD_GROUP row; the result is an empty list on failure.
            StringBuilder strSQL = new StringBuilder();
            DataTable dtSlab = new DataTable();
            IList<EP_GRD_GROUP> EP_STD_Len = new List<EP_GRD_GROUP>();

            strSQL.AppendLine("SELECT *  FROM TELMEREX.EP_GRD_GROUP");
            try
            {
                // 获取DbContext，调用IDBContext的接口给出相关服务
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    EP_STD_Len = ctx.Query<EP_GRD_GROUP>(strSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetEP_GRD_GROUP 报错 : ", ex);
            }
            return EP_STD_Len;
        }

        /// <summary>
        /// 获取getGP_THK_ADD
        /// </summary>
        /// <returns></returns>
        public IList<GP_THK_ADD> getGP_THK_ADD()
        {
            // Reads GP_THK_ADD, as GetGPTHKADD further down also does. This one returns an empty
            // list on failure, where GetGPTHKADD returns null.
            StringBuilder strSQL = new StringBuilder();
            DataTable dtSlab = new DataTable();
            IList<GP_THK_ADD> EP_STD_Len = new List<GP_THK_ADD>();

            strSQL.AppendLine("SELECT *  FROM TELMEREX.GP_THK_ADD");
            try
            {
                // 获取DbContext，调用IDBContext的接口给出相关服务
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    EP_STD_Len = ctx.Query<GP_THK_ADD>(strSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("getGP_THK_ADD 报错 : ", ex);
            }
            return EP_STD_Len;
        }

        /// <summary>
        /// 获取EP_FUR_SIZE_STD
        /// </summary>
        /// <returns></returns>
        public IList<EP_FUR_SIZE_STD> getEP_FUR_SIZE_STD()
        {
            // Loads every EP_FUR_SIZE_STD row; the result is an empty list on failure.
            StringBuilder strSQL = new StringBuilder();
            DataTable dtSlab = new DataTable();
            IList<EP_FUR_SIZE_STD> EP_STD_Len = new List<EP_FUR_SIZE_STD>();

            strSQL.AppendLine("SELECT *  FROM TELMEREX.EP_FUR_SIZE_STD");
            try
            {
                // 获取DbContext，调用IDBContext的接口给出相关服务
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    EP_STD_Len = ctx.Query<EP_FUR_SIZE_STD>(strSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetEP_FUR_SIZE_STD 报错 : ", ex);
            }
            return EP_STD_Len;
        }


        /// <summary>
        /// 获取FP_SLAB_DES
        /// </summary>
        /// <returns></returns>
        public IList<FP_SLAB_DES> getFP_SLAB_DES()
        {
            // Returns the existing design rows of slabs that are candidates for plant C1. A slab
            // qualifies only when FP_SLAB_DES already holds more than three rows for it and its
            // FP_SLAB row passes the filters below. Within a qualifying slab, only rows with
            // ORD_CNT above 0 are returned.
            StringBuilder strSQL = new StringBuilder();
            DataTable dtSlab = new DataTable();
            IList<FP_SLAB_DES> FP_SLAB_DES = new List<FP_SLAB_DES>();

            // In every returned row, PLT is set to 'C1' and each other listed column to '',
            // whatever those fields hold in storage.
            strSQL.AppendLine("SELECT  fsd_1.*,'C1'  PLT,''  ID ,'' HAN_RSL ,'' HAN_CON, '' HAN_DATE,'' THK_RATIO,'' WID_RATIO,'' HEAD_LEN,'' TAIL_LEN,'' WID_MRGIN,'' SAMP_LEN,'' CUT_LOSS,'' ORG_LEN,'' ORG_WGT,'' ORG_THK,'' ORG_WID,'' REM_LEN,'' REM_WGT,'' REQ_SEQ_NO,'' SUB_KIND  FROM TELMEREX.FP_SLAB_DES FSD_1                  ");
            strSQL.AppendLine("LEFT JOIN TELMEREX.FP_SLAB fs                                              ");
            strSQL.AppendLine("ON fs.SLAB_NO = fsd_1.SLAB_NO                                           ");

            strSQL.AppendLine("WHERE FSD_1.SLAB_NO IN(                                                 ");
            // The middle query counts FP_SLAB_DES rows per slab and, through HAVING COUNT > 3,
            // keeps only slabs with at least four design rows.
            strSQL.AppendLine("SELECT fsd.SLAB_NO FROM TELMEREX.FP_SLAB_DES fsd WHERE fsd.SLAB_NO IN (    ");
            strSQL.AppendLine("   SELECT A.SLAB_NO ");
            strSQL.AppendLine("    FROM  TELMEREX.FP_SLAB A                                                 ");
            strSQL.AppendLine("WHERE 1 = 1                    ");
            // AND binds tighter than OR, so this group passes a slab whose PROC_CD is 'CAC', or a
            // slab whose PROC_CD is 'CAD' that has no delivery row with a null EST_CD and a reason
            // code outside the listed ones.
            strSQL.AppendLine("  AND(A.PROC_CD = 'CAC'  OR  ");
            strSQL.AppendLine("       ((SELECT COUNT(*) FROM  TELMEREX.CP_SLAB_DELI_DET C WHERE C.SLAB_NO = A.SLAB_NO AND C.REASON_CD  NOT IN('1080','2014','2015','2018','2026','3014','5011','5013','8081')  AND EST_CD  IS  NULL) < 1)");
            strSQL.AppendLine("        AND A.PROC_CD='CAD' )                                                                                                      ");
            // A slab with any delivery row whose EST_CD is 0002, 0003 or 2010 is excluded.
            strSQL.AppendLine("   AND((SELECT COUNT(*) FROM  TELMEREX.CP_SLAB_DELI_DET C WHERE C.SLAB_NO = A.SLAB_NO AND C.EST_CD  IN  （'0002','0003','2010'）) < 1 )");
            strSQL.AppendLine("        AND A.PROC_CD!='CAD'      ");
            // IN with a single literal behaves as CUR_INV = '00'.
            strSQL.AppendLine(" AND A.CUR_INV in  '00'        ");
            strSQL.AppendLine(" AND A.ORD_FL = '2'                                                                                                                                   ");
            strSQL.AppendLine(" AND A.REC_STS = '2'                                                                                                                                  ");
            // NVL maps a null OUT_PLT_CD to '9', so a null passes and only '0' is excluded. The
            // same test appears again a few lines below.
            strSQL.AppendLine(" AND NVL(A.OUT_PLT_CD,'9')     <> '0'                                                                                                                 ");
            strSQL.AppendLine(" AND A.WGT > 0                                                                                                                                        ");
            strSQL.AppendLine(" AND A.WID > 1600                                                                                                                                        ");
            strSQL.AppendLine(" AND A.LEN > 3900                                                                                                                                        ");
            // NVL with '99' makes a null PLT fail the B1/BZ test, and NVL with 'N' makes a null
            // QUALITY_UPD_GRD fail the next test. Only slabs with both fields set can pass.
            strSQL.AppendLine("  AND  NVL(A.PLT,'99')              IN      ('B1','BZ')                                                                                                           ");
            strSQL.AppendLine("     AND  NVL(A.QUALITY_UPD_GRD,'N')   <>       'N'                                                                                                          ");
            strSQL.AppendLine("      AND  NVL(A.OUT_PLT_CD,'9')        <>       '0'                                                                                                      ");
            // Slabs that have a move plan with PRC_STS 'A' toward inventory ZB or HB are left out.
            strSQL.AppendLine(" AND  SLAB_NO    NOT IN   ( SELECT  SLAB_NO  FROM  TELMEREX.CP_SLAB_MOVE_PLAN    WHERE  PRC_STS = 'A'   AND  TO_INV in('ZB','HB') )       ");
            // Only slabs whose planned mill plant starts with C1 pass; a null becomes ' ' and
            // fails.
            strSQL.AppendLine(" AND NVL(A.PLAN_MILL_PLT , ' ')                    LIKE     'C1' || '%'                                                                                 ");

            // Slabs that already have a row in FB_SLAB_001 are skipped.
            strSQL.AppendLine("  AND((SELECT COUNT(*) FROM  TELMEREX.FB_SLAB_001 R WHERE R.SLAB_NO = A.SLAB_NO) < 1 )) ");
            strSQL.AppendLine(" GROUP BY fsd.SLAB_NO                                                                  ");
            strSQL.AppendLine(" HAVING(COUNT(fsd.SLAB_NO) > 3)                                                        ");
            strSQL.AppendLine(" )                                                                                     ");
            // This test applies to the outer rows. A slab can qualify with four or more design
            // rows and still return fewer, if some of its rows have ORD_CNT 0 or null.
            strSQL.AppendLine(" AND fsd_1.ORD_CNT > 0                                                                 ");


            // Slabs come back by number descending, and each slab's rows stay together in
            // BLOCK_SEQ, then seq, order.
            strSQL.AppendLine(" ORDER BY  fsd_1.SLAB_NO DESC, fsd_1.BLOCK_SEQ,fsd_1.seq                               ");
            try
            {
                // 获取DbContext，调用IDBContext的接口给出相关服务
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    FP_SLAB_DES = ctx.Query<FP_SLAB_DES>(strSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetFP_SLAB_DES 报错 : ", ex);
            }
            return FP_SLAB_DES;
        }

        /// <summary>
        /// 获取EP_REQ_SLAB
        /// </summary>
        /// <returns></returns>
        public IList<EP_REQ_SLAB> getEP_REQ_SLAB()
        {
            // Reads open (REC_STS '1') C1 request slabs that have at least three detail rows in
            // EP_REQ_SLAB_D, sorted by SLAB_LEN ascending.
            StringBuilder strSQL = new StringBuilder();
            DataTable dtSlab = new DataTable();
            IList<EP_REQ_SLAB> EP_REQ_SLAB = new List<EP_REQ_SLAB>();

            // ROW_NUM packs the rounded slab weight and the row's position into one number. A
            // slab_wgt of 23.6 rounds to 24, and as the third row it gives 24 × 10000 + 3 =
            // 240003. rownum is taken in the outer query over the already sorted inner set, so it
            // follows SLAB_LEN order. The position stays within the lower four digits only while
            // fewer than 10000 rows come back, and non-numeric slab_wgt text makes to_number fail
            // the whole query.
            strSQL.AppendLine("SELECT  round(to_number(slab_wgt))*10000+rownum ROW_NUM,rownum,T.*FROM(              ");
            strSQL.AppendLine("SELECT ERS.* FROM TELMEREX.EP_REQ_SLAB ERS        ");
            strSQL.AppendLine("WHERE ERS.REC_STS = '1' AND ERS.REQ_PLT = 'C1' ");
            strSQL.AppendLine("AND (select count(*) from  TELMEREX.EP_REQ_SLAB_D ERSD where ERSD.REQ_SEQ_NO=ERS.REQ_SEQ_NO)>=3 ");
            strSQL.AppendLine("ORDER BY ERS.SLAB_LEN) T                       ");
            try
            {
                // 获取DbContext，调用IDBContext的接口给出相关服务
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    EP_REQ_SLAB = ctx.Query<EP_REQ_SLAB>(strSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetEP_REQ_SLAB 报错 : ", ex);
            }
            return EP_REQ_SLAB;
        }

        /// <summary>
        /// 获取EP_REQ_SLAB_D
        /// </summary>
        /// <returns></returns>
        public IList<EP_REQ_SLAB_D> getEP_REQ_SLAB_D()
        {
            // Returns the detail rows for the same header set that getEP_REQ_SLAB reads, each with
            // an added empty USE_FLG column. The two queries repeat the header filter rather than
            // sharing it, so a change in one must be copied to the other to keep details matched
            // to headers. Data changed between the two calls can also make the sets differ.
            StringBuilder strSQL = new StringBuilder();
            DataTable dtSlab = new DataTable();
            IList<EP_REQ_SLAB_D> EP_REQ_SLAB_D = new List<EP_REQ_SLAB_D>();

            strSQL.AppendLine("SELECT ERSD.* ,''  USE_FLG   FROM TELMEREX.EP_REQ_SLAB_D ERSD WHERE ERSD.REQ_SEQ_NO IN(");
            strSQL.AppendLine("SELECT ERS.REQ_SEQ_NO FROM TELMEREX.EP_REQ_SLAB ERS");
            strSQL.AppendLine("WHERE ERS.REC_STS = '1' AND ERS.REQ_PLT = 'C1'");

            // Inside the IN subquery the alias ERSD refers to the counting subquery's own table,
            // so the count is taken per header REQ_SEQ_NO.
            strSQL.AppendLine("AND (select count(*) from  TELMEREX.EP_REQ_SLAB_D ERSD where ERSD.REQ_SEQ_NO=ERS.REQ_SEQ_NO)>=3) ");
            try
            {
                // 获取DbContext，调用IDBContext的接口给出相关服务
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    EP_REQ_SLAB_D = ctx.Query<EP_REQ_SLAB_D>(strSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetEP_REQ_SLAB_D 报错 : ", ex);
            }
            return EP_REQ_SLAB_D;
        }



        /// <summary>
        /// 获取SUBS_THICK_LIMIT
        /// </summary>
        /// <returns></returns>
        public IList<SUBS_THICK_LIMIT> getSUBS_THICK_LIMIT()
        {
            // Reads SUBS_THICK_LIMIT through the "db" context, with no schema prefix, so the name
            // resolves in that connection's default schema rather than TELMEREX.
            StringBuilder strSQL = new StringBuilder();
            DataTable dtSlab = new DataTable();
            IList<SUBS_THICK_LIMIT> SUBS_THICK_LIMIT = new List<SUBS_THICK_LIMIT>();

            strSQL.AppendLine("SELECT *  FROM SUBS_THICK_LIMIT");
            try
            {
                // 获取DbContext，调用IDBContext的接口给出相关服务
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db"))
                {
                    SUBS_THICK_LIMIT = ctx.Query<SUBS_THICK_LIMIT>(strSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetSUBS_THICK_LIMIT 报错 : ", ex);
            }
            return SUBS_THICK_LIMIT;
        }

        /// <summary>
        /// 获取getQP_TELMEREX_CHMC
        /// </summary>
        /// <returns></returns>
        public IList<QP_TELMEREX_CHMC> getQP_TELMEREX_CHMC()
        {
            // Loads every grade-detail row. GetMediumSlab and GetOrder look up STEEL_GRD_DETAIL
            // from this same table one grade at a time.
            StringBuilder strSQL = new StringBuilder();
            DataTable dtSlab = new DataTable();
            IList<QP_TELMEREX_CHMC> SUBS_THICK_LIMIT = new List<QP_TELMEREX_CHMC>();

            strSQL.AppendLine("SELECT *  FROM TELMEREX.QP_TELMEREX_CHMC ");
            try
            {
                // 获取DbContext，调用IDBContext的接口给出相关服务
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    SUBS_THICK_LIMIT = ctx.Query<QP_TELMEREX_CHMC>(strSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetQP_TELMEREX_CHMC 报错 : ", ex);
            }
            return SUBS_THICK_LIMIT;
        }


        /// <summary>
        /// 获取GP_TELMEREX_CHMC_SL
        /// </summary>
        /// <returns></returns>
        public IList<CP_TELMEREX_CHMC_SL> getCP_TELMEREX_CHMC_SL()
        {
            // Returns only rows whose CLASS_FL is set. NVL turns null into a space, and the test
            // then drops both null and single-space values.
            StringBuilder strSQL = new StringBuilder();
            DataTable dtSlab = new DataTable();
            IList<CP_TELMEREX_CHMC_SL> SUBS_THICK_LIMIT = new List<CP_TELMEREX_CHMC_SL>();

            strSQL.AppendLine("SELECT *  FROM TELMEREX.CP_TELMEREX_CHMC_SL CNCS WHERE NVL( CNCS.CLASS_FL , ' ')<>' '");
            try
            {
                // 获取DbContext，调用IDBContext的接口给出相关服务
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    SUBS_THICK_LIMIT = ctx.Query<CP_TELMEREX_CHMC_SL>(strSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetCP_TELMEREX_CHMC_SL 报错 : ", ex);
            }
            return SUBS_THICK_LIMIT;
        }

        /// <summary>
        /// 获取SLAB_CONF
        /// </summary>
        /// <returns></returns>
        public IList<TB_SLAB_CONF> getTB_SLAB_CONF()
        {
            // Loads the whole TB_SLAB_CONF table through the "db" context; the result is an empty
            // list on failure.
            StringBuilder strSQL = new StringBuilder();
            DataTable dtSlab = new DataTable();
            IList<TB_SLAB_CONF> SUBS_THICK_LIMIT = new List<TB_SLAB_CONF>();

            strSQL.AppendLine("SELECT *  FROM TB_SLAB_CONF");
            try
            {
                // 获取DbContext，调用IDBContext的接口给出相关服务
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db"))
                {
                    SUBS_THICK_LIMIT = ctx.Query<TB_SLAB_CONF>(strSQL.ToString());
                }
            }
            catch (Exception ex)
            {

                logger.Error("GetTB_SLAB_CONF 报错 : ", ex);
            }
            return SUBS_THICK_LIMIT;
        }

        /// <summary>
        /// 获取QP_QLTY_TECH_REPLACE
        /// </summary>
        /// <returns></returns>
        public IList<QP_QLTY_TECH_REPLACE> getQP_QLTY_TECH_REPLACE()
        {
            // Loads every QP_QLTY_TECH_REPLACE row; the result is an empty list on failure.
            StringBuilder strSQL = new StringBuilder();
            DataTable dtSlab = new DataTable();
            IList<QP_QLTY_TECH_REPLACE> SUBS_THICK_LIMIT = new List<QP_QLTY_TECH_REPLACE>();

            strSQL.AppendLine("SELECT *  FROM TELMEREX.QP_QLTY_TECH_REPLACE");
            try
            {
                // 获取DbContext，调用IDBContext的接口给出相关服务
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    SUBS_THICK_LIMIT = ctx.Query<QP_QLTY_TECH_REPLACE>(strSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetQP_QLTY_TECH_REPLACE 报错 : ", ex);
            }
            return SUBS_THICK_LIMIT;
        }

        public IList<QP_CHEM_RSLT> GetChemistry()
        {

            // Returns the chemistry results of each heat that any slab in slab_no belongs to. IN
            // only tests membership, so slabs that share a heat still return that heat's rows
            // once.
            StringBuilder strSQL = new StringBuilder();
            DataTable dtSlab = new DataTable();
            IList<QP_CHEM_RSLT> dtChemistry = new List<QP_CHEM_RSLT>();


            strSQL.AppendLine("SELECT * FROM TELMEREX.QP_CHEM_RSLT WHERE HEAT_NO IN   ( ");

            strSQL.AppendLine("SELECT                  ");
            strSQL.AppendLine("A.HEAT_NO                           ");
            strSQL.AppendLine("FROM  TELMEREX.FP_SLAB A               ");
            strSQL.AppendLine("WHERE 1 = 1                         ");
            strSQL.AppendLine(" AND A.SLAB_NO in");
            strSQL.AppendLine(slab_no);
            strSQL.AppendLine(")                     ");

            try
            {
                // 获取DbContext，调用IDBContext的接口给出相关服务
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    dtChemistry = ctx.Query<QP_CHEM_RSLT>(strSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetChemistry 报错 : ", ex);
            }

            return dtChemistry;
        }


        


        /// <summary>
        /// 获取getGP_THK_ADD
        /// </summary>
        /// <returns></returns>
        public IList<GP_THK_ADD> GetGPTHKADD()
        {
            // Starts from null, so a failed query returns null, unlike getGP_THK_ADD, which reads
            // the same table and returns an empty list on failure.
            StringBuilder strSQL = new StringBuilder();
            IList<GP_THK_ADD> ltThkAdd = null;
            try
            {
                strSQL.AppendLine("SELECT  *  FROM TELMEREX.GP_THK_ADD");
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    ltThkAdd = ctx.Query<GP_THK_ADD>(strSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetGPTHKADD 报错", ex);
            }

            return ltThkAdd;


        }

        /// <summary>
        /// 获取GetEP_SLABLEN_STD
        /// </summary>
        /// <returns></returns>
        public IList<EP_SLABLEN_STD> GetEP_SLABLEN_STD()
        {
            // Loads every EP_SLABLEN_STD row; the result is null on failure.
            StringBuilder strSQL = new StringBuilder();
            IList<EP_SLABLEN_STD> ltEP_SLABLEN_STD = null;
            try
            {
                strSQL.AppendLine("SELECT  *  FROM  TELMEREX.EP_SLABLEN_STD");
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    ltEP_SLABLEN_STD = ctx.Query<EP_SLABLEN_STD>(strSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetEP_SLABLEN_STD 报错", ex);
            }

            return ltEP_SLABLEN_STD;


        }



        /// <summary>
        /// 获取订单对应的需求序号
        /// </summary>
        /// <returns></returns>
        public static string GetSlabNo(FP_SLAB_DES FSD)
        {
            // Looks up a request sequence number for the order item of the given design row. It
            // needs a detail row in EP_REQ_SLAB_D with that ORD_NO and ORD_ITEM, whose header in
            // EP_REQ_SLAB has REC_STS '1'. With several matches the first returned row wins, and
            // since there is no ORDER BY, which one that is isn't fixed. No match, or any
            // exception, gives an empty string, and exceptions are not logged.
            string HAN_RSL = string.Empty;
            DataTable dtReturn = new DataTable();
            StringBuilder strTmp = new StringBuilder();
            try
            {
                // 获取DbContext，调用IDBContext的接口给出相关服务
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    strTmp.AppendLine("    SELECT A.REQ_SEQ_NO                                ");
                    strTmp.AppendLine("   FROM TELMEREX.EP_REQ_SLAB_D A, TELMEREX.EP_REQ_SLAB B");
                    strTmp.AppendLine("   WHERE                                             ");
                    strTmp.AppendLine("   1 = 1                                             ");
                    // BLOCK_SEQ and SEQ are compared as text, so '00' fails and '01' or higher
                    // passes; rows numbered '00' in either column are never matched.
                    strTmp.AppendLine("   AND A.BLOCK_SEQ >= '01'                             ");
                    strTmp.AppendLine("     AND A.SEQ >= '01'                              ");
                    strTmp.AppendLine("     And B.REQ_SEQ_NO = A.REQ_SEQ_NO                  ");
                    strTmp.AppendLine("     AND B.REC_STS = '1'                        ");
                    // AppendFormat adds no line break, so both order conditions end up on one
                    // line, and only the padding spaces keep the SQL tokens apart. Both values
                    // pass through EscapeSql before quoting.
                    strTmp.AppendFormat("   AND A.ORD_NO = '{0}'                        ", EscapeSql(FSD.ORD_NO));
                    strTmp.AppendFormat("   AND A.ORD_ITEM = '{0}'                      ", EscapeSql(FSD.ORD_ITEM));
                    dtReturn = ctx.Query(strTmp.ToString());

                    if (dtReturn.Rows.Count > 0)
                    {
                        // The first row's REQ_SEQ_NO becomes the return value.
                        HAN_RSL = dtReturn.Rows[0]["REQ_SEQ_NO"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
            }

            return HAN_RSL;
        }

        /// <summary>
        /// 获取FP_CAD_INF
        /// </summary>
        /// <returns></returns>
        public IList<FP_CAD_INF> GetFP_CAD_INF()
        {
            // Loads every FP_CAD_INF row; the result is an empty list on failure.
            StringBuilder strSQL = new StringBuilder();
            DataTable dtSlab = new DataTable();
            IList<FP_CAD_INF> FP_CAD_INF = new List<FP_CAD_INF>();

            strSQL.AppendLine("SELECT * FROM TELMEREX.FP_CAD_INF ");
            try
            {
                // 获取DbContext，调用IDBContext的接口给出相关服务
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    FP_CAD_INF = ctx.Query<FP_CAD_INF>(strSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetFP_CAD_INF 报错 : ", ex);
            }
            return FP_CAD_INF;
        }


        /// <summary>
        /// 获取TB_STLGRD_CHMC
        /// </summary>
        /// <returns></returns>
        public IList<Enity.TB_STLGRD_CHMC> GetTB_STLGRD_CHMC()
        {
            // Reads the tb_stlgrd_chmc rows with plt 'C1' through the "db" context; the result is
            // null on failure.
            StringBuilder strSQL = new StringBuilder();
            IList<Enity.TB_STLGRD_CHMC> ltSTLGRD = null;
            try
            {
                strSQL.AppendLine("SELECT  *  FROM tb_stlgrd_chmc WHERE plt='C1'");
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db"))
                {
                    ltSTLGRD = ctx.Query<Enity.TB_STLGRD_CHMC>(strSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("gLTB_APPOINT_ORDER 报错", ex);
            }

            return ltSTLGRD;


        }


        /// <summary>
        /// 获取FP_SLAB_DES
        /// </summary>
        /// <returns></returns>
        public IList<FP_SLAB_DES> getEP_SLAB_DES()
        {
            // Reads EP_SLAB_DES rows for the slabs in slab_no, matching on ACT_SLAB_NO, and
            // returns them as FP_SLAB_DES objects.
            StringBuilder strSQL = new StringBuilder();
            DataTable dtSlab = new DataTable();
            IList<FP_SLAB_DES> FP_SLAB_DES = new List<FP_SLAB_DES>();

            // ACT_SLAB_NO is selected first, under the alias SLAB_NO. PLT is fixed to 'C1', and
            // the remaining listed columns, the POSITION ones included, are fixed to ''.
            strSQL.AppendLine("SELECT  fsd_1.ACT_SLAB_NO SLAB_NO,fsd_1.*,'C1'  PLT,''  ID ,'' HAN_RSL ,'' HAN_CON, '' HAN_DATE,'' THK_RATIO,'' WID_RATIO,'' HEAD_LEN,'' TAIL_LEN,'' WID_MRGIN,'' SAMP_LEN,'' CUT_LOSS,'' ORG_LEN,'' ORG_WGT,'' ORG_THK,'' ORG_WID,'' REM_LEN,'' REM_WGT,'' REQ_SEQ_NO,'' SUB_KIND,'' POSITION_TYPE,'' POSITION_X,'' POSITION_Y,'' FL  FROM TELMEREX.EP_SLAB_DES FSD_1                  ");
            strSQL.AppendLine("LEFT JOIN TELMEREX.FP_SLAB fs                                              ");
            strSQL.AppendLine("ON fs.SLAB_NO = fsd_1.ACT_SLAB_NO                                           ");

            // The nested IN repeats the same ACT_SLAB_NO test against the field list, so the
            // result is the rows whose ACT_SLAB_NO is in slab_no.
            strSQL.AppendLine("WHERE FSD_1.ACT_SLAB_NO IN(                                                 ");
            strSQL.AppendLine("SELECT fsd.ACT_SLAB_NO FROM TELMEREX.EP_SLAB_DES fsd WHERE fsd.ACT_SLAB_NO IN     ");
            strSQL.AppendLine(slab_no);
            strSQL.AppendLine(" )                                                                                     ");

            // Sorts on the stored fsd_1.SLAB_NO column, not on the ACT_SLAB_NO alias, then by
            // block and sequence.
            strSQL.AppendLine(" ORDER BY  fsd_1.SLAB_NO DESC, fsd_1.BLOCK_SEQ,fsd_1.seq                               ");
            try
            {
                // 获取DbContext，调用IDBContext的接口给出相关服务
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    FP_SLAB_DES = ctx.Query<FP_SLAB_DES>(strSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetFP_SLAB_DES 报错 : ", ex);
            }
            return FP_SLAB_DES;
        }

        /// <summary>
        /// 获取SPECIAL_VARIETIES
        /// </summary>
        /// <returns></returns>
        public IList<SPECIAL_VARIETIES> GetSPECIAL_VARIETIES()
        {
            // Loads every SPECIAL_VARIETIES row; the result is null on failure.
            StringBuilder strSQL = new StringBuilder();
            IList<SPECIAL_VARIETIES> ltSpec = null;
            try
            {
                strSQL.AppendLine("SELECT  *  FROM TELMEREX.SPECIAL_VARIETIES");
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    ltSpec = ctx.Query<SPECIAL_VARIETIES>(strSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetSPECIAL_VARIETIES 报错", ex);
            }

            return ltSpec;
        }
        /// <summary>
        /// 获取TB_APPOINT_ORDER
        /// </summary>
        /// <returns></returns>
        public IList<TB_APPOINT_ORDER> GetTB_APPOINT_ORDER()
        {
            // Loads every TB_APPOINT_ORDER row through the "db" context; the result is null on
            // failure.
            StringBuilder strSQL = new StringBuilder();
            IList<TB_APPOINT_ORDER> ltSpec = null;
            try
            {
                strSQL.AppendLine("SELECT  *  FROM TB_APPOINT_ORDER");
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db"))
                {
                    ltSpec = ctx.Query<TB_APPOINT_ORDER>(strSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("gLTB_APPOINT_ORDER 报错", ex);
            }

            return ltSpec;
        }

        /// <summary>
        /// 获取FB_SLAB_001
        /// </summary>
        /// <returns></returns>
        public IList<FB_SLAB_001> GetFB_SLAB_001()
        {
            // Loads the full FB_SLAB_001 table. getFP_SLAB_DES tests the same table inside its SQL
            // to skip the slabs listed there.
            StringBuilder strSQL = new StringBuilder();
            IList<FB_SLAB_001> lt = null;
            try
            {
                strSQL.AppendLine("SELECT  *  FROM TELMEREX.FB_SLAB_001");
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lt = ctx.Query<FB_SLAB_001>(strSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetFB_SLAB_001 报错", ex);
            }

            return lt;
        }


        /// <summary>
        /// 获取TB_CNF_C1
        /// </summary>
        /// <returns></returns>
        public TB_CNF_C1 getTB_CNF_C1()
        {
            // Reads TB_CNF_C1 and returns only its first row, as a single settings object. Both a
            // failed query and an empty table give null, so callers must handle null before
            // reading any field.
            StringBuilder strSQL = new StringBuilder();
            IList<TB_CNF_C1> tb_cnf_c1 = null;
            try
            {
                strSQL.AppendLine("SELECT  *  FROM TB_CNF_C1 ");
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db"))
                {
                    tb_cnf_c1 = ctx.Query<TB_CNF_C1>(strSQL.ToString());
                }
            }
            catch (Exception ex)
            {

                logger.Error("gLTB_CNF_C1 报错", ex);
            }

            // FirstOrDefault takes the first row in the order the database returns them. If the
            // table holds more than one row, which one is used is not fixed.
            return tb_cnf_c1 == null ? null : tb_cnf_c1.FirstOrDefault();


        }

        /// <summary>
        /// 获取getFP_SLAB_ADD
        /// </summary>
        /// <returns></returns>
        public IList<Enity.FP_SLAB_ADD> getFP_SLAB_ADD()
        {
            // Returns only rows whose slab_type is CZC1, CZC2 or CZC3; the result is null on
            // failure.
            StringBuilder strSQL = new StringBuilder();
            IList<Enity.FP_SLAB_ADD> ltFpSlabAdd = null;
            try
            {
                strSQL.AppendLine("SELECT  *  FROM Telmerex.FP_SLAB_ADD where  slab_type in ('CZC1','CZC2','CZC3') ");
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    ltFpSlabAdd = ctx.Query<Enity.FP_SLAB_ADD>(strSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("getFP_SLAB_ADD 报错", ex);
            }
            return ltFpSlabAdd;
        }



        /// <summary>
        /// 获取C1的合同
        /// </summary>
        /// <returns></returns>
        public IList<CP_MOVE_SLT> GetCPMOVESLT(string strWHere)
        {
            // Returns, for each qualifying slab, its most recent CP_MOVE_SLT row by SND_TIME;
            // rank() keeps every row that shares the latest SND_TIME. The slab set comes from
            // FP_SLAB with filters close to getFP_SLAB_DES. The differences are a wider CUR_INV
            // list, a cut-plan test, a location exclusion, and checks against fp_slab_C2 and
            // fp_slab_C3 instead of FB_SLAB_001.
            StringBuilder strSQL = new StringBuilder();
            DataTable dtReturn = new DataTable();
            IList<CP_MOVE_SLT> ccms = new List<CP_MOVE_SLT>();
            strSQL.AppendLine("SELECT * FROM(                                                                                                 ");
            strSQL.AppendLine("SELECT                                                                                                         ");
            strSQL.AppendLine("rank() over(partition BY CMS.MAT_NO order by CMS.SND_TIME desc) rk ,CMS.*                                      ");
            strSQL.AppendLine("FROM TELMEREX.CP_MOVE_SLT CMS                                                                                     ");
            strSQL.AppendLine(" WHERE CMS.MAT_NO IN   (                                                                                         ");

           
            strSQL.AppendLine(" SELECT DISTINCT  A.SLAB_NO                                                                                               ");
            strSQL.AppendLine("FROM  TELMEREX.FP_SLAB A                                                 ");
            strSQL.AppendLine("WHERE 1 = 1                    ");
            // PROC_CD must be 'CAC'. The OR group on the next lines follows the same AND-before-OR
            // precedence as in getFP_SLAB_DES.
            strSQL.AppendLine("  AND A.PROC_CD = 'CAC'   ");
            strSQL.AppendLine("  AND(A.PROC_CD = 'CAC'  OR  ");
            strSQL.AppendLine("       ((SELECT COUNT(*) FROM  TELMEREX.CP_SLAB_DELI_DET C WHERE C.SLAB_NO = A.SLAB_NO AND C.REASON_CD  NOT IN('1080','2014','2015','2018','2026','3014','5011','5013','8081')  AND EST_CD  IS  NULL) < 1)");
            strSQL.AppendLine("        AND A.PROC_CD='CAD' )                                                                                                      ");
            strSQL.AppendLine("   AND((SELECT COUNT(*) FROM  TELMEREX.CP_SLAB_DELI_DET C WHERE C.SLAB_NO = A.SLAB_NO AND C.EST_CD  IN  （'0002','0003','2010'）) < 1 )");
            // Slabs in any of these five inventories pass, where getFP_SLAB_DES accepts only '00'.
            strSQL.AppendLine(" AND A.CUR_INV in  ('00','C7','52','ZZ','HC')        ");
            strSQL.AppendLine(" AND A.ORD_FL = '2'                                                                                                                                   ");
            strSQL.AppendLine(" AND A.REC_STS = '2'                                                                                                                                  ");
            strSQL.AppendLine(" AND NVL(A.OUT_PLT_CD,'9')     <> '0'                                                                                                                 ");
            // A null PLAN_SLAB_CUT_FL counts as 'N', so only slabs carrying another flag value are
            // excluded.
            strSQL.AppendLine("   AND NVL(A.PLAN_SLAB_CUT_FL,'N')   = 'N'                               ");
            strSQL.AppendLine(" AND A.WGT > 0                                                                                                                                        ");
            strSQL.AppendLine(" AND A.WID > 1600                                                                                                                                        ");
            strSQL.AppendLine(" AND A.LEN > 3900                                                                                                                                        ");
            strSQL.AppendLine("  AND  NVL(A.PLT,'99')              IN      ('B1','BZ')                                                                                                           ");
            strSQL.AppendLine("     AND  NVL(A.QUALITY_UPD_GRD,'N')   <>       'N'                                                                                                          ");
            strSQL.AppendLine("      AND  NVL(A.OUT_PLT_CD,'9')        <>       '0'                                                                                                      ");
            strSQL.AppendLine(" AND  SLAB_NO    NOT IN   ( SELECT  SLAB_NO  FROM  TELMEREX.CP_SLAB_MOVE_PLAN    WHERE  PRC_STS = 'A'   AND  TO_INV in('ZB','HB') )       ");

            // A slab is excluded only when both parts hold: its LOC starts with one of the listed
            // seven-character or five-character prefixes, and CUR_INV is '00'. A slab at such a
            // location but in inventory C7, for example, still passes. A null LOC with CUR_INV
            // '00' makes the test unknown, and that slab is excluded.
            strSQL.AppendLine("   AND  not  ((substr(A.LOC,1,7) in   ('S7I1701','S7I1702','S7I1703','S7I1801','S7I1802','S7I1803') or substr(A.LOC,1,5) in ('S3E04','S3E05','S3E06') ) and CUR_INV='00')                   ");
            strSQL.AppendLine(" AND NVL(A.PLAN_MILL_PLT , ' ')                    LIKE     'C1' || '%'                                                                                 ");
            // A slab is dropped if fp_slab_C3 has a row for it with FL 'True', or if fp_slab_C2
            // has a row for it with FL '1'. The two tables use different flag texts, and any other
            // FL value does not exclude the slab.
            strSQL.AppendLine(" AND (select COUNT(*) from telmerex.fp_slab_C3  WHERE SLAB_NO=A.SLAB_NO AND FL='True')<1");
            strSQL.AppendLine(" AND (select COUNT(*) from telmerex.fp_slab_C2  WHERE SLAB_NO=A.SLAB_NO AND FL='1')<1");

            strSQL.AppendLine(")                                                                                                          ");
          
            // rk = 1 keeps the newest send for each MAT_NO. A slab with no CP_MOVE_SLT row does
            // not appear at all.
            strSQL.AppendLine(" )    WHERE rk = 1                                                                                                   ");

            try
            {
                // 获取DbContext，调用IDBContext的接口给出相关服务
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    ccms = ctx.Query<CP_MOVE_SLT>(strSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetCPMOVESLT 报错 : ", ex);
            }
            return ccms;
        }




        /// <summary>
        /// 获取getTB_YARD_SPE  特殊能力时效表
        /// </summary>
        /// <returns></returns>
        public IList<Enity.TB_YARD_SPE> getTB_YARD_SPE()
        {
            // Loads every TB_YARD_SPE row through the "db" context; the result is null on failure.
            StringBuilder strSQL = new StringBuilder();
            IList<Enity.TB_YARD_SPE> ltTBYORDSPE = null;
            try
            {
                strSQL.AppendLine("SELECT *  FROM TB_YARD_SPE ");
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db"))
                {
                    ltTBYORDSPE = ctx.Query<Enity.TB_YARD_SPE>(strSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("getTB_ONLY_TYPE 报错", ex);
            }
            return ltTBYORDSPE;
        }

        /// <summary>
        /// 获取getTB_SLAB_ORD_SPE  特殊能力时效订单
        /// </summary>
        /// <returns></returns>
        public IList<Enity.TB_SLAB_ORD_SPE> getTB_SLAB_ORD_SPE()
        {
            // Reads only the ORD_NO and ORD_ITEM columns of TB_SLAB_ORD_SPE through the "db"
            // context; the result is null on failure.
            StringBuilder strSQL = new StringBuilder();
            IList<Enity.TB_SLAB_ORD_SPE> ltTBYSLARORDSPE = null;
            try
            {
                strSQL.AppendLine("SELECT ORD_NO,ORD_ITEM  FROM TB_SLAB_ORD_SPE ");
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db"))
                {
                    ltTBYSLARORDSPE = ctx.Query<Enity.TB_SLAB_ORD_SPE>(strSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("getFP_SLAB_ADD 报错", ex);
            }
            return ltTBYSLARORDSPE;
        }





        #region Save



        /// <summary>
        /// 存储
        /// </summary>
        /// <param name="ltFSD"></param>
        public static void SaveORDER(IList<Enity.BP_ORDER_C1> ltFSD)

        {

            // Inserts all the given BP_ORDER_C1 rows in one transaction: either all are stored or,
            // on any exception, none are. The error is only logged, so the caller continues as if
            // the save had worked.
            using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db"))
            {
                try
                {
                    ctx.BeginTransaction();
                    ctx.Insert<Enity.BP_ORDER_C1>(ltFSD);
                    ctx.Commit();
                }
                catch (Exception ex)
                {
                    ctx.Rollback();
                    logger.ErrorFormat("存储错误！信息：{0}", ex.ToString());
                }
            }
        }


        /// <summary>
        /// 存储
        /// </summary>
        /// <param name="ltFSD"></param>
        public static void SaveFSD(IList<FP_SLAB_DES> ltFSD)

        {

            // Replaces the C1 design rows of one slab. The slab number comes from the first list
            // item only, so every item must belong to that slab; rows for other slab numbers would
            // be inserted without their old rows being deleted. An empty list does nothing and
            // opens no transaction.
            using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db"))
            {
                try
                {
                    if (ltFSD.Count() > 0)
                    {
                        ctx.BeginTransaction();
                        // Deleting first means the saved list fully replaces the slab's rows
                        // stored under PLT 'C1'. Rows under any other PLT value are left in place.
                        ctx.Execute("DELETE FROM FP_SLAB_DES WHERE PLT='C1' AND SLAB_NO = '" + EscapeSql(ltFSD.FirstOrDefault().SLAB_NO) + "'");
                    
                        int z = ctx.Insert<FP_SLAB_DES>(ltFSD);
                        // The delete and insert are committed together with the message and
                        // history rows. A failure rolls all of them back.
                        //将新增的版块对应的数据复制到历史表；插入一条TBDIBK数据
                        FP_SLAB_DES prSlabDes = new FP_SLAB_DES();
                        // Only the head row (BLOCK_SEQ '00', SEQ '00', SLAB_CUT_SEQ '01') triggers
                        // the queue message and the history copy. If the saved rows have no such
                        // row, nothing is queued or copied, and the design alone commits.
                        prSlabDes = ctx.Query<FP_SLAB_DES>("SELECT * FROM FP_SLAB_DES  WHERE PLT='C1'  AND SLAB_NO = '" + EscapeSql(ltFSD.FirstOrDefault().SLAB_NO) + "' AND BLOCK_SEQ = '00' AND SEQ = '00' AND SLAB_CUT_SEQ ='01'").FirstOrDefault();
                        if (prSlabDes != null)
                        {
                            // The queue row is built from the head row as read back, so its ID,
                            // PLT and SLAB_NO are the stored values. A null in any of them makes
                            // GetTBDIBKDPDO throw, and the catch then rolls back the delete and
                            // the insert as well.
                            Enity.TBDIPDO tbdibkdpdo = GetTBDIBKDPDO(prSlabDes);
                            ctx.Insert(tbdibkdpdo);
                            // Taken once, so every history row of this save shares the same
                            // SUB_TIME text. Its format follows the current culture's default date
                            // and time pattern.
                            string strSubTime = DateTime.Now.ToString();

                            // This re-reads every C1 row of the slab after the insert, so the
                            // history holds the stored values, including columns filled by the
                            // database, rather than the in-memory list.
                            List<FP_SLAB_DES> ltFPSlabDes = ctx.Query<FP_SLAB_DES>("SELECT * FROM FP_SLAB_DES  WHERE PLT='C1'  AND SLAB_NO = '" + EscapeSql(ltFSD.FirstOrDefault().SLAB_NO) + "'").ToList();
                            foreach (var item in ltFPSlabDes)
                            {
                                // Properties that exist only on the history type, apart from
                                // SUB_TIME, keep whatever the history type's constructor sets.
                                FP_SLAB_DES_HIS fshis = CopyToModel<FP_SLAB_DES, FP_SLAB_DES_HIS>(item);
                                fshis.SUB_TIME = strSubTime;
                                ctx.Insert(fshis);
                            }
                        }
                        // Commit is reached only when every step above succeeded.
                        ctx.Commit();
                    }
                }
                catch (Exception ex)
                {
                    ctx.Rollback();
                    logger.ErrorFormat("存储错误！信息：{0}", ex.ToString());
                }
            }
        }


        /// <summary>
        /// 复制到历史表
        /// </summary>
        /// <typeparam name="FP_SLAB_DES"></typeparam>
        /// <typeparam name="FP_SLAB_DES_HIS"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        public static FP_SLAB_DES_HIS CopyToModel<FP_SLAB_DES, FP_SLAB_DES_HIS>(FP_SLAB_DES source)
        {
            // Creates a new target object and copies into it each property whose name also exists
            // on the source, matching by name alone. Inside this method, FP_SLAB_DES and
            // FP_SLAB_DES_HIS are type parameters that hide the entity classes of the same names,
            // so it works for any pair of types. Target properties with no same-named source
            // property keep their constructed values. Activator.CreateInstance needs a public
            // parameterless constructor and throws MissingMethodException otherwise.
            FP_SLAB_DES_HIS model = default(FP_SLAB_DES_HIS);
            System.Reflection.PropertyInfo[] propertysV = typeof(FP_SLAB_DES_HIS).GetProperties();
            System.Reflection.PropertyInfo[] propertysU = typeof(FP_SLAB_DES).GetProperties();
            // 创建实体类实例
            model = Activator.CreateInstance<FP_SLAB_DES_HIS>();
            // For each target property, the inner loop scans the source properties and stops at
            // the first name match. With m target and n source properties that is at most m × n
            // name comparisons per copy, repeated for every history row.
            for (int i = 0; i < propertysV.Length; i++)
            {
                for (int j = 0; j < propertysU.Length; j++)
                {
                    // Names are compared case-sensitively, and types are not checked. SetValue
                    // throws ArgumentException when the source value cannot be assigned to the
                    // target property's type, or when the target property has no setter; in
                    // SaveFSD either case rolls back the whole save.
                    if (propertysV[i].Name == propertysU[j].Name)
                    {
                        //将属性的值赋值给新的实体类对象
                        propertysV[i].SetValue(model, propertysU[j].GetValue(source, null), null);
                        break;
                    }
                }
            }

            return model;
        }



        /// <summary>
        /// 删除
        /// </summary>
        public static void DeleteSlab(string DeleteSlab)
        {
            // Deletes every C1 design row of one slab in its own transaction. The slab number is
            // escaped before quoting. A failure is rolled back and logged, not rethrown.
            using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db"))
            {
                try
                {
                    ctx.BeginTransaction();
                    ctx.Execute("DELETE FROM FP_SLAB_DES WHERE PLT='C1' AND slab_no='" + EscapeSql(DeleteSlab) + "'");
                    ctx.Commit();
                }
                catch (Exception ex)
                {
                    ctx.Rollback();
                    logger.ErrorFormat("删除错误！信息：{0}", ex.ToString());
                }
            }
        }





        /// <summary>
        /// 删除
        /// </summary>
        public static void DeleteFSD()
        {


            // Deletes every C1 design row whose HAN_RSL is null, across all slabs; rows with any
            // HAN_RSL value are kept.
            using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db"))
            {
                try
                {
                    ctx.BeginTransaction();
                    ctx.Execute("DELETE FROM FP_SLAB_DES WHERE PLT='C1' AND HAN_RSL IS NULL ");
                    ctx.Commit();
                }
                catch (Exception ex)
                {
                    ctx.Rollback();
                    logger.ErrorFormat("删除错误！信息：{0}", ex.ToString());
                }
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        public static void DeleteFSDBackOrder()
        {


            // Narrower than DeleteFSD: deletes only the null-HAN_RSL C1 rows whose SUB_KIND is
            // '1'.
            using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db"))
            {
                try
                {
                    ctx.BeginTransaction();
                    ctx.Execute("DELETE FROM FP_SLAB_DES WHERE PLT='C1' AND HAN_RSL IS NULL  AND SUB_KIND='1'");
                    ctx.Commit();
                }
                catch (Exception ex)
                {
                    ctx.Rollback();
                    logger.ErrorFormat("删除错误！信息：{0}", ex.ToString());
                }
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        public static void DeleteFSDBuffer()
        {


            // Same as DeleteFSDBackOrder, but for SUB_KIND '2'.
            using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db"))
            {
                try
                {
                    ctx.BeginTransaction();
                    ctx.Execute("DELETE FROM FP_SLAB_DES WHERE PLT='C1' AND HAN_RSL IS NULL  AND SUB_KIND='2'");
                    ctx.Commit();
                }
                catch (Exception ex)
                {
                    ctx.Rollback();
                    logger.ErrorFormat("删除错误！信息：{0}", ex.ToString());
                }
            }
        }


        /// <summary>
        /// 删除
        /// </summary>
        public static void DeleteFSDAuto()
        {


            // Unlike the other deletes, this one targets PLT 'C3' and removes null-HAN_RSL rows
            // with SUB_KIND '3'; C1 rows are untouched.
            using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db"))
            {
                try
                {
                    ctx.BeginTransaction();
                    ctx.Execute("DELETE FROM FP_SLAB_DES WHERE PLT='C3' AND HAN_RSL IS NULL  AND SUB_KIND='3'");
                    ctx.Commit();
                }
                catch (Exception ex)
                {
                    ctx.Rollback();
                    logger.ErrorFormat("删除错误！信息：{0}", ex.ToString());
                }
            }
        }

        /// <summary>
        /// 存储
        /// </summary>
        /// <param name="ltFSD"></param>
        public static void SaveFSD_TEST(IList<FP_TEST_SLAB_DES> ltFSD)
        {
           
            // Inserts the given FP_TEST_SLAB_DES rows in one transaction without deleting anything
            // first. Saving the same rows twice stores them twice, unless the table's keys reject
            // the second insert.
            using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db"))
            {
                try
                {
                    ctx.BeginTransaction();
                    ctx.Insert<FP_TEST_SLAB_DES>(ltFSD);
                    ctx.Commit();
                }
                catch (Exception ex)
                {
                    ctx.Rollback();
                    logger.ErrorFormat("存储错误！信息：{0}", ex.ToString());
                }
            }
        }



        /// <summary>
        /// 获取TBDIBK表数据从FP_SLAD_DEZHI
        /// </summary>
        /// <param name="prSlabDes"></param>
        /// <returns></returns>
        public static Enity.TBDIPDO GetTBDIBKDPDO(FP_SLAB_DES prSlabDes)
        {
            // Builds one outbound queue row for a saved slab design and returns it; SaveFSD does
            // the insert. The row gets fixed queue fields, a millisecond TIMESTAMP from
            // GetTimeStamp, the local time as yyyyMMddHHmmss in PROCESSTIME, status 'N', and a
            // fixed-width DATA record.
            Enity.TBDIPDO tbdibkdpdo = new Enity.TBDIPDO();
            tbdibkdpdo.TIMESTAMP = SlabCoilService_test.GetTimeStamp();
            tbdibkdpdo.SERIALNO = "0";
            tbdibkdpdo.QUEUEID = "BKDMES000";
            tbdibkdpdo.HEADER = "";
            tbdibkdpdo.STATUS = "N";
            tbdibkdpdo.PROCESSTIME = DateTime.Now.ToString("yyyyMMddHHmmss");//当前系统时间
            tbdibkdpdo.DESCRIPTION = "";
            // DATA is a fixed-width record of 10 + 12 + 2 + 10 = 34 characters: the fixed name,
            // then ID, PLT and SLAB_NO, each right-padded with spaces. PLT 'C1' fills its two
            // characters exactly. PadRight never truncates, so a value longer than its width
            // shifts every later field, and a null value throws NullReferenceException.
            StringBuilder sbHead = new System.Text.StringBuilder();
            sbHead.Append("BKDMES011".PadRight(10));           //IBC文件名称
            sbHead.Append(prSlabDes.ID.PadRight(12));
            sbHead.Append(prSlabDes.PLT.PadRight(2));      
            sbHead.Append(prSlabDes.SLAB_NO.PadRight(10));
            tbdibkdpdo.DATA = sbHead.ToString();
            return tbdibkdpdo;
        }


        /// <summary>
        /// Returns, as decimal text, the milliseconds between the current UTC time and a reference
        /// point eight hours after the Unix epoch. The subtraction ignores DateTimeKind, so the
        /// result equals Unix milliseconds minus 28,800,000; a moment 28,800,005 ms after the epoch
        /// gives "5". Convert.ToInt64 rounds the fractional milliseconds to the nearest whole
        /// number.
        /// </summary>
        public static string GetTimeStamp()
        {
            TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 8, 0, 0, 0);    //8小时是时区时差
            return Convert.ToInt64(ts.TotalMilliseconds).ToString();
        }


        #endregion
    }
}
