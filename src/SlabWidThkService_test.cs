/*
 * Reads slab, order, quality and standard-table rows for slab width and thickness design from two
 * named database contexts: "db_sur" for TELMEREX schema tables and "db" for tables without a
 * schema prefix. DeleteSlab and SaveFSD write slab design results back through "db". Each reader
 * builds one SQL string, resolves an IDbContext from ObjectContainer inside a using block and maps
 * the rows with Query. Most readers log an exception instead of throwing, and return an empty list
 * or null depending on how their result starts out. The static fragments slab and boi are spliced
 * into several readers, so editing them changes those result sets together. SaveFSD replaces
 * design rows, queues messages built by GetTBDIBKDPDO and copies rows into history via CopyToModel
 * inside one transaction, using EscapeSql for values placed in SQL literals.
 */
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SlabHandle.Enity;
using SOA.Objects;
using SOA.Persistent;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;

namespace SlabHandle
{
    /// <summary>
    /// Instance readers share no state beyond the static fields, so one instance can serve any
    /// number of calls. DeleteSlab, GetSlabNo, SaveFSD, CopyToModel, GetTBDIBKDPDO, GetTimeStamp
    /// and EscapeSql are static and need no instance.
    /// </summary>
    public class SlabWidThkService_test
    {
        /// <summary>
        /// One log4net logger for the class, named after SlabWidThkService_test; every caught
        /// exception except the one in GetSlabNo is written through it at error level.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// SQL fragment that starts with AND, so it is appended right after a WHERE 1 = 1 clause.
        /// GetWidThkSlab, getFP_SLAB_DES, GetChemistry and GetFP_CAD_INF all filter on it. Its
        /// SLAB_NO is unqualified, so it binds to the FP_SLAB table of the innermost query it lands
        /// in.
        /// </summary>
        private static string slab = @"   AND    SLAB_NO in ('2510359602')   ";

        /// <summary>
        /// Filter on the order number and item joined with a dash; for example ORD_NO 'X' with
        /// ORD_ITEM '042' is compared as 'X-042'. It has no leading AND, so every query that uses
        /// it appends ' AND ' first. The lowercase alias boi matches the BOI alias of those queries
        /// because Oracle treats unquoted identifiers case-insensitively.
        /// </summary>
        private static string boi = @" boi.ORD_NO || '-' || boi.ORD_ITEM in ('OMC25040082-042','OMC25040083-183','OMC25040084-005','OMC25040084-010')";

        /// <summary>
        /// Select-list fragment with a leading comma that adds constant text columns SUB_LACK_NUM
        /// and LACK_NUM, each '1'; GetOrder appends it into its column list.
        /// </summary>
        private static string lack_num = @",'1'AS SUB_LACK_NUM,'1'AS LACK_NUM";

        /// <summary>
        /// Adds a constant WGT_MAX column of '200' with a leading comma, so every row GetOrder
        /// returns carries the same value.
        /// </summary>
        private static string wgt_max = @",'200'  AS WGT_MAX                             ";

        /// <summary>
        /// Adds a constant WGT_MIN column of '150' in the same way as wgt_max, right after it in
        /// GetOrder's select list.
        /// </summary>
        private static string wgt_min = @",'150'  AS WGT_MIN                             ";


        /// <summary>
        /// Loads FP_SLAB rows chosen by the slab fragment, with per-row flags and comment text
        /// computed by correlated subqueries against delivery-detail, refining-result and grade
        /// tables.
        /// </summary>
        public IList<TB_SLAB> GetWidThkSlab(string strWHere)
        {
            StringBuilder strSql = new StringBuilder();
            // The result starts as an empty list, so a failed query returns an empty list rather
            // than null.
            IList<TB_SLAB> lstTB_SLAB = new List<TB_SLAB>();
            #region SQL
            // STEEL_GRD_DETAIL is looked up in QP_TELMEREX_CHMC by grade, and MOTHER_SLAB is cut
            // to its first 10 characters. REM_LEN, ORG_LEN and ACT_LEN all repeat LEN, REM_WGT
            // repeats WGT and ORG_WID repeats WID. VAC_FLG is '1' when FP_RHRSLT has a HEAT_NO
            // equal to the slab number's first 8 characters; for example, slab 'ABCDEFGH12' checks
            // heat 'ABCDEFGH'.
            strSql.AppendLine(@"SELECT SLAB_NO  ,(SELECT  STEEL_GRD_DETAIL FROM  TELMEREX.QP_TELMEREX_CHMC WHERE  STLGRD = A.STLGRD )  STEEL_GRD_DETAIL, OCCR_CD, PLT, PRC_LINE, REC_STS, PROC_CD, BEF_PROC_CD, PROD_CD, A.STLGRD STLGRD, THK, A.WID WID , A.LEN  LEN , WGT, CAL_WGT, THK_GRP, WID_GRP, OVER_FL, ORD_FL, WOO_RSN, ORD_NO, ORD_ITEM, ORG_ORD_NO, ORG_ORD_ITEM, ENDUSE_CD, DEL_TO_DATE, PROD_DATE, PROD_TIME, SHIFT, GROUP_CD, NVL(LOC,' ') LOC, BED_PILE_DATE, SMP_FL, SMP_LOC, SMP_LEN, SMP_NO, INSP_EMP, DSC_DATE, DSC_TIME, PROD_GRD, SURF_GRD, QUALITY_GRD, QUALITY_UPD_GRD, APLY_STDSPEC, APLY_ENDUSE_CD, IN_PLT_CD, IN_PLT, IN_PLT_DATE, IN_PLT_TIME, IN_CAR_NO, IN_SHEET_NO, IN_PLT_CO, OUT_PLT_CD, OUT_PLT, OUT_PLT_DATE, OUT_PLT_TIME, OUT_CAR_NO, OUT_SHEET_NO, HOUSING_DATE, HOUSING_TIME, SHP_IST_NO, SHP_IST_DATE, SHP_IST_TIME, SHP_DATE, SHP_TIME, TRNS_NO, CAR_NO, TRNS_CMPY_CD, SHP_EMP, TRAIN_LINE_NAME, DEST_DETAIL, CERT_RPT_FL, CERT_RPT_DATE, CERT_RPT_TIME, SHP_IST_CAN_DATE, SHP_IST_CAN_TIME, SHP_IST_CAN_FL, INS_DATE, INS_EMP_CD, INS_PGMID, UPD_DATE, UPD_EMP_CD, UPD_PGM, SF_ORNOT, SLAB_RHF_IN_DATE, RHF_REJ_ORNOT, AIM_HCR_KND, HCR_KND, PRC, SCR_ORNOT, END_RES, substr(MOTHER_SLAB,1,10) MOTHER_SLAB, ORD_THK, ORD_WID, ORD_LEN, ORD_WGT, QUALITY_ID, TAPER_LEN, HEAD_SLAB_WID, TAIL_SLAB_WID, CUST_CD, IN_SLAB_NO, CUR_HCR_KND, WGT_L2, QUALITY_ID_L2, CUR_INV, SIZE_KND, MIXED_FL, BAOXIN_IF_DATE, CUST_SPEC_NO, STLGRD_UPD_FL, BEF_STLGRD, WGT_CAL_L2, LOAD_WGT, CHG_GRD_RES, MAT_OWNER_FL, MAT_OWNER_CUST_CD, PLAN_MILL_PLT, USE_MILL_PLT, PLAN_SLAB_CUT_CNT, CLAIM_RES, CLAIM_DATE, CLAIM_THK, CLAIM_WID, CLAIM_LEN, CLAIM_WGT, HTM_ORD_METH, HTM_RLT_METH, HTM_STATUS, SLAB_BACK_CNT, CUT_CNT, HTM_CNT, ERP_IF_DATE, PLAN_SLAB_CUT_FL, INGOT_FL, HEAD_SLAB_THK, TAIL_SLAB_THK, PLAN_SLAB_MERGE_FL, MOTHER_SLAB_MERGE, GRID_FL, GRID_RSLT, HEAT_NO, RH_CD, CAL_TM, CAL_TN, ACT_SMP_FL, SMP_NO1, SMP_NO2, GET_SMP_DATE, SMP_CAST_NO, SMP_FREQENCY, SMP_NOTE, SMP_NOTE1, SMP_NOTE2, SLAB_NO1, SLAB_NO2, UST_RLT_CD, UST_RSLT, UST_METH, CUT_AM, CUT_BM, CUT_CM, CUT_DM, CUT_EM, CUT_FM, MOTHER_SLAB_BILLET, BILLET_TYPE, MOTHER_SLAB_ELEC, RES_CM, RES_DM, RES_EM, RES_FM, RES_GM, A.LEN  REM_LEN  ,  A.WGT REM_WGT , A.LEN    ORG_LEN , A.WID    ORG_WID , A.LEN    ACT_LEN , CASE WHEN (SELECT COUNT(HEAT_NO) FROM TELMEREX.FP_RHRSLT WHERE HEAT_NO = SUBSTR(A.SLAB_NO,1,8))>0 THEN '1' ELSE '0' END  VAC_FLG ");
            //是否替单0：无替单1：有替单
            strSql.AppendLine(@",(CASE WHEN(SELECT COUNT(*) FROM TELMEREX.CP_SLAB_DELI_DET CSDD WHERE （CSDD.EST_CD LIKE '5%' OR  CSDD.EST_CD LIKE '6%'） AND CSDD.SLAB_NO = A.SLAB_NO) > 0 THEN '1'");
            // XY_FLG's second branch: the inner query orders the slab's CP_SLAB_DELI_DET rows by
            // EST_DATE descending, and ROWNUM = 1 is applied outside that ordering. Only the
            // latest row's EST_CD_EST_COMMENT text is therefore tested against the LIKE pattern.
            // The flag is '1' when that text matches or when any row has an EST_CD starting with 5
            // or 6, and '0' otherwise.
            strSql.AppendLine(@" WHEN(SELECT COUNT(*) FROM(SELECT COM FROM(SELECT CSDD_C.EST_CD || '_' || CSDD_C.EST_COMMENT  COM  FROM  TELMEREX.CP_SLAB_DELI_DET CSDD_C                           ");
            strSql.AppendLine(@" WHERE CSDD_C.SLAB_NO = A.SLAB_NO  ORDER BY CSDD_C.EST_DATE DESC)  T_COM WHERE ROWNUM = 1)  T_L WHERE T_L.COM LIKE '%协议%') > 0 THEN '1'                        ");
            strSql.AppendLine(@" ELSE '0' END   ) XY_FLG                                                                                                                                         ");
            // EST_COMMENT joins the slab's own non-null EST_CD plus EST_COMMENT values with
            // wm_concat, adds a space, then appends the same list for the mother slab. Oracle
            // treats NULL inside || as empty, so a slab with no such rows and no qualifying mother
            // gets just ' '.
            strSql.AppendLine(@",(SELECT wmsys.wm_concat(EST_CD || EST_COMMENT)                                ");
            strSql.AppendLine(@"          FROM TELMEREX.CP_SLAB_DELI_DET                                         ");
            strSql.AppendLine(@"         WHERE SLAB_NO = A.SLAB_NO                                            ");
            strSql.AppendLine(@"           AND EST_CD IS NOT NULL)  || ' ' ||                                 ");
            // The mother slab's comments are added only when MOTHER_SLAB is exactly 10 characters
            // long. A longer or shorter value, or NULL, contributes nothing after the space.
            strSql.AppendLine(@"     (CASE WHEN A.MOTHER_SLAB IS NOT NULL AND LENGTH(A.MOTHER_SLAB) = 10 THEN ");
            strSql.AppendLine(@"    (SELECT wmsys.wm_concat(EST_CD || EST_COMMENT)                            ");
            strSql.AppendLine(@"          FROM TELMEREX.CP_SLAB_DELI_DET                                         ");
            strSql.AppendLine(@"         WHERE SLAB_NO = A.MOTHER_SLAB                                        ");
            strSql.AppendLine(@"           AND EST_CD IS NOT NULL)                                            ");
            strSql.AppendLine(@"     ELSE  ''                                                                 ");
            strSql.AppendLine(@"     END )     EST_COMMENT                                                           ");
            // Gmother_slab finds the FP_SLAB row for the first 10 characters of MOTHER_SLAB and
            // returns that row's own MOTHER_SLAB, cut to 10 characters. When no row or no value is
            // found it returns '', which Oracle holds as NULL.
            strSql.AppendLine(@" , (case when (select substr(MOTHER_SLAB,1,10) from telmerex.fp_slab where slab_no=substr(a.MOTHER_SLAB,1,10)) is not null then (select substr(MOTHER_SLAB,1,10) from telmerex.fp_slab where slab_no=substr(a.MOTHER_SLAB,1,10)) else '' end) Gmother_slab ");
            // FLG_LOWPOWER is numeric 1 when the slab has a delivery-detail row with EST_CD
            // '0001', REASON_CD '3010' and the fixed reason text, and 0 otherwise; unlike the
            // flags above it is a number, not quoted text.
            strSql.AppendLine(" , case when (SELECT COUNT(*) FROM  TELMEREX.CP_SLAB_DELI_DET C WHERE C.SLAB_NO = A.SLAB_NO AND C.EST_CD = '0001' AND C.REASON_CD = '3010' AND C.REASON_COMMENT = '低倍不符合要求') >0  THEN 1 ELSE 0 END FLG_LOWPOWER");
            strSql.AppendLine(@"FROM  TELMEREX.FP_SLAB A                                                 ");
            // WHERE 1 = 1 lets the slab fragment, which starts with AND, be appended without
            // checking whether a condition already precedes it.
            strSql.AppendLine("WHERE 1 = 1                    ");
            strSql.AppendLine(slab);
            // Sorts on the raw A.LOC, not the NVL alias, so slabs with a NULL LOC come first
            // because Oracle places NULLs first in descending order; ties are broken by SLAB_NO
            // ascending.
            strSql.AppendLine(@" ORDER BY A.LOC DESC, A.SLAB_NO ASC                                      ");



            #endregion

            try
            {
                // The context is resolved by name from ObjectContainer and disposed when the using
                // block ends, including when Query throws.
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lstTB_SLAB = db.Query<TB_SLAB>(strSql.ToString());
                }

                return lstTB_SLAB;
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed; the caller gets whatever lstTB_SLAB
                // holds, which is the initial empty list when Query threw.
                logger.Error("GetWidThkSlab 报错", ex);
                return lstTB_SLAB;
            }


        }


        /// <summary>
        /// Returns quality matrix rows for the order items named by the boi fragment, keeping for
        /// each order number and item only the rows with the highest KND. An order item is admitted
        /// only if it has a cp_prc row and non-zero width, length and thickness.
        /// </summary>
        public IList<QP_QLTY_MATR> GetQP_QLTY_MATR(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            DataTable dt = new DataTable();
            IList<QP_QLTY_MATR> lstQP_QLTY_MATR = new List<QP_QLTY_MATR>();
            #region SQL
            strSql.AppendLine(@"  SELECT* FROM(SELECT QQM.*,");
            // rank() gives ties the same number, so an order item with KND values 3, 3 and 2
            // returns both KND 3 rows with rk 1. row_number() would keep only one of them.
            strSql.AppendLine(@"  rank() over(partition by QQM.ord_no, QQM.ord_item order by knd desc) rk");
            strSql.AppendLine(@"  from TELMEREX.QP_QLTY_MATR QQM                                       ");
            // Pairwise IN compares ORD_NO and ORD_ITEM together, so a quality row matches only
            // when both values come from the same subquery row.
            strSql.AppendLine(@"  where(QQM.ORD_NO, QQM.ORD_ITEM)  IN(                                   ");
            strSql.AppendLine(@" SELECT                                                                  ");
            // TO_CHAR turns both BOI key columns into text before the pairwise comparison with the
            // quality table's keys.
            strSql.AppendLine(" TO_CHAR(BOI.ORD_NO), TO_CHAR(BOI.ORD_ITEM)                              ");
            strSql.AppendLine(@"FROM TELMEREX.cp_prc CPP                               ");
            strSql.AppendLine(@"INNER JOIN                                          ");
            strSql.AppendLine(@"TELMEREX.BP_ORDER_ITEM boi                             ");
            strSql.AppendLine(@"ON BOI.ORD_NO = CPP.ORD_NO                          ");
            strSql.AppendLine(@"AND BOI.ORD_ITEM = CPP.ORD_ITEM                     ");
            // These non-zero size conditions sit in the join, as they do in GetOrder, so this
            // query considers the same order items that GetOrder admits.
            strSql.AppendLine(@"AND BOI.ORD_WID<> 0                                 ");
            strSql.AppendLine(@"AND BOI.ORD_LEN<> 0                                 ");
            strSql.AppendLine(@"AND BOI.ORD_THK<> 0                                 ");
            strSql.AppendLine(@"WHERE 1=1 ");
            strSql.AppendLine(@" AND                                 ");
            // The boi fragment follows the explicit AND above it, since the fragment itself has no
            // leading AND.
            strSql.AppendLine(boi);
            strSql.AppendLine(@" )");
            // T.RK = 1 drops every row ranked below the top KND for its order item; because of
            // SELECT *, the rk column is returned too.
            strSql.AppendLine(@") T WHERE T.RK = 1");
            #endregion

            try
            {
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lstQP_QLTY_MATR = db.Query<QP_QLTY_MATR>(strSql.ToString());
                }

                return lstQP_QLTY_MATR;
            }
            catch (Exception ex)
            {
                // Logs and returns the list as it stands, which is empty when Query failed.
                logger.Error("QP_QLTY_MATR 报错 : ", ex);
                return lstQP_QLTY_MATR;
            }


        }



        /// <summary>
        /// Builds one row per distinct order item from cp_prc joined to BP_ORDER_ITEM. Delivery
        /// tolerances, technical and standard-head columns come from LEFT JOINs, alongside constant
        /// weight limits and computed shortage, flag and count columns. The result starts null, so
        /// a failure leaves the caller with null, not an empty list.
        /// </summary>
        public IList<BP_ORDER_ITEM> GetOrder(string strWHereOrd)
        {
            StringBuilder strSql = new StringBuilder();
            StringBuilder strWhere = new StringBuilder();
            IList<BP_ORDER_ITEM> lstOrderItem = null;
            #region SQL
            // DISTINCT collapses rows that come out identical, for example when a LEFT JOIN
            // matches twice with equal values; rows that differ in any selected column stay
            // separate.
            strSql.AppendLine(@"SELECT  DISTINCT ");
            // THK_TOL_MIN and THK_TOL_MAX come from the QP_QLTY_DELV LEFT JOIN and are NULL for
            // order items without a delivery row.
            strSql.AppendLine(@"  BOI.ORD_NO, BOI.ORD_ITEM, QQD.THK_TOL_MIN ,QQD.THK_TOL_MAX ,BOI.REC_STS, BOI.PLN_ORD, BOI.PLN_ORD_ITEM, BOI.ORD_STS, BOI.HOLD_FL, BOI.HOLD_DATE, BOI.HOLD_TIME, BOI.HOLD_EMP_ID");
            strSql.AppendLine(@", BOI.CURRENCY, BOI.EXTRA_FL, BOI.DISCON_PRC, BOI.TOT_PRC, BOI.TRANS_PRC, BOI.EMP_ID, BOI.PROD_PRC, BOI.REG_DATE, BOI.REG_TIME, BOI.CONF_DATE                                    ");
            strSql.AppendLine(@", BOI.CONF_TIME, BOI.CONF_EMP_ID, BOI.CUST_CD, BOI.ORD_CUST_CD, BOI.PROD_DGR, BOI.SALE_WAY, BOI.DEPT_CD, BOI.DEST_CD, BOI.DEST_DETAIL                                            ");
            strSql.AppendLine(@", BOI.ENDUSE_CD, BOI.STLGRD, BOI.PAYMENT_COND, BOI.DEL_COND, BOI.DEL_TOL_UNIT, BOI.DEL_TOL_MAX, BOI.DEL_TOL_MIN, BOI.WGT_UNIT, BOI.WGT_GRP                                       ");
            strSql.AppendLine(@", BOI.PROD_WGT, BOI.PROD_WGT_MIN, BOI.PROD_WGT_MAX, BOI.TOT_WGT, BOI.STDSPEC, BOI.STDSPEC_YY, BOI.ORD_SIZE, BOI.ORD_WID, BOI.ORD_LEN, BOI.ORD_THK                                ");
            strSql.AppendLine(@", BOI.INDIA, BOI.OUTDIA, BOI.CAN_FL, BOI.CAN_DATE, BOI.CAN_TIME, BOI.CAN_EMP_ID, BOI.MOD_FL, BOI.MOD_DATE, BOI.MOD_TIME, BOI.DEL_FR_DATE, BOI.DEL_TO_DATE                        ");
            strSql.AppendLine(@", BOI.CUST_DEL_FR_DATE, BOI.CUST_DEL_TO_DATE, BOI.ORD_PROD_END_DATE, BOI.ORD_PROD_END_TIME, BOI.ORD_SHIP_END_DATE, BOI.ORD_SHIP_END_TIME, BOI.ORD_ACCP_DATE                      ");
            strSql.AppendLine(@", BOI.ORD_ACCP_TIME, BOI.CUST_REQ_PLANT, BOI.TENT_REQ_PLANT, BOI.CONF_PLANT, BOI.CUST_SPEC_NO, BOI.MARKING_WAY, BOI.STAMP, BOI.TRANSP_WAY, BOI.ORD_KND                           ");
            strSql.AppendLine(@", BOI.TRIM_FL, BOI.URGNT_FL, BOI.UST_FL, BOI.PAYMENT_FL, BOI.PAYMENT_DATE, BOI.PAYMENT_TIME, BOI.PAYMENT_EMP_ID, BOI.PACK_WAY, BOI.PACK_WGT_MAX                                  ");
            strSql.AppendLine(@", BOI.PACK_WGT_MIN, BOI.NUM_PROD, BOI.SALE_EMP_ID, BOI.END_CUST_CD, BOI.INSP_CD, BOI.DOME_FL, BOI.PROD_CD, BOI.PROD_THK_TGT, BOI.SIZE_KND, BOI.ORD_LEN_MIN                       ");
            strSql.AppendLine(@", BOI.ORD_LEN_MAX, BOI.MATR_FL, BOI.CONT_END_DATE, BOI.CONT_END_TIME, BOI.CONT_END_EMP_ID, BOI.VESSEL_NO, BOI.CUST_REQ_NO, BOI.COLOR_STROKE, BOI.RELEASE_DATE                    ");
            strSql.AppendLine(@", BOI.RELEASE_TIME, BOI.RELEASE_EMP_ID, BOI.PLN_SMS_PLT, BOI.PLN_MILL_PLT, BOI.CFM_SMS_PLT, BOI.CFM_MILL_PLT, BOI.HTM_SHOT_BLAST                                                 ");
            strSql.AppendLine(@", BOI.INS_DATE, BOI.INS_TIME, BOI.INS_EMPID, BOI.INS_PGMID, BOI.UPD_DATE, BOI.UPD_TIME, BOI.UPD_EMPID, BOI.UPD_PGMID, BOI.SEALMEMO                                               ");
            strSql.AppendLine(@", BOI.INSPUNITCODEA, BOI.INSPUNITCODEB, BOI.INSPUNITCODEC, BOI.PRODSPECNOA, BOI.PRODSPECNOB, BOI.PRODSPECNOC, BOI.PAINTNUM, BOI.LP_HD_THK, BOI.LP_MD_THK, BOI.LP_TL_THK          ");
            strSql.AppendLine(@", BOI.LP_LEN1, BOI.LP_LEN2, BOI.LP_LEN3, BOI.LP_LEN4, BOI.LP_LEN5, BOI.IMP_CONT, BOI.INSPECT_ORGAN, BOI.CONTRACT_NO, BOI.TRIAL_PRODUCT, BOI.TRIAL_NUM, BOI.TRIAL_STR             ");
            strSql.AppendLine(@", BOI.TRIAL_END, BOI.SIDEMARK, BOI.JIT_STRINGA, BOI.JIT_STRINGB, BOI.JIT_STRINGC, BOI.JITID, BOI.JIT_FLAG, BOI.QO_FL, BOI.SAMPLE_MEMO, BOI.SIZE_MEMO, BOI.PACK_MEMO              ");
            strSql.AppendLine(@", BOI.FLUSH_FL, BOI.APPOINT_PLT, BOI.MORD_DESIGN_WGT, BOI.MORD_FL, BOI.APPOINT_PLT_REASON, BOI.SURFACE_REQUESTS, BOI.STAMP_FL, BOI.UST_INSP_FL, BOI.SPRAY_FL                     ");
            strSql.AppendLine(@", BOI.BUFPOOL_CD, BOI.MULTI_INSP_FL, BOI.CONTRACT_DATE, BOI.DELIVERY_STATUS, BOI.CUST_CLASS, BOI.CUST_LEVEL, BOI.SPECIAL_OPR_REQ, BOI.WITNESS_CONTENT, BOI.COGGING_FLAG          ");
            strSql.AppendLine(@", BOI.STD_DET_CLASS_CD, BOI.STD_DET_CLASS_LVL, BOI.CERT_NOTE, BOI.INSPECT_FLAG, BOI.E2E_CUST, BOI.CUST_PURCHASE, BOI.GUID, BOI.NEW_CLASS_STATE, BOI.FACEPAINT                    ");
            strSql.AppendLine(@", BOI.IS_JC, BOI.UST_JC, BOI.LEVEL_JM, BOI.ORDER_NOFH, BOI.ITEM_NOFH, BOI.ORDER_THK_JC, BOI.ORDER_THK_FC, BOI.TYPEFH, BOI.PRODTYPENO, BOI.STEEL_SPRAY                            ");
            strSql.AppendLine(@", BOI.STEEL_PACK, BOI.STEEL_SHOTBLAST, BOI.STEEL_SLOTEPROCESS, BOI.ORDERQTY, BOI.ORDER_CNT, BOI.DELIVERY_STATUS1, BOI.DELIVERY_STATUS2, BOI.DELIVERY_STATUS3                     ");
            strSql.AppendLine(@", BOI.SPECNOA, BOI.SPECNOB, BOI.SPECNOC, BOI.SPECNOA_YY, BOI.SPECNOB_YY, BOI.SPECNOC_YY, BOI.INSPUNITCODE, BOI.SUBCUSTNO, BOI.ISSHIPORDER, BOI.SAILINGDATE                       ");
            strSql.AppendLine(@", BOI.MARINEBOARD, BOI.ORDERNOYPK, BOI.ORDERITEMYPK, BOI.SORTINGMARK, BOI.UST_FL_PRINT, BOI.PRINTUTLEVEL, BOI.RULLBOARDCUT, BOI.PAINTUPT, BOI.ORDERPRICEB                        ");
            strSql.AppendLine(@", BOI.ADJUSTPRICE, BOI.HOTUT, BOI.HOTUTRATE, BOI.SPECIALSIGN, BOI.UST_MODE, BOI.INSP_CD1, BOI.INSP_CD2, BOI.QKL_CUSTNO                                                           ");
            // ORD_WGT is taken from cp_prc, not from BP_ORDER_ITEM, and is the same weight used in
            // the shortage formulas below.
            strSql.AppendLine(@", CPP.ORD_WGT                                                                                                                                                                    ");
            // Both weight-limit fragments start with a comma and add constant columns, so they
            // must stay between other select-list items and before FROM.
            strSql.AppendLine(wgt_max);
            strSql.AppendLine(wgt_min);

            // SUB_LACK_WGT is the remaining weight minus the delivery tolerance band. For
            // ORD_REM_WGT 100, ORD_WGT 500, DEL_TOL_MAX 5 and DEL_TOL_MIN -3, it is 100 - 500 * (5
            // + 3) / 100 = 60. A NULL ORD_REM_WGT counts as 0, and the result can be negative.
            strSql.AppendLine(@",(NVL(CPP.ORD_REM_WGT, 0) - CPP.ORD_WGT * (CPP.DEL_TOL_MAX + ABS(CPP.DEL_TOL_MIN)) / 100)  AS SUB_LACK_WGT  ");

            // Order items with no QP_QLTY_TECH row get a single space in these text columns, so
            // they are never NULL in the result.
            strSql.AppendLine(@",NVL(QQT.HTM_METH1,' ')      HTM_METH1              ");
            strSql.AppendLine(@",NVL(QQT.HTM_METH2,' ')      HTM_METH2              ");
            strSql.AppendLine(@",NVL(QQT.HTM_METH3,' ')      HTM_METH3              ");
            strSql.AppendLine(@",NVL(QQT.HTM_COND1,' ')      HTM_COND1              ");
            strSql.AppendLine(@",NVL(QQT.HTM_COND2,' ')      HTM_COND2              ");
            strSql.AppendLine(@",NVL(QQT.HTM_COND3,' ')      HTM_COND3              ");
            strSql.AppendLine(@",NVL(QQT.CR_CD_3,' ')      CR_CD_3              ");
            // CR_MILL_RATET1 falls back to '0' rather than a space when no technical row or value
            // exists.
            strSql.AppendLine(@",NVL(QQT.CR_MILL_RATET1,'0')      CR_MILL_RATET1              ");
            // FIRST_FLG is always the text '0' in this query.
            strSql.AppendLine(@"   ,  '0'     as    FIRST_FLG                                                        ");
            // CHEM_FLG is '1' when at least one QP_QLTY_CHEM_FP row exists for the order item, and
            // '0' otherwise.
            strSql.AppendLine(@",(CASE WHEN ( SELECT COUNT(*) FROM TELMEREX.QP_QLTY_CHEM_FP QQCF WHERE QQCF.ORD_NO=BOI.ORD_NO AND QQCF.ORD_ITEM=BOI.ORD_ITEM  )>0 THEN '1' ELSE '0' END  )    CHEM_FLG  ");
            strSql.AppendLine(@",QSH.STDSPEC_STLGRD");
            //多一个参数判断是否有协议1为有0为没有
            strSql.AppendLine(@",(CASE WHEN ( SELECT COUNT(*) FROM TELMEREX.BP_ODER_XY BOXY WHERE BOXY.ORDER_NO=BOI.ORD_NO AND BOXY.ORDER_ITEM=BOI.ORD_ITEM  )>0 THEN '1' ELSE '0' END  )     XY_FLG                           ");
            // DECODE takes MLT_PROC_CD when MLT_PROC_LINE is '1' and MLT_PROC_CD2 for anything
            // else, NULL included. VAC_FLG is '1' when that code contains 'BH' anywhere. With no
            // technical row both codes are NULL, instr gives NULL, and the flag is '0'.
            strSql.AppendLine(",(CASE WHEN  instr( DECODE(QQT.MLT_PROC_LINE, '1', QQT.MLT_PROC_CD, QQT.MLT_PROC_CD2),'BH') > 0 THEN '1' ELSE '0' END  )  VAC_FLG\r\n");
            // Z_FLG is '1' when QP_QLTY_MATR_HA has a row with TEST_KND '8' or '9' for the order
            // item.
            strSql.AppendLine(@",(CASE WHEN(SELECT COUNT(*) FROM TELMEREX.QP_QLTY_MATR_HA  QQMH WHERE QQMH.ORD_NO = BOI.ORD_NO AND QQMH.ORD_ITEM = BOI.ORD_ITEM AND QQMH.TEST_KND  IN('8', '9')) > 0 THEN '1' ELSE '0' END  )  Z_FLG  ");
            // DEL_FLG compares CUST_DEL_TO_DATE as text with today plus seven days rendered as
            // YYYYMMDD. A later delivery end gives 0, an earlier or equal one gives 1, and a NULL
            // date also gives 1 because the comparison is not true.
            strSql.AppendLine(@",CASE WHEN  BOI.CUST_DEL_TO_DATE > TO_CHAR(SYSDATE + 7, 'YYYYMMdd') THEN 0 ELSE 1 END DEL_FLG");
            strSql.AppendLine(lack_num);
            // SUB_LACK_NUM adds the count of active request-slab detail rows for the order item to
            // the number of whole slabs still missing. That number is the SUB_LACK_WGT value
            // divided by one slab's weight: width, length and thickness in metres times 7.85,
            // truncated to three decimals. For ORD_WID 2000, ORD_LEN 10000 and ORD_THK 20 the
            // divisor is 3.14, so 60 / 3.14 = 19.1 floors to 19. GREATEST clamps a negative
            // quotient to 0.
            strSql.AppendLine(@",   (SELECT COUNT(A.REQ_SEQ_NO)                                                                                                                                                                         ");
            strSql.AppendLine(@" FROM TELMEREX.EP_REQ_SLAB_D A, TELMEREX.EP_REQ_SLAB B                                                                                                                                                        ");
            strSql.AppendLine(@" WHERE                                                                                                                                                                                                  ");
            strSql.AppendLine(@" 1 = 1 AND A.ORD_NO = BOI.ORD_NO AND A.ORD_ITEM = BOI.ORD_ITEM                                                                                                                                          ");
            // BLOCK_SEQ and SEQ are compared as text, so rows from '01' upward are counted while
            // '00' rows are not.
            strSql.AppendLine(@" AND A.BLOCK_SEQ >= '01'                                                                                                                                                                                ");
            strSql.AppendLine(@" AND A.SEQ >= '01'                                                                                                                                                                                      ");
            strSql.AppendLine(@" And B.REQ_SEQ_NO = A.REQ_SEQ_NO                                                                                                                                                                        ");
            strSql.AppendLine(@" AND B.REC_STS = '1') +GREATEST(FLOOR((NVL(CPP.ORD_REM_WGT, 0) - CPP.ORD_WGT * (CPP.DEL_TOL_MAX + ABS(CPP.DEL_TOL_MIN)) / 100) / TRUNC(((BOI.ORD_WID / 1000) * (BOI.ORD_LEN / 1000) * (BOI.ORD_THK / 1000)) * 7.85, 3)),0)  AS SUB_LACK_NUM ");

            // LACK_NUM uses the same expression as SUB_LACK_NUM, so an edit to either formula
            // needs the same edit in the other.
            strSql.AppendLine(@",   ( SELECT COUNT(A.REQ_SEQ_NO)                                                                                                                                                                                           ");
            strSql.AppendLine(@" FROM TELMEREX.EP_REQ_SLAB_D A, TELMEREX.EP_REQ_SLAB B                                                                                                                                                                           ");
            strSql.AppendLine(@" WHERE                                                                                                                                                                                                                     ");
            strSql.AppendLine(@" 1 = 1 AND A.ORD_NO = BOI.ORD_NO AND A.ORD_ITEM = BOI.ORD_ITEM                                                                                                                                                             ");
            strSql.AppendLine(@" AND A.BLOCK_SEQ >= '01'                                                                                                                                                                                                   ");
            strSql.AppendLine(@" AND A.SEQ >= '01'                                                                                                                                                                                                         ");
            strSql.AppendLine(@" And B.REQ_SEQ_NO = A.REQ_SEQ_NO                                                                                                                                                                                           ");
            strSql.AppendLine(@" AND B.REC_STS = '1') +GREATEST(FLOOR((NVL(CPP.ORD_REM_WGT, 0) - CPP.ORD_WGT * (CPP.DEL_TOL_MAX + ABS(CPP.DEL_TOL_MIN)) / 100) / TRUNC(((BOI.ORD_WID / 1000) * (BOI.ORD_LEN / 1000) * (BOI.ORD_THK / 1000)) * 7.85, 3)),0)  AS LACK_NUM");


            // FLG_LOWPOWER is 1 when qp_qlty_slab_lowpower has any row for the order item. The
            // FLG_GB column after it is 1 only when STD_DET_CLASS_LVL is G1 or G2 and the grade's
            // STEEL_GRD_DETAIL is outside the listed values. A NULL detail makes NOT IN unknown,
            // so such rows get 0.
            strSql.AppendLine(@" , case when (SELECT COUNT(*) FROM TELMEREX.qp_qlty_slab_lowpower where ord_no=boi.ord_no and ord_item=boi.ord_item)<1  THEN 0 ELSE 1 END  FLG_LOWPOWER");
            //判断是否GB标准(3、4 除外）
            strSql.AppendLine(@", " +
                "CASE WHEN BOI.STD_DET_CLASS_LVL IN('G1','G2') and  (SELECT  STEEL_GRD_DETAIL FROM  TELMEREX.QP_TELMEREX_CHMC WHERE " +
                " STLGRD = BOI.STLGRD) not in ('Q550-QT-1','Q550-QT-2','Q906-1','Q960-2','Q960-3','Q890-1','Q890-2') THEN 1" +
                " ELSE 0 END FLG_GB" +
                "");


            // The inner join drops order items with no cp_prc row, while the three LEFT JOINs
            // below keep order items that lack technical, delivery or standard-head data.
            strSql.AppendLine(@"FROM TELMEREX.cp_prc CPP                                                                                                                                                                                                      ");
            strSql.AppendLine(@"INNER JOIN                                                                                                                                                                                                                 ");
            strSql.AppendLine(@"TELMEREX.BP_ORDER_ITEM boi                                                                                                                                                                                                    ");
            strSql.AppendLine(@"ON BOI.ORD_NO = CPP.ORD_NO                                                                                                                                                                                                 ");
            strSql.AppendLine(@"AND BOI.ORD_ITEM = CPP.ORD_ITEM      ");
            // Rejecting zero width, length or thickness keeps the slab-weight divisor in
            // SUB_LACK_NUM and LACK_NUM from being built on a zero dimension.
            strSql.AppendLine(@"AND BOI.ORD_WID <> 0                 ");
            strSql.AppendLine(@"AND BOI.ORD_LEN <> 0                 ");
            strSql.AppendLine(@"AND BOI.ORD_THK <> 0                 ");
            strSql.AppendLine(@"LEFT JOIN TELMEREX.QP_QLTY_TECH QQT     ");
            strSql.AppendLine(@"ON BOI.ORD_NO = QQT.ORD_NO           ");
            strSql.AppendLine(@"AND BOI.ORD_ITEM = QQT.ORD_ITEM      ");
            strSql.AppendLine(@"LEFT JOIN TELMEREX.QP_QLTY_DELV QQD     ");
            strSql.AppendLine(@"ON BOI.ORD_NO = QQD.ORD_NO           ");
            strSql.AppendLine(@"AND BOI.ORD_ITEM = QQD.ORD_ITEM      ");
            // QP_STD_HEAD is matched on both STDSPEC and STDSPEC_YY and supplies STDSPEC_STLGRD.
            // Several matching head rows with different values would repeat the order item, and
            // DISTINCT would keep each of them.
            strSql.AppendLine(@"LEFT JOIN  TELMEREX.QP_STD_HEAD QSH ");
            strSql.AppendLine(@" ON boi.STDSPEC = QSH.STDSPEC           ");
            strSql.AppendLine(@" AND boi.STDSPEC_YY = QSH.STDSPEC_YY      ");
            strSql.AppendLine(@"WHERE 1 = 1                          ");
            strSql.AppendLine(@" AND                                 ");
            // As in the quality queries, the boi fragment follows an explicit AND.
            strSql.AppendLine(boi);



            #endregion

            try
            {
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {


                    lstOrderItem = db.Query<BP_ORDER_ITEM>(strSql.ToString());
                }

                return lstOrderItem;
            }
            catch (Exception ex)
            {
                // Logs and returns lstOrderItem, which is still null if Query threw.
                logger.Error("GetOrder 报错", ex);
                return lstOrderItem;
            }


        }


        /// <summary>
        /// Returns chemistry requirement rows for the same order items GetOrder admits, limited to
        /// KND '1' or '2' and then to the highest KND per order item.
        /// </summary>
        public IList<QP_QLTY_CHEM> GetOrderChemistry()
        {
            StringBuilder strSql = new StringBuilder();
            DataTable dt = new DataTable();
            IList<QP_QLTY_CHEM> lstQP_QLTY_CHEM = new List<QP_QLTY_CHEM>();
            #region SQL

            strSql.AppendLine(@"SELECT T.*FROM(");
            // rank() is computed after the WHERE clause, so only KND 1 and 2 rows are ranked. An
            // order item with both kinds returns its KND 2 rows; one with only KND 1 returns
            // those.
            strSql.AppendLine(@"SELECT QQC.*, rank() over(partition by QQC.ord_no, QQC.ord_item order by knd desc) rk from TELMEREX.QP_QLTY_CHEM QQC where (QQC.ORD_NO, QQC.ORD_ITEM)  IN(");
            strSql.AppendLine(@"SELECT");
            strSql.AppendLine(@"TO_CHAR(BOI.ORD_NO), TO_CHAR(BOI.ORD_ITEM)");
            strSql.AppendLine(@"FROM TELMEREX.cp_prc CPP                                 ");
            strSql.AppendLine(@"INNER  JOIN                                           ");
            strSql.AppendLine(@"TELMEREX.BP_ORDER_ITEM boi                               ");
            strSql.AppendLine(@"ON BOI.ORD_NO = CPP.ORD_NO                            ");
            strSql.AppendLine(@"AND BOI.ORD_ITEM = CPP.ORD_ITEM                       ");
            strSql.AppendLine(@"AND BOI.ORD_WID <> 0                                  ");
            strSql.AppendLine(@"AND BOI.ORD_LEN <> 0                                  ");
            strSql.AppendLine(@"AND BOI.ORD_THK <> 0                                  ");
            strSql.AppendLine(@" WHERE 1=1 AND                                 ");
            strSql.AppendLine(boi);
            strSql.AppendLine(@")                                 ");
            // This KND filter ends the inner query's WHERE clause, before the derived table T is
            // closed and filtered on rk.
            strSql.AppendLine(@" AND QQC.KND IN ('1','2') ) T WHERE T.rk = 1                ");
            #endregion

            try
            {
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lstQP_QLTY_CHEM = db.Query<QP_QLTY_CHEM>(strSql.ToString());
                }

                return lstQP_QLTY_CHEM;
            }
            catch (Exception ex)
            {
                // The log text names GetSurplusMaterial, so a failure here appears under that name
                // in the log.
                logger.Error("GetSurplusMaterial 报错 : ", ex);
                return lstQP_QLTY_CHEM;
            }


        }




        /// <summary>
        /// Returns, for each admitted order item, the melting process code chosen by DECODE from
        /// its highest-KND technical rows. The order items are the boi ones, further narrowed by
        /// strWHereOrd.
        /// </summary>
        public IList<QP_QLTY_TECH> GetQP_QLTY_TECH(string strWHereOrd)
        {
            StringBuilder strSql = new StringBuilder();
            DataTable dt = new DataTable();
            IList<QP_QLTY_TECH> lstQP_QLTY_TECH = new List<QP_QLTY_TECH>();
            #region SQL
            strSql.AppendLine(@"SELECT T.*FROM(");
            // DECODE returns MLT_PROC_CD when MLT_PROC_LINE is '1' and MLT_PROC_CD2 for any other
            // value, the same choice GetOrder makes for VAC_FLG.
            strSql.AppendLine(@"    SELECT QQT.ORD_NO, QQT.ORD_ITEM , DECODE(QQT.MLT_PROC_LINE, '1', QQT.MLT_PROC_CD, QQT.MLT_PROC_CD2) MLT_PROC_CD,rank() over(partition by QQT.ord_no, QQT.ord_item order by knd desc) rk from TELMEREX.QP_QLTY_TECH QQT where(QQT.ORD_NO, QQT.ORD_ITEM)  IN(                  ");
            strSql.AppendLine(@"SELECT");
            strSql.AppendLine(@"TO_CHAR(BOI.ORD_NO), TO_CHAR(BOI.ORD_ITEM)");
            strSql.AppendLine(@"FROM TELMEREX.cp_prc CPP                                 ");
            strSql.AppendLine(@"INNER  JOIN                                           ");
            strSql.AppendLine(@"TELMEREX.BP_ORDER_ITEM boi                               ");
            strSql.AppendLine(@"ON BOI.ORD_NO = CPP.ORD_NO                            ");
            strSql.AppendLine(@"AND BOI.ORD_ITEM = CPP.ORD_ITEM                       ");
            strSql.AppendLine(@"AND BOI.ORD_WID <> 0                                  ");
            strSql.AppendLine(@"AND BOI.ORD_LEN <> 0                                  ");
            strSql.AppendLine(@"AND BOI.ORD_THK <> 0                                  ");
            strSql.AppendLine(@"  WHERE 1=1  AND                                 ");
            strSql.AppendLine(boi);
            // strWHereOrd goes into the IN subquery as raw SQL right after the boi condition, so
            // it must be empty or begin with AND or OR. A null value appends only a line break.
            strSql.AppendLine(strWHereOrd);
            strSql.AppendLine(@")                                 ");
            strSql.AppendLine(@") T WHERE T.rk = 1                ");
            #endregion

            try
            {
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lstQP_QLTY_TECH = db.Query<QP_QLTY_TECH>(strSql.ToString());
                }

                return lstQP_QLTY_TECH;
            }
            catch (Exception ex)
            {
                logger.Error("GetQP_QLTY_TECH 报错 : ", ex);
                return lstQP_QLTY_TECH;
            }


        }


        /// <summary>
        /// Reads every row of EP_STD_CROP_LEN with no filter; an exception leaves the initial empty
        /// list as the result.
        /// </summary>
        public IList<EP_STD_CROP_LEN> GetEP_STD_CROP_LEN()
        {
            StringBuilder strSql = new StringBuilder();
            DataTable dt = new DataTable();
            IList<EP_STD_CROP_LEN> lstEP_STD_CROP_LEN = new List<EP_STD_CROP_LEN>();
            #region SQL
            strSql.AppendLine(@"SELECT *  FROM TELMEREX.EP_STD_CROP_LEN");
            #endregion

            try
            {
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lstEP_STD_CROP_LEN = db.Query<EP_STD_CROP_LEN>(strSql.ToString());
                }

                return lstEP_STD_CROP_LEN;
            }
            catch (Exception ex)
            {
                logger.Error("GetEP_STD_CROP_LEN 报错 : ", ex);
                return lstEP_STD_CROP_LEN;
            }


        }


        /// <summary>
        /// Works like GetEP_STD_CROP_LEN but reads EP_STD_CROP_LEN_TEST, mapping its rows into the
        /// same EP_STD_CROP_LEN type.
        /// </summary>
        public IList<EP_STD_CROP_LEN> GetEP_STD_CROP_LEN_TEST()
        {
            StringBuilder strSql = new StringBuilder();
            DataTable dt = new DataTable();
            IList<EP_STD_CROP_LEN> lstEP_STD_CROP_LEN = new List<EP_STD_CROP_LEN>();
            #region SQL
            strSql.AppendLine(@"SELECT *  FROM TELMEREX.EP_STD_CROP_LEN_TEST");
            #endregion

            try
            {
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lstEP_STD_CROP_LEN = db.Query<EP_STD_CROP_LEN>(strSql.ToString());
                }

                return lstEP_STD_CROP_LEN;
            }
            catch (Exception ex)
            {
                // Logs the same text as GetEP_STD_CROP_LEN, so the log alone does not show which
                // of the two tables failed.
                logger.Error("GetEP_STD_CROP_LEN 报错 : ", ex);
                return lstEP_STD_CROP_LEN;
            }


        }


        /// <summary>
        /// Loads all EP_PLATELEN_M rows through db_sur; an exception yields the empty list.
        /// </summary>
        public IList<EP_PLATELEN_M> GetEP_PLATELEN_M()
        {
            StringBuilder strSql = new StringBuilder();
            DataTable dt = new DataTable();
            IList<EP_PLATELEN_M> lstEP_PLATELEN_M = new List<EP_PLATELEN_M>();
            #region SQL
            strSql.AppendLine(@"SELECT *  FROM TELMEREX.EP_PLATELEN_M");
            #endregion

            try
            {
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lstEP_PLATELEN_M = db.Query<EP_PLATELEN_M>(strSql.ToString());
                }

                return lstEP_PLATELEN_M;
            }
            catch (Exception ex)
            {
                logger.Error("GetEP_PLATELEN_M 报错 : ", ex);
                return lstEP_PLATELEN_M;
            }


        }

        /// <summary>
        /// Loads all EP_PLATEWID_STD rows through db_sur; an exception yields the empty list.
        /// </summary>
        public IList<EP_PLATEWID_STD> GetEP_PLATEWID_STD()
        {
            StringBuilder strSql = new StringBuilder();
            DataTable dt = new DataTable();
            IList<EP_PLATEWID_STD> lstEP_PLATEWID_STD = new List<EP_PLATEWID_STD>();
            #region SQL
            strSql.AppendLine(@"SELECT *  FROM TELMEREX.EP_PLATEWID_STD");
            #endregion

            try
            {
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lstEP_PLATEWID_STD = db.Query<EP_PLATEWID_STD>(strSql.ToString());
                }

                return lstEP_PLATEWID_STD;
            }
            catch (Exception ex)
            {
                logger.Error("GetEP_PLATEWID_STD 报错 : ", ex);
                return lstEP_PLATEWID_STD;
            }


        }
        /// <summary>
        /// Loads the whole QP_STD_HEAD table, which GetOrder instead joins per order item on
        /// STDSPEC and STDSPEC_YY; failures return the empty list.
        /// </summary>
        public IList<QP_STD_HEAD> GetQP_STD_HEAD()
        {
            StringBuilder strSql = new StringBuilder();
            DataTable dt = new DataTable();
            IList<QP_STD_HEAD> lst = new List<QP_STD_HEAD>();
            #region SQL
            strSql.AppendLine(@"SELECT *  FROM TELMEREX.QP_STD_HEAD");
            #endregion

            try
            {
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lst = db.Query<QP_STD_HEAD>(strSql.ToString());
                }

                return lst;
            }
            catch (Exception ex)
            {
                logger.Error("GetQP_STD_HEAD 报错 : ", ex);
                return lst;
            }


        }
        /// <summary>
        /// Loads all QP_PROD_RATIO rows through db_sur, with an empty-list fallback.
        /// </summary>
        public IList<QP_PROD_RATIO> GetQP_PROD_RATIO()
        {
            StringBuilder strSql = new StringBuilder();
            DataTable dt = new DataTable();
            IList<QP_PROD_RATIO> lst = new List<QP_PROD_RATIO>();
            #region SQL
            strSql.AppendLine(@"SELECT *  FROM TELMEREX.QP_PROD_RATIO");
            #endregion

            try
            {
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lst = db.Query<QP_PROD_RATIO>(strSql.ToString());
                }

                return lst;
            }
            catch (Exception ex)
            {
                logger.Error("GetQP_PROD_RATIO 报错 : ", ex);
                return lst;
            }


        }
        /// <summary>
        /// Loads all EP_SLABDESIGN rows through db_sur, with an empty-list fallback.
        /// </summary>
        public IList<EP_SLABDESIGN> GetEP_SLABDESIGN()
        {
            StringBuilder strSql = new StringBuilder();
            DataTable dt = new DataTable();
            IList<EP_SLABDESIGN> lst = new List<EP_SLABDESIGN>();
            #region SQL
            strSql.AppendLine(@"SELECT *  FROM TELMEREX.EP_SLABDESIGN");
            #endregion

            try
            {
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lst = db.Query<EP_SLABDESIGN>(strSql.ToString());
                }

                return lst;
            }
            catch (Exception ex)
            {
                logger.Error("GetEP_SLABDESIGN 报错 : ", ex);
                return lst;
            }


        }

        /// <summary>
        /// Loads all EP_ASROLL_LEN_STD rows through db_sur, with an empty-list fallback.
        /// </summary>
        public IList<EP_ASROLL_LEN_STD> getEP_ASROLL_LEN_STD()
        {
            StringBuilder strSql = new StringBuilder();
            DataTable dt = new DataTable();
            IList<EP_ASROLL_LEN_STD> lst = new List<EP_ASROLL_LEN_STD>();
            #region SQL
            strSql.AppendLine(@"SELECT *  FROM TELMEREX.EP_ASROLL_LEN_STD");
            #endregion

            try
            {
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lst = db.Query<EP_ASROLL_LEN_STD>(strSql.ToString());
                }

                return lst;
            }
            catch (Exception ex)
            {
                logger.Error("GetEP_ASROLL_LEN_STD 报错 : ", ex);
                return lst;
            }


        }
        /// <summary>
        /// Loads all EP_GRD_GROUP rows through db_sur, with an empty-list fallback.
        /// </summary>
        public IList<EP_GRD_GROUP> getEP_GRD_GROUP()
        {
            StringBuilder strSql = new StringBuilder();
            DataTable dt = new DataTable();
            IList<EP_GRD_GROUP> lst = new List<EP_GRD_GROUP>();
            #region SQL
            strSql.AppendLine(@"SELECT *  FROM TELMEREX.EP_GRD_GROUP");
            #endregion

            try
            {
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lst = db.Query<EP_GRD_GROUP>(strSql.ToString());
                }

                return lst;
            }
            catch (Exception ex)
            {
                logger.Error("GetEP_GRD_GROUP 报错 : ", ex);
                return lst;
            }


        }


        /// <summary>
        /// Reads GP_THK_ADD with an empty-list fallback; GetGPTHKADD runs the same query but
        /// returns null on failure.
        /// </summary>
        public IList<GP_THK_ADD> getGP_THK_ADD()
        {
            StringBuilder strSql = new StringBuilder();
            DataTable dt = new DataTable();
            IList<GP_THK_ADD> lst = new List<GP_THK_ADD>();
            #region SQL
            strSql.AppendLine(@"SELECT *  FROM TELMEREX.GP_THK_ADD");
            #endregion

            try
            {
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lst = db.Query<GP_THK_ADD>(strSql.ToString());
                }

                return lst;
            }
            catch (Exception ex)
            {
                logger.Error("getGP_THK_ADD 报错 : ", ex);
                return lst;
            }


        }




        /// <summary>
        /// Loads all EP_FUR_SIZE_STD rows through db_sur, with an empty-list fallback.
        /// </summary>
        public IList<EP_FUR_SIZE_STD> getEP_FUR_SIZE_STD()
        {
            StringBuilder strSql = new StringBuilder();
            DataTable dt = new DataTable();
            IList<EP_FUR_SIZE_STD> lstEP_FUR_SIZE_STD = new List<EP_FUR_SIZE_STD>();
            #region SQL
            strSql.AppendLine(@"SELECT *  FROM TELMEREX.EP_FUR_SIZE_STD");
            #endregion

            try
            {
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lstEP_FUR_SIZE_STD = db.Query<EP_FUR_SIZE_STD>(strSql.ToString());
                }

                return lstEP_FUR_SIZE_STD;
            }
            catch (Exception ex)
            {
                logger.Error("GetEP_FUR_SIZE_STD 报错 : ", ex);
                return lstEP_FUR_SIZE_STD;
            }


        }

        /// <summary>
        /// Returns the FP_SLAB_DES design rows of the slabs chosen by the slab fragment, extended
        /// with literal columns, including a PLT of 'C2'.
        /// </summary>
        public IList<FP_SLAB_DES> getFP_SLAB_DES()
        {
            StringBuilder strSql = new StringBuilder();
            DataTable dt = new DataTable();
            IList<FP_SLAB_DES> lstFP_SLAB_DES = new List<FP_SLAB_DES>();
            #region SQL
            // The literal columns give each row an ID, PLT and the other listed columns after
            // fsd_1.*. Each '' arrives as NULL because Oracle treats an empty string as NULL, and
            // the added PLT is 'C2'.
            strSql.AppendLine(@"SELECT  fsd_1.*,'C2'  PLT,''  ID ,'' HAN_RSL ,'' HAN_CON, '' HAN_DATE,'' THK_RATIO,'' WID_RATIO,'' HEAD_LEN,'' TAIL_LEN,'' WID_MRGIN,'' SAMP_LEN,'' CUT_LOSS,'' ORG_LEN,'' ORG_WGT,'' ORG_THK,'' ORG_WID,'' REM_LEN,'' REM_WGT,'' REQ_SEQ_NO,'' SUB_KIND  FROM TELMEREX.FP_SLAB_DES FSD_1                  ");
            strSql.AppendLine(@"LEFT JOIN TELMEREX.FP_SLAB fs                                              ");
            strSql.AppendLine(@"ON fs.SLAB_NO = fsd_1.SLAB_NO                                           ");
            // The slab fragment is applied inside this subquery, whose unaliased fp_slab is the
            // table its SLAB_NO refers to.
            strSql.AppendLine(@"WHERE FSD_1.SLAB_NO IN(   select slab_no from telmerex.fp_slab where 1=1                                              ");
            strSql.AppendLine(slab);
            strSql.AppendLine(@" )                                                                                     ");
            #endregion

            try
            {
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lstFP_SLAB_DES = db.Query<FP_SLAB_DES>(strSql.ToString());
                }

                return lstFP_SLAB_DES;
            }
            catch (Exception ex)
            {
                logger.Error("GetFP_SLAB_DES 报错 : ", ex);
                return lstFP_SLAB_DES;
            }


        }


        /// <summary>
        /// Reads SUBS_THICK_LIMIT through the db context instead of db_sur, without a schema
        /// prefix; failures return the empty list.
        /// </summary>
        public IList<SUBS_THICK_LIMIT> getSUBS_THICK_LIMIT()
        {
            StringBuilder strSql = new StringBuilder();
            DataTable dt = new DataTable();
            IList<SUBS_THICK_LIMIT> lstSUBS_THICK_LIMIT = new List<SUBS_THICK_LIMIT>();
            #region SQL
            strSql.AppendLine(@"SELECT *  FROM SUBS_THICK_LIMIT");
            #endregion

            try
            {
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db"))
                {
                    lstSUBS_THICK_LIMIT = db.Query<SUBS_THICK_LIMIT>(strSql.ToString());
                }

                return lstSUBS_THICK_LIMIT;
            }
            catch (Exception ex)
            {
                logger.Error("GetSUBS_THICK_LIMIT 报错 : ", ex);
                return lstSUBS_THICK_LIMIT;
            }


        }


        /// <summary>
        /// Loads all of QP_TELMEREX_CHMC, the table GetWidThkSlab and GetOrder look up per grade
        /// for STEEL_GRD_DETAIL.
        /// </summary>
        public IList<QP_TELMEREX_CHMC> getQP_TELMEREX_CHMC()
        {
            StringBuilder strSql = new StringBuilder();
            DataTable dt = new DataTable();
            IList<QP_TELMEREX_CHMC> lstQP_TELMEREX_CHMC = new List<QP_TELMEREX_CHMC>();
            #region SQL
            strSql.AppendLine(@"SELECT *  FROM TELMEREX.QP_TELMEREX_CHMC");
            #endregion

            try
            {
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lstQP_TELMEREX_CHMC = db.Query<QP_TELMEREX_CHMC>(strSql.ToString());
                }

                return lstQP_TELMEREX_CHMC;
            }
            catch (Exception ex)
            {
                logger.Error("GetQP_TELMEREX_CHMC 报错 : ", ex);
                return lstQP_TELMEREX_CHMC;
            }


        }


        /// <summary>
        /// Returns only CP_TELMEREX_CHMC_SL rows with a non-blank CLASS_FL; failures return the
        /// empty list.
        /// </summary>
        public IList<CP_TELMEREX_CHMC_SL> getCP_TELMEREX_CHMC_SL()
        {
            StringBuilder strSql = new StringBuilder();
            DataTable dt = new DataTable();
            IList<CP_TELMEREX_CHMC_SL> lstCP_TELMEREX_CHMC_SL = new List<CP_TELMEREX_CHMC_SL>();
            #region SQL
            // NVL maps NULL to a space, so rows whose CLASS_FL is NULL or exactly one space are
            // both excluded, and Oracle's empty string counts as NULL.
            strSql.AppendLine(@"SELECT *  FROM TELMEREX.CP_TELMEREX_CHMC_SL CNCS WHERE NVL( CNCS.CLASS_FL , ' ')<>' '");
            #endregion

            try
            {
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lstCP_TELMEREX_CHMC_SL = db.Query<CP_TELMEREX_CHMC_SL>(strSql.ToString());
                }

                return lstCP_TELMEREX_CHMC_SL;
            }
            catch (Exception ex)
            {
                logger.Error("GetCP_TELMEREX_CHMC_SL 报错 : ", ex);
                return lstCP_TELMEREX_CHMC_SL;
            }


        }


        /// <summary>
        /// Reads TB_SLAB_CONF through the db context; failures return the empty list.
        /// </summary>
        public IList<TB_SLAB_CONF> getTB_SLAB_CONF()
        {
            StringBuilder strSql = new StringBuilder();
            DataTable dt = new DataTable();
            IList<TB_SLAB_CONF> lstTB_SLAB_CONF = new List<TB_SLAB_CONF>();
            #region SQL
            strSql.AppendLine(@"SELECT *  FROM TB_SLAB_CONF");
            #endregion

            try
            {
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db"))
                {
                    lstTB_SLAB_CONF = db.Query<TB_SLAB_CONF>(strSql.ToString());
                }

                return lstTB_SLAB_CONF;
            }
            catch (Exception ex)
            {
                logger.Error("GetTB_SLAB_CONF 报错 : ", ex);
                return lstTB_SLAB_CONF;
            }


        }





        /// <summary>
        /// Reads QP_QLTY_TECH_REPLACE through db_sur with an empty-list fallback.
        /// </summary>
        public IList<QP_QLTY_TECH_REPLACE> getQP_QLTY_TECH_REPLACE()
        {
            StringBuilder strSql = new StringBuilder();
            DataTable dt = new DataTable();
            IList<QP_QLTY_TECH_REPLACE> lst = new List<QP_QLTY_TECH_REPLACE>();
            #region SQL
            strSql.AppendLine(@"SELECT *  FROM TELMEREX.QP_QLTY_TECH_REPLACE");
            #endregion

            try
            {
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lst = db.Query<QP_QLTY_TECH_REPLACE>(strSql.ToString());
                }

                return lst;
            }
            catch (Exception ex)
            {
                logger.Error("GetQP_QLTY_TECH_REPLACE 报错 : ", ex);
                return lst;
            }
        }



        /// <summary>
        /// Returns active C2 request-slab headers that have at least three detail rows, ordered by
        /// SLAB_LEN, with ROW_NUM and rownum columns added in front.
        /// </summary>
        public IList<EP_REQ_SLAB> getEP_REQ_SLAB()
        {
            StringBuilder strSql = new StringBuilder();
            DataTable dt = new DataTable();
            IList<EP_REQ_SLAB> lst = new List<EP_REQ_SLAB>();
            #region SQL
            #region 合板需求
            // ROW_NUM combines rounded weight and position, and rownum follows the inner SLAB_LEN
            // order. The third-shortest request with slab_wgt '23.6' gets round(23.6) * 10000 + 3
            // = 240003. A slab_wgt that to_number cannot read makes the query fail, and the empty
            // list is returned.
            strSql.AppendLine(@"SELECT  round(to_number(slab_wgt))*10000+rownum ROW_NUM,rownum,T.*FROM(              ");
            strSql.AppendLine(@"SELECT ERS.* FROM TELMEREX.EP_REQ_SLAB ERS        ");
            strSql.AppendLine(@"WHERE ERS.REC_STS = '1' AND ERS.REQ_PLT = 'C2' ");
            // The correlated count keeps only requests with three or more EP_REQ_SLAB_D rows.
            // getEP_REQ_SLAB_D filters on the same three conditions, so the returned headers and
            // details belong together.
            strSql.AppendLine(@"AND (select count(*) from  TELMEREX.EP_REQ_SLAB_D ERSD where ERSD.REQ_SEQ_NO=ERS.REQ_SEQ_NO)>=3 ");
            strSql.AppendLine(@"ORDER BY ERS.SLAB_LEN) T                       ");
            #endregion
            #endregion

            try
            {
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lst = db.Query<EP_REQ_SLAB>(strSql.ToString());
                }

                return lst;
            }
            catch (Exception ex)
            {
                logger.Error("GetEP_REQ_SLAB 报错 : ", ex);
                return lst;
            }


        }

        /// <summary>
        /// Returns the detail rows of the request headers getEP_REQ_SLAB selects, each with an
        /// extra USE_FLG column.
        /// </summary>
        public IList<EP_REQ_SLAB_D> getEP_REQ_SLAB_D()
        {
            StringBuilder strSql = new StringBuilder();
            DataTable dt = new DataTable();
            IList<EP_REQ_SLAB_D> lst = new List<EP_REQ_SLAB_D>();
            #region SQL
            #region 合板需求
            // USE_FLG is '' in SQL, which Oracle returns as NULL.
            strSql.AppendLine(@"SELECT ERSD.* ,''  USE_FLG   FROM TELMEREX.EP_REQ_SLAB_D ERSD WHERE ERSD.REQ_SEQ_NO IN(");
            strSql.AppendLine(@"SELECT ERS.REQ_SEQ_NO FROM TELMEREX.EP_REQ_SLAB ERS");
            strSql.AppendLine(@"WHERE ERS.REC_STS = '1' AND ERS.REQ_PLT = 'C2'");
            // These conditions must stay identical to getEP_REQ_SLAB's. Otherwise details come
            // back for headers that method leaves out, or headers come back without their details.
            strSql.AppendLine(@"AND (select count(*) from  TELMEREX.EP_REQ_SLAB_D ERSD where ERSD.REQ_SEQ_NO=ERS.REQ_SEQ_NO)>=3) ");
            #endregion
            #endregion

            try
            {
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lst = db.Query<EP_REQ_SLAB_D>(strSql.ToString());
                }

                return lst;
            }
            catch (Exception ex)
            {
                logger.Error("GetEP_REQ_SLAB_D 报错 : ", ex);
                return lst;
            }


        }



        /// <summary>
        /// Returns chemistry result rows for every heat that a slab chosen by the slab fragment
        /// belongs to.
        /// </summary>
        public IList<QP_CHEM_RSLT> GetChemistry()
        {
            StringBuilder strSql = new StringBuilder();
            DataTable dt = new DataTable();
            IList<QP_CHEM_RSLT> lstQP_CHEM_RSLT = new List<QP_CHEM_RSLT>();
            #region SQL
            // HEAT_NO IN over a subquery matches each heat's rows once, even when several selected
            // slabs share that heat.
            strSql.AppendLine(@"SELECT * FROM TELMEREX.QP_CHEM_RSLT WHERE HEAT_NO IN   ( ");
            strSql.AppendLine(@"SELECT                  ");
            strSql.AppendLine(@"A.HEAT_NO                           ");
            strSql.AppendLine(@"FROM  TELMEREX.FP_SLAB A               ");
            strSql.AppendLine(@"WHERE 1 = 1                         ");
            strSql.AppendLine(slab);
            strSql.AppendLine(@")                                                                                      ");
            #endregion

            try
            {
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lstQP_CHEM_RSLT = db.Query<QP_CHEM_RSLT>(strSql.ToString());
                }

                return lstQP_CHEM_RSLT;
            }
            catch (Exception ex)
            {
                logger.Error("GetChemistry 报错 : ", ex);
                return lstQP_CHEM_RSLT;
            }


        }

        /// <summary>
        /// 根据板坯号删除FSD
        /// </summary>
        /// <param name="DeleteSlab"></param>
        public static void DeleteSlab(string DeleteSlab)
        {
            // Deletes through db, the same context SaveFSD writes FP_SLAB_DES through.
            using (IDbContext dbc = ObjectContainer.GetObject<IDbContext>("db"))
            {
                try
                {
                    dbc.BeginTransaction();
                    // Only rows with PLT 'C2' for the given slab are removed. EscapeSql doubles
                    // single quotes, so a value like A'B stays inside the literal as A''B.
                    dbc.Execute(@"DELETE FROM FP_SLAB_DES WHERE PLT='C2' AND slab_no='" + EscapeSql(DeleteSlab) + "'");
                    dbc.Commit();
                }
                catch (Exception exc)
                {
                    // Unlike SaveFSD, the error is logged and not rethrown, so the caller cannot
                    // tell a failed delete from a successful one.
                    dbc.Rollback();
                    logger.ErrorFormat("删除错误！信息：{0}", exc.ToString());
                }
            }
        }


        /// <summary>
        /// Reads telmerex.Yield_control through db_sur; an exception yields the empty list.
        /// </summary>
        public IList<YIElD_CONTROL> getYIElD_CONTROL()
        {
            StringBuilder strSql = new StringBuilder();
            DataTable dt = new DataTable();
            IList<YIElD_CONTROL> lstYIElD_CONTROL = new List<YIElD_CONTROL>();
            #region SQL
            strSql.AppendLine(@"SELECT  * from telmerex.Yield_control");
            #endregion

            try
            {
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lstYIElD_CONTROL = db.Query<YIElD_CONTROL>(strSql.ToString());
                }

                return lstYIElD_CONTROL;
            }
            catch (Exception ex)
            {
                logger.Error("getYIElD_CONTROL 报错 : ", ex);
                return lstYIElD_CONTROL;
            }


        }





        /// <summary>
        /// Returns EP_SLAB_DES design rows for slabs that pass the stock and size filters below and
        /// have more than three design rows. ACT_SLAB_NO is returned as SLAB_NO, with literal extra
        /// columns as in getFP_SLAB_DES.
        /// </summary>
        public IList<FP_SLAB_DES> getEP_SLAB_DES()
        {
            StringBuilder strSql = new StringBuilder();
            DataTable dt = new DataTable();
            IList<FP_SLAB_DES> lstFP_SLAB_DES = new List<FP_SLAB_DES>();
            #region SQL
            // ACT_SLAB_NO is aliased SLAB_NO ahead of fsd_1.*, and the '' literals arrive as NULL.
            strSql.AppendLine(@"SELECT  fsd_1.ACT_SLAB_NO SLAB_NO,fsd_1.*,'C2'  PLT,''  ID ,'' HAN_RSL ,'' HAN_CON, '' HAN_DATE,'' THK_RATIO,'' WID_RATIO,'' HEAD_LEN,'' TAIL_LEN,'' WID_MRGIN,'' SAMP_LEN,'' CUT_LOSS,'' ORG_LEN,'' ORG_WGT,'' ORG_THK,'' ORG_WID,'' REM_LEN,'' REM_WGT,'' REQ_SEQ_NO,'' SUB_KIND,'' POSITION_TYPE,'' POSITION_X,'' POSITION_Y,'' FL  FROM TELMEREX.EP_SLAB_DES FSD_1                  ");
            strSql.AppendLine(@"LEFT JOIN TELMEREX.FP_SLAB fs                                              ");
            strSql.AppendLine(@"ON fs.SLAB_NO = fsd_1.ACT_SLAB_NO                                           ");
            strSql.AppendLine(@"WHERE FSD_1.ACT_SLAB_NO IN(                                                 ");
            strSql.AppendLine(@"SELECT fsd.ACT_SLAB_NO FROM TELMEREX.EP_SLAB_DES fsd WHERE fsd.ACT_SLAB_NO IN (    ");
            strSql.AppendLine(@"   SELECT A.SLAB_NO ");
            strSql.AppendLine(@"    FROM  TELMEREX.FP_SLAB A                                                 ");
            strSql.AppendLine(@"WHERE 1 = 1                    ");
            // Only slabs whose CUR_INV is one of the five listed codes pass.
            strSql.AppendLine(@"   AND A.CUR_INV in ( 'ZB','00','ZZ','HB','C7')      ");
            // AND binds tighter than OR here. A slab passes when PROC_CD is 'CAC', or when PROC_CD
            // is 'CAD' and it has no delivery-detail row with a null EST_CD and a REASON_CD
            // outside the listed codes.
            strSql.AppendLine(@"  AND(A.PROC_CD = 'CAC'  OR  ");
            strSql.AppendLine(@"       ((SELECT COUNT(*) FROM  TELMEREX.CP_SLAB_DELI_DET C WHERE C.SLAB_NO = A.SLAB_NO AND C.REASON_CD  NOT IN('1080','2014','2015','2018','2026','3014','5011','5013','8081')  AND EST_CD  IS  NULL) < 1)");
            strSql.AppendLine(@"        AND A.PROC_CD='CAD' )                                                                                                      ");
            // Any delivery-detail row with EST_CD '0002', '0003' or '2010' excludes the slab.
            strSql.AppendLine(@"   AND((SELECT COUNT(*) FROM  TELMEREX.CP_SLAB_DELI_DET C WHERE C.SLAB_NO = A.SLAB_NO AND C.EST_CD  IN  （'0002','0003','2010'）) < 1 )");
            strSql.AppendLine(@"    AND A.ORD_FL = '2'                                                   ");
            strSql.AppendLine(@"    AND A.REC_STS = '2'                                                  ");
            strSql.AppendLine(@"    AND NVL(A.OUT_PLT_CD,'9')         <> '0'                             ");
            strSql.AppendLine(@"   AND A.WGT > 0                                                         ");
            // NVL turns NULL into 'N', so a NULL PLAN_SLAB_CUT_FL passes here. A NULL
            // QUALITY_UPD_GRD fails on the next condition, because 'N' is in its excluded list.
            strSql.AppendLine(@"   AND NVL(A.PLAN_SLAB_CUT_FL,'N')   = 'N'                               ");
            strSql.AppendLine(@"   AND NVL(A.QUALITY_UPD_GRD, 'N')   NOT IN('N','E')                     ");
            // The shorter of WID and LEN must be at least 1600 and the longer at least 2500, so
            // WID 1800 with LEN 3000 passes and WID 1500 with LEN 9000 fails. THK must also be at
            // least 120.
            strSql.AppendLine(@"   AND LEAST(A.WID, A.LEN) >= 1600 ");
            strSql.AppendLine(@"   AND GREATEST(A.WID, A.LEN) >= 2500 ");
            strSql.AppendLine(@"   AND A.THK >= 120 ");
            strSql.AppendLine(@" AND NVL(A.PLAN_SLAB_MERGE_FL,'N') = 'N'                                  ");
            // LIKE 'C2%' keeps slabs planned for any mill plant code starting with C2; a NULL
            // plant becomes 'N' and fails.
            strSql.AppendLine(@"   AND NVL(A.PLAN_MILL_PLT,'N') LIKE 'C2' || '%'   )                      ");
            strSql.AppendLine(@" GROUP BY fsd.ACT_SLAB_NO                                                                  ");

            // HAVING COUNT > 3 requires at least four EP_SLAB_DES rows per ACT_SLAB_NO.
            strSql.AppendLine(@" HAVING(COUNT(fsd.ACT_SLAB_NO) > 3)                                                        ");
            strSql.AppendLine(@" )                                                                                     ");
            // Rows come back grouped by slab in descending SLAB_NO, and within a slab ordered by
            // BLOCK_SEQ and then seq.
            strSql.AppendLine(@" ORDER BY  fsd_1.SLAB_NO DESC, fsd_1.BLOCK_SEQ,fsd_1.seq                               ");
            #endregion

            try
            {
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lstFP_SLAB_DES = db.Query<FP_SLAB_DES>(strSql.ToString());
                }

                return lstFP_SLAB_DES;
            }
            catch (Exception ex)
            {
                logger.Error("GetFP_SLAB_DES 报错 : ", ex);
                return lstFP_SLAB_DES;
            }


        }
        /// <summary>
        /// 获取GP_THK_ADD
        /// </summary>
        /// <returns></returns>
        public IList<GP_THK_ADD> GetGPTHKADD()
        {
            StringBuilder strSql = new StringBuilder();
            // Starts null, so a failure returns null where getGP_THK_ADD would return an empty
            // list.
            IList<GP_THK_ADD> lst = null;
            try
            {
                strSql.AppendLine(@"SELECT  *  FROM TELMEREX.GP_THK_ADD");
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lst = db.Query<GP_THK_ADD>(strSql.ToString());
                }
                return lst;
            }
            catch (Exception ex)
            {
                logger.Error("GetGPTHKADD 报错", ex);
            }

            return lst;
        }

        /// <summary>
        /// Finds the REQ_SEQ_NO of an active request-slab detail row for the design row's order
        /// number and item. It returns an empty string when nothing matches or anything fails.
        /// </summary>
        public static string GetSlabNo(FP_SLAB_DES FSD)
        {
            // string.Empty is what the caller receives unless a row is found.
            string reqSeqNo = string.Empty;
            DataTable dt = new DataTable();
            StringBuilder strSql = new StringBuilder();
            try
            {
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {

                    //芋传值过来后,进行数据库查询

                    strSql.AppendLine(@"    SELECT A.REQ_SEQ_NO                                ");
                    strSql.AppendLine(@"   FROM TELMEREX.EP_REQ_SLAB_D A, TELMEREX.EP_REQ_SLAB B   ");
                    strSql.AppendLine(@"   WHERE                                             ");
                    strSql.AppendLine(@"   1 = 1                                             ");
                    // BLOCK_SEQ and SEQ are text compared with '01', so '00' rows never match.
                    strSql.AppendLine(@"   AND A.BLOCK_SEQ >= '01'                             ");
                    strSql.AppendLine(@"     AND A.SEQ >= '01'                               ");
                    strSql.AppendLine(@"     And B.REQ_SEQ_NO = A.REQ_SEQ_NO                  ");
                    strSql.AppendLine(@"     AND B.REC_STS = '1'                             ");
                    // AppendFormat adds no line break, so the ORD_ITEM condition follows this one
                    // on the same SQL line; the padding spaces in both templates keep the tokens
                    // apart.
                    strSql.AppendFormat(@"   AND A.ORD_NO = '{0}'                            ", EscapeSql(FSD.ORD_NO));
                    strSql.AppendFormat(@"   AND A.ORD_ITEM = '{0}'                          ", EscapeSql(FSD.ORD_ITEM));

                    // This Query overload returns an untyped DataTable instead of mapped objects.
                    dt = db.Query(strSql.ToString());

                    if (dt.Rows.Count > 0)
                    {
                        // With no ORDER BY, which matching row comes first is left to the
                        // database.
                        reqSeqNo = dt.Rows[0]["REQ_SEQ_NO"].ToString();
                    }
                }
            }
            catch (Exception)
            {


            }
            // The catch is empty, so a database error and a missing match both come back as
            // string.Empty, and nothing is logged.
            return reqSeqNo;

        }

        /// <summary>
        /// 获取ANGLE_WID_LIMIT
        /// </summary>
        /// <returns></returns>
        public IList<ANGLE_WID_LIMIT> GetAngleWidLimit()
        {
            StringBuilder strSql = new StringBuilder();
            // Reads ANGLE_WID_LIMIT through db; the result stays null when an exception is caught.
            IList<ANGLE_WID_LIMIT> lst = null;
            try
            {
                strSql.AppendLine(@"SELECT  *  FROM ANGLE_WID_LIMIT");
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db"))
                {
                    lst = db.Query<ANGLE_WID_LIMIT>(strSql.ToString());
                }
                return lst;
            }
            catch (Exception ex)
            {
                logger.Error("GetAngleWidLimit 报错", ex);
            }

            return lst;
        }

        /// <summary>
        /// 获取FP_CAD_INF
        /// </summary>
        /// <returns></returns>
        public IList<FP_CAD_INF> GetFP_CAD_INF()
        {
            StringBuilder strSql = new StringBuilder();
            DataTable dt = new DataTable();
            IList<FP_CAD_INF> lstFP_CAD_INF = new List<FP_CAD_INF>();
            #region SQL
            // Matches FP_CAD_INF on the first 8 characters of SLAB_NO, so every slab sharing that
            // prefix with a selected slab is returned, not only the selected slab.
            strSql.AppendLine(@"SELECT * FROM TELMEREX.FP_CAD_INF WHERE substr(SLAB_NO,1,8) IN   ( ");
            strSql.AppendLine(@"SELECT                  ");
            strSql.AppendLine(@"substr(A.SLAB_NO ,1,8   )                       ");
            strSql.AppendLine(@"FROM  TELMEREX.FP_SLAB A               ");
            strSql.AppendLine(@"WHERE 1 = 1                    ");
            strSql.AppendLine(slab);
            strSql.AppendLine(@")                                                                                      ");
            #endregion

            try
            {
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lstFP_CAD_INF = db.Query<FP_CAD_INF>(strSql.ToString());
                }

                return lstFP_CAD_INF;
            }
            catch (Exception ex)
            {
                logger.Error("GetFP_CAD_INF 报错 : ", ex);
                return lstFP_CAD_INF;
            }


        }

        /// <summary>
        /// 氢含量表
        /// </summary>
        /// <returns></returns>
        public IList<FB_SLAB_001> GetFB_SLAB_001()
        {
            StringBuilder strSql = new StringBuilder();
            // Null until the query succeeds, so an exception makes the method return null.
            IList<FB_SLAB_001> lst = null;
            try
            {
                strSql.AppendLine(@"SELECT  *  FROM TELMEREX.FB_SLAB_001");
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lst = db.Query<FB_SLAB_001>(strSql.ToString());
                    //氢没有用了就这么写着吧
                    lst = new List<FB_SLAB_001>();

                }
                return lst;
            }
            catch (Exception ex)
            {
                logger.Error("GetFB_SLAB_001 报错", ex);
            }

            return lst;
        }

        /// <summary>
        /// 加额板数量表
        /// </summary>
        public IList<AddPlateCount> GetAddPlateCount()
        {
            StringBuilder strSql = new StringBuilder();
            IList<AddPlateCount> lst = null;
            try
            {
                // Groups GP_PLATE rows with prod_cd 'PP' by the first 8 characters of plate_no,
                // thk and aply_stdspec, for the listed prefix and the LIKE pattern. COUNT counts
                // only rows whose ord_item is an even number: '042' counts and '043' does not. A
                // non-numeric ord_item makes to_number fail, and the method returns null.
                strSql.AppendLine("select substr(plate_no,1,8) HEAT_NO,thk ,aply_stdspec \r\n                    ,count(case when  mod(to_number(ord_item),2)=0 then 1 else null end )  COUNT\r\n                    from telmerex.GP_PLATE where prod_cd='PP'\r\n                    and substr(plate_no,1,8) in \r\n                    (\r\n                     '23204718'\r\n                       )   \r\n                    and    aply_stdspec like 'JX/NG_2362_45%'      \r\n                    group by      substr(plate_no,1,8) ,thk ,aply_stdspec");

                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lst = db.Query<AddPlateCount>(strSql.ToString());

                }
                return lst;
            }
            catch (Exception ex)
            {
                logger.Error("AddPlateCount 报错", ex);
            }

            return lst;
        }
        /// <summary>
        /// 特殊订单表
        /// </summary>
        public IList<TB_APPOINT_ORDER> GetTB_APPOINT_ORDER()
        {
            StringBuilder strSql = new StringBuilder();
            // Reads TB_APPOINT_ORDER through db; the result stays null on failure.
            IList<TB_APPOINT_ORDER> lst = null;
            try
            {

                strSql.AppendLine(@"SELECT  *  FROM TB_APPOINT_ORDER");
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db"))
                {
                    lst = db.Query<TB_APPOINT_ORDER>(strSql.ToString());

                }
                return lst;
            }
            catch (Exception ex)
            {
                logger.Error("gLTB_APPOINT_ORDER 报错", ex);
            }

            return lst;
        }

        /// <summary>
        /// 弹簧钢表
        /// </summary>
        public IList<TB_STLGRD_CHMC> GetTB_STLGRD_CHMC()
        {
            StringBuilder strSql = new StringBuilder();
            IList<TB_STLGRD_CHMC> lst = null;
            try
            {

                // Only rows with plt 'C2' are returned.
                strSql.AppendLine(@"SELECT  *  FROM tb_stlgrd_chmc WHERE plt='C2'");
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db"))
                {
                    lst = db.Query<TB_STLGRD_CHMC>(strSql.ToString());

                }
                return lst;
            }
            catch (Exception ex)
            {
                // The log text names gLTB_APPOINT_ORDER, the same text GetTB_APPOINT_ORDER writes.
                logger.Error("gLTB_APPOINT_ORDER 报错", ex);
            }

            return lst;
        }

        /// <summary>
        /// 换辊表
        /// </summary>
        public TB_CNF_C2 getTB_CNF_C2()
        {
            StringBuilder strSql = new StringBuilder();
            // Collects TB_CNF_C2 rows but hands back only one of them.
            IList<TB_CNF_C2> lst = null;
            try
            {

                strSql.AppendLine(@"SELECT  *  FROM TB_CNF_C2 ");
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db"))
                {
                    lst = db.Query<TB_CNF_C2>(strSql.ToString());

                }
                // FirstOrDefault returns null for an empty table; with no ORDER BY, which row
                // comes first among several is left to the database.
                return lst.FirstOrDefault();
            }
            catch (Exception ex)
            {
                logger.Error("gLTB_CNF_C2 报错", ex);
            }

            // Reached only after an exception; the null-conditional keeps a null lst from
            // throwing, and the method returns null.
            return lst?.FirstOrDefault();
        }

        /// <summary>
        /// 上手品种表
        /// </summary>
        public IList<TB_YIELD_CONTROL> getTB_YIELD_CONTROL()
        {
            StringBuilder strSql = new StringBuilder();
            // Reads TB_YIELD_CONTROL through db, a different table and context from
            // getYIElD_CONTROL's telmerex.Yield_control on db_sur; null on failure.
            IList<TB_YIELD_CONTROL> lst = null;
            try
            {

                strSql.AppendLine(@"SELECT  *  FROM TB_YIELD_CONTROL ");
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db"))
                {
                    lst = db.Query<TB_YIELD_CONTROL>(strSql.ToString());

                }
                return lst;
            }
            catch (Exception ex)
            {
                logger.Error("getTB_YIELD_CONTROL 报错", ex);
            }

            return lst;
        }
        /// <summary>
        /// 开卷机表
        /// </summary>
        public IList<FP_SLAB_ADD> getFP_SLAB_ADD()
        {
            StringBuilder strSql = new StringBuilder();
            IList<FP_SLAB_ADD> lst = null;
            try
            {

                // Only FP_SLAB_ADD rows with slab_type CZC1, CZC2 or CZC3 are returned, and
                // failures return null.
                strSql.AppendLine(@"SELECT  *  FROM Telmerex.FP_SLAB_ADD where  slab_type in ('CZC1','CZC2','CZC3') ");
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lst = db.Query<FP_SLAB_ADD>(strSql.ToString());

                }
                return lst;
            }
            catch (Exception ex)
            {
                logger.Error("getFP_SLAB_ADD 报错", ex);
            }

            return lst;
        }
        /// <summary>
        /// 获取CAC板坯
        /// </summary>
        /// <param name="strWHere"></param>
        /// <returns></returns>
        public IList<CP_MOVE_SLT> GetCPMOVESLT(string strWHere)
        {
            StringBuilder strSql = new StringBuilder();
            DataTable dt = new DataTable();
            IList<CP_MOVE_SLT> lst = new List<CP_MOVE_SLT>();
            #region SQL
            strSql.AppendLine(@"SELECT * FROM(                                                                                                 ");
            strSql.AppendLine(@"SELECT                                                                                                         ");
            // rank() by SND_TIME descending gives each MAT_NO's latest move rows rk 1; rows
            // sharing that latest time all get rk 1 and are all returned.
            strSql.AppendLine(@"rank() over(partition BY CMS.MAT_NO order by CMS.SND_TIME desc) rk ,CMS.*                                      ");
            strSql.AppendLine(@"FROM TELMEREX.CP_MOVE_SLT CMS                                                                                     ");
            strSql.AppendLine(@" WHERE CMS.MAT_NO IN   (                                                                                         ");
            strSql.AppendLine(@" SELECT DISTINCT  A.SLAB_NO                                                                                               ");
            strSql.AppendLine(@"FROM  TELMEREX.FP_SLAB A                                                 ");
            strSql.AppendLine(@"WHERE 1 = 1                    ");
            strSql.AppendLine(@"  AND(A.PROC_CD = 'CAC'  OR  ");
            // This excluded-reason list is not the same as getEP_SLAB_DES's, so the two slab
            // filters are separate rules to maintain.
            strSql.AppendLine(@"       ((SELECT COUNT(*) FROM  TELMEREX.CP_SLAB_DELI_DET C WHERE C.SLAB_NO = A.SLAB_NO AND C.REASON_CD  NOT IN('2015','5019','1080','2018','2025','2024')  AND EST_CD  IS  NULL) < 1)");
            strSql.AppendLine(@"        AND A.PROC_CD='CAD' )                                                                                                      ");
            strSql.AppendLine(@"   AND((SELECT COUNT(*) FROM  TELMEREX.CP_SLAB_DELI_DET C WHERE C.SLAB_NO = A.SLAB_NO AND C.EST_CD  IN  （'0002','0003','2010'）) < 1 )");
            strSql.AppendLine(@"  AND A.PROC_CD = 'CAC'   ");
            strSql.AppendLine(@"    AND A.ORD_FL = '2'                                                   ");
            strSql.AppendLine(@"    AND A.REC_STS = '2'                                                  ");
            strSql.AppendLine(@"    AND NVL(A.OUT_PLT_CD,'9')         <> '0'                             ");
            strSql.AppendLine(@"   AND A.WGT > 0                                                         ");
            strSql.AppendLine(@"   AND NVL(A.PLAN_SLAB_CUT_FL,'N')   = 'N'                               ");
            strSql.AppendLine(@"   AND NVL(A.QUALITY_UPD_GRD, 'N')   NOT IN('N','E')                     ");
            // Same size limits as getEP_SLAB_DES: the shorter side at least 1600, the longer at
            // least 2500, and thickness at least 120.
            strSql.AppendLine(@"   AND LEAST(A.WID, A.LEN) >= 1600 ");
            strSql.AppendLine(@"   AND GREATEST(A.WID, A.LEN) >= 2500 ");
            strSql.AppendLine(@"   AND A.THK >= 120 ");
            strSql.AppendLine(@" AND NVL(A.PLAN_SLAB_MERGE_FL,'N') = 'N'                                  ");
            // A slab passes if it is planned for a C2 plant, or planned for C1 with CUR_INV 'HB'
            // or THK above 230. It also passes if fp_slab_C2 holds a row for it with FL '1'.
            strSql.AppendLine(@"   AND ( (NVL(A.PLAN_MILL_PLT,'N') LIKE 'C2' || '%') OR ((NVL(A.PLAN_MILL_PLT,'N') LIKE 'C1'|| '%') AND (A.CUR_INV ='HB' OR A.THK>230)  ) or  (select COUNT(*) from telmerex.fp_slab_C2  WHERE SLAB_NO=A.SLAB_NO AND FL='1')>0      )            ");
            // Slabs at least 360 thick and shorter than 2500 are dropped, as are slabs thinner
            // than 160 and longer than 12000. THK 400 with LEN 2400 is excluded, while THK 400
            // with LEN 2600 is kept.
            strSql.AppendLine(@"   AND  NOT  (A.THK>=360 AND   A.LEN <2500 )                      ");
            strSql.AppendLine(@"   AND  NOT  (A.THK<160 AND   A.LEN >12000 )                      ");
            // A slab with an fp_slab_C3 row whose FL is the text 'True' is excluded, while
            // fp_slab_C2 above is matched on FL '1'.
            strSql.AppendLine(@" AND (select COUNT(*) from telmerex.fp_slab_C3  WHERE SLAB_NO=A.SLAB_NO AND FL='True')<1");
            // Slabs with CUR_INV '00' are excluded when LOC starts with one of the listed
            // 7-character or 5-character codes; the same locations pass with any other CUR_INV.
            strSql.AppendLine(@"   AND  not  ( (substr(A.LOC,1,7) in   ('S7I1701','S7I1702','S7I1703','S7I1801','S7I1802','S7I1803') or substr(A.LOC,1,5) in ('S3E04','S3E05','S3E06') ) and CUR_INV='00')                   ");

            strSql.AppendLine(@")                                                                                                          ");
            // rk = 1 keeps only each slab's latest move rows, and the rk column is returned
            // alongside them.
            strSql.AppendLine(@" )    WHERE rk = 1                                                                                                   ");
            #endregion

            try
            {
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lst = db.Query<CP_MOVE_SLT>(strSql.ToString());
                }

                return lst;
            }
            catch (Exception ex)
            {
                logger.Error("GetCPMOVESLT 报错 : ", ex);
                return lst;
            }


        }
        /// <summary>
        /// 订单特殊表
        /// </summary>
        public IList<TB_SLAB_ORD_SPE> getTB_SLAB_ORD_SPE()
        {
            StringBuilder strSql = new StringBuilder();
            IList<TB_SLAB_ORD_SPE> lst = null;
            try
            {

                // Only ORD_NO and ORD_ITEM are selected; the table's other columns are not read.
                strSql.AppendLine(@"SELECT ORD_NO,ORD_ITEM  FROM TB_SLAB_ORD_SPE ");
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db"))
                {
                    lst = db.Query<TB_SLAB_ORD_SPE>(strSql.ToString());

                }
                return lst;
            }
            catch (Exception ex)
            {
                // The log text names getFP_SLAB_ADD, the same text that method writes.
                logger.Error("getFP_SLAB_ADD 报错", ex);
            }

            return lst;
        }
        /// <summary>
        /// B推N表
        /// </summary>
        public IList<TB_BTF_STLGRD> getTB_BTF_STLGRD()
        {
            StringBuilder strSql = new StringBuilder();
            IList<TB_BTF_STLGRD> lst = null;
            try
            {

                strSql.AppendLine(@"SELECT *  FROM TB_BTF_STLGRD ");
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db"))
                {
                    lst = db.Query<TB_BTF_STLGRD>(strSql.ToString());

                }
                return lst;
            }
            catch (Exception ex)
            {
                logger.Error("getTB_BTF_STLGRD 报错", ex);
            }

            return lst;
        }

        /// <summary>
        /// 品种唯一表
        /// </summary>
        public IList<TB_ONLY_TYPE> getTB_ONLY_TYPE()
        {
            StringBuilder strSql = new StringBuilder();
            IList<TB_ONLY_TYPE> lst = null;
            try
            {

                strSql.AppendLine(@"SELECT *  FROM TB_ONLY_TYPE ");
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db"))
                {
                    lst = db.Query<TB_ONLY_TYPE>(strSql.ToString());

                }
                return lst;
            }
            catch (Exception ex)
            {
                logger.Error("getTB_ONLY_TYPE 报错", ex);
            }

            return lst;
        }

        /// <summary>
        /// 指定场地
        /// </summary>
        public IList<TB_YARD_SPE> getTB_YARD_SPE()
        {
            StringBuilder strSql = new StringBuilder();
            IList<TB_YARD_SPE> lst = null;
            try
            {

                strSql.AppendLine(@"SELECT *  FROM TB_YARD_SPE ");
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db"))
                {
                    lst = db.Query<TB_YARD_SPE>(strSql.ToString());

                }
                return lst;
            }
            catch (Exception ex)
            {
                // The log text names getTB_ONLY_TYPE, the same text that method writes.
                logger.Error("getTB_ONLY_TYPE 报错", ex);
            }

            return lst;
        }








        /// <summary>
        /// 保存需要的FSD数据
        /// </summary>
        /// <param name="ltFSD"></param>
        public static void SaveFSD(IList<FP_SLAB_DES> ltFSD)
        {
            // Writes FP_SLAB_DES through the db context, while getFP_SLAB_DES reads
            // TELMEREX.FP_SLAB_DES through db_sur.
            using (IDbContext dbc = ObjectContainer.GetObject<IDbContext>("db"))
            {
                try
                {
                    // The transaction begins before the first delete, so the deletes are undone
                    // too if a later step fails.
                    dbc.BeginTransaction();
                    //删除
                    foreach (var n in ltFSD.GroupBy(p => p.SLAB_NO).Select(q => q.Key))
                    {
                        // Each distinct SLAB_NO in the batch has its PLT 'C2' rows deleted before
                        // the insert, so saving a slab twice replaces its rows instead of adding a
                        // second set. A null ltFSD throws here and goes to the rollback.
                        dbc.Execute(@"DELETE FROM FP_SLAB_DES WHERE PLT='C2' AND SLAB_NO = '" + EscapeSql(n) + "'");

                    }
                    // Inserts the whole batch in one call, after every delete has run.
                    int s = dbc.Insert(ltFSD);

                    var FSD = new FP_SLAB_DES();
                    foreach (var n in ltFSD.GroupBy(p => p.SLAB_NO).Select(q => q.Key))
                    {
                        // Reads back, inside the same transaction, the just-inserted row with
                        // BLOCK_SEQ '00', SEQ '00' and SLAB_CUT_SEQ '01'. Only slabs with such a
                        // PLT 'C2' row get a queue message, at most one each.
                        FSD = dbc.Query<FP_SLAB_DES>(@"SELECT * FROM FP_SLAB_DES  WHERE PLT='C2'  AND SLAB_NO = '" + EscapeSql(n) + "' AND BLOCK_SEQ = '00' AND SEQ = '00' " +
                                "AND SLAB_CUT_SEQ ='01'").FirstOrDefault();

                        if (FSD != null)
                        {
                            // A null ID, PLT or SLAB_NO in that row makes GetTBDIBKDPDO throw,
                            // which rolls back the whole save.
                            TBDIPDO bkd = GetTBDIBKDPDO(FSD);
                            dbc.Insert<TBDIPDO>(bkd);

                        }

                    }
                    // The design rows, queue records and history are committed together. If any
                    // step fails, the Rollback in the catch undoes all of them.

                    DateTime dt = DateTime.Now;

                    // Every row of ltFSD, duplicates for the same slab included, gets its own
                    // history row. All of them share the single time captured just before this
                    // loop as SUB_TIME.
                    foreach (FP_SLAB_DES n in ltFSD)
                    {

                        //传过来的参数和历史表的参数不一样，导致要转存历史表方法执行失败，这里采取将传过来的n参数赋值给历史表的方法写法
                        FP_SLAB_DES_HIS FSDHis = new FP_SLAB_DES_HIS();

                        // CopyToModel copies each public property whose name exists on both types;
                        // history-only properties keep their defaults until SUB_TIME is set next.
                        FSDHis = CopyToModel<FP_SLAB_DES, FP_SLAB_DES_HIS>(n);
                        // SUB_TIME is DateTime.ToString() in the current culture's default format,
                        // so its text depends on the machine's culture settings.
                        FSDHis.SUB_TIME = dt.ToString();
                        dbc.Insert<FP_SLAB_DES_HIS>(FSDHis);

                    }

                    // Commit is reached only after every delete, insert, queue record and history
                    // row has succeeded.
                    dbc.Commit();
                }
                catch (Exception exc)
                {
                    // Failures are logged and passed on to the caller.
                    dbc.Rollback();
                    logger.ErrorFormat("存储错误！信息：{0}", exc.ToString());
                    throw;
                }
            }
        }

        /// <summary>
        ///获取BP_FD_DATE
        /// </summary>
        /// <returns></returns>
        public IList<BP_FD_DATE> getBP_FD_DATE()
        {
            StringBuilder strSql = new StringBuilder();
            DataTable dt = new DataTable();
            // Reads telmerex.BP_FD_DATE through db_sur; failures return the empty list.
            IList<BP_FD_DATE> lst = new List<BP_FD_DATE>();
            #region SQL
            strSql.AppendLine(@"SELECT  * from telmerex.BP_FD_DATE");
            #endregion

            try
            {
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lst = db.Query<BP_FD_DATE>(strSql.ToString());
                }

                return lst;
            }
            catch (Exception ex)
            {
                logger.Error("getBP_FD_DATE 报错 : ", ex);
                return lst;
            }
        }




        /// <summary>
        /// 获取SPECIAL_VARIETIES
        /// </summary>
        /// <returns></returns>
        public IList<SPECIAL_VARIETIES> GetSPECIAL_VARIETIES()
        {
            StringBuilder strSql = new StringBuilder();
            // Null until Query succeeds, so a failure returns null.
            IList<SPECIAL_VARIETIES> lst = null;
            try
            {
                strSql.AppendLine(@"SELECT  *  FROM TELMEREX.SPECIAL_VARIETIES");
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lst = db.Query<SPECIAL_VARIETIES>(strSql.ToString());
                }
                return lst;
            }
            catch (Exception ex)
            {
                logger.Error("GetSPECIAL_VARIETIES 报错", ex);
            }

            return lst;
        }




        /// <summary>
        /// 需要的对象转存到ISS的FSD历史表
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static FP_SLAB_DES_HIS CopyToModel<FP_SLAB_DES, FP_SLAB_DES_HIS>(FP_SLAB_DES source)
        {
            // FP_SLAB_DES and FP_SLAB_DES_HIS here are the method's own type parameters, not the
            // entity classes, so any two types can be passed; SaveFSD supplies the entities
            // explicitly.
            FP_SLAB_DES_HIS model = default(FP_SLAB_DES_HIS);
            PropertyInfo[] propModel = typeof(FP_SLAB_DES_HIS).GetProperties();
            PropertyInfo[] propSource = typeof(FP_SLAB_DES).GetProperties();
            // Activator.CreateInstance needs a public parameterless constructor on the target
            // type. It throws MissingMethodException at run time if there is none, since no new()
            // constraint is declared.
            model = Activator.CreateInstance<FP_SLAB_DES_HIS>();

            // For each target property, the source properties are scanned by name. The cost is
            // target count times source count, and source properties with no same-named target are
            // ignored.
            for (int i = 0; i < propModel.Length; i++)
            {
                for (int j = 0; j < propSource.Length; j++)
                {
                    if (propModel[i].Name == propSource[j].Name)
                    {
                        // The first name match wins and the value is set as is. A type mismatch or
                        // read-only target property throws ArgumentException, and a reference
                        // value is shared rather than cloned.
                        propModel[i].SetValue(model, propSource[j].GetValue(source, null), null);
                        break;
                    }
                }
            }
            return model;
        }

        /// <summary>
        /// 将数据转为Model对应数据
        /// </summary>
        /// <param name="prSlabDes"></param>
        /// <returns></returns>
        public static TBDIPDO GetTBDIBKDPDO(FP_SLAB_DES prSlabDes)
        {
            // Builds a queue record for one slab design row: TIMESTAMP comes from GetTimeStamp as
            // millisecond text, the other header fields are fixed, and DATA is a fixed-width text
            // record.
            TBDIPDO tbDIPDO = new TBDIPDO();
            tbDIPDO.TIMESTAMP = GetTimeStamp();
            // SERIALNO, QUEUEID, HEADER, STATUS and DESCRIPTION are constants, while PROCESSTIME
            // is local time as 14 digits in yyyyMMddHHmmss form.
            tbDIPDO.SERIALNO = "0";
            tbDIPDO.QUEUEID = "BKDMES000";
            tbDIPDO.HEADER = "";
            tbDIPDO.STATUS = "N";
            tbDIPDO.PROCESSTIME = DateTime.Now.ToString("yyyyMMddHHmmss");
            tbDIPDO.DESCRIPTION = "";
            StringBuilder sbData = new StringBuilder();
            // DATA fields are padded to widths 10, 12, 2 and 10, giving 34 characters; ID '123'
            // becomes '123' plus nine spaces. PadRight never truncates, so a longer value pushes
            // every later field to the right.
            sbData.Append("BKDMES011".PadRight(10));
            // ID, PLT and SLAB_NO must not be null, since PadRight on null throws
            // NullReferenceException.
            sbData.Append(prSlabDes.ID.PadRight(12));
            sbData.Append(prSlabDes.PLT.PadRight(2));
            sbData.Append(prSlabDes.SLAB_NO.PadRight(10));
            tbDIPDO.DATA = sbData.ToString();

            return tbDIPDO;
        }

        /// <summary>
        /// 获取时间戳
        /// </summary>
        public static string GetTimeStamp()
        {
            // Subtracts a fixed instant eight hours after the Unix epoch from the current UTC
            // time. DateTime subtraction ignores Kind, so the result is 28,800,000 milliseconds
            // less than the Unix millisecond count for the same instant.
            TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 8, 0, 0, 0);
            // Convert.ToInt64 rounds the fractional milliseconds to the nearest integer, with
            // halves going to the even value: 1234.5 becomes 1234 and 1235.5 becomes 1236.
            string timeStamp = Convert.ToInt64(ts.TotalMilliseconds).ToString();
            return timeStamp;
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(object value)
        {
            // Convert.ToString turns null into an empty string, so a null value becomes '' in the
            // SQL. Only single quotes change, as A'B becomes A''B, and every other character
            // passes through as is.
            return Convert.ToString(value).Replace("'", "''");
        }
    }
}
