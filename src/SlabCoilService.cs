/*
 * Reads the slab, order, quality-standard and design tables that slab design works from, and
 * writes design results back. Each read method builds one SQL string, gets a fresh IDbContext from
 * ObjectContainer under either "db_sur" or "db", runs the query and disposes the context before
 * returning the rows. The class keeps no state between calls other than the shared logger, so the
 * methods can be called in any order. Several queries repeat the same eligibility filter on
 * TELMEREX.FP_SLAB, so the slab list, chemistry, CAD info and move records describe overlapping
 * slab sets; the differences are noted per method. The static write methods each run in one
 * transaction, and they roll back and log on failure without rethrowing. SaveFSD replaces one
 * slab's design rows, queues a host notice built by GetTBDIBKDPDO and copies the rows into history
 * through CopyToModel, with string values quoted through EscapeSqlValue.
 */
using MES.Interface;
using SlabHandle.Enity;
using System;
using System.Collections.Generic;
using System.Data;
using SOA.Persistent;
using SOA.Objects;
using System.Linq;
using System.Reflection;
using System.Text;

namespace SlabHandle
{
    /// <summary>
    /// The instance methods read data and the static methods write it. Every query opens and
    /// disposes its own context, so no connection or transaction is held between calls, and rows
    /// read in one call can differ from rows read in the next. On exception a read method returns
    /// the value its result variable was initialised to: an empty list where it starts as new List,
    /// and null where it starts as null (GetOrder, GetGPTHKADD, GetEP_SLABLEN_STD and the later
    /// TB_/FB_ readers). Callers have to handle both cases.
    /// </summary>
    public class SlabCoilService
    {
        /// <summary>
        /// A single static log4net logger, named after this class through reflection on the
        /// declaring type, is shared by every method. It is the only place failures are reported,
        /// because no method rethrows.
        /// </summary>
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);


        /// <summary>
        /// 获取中板坯列表
        /// </summary>
        /// <param name="strWHere"></param>
        /// <returns></returns>
        public IList<TB_SLAB> GetMediumSlab(string strWHere)
        {
            // Builds one SELECT over TELMEREX.FP_SLAB with derived columns and a fixed filter,
            // then maps the rows to TB_SLAB. The strWHere argument does not appear in the SQL, so
            // every call returns the same set for the current data. On failure ltResult stays the
            // empty list created on the next line.
            StringBuilder sbSQL = new StringBuilder();
            IList<TB_SLAB> ltResult = new List<TB_SLAB>();

            // WID and LEN are normalised so that WID is the smaller side and LEN the larger. For
            // example, raw WID 4000 and LEN 2000 come back as WID 2000 and LEN 4000. REM_LEN
            // repeats the larger side. ORG_LEN, ORG_WID and ACT_LEN keep the raw values, and
            // COM_LEN is the constant 400. VAC_FLG is '1' when FP_RHRSLT has any row whose HEAT_NO
            // equals the first eight characters of SLAB_NO. MOTHER_SLAB is cut to its first ten
            // characters.
            sbSQL.AppendLine(@"SELECT SLAB_NO  ,(SELECT  STEEL_GRD_DETAIL FROM  TELMEREX.QP_TELMEREX_CHMC WHERE  STLGRD = A.STLGRD )  STEEL_GRD_DETAIL, OCCR_CD, PLT, PRC_LINE, REC_STS, PROC_CD, BEF_PROC_CD, PROD_CD, STLGRD, THK, CASE WHEN  A.WID>A.LEN THEN A.LEN ELSE A.WID END WID , CASE WHEN  A.WID<A.LEN THEN A.LEN ELSE A.WID END LEN , WGT, CAL_WGT, THK_GRP, WID_GRP, OVER_FL, ORD_FL, WOO_RSN, ORD_NO, ORD_ITEM, ORG_ORD_NO, ORG_ORD_ITEM, ENDUSE_CD, DEL_TO_DATE, PROD_DATE, PROD_TIME, SHIFT, GROUP_CD, LOC, BED_PILE_DATE, SMP_FL, SMP_LOC, SMP_LEN, SMP_NO, INSP_EMP, DSC_DATE, DSC_TIME, PROD_GRD, SURF_GRD, QUALITY_GRD, QUALITY_UPD_GRD, APLY_STDSPEC, APLY_ENDUSE_CD, IN_PLT_CD, IN_PLT, IN_PLT_DATE, IN_PLT_TIME, IN_CAR_NO, IN_SHEET_NO, IN_PLT_CO, OUT_PLT_CD, OUT_PLT, OUT_PLT_DATE, OUT_PLT_TIME, OUT_CAR_NO, OUT_SHEET_NO, HOUSING_DATE, HOUSING_TIME, SHP_IST_NO, SHP_IST_DATE, SHP_IST_TIME, SHP_DATE, SHP_TIME, TRNS_NO, CAR_NO, TRNS_CMPY_CD, SHP_EMP, TRAIN_LINE_NAME, DEST_DETAIL, CERT_RPT_FL, CERT_RPT_DATE, CERT_RPT_TIME, SHP_IST_CAN_DATE, SHP_IST_CAN_TIME, SHP_IST_CAN_FL, INS_DATE, INS_EMP_CD, INS_PGMID, UPD_DATE, UPD_EMP_CD, UPD_PGM, SF_ORNOT, SLAB_RHF_IN_DATE, RHF_REJ_ORNOT, AIM_HCR_KND, HCR_KND, PRC, SCR_ORNOT, END_RES, substr(MOTHER_SLAB,1,10) MOTHER_SLAB, ORD_THK, ORD_WID, ORD_LEN, ORD_WGT, QUALITY_ID, TAPER_LEN, HEAD_SLAB_WID, TAIL_SLAB_WID, CUST_CD, IN_SLAB_NO, CUR_HCR_KND, WGT_L2, QUALITY_ID_L2, CUR_INV, SIZE_KND, MIXED_FL, SELNEDOR_IF_DATE, CUST_SPEC_NO, STLGRD_UPD_FL, BEF_STLGRD, WGT_CAL_L2, LOAD_WGT, CHG_GRD_RES, MAT_OWNER_FL, MAT_OWNER_CUST_CD, PLAN_MILL_PLT, USE_MILL_PLT, PLAN_SLAB_CUT_CNT, CLAIM_RES, CLAIM_DATE, CLAIM_THK, CLAIM_WID, CLAIM_LEN, CLAIM_WGT, HTM_ORD_METH, HTM_RLT_METH, HTM_STATUS, SLAB_BACK_CNT, CUT_CNT, HTM_CNT, ERP_IF_DATE, PLAN_SLAB_CUT_FL, INGOT_FL, HEAD_SLAB_THK, TAIL_SLAB_THK, PLAN_SLAB_MERGE_FL, MOTHER_SLAB_MERGE, GRID_FL, GRID_RSLT, HEAT_NO, RH_CD, CAL_TM, CAL_TN, ACT_SMP_FL, SMP_NO1, SMP_NO2, GET_SMP_DATE, SMP_CAST_NO, SMP_FREQENCY, SMP_NOTE, SMP_NOTE1, SMP_NOTE2, SLAB_NO1, SLAB_NO2, UST_RLT_CD, UST_RSLT, UST_METH, CUT_AM, CUT_BM, CUT_CM, CUT_DM, CUT_EM, CUT_FM, MOTHER_SLAB_BILLET, BILLET_TYPE, MOTHER_SLAB_ELEC, RES_CM, RES_DM, RES_EM, RES_FM, RES_GM, CASE WHEN  A.WID<A.LEN THEN A.LEN ELSE A.WID END  REM_LEN  , A.WGT REM_WGT , A.LEN    ORG_LEN , A.WID    ORG_WID, A.LEN    ACT_LEN ,400  as  COM_LEN, CASE WHEN (SELECT COUNT(HEAT_NO) FROM TELMEREX.FP_RHRSLT WHERE HEAT_NO = SUBSTR(A.SLAB_NO,1,8))>0 THEN '1' ELSE '0' END  VAC_FLG ");

            // XY_FLG is '1' in two cases. The first is when any delivery-detail row with EST_CD
            // starting with '5' or '6' belongs to this slab or to the first ten characters of its
            // MOTHER_SLAB. The second is when the newest detail row of the slab itself holds the
            // text 协议 in its EST_CD_EST_COMMENT value. Otherwise it is '0'.
            sbSQL.AppendLine(@",(CASE WHEN(SELECT COUNT(*) FROM TELMEREX.CP_SLAB_DELI_DET CSDD WHERE （CSDD.EST_CD LIKE '5%' OR  CSDD.EST_CD LIKE '6%'） AND (CSDD.SLAB_NO = A.SLAB_NO or CSDD.SLAB_NO=substr(A.MOTHER_SLAB,1,10))) > 0 THEN '1'");
            sbSQL.AppendLine(" WHEN(SELECT COUNT(*) FROM(SELECT COM FROM(SELECT CSDD_C.EST_CD || '_' || CSDD_C.EST_COMMENT  COM  FROM  TELMEREX.CP_SLAB_DELI_DET CSDD_C                           ");
            // ORDER BY runs inside the inline view T_COM, and ROWNUM = 1 is applied outside it, so
            // Oracle assigns ROWNUM after sorting and the single row kept is the latest EST_DATE.
            // If ROWNUM were tested in the same query block as the ORDER BY, an arbitrary row
            // would be taken instead.
            sbSQL.AppendLine(" WHERE CSDD_C.SLAB_NO = A.SLAB_NO  ORDER BY CSDD_C.EST_DATE DESC)  T_COM WHERE ROWNUM = 1)  T_L WHERE T_L.COM LIKE '%协议%') > 0 THEN '1'                        ");
            sbSQL.AppendLine(" ELSE '0' END   ) XY_FLG                                                                                                                                         ");
            // EST_COMMENT repeats the latest-row lookup and returns EST_CD and EST_COMMENT joined
            // by an underscore. For example, code 0001 with comment abc gives 0001_abc. A slab
            // with no detail rows gets NULL.
            sbSQL.AppendLine(",(SELECT COM FROM(SELECT CSDD_C.EST_CD || '_' || CSDD_C.EST_COMMENT  COM FROM  TELMEREX.CP_SLAB_DELI_DET CSDD_C");
            sbSQL.AppendLine(" WHERE CSDD_C.SLAB_NO = A.SLAB_NO  ORDER BY CSDD_C.EST_DATE DESC)  T_COM WHERE ROWNUM = 1)  EST_COMMENT     ");
            // Gmother_slab looks up the FP_SLAB row whose SLAB_NO equals the first ten characters
            // of this slab's MOTHER_SLAB. When that row has a non-null MOTHER_SLAB, its full value
            // is returned; otherwise the result is '', which Oracle treats as NULL.
            sbSQL.AppendLine(" , (case when (select substr(MOTHER_SLAB,1,10) from telmerex.fp_slab where slab_no=substr(A.MOTHER_SLAB,1,10)) is not null then (select mother_slab from telmerex.fp_slab where slab_no=substr(A.MOTHER_SLAB,1,10)) else '' end) Gmother_slab ");
            // FLG_LOWPOWER is numeric 1 or 0, unlike the '1'/'0' strings of the other flags. It is
            // 1 only when a detail row matches all three of EST_CD '0001', REASON_CD '3010' and
            // that exact REASON_COMMENT text.
            sbSQL.AppendLine(" , case when (SELECT COUNT(*) FROM  TELMEREX.CP_SLAB_DELI_DET C WHERE C.SLAB_NO = A.SLAB_NO AND C.EST_CD = '0001' AND C.REASON_CD = '3010' AND C.REASON_COMMENT = '低倍不符合要求') >0  THEN 1 ELSE 0 END FLG_LOWPOWER");

            sbSQL.AppendLine("FROM  TELMEREX.FP_SLAB A                                                 ");
            // WHERE 1 = 1 lets every following condition start with AND, so filter lines can be
            // added or removed without touching the first one.
            sbSQL.AppendLine("WHERE 1 = 1                    ");
            #region
            // This line alone requires PROC_CD 'CAC', and every later condition is ANDed with it.
            sbSQL.AppendLine("  AND A.PROC_CD = 'CAC'   ");
            sbSQL.AppendLine("  AND(A.PROC_CD = 'CAC'  OR  ");
            // A detail row counts here only when EST_CD is null and REASON_CD is outside the
            // listed codes. A row whose REASON_CD is null is not counted, because NOT IN against
            // NULL is never true in SQL.
            sbSQL.AppendLine("       ((SELECT COUNT(*) FROM  TELMEREX.CP_SLAB_DELI_DET C WHERE C.SLAB_NO = A.SLAB_NO AND C.REASON_CD  NOT IN('1080','2014','2015','2018','2026','3014','5011','5013','8081')  AND EST_CD  IS  NULL) < 1)");
            sbSQL.AppendLine("        AND A.PROC_CD='CAD' )                                                                                                      ");
            // Any delivery-detail row with EST_CD 0002, 0003 or 2010 removes the slab. The count
            // must be below one, so a single such row is enough.
            sbSQL.AppendLine("   AND((SELECT COUNT(*) FROM  TELMEREX.CP_SLAB_DELI_DET C WHERE C.SLAB_NO = A.SLAB_NO AND C.EST_CD  IN  （'0002','0003','2010'）) < 1 )");
            // Only slabs whose current inventory code is one of these five values are kept. A null
            // CUR_INV fails IN and is dropped.
            sbSQL.AppendLine(" AND A.CUR_INV in  ('00','C7','52','ZZ','HC')        ");
            sbSQL.AppendLine(" AND A.ORD_FL = '2'                                                                                                                                   ");
            sbSQL.AppendLine(" AND A.REC_STS = '2'                                                                                                                                  ");
            // NVL maps a null OUT_PLT_CD to '9', so slabs with no out-plant code pass, and only an
            // explicit '0' is excluded.
            sbSQL.AppendLine(" AND NVL(A.OUT_PLT_CD,'9')     <> '0'                                                                                                                 ");
            // A null PLAN_SLAB_CUT_FL counts as 'N', so only slabs explicitly flagged with another
            // value are dropped.
            sbSQL.AppendLine("   AND NVL(A.PLAN_SLAB_CUT_FL,'N')   = 'N'                               ");
            sbSQL.AppendLine(" AND A.WGT > 0                                                                                                                                        ");
            // The size limits apply to the raw WID and LEN, not to the swapped values in the
            // select list, and all three are strict. A slab with WID exactly 1600 or THK exactly
            // 260 is excluded. Because both raw sides exceed 1600, the normalised WID is always
            // above 1600 too.
            sbSQL.AppendLine(" AND A.WID > 1600                                                                                                                                        ");
            sbSQL.AppendLine(" AND A.LEN > 3900                                                                                                                                        ");
            sbSQL.AppendLine(" AND A.THK < 260                                                                                                                                        ");
            // A null PLT becomes '99', which is not in the list, so slabs without a plant code are
            // dropped.
            sbSQL.AppendLine("  AND  NVL(A.PLT,'99')              IN      ('B1','BZ')                                                                                                           ");
            // A null QUALITY_UPD_GRD counts as 'N' and is excluded together with an explicit 'N'.
            sbSQL.AppendLine("     AND  NVL(A.QUALITY_UPD_GRD,'N')   <>       'N'                                                                                                          ");
            sbSQL.AppendLine("      AND  NVL(A.OUT_PLT_CD,'9')        <>       '0'                                                                                                      ");
            // Slabs that have a move plan with status 'A' towards inventory ZB or HB are left out.
            sbSQL.AppendLine(" AND  SLAB_NO    NOT IN   ( SELECT  SLAB_NO  FROM  TELMEREX.CP_SLAB_MOVE_PLAN    WHERE  PRC_STS = 'A'   AND  TO_INV in('ZB','HB') )       ");
            // The location exclusion applies only while CUR_INV is '00'. For example, a slab whose
            // LOC starts with S3E05 is dropped at inventory '00' but kept at 'C7'. The first seven
            // characters are matched against the S7I list and the first five against the S3E list.
            sbSQL.AppendLine("   AND  not  ((substr(A.LOC,1,7) in   ('S7I1701','S7I1702','S7I1703','S7I1801','S7I1802','S7I1803') or substr(A.LOC,1,5) in ('S3E04','S3E05','S3E06') ) and CUR_INV='00')                   ");
            // The concatenation gives the pattern '%C1%', so PLAN_MILL_PLT only has to contain C1
            // somewhere. NVL turns null into a single space, which never matches.
            sbSQL.AppendLine(" AND NVL(A.PLAN_MILL_PLT , ' ')                    LIKE     '%C1' || '%'                                                                                 ");
            // A slab is dropped when fp_slab_C3 flags it with FL 'True' or fp_slab_C2 flags it
            // with FL '1'. The two tables use different flag values, so both literals must be kept
            // as they are.
            sbSQL.AppendLine(" AND (select COUNT(*) from telmerex.fp_slab_C3  WHERE SLAB_NO=A.SLAB_NO AND FL='True')<1");
            sbSQL.AppendLine(" AND (select COUNT(*) from telmerex.fp_slab_C2  WHERE SLAB_NO=A.SLAB_NO AND FL='1')<1");
            #endregion
            // The rows come back by location descending and then by slab number, and the caller
            // receives the list in this order.
            sbSQL.AppendLine(" ORDER BY A.LOC DESC, A.SLAB_NO ASC                                                                                                                   ");
            try
            {
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    // A query failure skips this assignment, and the catch below only logs. A
                    // caller therefore gets an empty list both when nothing qualifies and when the
                    // query failed.
                    ltResult = ctx.Query<TB_SLAB>(sbSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetMediumSlab 报错", ex);
            }
            return ltResult;
        }

        /// <summary>
        /// 获取SLAB
        /// </summary>
        /// <param name="strSlabNo"></param>
        /// <returns></returns>
        public DataTable GetSlab(string strSlabNo)
        {
            // Reads every FP_SLAB column for one slab number into an untyped DataTable. An unknown
            // number gives a table with no rows, and a failure gives the empty DataTable created
            // on the next line.
            StringBuilder sbSQL = new StringBuilder();
            DataTable ltResult = new DataTable();

            try
            {
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    sbSQL.AppendLine(@"SELECT * FROM  TELMEREX.FP_SLAB A ");
                    sbSQL.AppendLine(@"WHERE 1 = 1                    ");
                    // The slab number is embedded as a quoted literal. EscapeSqlValue doubles any
                    // single quote first, so O'K becomes 'O''K' in the SQL, and a null argument
                    // becomes an empty literal.
                    sbSQL.AppendLine(@"AND A.SLAB_NO = '" + EscapeSqlValue(strSlabNo) + "'");
                    ltResult = ctx.Query(sbSQL.ToString());
                }
            }
            catch(Exception ex)
            {
                logger.Error("GetSlab 报错", ex);
            }
            return ltResult;
        }

        /// <summary>
        /// 获取实绩表
        /// </summary>
        /// <returns></returns>
        public IList<QP_QLTY_MATR> GetQP_QLTY_MATR(string strWhere)
        {
            // Returns quality rows for the order items that pass the same order filter as
            // GetOrder. Only the top-ranked row per order item is kept.
            StringBuilder sbSQL = new StringBuilder();
            DataTable dt = new DataTable();
            IList<QP_QLTY_MATR> ltResult = new List<QP_QLTY_MATR>();
            sbSQL.AppendLine("  SELECT* FROM(SELECT QQM.*,");
            // rank() gives tied rows the same number, so when several rows of one order item share
            // the highest KND, all of them have rk = 1 and are returned. For example, KND values
            // 2, 2 and 1 return both rows with KND 2.
            sbSQL.AppendLine("  rank() over(partition by QQM.ord_no, QQM.ord_item order by knd desc) rk");
            sbSQL.AppendLine("  from TELMEREX.QP_QLTY_MATR QQM                                       ");
            // Both key columns go through TO_CHAR in the inner list so that the pair comparison
            // with QQM.ORD_NO and ORD_ITEM compares text with text.
            sbSQL.AppendLine("  where(QQM.ORD_NO, QQM.ORD_ITEM)  IN(                                   ");

            sbSQL.AppendLine(" SELECT                                                                  ");
            sbSQL.AppendLine(" TO_CHAR(BOI.ORD_NO), TO_CHAR(BOI.ORD_ITEM)                              ");
            sbSQL.AppendLine("FROM TELMEREX.cp_prc CPP                               ");
            sbSQL.AppendLine("INNER JOIN                                          ");
            sbSQL.AppendLine("TELMEREX.BP_ORDER_ITEM boi                             ");
            sbSQL.AppendLine("ON BOI.ORD_NO = CPP.ORD_NO                          ");
            sbSQL.AppendLine("AND BOI.ORD_ITEM = CPP.ORD_ITEM                     ");
            // Rows with a zero width, length or thickness are dropped at the join. This keeps the
            // piece-weight divisor in the filter below from becoming zero.
            sbSQL.AppendLine("AND BOI.ORD_WID<> 0                                 ");
            sbSQL.AppendLine("AND BOI.ORD_LEN<> 0                                 ");
            sbSQL.AppendLine("AND BOI.ORD_THK<> 0                                 ");
            sbSQL.AppendLine("            WHERE 1 = 1");
            sbSQL.AppendLine(" AND                                                                                                                                                                                                                   ");
            sbSQL.AppendLine("  (SELECT COUNT(A.REQ_SEQ_NO)                                                                                                                                                                                          ");
            sbSQL.AppendLine(" FROM TELMEREX.EP_REQ_SLAB_D A, TELMEREX.EP_REQ_SLAB B                                                                                                                                                                       ");
            sbSQL.AppendLine(" WHERE                                                                                                                                                                                                                 ");
            sbSQL.AppendLine(" 1 = 1 AND A.ORD_NO = BOI.ORD_NO AND A.ORD_ITEM = BOI.ORD_ITEM                                                                                                                                                         ");
            sbSQL.AppendLine(" AND A.BLOCK_SEQ >= '01'                                                                                                                                                                                               ");
            sbSQL.AppendLine(" AND A.SEQ >= '01'                                                                                                                                                                                                     ");
            sbSQL.AppendLine(" And B.REQ_SEQ_NO = A.REQ_SEQ_NO                                                                                                                                                                                       ");
            // The count of active requested-slab rows plus the unfilled weight in pieces must
            // reach 0.95. Unfilled weight is ORD_REM_WGT minus ORD_WGT times (DEL_TOL_MAX +
            // |DEL_TOL_MIN|) / 100. One piece is W/1000 × L/1000 × T/1000 × 7.85. For example,
            // 2000 × 10000 × 20 gives 3.14 per piece; with remaining weight 10, ORD_WGT 100 and
            // tolerances 3 and -2, the unfilled weight is 5 and the ratio is 1.59, which passes.
            // This query does not FLOOR the ratio, so with no request rows a ratio of 0.97 passes
            // here but fails in GetOrder.
            sbSQL.AppendLine(" AND B.REC_STS = '1') + (NVL(CPP.ORD_REM_WGT, 0) - CPP.ORD_WGT * (CPP.DEL_TOL_MAX + ABS(CPP.DEL_TOL_MIN)) / 100) / (((BOI.ORD_WID / 1000) * (BOI.ORD_LEN / 1000) * (BOI.ORD_THK / 1000)) * 7.85) >= 0.95               ");
            sbSQL.AppendLine(" AND boi.PROD_CD = 'PP'       ");
            sbSQL.AppendLine(" AND boi.REC_STS = '2'        ");
            // Only order status 'E' qualifies here, while GetOrderChemistry also accepts 'D'.
            sbSQL.AppendLine(" and boi.ORD_STS IN('E') ");
            // Kind 'A' orders always qualify. Kind 'T' orders qualify only when BP_ODER_XY has a
            // row for the same order number and item.
            sbSQL.AppendLine(" AND (boi.ord_knd ='A' OR (boi.ord_knd ='T' AND (SELECT COUNT(*) FROM TELMEREX.BP_ODER_XY BOXY WHERE BOXY.ORDER_NO=BOI.ORD_NO AND BOXY.ORDER_ITEM=BOI.ORD_ITEM  )>0))     ");
            // The cutoff is today minus 183 days, formatted as YYYYMMDD and compared as text. This
            // works because that format sorts like the date. Orders whose number starts with OMA
            // are kept whatever their date.
            sbSQL.AppendLine("AND (boi.CUST_DEL_TO_DATE>= to_char(sysdate-183,'YYYYMMDD') OR BOI.ORD_NO LIKE 'OMA%' )");
            sbSQL.AppendLine("AND boi.CFM_MILL_PLT='C1'                                                                                                                                                                           ");
            sbSQL.AppendLine(" )");
            sbSQL.AppendLine(") T WHERE T.RK = 1");

            try
            {
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    ltResult = ctx.Query<QP_QLTY_MATR>(sbSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("QP_QLTY_MATR 报错 : ", ex);
            }
            return ltResult;
        }

        /// <summary>
        /// 获取订单
        /// </summary>
        /// <returns></returns>
        public IList<BP_ORDER_ITEM> GetOrder(string strWHereOrd)
        {           

            // Builds one large SELECT that joins the process table, order items and three optional
            // quality tables, derives the weight, count and flag columns, and maps the rows to
            // BP_ORDER_ITEM. strWHereOrd is not used in the SQL.
            StringBuilder sbSQL = new StringBuilder();
            StringBuilder sbWHere = new StringBuilder();
            // ltResult starts as null, so a failed query returns null to the caller rather than an
            // empty list.
            IList<BP_ORDER_ITEM> ltResult = null;
            // DISTINCT collapses identical rows. Rows that differ in a joined column, such as two
            // QP_QLTY_TECH rows for one order item, still come back as separate entries.
            sbSQL.AppendLine(@"SELECT  DISTINCT ");
            sbSQL.AppendLine("  BOI.ORD_NO, BOI.ORD_ITEM, QQD.THK_TOL_MIN ,QQD.THK_TOL_MAX ,BOI.REC_STS, BOI.PLN_ORD, BOI.PLN_ORD_ITEM, BOI.ORD_STS, BOI.HOLD_FL, BOI.HOLD_DATE, BOI.HOLD_TIME, BOI.HOLD_EMP_ID");
            sbSQL.AppendLine(", BOI.CURRENCY, BOI.EXTRA_FL, BOI.DISCON_PRC, BOI.TOT_PRC, BOI.TRANS_PRC, BOI.EMP_ID, BOI.PROD_PRC, BOI.REG_DATE, BOI.REG_TIME, BOI.CONF_DATE                                    ");
            sbSQL.AppendLine(", BOI.CONF_TIME, BOI.CONF_EMP_ID, BOI.CUST_CD, BOI.ORD_CUST_CD, BOI.PROD_DGR, BOI.SALE_WAY, BOI.DEPT_CD, BOI.DEST_CD, BOI.DEST_DETAIL                                            ");
            sbSQL.AppendLine(", BOI.ENDUSE_CD, BOI.STLGRD, BOI.PAYMENT_COND, BOI.DEL_COND, BOI.DEL_TOL_UNIT, BOI.DEL_TOL_MAX, BOI.DEL_TOL_MIN, BOI.WGT_UNIT, BOI.WGT_GRP                                       ");
            sbSQL.AppendLine(", BOI.PROD_WGT, BOI.PROD_WGT_MIN, BOI.PROD_WGT_MAX, BOI.TOT_WGT, BOI.STDSPEC, BOI.STDSPEC_YY, BOI.ORD_SIZE, BOI.ORD_WID, BOI.ORD_LEN, BOI.ORD_THK                                ");
            sbSQL.AppendLine(", BOI.INDIA, BOI.OUTDIA, BOI.CAN_FL, BOI.CAN_DATE, BOI.CAN_TIME, BOI.CAN_EMP_ID, BOI.MOD_FL, BOI.MOD_DATE, BOI.MOD_TIME, BOI.DEL_FR_DATE, BOI.DEL_TO_DATE                        ");
            sbSQL.AppendLine(", BOI.CUST_DEL_FR_DATE, BOI.CUST_DEL_TO_DATE, BOI.ORD_PROD_END_DATE, BOI.ORD_PROD_END_TIME, BOI.ORD_SHIP_END_DATE, BOI.ORD_SHIP_END_TIME, BOI.ORD_ACCP_DATE                      ");
            sbSQL.AppendLine(", BOI.ORD_ACCP_TIME, BOI.CUST_REQ_PLANT, BOI.TENT_REQ_PLANT, BOI.CONF_PLANT, BOI.CUST_SPEC_NO, BOI.MARKING_WAY, BOI.STAMP, BOI.TRANSP_WAY, BOI.ORD_KND                           ");
            sbSQL.AppendLine(", BOI.TRIM_FL, BOI.URGNT_FL, BOI.UST_FL, BOI.PAYMENT_FL, BOI.PAYMENT_DATE, BOI.PAYMENT_TIME, BOI.PAYMENT_EMP_ID, BOI.PACK_WAY, BOI.PACK_WGT_MAX                                  ");
            sbSQL.AppendLine(", BOI.PACK_WGT_MIN, BOI.NUM_PROD, BOI.SALE_EMP_ID, BOI.END_CUST_CD, BOI.INSP_CD, BOI.DOME_FL, BOI.PROD_CD, BOI.PROD_THK_TGT, BOI.SIZE_KND, BOI.ORD_LEN_MIN                       ");
            sbSQL.AppendLine(", BOI.ORD_LEN_MAX, BOI.MATR_FL, BOI.CONT_END_DATE, BOI.CONT_END_TIME, BOI.CONT_END_EMP_ID, BOI.VESSEL_NO, BOI.CUST_REQ_NO, BOI.COLOR_STROKE, BOI.RELEASE_DATE                    ");
            sbSQL.AppendLine(", BOI.RELEASE_TIME, BOI.RELEASE_EMP_ID, BOI.PLN_SMS_PLT, BOI.PLN_MILL_PLT, BOI.CFM_SMS_PLT, BOI.CFM_MILL_PLT, BOI.HTM_SHOT_BLAST                                                 ");
            sbSQL.AppendLine(", BOI.INS_DATE, BOI.INS_TIME, BOI.INS_EMPID, BOI.INS_PGMID, BOI.UPD_DATE, BOI.UPD_TIME, BOI.UPD_EMPID, BOI.UPD_PGMID, BOI.SEALMEMO                                               ");
            sbSQL.AppendLine(", BOI.INSPUNITCODEA, BOI.INSPUNITCODEB, BOI.INSPUNITCODEC, BOI.PRODSPECNOA, BOI.PRODSPECNOB, BOI.PRODSPECNOC, BOI.PAINTNUM, BOI.LP_HD_THK, BOI.LP_MD_THK, BOI.LP_TL_THK          ");
            sbSQL.AppendLine(", BOI.LP_LEN1, BOI.LP_LEN2, BOI.LP_LEN3, BOI.LP_LEN4, BOI.LP_LEN5, BOI.IMP_CONT, BOI.INSPECT_ORGAN, BOI.CONTRACT_NO, BOI.TRIAL_PRODUCT, BOI.TRIAL_NUM, BOI.TRIAL_STR             ");
            sbSQL.AppendLine(", BOI.TRIAL_END, BOI.SIDEMARK, BOI.JIT_STRINGA, BOI.JIT_STRINGB, BOI.JIT_STRINGC, BOI.JITID, BOI.JIT_FLAG, BOI.QO_FL, BOI.SAMPLE_MEMO, BOI.SIZE_MEMO, BOI.PACK_MEMO              ");
            sbSQL.AppendLine(", BOI.FLUSH_FL, BOI.APPOINT_PLT, BOI.MORD_DESIGN_WGT, BOI.MORD_FL, BOI.APPOINT_PLT_REASON, BOI.SURFACE_REQUESTS, BOI.STAMP_FL, BOI.UST_INSP_FL, BOI.SPRAY_FL                     ");
            sbSQL.AppendLine(", BOI.BUFPOOL_CD, BOI.MULTI_INSP_FL, BOI.CONTRACT_DATE, BOI.DELIVERY_STATUS, BOI.CUST_CLASS, BOI.CUST_LEVEL, BOI.SPECIAL_OPR_REQ, BOI.WITNESS_CONTENT, BOI.COGGING_FLAG          ");
            sbSQL.AppendLine(", BOI.STD_DET_CLASS_CD, BOI.STD_DET_CLASS_LVL, BOI.CERT_NOTE, BOI.INSPECT_FLAG, BOI.E2E_CUST, BOI.CUST_PURCHASE, BOI.GUID, BOI.NEW_CLASS_STATE, BOI.FACEPAINT                    ");
            sbSQL.AppendLine(", BOI.IS_JC, BOI.UST_JC, BOI.LEVEL_JM, BOI.ORDER_NOFH, BOI.ITEM_NOFH, BOI.ORDER_THK_JC, BOI.ORDER_THK_FC, BOI.TYPEFH, BOI.PRODTYPENO, BOI.STEEL_SPRAY                            ");
            sbSQL.AppendLine(", BOI.STEEL_PACK, BOI.STEEL_SHOTBLAST, BOI.STEEL_SLOTEPROCESS, BOI.ORDERQTY, BOI.ORDER_CNT, BOI.DELIVERY_STATUS1, BOI.DELIVERY_STATUS2, BOI.DELIVERY_STATUS3                     ");
            sbSQL.AppendLine(", BOI.SPECNOA, BOI.SPECNOB, BOI.SPECNOC, BOI.SPECNOA_YY, BOI.SPECNOB_YY, BOI.SPECNOC_YY, BOI.INSPUNITCODE, BOI.SUBCUSTNO, BOI.ISSHIPORDER, BOI.SAILINGDATE                       ");
            sbSQL.AppendLine(", BOI.MARINEBOARD, BOI.ORDERNOYPK, BOI.ORDERITEMYPK, BOI.SORTINGMARK, BOI.UST_FL_PRINT, BOI.PRINTUTLEVEL, BOI.RULLBOARDCUT, BOI.PAINTUPT, BOI.ORDERPRICEB                        ");
            sbSQL.AppendLine(", BOI.ADJUSTPRICE, BOI.HOTUT, BOI.HOTUTRATE, BOI.SPECIALSIGN, BOI.UST_MODE, BOI.INSP_CD1, BOI.INSP_CD2, BOI.QKL_CUSTNO                                                           ");
            sbSQL.AppendLine(", CPP.ORD_WGT                                                                                                                                                                    ");
            // SUB_LACK_WGT is the remaining weight less the delivery-tolerance share. For example,
            // remaining 10, ORD_WGT 100, DEL_TOL_MAX 3 and DEL_TOL_MIN -2 give 10 − 100 × 5 / 100
            // = 5. A null ORD_REM_WGT counts as 0, which can make the value negative.
            sbSQL.AppendLine(",(NVL(CPP.ORD_REM_WGT, 0) - CPP.ORD_WGT * (CPP.DEL_TOL_MAX + ABS(CPP.DEL_TOL_MIN)) / 100)  AS SUB_LACK_WGT                                                                                                          ");
            // Missing heat-treatment values from the left-joined QQT become a single space instead
            // of null.
            sbSQL.AppendLine(",NVL(QQT.HTM_METH1,' ')      HTM_METH1              ");
            sbSQL.AppendLine(",NVL(QQT.HTM_METH2,' ')      HTM_METH2              ");
            sbSQL.AppendLine(",NVL(QQT.HTM_METH3,' ')      HTM_METH3              ");
            sbSQL.AppendLine(",NVL(QQT.HTM_COND1,' ')      HTM_COND1              ");
            sbSQL.AppendLine(",NVL(QQT.HTM_COND2,' ')      HTM_COND2              ");
            sbSQL.AppendLine(",NVL(QQT.HTM_COND3,' ')      HTM_COND3              ");
            // FIRST_FLG is a constant '0' for every row and is not read from any table.
            sbSQL.AppendLine("   ,  '0'     as    FIRST_FLG                                                        ");
            // DEL_FLG is 0 when the customer delivery-to date lies more than seven days after
            // today, and 1 when it is within seven days or already past. The comparison is between
            // YYYYMMDD strings. A null date makes the comparison unknown, so it falls to 1.
            sbSQL.AppendLine(",CASE WHEN  BOI.CUST_DEL_TO_DATE > TO_CHAR(SYSDATE + 7, 'YYYYMMdd') THEN 0 ELSE 1 END DEL_FLG");

            // CHEM_FLG is '1' as soon as QP_QLTY_CHEM_FP has any row for the order item.
            sbSQL.AppendLine(",(CASE WHEN ( SELECT COUNT(*) FROM TELMEREX.QP_QLTY_CHEM_FP QQCF WHERE QQCF.ORD_NO=BOI.ORD_NO AND QQCF.ORD_ITEM=BOI.ORD_ITEM  )>0 THEN '1' ELSE '0' END  )    CHEM_FLG  ");

            sbSQL.AppendLine(",QSH.STDSPEC_STLGRD");

            // XY_FLG is '1' either when BP_ODER_XY holds the order item or when STDSPEC starts
            // with NMXY. The table check is evaluated first.
            sbSQL.AppendLine(",(CASE WHEN ( SELECT COUNT(*) FROM TELMEREX.BP_ODER_XY BOXY WHERE BOXY.ORDER_NO=BOI.ORD_NO AND BOXY.ORDER_ITEM=BOI.ORD_ITEM  )>0  THEN '1' WHEN  BOI.STDSPEC LIKE 'NMXY%' THEN '1' ELSE '0' END  )     XY_FLG                           ");
            // DECODE picks MLT_PROC_CD when MLT_PROC_LINE is '1' and MLT_PROC_CD2 otherwise,
            // including when it is null. VAC_FLG is '1' when the chosen code contains BH anywhere.
            // The explicit \r\n plus AppendLine's own newline only add whitespace to the SQL.
            sbSQL.AppendLine(",(CASE WHEN  instr( DECODE(QQT.MLT_PROC_LINE, '1', QQT.MLT_PROC_CD, QQT.MLT_PROC_CD2),'BH') > 0 THEN '1' ELSE '0' END  )  VAC_FLG\r\n");
            // Z_FLG is '1' when any QP_QLTY_MATR_HA row of the order item has TEST_KND 8 or 9.
            sbSQL.AppendLine(",(CASE WHEN(SELECT COUNT(*) FROM TELMEREX.QP_QLTY_MATR_HA  QQMH WHERE QQMH.ORD_NO = BOI.ORD_NO AND QQMH.ORD_ITEM = BOI.ORD_ITEM AND QQMH.TEST_KND  IN('8', '9')) > 0 THEN '1' ELSE '0' END  )  Z_FLG  ");

            sbSQL.AppendLine(" ,NVL((SELECT sum(A.WGT)                                                                 ");
            sbSQL.AppendLine(" FROM TELMEREX.EP_REQ_SLAB_D A, TELMEREX.EP_REQ_SLAB B                                        ");
            sbSQL.AppendLine(" WHERE                                                                                  ");
            sbSQL.AppendLine("1 = 1 AND A.ORD_NO = BOI.ORD_NO AND A.ORD_ITEM = BOI.ORD_ITEM                           ");
            sbSQL.AppendLine("AND A.BLOCK_SEQ >= '01'                                                                 ");
            sbSQL.AppendLine("AND A.SEQ >= '01'                                                                       ");
            sbSQL.AppendLine("And B.REQ_SEQ_NO = A.REQ_SEQ_NO                                                         ");
            // WGT_MAX is the total weight already requested in active slab requests (0 when there
            // are none) plus the full remaining weight, with no tolerance deducted.
            sbSQL.AppendLine("AND B.REC_STS = '1'),0)+NVL(CPP.ORD_REM_WGT, 0)  AS WGT_MAX                             ");

            sbSQL.AppendLine(" ,NVL((SELECT sum(A.WGT)                                                                 ");
            sbSQL.AppendLine(" FROM TELMEREX.EP_REQ_SLAB_D A, TELMEREX.EP_REQ_SLAB B                                        ");
            sbSQL.AppendLine(" WHERE                                                                                  ");
            sbSQL.AppendLine("1 = 1 AND A.ORD_NO = BOI.ORD_NO AND A.ORD_ITEM = BOI.ORD_ITEM                           ");
            sbSQL.AppendLine("AND A.BLOCK_SEQ >= '01'                                                                 ");
            sbSQL.AppendLine("AND A.SEQ >= '01'                                                                       ");
            sbSQL.AppendLine("And B.REQ_SEQ_NO = A.REQ_SEQ_NO                                                         ");
            // WGT_MIN uses the same requested total but adds the remaining weight less the
            // tolerance share. With the earlier numbers and 20 already requested, WGT_MAX is 30
            // and WGT_MIN is 25.
            sbSQL.AppendLine("AND B.REC_STS = '1'),0)+(NVL(CPP.ORD_REM_WGT, 0) - CPP.ORD_WGT * (CPP.DEL_TOL_MAX + ABS(CPP.DEL_TOL_MIN)) / 100)  AS WGT_MIN                 ");
            sbSQL.AppendLine(",   (SELECT COUNT(A.REQ_SEQ_NO)                                                                                                                                                                         ");
            sbSQL.AppendLine(" FROM TELMEREX.EP_REQ_SLAB_D A, TELMEREX.EP_REQ_SLAB B                                                                                                                                                        ");
            sbSQL.AppendLine(" WHERE                                                                                                                                                                                                  ");
            sbSQL.AppendLine(" 1 = 1 AND A.ORD_NO = BOI.ORD_NO AND A.ORD_ITEM = BOI.ORD_ITEM                                                                                                                                          ");
            sbSQL.AppendLine(" AND A.BLOCK_SEQ >= '01'                                                                                                                                                                                ");
            sbSQL.AppendLine(" AND A.SEQ >= '01'                                                                                                                                                                                      ");
            sbSQL.AppendLine(" And B.REQ_SEQ_NO = A.REQ_SEQ_NO                                                                                                                                                                        ");
            // SUB_LACK_NUM is the number of active request rows plus whole pieces still needed.
            // The piece weight is truncated to three decimals and the quotient is floored. For
            // example, 5 / TRUNC(3.14159, 3) = 5 / 3.141 = 1.59, which floors to 1; with two
            // request rows the value is 3.
            sbSQL.AppendLine(" AND B.REC_STS = '1') +FLOOR((NVL(CPP.ORD_REM_WGT, 0) - CPP.ORD_WGT * (CPP.DEL_TOL_MAX + ABS(CPP.DEL_TOL_MIN)) / 100) / TRUNC(((BOI.ORD_WID / 1000) * (BOI.ORD_LEN / 1000) * (BOI.ORD_THK / 1000)) * 7.85, 3))  AS SUB_LACK_NUM ");
            sbSQL.AppendLine(",   ( SELECT COUNT(A.REQ_SEQ_NO)                                                                                                                                                                                           ");
            sbSQL.AppendLine(" FROM TELMEREX.EP_REQ_SLAB_D A, TELMEREX.EP_REQ_SLAB B                                                                                                                                                                           ");
            sbSQL.AppendLine(" WHERE                                                                                                                                                                                                                     ");
            sbSQL.AppendLine(" 1 = 1 AND A.ORD_NO = BOI.ORD_NO AND A.ORD_ITEM = BOI.ORD_ITEM                                                                                                                                                             ");
            sbSQL.AppendLine(" AND A.BLOCK_SEQ >= '01'                                                                                                                                                                                                   ");
            sbSQL.AppendLine(" AND A.SEQ >= '01'                                                                                                                                                                                                         ");
            sbSQL.AppendLine(" And B.REQ_SEQ_NO = A.REQ_SEQ_NO                                                                                                                                                                                           ");
            // LACK_NUM uses exactly the same expression as SUB_LACK_NUM, so the two columns always
            // hold the same value.
            sbSQL.AppendLine(" AND B.REC_STS = '1') +FLOOR((NVL(CPP.ORD_REM_WGT, 0) - CPP.ORD_WGT * (CPP.DEL_TOL_MAX + ABS(CPP.DEL_TOL_MIN)) / 100) / TRUNC(((BOI.ORD_WID / 1000) * (BOI.ORD_LEN / 1000) * (BOI.ORD_THK / 1000)) * 7.85, 3))  AS LACK_NUM");

            // FLG_LOWPOWER is 1 when qp_qlty_slab_lowpower lists the order item and 0 otherwise.
            sbSQL.AppendLine(" , case when (SELECT COUNT(*) FROM TELMEREX.qp_qlty_slab_lowpower where ord_no=boi.ord_no and ord_item=boi.ord_item)<1  THEN 0 ELSE 1 END  FLG_LOWPOWER");
            // FLG_GB is 1 only for detail class levels G1 and G2 whose steel-grade detail is
            // outside the listed grades. When QP_TELMEREX_CHMC has no row for the grade, the
            // subquery yields NULL, NOT IN is unknown, and the flag falls to 0.
            sbSQL.AppendLine(", CASE WHEN BOI.STD_DET_CLASS_LVL IN('G1','G2') and  (SELECT  STEEL_GRD_DETAIL FROM  TELMEREX.QP_TELMEREX_CHMC WHERE  STLGRD = BOI.STLGRD) not in ('Q550-QT-1','Q550-QT-2','Q906-1','Q960-2','Q960-3','Q890-1','Q890-2') THEN 1 ELSE 0 END FLG_GB");

            sbSQL.AppendLine("FROM TELMEREX.cp_prc CPP                                                                                                                                                                                                      ");
            sbSQL.AppendLine("INNER JOIN                                                                                                                                                                                                                 ");
            sbSQL.AppendLine("TELMEREX.BP_ORDER_ITEM boi                                                                                                                                                                                                    ");
            sbSQL.AppendLine("ON BOI.ORD_NO = CPP.ORD_NO                                                                                                                                                                                                 ");
            sbSQL.AppendLine("AND BOI.ORD_ITEM = CPP.ORD_ITEM      ");
            sbSQL.AppendLine("AND BOI.ORD_WID <> 0                 ");
            sbSQL.AppendLine("AND BOI.ORD_LEN <> 0                 ");
            sbSQL.AppendLine("AND BOI.ORD_THK <> 0                 ");
            // The three LEFT JOINs keep order items that have no tech, delivery or standard-head
            // row; their columns come back null or, for the HTM fields, as a space.
            sbSQL.AppendLine("LEFT JOIN TELMEREX.QP_QLTY_TECH QQT     ");
            sbSQL.AppendLine("ON BOI.ORD_NO = QQT.ORD_NO           ");
            sbSQL.AppendLine("AND BOI.ORD_ITEM = QQT.ORD_ITEM      ");
            sbSQL.AppendLine("LEFT JOIN TELMEREX.QP_QLTY_DELV QQD     ");
            sbSQL.AppendLine("ON BOI.ORD_NO = QQD.ORD_NO           ");
            sbSQL.AppendLine("AND BOI.ORD_ITEM = QQD.ORD_ITEM      ");
            sbSQL.AppendLine("LEFT JOIN  TELMEREX.QP_STD_HEAD QSH ");
            sbSQL.AppendLine(" ON boi.STDSPEC = QSH.STDSPEC           ");
            sbSQL.AppendLine(" AND boi.STDSPEC_YY = QSH.STDSPEC_YY      ");
            sbSQL.AppendLine("WHERE 1 = 1                          ");
            sbSQL.AppendLine(" AND                                 ");
            sbSQL.AppendLine(" (SELECT COUNT(A.REQ_SEQ_NO)         ");
            sbSQL.AppendLine(" FROM TELMEREX.EP_REQ_SLAB_D A, TELMEREX.EP_REQ_SLAB B");
            sbSQL.AppendLine(" WHERE                                          ");
            sbSQL.AppendLine(" 1 = 1 AND A.ORD_NO = BOI.ORD_NO AND A.ORD_ITEM = BOI.ORD_ITEM");
            sbSQL.AppendLine(" AND A.BLOCK_SEQ >= '01'                                      ");
            sbSQL.AppendLine(" AND A.SEQ >= '01'                                            ");
            sbSQL.AppendLine(" And B.REQ_SEQ_NO = A.REQ_SEQ_NO                              ");
            // This filter floors the piece count, unlike GetQP_QLTY_MATR. With no request rows a
            // ratio of 0.97 floors to 0 and the order item is dropped, so in practice the sum must
            // reach a whole 1.
            sbSQL.AppendLine(" AND B.REC_STS = '1') + FLOOR((NVL(CPP.ORD_REM_WGT, 0) - CPP.ORD_WGT * (CPP.DEL_TOL_MAX + ABS(CPP.DEL_TOL_MIN)) / 100) / TRUNC(((BOI.ORD_WID / 1000) * (BOI.ORD_LEN / 1000) * (BOI.ORD_THK / 1000)) * 7.85, 3)) >= 0.95");
            sbSQL.AppendLine("   AND boi.PROD_CD = 'PP'                                                                                                                                                                            ");
            sbSQL.AppendLine("AND boi.REC_STS = '2'                                                                                                                                                                                ");
            sbSQL.AppendLine("and boi.ORD_STS IN('E')                                                                                                                                                                         ");
            sbSQL.AppendLine(" AND (boi.ord_knd ='A' OR (boi.ord_knd ='T' AND (SELECT COUNT(*) FROM TELMEREX.BP_ODER_XY BOXY WHERE BOXY.ORDER_NO=BOI.ORD_NO AND BOXY.ORDER_ITEM=BOI.ORD_ITEM  )>0))     ");
            // The 183-day delivery window with the OMA exception and the C1 mill-plant filter
            // match GetQP_QLTY_MATR, so both methods see the same order items.
            sbSQL.AppendLine("AND (boi.CUST_DEL_TO_DATE>= to_char(sysdate-183,'YYYYMMDD') OR BOI.ORD_NO LIKE 'OMA%' )");
            sbSQL.AppendLine("AND boi.CFM_MILL_PLT='C1'                                                                                                                                                                           ");
            

            try
            {
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    ltResult = ctx.Query<BP_ORDER_ITEM>(sbSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetOrder 报错", ex);
            }
            return ltResult;
        }       


        /// <summary>
        ///  获取实绩成分表
        /// </summary>
        /// <returns></returns>
        public IList<QP_QLTY_CHEM> GetOrderChemistry()
        {
            // Returns chemistry rows for qualifying order items, one rank per order item. The
            // order filter here is looser than GetOrder's: it accepts status 'D' as well and has
            // no delivery-date or mill-plant condition.
            StringBuilder sbSQL = new StringBuilder();
            DataTable dt = new DataTable();
            IList<QP_QLTY_CHEM> ltResult = new List<QP_QLTY_CHEM>();
            sbSQL.AppendLine("SELECT T.*FROM(");
            sbSQL.AppendLine("SELECT QQC.*, rank() over(partition by QQC.ord_no, QQC.ord_item order by knd desc) rk from TELMEREX.QP_QLTY_CHEM QQC where (QQC.ORD_NO, QQC.ORD_ITEM)  IN(");
            sbSQL.AppendLine("SELECT");
            sbSQL.AppendLine("TO_CHAR(BOI.ORD_NO), TO_CHAR(BOI.ORD_ITEM)");
            sbSQL.AppendLine("FROM TELMEREX.cp_prc CPP                                 ");
            sbSQL.AppendLine("INNER  JOIN                                           ");
            sbSQL.AppendLine("TELMEREX.BP_ORDER_ITEM boi                               ");
            sbSQL.AppendLine("ON BOI.ORD_NO = CPP.ORD_NO                            ");
            sbSQL.AppendLine("AND BOI.ORD_ITEM = CPP.ORD_ITEM                       ");
            sbSQL.AppendLine("AND BOI.ORD_WID <> 0                                  ");
            sbSQL.AppendLine("AND BOI.ORD_LEN <> 0                                  ");
            sbSQL.AppendLine("AND BOI.ORD_THK <> 0                                  ");
            sbSQL.AppendLine("           WHERE 1 = 1                                                                                                                                                                                           ");
            sbSQL.AppendLine("AND                                                                                                                                                                                                              ");
            sbSQL.AppendLine(" (SELECT COUNT(A.REQ_SEQ_NO)                                                                                                                                                                                    ");
            sbSQL.AppendLine("FROM TELMEREX.EP_REQ_SLAB_D A, TELMEREX.EP_REQ_SLAB B                                                                                                                                                                 ");
            sbSQL.AppendLine("WHERE                                                                                                                                                                                                           ");
            sbSQL.AppendLine("1 = 1 AND A.ORD_NO = BOI.ORD_NO AND A.ORD_ITEM = BOI.ORD_ITEM                                                                                                                                                   ");
            sbSQL.AppendLine("AND A.BLOCK_SEQ >= '01'                                                                                                                                                                                         ");
            sbSQL.AppendLine("AND A.SEQ >= '01'                                                                                                                                                                                               ");
            sbSQL.AppendLine("And B.REQ_SEQ_NO = A.REQ_SEQ_NO                                                                                                                                                                                 ");
            sbSQL.AppendLine("AND B.REC_STS = '1') + FLOOR((NVL(CPP.ORD_REM_WGT, 0) - CPP.ORD_WGT * (CPP.DEL_TOL_MAX + ABS(CPP.DEL_TOL_MIN)) / 100) / TRUNC(((BOI.ORD_WID / 1000) * (BOI.ORD_LEN / 1000) * (BOI.ORD_THK / 1000)) * 7.85, 3)) >= 0.95         ");
            sbSQL.AppendLine("AND boi.PROD_CD = 'PP'");
            sbSQL.AppendLine("AND boi.REC_STS = '2'             ");
            // Status 'D' orders are included here as well as 'E', so chemistry can be returned for
            // order items that GetOrder never lists.
            sbSQL.AppendLine("and boi.ORD_STS IN('E', 'D')      ");
            sbSQL.AppendLine(" AND (boi.ord_knd ='A' OR (boi.ord_knd ='T' AND (SELECT COUNT(*) FROM TELMEREX.BP_ODER_XY BOXY WHERE BOXY.ORDER_NO=BOI.ORD_NO AND BOXY.ORDER_ITEM=BOI.ORD_ITEM  )>0))     ");

            sbSQL.AppendLine(")                                 ");


            // The KND filter sits inside the ranked subquery, before rank() is taken. Rows are
            // ranked only among KND '1' and '2', so KND '2' wins whenever an order item has it,
            // and ties keep every tied row.
            sbSQL.AppendLine(" AND QQC.KND IN ('1','2') ) T WHERE T.rk = 1                ");

            try
            {
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    ltResult = ctx.Query<QP_QLTY_CHEM>(sbSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetOrderChemistry 报错 : ", ex);
            }
            return ltResult;
        }

        /// <summary>
        /// 获取EP_STD_CROP_LEN
        /// </summary>
        /// <returns></returns>
        public IList<EP_STD_CROP_LEN> GetEP_STD_CROP_LEN()
        {
            // Whole-table read with no filter. A failure is logged and the empty list created
            // below is returned. The same pattern is repeated by the lookup readers down to
            // getQP_QLTY_TECH_REPLACE.
            StringBuilder sbSQL = new StringBuilder();
            DataTable dt = new DataTable();
            IList<EP_STD_CROP_LEN> ltResult = new List<EP_STD_CROP_LEN>();
            sbSQL.AppendLine("SELECT *  FROM TELMEREX.EP_STD_CROP_LEN");
            try
            {
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    ltResult = ctx.Query<EP_STD_CROP_LEN>(sbSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetEP_STD_CROP_LEN 报错 : ", ex);
            }
            return ltResult;
        }

        /// <summary>
        /// 获取EP_PLATELEN_M
        /// </summary>
        /// <returns></returns>
        public IList<EP_PLATELEN_M> GetEP_PLATELEN_M()
        {
            StringBuilder sbSQL = new StringBuilder();
            DataTable dt = new DataTable();
            IList<EP_PLATELEN_M> ltResult = new List<EP_PLATELEN_M>();
            sbSQL.AppendLine("SELECT *  FROM TELMEREX.EP_PLATELEN_M");
            try
            {
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    ltResult = ctx.Query<EP_PLATELEN_M>(sbSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetEP_PLATELEN_M 报错 : ", ex);
            }
            return ltResult;
        }

        /// <summary>
        /// 获取EP_PLATEWID_STD
        /// </summary>
        /// <returns></returns>
        public IList<EP_PLATEWID_STD> GetEP_PLATEWID_STD()
        {
            StringBuilder sbSQL = new StringBuilder();
            DataTable dt = new DataTable();
            IList<EP_PLATEWID_STD> ltResult = new List<EP_PLATEWID_STD>();
            sbSQL.AppendLine("SELECT *  FROM TELMEREX.EP_PLATEWID_STD");
            try
            {
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    ltResult = ctx.Query<EP_PLATEWID_STD>(sbSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetEP_PLATEWID_STD 报错 : ", ex);
            }
            return ltResult;
        }

        /// <summary>
        /// 获取QP_STD_HEAD
        /// </summary>
        /// <returns></returns>
        public IList<QP_STD_HEAD> GetQP_STD_HEAD()
        {
            StringBuilder sbSQL = new StringBuilder();
            DataTable dt = new DataTable();
            IList<QP_STD_HEAD> ltResult = new List<QP_STD_HEAD>();
            sbSQL.AppendLine("SELECT *  FROM TELMEREX.QP_STD_HEAD");
            try
            {
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    ltResult = ctx.Query<QP_STD_HEAD>(sbSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetQP_STD_HEAD 报错 : ", ex);
            }
            return ltResult;
        }

        /// <summary>
        /// 获取QP_PROD_RATIO
        /// </summary>
        /// <returns></returns>
        public IList<QP_PROD_RATIO> GetQP_PROD_RATIO()
        {
            StringBuilder sbSQL = new StringBuilder();
            DataTable dt = new DataTable();
            IList<QP_PROD_RATIO> ltResult = new List<QP_PROD_RATIO>();
            sbSQL.AppendLine("SELECT *  FROM TELMEREX.QP_PROD_RATIO");
            try
            {
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    ltResult = ctx.Query<QP_PROD_RATIO>(sbSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetQP_PROD_RATIO 报错 : ", ex);
            }
            return ltResult;
        }

        /// <summary>
        /// 获取EP_SLABDESIGN
        /// </summary>
        /// <returns></returns>
        public IList<EP_SLABDESIGN> GetEP_SLABDESIGN()
        {
            // EP_SLABDESIGN is read in full through db_sur. Callers get every row, whatever plant
            // it belongs to.
            StringBuilder sbSQL = new StringBuilder();
            DataTable dt = new DataTable();
            IList<EP_SLABDESIGN> ltResult = new List<EP_SLABDESIGN>();
            sbSQL.AppendLine("SELECT *  FROM TELMEREX.EP_SLABDESIGN");
            try
            {
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    ltResult = ctx.Query<EP_SLABDESIGN>(sbSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetEP_SLABDESIGN 报错 : ", ex);
            }
            return ltResult;
        }

        /// <summary>
        /// 获取EP_ASROLL_LEN_STD
        /// </summary>
        /// <returns></returns>
        public IList<EP_ASROLL_LEN_STD> getEP_ASROLL_LEN_STD()
        {
            StringBuilder sbSQL = new StringBuilder();
            DataTable dt = new DataTable();
            IList<EP_ASROLL_LEN_STD> ltResult = new List<EP_ASROLL_LEN_STD>();
            sbSQL.AppendLine("SELECT *  FROM TELMEREX.EP_ASROLL_LEN_STD");
            try
            {
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    ltResult = ctx.Query<EP_ASROLL_LEN_STD>(sbSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetEP_ASROLL_LEN_STD 报错 : ", ex);
            }
            return ltResult;
        }

        /// <summary>
        /// 获取EP_GRD_GROUP
        /// </summary>
        /// <returns></returns>
        public IList<EP_GRD_GROUP> getEP_GRD_GROUP()
        {
            StringBuilder sbSQL = new StringBuilder();
            DataTable dt = new DataTable();
            IList<EP_GRD_GROUP> ltResult = new List<EP_GRD_GROUP>();
            sbSQL.AppendLine("SELECT *  FROM TELMEREX.EP_GRD_GROUP");
            try
            {
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    ltResult = ctx.Query<EP_GRD_GROUP>(sbSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetEP_GRD_GROUP 报错 : ", ex);
            }
            return ltResult;
        }

        /// <summary>
        /// 获取GP_THK_ADD
        /// </summary>
        /// <returns></returns>
        public IList<GP_THK_ADD> getGP_THK_ADD()
        {
            StringBuilder sbSQL = new StringBuilder();
            DataTable dt = new DataTable();
            IList<GP_THK_ADD> ltResult = new List<GP_THK_ADD>();
            // Reads the same table as GetGPTHKADD, but this version returns an empty list on
            // failure, while GetGPTHKADD returns null.
            sbSQL.AppendLine("SELECT *  FROM TELMEREX.GP_THK_ADD");
            try
            {
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    ltResult = ctx.Query<GP_THK_ADD>(sbSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("getGP_THK_ADD 报错 : ", ex);
            }
            return ltResult;
        }

        /// <summary>
        /// 获取EP_FUR_SIZE_STD
        /// </summary>
        /// <returns></returns>
        public IList<EP_FUR_SIZE_STD> getEP_FUR_SIZE_STD()
        {
            StringBuilder sbSQL = new StringBuilder();
            DataTable dt = new DataTable();
            IList<EP_FUR_SIZE_STD> ltResult = new List<EP_FUR_SIZE_STD>();
            sbSQL.AppendLine("SELECT *  FROM TELMEREX.EP_FUR_SIZE_STD");
            try
            {
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    ltResult = ctx.Query<EP_FUR_SIZE_STD>(sbSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetEP_FUR_SIZE_STD 报错 : ", ex);
            }
            return ltResult;
        }

        /// <summary>
        /// 获取FP_SLAB_DES
        /// </summary>
        /// <returns></returns>
        public IList<FP_SLAB_DES> getFP_SLAB_DES()
        {
            // Returns the stored design rows of eligible slabs that have more than three
            // FP_SLAB_DES rows. Each row gets a constant PLT 'C1' and blank placeholder columns.
            StringBuilder sbSQL = new StringBuilder();
            DataTable dt = new DataTable();
            IList<FP_SLAB_DES> ltResult = new List<FP_SLAB_DES>();
            // The quoted '' placeholders are NULL in Oracle, so ID, HAN_RSL and the size and
            // remaining columns reach the entity with no value.
            sbSQL.AppendLine("SELECT  fsd_1.*,'C1'  PLT,''  ID ,'' HAN_RSL ,'' HAN_CON, '' HAN_DATE,'' THK_RATIO,'' WID_RATIO,'' HEAD_LEN,'' TAIL_LEN,'' WID_MRGIN,'' SAMP_LEN,'' CUT_LOSS,'' ORG_LEN,'' ORG_WGT,'' ORG_THK,'' ORG_WID,'' REM_LEN,'' REM_WGT,'' REQ_SEQ_NO,'' SUB_KIND  FROM TELMEREX.FP_SLAB_DES FSD_1                  ");
            sbSQL.AppendLine("LEFT JOIN TELMEREX.FP_SLAB fs                                              ");
            sbSQL.AppendLine("ON fs.SLAB_NO = fsd_1.SLAB_NO                                           ");
            sbSQL.AppendLine("WHERE FSD_1.SLAB_NO IN(                                                 ");
            sbSQL.AppendLine("SELECT fsd.SLAB_NO FROM TELMEREX.FP_SLAB_DES fsd WHERE fsd.SLAB_NO IN (    ");
            sbSQL.AppendLine("   SELECT A.SLAB_NO ");
            sbSQL.AppendLine("    FROM  TELMEREX.FP_SLAB A                                                 ");
            sbSQL.AppendLine("WHERE 1 = 1                    ");
            sbSQL.AppendLine("  AND(A.PROC_CD = 'CAC'  OR  ");
            sbSQL.AppendLine("       ((SELECT COUNT(*) FROM  TELMEREX.CP_SLAB_DELI_DET C WHERE C.SLAB_NO = A.SLAB_NO AND C.REASON_CD  NOT IN('1080','2014','2015','2018','2026','3014','5011','5013','8081')  AND EST_CD  IS  NULL) < 1)");
            sbSQL.AppendLine("        AND A.PROC_CD='CAD' )                                                                                                      ");
            sbSQL.AppendLine("   AND((SELECT COUNT(*) FROM  TELMEREX.CP_SLAB_DELI_DET C WHERE C.SLAB_NO = A.SLAB_NO AND C.EST_CD  IN  （'0002','0003','2010'）) < 1 )");
            // PROC_CD must also differ from 'CAD', so after this line only 'CAC' slabs remain, as
            // in GetMediumSlab. Unlike GetMediumSlab, this filter has no THK, cut-flag, S3E
            // location or C2/C3 exclusion.
            sbSQL.AppendLine("        AND A.PROC_CD!='CAD'      ");
            sbSQL.AppendLine(" AND A.CUR_INV in  ('00','C7','52','ZZ','HC')        ");
            sbSQL.AppendLine(" AND A.ORD_FL = '2'                                                                                                                                   ");
            sbSQL.AppendLine(" AND A.REC_STS = '2'                                                                                                                                  ");
            sbSQL.AppendLine(" AND NVL(A.OUT_PLT_CD,'9')     <> '0'                                                                                                                 ");
            sbSQL.AppendLine(" AND A.WGT > 0                                                                                                                                        ");
            sbSQL.AppendLine(" AND A.WID > 1600                                                                                                                                        ");
            sbSQL.AppendLine(" AND A.LEN > 3900                                                                                                                                        ");
            sbSQL.AppendLine("  AND  NVL(A.PLT,'99')              IN      ('B1','BZ')                                                                                                           ");
            sbSQL.AppendLine("     AND  NVL(A.QUALITY_UPD_GRD,'N')   <>       'N'                                                                                                          ");
            sbSQL.AppendLine("      AND  NVL(A.OUT_PLT_CD,'9')        <>       '0'                                                                                                      ");
            sbSQL.AppendLine(" AND  SLAB_NO    NOT IN   ( SELECT  SLAB_NO  FROM  TELMEREX.CP_SLAB_MOVE_PLAN    WHERE  PRC_STS = 'A'   AND  TO_INV in('ZB','HB') )       ");
            sbSQL.AppendLine(" AND NVL(A.PLAN_MILL_PLT , ' ')                    LIKE     '%C1' || '%'                                                                                 ");

            // GROUP BY with HAVING COUNT > 3 keeps only slabs with at least four design rows. A
            // slab with exactly three rows is left out.
            sbSQL.AppendLine(" )GROUP BY fsd.SLAB_NO                                                                  ");
            sbSQL.AppendLine(" HAVING(COUNT(fsd.SLAB_NO) > 3)                                                        ");
            sbSQL.AppendLine(" )                                                                                     ");
            // Rows with ORD_CNT 0 or null are dropped after the slab set is chosen, so a kept slab
            // can return fewer than four rows.
            sbSQL.AppendLine(" AND fsd_1.ORD_CNT > 0                                                                 ");
            // Rows arrive grouped by slab number, descending, and within each slab in block and
            // sequence order.
            sbSQL.AppendLine(" ORDER BY  fsd_1.SLAB_NO DESC, fsd_1.BLOCK_SEQ,fsd_1.seq                               ");
            try
            {
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    ltResult = ctx.Query<FP_SLAB_DES>(sbSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetFP_SLAB_DES 报错 : ", ex);
            }
            return ltResult;
        }

        /// <summary>
        /// 获取EP_REQ_SLAB
        /// </summary>
        /// <returns></returns>
        public IList<EP_REQ_SLAB> getEP_REQ_SLAB()
        {
            StringBuilder sbSQL = new StringBuilder();
            DataTable dt = new DataTable();
            IList<EP_REQ_SLAB> ltResult = new List<EP_REQ_SLAB>();
            // ROW_NUM combines the rounded weight and the row position: round(slab_wgt) × 10000 +
            // rownum. For example, slab_wgt 25.4 at position 3 gives 250003. ROWNUM is assigned
            // after the inner ORDER BY SLAB_LEN, so positions follow slab length. ROW_NUM values
            // stay unique only while there are fewer than 10000 rows.
            sbSQL.AppendLine("SELECT  round(to_number(slab_wgt))*10000+rownum ROW_NUM,rownum,T.*FROM(              ");
            sbSQL.AppendLine("SELECT ERS.* FROM TELMEREX.EP_REQ_SLAB ERS        ");
            sbSQL.AppendLine("WHERE ERS.REC_STS = '1' AND ERS.REQ_PLT = 'C1' ");
            // Only active C1 request headers with at least three detail rows are returned.
            // getEP_REQ_SLAB_D applies the same header condition, so its details belong to these
            // headers as long as the data does not change between the two calls.
            sbSQL.AppendLine("AND (select count(*) from  TELMEREX.EP_REQ_SLAB_D ERSD where ERSD.REQ_SEQ_NO=ERS.REQ_SEQ_NO)>=3 ");
            sbSQL.AppendLine("ORDER BY ERS.SLAB_LEN) T                       ");
            try
            {
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    ltResult = ctx.Query<EP_REQ_SLAB>(sbSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetEP_REQ_SLAB 报错 : ", ex);
            }
            return ltResult;
        }

        /// <summary>
        /// 获取EP_REQ_SLAB_D
        /// </summary>
        /// <returns></returns>
        public IList<EP_REQ_SLAB_D> getEP_REQ_SLAB_D()
        {
            StringBuilder sbSQL = new StringBuilder();
            DataTable dt = new DataTable();
            IList<EP_REQ_SLAB_D> ltResult = new List<EP_REQ_SLAB_D>();
            // USE_FLG is added as an empty value (NULL in Oracle) so the entity has a field for
            // callers to fill.
            sbSQL.AppendLine("SELECT ERSD.* ,''  USE_FLG   FROM TELMEREX.EP_REQ_SLAB_D ERSD WHERE ERSD.REQ_SEQ_NO IN(");
            sbSQL.AppendLine("SELECT ERS.REQ_SEQ_NO FROM TELMEREX.EP_REQ_SLAB ERS");
            sbSQL.AppendLine("WHERE ERS.REC_STS = '1' AND ERS.REQ_PLT = 'C1'");
            sbSQL.AppendLine("AND (select count(*) from  TELMEREX.EP_REQ_SLAB_D ERSD where ERSD.REQ_SEQ_NO=ERS.REQ_SEQ_NO)>=3) ");
            try
            {
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    ltResult = ctx.Query<EP_REQ_SLAB_D>(sbSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetEP_REQ_SLAB_D 报错 : ", ex);
            }
            return ltResult;
        }

        /// <summary>
        /// 获取SUBS_THICK_LIMIT
        /// </summary>
        /// <returns></returns>
        public IList<SUBS_THICK_LIMIT> getSUBS_THICK_LIMIT()
        {
            StringBuilder sbSQL = new StringBuilder();
            DataTable dt = new DataTable();
            IList<SUBS_THICK_LIMIT> ltResult = new List<SUBS_THICK_LIMIT>();
            sbSQL.AppendLine("SELECT *  FROM SUBS_THICK_LIMIT");
            try
            {
                // SUBS_THICK_LIMIT, TB_SLAB_CONF and the other unqualified tables are read through
                // the "db" context. The TELMEREX tables are read through "db_sur".
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db"))
                {
                    ltResult = ctx.Query<SUBS_THICK_LIMIT>(sbSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetSUBS_THICK_LIMIT 报错 : ", ex);
            }
            return ltResult;
        }

        /// <summary>
        /// 获取QP_TELMEREX_CHMC
        /// </summary>
        /// <returns></returns>
        public IList<QP_TELMEREX_CHMC> getQP_TELMEREX_CHMC()
        {
            StringBuilder sbSQL = new StringBuilder();
            DataTable dt = new DataTable();
            IList<QP_TELMEREX_CHMC> ltResult = new List<QP_TELMEREX_CHMC>();
            sbSQL.AppendLine("SELECT *  FROM TELMEREX.QP_TELMEREX_CHMC ");
            try
            {
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    ltResult = ctx.Query<QP_TELMEREX_CHMC>(sbSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetQP_TELMEREX_CHMC 报错 : ", ex);
            }
            return ltResult;
        }

        /// <summary>
        /// 获取CP_TELMEREX_CHMC_SL
        /// </summary>
        /// <returns></returns>
        public IList<CP_TELMEREX_CHMC_SL> getCP_TELMEREX_CHMC_SL()
        {
            StringBuilder sbSQL = new StringBuilder();
            DataTable dt = new DataTable();
            IList<CP_TELMEREX_CHMC_SL> ltResult = new List<CP_TELMEREX_CHMC_SL>();
            // NVL to a space and then <> ' ' drops rows whose CLASS_FL is null, empty or a single
            // space.
            sbSQL.AppendLine("SELECT *  FROM TELMEREX.CP_TELMEREX_CHMC_SL CNCS WHERE NVL( CNCS.CLASS_FL , ' ')<>' '");
            try
            {
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    ltResult = ctx.Query<CP_TELMEREX_CHMC_SL>(sbSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetCP_TELMEREX_CHMC_SL 报错 : ", ex);
            }
            return ltResult;
        }

        /// <summary>
        /// 获取TB_SLAB_CONF
        /// </summary>
        /// <returns></returns>
        public IList<TB_SLAB_CONF> getTB_SLAB_CONF()
        {
            StringBuilder sbSQL = new StringBuilder();
            DataTable dt = new DataTable();
            IList<TB_SLAB_CONF> ltResult = new List<TB_SLAB_CONF>();
            // TB_SLAB_CONF is read in full. An empty list means either no rows or a failed query.
            sbSQL.AppendLine("SELECT *  FROM TB_SLAB_CONF");
            try
            {
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db"))
                {
                    ltResult = ctx.Query<TB_SLAB_CONF>(sbSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetTB_SLAB_CONF 报错 : ", ex);
            }
            return ltResult;
        }

        /// <summary>
        /// 获取QP_QLTY_TECH_REPLACE
        /// </summary>
        /// <returns></returns>
        public IList<QP_QLTY_TECH_REPLACE> getQP_QLTY_TECH_REPLACE()
        {
            StringBuilder sbSQL = new StringBuilder();
            DataTable dt = new DataTable();
            IList<QP_QLTY_TECH_REPLACE> ltResult = new List<QP_QLTY_TECH_REPLACE>();
            sbSQL.AppendLine("SELECT *  FROM TELMEREX.QP_QLTY_TECH_REPLACE");
            try
            {
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    ltResult = ctx.Query<QP_QLTY_TECH_REPLACE>(sbSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetQP_QLTY_TECH_REPLACE 报错 : ", ex);
            }
            return ltResult;
        }

        /// <summary>
        /// 获取化学成分
        /// </summary>
        /// <returns></returns>
        public IList<QP_CHEM_RSLT> GetChemistry()
        {
            StringBuilder sbSQL = new StringBuilder();
            DataTable dt = new DataTable();
            IList<QP_CHEM_RSLT> ltResult = new List<QP_CHEM_RSLT>();
            // Returns chemistry result rows for the heats of eligible slabs. IN removes
            // duplicates, so a heat with many slabs still yields each result row once. This filter
            // has no line forcing PROC_CD 'CAC', so 'CAD' slabs without open detail rows can also
            // contribute heats.
            sbSQL.AppendLine("SELECT * FROM TELMEREX.QP_CHEM_RSLT WHERE HEAT_NO IN   ( ");
            sbSQL.AppendLine("SELECT                  ");
            sbSQL.AppendLine("A.HEAT_NO                           ");
            sbSQL.AppendLine("FROM  TELMEREX.FP_SLAB A               ");
            sbSQL.AppendLine("WHERE 1 = 1                         ");
            sbSQL.AppendLine("  AND(A.PROC_CD = 'CAC'  OR  ");
            sbSQL.AppendLine("       ((SELECT COUNT(*) FROM  TELMEREX.CP_SLAB_DELI_DET C WHERE C.SLAB_NO = A.SLAB_NO AND C.REASON_CD  NOT IN('1080','2014','2015','2018','2026','3014','5011','5013','8081')  AND EST_CD  IS  NULL) < 1)");
            sbSQL.AppendLine("        AND A.PROC_CD='CAD' )                                                                                                      ");
            sbSQL.AppendLine("   AND((SELECT COUNT(*) FROM  TELMEREX.CP_SLAB_DELI_DET C WHERE C.SLAB_NO = A.SLAB_NO AND C.EST_CD  IN  （'0002','0003','2010'）) < 1 )");
            sbSQL.AppendLine(" AND A.CUR_INV in  ('00','C7','52','ZZ','HC')        ");
            sbSQL.AppendLine(" AND A.ORD_FL = '2'                                                                                                                                   ");
            sbSQL.AppendLine(" AND A.REC_STS = '2'                                                                                                                                  ");
            sbSQL.AppendLine(" AND NVL(A.OUT_PLT_CD,'9')     <> '0'                                                                                                                 ");
            sbSQL.AppendLine(" AND A.WGT > 0                                                                                                                                        ");
            sbSQL.AppendLine(" AND A.WID > 1600                                                                                                                                        ");
            sbSQL.AppendLine(" AND A.LEN > 3900                                                                                                                                        ");
            sbSQL.AppendLine("  AND  NVL(A.PLT,'99')              IN      ('B1','BZ')                                                                                                           ");
            sbSQL.AppendLine("     AND  NVL(A.QUALITY_UPD_GRD,'N')   <>       'N'                                                                                                          ");
            sbSQL.AppendLine("      AND  NVL(A.OUT_PLT_CD,'9')        <>       '0'                                                                                                      ");
            sbSQL.AppendLine(" AND  SLAB_NO    NOT IN   ( SELECT  SLAB_NO  FROM  TELMEREX.CP_SLAB_MOVE_PLAN    WHERE  PRC_STS = 'A'   AND  TO_INV in('ZB','HB') )       ");
            // Only the S7I locations are excluded here, not the S3E ones used in GetMediumSlab,
            // and there is no C2/C3, cut-flag or thickness condition. The heat set can therefore
            // be wider than the slabs GetMediumSlab returns.
            sbSQL.AppendLine("   AND  not  (substr(A.LOC,1,7) in   ('S7I1701','S7I1702','S7I1703','S7I1801','S7I1802','S7I1803') and CUR_INV='00')                   ");
            sbSQL.AppendLine(" AND NVL(A.PLAN_MILL_PLT , ' ')                    LIKE     '%C1' || '%'                                                                                 ");
            sbSQL.AppendLine(")                     ");
            try
            {
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    ltResult = ctx.Query<QP_CHEM_RSLT>(sbSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetChemistry 报错 : ", ex);
            }
            return ltResult;
        }

        /// <summary>
        /// 获取GP_THK_ADD
        /// </summary>
        /// <returns></returns>
        public IList<GP_THK_ADD> GetGPTHKADD()
        {
            StringBuilder sbSQL = new StringBuilder();
            // Starts as null, so a failure returns null, unlike getGP_THK_ADD, which returns an
            // empty list for the same table.
            IList<GP_THK_ADD> ltResult = null;

            try
            {
                sbSQL.AppendLine("SELECT  *  FROM TELMEREX.GP_THK_ADD");
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    ltResult = ctx.Query<GP_THK_ADD>(sbSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetGPTHKADD 报错", ex);
            }
            return ltResult;
        }

        /// <summary>
        /// 获取EP_SLABLEN_STD
        /// </summary>
        /// <returns></returns>
        public IList<MES.Interface.EP_SLABLEN_STD> GetEP_SLABLEN_STD()
        {
            StringBuilder sbSQL = new StringBuilder();
            // Also starts as null and returns null on failure. The entity type is qualified with
            // MES.Interface because a type of the same name may exist elsewhere.
            IList<MES.Interface.EP_SLABLEN_STD> ltResult = null;

            try
            {
                sbSQL.AppendLine("SELECT  *  FROM  TELMEREX.EP_SLABLEN_STD");
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    ltResult = ctx.Query<MES.Interface.EP_SLABLEN_STD>(sbSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetEP_SLABLEN_STD 报错", ex);
            }
            return ltResult;
        }


        /// <summary>
        /// 根据订单获取REQ_SEQ_NO
        /// </summary>
        /// <param name="FSD"></param>
        /// <returns></returns>
        public static string GetSlabNo(FP_SLAB_DES FSD)
        {
            // Despite its name, this returns a REQ_SEQ_NO: the one of an active request whose
            // detail row matches the design row's order number and item. It is static and opens
            // its own context.
            string strSlabNo = string.Empty;
            DataTable dtTemp = new DataTable();
            StringBuilder sbSQL = new StringBuilder();
            try
            {
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    //根据订单反查Slab
                    sbSQL.AppendLine(@"    SELECT A.REQ_SEQ_NO                                ");
                    sbSQL.AppendLine(@"   FROM TELMEREX.EP_REQ_SLAB_D A, TELMEREX.EP_REQ_SLAB B");
                    sbSQL.AppendLine(@"   WHERE                                             ");
                    sbSQL.AppendLine(@"   1 = 1                                             ");
                    sbSQL.AppendLine(@"   AND A.BLOCK_SEQ >= '01'                             ");
                    sbSQL.AppendLine(@"     AND A.SEQ >= '01'                              ");
                    sbSQL.AppendLine(@"     And B.REQ_SEQ_NO = A.REQ_SEQ_NO                  ");
                    sbSQL.AppendLine(@"     AND B.REC_STS = '1'                        ");
                    // AppendFormat adds no line break, so the padding spaces inside the format
                    // strings are what keep the ORD_NO and ORD_ITEM conditions apart in the SQL
                    // text.
                    sbSQL.AppendFormat(@"   AND A.ORD_NO = '{0}'                        ", EscapeSqlValue(FSD.ORD_NO));
                    sbSQL.AppendFormat(@"   AND A.ORD_ITEM = '{0}'                      ", EscapeSqlValue(FSD.ORD_ITEM));
                    // The query has no ORDER BY, so when several request rows match, the database
                    // decides which one comes first.
                    dtTemp = ctx.Query(sbSQL.ToString());
                    if(dtTemp.Rows.Count>0)
                    {
                        // With no matching rows, or when any exception occurs, the method returns
                        // string.Empty. The empty catch block writes nothing to the log.
                        strSlabNo = dtTemp.Rows[0]["REQ_SEQ_NO"].ToString();
                    }
                }
            }
            catch(Exception ex)
            {

            }
            return strSlabNo;
        }

        /// <summary>
        /// 获取FP_CAD_INF
        /// </summary>
        /// <returns></returns>
        public IList<FP_CAD_INF> GetFP_CAD_INF()
        {
            // Returns CAD info rows whose first eight slab-number characters match an eligible
            // slab's first eight characters; GetMediumSlab compares the same prefix with HEAT_NO.
            // The slab filter is the same one used by GetChemistry.
            StringBuilder sbSQL = new StringBuilder();
            DataTable dt = new DataTable();
            IList<FP_CAD_INF> ltResult = new List<FP_CAD_INF>();
            sbSQL.AppendLine("SELECT * FROM TELMEREX.FP_CAD_INF ");
            // Matching on the eight-character prefix returns CAD rows for every slab sharing that
            // prefix, including slabs that did not pass the filter themselves.
            sbSQL.AppendLine("WHERE  substr (SLAB_NO,1,8) IN   ( ");
            sbSQL.AppendLine("SELECT                  ");
            sbSQL.AppendLine("substr(A.SLAB_NO,1,8)                         ");
            sbSQL.AppendLine("FROM  TELMEREX.FP_SLAB A               ");
            sbSQL.AppendLine("WHERE 1 = 1                    ");
            sbSQL.AppendLine("  AND(A.PROC_CD = 'CAC'  OR  ");
            sbSQL.AppendLine("       ((SELECT COUNT(*) FROM  TELMEREX.CP_SLAB_DELI_DET C WHERE C.SLAB_NO = A.SLAB_NO AND C.REASON_CD  NOT IN('1080','2014','2015','2018','2026','3014','5011','5013','8081')  AND EST_CD  IS  NULL) < 1)");
            sbSQL.AppendLine("        AND A.PROC_CD='CAD' )                                                                                                      ");
            sbSQL.AppendLine("   AND((SELECT COUNT(*) FROM  TELMEREX.CP_SLAB_DELI_DET C WHERE C.SLAB_NO = A.SLAB_NO AND C.EST_CD  IN  （'0002','0003','2010'）) < 1 )");
            sbSQL.AppendLine(" AND A.CUR_INV in  ('00','C7','52','ZZ','HC')        ");
            sbSQL.AppendLine(" AND A.ORD_FL = '2'                                                                                                                                   ");
            sbSQL.AppendLine(" AND A.REC_STS = '2'                                                                                                                                  ");
            sbSQL.AppendLine(" AND NVL(A.OUT_PLT_CD,'9')     <> '0'                                                                                                                 ");
            sbSQL.AppendLine(" AND A.WGT > 0                                                                                                                                        ");
            sbSQL.AppendLine(" AND A.WID > 1600                                                                                                                                        ");
            sbSQL.AppendLine(" AND A.LEN > 3900                                                                                                                                        ");
            sbSQL.AppendLine("  AND  NVL(A.PLT,'99')              IN      ('B1','BZ')                                                                                                           ");
            sbSQL.AppendLine("     AND  NVL(A.QUALITY_UPD_GRD,'N')   <>       'N'                                                                                                          ");
            sbSQL.AppendLine("      AND  NVL(A.OUT_PLT_CD,'9')        <>       '0'                                                                                                      ");
            sbSQL.AppendLine(" AND  SLAB_NO    NOT IN   ( SELECT  SLAB_NO  FROM  TELMEREX.CP_SLAB_MOVE_PLAN    WHERE  PRC_STS = 'A'   AND  TO_INV in('ZB','HB') )       ");
            sbSQL.AppendLine("   AND  not  (substr(A.LOC,1,7) in   ('S7I1701','S7I1702','S7I1703','S7I1801','S7I1802','S7I1803') and CUR_INV='00')                   ");
            sbSQL.AppendLine(" AND NVL(A.PLAN_MILL_PLT , ' ')                    LIKE     '%C1' || '%'                                                                                 ");
            sbSQL.AppendLine(")                                                                                      ");
            
            try
            {
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    ltResult = ctx.Query<FP_CAD_INF>(sbSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetFP_CAD_INF 报错 : ", ex);
            }
            return ltResult;
        }

        /// <summary>
        /// 获取EP_SLAB_DES
        /// </summary>
        /// <returns></returns>
        public IList<FP_SLAB_DES> getEP_SLAB_DES()
        {
            StringBuilder sbSQL = new StringBuilder();
            DataTable dt = new DataTable();
            IList<FP_SLAB_DES> ltResult = new List<FP_SLAB_DES>();
            // Reads design rows from EP_SLAB_DES and returns ACT_SLAB_NO under the alias SLAB_NO
            // so they map onto FP_SLAB_DES. Extra blank columns, including POSITION_TYPE,
            // POSITION_X, POSITION_Y and FL, are added for fields this table does not supply.
            sbSQL.AppendLine("SELECT  fsd_1.ACT_SLAB_NO SLAB_NO,fsd_1.*,'C1'  PLT,''  ID ,'' HAN_RSL ,'' HAN_CON, '' HAN_DATE,'' THK_RATIO,'' WID_RATIO,'' HEAD_LEN,'' TAIL_LEN,'' WID_MRGIN,'' SAMP_LEN,'' CUT_LOSS,'' ORG_LEN,'' ORG_WGT,'' ORG_THK,'' ORG_WID,'' REM_LEN,'' REM_WGT,'' REQ_SEQ_NO,'' SUB_KIND,'' POSITION_TYPE,'' POSITION_X,'' POSITION_Y,'' FL  FROM TELMEREX.EP_SLAB_DES FSD_1                  ");
            sbSQL.AppendLine("LEFT JOIN TELMEREX.FP_SLAB fs                                              ");
            sbSQL.AppendLine("ON fs.SLAB_NO = fsd_1.ACT_SLAB_NO                                           ");
            sbSQL.AppendLine("WHERE FSD_1.ACT_SLAB_NO IN(                                                 ");
            sbSQL.AppendLine("SELECT fsd.ACT_SLAB_NO FROM TELMEREX.EP_SLAB_DES fsd WHERE fsd.ACT_SLAB_NO IN (    ");
            sbSQL.AppendLine("   SELECT A.SLAB_NO ");
            sbSQL.AppendLine("    FROM  TELMEREX.FP_SLAB A                                                 ");
            sbSQL.AppendLine("WHERE 1 = 1                    ");
            sbSQL.AppendLine(" AND A.CUR_INV in  ('00','C7','52','ZZ','HC')        ");
            sbSQL.AppendLine(" AND(A.PROC_CD = 'CAC'  OR     ");
            sbSQL.AppendLine("       ((SELECT COUNT(*) FROM  TELMEREX.CP_SLAB_DELI_DET C WHERE C.SLAB_NO = A.SLAB_NO AND C.REASON_CD  NOT IN('1080','2014','2015','2018','2026','3014','5011','5013','8081')  AND EST_CD  IS  NULL) < 1)");
            sbSQL.AppendLine("        AND A.PROC_CD='CAD' )                                                                                                      ");
            // This EST_CD exclusion list adds 9010 to the three codes used elsewhere.
            sbSQL.AppendLine("   AND((SELECT COUNT(*) FROM  TELMEREX.CP_SLAB_DELI_DET C WHERE C.SLAB_NO = A.SLAB_NO AND C.EST_CD  IN  （'9010','0002','0003','2010'）) < 1 )");
            sbSQL.AppendLine(" AND A.ORD_FL = '2'                                                                                                                                   ");
            sbSQL.AppendLine(" AND A.REC_STS = '2'                                                                                                                                  ");
            sbSQL.AppendLine(" AND NVL(A.OUT_PLT_CD,'9')     <> '0'                                                                                                                 ");
            sbSQL.AppendLine(" AND A.WGT > 0                                                                                                                                        ");
            // Slab numbers whose third character is F are left out.
            sbSQL.AppendLine(" AND SUBSTR(A.SLAB_NO,3,1)    <> 'F'                                                                                                                  ");
            // Quality grade 'E' is excluded here in addition to 'N', and null counts as 'N'.
            sbSQL.AppendLine(" AND NVL(A.QUALITY_UPD_GRD, 'N')   NOT IN('N','E')                                                                                                    ");
            sbSQL.AppendLine(" AND NVL(A.PLAN_MILL_PLT , ' ')                    LIKE     '%C1' || '%'                                                                                 ");
            // Merged slabs are excluded: only a null or 'N' PLAN_SLAB_MERGE_FL passes. This filter
            // has no size, plant, location or move-plan condition.
            sbSQL.AppendLine(" AND NVL(A.PLAN_SLAB_MERGE_FL,'N') = 'N'    )                              ");
            sbSQL.AppendLine(" GROUP BY fsd.ACT_SLAB_NO                                                                  ");
            // As in getFP_SLAB_DES, an actual slab needs more than three design rows to be
            // returned.
            sbSQL.AppendLine(" HAVING(COUNT(fsd.ACT_SLAB_NO) > 3)                                                        ");
            sbSQL.AppendLine(" )                                                                                     ");
            sbSQL.AppendLine(" ORDER BY  fsd_1.SLAB_NO DESC, fsd_1.BLOCK_SEQ,fsd_1.seq                               ");
            try
            {
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    ltResult = ctx.Query<FP_SLAB_DES>(sbSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                // The log text is the same as in getFP_SLAB_DES, so the method name in the stack
                // trace is what tells the two failures apart.
                logger.Error("GetFP_SLAB_DES 报错 : ", ex);
            }
            return ltResult;
        }

        /// <summary>
        /// 获取特殊钢种
        /// </summary>
        /// <returns></returns>
        public IList<SPECIAL_VARIETIES> GetSPECIAL_VARIETIES()
        {
            StringBuilder sbSQL = new StringBuilder();
            IList<SPECIAL_VARIETIES> ltResult = null;

            try
            {
                sbSQL.AppendLine("SELECT  *  FROM TELMEREX.SPECIAL_VARIETIES");
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    ltResult = ctx.Query<SPECIAL_VARIETIES>(sbSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetSPECIAL_VARIETIES 报错", ex);
            }
            return ltResult;
        }

        /// <summary>
        /// 获取标准钢种成分
        /// </summary>
        /// <returns></returns>
        public IList<SlabHandle.Enity.TB_STLGRD_CHMC> GetTB_STLGRD_CHMC()
        {
            StringBuilder sbSQL = new StringBuilder();
            IList<SlabHandle.Enity.TB_STLGRD_CHMC> ltResult = null;

            try
            {
                // Only C1 rows of tb_stlgrd_chmc are read, through the "db" context. A failure
                // returns null.
                sbSQL.AppendLine("SELECT  *  FROM tb_stlgrd_chmc WHERE plt='C1'");
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db"))
                {
                    ltResult = ctx.Query<SlabHandle.Enity.TB_STLGRD_CHMC>(sbSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("gLTB_APPOINT_ORDER 报错", ex);
            }
            return ltResult;
        }

        /// <summary>
        /// 获取指定订单
        /// </summary>
        /// <returns></returns>
        public IList<TB_APPOINT_ORDER> GetTB_APPOINT_ORDER()
        {
            StringBuilder sbSQL = new StringBuilder();
            IList<TB_APPOINT_ORDER> ltResult = null;
            try
            {
                // TB_APPOINT_ORDER is read in full through "db". A failure returns null rather
                // than an empty list.
                sbSQL.AppendLine("SELECT  *  FROM TB_APPOINT_ORDER");
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db"))
                {
                    ltResult = ctx.Query<TB_APPOINT_ORDER>(sbSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetTB_APPOINT_ORDER 报错", ex);
            }
            return ltResult;
        }

        /// <summary>
        /// 获取FB_SLAB_001
        /// </summary>
        /// <returns></returns>
        public IList<FB_SLAB_001> GetFB_SLAB_001()
        {
            StringBuilder sbSQL = new StringBuilder();
            IList<FB_SLAB_001> ltResult = null;
            try
            {
                sbSQL.AppendLine("SELECT  *  FROM TELMEREX.FB_SLAB_001");
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    ltResult = ctx.Query<FB_SLAB_001>(sbSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetFB_SLAB_001 报错", ex);
            }
            return ltResult;
        }

        /// <summary>
        /// 获取TB_CNF_C1
        /// </summary>
        /// <returns></returns>
        public TB_CNF_C1 getTB_CNF_C1()
        {
            StringBuilder sbSQL = new StringBuilder();
            // getTB_CNF_C1 returns only the first row, and which row that is depends on the
            // database because there is no ORDER BY. An empty table and a failed query both give
            // null.
            IList<TB_CNF_C1> ltResult = null;

            try
            {
                sbSQL.AppendLine("SELECT  *  FROM TB_CNF_C1 ");
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db"))
                {
                    ltResult = ctx.Query<TB_CNF_C1>(sbSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("gLTB_CNF_C1 报错", ex);
            }
            return ltResult == null ? null : ltResult.FirstOrDefault();
        }

        /// <summary>
        /// 获取FP_SLAB_ADD
        /// </summary>
        /// <returns></returns>
        public IList<SlabHandle.Enity.FP_SLAB_ADD> getFP_SLAB_ADD()
        {
            StringBuilder sbSQL = new StringBuilder();
            IList<SlabHandle.Enity.FP_SLAB_ADD> ltResult = null;
            try
            {
                // Only rows with slab_type CZC1, CZC2 or CZC3 are returned. A failure returns
                // null.
                sbSQL.AppendLine("SELECT  *  FROM Telmerex.FP_SLAB_ADD where  slab_type in ('CZC1','CZC2','CZC3') ");
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    ltResult = ctx.Query<SlabHandle.Enity.FP_SLAB_ADD>(sbSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("getFP_SLAB_ADD 报错", ex);
            }
            return ltResult;
        }

        /// <summary>
        /// 获取指定订单
        /// </summary>
        /// <returns></returns>
        public IList<SlabHandle.Enity.TB_SLAB_ORD_SPE> getTB_SLAB_ORD_SPE()
        {
            StringBuilder sbSQL = new StringBuilder();
            IList<SlabHandle.Enity.TB_SLAB_ORD_SPE> ltResult = null;
            try
            {
                // Only ORD_NO and ORD_ITEM are selected, so every other property of the returned
                // entities keeps its default value.
                sbSQL.AppendLine("SELECT ORD_NO,ORD_ITEM  FROM TB_SLAB_ORD_SPE ");
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db"))
                {
                    ltResult = ctx.Query<SlabHandle.Enity.TB_SLAB_ORD_SPE>(sbSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("getFP_SLAB_ADD 报错", ex);
            }
            return ltResult;
        }

        /// <summary>
        /// 获取TB_YARD_SPE
        /// </summary>
        /// <returns></returns>
        public IList<SlabHandle.Enity.TB_YARD_SPE> getTB_YARD_SPE()
        {
            StringBuilder sbSQL = new StringBuilder();
            IList<SlabHandle.Enity.TB_YARD_SPE> ltResult = null;
            try
            {
                sbSQL.AppendLine("SELECT *  FROM TB_YARD_SPE ");
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db"))
                {
                    ltResult = ctx.Query<SlabHandle.Enity.TB_YARD_SPE>(sbSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("getTB_ONLY_TYPE 报错", ex);
            }
            return ltResult;
        }
        /// <summary>
        /// 获取CP_MOVE_SLT
        /// </summary>
        /// <returns></returns>
        public IList<CP_MOVE_SLT> GetCPMOVESLT(string strWHere)
        {
            // Returns the latest move record per slab for the same slab set as GetMediumSlab. The
            // condition lines match that query except that there is no THK limit. strWHere is not
            // used.
            StringBuilder sbSQL = new StringBuilder();
            DataTable dt = new DataTable();
            IList<CP_MOVE_SLT> ltResult = new List<CP_MOVE_SLT>();
            sbSQL.AppendLine(@"SELECT * FROM(                                                                                                 ");
            sbSQL.AppendLine(@"SELECT                                                                                                         ");
            // rank() over SND_TIME descending keeps the newest record per MAT_NO. Records with
            // equal newest times all keep rk = 1, so one slab can appear more than once.
            sbSQL.AppendLine(@"rank() over(partition BY CMS.MAT_NO order by CMS.SND_TIME desc) rk ,CMS.*                                      ");
            sbSQL.AppendLine(@"FROM TELMEREX.CP_MOVE_SLT CMS                                                                                     ");
            sbSQL.AppendLine(@" WHERE CMS.MAT_NO IN   (                                                                                         ");
            sbSQL.AppendLine(@" SELECT DISTINCT  A.SLAB_NO                                                                                               ");
            sbSQL.AppendLine(@"FROM  TELMEREX.FP_SLAB A                                                 ");
            sbSQL.AppendLine(@"WHERE 1 = 1                    ");
            sbSQL.AppendLine(@"  AND A.PROC_CD = 'CAC'   ");
            sbSQL.AppendLine(@"  AND(A.PROC_CD = 'CAC'  OR  ");
            sbSQL.AppendLine(@"       ((SELECT COUNT(*) FROM  TELMEREX.CP_SLAB_DELI_DET C WHERE C.SLAB_NO = A.SLAB_NO AND C.REASON_CD  NOT IN('1080','2014','2015','2018','2026','3014','5011','5013','8081')  AND EST_CD  IS  NULL) < 1)");
            sbSQL.AppendLine(@"        AND A.PROC_CD='CAD' )                                                                                                      ");
            sbSQL.AppendLine(@"   AND((SELECT COUNT(*) FROM  TELMEREX.CP_SLAB_DELI_DET C WHERE C.SLAB_NO = A.SLAB_NO AND C.EST_CD  IN  （'0002','0003','2010'）) < 1 )");
            sbSQL.AppendLine(@" AND A.CUR_INV in  ('00','C7','52','ZZ','HC')        ");
            sbSQL.AppendLine(@" AND A.ORD_FL = '2'                                                                                                                                   ");
            sbSQL.AppendLine(@" AND A.REC_STS = '2'                                                                                                                                  ");
            sbSQL.AppendLine(@" AND NVL(A.OUT_PLT_CD,'9')     <> '0'                                                                                                                 ");
            sbSQL.AppendLine(@"   AND NVL(A.PLAN_SLAB_CUT_FL,'N')   = 'N'                               ");
            sbSQL.AppendLine(@" AND A.WGT > 0                                                                                                                                        ");
            sbSQL.AppendLine(@" AND A.WID > 1600                                                                                                                                        ");
            sbSQL.AppendLine(@" AND A.LEN > 3900                                                                                                                                        ");
            sbSQL.AppendLine(@"  AND  NVL(A.PLT,'99')              IN      ('B1','BZ')                                                                                                           ");
            sbSQL.AppendLine(@"     AND  NVL(A.QUALITY_UPD_GRD,'N')   <>       'N'                                                                                                          ");
            sbSQL.AppendLine(@"      AND  NVL(A.OUT_PLT_CD,'9')        <>       '0'                                                                                                      ");
            sbSQL.AppendLine(@" AND  SLAB_NO    NOT IN   ( SELECT  SLAB_NO  FROM  TELMEREX.CP_SLAB_MOVE_PLAN    WHERE  PRC_STS = 'A'   AND  TO_INV in('ZB','HB') )       ");
            sbSQL.AppendLine(@"   AND  not  ((substr(A.LOC,1,7) in   ('S7I1701','S7I1702','S7I1703','S7I1801','S7I1802','S7I1803') or substr(A.LOC,1,5) in ('S3E04','S3E05','S3E06') ) and CUR_INV='00')                   ");
            sbSQL.AppendLine(@" AND NVL(A.PLAN_MILL_PLT , ' ')                    LIKE     '%C1' || '%'                                                                                 ");
            sbSQL.AppendLine(@" AND (select COUNT(*) from telmerex.fp_slab_C3  WHERE SLAB_NO=A.SLAB_NO AND FL='True')<1");
            sbSQL.AppendLine(@" AND (select COUNT(*) from telmerex.fp_slab_C2  WHERE SLAB_NO=A.SLAB_NO AND FL='1')<1");
            sbSQL.AppendLine(@")                                                                                                          ");
            sbSQL.AppendLine(@" )    WHERE rk = 1                                                                                                   ");
            try
            {
                using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    ltResult = ctx.Query<CP_MOVE_SLT>(sbSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetCPMOVESLT 报错 : ", ex);
            }
            return ltResult;
        }

        /// <summary>
        /// 入库C1统计
        /// </summary>
        /// <param name="ltFSD"></param>
        public static void SaveStat(IList<SlabHandle.Enity.TB_SLAB_STAT_C1> ltFSD)
        {
            // Inserts every statistics row in one transaction and deletes nothing first, so
            // calling it twice with the same list stores the rows twice.
            using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db"))
            {
                try
                {

                    ctx.BeginTransaction();
                    ctx.Insert<SlabHandle.Enity.TB_SLAB_STAT_C1>(ltFSD);

                    ctx.Commit();
                }
                catch (Exception ex)
                {
                    // After rollback the error is only logged. The caller gets no signal, and none
                    // of the rows are stored.
                    ctx.Rollback();
                    logger.ErrorFormat("存储错误！信息：{0}", ex.ToString());
                }
            }
        
    }

    /// <summary>
    ///  入库
    /// </summary>
    /// <param name="ltFSD"></param>
    public static void SaveFSD(IList<FP_SLAB_DES> ltFSD)
        {
            using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db"))
            {
                try
                {
                    // An empty list skips everything, including opening a transaction. All rows
                    // are treated as belonging to one slab: only the first element's SLAB_NO
                    // drives the delete, the reload and the history copy.
                    if (ltFSD.Count() > 0)
                    {
                        // One transaction: the old rows are deleted, the new ones inserted, and the
                        // notice and history written, so a failure leaves the old design in place.
                        ctx.BeginTransaction();
                        // The delete only removes rows with PLT 'C1'. The new rows must also carry
                        // PLT 'C1', otherwise the reload below will not find them and no notice or
                        // history is written.
                        ctx.Execute("DELETE FROM FP_SLAB_DES WHERE PLT='C1' AND SLAB_NO = '" + EscapeSqlValue(ltFSD.FirstOrDefault().SLAB_NO) + "'");
                        int intSuccess = ctx.Insert<FP_SLAB_DES>(ltFSD);

                        //增加历史存储
                        FP_SLAB_DES prSlabDes = new FP_SLAB_DES();
                        // The lookup reads inside the open transaction, so it sees the rows just
                        // inserted. It takes the row with BLOCK_SEQ '00', SEQ '00' and
                        // SLAB_CUT_SEQ '01'. When no such row exists, the delete and insert still
                        // commit but no notice or history is written.
                        prSlabDes = ctx.Query<FP_SLAB_DES>("SELECT * FROM FP_SLAB_DES  WHERE PLT='C1'  AND SLAB_NO = '" + EscapeSqlValue(ltFSD.FirstOrDefault().SLAB_NO) + "' AND BLOCK_SEQ = '00' AND SEQ = '00' AND SLAB_CUT_SEQ ='01'").FirstOrDefault();


                        if (prSlabDes != null)
                        {
                            // Exactly one host notice per saved design. It goes into the same
                            // transaction as the design and history rows.
                            var objTBDIBKDPDO = GetTBDIBKDPDO(prSlabDes);
                            //保存TBDIBKDPDO
                            ctx.Insert<TBDIPDO>(objTBDIBKDPDO);


                            //查询排坯文件表生成的订单、提交时间
                            DateTime dtNow = DateTime.Now;
                            // History is taken from the rows as stored after the insert, not from
                            // the input list, so any value filled in by the database is copied
                            // too.
                            var ltData = ctx.Query<FP_SLAB_DES>("SELECT * FROM FP_SLAB_DES  WHERE PLT='C1'  AND SLAB_NO = '" + EscapeSqlValue(ltFSD.FirstOrDefault().SLAB_NO) + "'").ToList();
                            foreach (var item in ltData)
                            {
                                FP_SLAB_DES_HIS prFSDH = new FP_SLAB_DES_HIS();
                                
                                    prFSDH = CopyToModel<FP_SLAB_DES, FP_SLAB_DES_HIS>(item);
                                    // Every history row of one save gets the same SUB_TIME,
                                    // because dtNow is read once before the loop. The text comes
                                    // from DateTime.ToString(), so its format follows the current
                                    // culture.
                                    prFSDH.SUB_TIME = dtNow.ToString();

                                ctx.Insert<FP_SLAB_DES_HIS>(prFSDH);
                            }

                        }
                        // Commit covers the delete, the insert, the notice and every history row
                        // together.
                        ctx.Commit();

                    }
                }
                catch (Exception ex)
                {
                    // Any exception, including one thrown while building the notice, rolls back
                    // the whole save and is only logged.
                    ctx.Rollback();
                    logger.ErrorFormat("存储错误！信息：{0}", ex.ToString());
                }
            }
        }

        /// <summary>
        /// 对象赋值
        /// </summary>
        /// <typeparam name="FP_SLAB_DES"></typeparam>
        /// <typeparam name="FP_SLAB_DES_HIS"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        public static FP_SLAB_DES_HIS CopyToModel<FP_SLAB_DES, FP_SLAB_DES_HIS>(FP_SLAB_DES source)
        {
            // Inside this method FP_SLAB_DES and FP_SLAB_DES_HIS are the generic type parameters,
            // not the entity classes. That is why SaveFSD passes both types explicitly. The copy
            // is shallow: reference-type values are shared with the source.
            FP_SLAB_DES_HIS target = default(FP_SLAB_DES_HIS);
            // GetProperties returns only public properties. Properties of the target with no
            // same-named source property keep their defaults, as SUB_TIME does until SaveFSD sets
            // it.
            PropertyInfo[] tarProperties = typeof(FP_SLAB_DES_HIS).GetProperties();
            PropertyInfo[] sorProperties = typeof(FP_SLAB_DES).GetProperties();
            // Activator.CreateInstance needs a public parameterless constructor on the target
            // type. There is no constraint to check this at compile time, so a missing one fails
            // at run time.
            target = Activator.CreateInstance<FP_SLAB_DES_HIS>();
            for (int i = 0; i < tarProperties.Length; i++)
            {
                for (int j = 0; j < sorProperties.Length; j++)
                {
                    // Names are compared exactly and case-sensitively, and the inner loop stops at
                    // the first match.
                    if (tarProperties[i].Name == sorProperties[j].Name)
                    {
                        // The value is assigned without conversion. A same-named property of a
                        // type that cannot be assigned, or a target property without a setter,
                        // makes SetValue throw. Inside SaveFSD that rolls back the save.
                        tarProperties[i].SetValue(target, sorProperties[j].GetValue(source, null), null);
                        break;
                    }
                }
            }

            return target;
        }

        /// <summary>
        /// 删除合并后slab
        /// </summary>
        /// <param name="DeleteSlab"></param>
        public static void DeleteSlab(string DeleteSlab)
        {
            // Deletes every FP_SLAB_DES row for one slab number. Unlike SaveFSD's delete, it has
            // no PLT condition, so rows of all plants for that number go.
            using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db"))
            {
                try
                {                    
                    ctx.BeginTransaction();
                    ctx.Execute("DELETE FROM FP_SLAB_DES WHERE   slab_no='"+ EscapeSqlValue(DeleteSlab) + "'");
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
        /// 删除所有排坯结果
        /// </summary>
        public static void DeleteFSD()
        {
            using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db"))
            {
                try
                {
                    ctx.BeginTransaction();
                    // Deletes all C1 design rows with no HAN_RSL value, whatever their SUB_KIND.
                    // Rows that have a HAN_RSL value are kept.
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
        /// 删除所有排坯结果
        /// </summary>
        public static void DeleteFSDBackOrder()
        {
            using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db"))
            {
                try
                {
                    ctx.BeginTransaction();
                    // Same deletion limited to SUB_KIND '1'.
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
        /// 删除所有排坯结果
        /// </summary>
        public static void DeleteFSDBuffer()
        {
            using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db"))
            {
                try
                {
                    ctx.BeginTransaction();
                    // Same deletion limited to SUB_KIND '2'.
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
        /// 删除所有排坯结果
        /// </summary>
        public static void DeleteFSDAuto()
        {
            using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db"))
            {
                try
                {
                    ctx.BeginTransaction();
                    // This one targets plant 'C3', not 'C1', with SUB_KIND '3'.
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
        /// 保存订单
        /// </summary>
        /// <param name="ltFSD"></param>
        public static void SaveORDER(IList<SlabHandle.Enity.BP_ORDER_C1> ltFSD)
        {
            using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db"))
            {
                try
                {
                    ctx.BeginTransaction();
                    // Rows whose ins_time date is at or before today minus six days are removed
                    // before the insert. For example, on day 10 of a month the cutoff is day 4, so
                    // rows from day 4 and earlier go. An ins_time that does not match the TO_DATE
                    // format makes the statement fail and rolls back the whole save.
                    ctx.Execute(@"DELETE from BP_ORDER_C1 where TO_CHAR(TO_DATE(ins_time, 'yyyy-MM-dd HH24:mi:ss'), 'yyyyMMdd') <= TO_CHAR(trunc(sysdate-6), 'yyyyMMdd')");
                    // The new rows are inserted in the same transaction as the purge, so a failed
                    // insert also keeps the old rows.
                    ctx.Insert<SlabHandle.Enity.BP_ORDER_C1>(ltFSD);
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
        ///  入库
        /// </summary>
        /// <param name="ltFSD"></param>
        public static void SaveFSD_TEST(IList<FP_TEST_SLAB_DES> ltFSD)
        {
            using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db"))
            {
                try
                {
                    ctx.BeginTransaction();
                    // Inserts the test design rows without deleting any earlier ones, so repeated
                    // saves add duplicates.
                    int intSuccess = ctx.Insert<FP_TEST_SLAB_DES>(ltFSD);
                    ctx.Commit();
                }
                catch (Exception ex)
                {
                    ctx.Rollback();
                    logger.ErrorFormat("存储错误！信息：{0}", ex.ToString());
                }
            }
        }






        public static TBDIPDO GetTBDIBKDPDO(FP_SLAB_DES prSlabDes)
        {
            // Builds one queued host-notice row for a saved design. The caller inserts it; nothing
            // is sent here.
            TBDIPDO prDelPdo = new TBDIPDO();

            //传送日期和时间
            prDelPdo.TIMESTAMP = GetTimeStamp();
            // SERIALNO is always "0", and STATUS starts as "N", the not-yet-processed value its
            // own comment describes.
            prDelPdo.SERIALNO = "0";
            //HOST_ORDER_RECEIVER_ID
            prDelPdo.QUEUEID = "BKDMES000";
            //信息描述标识通讯主机、接收处理程序代码
            prDelPdo.HEADER = "";
            //是否已经被接受处理/ 是(Y) / 否(N)
            prDelPdo.STATUS = "N";
            // PROCESSTIME is local time as 14 digits, year first, while TIMESTAMP comes from
            // GetTimeStamp using UTC.
            prDelPdo.PROCESSTIME = DateTime.Now.ToString("yyyyMMddHHmmss");
            prDelPdo.DESCRIPTION = "";

            //消息数据
            StringBuilder sbMsg = new StringBuilder();
            // The DATA record has fixed widths of 10, 12, 2 and 10 characters, 34 in all when each
            // value fits. PadRight only lengthens: a longer ID or SLAB_NO is kept whole and shifts
            // every later field. A null ID, PLT or SLAB_NO throws NullReferenceException, which
            // makes SaveFSD roll back.
            sbMsg.Append("BKDMES011".PadRight(10));
            sbMsg.Append(prSlabDes.ID.PadRight(12));
            sbMsg.Append(prSlabDes.PLT.PadRight(2));
            // For example, SLAB_NO ABC is written as ABC followed by seven spaces.
            sbMsg.Append(prSlabDes.SLAB_NO.PadRight(10));
            prDelPdo.DATA = sbMsg.ToString();
            return prDelPdo;
        }

        public static string GetTimeStamp()
        {
            // The result is the number of milliseconds between the current UTC time and the fixed
            // reference moment built here, rounded by Convert.ToInt64 and returned as text. A
            // moment 2.5 seconds after the reference gives "2500".
            return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 8, 0, 0, 0)).TotalMilliseconds).ToString();
        }

        /// <summary>
        /// 转义SQL字符串值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSqlValue(object value)
        {
            // Convert.ToString turns null into an empty string, and each single quote is doubled.
            // For example, O'N becomes O''N. The result is meant to go between single quotes in
            // SQL text.
            return Convert.ToString(value).Replace("'", "''");
        }
    }
}
