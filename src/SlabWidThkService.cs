/*
 * Loads the inputs for planning C2 slab cutting from two database connections and writes the
 * resulting layouts back. Each reader builds Oracle SQL in a StringBuilder, runs it through an
 * IDbContext taken from ObjectContainer by name, "db_sur" or "db", and returns the mapped rows.
 * Several readers repeat one stock-slab filter and one order-demand filter with small differences,
 * so their results line up only as far as those copies agree. Every query method catches and logs
 * its own exceptions and returns an empty list, null or an empty string instead of throwing.
 * SaveFSD, SaveStat, SaveORDER and DeleteSlab each run in one transaction on "db" and roll back
 * and log on failure without rethrowing; SaveFSD also uses GetTBDIBKDPDO, GetTimeStamp and
 * CopyToModel to add queue and history rows. The only shared state is the static logger.
 */
using Google.OrTools.LinearSolver;
using log4net;
using Newtonsoft.Json;
using SlabHandle.Enity;
using SOA.Objects;
using SOA.Persistent;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace SlabHandle
{
    //实现功能
    //1.订单业务
    //2.切割锭需求
    //3.线上坯料
    //4.调整订单

    public class SlabWidThkService  
    {
        /// <summary>
        /// Static and read-only, so the static save helpers and the instance readers all write to
        /// the same log4net logger, which is named after this class through reflection on the
        /// declaring type.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Returns the in-stock slabs that qualify as C2 cutting candidates, with derived flag and
        /// remark columns, sorted by location. Failures are logged and the empty list is returned,
        /// so an empty result can mean either no candidates or a failed query. GetCPMOVESLT applies
        /// nearly the same slab filter, so its rows can be matched to these by slab number.
        /// </summary>
        public IList<TB_SLAB> GetWidThkSlab(string strWHere)

        {
            StringBuilder sb = new StringBuilder();

            // Result holder. It is replaced only when db.Query returns, so any failure leaves this
            // empty list as the return value.
            IList<TB_SLAB> lts = new List<TB_SLAB>();

            // Besides the slab's own columns, STEEL_GRD_DETAIL is a scalar subquery per grade; if
            // the grade table held two rows for one grade, Oracle would raise a single-row
            // subquery error and the whole read would fail. MOTHER_SLAB is cut to its first 10
            // characters. REM_LEN, ORG_LEN and ACT_LEN all start equal to LEN, REM_WGT to WGT and
            // ORG_WID to WID. VAC_FLG is '1' when FP_RHRSLT has any row whose HEAT_NO equals the
            // first 8 characters of the slab number.
            sb.AppendLine(@"SELECT SLAB_NO  ,(SELECT  STEEL_GRD_DETAIL FROM  TELMEREX.QP_TELMEREX_CHMC WHERE  STLGRD = A.STLGRD )  STEEL_GRD_DETAIL, OCCR_CD, PLT, PRC_LINE, REC_STS, PROC_CD, BEF_PROC_CD, PROD_CD, A.STLGRD STLGRD, THK, A.WID WID , A.LEN  LEN , WGT, CAL_WGT, THK_GRP, WID_GRP, OVER_FL, ORD_FL, WOO_RSN, ORD_NO, ORD_ITEM, ORG_ORD_NO, ORG_ORD_ITEM, ENDUSE_CD, DEL_TO_DATE, PROD_DATE, PROD_TIME, SHIFT, GROUP_CD, NVL(LOC,' ') LOC, BED_PILE_DATE, SMP_FL, SMP_LOC, SMP_LEN, SMP_NO, INSP_EMP, DSC_DATE, DSC_TIME, PROD_GRD, SURF_GRD, QUALITY_GRD, QUALITY_UPD_GRD, APLY_STDSPEC, APLY_ENDUSE_CD, IN_PLT_CD, IN_PLT, IN_PLT_DATE, IN_PLT_TIME, IN_CAR_NO, IN_SHEET_NO, IN_PLT_CO, OUT_PLT_CD, OUT_PLT, OUT_PLT_DATE, OUT_PLT_TIME, OUT_CAR_NO, OUT_SHEET_NO, HOUSING_DATE, HOUSING_TIME, SHP_IST_NO, SHP_IST_DATE, SHP_IST_TIME, SHP_DATE, SHP_TIME, TRNS_NO, CAR_NO, TRNS_CMPY_CD, SHP_EMP, TRAIN_LINE_NAME, DEST_DETAIL, CERT_RPT_FL, CERT_RPT_DATE, CERT_RPT_TIME, SHP_IST_CAN_DATE, SHP_IST_CAN_TIME, SHP_IST_CAN_FL, INS_DATE, INS_EMP_CD, INS_PGMID, UPD_DATE, UPD_EMP_CD, UPD_PGM, SF_ORNOT, SLAB_RHF_IN_DATE, RHF_REJ_ORNOT, AIM_HCR_KND, HCR_KND, PRC, SCR_ORNOT, END_RES, substr(MOTHER_SLAB,1,10) MOTHER_SLAB, ORD_THK, ORD_WID, ORD_LEN, ORD_WGT, QUALITY_ID, TAPER_LEN, HEAD_SLAB_WID, TAIL_SLAB_WID, CUST_CD, IN_SLAB_NO, CUR_HCR_KND, WGT_L2, QUALITY_ID_L2, CUR_INV, SIZE_KND, MIXED_FL, BAOXIN_IF_DATE, CUST_SPEC_NO, STLGRD_UPD_FL, BEF_STLGRD, WGT_CAL_L2, LOAD_WGT, CHG_GRD_RES, MAT_OWNER_FL, MAT_OWNER_CUST_CD, PLAN_MILL_PLT, USE_MILL_PLT, PLAN_SLAB_CUT_CNT, CLAIM_RES, CLAIM_DATE, CLAIM_THK, CLAIM_WID, CLAIM_LEN, CLAIM_WGT, HTM_ORD_METH, HTM_RLT_METH, HTM_STATUS, SLAB_BACK_CNT, CUT_CNT, HTM_CNT, ERP_IF_DATE, PLAN_SLAB_CUT_FL, INGOT_FL, HEAD_SLAB_THK, TAIL_SLAB_THK, PLAN_SLAB_MERGE_FL, MOTHER_SLAB_MERGE, GRID_FL, GRID_RSLT, HEAT_NO, RH_CD, CAL_TM, CAL_TN, ACT_SMP_FL, SMP_NO1, SMP_NO2, GET_SMP_DATE, SMP_CAST_NO, SMP_FREQENCY, SMP_NOTE, SMP_NOTE1, SMP_NOTE2, SLAB_NO1, SLAB_NO2, UST_RLT_CD, UST_RSLT, UST_METH, CUT_AM, CUT_BM, CUT_CM, CUT_DM, CUT_EM, CUT_FM, MOTHER_SLAB_BILLET, BILLET_TYPE, MOTHER_SLAB_ELEC, RES_CM, RES_DM, RES_EM, RES_FM, RES_GM, A.LEN  REM_LEN  ,  A.WGT REM_WGT , A.LEN    ORG_LEN , A.WID    ORG_WID , A.LEN    ACT_LEN , CASE WHEN (SELECT COUNT(HEAT_NO) FROM TELMEREX.FP_RHRSLT WHERE HEAT_NO = SUBSTR(A.SLAB_NO,1,8))>0 THEN '1' ELSE '0' END  VAC_FLG ");
            //XY_FLG
            sb.AppendLine(@",(CASE WHEN(SELECT COUNT(*) FROM TELMEREX.CP_SLAB_DELI_DET CSDD WHERE （CSDD.EST_CD LIKE '5%' OR  CSDD.EST_CD LIKE '6%'） AND (CSDD.SLAB_NO = A.SLAB_NO or CSDD.SLAB_NO= substr(a.MOTHER_SLAB,1,10) or CSDD.SLAB_NO=(select  substr(MOTHER_SLAB,1,10) from telmerex.fp_slab where slab_no= substr(a.MOTHER_SLAB,1,10)))) > 0 THEN '1'");
            // Second test of XY_FLG. It is reached only when the first WHEN found nothing; that
            // first test looks for an EST_CD starting with 5 or 6 on the slab, on its 10-character
            // mother, or on that mother's own mother. The inner query orders the slab's
            // EST_CD_EST_COMMENT strings newest EST_DATE first. ROWNUM = 1 is applied one level
            // out, after that ordering, so only the latest entry is tested.
            sb.AppendLine(@" WHEN(SELECT COUNT(*) FROM(SELECT COM FROM(SELECT CSDD_C.EST_CD || '_' || CSDD_C.EST_COMMENT  COM  FROM  TELMEREX.CP_SLAB_DELI_DET CSDD_C                           ");
            // The flag becomes '1' only if that latest entry contains the text 协议 anywhere. An
            // older entry with the text does not count, and a slab with no detail rows falls
            // through to the ELSE.
            sb.AppendLine(@" WHERE CSDD_C.SLAB_NO = A.SLAB_NO  ORDER BY CSDD_C.EST_DATE DESC)  T_COM WHERE ROWNUM = 1)  T_L WHERE T_L.COM LIKE '%协议%') > 0 THEN '1'                        ");
            // The first WHEN that holds decides the value, so a slab that passes the EST_CD test
            // gets '1' without the remark being looked at.
            sb.AppendLine(@" ELSE '0' END   ) XY_FLG                                                                                                                                         ");
            //EST_CD 读取判定字段
            sb.AppendLine(@",(SELECT wmsys.wm_concat(EST_CD || EST_COMMENT)                                ");
            // wm_concat joins the EST_CD || EST_COMMENT strings of all the slab's detail rows that
            // have an EST_CD into one value. Rows with a null EST_CD are left out.
            sb.AppendLine(@"          FROM TELMEREX.CP_SLAB_DELI_DET                                         ");
            sb.AppendLine(@"         WHERE SLAB_NO = A.SLAB_NO                                            ");
            // The slab's list and the mother's list are joined with a single space. Oracle's ||
            // treats NULL as empty, so a slab with no entries of its own gives a value that starts
            // with that space rather than NULL.
            sb.AppendLine(@"           AND EST_CD IS NOT NULL)  || ' ' ||                                 ");
            // The mother's remarks are added only when MOTHER_SLAB is exactly 10 characters long.
            // A longer MOTHER_SLAB is not trimmed here, unlike in the select list and in the
            // XY_FLG lookup, which use its first 10 characters.
            sb.AppendLine(@"     (CASE WHEN A.MOTHER_SLAB IS NOT NULL AND LENGTH(A.MOTHER_SLAB) = 10 THEN ");
            sb.AppendLine(@"    (SELECT wmsys.wm_concat(EST_CD || EST_COMMENT)                            ");
            sb.AppendLine(@"          FROM TELMEREX.CP_SLAB_DELI_DET                                         ");
            sb.AppendLine(@"         WHERE SLAB_NO = A.MOTHER_SLAB                                        ");
            sb.AppendLine(@"           AND EST_CD IS NOT NULL)                                            ");
            // For a missing or differently sized MOTHER_SLAB, only the slab's own list and the
            // joining space remain.
            sb.AppendLine(@"     ELSE  ''                                                                 ");
            sb.AppendLine(@"     END )     EST_COMMENT                                                           ");
            //获取初判母坯
            sb.AppendLine(@" , (case when (select  substr(MOTHER_SLAB,1,10) from telmerex.fp_slab where slab_no= substr(a.MOTHER_SLAB,1,10)) is not null then (select  substr(MOTHER_SLAB,1,10) from telmerex.fp_slab where slab_no= substr(a.MOTHER_SLAB,1,10)) else '' end) Gmother_slab ");
            //添加低倍检验不合格改判标志
            sb.AppendLine(@" , case when (SELECT COUNT(*) FROM  TELMEREX.CP_SLAB_DELI_DET C WHERE C.SLAB_NO = A.SLAB_NO AND C.EST_CD = '0001' AND C.REASON_CD = '3010' AND C.REASON_COMMENT = '低倍不符合要求') >0  THEN 1 ELSE 0 END FLG_LOWPOWER");
            // Each derived column above is a correlated subquery evaluated for every FP_SLAB row
            // that survives the filters below. This includes Gmother_slab, the mother's own mother
            // looked up the same way as in XY_FLG, and FLG_LOWPOWER, which is 1 when a detail row
            // carries the given code, reason and remark.
            sb.AppendLine(@"FROM  TELMEREX.FP_SLAB A                                                 ");
            // 1 = 1 is always true, so every following condition can begin with AND and lines can
            // be added or removed without touching the first one.
            sb.AppendLine(@"WHERE 1 = 1                    ");
            //规定分配CO3库区的坯
            sb.AppendLine(@"  AND(A.PROC_CD = 'CAC'  OR  ");
            // Second branch of the process-code test. A slab with PROC_CD 'CAD' qualifies only if
            // none of its detail rows has a null EST_CD together with a REASON_CD outside the
            // listed set. A row whose REASON_CD is null makes NOT IN unknown, so such a row does
            // not count against the slab.
            sb.AppendLine(@"       ((SELECT COUNT(*) FROM  TELMEREX.CP_SLAB_DELI_DET C WHERE C.SLAB_NO = A.SLAB_NO AND C.REASON_CD  NOT IN('2015','5019','1080','2018','2025','2024')  AND EST_CD  IS  NULL) < 1)");
            // AND binds tighter than OR, so the group reads PROC_CD = 'CAC' OR (no blocking detail
            // row AND PROC_CD = 'CAD'). The blocking-row test never applies to CAC slabs.
            sb.AppendLine(@"        AND A.PROC_CD='CAD' )                                                                                                      ");
            // Any detail row with one of the three listed EST_CD values removes the slab, whatever
            // its process code; the count must be zero.
            sb.AppendLine(@"   AND((SELECT COUNT(*) FROM  TELMEREX.CP_SLAB_DELI_DET C WHERE C.SLAB_NO = A.SLAB_NO AND C.EST_CD  IN  （'0002','0003','2010'）) < 1 )");//去掉消纳坏锭的坯
            // This separate condition requires PROC_CD 'CAC', so together with the OR group above
            // only CAC slabs pass in this query. getFP_SLAB_DES, GetChemistry, GetFP_CAD_INF,
            // getEP_SLAB_DES and GetAddPlateCount lack this line, so the CAD branch still admits
            // slabs there.
            sb.AppendLine(@"  AND A.PROC_CD = 'CAC'                                            ");//库区     
            sb.AppendLine(@"    AND A.ORD_FL = '2' ");  //通过判定能产
            sb.AppendLine(@"    AND A.REC_STS = '2'                                                  ");//在库
            sb.AppendLine(@"    AND NVL(A.OUT_PLT_CD,'9')         <> '0'                             ");//行先为空或非0
            sb.AppendLine(@"   AND A.WGT > 0                                                         ");//实重大于0
            sb.AppendLine(@"   AND NVL(A.PLAN_SLAB_CUT_FL,'N')   = 'N'                               ");//没有占用
            // NVL maps a null QUALITY_UPD_GRD to 'N', so slabs with no upgrade grade are excluded
            // along with those graded 'N' and 'E'.
            sb.AppendLine(@"   AND NVL(A.QUALITY_UPD_GRD, 'N')   NOT IN('N','E')                     ");//起判坯过滤
            // LEAST and GREATEST make the size test independent of which side is stored as width.
            // For example, a slab with WID 3000 and LEN 1800 passes: the smaller side, 1800, is at
            // least 1600, and the larger side, 3000, is at least 2500.
            sb.AppendLine(@"   AND LEAST(A.WID, A.LEN) >= 1600 ");//宽度<1600的不要
            sb.AppendLine(@"   AND GREATEST(A.WID, A.LEN) >= 2500 ");//长度<2500的不要
            // Thickness must be 120 or more; a slab of exactly 120 passes.
            sb.AppendLine(@"   AND A.THK >= 120 ");//厚度120的不要
            sb.AppendLine(@" AND NVL(A.PLAN_SLAB_MERGE_FL,'N') = 'N'                                  ");//优先级未知,非简单排序   
            // A slab counts for the C2 line in three ways: PLAN_MILL_PLT contains 'C2' anywhere;
            // or it starts with 'C1' and the slab is in CUR_INV 'HB', thicker than 230 or shorter
            // than 3900; or fp_slab_C2 has a row for it with FL '1'. NVL to 'N' makes a null plan
            // fail the first two. Example: plan 'C1' with THK 250 and LEN 8000 passes through THK
            // > 230.
            sb.AppendLine(@"   AND ( (NVL(A.PLAN_MILL_PLT,'N') LIKE '%C2' || '%') OR ((NVL(A.PLAN_MILL_PLT,'N') LIKE 'C1'|| '%') AND (A.CUR_INV ='HB' OR A.THK>230 OR A.LEN<3900)  ) or  (select COUNT(*) from telmerex.fp_slab_C2  WHERE SLAB_NO=A.SLAB_NO AND FL='1')>0      )            ");//匹配计划C2产线
            // These two exclusions use LEN as stored, not the larger side. For example, THK 400
            // with LEN 2400 and WID 3000 passes the GREATEST test above but is dropped here.
            sb.AppendLine(@"   AND  NOT  (A.THK>=360 AND   A.LEN <2500 )                      ");//厚度大于360和长度小于2500的坯不要
            // Example: THK 150 with LEN 12500 is dropped, while THK 160 with the same length is
            // kept, because the test is strictly below 160.
            sb.AppendLine(@"   AND  NOT  (A.THK<160 AND   A.LEN >12000 )                      ");//厚度160和长度大于12000的坯不要
            // A slab marked for C3 in fp_slab_C3 (FL 'True') is dropped unless fp_slab_C2 also
            // marks it with FL '1', so a C2 marking overrides a C3 one here. GetCPMOVESLT drops
            // any C3-marked slab without this override.
            sb.AppendLine(@" AND not ( (select COUNT(*) from telmerex.fp_slab_C2  WHERE SLAB_NO=A.SLAB_NO AND FL='1')<1 and (select COUNT(*) from telmerex.fp_slab_C3  WHERE SLAB_NO=A.SLAB_NO AND FL='True')>0 )");//增加调判指定C3坯不能生产C2
            // The location test compares the first 7 characters against one list and the first 5
            // against another. It excludes a matching slab only when CUR_INV is '00'; the same
            // location with another CUR_INV stays in.
            sb.AppendLine(@"   AND  not  ( (substr(A.LOC,1,7) in   ('S7I1701','S7I1702','S7I1703','S7I1801','S7I1802','S7I1803') or substr(A.LOC,1,5) in ('S3E04','S3E05','S3E06') ) and CUR_INV='00')                   ");//增加s3e04为C3库或者s7i为内部库不能作为库存坯
            
            // Callers receive slabs grouped by location, highest location string first, then by
            // slab number. Oracle puts NULL first in a descending sort, so slabs with no LOC come
            // at the very start, even though the select list shows them as a blank.
            sb.AppendLine(@" ORDER BY A.LOC DESC, A.SLAB_NO ASC                                      ");

            try
            {

                // "db_sur" is the connection for the TELMEREX schema. Readers of unqualified local
                // tables use "db", which is also where all saves go.
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    // The StringBuilder becomes SQL text only here, so every condition must
                    // already be appended before this line.
                    lts = db.Query<TB_SLAB>(sb.ToString());
                    
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, and execution falls through to return the
                // list as it stood.
                logger.Error("GetWidThkSlab 报错", ex);
            }
            return lts;
        }

        /// <summary>
        /// 获得QP_QLTY_MATR 厚度信息
        /// </summary>
        /// <param name="strWhere"></param>
        /// <returns></returns>
        public IList<QP_QLTY_MATR> GetQP_QLTY_MATR(string strWhere)
        {
            // Returns QP_QLTY_MATR rows for the order items that pass the C2 demand filter below,
            // keeping the rank-1 group per order item by KND descending. RANK gives ties the same
            // rank, so two rows sharing the top KND both come back. Oracle sorts NULL first in a
            // descending order, so a null KND ranks 1. Failures are logged and the empty list is
            // returned.
            StringBuilder sb = new StringBuilder();
            DataTable tbtb = new DataTable();
            IList<QP_QLTY_MATR> lts = new List<QP_QLTY_MATR>();
            sb.AppendLine("  SELECT* FROM(SELECT QQM.*,");
            sb.AppendLine("  rank() over(partition by QQM.ord_no, QQM.ord_item order by knd desc) rk");
            sb.AppendLine("  from TELMEREX.QP_QLTY_MATR QQM                                       ");
            // The order keys are converted with TO_CHAR, so the pair comparison is made between
            // character values on both sides.
            sb.AppendLine(@"  where(QQM.ORD_NO, QQM.ORD_ITEM)  IN(                                   ");
            sb.AppendLine(@" SELECT                                                                  ");
            sb.AppendLine(@" TO_CHAR(BOI.ORD_NO), TO_CHAR(BOI.ORD_ITEM)                              ");
            sb.AppendLine(@"FROM TELMEREX.cp_prc CPP                               ");
            sb.AppendLine(@"INNER JOIN                                          ");
            sb.AppendLine(@"TELMEREX.BP_ORDER_ITEM boi                             ");
            sb.AppendLine(@"ON BOI.ORD_NO = CPP.ORD_NO                          ");
            sb.AppendLine(@"AND BOI.ORD_ITEM = CPP.ORD_ITEM                     ");
            // Zero width, length or thickness is dropped in the join because each is a factor of
            // the per-piece weight used as a divisor below. A tiny but nonzero size can still
            // truncate to 0.000 there, and the resulting division error fails the whole query.
            sb.AppendLine(@"AND BOI.ORD_WID<> 0                                ");
            sb.AppendLine(@"AND BOI.ORD_LEN<> 0                                ");
            sb.AppendLine(@"AND BOI.ORD_THK<> 0                                ");

            sb.AppendLine(@"  WHERE 1=1 AND                                 ");
          
            // First term of the demand test: how many requirement detail rows with ORD_FL '1'
            // exist for the order item under a header with REC_STS '1'. BLOCK_SEQ and SEQ are
            // compared as strings, so '00' is left out and '01' upward is counted.
            sb.AppendLine(" (SELECT COUNT(A.REQ_SEQ_NO)                                                                                                                                                                                                        ");
            sb.AppendLine(@"FROM TELMEREX.EP_REQ_SLAB_D A, TELMEREX.EP_REQ_SLAB B                                                                                                                                                                                               ");
            sb.AppendLine(@"WHERE                                                                                                                                                                                                                                         ");
            sb.AppendLine(@"1 = 1 AND A.ORD_NO = BOI.ORD_NO AND A.ORD_ITEM = BOI.ORD_ITEM                                                                                                                                                                                 ");
            sb.AppendLine(@"AND A.BLOCK_SEQ >= '01'                                                                                                                                                                                                                       ");
            sb.AppendLine(@"AND A.SEQ >= '01'   and A.ord_fl='1'                                                                                                                                                                                                                            ");
            sb.AppendLine(@"And B.REQ_SEQ_NO = A.REQ_SEQ_NO                                                                                                                                                                                                               ");
            sb.AppendLine(@"AND B.REC_STS = '1') +                                                                                                                                                                                                                        ");
            // Second term for SIZE_KND '02': whole pieces still owed, taken from the full
            // remaining weight. Per-piece weight is (W/1000)·(L/1000)·(T/1000)·7.85 cut to 3
            // decimals; W 2000, L 10000 and T 20 give 0.4·7.85 = 3.14. A remaining weight of 10
            // then gives FLOOR(10 / 3.14) = 3. GREATEST clamps a negative result to 0, and a null
            // remaining weight counts as 0.
            sb.AppendLine(@"(case when boi.size_knd = '02'then GREATEST(FLOOR((NVL(CPP.ORD_REM_WGT, 0)) / TRUNC(((BOI.ORD_WID / 1000) * (BOI.ORD_LEN / 1000) * (BOI.ORD_THK / 1000)) * 7.85, 3)),0)     ");
            // Other size kinds first subtract ORD_WGT·(DEL_TOL_MAX + |DEL_TOL_MIN|)/100. ORD_WGT
            // 100 with tolerances 5 and -3 gives 8, so a remaining 20 leaves 12 and FLOOR(12 /
            // 3.14) = 3. Both terms are whole numbers, so '>= 0.95' keeps an order item only when
            // the total is at least 1. A null tolerance makes the sum null and drops the item.
            sb.AppendLine(@"else GREATEST(FLOOR((NVL(CPP.ORD_REM_WGT, 0) - CPP.ORD_WGT * (CPP.DEL_TOL_MAX + ABS(CPP.DEL_TOL_MIN)) / 100) / TRUNC(((BOI.ORD_WID / 1000) * (BOI.ORD_LEN / 1000) * (BOI.ORD_THK / 1000)) * 7.85, 3)), 0) end ) >= 0.95                       ");
            sb.AppendLine(" AND boi.PROD_CD = 'PP'       ");
            sb.AppendLine(" AND boi.REC_STS = '2'        ");
            sb.AppendLine(" and boi.ORD_STS IN('E', 'D') ");
            // Inside the outer parentheses AND binds before OR. Kind 'A' passes, kind 'T' passes
            // with a BP_ODER_XY row, and the listed order numbers and those starting with OM6 pass
            // whatever their kind. GetOrder's copy of this line differs: its list is shorter, and
            // it requires kind 'T' for the OM6 numbers.
            sb.AppendLine(@" AND (boi.ord_knd ='A' OR (boi.ord_knd ='T' AND ((SELECT COUNT(*) FROM TELMEREX.BP_ODER_XY BOXY WHERE BOXY.ORDER_NO=BOI.ORD_NO AND BOXY.ORDER_ITEM=BOI.ORD_ITEM  )>0) or boi.ord_no in('OMH23040079','OMH23040083','EMH23060012')  or boi.ord_no like 'OM6%' ))     ");//PC料(T)剔除非XY订单    临时解决jc加计订单
            sb.AppendLine(@"AND boi.CFM_MILL_PLT='C2'");
            sb.AppendLine(@" )");
            // Keeps only the rank-1 rows computed in the inner select; the rk column itself is
            // returned with them.
            sb.AppendLine(@") T WHERE T.RK = 1");

            try
            {

                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lts = db.Query<QP_QLTY_MATR>(sb.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("QP_QLTY_MATR 报错 : ", ex);
            }
            return lts;
        }

        /// <summary>
        /// Returns the C2 order items with their demand weights, piece counts and flag columns. lts
        /// starts as null, so a failed query returns null rather than an empty list, and callers
        /// must check for it.
        /// </summary>
        public IList<BP_ORDER_ITEM> GetOrder(string strWHereOrd)
        {
            StringBuilder sb = new StringBuilder();
            StringBuilder sbOrd = new StringBuilder();
            IList<BP_ORDER_ITEM> lts = null;
            // DISTINCT removes only rows that are identical in every selected column. An order
            // item with several matching rows in a left-joined table still yields one row per
            // combination.
            sb.AppendLine(@"SELECT  DISTINCT ");
            // THK_TOL_MIN and THK_TOL_MAX come from the left-joined QP_QLTY_DELV and are null when
            // that table has no row for the order item.
            sb.AppendLine(@"  BOI.ORD_NO, BOI.ORD_ITEM, QQD.THK_TOL_MIN ,QQD.THK_TOL_MAX ,BOI.REC_STS, BOI.PLN_ORD, BOI.PLN_ORD_ITEM, BOI.ORD_STS, BOI.HOLD_FL, BOI.HOLD_DATE, BOI.HOLD_TIME, BOI.HOLD_EMP_ID");
            sb.AppendLine(@", BOI.CURRENCY, BOI.EXTRA_FL, BOI.DISCON_PRC, BOI.TOT_PRC, BOI.TRANS_PRC, BOI.EMP_ID, BOI.PROD_PRC, BOI.REG_DATE, BOI.REG_TIME, BOI.CONF_DATE                                    ");
            sb.AppendLine(@", BOI.CONF_TIME, BOI.CONF_EMP_ID, BOI.CUST_CD, BOI.ORD_CUST_CD, BOI.PROD_DGR, BOI.SALE_WAY, BOI.DEPT_CD, BOI.DEST_CD, BOI.DEST_DETAIL                                            ");
            sb.AppendLine(@", BOI.ENDUSE_CD, BOI.STLGRD, BOI.PAYMENT_COND, BOI.DEL_COND, BOI.DEL_TOL_UNIT, BOI.DEL_TOL_MAX, BOI.DEL_TOL_MIN, BOI.WGT_UNIT, BOI.WGT_GRP                                       ");
            sb.AppendLine(@", BOI.PROD_WGT, BOI.PROD_WGT_MIN, BOI.PROD_WGT_MAX, BOI.TOT_WGT, BOI.STDSPEC, BOI.STDSPEC_YY, BOI.ORD_SIZE, BOI.ORD_WID, BOI.ORD_LEN, BOI.ORD_THK                                ");
            sb.AppendLine(@", BOI.INDIA, BOI.OUTDIA, BOI.CAN_FL, BOI.CAN_DATE, BOI.CAN_TIME, BOI.CAN_EMP_ID, BOI.MOD_FL, BOI.MOD_DATE, BOI.MOD_TIME, BOI.DEL_FR_DATE, BOI.DEL_TO_DATE                        ");
            sb.AppendLine(@", BOI.CUST_DEL_FR_DATE, BOI.CUST_DEL_TO_DATE, BOI.ORD_PROD_END_DATE, BOI.ORD_PROD_END_TIME, BOI.ORD_SHIP_END_DATE, BOI.ORD_SHIP_END_TIME, BOI.ORD_ACCP_DATE                      ");
            sb.AppendLine(@", BOI.ORD_ACCP_TIME, BOI.CUST_REQ_PLANT, BOI.TENT_REQ_PLANT, BOI.CONF_PLANT, BOI.CUST_SPEC_NO, BOI.MARKING_WAY, BOI.STAMP, BOI.TRANSP_WAY, BOI.ORD_KND                           ");
            sb.AppendLine(@", BOI.TRIM_FL, BOI.URGNT_FL, BOI.UST_FL, BOI.PAYMENT_FL, BOI.PAYMENT_DATE, BOI.PAYMENT_TIME, BOI.PAYMENT_EMP_ID, BOI.PACK_WAY, BOI.PACK_WGT_MAX                                  ");
            sb.AppendLine(@", BOI.PACK_WGT_MIN, BOI.NUM_PROD, BOI.SALE_EMP_ID, BOI.END_CUST_CD, BOI.INSP_CD, BOI.DOME_FL, BOI.PROD_CD, BOI.PROD_THK_TGT, BOI.SIZE_KND, BOI.ORD_LEN_MIN                       ");
            sb.AppendLine(@", BOI.ORD_LEN_MAX, BOI.MATR_FL, BOI.CONT_END_DATE, BOI.CONT_END_TIME, BOI.CONT_END_EMP_ID, BOI.VESSEL_NO, BOI.CUST_REQ_NO, BOI.COLOR_STROKE, BOI.RELEASE_DATE                    ");
            sb.AppendLine(@", BOI.RELEASE_TIME, BOI.RELEASE_EMP_ID, BOI.PLN_SMS_PLT, BOI.PLN_MILL_PLT, BOI.CFM_SMS_PLT, BOI.CFM_MILL_PLT, BOI.HTM_SHOT_BLAST                                                 ");
            sb.AppendLine(@", BOI.INS_DATE, BOI.INS_TIME, BOI.INS_EMPID, BOI.INS_PGMID, BOI.UPD_DATE, BOI.UPD_TIME, BOI.UPD_EMPID, BOI.UPD_PGMID, BOI.SEALMEMO                                               ");
            sb.AppendLine(@", BOI.INSPUNITCODEA, BOI.INSPUNITCODEB, BOI.INSPUNITCODEC, BOI.PRODSPECNOA, BOI.PRODSPECNOB, BOI.PRODSPECNOC, BOI.PAINTNUM, BOI.LP_HD_THK, BOI.LP_MD_THK, BOI.LP_TL_THK          ");
            sb.AppendLine(@", BOI.LP_LEN1, BOI.LP_LEN2, BOI.LP_LEN3, BOI.LP_LEN4, BOI.LP_LEN5, BOI.IMP_CONT, BOI.INSPECT_ORGAN, BOI.CONTRACT_NO, BOI.TRIAL_PRODUCT, BOI.TRIAL_NUM, BOI.TRIAL_STR             ");
            sb.AppendLine(@", BOI.TRIAL_END, BOI.SIDEMARK, BOI.JIT_STRINGA, BOI.JIT_STRINGB, BOI.JIT_STRINGC, BOI.JITID, BOI.JIT_FLAG, BOI.QO_FL, BOI.SAMPLE_MEMO, BOI.SIZE_MEMO, BOI.PACK_MEMO              ");
            sb.AppendLine(@", BOI.FLUSH_FL, BOI.APPOINT_PLT, BOI.MORD_DESIGN_WGT, BOI.MORD_FL, BOI.APPOINT_PLT_REASON, BOI.SURFACE_REQUESTS, BOI.STAMP_FL, BOI.UST_INSP_FL, BOI.SPRAY_FL                     ");
            sb.AppendLine(@", BOI.BUFPOOL_CD, BOI.MULTI_INSP_FL, BOI.CONTRACT_DATE, BOI.DELIVERY_STATUS, BOI.CUST_CLASS, BOI.CUST_LEVEL, BOI.SPECIAL_OPR_REQ, BOI.WITNESS_CONTENT, BOI.COGGING_FLAG          ");
            sb.AppendLine(@", BOI.STD_DET_CLASS_CD, BOI.STD_DET_CLASS_LVL, BOI.CERT_NOTE, BOI.INSPECT_FLAG, BOI.E2E_CUST, BOI.CUST_PURCHASE, BOI.GUID, BOI.NEW_CLASS_STATE, BOI.FACEPAINT                    ");
            sb.AppendLine(@", BOI.IS_JC, BOI.UST_JC, BOI.LEVEL_JM, BOI.ORDER_NOFH, BOI.ITEM_NOFH, BOI.ORDER_THK_JC, BOI.ORDER_THK_FC, BOI.TYPEFH, BOI.PRODTYPENO, BOI.STEEL_SPRAY                            ");
            sb.AppendLine(@", BOI.STEEL_PACK, BOI.STEEL_SHOTBLAST, BOI.STEEL_SLOTEPROCESS, BOI.ORDERQTY, BOI.ORDER_CNT, BOI.DELIVERY_STATUS1, BOI.DELIVERY_STATUS2, BOI.DELIVERY_STATUS3                     ");
            sb.AppendLine(@", BOI.SPECNOA, BOI.SPECNOB, BOI.SPECNOC, BOI.SPECNOA_YY, BOI.SPECNOB_YY, BOI.SPECNOC_YY, BOI.INSPUNITCODE, BOI.SUBCUSTNO, BOI.ISSHIPORDER, BOI.SAILINGDATE                       ");
            sb.AppendLine(@", BOI.MARINEBOARD, BOI.ORDERNOYPK, BOI.ORDERITEMYPK, BOI.SORTINGMARK, BOI.UST_FL_PRINT, BOI.PRINTUTLEVEL, BOI.RULLBOARDCUT, BOI.PAINTUPT, BOI.ORDERPRICEB                        ");
            sb.AppendLine(@", BOI.ADJUSTPRICE, BOI.HOTUT, BOI.HOTUTRATE, BOI.SPECIALSIGN, BOI.UST_MODE, BOI.INSP_CD1, BOI.INSP_CD2, BOI.QKL_CUSTNO                                                           ");
            // ORD_WGT comes from cp_prc, not BP_ORDER_ITEM, and is the same weight that the
            // tolerance allowance below is computed from.
            sb.AppendLine(@", CPP.ORD_WGT                                                                                                                                                                    ");
            sb.AppendLine(@" ,NVL((SELECT sum(A.WGT)                                                                 ");
            sb.AppendLine(@" FROM TELMEREX.EP_REQ_SLAB_D A, TELMEREX.EP_REQ_SLAB B                                        ");
            sb.AppendLine(@" WHERE                                                                                  ");
            sb.AppendLine(@"1 = 1 AND A.ORD_NO = BOI.ORD_NO AND A.ORD_ITEM = BOI.ORD_ITEM                           ");
            sb.AppendLine(@"AND A.BLOCK_SEQ >= '01'                                                                 ");
            sb.AppendLine(@"AND A.SEQ >= '01'   and A.ord_fl='1'                                                                     ");
            sb.AppendLine(@"And B.REQ_SEQ_NO = A.REQ_SEQ_NO                                                         ");
            // WGT_MAX adds the weight of the requirement rows already recorded (0 when there are
            // none) to the whole remaining weight. For example, 30 recorded and 20 remaining give
            // 50.
            sb.AppendLine(@"AND B.REC_STS = '1'),0)+NVL(CPP.ORD_REM_WGT, 0)  AS WGT_MAX                             ");//订单最大需求量
            sb.AppendLine(@" ,NVL((SELECT sum(A.WGT)                                                                 ");
            sb.AppendLine(@" FROM TELMEREX.EP_REQ_SLAB_D A, TELMEREX.EP_REQ_SLAB B                                        ");
            sb.AppendLine(@" WHERE                                                                                  ");
            sb.AppendLine(@"1 = 1 AND A.ORD_NO = BOI.ORD_NO AND A.ORD_ITEM = BOI.ORD_ITEM                           ");
            sb.AppendLine(@"AND A.BLOCK_SEQ >= '01'                                                                 ");
            sb.AppendLine(@"AND A.SEQ >= '01'   and A.ord_fl='1'                                                                       ");
            sb.AppendLine(@"And B.REQ_SEQ_NO = A.REQ_SEQ_NO                                                         ");
            // WGT_MIN instead adds the remaining weight less the tolerance allowance. With 30
            // recorded, 20 remaining, ORD_WGT 100 and tolerances 5 and -3, it is 30 + (20 − 8) =
            // 42. Only the recorded sum is wrapped in NVL, so a null ORD_WGT or tolerance makes
            // WGT_MIN null.
            sb.AppendLine(@"AND B.REC_STS = '1'),0)+(NVL(CPP.ORD_REM_WGT, 0) - CPP.ORD_WGT * (CPP.DEL_TOL_MAX + ABS(CPP.DEL_TOL_MIN)) / 100)  AS WGT_MIN                             ");//订单最小需求量
            // SUB_LACK_WGT is the same remaining-minus-allowance value without clamping. It goes
            // negative when the allowance exceeds the remainder: 5 remaining against an allowance
            // of 8 gives −3.
            sb.AppendLine(@",(NVL(CPP.ORD_REM_WGT, 0) - CPP.ORD_WGT * (CPP.DEL_TOL_MAX + ABS(CPP.DEL_TOL_MIN)) / 100)  AS SUB_LACK_WGT  ");//重量差额
            // These NVL defaults give a blank for missing heat-treatment and code columns and '0'
            // for CR_MILL_RATET1. They also cover order items with no QP_QLTY_TECH row at all.
            sb.AppendLine(@",NVL(QQT.HTM_METH1,' ')      HTM_METH1              ");
            sb.AppendLine(@",NVL(QQT.HTM_METH2,' ')      HTM_METH2              ");
            sb.AppendLine(@",NVL(QQT.HTM_METH3,' ')      HTM_METH3              ");
            sb.AppendLine(@",NVL(QQT.HTM_COND1,' ')      HTM_COND1              ");
            sb.AppendLine(@",NVL(QQT.HTM_COND2,' ')      HTM_COND2              ");
            sb.AppendLine(@",NVL(QQT.HTM_COND3,' ')      HTM_COND3              ");
            sb.AppendLine(@",NVL(QQT.CR_CD_3,' ')      CR_CD_3              ");
            sb.AppendLine(@",NVL(QQT.CR_MILL_RATET1,'0')      CR_MILL_RATET1              ");
            // FIRST_FLG is the constant '0' for every row of this query.
            sb.AppendLine(@"   ,  '0'     as    FIRST_FLG                                                        ");//获取订单优先顺序 0为正常/正常处理 1为优先处理
            // CHEM_FLG is '1' when QP_QLTY_CHEM_FP has at least one row for the order item.
            sb.AppendLine(@",(CASE WHEN ( SELECT COUNT(*) FROM TELMEREX.QP_QLTY_CHEM_FP QQCF WHERE QQCF.ORD_NO=BOI.ORD_NO AND QQCF.ORD_ITEM=BOI.ORD_ITEM  )>0 THEN '1' ELSE '0' END  )    CHEM_FLG  ");
            sb.AppendLine(@",QSH.STDSPEC_STLGRD");
            // XY_FLG is '1' for an order item listed in BP_ODER_XY or with a STDSPEC starting with
            // 'NMXY'. The listing is tested first, but both branches give the same value.
            sb.AppendLine(@",(CASE WHEN ( SELECT COUNT(*) FROM TELMEREX.BP_ODER_XY BOXY WHERE BOXY.ORDER_NO=BOI.ORD_NO AND BOXY.ORDER_ITEM=BOI.ORD_ITEM  )>0 THEN '1' WHEN BOI.STDSPEC LIKE 'NMXY%' THEN '1' ELSE '0' END  )     XY_FLG                           ");
            // DECODE picks MLT_PROC_CD when MLT_PROC_LINE is '1' and MLT_PROC_CD2 for any other
            // value, null included. VAC_FLG is '1' when 'BH' occurs anywhere in the chosen code.
            // GetQP_QLTY_TECH returns the same DECODE result as its MLT_PROC_CD.
            sb.AppendLine(",(CASE WHEN  instr( DECODE(QQT.MLT_PROC_LINE, '1', QQT.MLT_PROC_CD, QQT.MLT_PROC_CD2),'BH') > 0 THEN '1' ELSE '0' END  )  VAC_FLG\r\n");//内部标识是否可生产真空  获取工序标识1线上坯料 
            // Z_FLG is '1' when QP_QLTY_MATR_HA has a row with TEST_KND '8' or '9' for the order
            // item.
            sb.AppendLine(@",(CASE WHEN(SELECT COUNT(*) FROM TELMEREX.QP_QLTY_MATR_HA  QQMH WHERE QQMH.ORD_NO = BOI.ORD_NO AND QQMH.ORD_ITEM = BOI.ORD_ITEM AND QQMH.TEST_KND  IN('8', '9')) > 0 THEN '1' ELSE '0' END  )  Z_FLG  ");//星级判定
            // CUST_DEL_TO_DATE is compared as a yyyyMMdd string with today plus seven days. A
            // later date gives 0 and anything else gives 1. That includes a null date, because the
            // comparison is then unknown and falls to ELSE.
            sb.AppendLine(@",CASE WHEN  BOI.CUST_DEL_TO_DATE > TO_CHAR(SYSDATE + 7, 'YYYYMMdd') THEN 0 ELSE 1 END DEL_FLG");//获取交货周期短的订单
            sb.AppendLine(@",   (SELECT COUNT(A.REQ_SEQ_NO)                                                                                                                                                                         ");
            sb.AppendLine(@" FROM TELMEREX.EP_REQ_SLAB_D A, TELMEREX.EP_REQ_SLAB B                                                                                                                                                        ");
            sb.AppendLine(@" WHERE                                                                                                                                                                                                  ");
            sb.AppendLine(@" 1 = 1 AND A.ORD_NO = BOI.ORD_NO AND A.ORD_ITEM = BOI.ORD_ITEM                                                                                                                                          ");
            sb.AppendLine(@" AND A.BLOCK_SEQ >= '01'                                                                                                                                                                                ");
            sb.AppendLine(@" AND A.SEQ >= '01'   and A.ord_fl='1'                                                                                                                                                                                      ");
            sb.AppendLine(@" And B.REQ_SEQ_NO = A.REQ_SEQ_NO                                                                                                                                                                        ");
            // SUB_LACK_NUM is the recorded requirement count plus the whole pieces still owed. It
            // is always computed from the remaining weight less the tolerance allowance, even for
            // SIZE_KND '02', unlike the WHERE filter further down.
            sb.AppendLine(@" AND B.REC_STS = '1') +GREATEST(FLOOR((NVL(CPP.ORD_REM_WGT, 0) - CPP.ORD_WGT * (CPP.DEL_TOL_MAX + ABS(CPP.DEL_TOL_MIN)) / 100) / TRUNC(((BOI.ORD_WID / 1000) * (BOI.ORD_LEN / 1000) * (BOI.ORD_THK / 1000)) * 7.85, 3)),0)  AS SUB_LACK_NUM ");//缺少支数 通过判定支数－已签发支数
            sb.AppendLine(@",   ( SELECT COUNT(A.REQ_SEQ_NO)                                                                                                                                                                                           ");
            sb.AppendLine(@" FROM TELMEREX.EP_REQ_SLAB_D A, TELMEREX.EP_REQ_SLAB B                                                                                                                                                                           ");
            sb.AppendLine(@" WHERE                                                                                                                                                                                                                     ");
            sb.AppendLine(@" 1 = 1 AND A.ORD_NO = BOI.ORD_NO AND A.ORD_ITEM = BOI.ORD_ITEM                                                                                                                                                             ");
            sb.AppendLine(@" AND A.BLOCK_SEQ >= '01'                                                                                                                                                                                                   ");
            sb.AppendLine(@" AND A.SEQ >= '01'   and A.ord_fl='1'                                                                                                                                                                                                      ");
            sb.AppendLine(@" And B.REQ_SEQ_NO = A.REQ_SEQ_NO                                                                                                                                                                                           ");
            // LACK_NUM is built from exactly the same expression as SUB_LACK_NUM, so the two
            // columns carry equal values.
            sb.AppendLine(@" AND B.REC_STS = '1') +GREATEST(FLOOR((NVL(CPP.ORD_REM_WGT, 0) - CPP.ORD_WGT * (CPP.DEL_TOL_MAX + ABS(CPP.DEL_TOL_MIN)) / 100) / TRUNC(((BOI.ORD_WID / 1000) * (BOI.ORD_LEN / 1000) * (BOI.ORD_THK / 1000)) * 7.85, 3)),0)  AS LACK_NUM");//缺少支数 去掉了签发支数
            // FLG_LOWPOWER is 1 when qp_qlty_slab_lowpower has any row for the order item.
            sb.AppendLine(@" , CASE WHEN (SELECT COUNT(*) FROM TELMEREX.qp_qlty_slab_lowpower where ord_no=boi.ord_no and ord_item=boi.ord_item)<1  THEN 0 ELSE 1 END  FLG_LOWPOWER");//低倍
            // FLG_GB is 1 for levels G1 or G2 unless the grade's detail name is in the listed set.
            // If the grade has no row in the grade table, the subquery is null, NOT IN is unknown,
            // and FLG_GB is 0.
            sb.AppendLine(@", CASE WHEN BOI.STD_DET_CLASS_LVL IN('G1','G2') and  (SELECT  STEEL_GRD_DETAIL FROM  TELMEREX.QP_TELMEREX_CHMC WHERE  STLGRD = BOI.STLGRD) not in ('Q550-QT-1','Q550-QT-2','Q906-1','Q960-2','Q960-3','Q890-1','Q890-2') THEN 1 ELSE 0 END FLG_GB");//国标强度等级为G1和G2
            sb.AppendLine("FROM TELMEREX.cp_prc CPP                                                                                                                                                                                                      ");
            sb.AppendLine("INNER JOIN                                                                                                                                                                                                                 ");
            sb.AppendLine("TELMEREX.BP_ORDER_ITEM boi                                                                                                                                                                                                    ");

            sb.AppendLine("ON BOI.ORD_NO = CPP.ORD_NO                                                                                                                                                                                                 ");
            sb.AppendLine("AND BOI.ORD_ITEM = CPP.ORD_ITEM      ");
            sb.AppendLine("AND BOI.ORD_WID <> 0                 ");
            sb.AppendLine("AND BOI.ORD_LEN <> 0                 ");
            sb.AppendLine("AND BOI.ORD_THK <> 0                 ");
            // The three LEFT JOINs keep order items that lack technical, delivery or
            // standard-header rows. Those columns come back null and are defaulted only where an
            // NVL is written above.
            sb.AppendLine("LEFT JOIN TELMEREX.QP_QLTY_TECH QQT     ");
            sb.AppendLine("ON BOI.ORD_NO = QQT.ORD_NO           ");
            sb.AppendLine("AND BOI.ORD_ITEM = QQT.ORD_ITEM      ");
            sb.AppendLine("LEFT JOIN TELMEREX.QP_QLTY_DELV QQD     ");
            sb.AppendLine("ON BOI.ORD_NO = QQD.ORD_NO           ");
            sb.AppendLine("AND BOI.ORD_ITEM = QQD.ORD_ITEM      ");
            sb.AppendLine("LEFT JOIN  TELMEREX.QP_STD_HEAD QSH ");
            sb.AppendLine(" ON boi.STDSPEC = QSH.STDSPEC           ");
            sb.AppendLine(" AND boi.STDSPEC_YY = QSH.STDSPEC_YY      ");

            sb.AppendLine("WHERE 1 = 1                          ");
            sb.AppendLine(" AND                                 ");
            // Same demand test as in GetQP_QLTY_MATR: the recorded requirement count plus the
            // whole pieces owed must reach 1.
            sb.AppendLine(" (SELECT COUNT(A.REQ_SEQ_NO)                                                                                                                                                                                                        ");
            sb.AppendLine(@"FROM TELMEREX.EP_REQ_SLAB_D A, TELMEREX.EP_REQ_SLAB B                                                                                                                                                                                               ");
            sb.AppendLine(@"WHERE                                                                                                                                                                                                                                         ");
            sb.AppendLine(@"1 = 1 AND A.ORD_NO = BOI.ORD_NO AND A.ORD_ITEM = BOI.ORD_ITEM                                                                                                                                                                                 ");
            sb.AppendLine(@"AND A.BLOCK_SEQ >= '01'                                                                                                                                                                                                                       ");
            sb.AppendLine(@"AND A.SEQ >= '01'   and A.ord_fl='1'                                                                                                                                                                                                                        ");
            sb.AppendLine(@"And B.REQ_SEQ_NO = A.REQ_SEQ_NO                                                                                                                                                                                                               ");
            sb.AppendLine(@"AND B.REC_STS = '1') +                                                                                                                                                                                                                        ");
            sb.AppendLine(@"(case when boi.size_knd = '02'then GREATEST(FLOOR((NVL(CPP.ORD_REM_WGT, 0)) / TRUNC(((BOI.ORD_WID / 1000) * (BOI.ORD_LEN / 1000) * (BOI.ORD_THK / 1000)) * 7.85, 3)),0)     ");
            sb.AppendLine(@"else GREATEST(FLOOR((NVL(CPP.ORD_REM_WGT, 0) - CPP.ORD_WGT * (CPP.DEL_TOL_MAX + ABS(CPP.DEL_TOL_MIN)) / 100) / TRUNC(((BOI.ORD_WID / 1000) * (BOI.ORD_LEN / 1000) * (BOI.ORD_THK / 1000)) * 7.85, 3)), 0) end ) >= 0.95                       ");
            sb.AppendLine("   AND boi.PROD_CD = 'PP'                                                                                                                                                                            ");
            sb.AppendLine("AND boi.REC_STS = '2'                                                                                                                                                                                ");
            sb.AppendLine("and boi.ORD_STS IN('E','D')                                                                                                                                                                         ");
            // This order-kind filter differs from the other order queries in two ways. Its list of
            // fixed order numbers is shorter than in GetQP_QLTY_MATR, and numbers starting with
            // OM6 pass only with kind 'T'.
            sb.AppendLine(@" AND (boi.ord_knd ='A' OR (boi.ord_knd ='T' AND ((SELECT COUNT(*) FROM TELMEREX.BP_ODER_XY BOXY WHERE BOXY.ORDER_NO=BOI.ORD_NO AND BOXY.ORDER_ITEM=BOI.ORD_ITEM  )>0) or boi.ord_no in('OMH23040079','OMH23040083') or  (boi.ord_no like 'OM6%' AND boi.ord_knd ='T') ))     ");//PC料(T)剔除非XY订单    临时解决jc加计订单
            sb.AppendLine("AND boi.CFM_MILL_PLT='C2'");
            // CUST_DEL_TO_DATE is compared as a yyyyMMdd string with the date 183 days ago, so
            // only recent deliveries remain. An order number starting with OMA passes regardless,
            // and a null delivery date passes only through that exception.
            sb.AppendLine("AND (boi.CUST_DEL_TO_DATE>= to_char(sysdate-183,'YYYYMMDD') OR BOI.ORD_NO LIKE 'OMA%' )");
            // A null STDSPEC makes NOT LIKE unknown, so such order items are dropped along with
            // those ending in '-KP'.
            sb.AppendLine("AND boi.STDSPEC NOT  LIKE '%-KP'");
            sb.AppendLine(" and (NVL((SELECT sum(A.WGT)                                                                 ");
            sb.AppendLine(@" FROM TELMEREX.EP_REQ_SLAB_D A, TELMEREX.EP_REQ_SLAB B                                        ");
            sb.AppendLine(@" WHERE                                                                                  ");
            sb.AppendLine(@"1 = 1 AND A.ORD_NO = BOI.ORD_NO AND A.ORD_ITEM = BOI.ORD_ITEM                           ");
            sb.AppendLine(@"AND A.BLOCK_SEQ >= '01'                                                                 ");
            sb.AppendLine(@"AND A.SEQ >= '01'   and A.ord_fl='1'                                                                       ");
            sb.AppendLine(@"And B.REQ_SEQ_NO = A.REQ_SEQ_NO                                                         ");
            // WGT_MIN divided by the per-piece weight must be at least 0.5, with no FLOOR, so half
            // a piece is enough. WGT_MIN 1.6 over a per-piece 3.14 gives 0.51 and passes; 1.5
            // gives 0.48 and fails.
            sb.AppendLine(@"AND B.REC_STS = '1'),0)+(NVL(CPP.ORD_REM_WGT, 0) - CPP.ORD_WGT * (CPP.DEL_TOL_MAX + ABS(CPP.DEL_TOL_MIN)) / 100))/TRUNC(((BOI.ORD_WID / 1000) * (BOI.ORD_LEN / 1000) * (BOI.ORD_THK / 1000)) * 7.85, 3) >=0.5                             ");//订单最小需求量大于免调立支数20200214(订单计划签发－欠材量)/支数

            try
            {

                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lts = db.Query<BP_ORDER_ITEM>(sb.ToString());
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed; lts is still null at this point.
                logger.Error("GetOrder 报错", ex);
            }
            return lts;
        }



        /// <summary>
        /// 获得订单化性
        /// </summary>
        /// <returns></returns>
        public IList<QP_QLTY_CHEM> GetOrderChemistry()
        {
            // Returns the chemistry rows of the order items that pass the C2 demand filter, with
            // no caller-supplied condition. Failures are logged and the empty list is returned.
            StringBuilder sb = new StringBuilder();
            DataTable tbtb = new DataTable();
            IList<QP_QLTY_CHEM> lts = new List<QP_QLTY_CHEM>();

            sb.AppendLine(@"SELECT T.*FROM(");
            // Ranks each order item's QP_QLTY_CHEM rows by KND descending. The kind restriction
            // that decides which rows take part is appended at the end of this same WHERE.
            sb.AppendLine(@"SELECT QQC.*, rank() over(partition by QQC.ord_no, QQC.ord_item order by knd desc) rk from TELMEREX.QP_QLTY_CHEM QQC where (QQC.ORD_NO, QQC.ORD_ITEM)  IN(");//产量判定limit   删除了CPP.ORD_REM_WGT= CPP.ORD_WGT    
            sb.AppendLine("SELECT");
            sb.AppendLine(@"TO_CHAR(BOI.ORD_NO), TO_CHAR(BOI.ORD_ITEM)");
            sb.AppendLine("FROM TELMEREX.cp_prc CPP                                 ");
            sb.AppendLine("INNER  JOIN                                           ");
            sb.AppendLine("TELMEREX.BP_ORDER_ITEM boi                               ");
            sb.AppendLine("ON BOI.ORD_NO = CPP.ORD_NO                            ");
            sb.AppendLine("AND BOI.ORD_ITEM = CPP.ORD_ITEM                       ");
            sb.AppendLine("AND BOI.ORD_WID <> 0                                  ");
            sb.AppendLine("AND BOI.ORD_LEN <> 0                                  ");
            sb.AppendLine("AND BOI.ORD_THK <> 0                                  ");
            sb.AppendLine(" WHERE 1=1 AND                                 ");
            
            sb.AppendLine(" (SELECT COUNT(A.REQ_SEQ_NO)                                                                                                                                                                                                        ");
            sb.AppendLine(@"FROM TELMEREX.EP_REQ_SLAB_D A, TELMEREX.EP_REQ_SLAB B                                                                                                                                                                                               ");
            sb.AppendLine(@"WHERE                                                                                                                                                                                                                                         ");
            sb.AppendLine(@"1 = 1 AND A.ORD_NO = BOI.ORD_NO AND A.ORD_ITEM = BOI.ORD_ITEM                                                                                                                                                                                 ");
            sb.AppendLine(@"AND A.BLOCK_SEQ >= '01'                                                                                                                                                                                                                       ");
            sb.AppendLine(@"AND A.SEQ >= '01'   and A.ord_fl='1'                                                                                                                                                                                                                            ");
            sb.AppendLine(@"And B.REQ_SEQ_NO = A.REQ_SEQ_NO                                                                                                                                                                                                               ");
            sb.AppendLine(@"AND B.REC_STS = '1') +                                                                                                                                                                                                                        ");
            // Same piece-count test as the other order queries. Its order-kind line below matches
            // GetQP_QLTY_TECH's, not GetOrder's.
            sb.AppendLine(@"(case when boi.size_knd = '02'then GREATEST(FLOOR((NVL(CPP.ORD_REM_WGT, 0) ) / TRUNC(((BOI.ORD_WID / 1000) * (BOI.ORD_LEN / 1000) * (BOI.ORD_THK / 1000)) * 7.85, 3)),0)     ");
            sb.AppendLine(@"else GREATEST(FLOOR((NVL(CPP.ORD_REM_WGT, 0) - CPP.ORD_WGT * (CPP.DEL_TOL_MAX + ABS(CPP.DEL_TOL_MIN)) / 100) / TRUNC(((BOI.ORD_WID / 1000) * (BOI.ORD_LEN / 1000) * (BOI.ORD_THK / 1000)) * 7.85, 3)), 0) end ) >= 0.95                       ");
            sb.AppendLine("AND boi.PROD_CD = 'PP'");
            sb.AppendLine("AND boi.REC_STS = '2'             ");
            sb.AppendLine("and boi.ORD_STS IN('E', 'D')      ");
            sb.AppendLine(@" AND (boi.ord_knd ='A' OR (boi.ord_knd ='T' AND ((SELECT COUNT(*) FROM TELMEREX.BP_ODER_XY BOXY WHERE BOXY.ORDER_NO=BOI.ORD_NO AND BOXY.ORDER_ITEM=BOI.ORD_ITEM  )>0) or boi.ord_no in('OMH23040079','OMH23040083') or boi.ord_no like 'OM6%'))     ");//PC料(T)剔除非XY订单    临时解决jc加计订单
            sb.AppendLine("AND boi.CFM_MILL_PLT='C2'");
            sb.AppendLine(")                                 ");
            // Oracle evaluates RANK after WHERE, so only kinds '1' and '2' are ranked. An order
            // item with both kinds gets its '2' rows, and one with only '1' gets those.
            sb.AppendLine(" AND QQC.KND IN ('1','2') ) T WHERE T.rk = 1                ");
            try
            {

                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lts = db.Query<QP_QLTY_CHEM>(sb.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetSurplusMaterial 报错 : ", ex);
            }
            return lts;
        }

        /// <summary>
        /// 获得QP_QLTY_TECH
        /// </summary>
        /// <returns></returns>
        public IList<QP_QLTY_TECH> GetQP_QLTY_TECH(string strWHereOrd)
        {
            // Returns, for each qualifying order item, its keys, the line-dependent melt process
            // code and the rank column. Rows ranked 1 by KND descending are kept, ties included.
            // Failures give the empty list.
            StringBuilder sb = new StringBuilder();
            DataTable tbtb = new DataTable();
            IList<QP_QLTY_TECH> lts = new List<QP_QLTY_TECH>();

            sb.AppendLine(@"SELECT T.*FROM(");
            // MLT_PROC_CD here is MLT_PROC_CD when MLT_PROC_LINE is '1' and MLT_PROC_CD2
            // otherwise, the same choice GetOrder uses for VAC_FLG.
            sb.AppendLine(@"    SELECT QQT.ORD_NO, QQT.ORD_ITEM , DECODE(QQT.MLT_PROC_LINE, '1', QQT.MLT_PROC_CD, QQT.MLT_PROC_CD2) MLT_PROC_CD,rank() over(partition by QQT.ord_no, QQT.ord_item order by knd desc) rk from TELMEREX.QP_QLTY_TECH QQT where(QQT.ORD_NO, QQT.ORD_ITEM)  IN(                  ");//产量判定limit   
            sb.AppendLine("SELECT");
            sb.AppendLine("TO_CHAR(BOI.ORD_NO), TO_CHAR(BOI.ORD_ITEM)");
            sb.AppendLine("FROM TELMEREX.cp_prc CPP                                 ");
            sb.AppendLine("INNER  JOIN                                           ");
            sb.AppendLine("TELMEREX.BP_ORDER_ITEM boi                               ");
            sb.AppendLine("ON BOI.ORD_NO = CPP.ORD_NO                            ");
            sb.AppendLine("AND BOI.ORD_ITEM = CPP.ORD_ITEM                       ");
            sb.AppendLine("AND BOI.ORD_WID <> 0                                  ");
            sb.AppendLine("AND BOI.ORD_LEN <> 0                                  ");
            sb.AppendLine("AND BOI.ORD_THK <> 0                                  ");
            sb.AppendLine("  WHERE 1=1  AND                                 ");

            sb.AppendLine(" (SELECT COUNT(A.REQ_SEQ_NO)                                                                                                                                                                                                        ");
            sb.AppendLine(@"FROM TELMEREX.EP_REQ_SLAB_D A, TELMEREX.EP_REQ_SLAB B                                                                                                                                                                                               ");
            sb.AppendLine(@"WHERE                                                                                                                                                                                                                                         ");
            sb.AppendLine(@"1 = 1 AND A.ORD_NO = BOI.ORD_NO AND A.ORD_ITEM = BOI.ORD_ITEM                                                                                                                                                                                 ");
            sb.AppendLine(@"AND A.BLOCK_SEQ >= '01'                                                                                                                                                                                                                       ");
            sb.AppendLine(@"AND A.SEQ >= '01'   and A.ord_fl='1'                                                                                                                                                                                                                         ");
            sb.AppendLine(@"And B.REQ_SEQ_NO = A.REQ_SEQ_NO                                                                                                                                                                                                               ");
            sb.AppendLine(@"AND B.REC_STS = '1') +                                                                                                                                                                                                                        ");
            sb.AppendLine(@"(case when boi.size_knd = '02'then GREATEST(FLOOR((NVL(CPP.ORD_REM_WGT, 0) ) / TRUNC(((BOI.ORD_WID / 1000) * (BOI.ORD_LEN / 1000) * (BOI.ORD_THK / 1000)) * 7.85, 3)),0)     ");
            sb.AppendLine(@"else GREATEST(FLOOR((NVL(CPP.ORD_REM_WGT, 0) - CPP.ORD_WGT * (CPP.DEL_TOL_MAX + ABS(CPP.DEL_TOL_MIN)) / 100) / TRUNC(((BOI.ORD_WID / 1000) * (BOI.ORD_LEN / 1000) * (BOI.ORD_THK / 1000)) * 7.85, 3)), 0) end ) >= 0.95                       ");
            sb.AppendLine("AND boi.PROD_CD = 'PP'");
            sb.AppendLine("AND boi.REC_STS = '2'             ");
            sb.AppendLine("and boi.ORD_STS IN('E', 'D')      ");
            sb.AppendLine(@" AND (boi.ord_knd ='A' OR (boi.ord_knd ='T' AND ((SELECT COUNT(*) FROM TELMEREX.BP_ODER_XY BOXY WHERE BOXY.ORDER_NO=BOI.ORD_NO AND BOXY.ORDER_ITEM=BOI.ORD_ITEM  )>0) or boi.ord_no in('OMH23040079','OMH23040083') or boi.ord_no like 'OM6%' ))     ");//PC料(T)剔除非XY订单    临时解决jc加计订单
            // The caller's text is placed inside the IN subquery after the order-kind filter. It
            // must therefore be SQL that continues that WHERE, for example starting with AND, and
            // may refer to the boi and CPP aliases. Unlike the sibling order queries this one has
            // no fixed CFM_MILL_PLT condition, so any mill restriction must come from this text. A
            // null argument appends only a line break.
            sb.AppendLine(strWHereOrd);
            sb.AppendLine(")                                 ");
            sb.AppendLine(") T WHERE T.rk = 1                ");
            try
            {

                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lts = db.Query<QP_QLTY_TECH>(sb.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetQP_QLTY_TECH 报错 : ", ex);
            }
            return lts;
        }

        /// <summary>
        /// Reads the whole EP_STD_CROP_LEN table through db_sur. On failure the empty list is
        /// returned.
        /// </summary>
        public IList<EP_STD_CROP_LEN> GetEP_STD_CROP_LEN()
        {
            StringBuilder sb = new StringBuilder();
            DataTable tbtb = new DataTable();
            IList<EP_STD_CROP_LEN> lts = new List<EP_STD_CROP_LEN>();
            sb.AppendLine(@"SELECT *  FROM TELMEREX.EP_STD_CROP_LEN");
            try
            { 
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lts = db.Query<EP_STD_CROP_LEN>(sb.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetEP_STD_CROP_LEN 报错 : ", ex);
            }
            return lts;
        }

        /// <summary>
        /// Same read as GetEP_STD_CROP_LEN, but from the EP_STD_CROP_LEN_TEST table mapped to the
        /// same EP_STD_CROP_LEN type, so either list can be passed where the other is expected.
        /// </summary>
        public IList<EP_STD_CROP_LEN> GetEP_STD_CROP_LEN_TEST()
        {
            StringBuilder sb = new StringBuilder();
            DataTable tbtb = new DataTable();
            IList<EP_STD_CROP_LEN> lts = new List<EP_STD_CROP_LEN>();
            sb.AppendLine(@"SELECT *  FROM TELMEREX.EP_STD_CROP_LEN_TEST");
            try
            {

                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lts = db.Query<EP_STD_CROP_LEN>(sb.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetEP_STD_CROP_LEN 报错 : ", ex);
            }
            return lts;
        }

        /// <summary>
        /// Reads every EP_PLATELEN_M row with no filter or ordering, so rows arrive in whatever
        /// order the database returns them. The empty list comes back on failure.
        /// </summary>
        public IList<EP_PLATELEN_M> GetEP_PLATELEN_M()
        {
            StringBuilder sb = new StringBuilder();
            DataTable tbtb = new DataTable();
            IList<EP_PLATELEN_M> lts = new List<EP_PLATELEN_M>();
            sb.AppendLine(@"SELECT *  FROM TELMEREX.EP_PLATELEN_M");
            try
            {

                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lts = db.Query<EP_PLATELEN_M>(sb.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetEP_PLATELEN_M 报错 : ", ex);
            }
            return lts;
        }
        /// <summary>
        /// Reads every EP_PLATEWID_STD row through db_sur. As with the other whole-table readers
        /// that start from an empty list, a failure and an empty table look the same to the caller.
        /// </summary>
        public IList<EP_PLATEWID_STD> GetEP_PLATEWID_STD()
        {
            StringBuilder sb = new StringBuilder();
            DataTable tbtb = new DataTable();
            IList<EP_PLATEWID_STD> lts = new List<EP_PLATEWID_STD>();
            sb.AppendLine(@"SELECT *  FROM TELMEREX.EP_PLATEWID_STD");
            try
            {

                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lts = db.Query<EP_PLATEWID_STD>(sb.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetEP_PLATEWID_STD 报错 : ", ex);
            }
            return lts;
        }

        /// <summary>
        /// Reads all of QP_STD_HEAD. GetOrder joins this table on STDSPEC and STDSPEC_YY to get
        /// STDSPEC_STLGRD, so both readings of a standard come from the same rows.
        /// </summary>
        public IList<QP_STD_HEAD> GetQP_STD_HEAD()
        {
            StringBuilder sb = new StringBuilder();
            DataTable tbtb = new DataTable();
            IList<QP_STD_HEAD> lts = new List<QP_STD_HEAD>();
            sb.AppendLine(@"SELECT *  FROM TELMEREX.QP_STD_HEAD");
            try
            {

                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lts = db.Query<QP_STD_HEAD>(sb.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetQP_STD_HEAD 报错 : ", ex);
            }
            return lts;
        }

        /// <summary>
        /// Reads every QP_PROD_RATIO row without a filter. Errors are logged and the empty list is
        /// returned.
        /// </summary>
        public IList<QP_PROD_RATIO> GetQP_PROD_RATIO()
        {
            StringBuilder sb = new StringBuilder();
            DataTable tbtb = new DataTable();
            IList<QP_PROD_RATIO> lts = new List<QP_PROD_RATIO>();
            sb.AppendLine(@"SELECT *  FROM TELMEREX.QP_PROD_RATIO");
            try
            {

                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lts = db.Query<QP_PROD_RATIO>(sb.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetQP_PROD_RATIO 报错 : ", ex);
            }
            return lts;
        }


        /// <summary>
        /// Reads the whole EP_SLABDESIGN table into a list, with no ordering applied.
        /// </summary>
        public IList<EP_SLABDESIGN> GetEP_SLABDESIGN()
        {
            StringBuilder sb = new StringBuilder();
            DataTable tbtb = new DataTable();
            IList<EP_SLABDESIGN> lts = new List<EP_SLABDESIGN>();
            sb.AppendLine(@"SELECT *  FROM TELMEREX.EP_SLABDESIGN");
            try
            {

                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lts = db.Query<EP_SLABDESIGN>(sb.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetEP_SLABDESIGN 报错 : ", ex);
            }
            return lts;
        }

        /// <summary>
        /// Returns every EP_ASROLL_LEN_STD row through db_sur, or the empty list if the query
        /// fails.
        /// </summary>
        public IList<EP_ASROLL_LEN_STD> getEP_ASROLL_LEN_STD()
        {
            StringBuilder sb = new StringBuilder();
            DataTable tbtb = new DataTable();
            IList<EP_ASROLL_LEN_STD> lts = new List<EP_ASROLL_LEN_STD>();
            sb.AppendLine(@"SELECT *  FROM TELMEREX.EP_ASROLL_LEN_STD");
            try
            {

                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lts = db.Query<EP_ASROLL_LEN_STD>(sb.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetEP_ASROLL_LEN_STD 报错 : ", ex);
            }
            return lts;
        }

        /// <summary>
        /// Returns every EP_GRD_GROUP row through db_sur, or the empty list on failure.
        /// </summary>
        public IList<EP_GRD_GROUP> getEP_GRD_GROUP()
        {
            StringBuilder sb = new StringBuilder();
            DataTable tbtb = new DataTable();
            IList<EP_GRD_GROUP> lts = new List<EP_GRD_GROUP>();
            sb.AppendLine(@"SELECT *  FROM TELMEREX.EP_GRD_GROUP");
            try
            {

                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lts = db.Query<EP_GRD_GROUP>(sb.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetEP_GRD_GROUP 报错 : ", ex);
            }
            return lts;
        }

        /// <summary>
        /// Reads the same GP_THK_ADD table as GetGPTHKADD. This one returns an empty list on
        /// failure, while GetGPTHKADD returns null.
        /// </summary>
        public IList<GP_THK_ADD> getGP_THK_ADD()
        {
            StringBuilder sb = new StringBuilder();
            DataTable tbtb = new DataTable();
            IList<GP_THK_ADD> lts = new List<GP_THK_ADD>();
            sb.AppendLine(@"SELECT *  FROM TELMEREX.GP_THK_ADD");
            try
            {

                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lts = db.Query<GP_THK_ADD>(sb.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("getGP_THK_ADD 报错 : ", ex);
            }
            return lts;
        }

        /// <summary>
        /// Returns every EP_FUR_SIZE_STD row, or the empty list when the query fails.
        /// </summary>
        public IList<EP_FUR_SIZE_STD> getEP_FUR_SIZE_STD()
        {
            StringBuilder sb = new StringBuilder();
            DataTable tbtb = new DataTable();
            IList<EP_FUR_SIZE_STD> lts = new List<EP_FUR_SIZE_STD>();
            sb.AppendLine(@"SELECT *  FROM TELMEREX.EP_FUR_SIZE_STD");
            try
            {

                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lts = db.Query<EP_FUR_SIZE_STD>(sb.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetEP_FUR_SIZE_STD 报错 : ", ex);
            }
            return lts;
        }

        /// <summary>
        /// Returns the FP_SLAB_DES layout rows of candidate slabs that already have more than three
        /// layout rows, keeping only rows with ORD_CNT above zero. The slab filter is a looser copy
        /// of GetWidThkSlab's. It has no minimum width, length or thickness, no CAC-only line, a
        /// different reason-code list, and a check on the third character of the slab number.
        /// </summary>
        public IList<FP_SLAB_DES> getFP_SLAB_DES()
        {
            StringBuilder sb = new StringBuilder();
            DataTable tbtb = new DataTable();
            IList<FP_SLAB_DES> lts = new List<FP_SLAB_DES>();
            // Besides the stored columns, the select sets PLT to the constant 'C2' and adds blank
            // placeholder columns such as ID, HAN_RSL, ORG_LEN, REM_WGT and REQ_SEQ_NO, so the
            // result carries each of them.
            sb.AppendLine(@"SELECT  fsd_1.*,'C2'  PLT,''  ID ,'' HAN_RSL ,'' HAN_CON, '' HAN_DATE,'' THK_RATIO,'' WID_RATIO,'' HEAD_LEN,'' TAIL_LEN,'' WID_MRGIN,'' SAMP_LEN,'' CUT_LOSS,'' ORG_LEN,'' ORG_WGT,'' ORG_THK,'' ORG_WID,'' REM_LEN,'' REM_WGT,'' REQ_SEQ_NO,'' SUB_KIND  FROM TELMEREX.FP_SLAB_DES FSD_1                  ");
            sb.AppendLine(@"LEFT JOIN TELMEREX.FP_SLAB fs                                              ");
            sb.AppendLine(@"ON fs.SLAB_NO = fsd_1.SLAB_NO                                           ");
            sb.AppendLine(@"WHERE FSD_1.SLAB_NO IN(                                                 ");//添加判断条件
            sb.AppendLine(@"SELECT fsd.SLAB_NO FROM TELMEREX.FP_SLAB_DES fsd WHERE fsd.SLAB_NO IN (    ");//添加判断条件
            sb.AppendLine(@"   SELECT A.SLAB_NO ");
            sb.AppendLine(@"    FROM  TELMEREX.FP_SLAB A                                                 ");
            sb.AppendLine(@"WHERE 1 = 1                    ");
            sb.AppendLine(@"  AND(A.PROC_CD = 'CAC'  OR  ");
            // This copy of the CAD-branch test blocks on a different list of reason codes from the
            // one in GetWidThkSlab and the other slab queries.
            sb.AppendLine(@"       ((SELECT COUNT(*) FROM  TELMEREX.CP_SLAB_DELI_DET C WHERE C.SLAB_NO = A.SLAB_NO AND C.REASON_CD  NOT IN('1080','2014','2015','2018','2026','3014','5011','5013','8081')  AND EST_CD  IS  NULL) < 1)");
            sb.AppendLine(@"        AND A.PROC_CD='CAD' )                                                                                                      ");
            //规定分配CO3库区的坯
            sb.AppendLine(@"   AND((SELECT COUNT(*) FROM  TELMEREX.CP_SLAB_DELI_DET C WHERE C.SLAB_NO = A.SLAB_NO AND C.EST_CD  IN  （'0002','0003','2010'）) < 1 )");//去掉消纳坏锭的坯
            sb.AppendLine(" AND A.ORD_FL = '2'                                                                                                                                   ");//通过判定能产
            sb.AppendLine(" AND A.REC_STS = '2'                                                                                                                                  ");//在库
            sb.AppendLine(" AND NVL(A.OUT_PLT_CD,'9')     <> '0'                                                                                                                 ");//行先为空或非0
            sb.AppendLine("   AND  NOT  (A.THK>=360 AND   A.LEN <2500 )                      ");//厚度大于360和长度小于2500的坯不要
            sb.AppendLine("   AND  not  ( (substr(A.LOC,1,7) in   ('S7I1701','S7I1702','S7I1703','S7I1801','S7I1802','S7I1803') or substr(A.LOC,1,5) in ('S3E04','S3E05','S3E06') ) and CUR_INV='00')                   ");//增加s3e04为C3库或者s7i为内部库不能作为库存坯
            sb.AppendLine(" AND A.WGT > 0                                                                                                                                        ");//实重大于0
            sb.AppendLine(" AND NVL(A.PLAN_SLAB_CUT_FL,'N')   = 'N'                                                                                                              ");//没有占用
            // The third character of the slab number must not be 'F'.
            sb.AppendLine(" AND SUBSTR(A.SLAB_NO,3,1)    <> 'F'                                                                                                                  ");//料号是A或空
            sb.AppendLine(" AND NVL(A.QUALITY_UPD_GRD, 'N')   NOT IN('N','E')                                                                                                    ");//起判坯过滤
            sb.AppendLine("  AND ( (NVL(A.PLAN_MILL_PLT,'N') LIKE '%C2' || '%') OR ((NVL(A.PLAN_MILL_PLT,'N') LIKE 'C1'|| '%') AND (A.CUR_INV ='HB' OR A.THK>230 OR A.LEN<3900)  ) or  (select COUNT(*) from telmerex.fp_slab_C2  WHERE SLAB_NO=A.SLAB_NO AND FL='1')>0   )                                                                      ");//匹配计划C2产线
            sb.AppendLine(" AND NVL(A.PLAN_SLAB_MERGE_FL,'N') = 'N'    )                              ");//优先级未知,非简单排序  
            sb.AppendLine(" GROUP BY fsd.SLAB_NO                                                                  ");
            // HAVING > 3 keeps only slabs with at least four layout rows. getEP_SLAB_DES uses >= 3
            // on its own table, so a slab with exactly three rows is read there but not here.
            sb.AppendLine(" HAVING(COUNT(fsd.SLAB_NO) > 3)                                                        ");//大于等于3改为大于3
            sb.AppendLine(" )                                                                                     ");
            // ORD_CNT > 0 is tested per returned row, after the slab was chosen by its full row
            // count, so a slab may come back with fewer than four rows.
            sb.AppendLine(" AND fsd_1.ORD_CNT > 0                                                                 ");
            // Slabs come highest number first, and within a slab by BLOCK_SEQ and then seq,
            // ascending.
            sb.AppendLine(" ORDER BY  fsd_1.SLAB_NO DESC, fsd_1.BLOCK_SEQ,fsd_1.seq                               ");
            try
            {

                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lts = db.Query<FP_SLAB_DES>(sb.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetFP_SLAB_DES 报错 : ", ex);
            }
            return lts;
        }
        /// <summary>
        /// Reads the unqualified SUBS_THICK_LIMIT table from the "db" connection. Errors give the
        /// empty list.
        /// </summary>
        public IList<SUBS_THICK_LIMIT> getSUBS_THICK_LIMIT()
        {
            StringBuilder sb = new StringBuilder();
            DataTable tbtb = new DataTable();
            IList<SUBS_THICK_LIMIT> lts = new List<SUBS_THICK_LIMIT>();
            sb.AppendLine(@"SELECT *  FROM SUBS_THICK_LIMIT");
            try
            {

                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db"))
                {
                    lts = db.Query<SUBS_THICK_LIMIT>(sb.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetSUBS_THICK_LIMIT 报错 : ", ex);
            }
            return lts;
        }


        /// <summary>
        /// Returns the whole grade-detail table that GetWidThkSlab and GetOrder also consult per
        /// row for STEEL_GRD_DETAIL.
        /// </summary>
        public IList<QP_TELMEREX_CHMC> getQP_TELMEREX_CHMC()
        {
            StringBuilder sb = new StringBuilder();
            DataTable tbtb = new DataTable();
            IList<QP_TELMEREX_CHMC> lts = new List<QP_TELMEREX_CHMC>();
            sb.AppendLine(@"SELECT *  FROM TELMEREX.QP_TELMEREX_CHMC");
            try
            {

                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lts = db.Query<QP_TELMEREX_CHMC>(sb.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetQP_TELMEREX_CHMC 报错 : ", ex);
            }
            return lts;
        }

        public IList<CP_TELMEREX_CHMC_SL> getCP_TELMEREX_CHMC_SL()
        {
            StringBuilder sb = new StringBuilder();
            DataTable tbtb = new DataTable();
            IList<CP_TELMEREX_CHMC_SL> lts = new List<CP_TELMEREX_CHMC_SL>();
            // NVL to a single space together with the <> ' ' test drops rows whose CLASS_FL is
            // null or a single space.
            sb.AppendLine(@"SELECT *  FROM TELMEREX.CP_TELMEREX_CHMC_SL CNCS WHERE NVL( CNCS.CLASS_FL , ' ')<>' '");
            try
            {
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lts = db.Query<CP_TELMEREX_CHMC_SL>(sb.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetCP_TELMEREX_CHMC_SL 报错 : ", ex);
            }
            return lts;
        }


        /// <summary>
        /// Reads TB_SLAB_CONF from the "db" connection. The empty list is returned on failure.
        /// </summary>
        public IList<TB_SLAB_CONF> getTB_SLAB_CONF()
        {
            StringBuilder sb = new StringBuilder();
            DataTable tbtb = new DataTable();
            IList<TB_SLAB_CONF> lts = new List<TB_SLAB_CONF>();
            sb.AppendLine(@"SELECT *  FROM TB_SLAB_CONF");
            try
            {

                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db"))
                {
                    lts = db.Query<TB_SLAB_CONF>(sb.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetTB_SLAB_CONF 报错 : ", ex);
            }
            return lts;
        }


        /// <summary>
        /// Returns every QP_QLTY_TECH_REPLACE row through db_sur, or the empty list on failure.
        /// </summary>
        public IList<QP_QLTY_TECH_REPLACE> getQP_QLTY_TECH_REPLACE()
        {
            StringBuilder sb = new StringBuilder();
            DataTable tbtb = new DataTable();
            IList<QP_QLTY_TECH_REPLACE> lts = new List<QP_QLTY_TECH_REPLACE>();
            sb.AppendLine(@"SELECT *  FROM TELMEREX.QP_QLTY_TECH_REPLACE");
            try
            {

                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lts = db.Query<QP_QLTY_TECH_REPLACE>(sb.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetQP_QLTY_TECH_REPLACE 报错 : ", ex);
            }
            return lts;
        }

        /// <summary>
        /// Returns the open C2 requirement headers that have at least three detail rows, in
        /// SLAB_LEN order, each with a computed ROW_NUM.
        /// </summary>
        public IList<EP_REQ_SLAB> getEP_REQ_SLAB()
        {
            StringBuilder sb = new StringBuilder();
            DataTable tbtb = new DataTable();
            IList<EP_REQ_SLAB> lts = new List<EP_REQ_SLAB>();
            // ROWNUM comes from the inner query, which is already sorted by SLAB_LEN, so it is the
            // row's position in length order. ROW_NUM puts the rounded slab weight in front of
            // that position: SLAB_WGT '23.6' at position 5 gives 24·10000 + 5 = 240005. Values
            // stay distinct across weights only while fewer than 10000 rows come back. A SLAB_WGT
            // that is not numeric makes TO_NUMBER fail the whole read.
            sb.AppendLine(@"SELECT  round(to_number(slab_wgt))*10000+rownum ROW_NUM,rownum,T.*FROM(              ");
            sb.AppendLine(@"SELECT ERS.* FROM TELMEREX.EP_REQ_SLAB ERS        ");
            sb.AppendLine(@"WHERE ERS.REC_STS = '1' AND ERS.REQ_PLT = 'C2' ");
            // Headers need REC_STS '1', REQ_PLT 'C2' and three or more detail rows.
            // getEP_REQ_SLAB_D repeats this exact condition, so both lists cover the same headers.
            sb.AppendLine(@"AND (select count(*) from  TELMEREX.EP_REQ_SLAB_D ERSD where ERSD.REQ_SEQ_NO=ERS.REQ_SEQ_NO)>=3 ");
            sb.AppendLine(@"ORDER BY ERS.SLAB_LEN) T                       ");
            try
            {

                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lts = db.Query<EP_REQ_SLAB>(sb.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetEP_REQ_SLAB 报错 : ", ex);
            }
            return lts;
        }
        /// <summary>
        /// Returns every detail row of the headers that getEP_REQ_SLAB selects, with a blank
        /// USE_FLG column added to each row.
        /// </summary>
        public IList<EP_REQ_SLAB_D> getEP_REQ_SLAB_D()
        {
            StringBuilder sb = new StringBuilder();
            DataTable tbtb = new DataTable();
            IList<EP_REQ_SLAB_D> lts = new List<EP_REQ_SLAB_D>();
            sb.AppendLine(@"SELECT ERSD.* ,''  USE_FLG   FROM TELMEREX.EP_REQ_SLAB_D ERSD WHERE ERSD.REQ_SEQ_NO IN(");
            sb.AppendLine(@"SELECT ERS.REQ_SEQ_NO FROM TELMEREX.EP_REQ_SLAB ERS");
            sb.AppendLine(@"WHERE ERS.REC_STS = '1' AND ERS.REQ_PLT = 'C2'");
            // The inner alias ERSD shadows the outer one, so the count is per header, matching
            // getEP_REQ_SLAB.
            sb.AppendLine(@"AND (select count(*) from  TELMEREX.EP_REQ_SLAB_D ERSD where ERSD.REQ_SEQ_NO=ERS.REQ_SEQ_NO)>=3) ");
            try
            {

                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lts = db.Query<EP_REQ_SLAB_D>(sb.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetEP_REQ_SLAB_D 报错 : ", ex);
            }
            return lts;
        }




        /// <summary>
        /// 获得化性
        /// </summary>
        /// <returns></returns>
        public IList<QP_CHEM_RSLT> GetChemistry()
        {
            // Returns the chemistry result rows of every heat that has a candidate slab. The slab
            // filter is a looser copy without size limits or the CAC-only line. A heat with
            // several candidate slabs is listed once by IN, so its rows are not repeated.
            StringBuilder sb = new StringBuilder();
            DataTable tbtb = new DataTable();
            IList<QP_CHEM_RSLT> lts = new List<QP_CHEM_RSLT>();

            sb.AppendLine(@"SELECT * FROM TELMEREX.QP_CHEM_RSLT WHERE HEAT_NO IN   ( ");//产量判定limit   
            sb.AppendLine(@"SELECT                  ");
            sb.AppendLine(@"A.HEAT_NO                           ");
            sb.AppendLine(@"FROM  TELMEREX.FP_SLAB A               ");
            sb.AppendLine(@"WHERE 1 = 1                         ");

            sb.AppendLine(@" AND(A.PROC_CD = 'CAC'  OR          ");
            sb.AppendLine(@"       ((SELECT COUNT(*) FROM  TELMEREX.CP_SLAB_DELI_DET C WHERE C.SLAB_NO = A.SLAB_NO AND C.REASON_CD  NOT IN('2015','5019','1080','2018','2025','2024')  AND EST_CD  IS  NULL) < 1)");
            sb.AppendLine(@"        AND A.PROC_CD='CAD' )                                                                                                      ");
            //规定分配CO3库区的坯
            sb.AppendLine(@"   AND((SELECT COUNT(*) FROM  TELMEREX.CP_SLAB_DELI_DET C WHERE C.SLAB_NO = A.SLAB_NO AND C.EST_CD  IN  （'0002','0003','2010'）) < 1 )");//去掉消纳坏锭的坯
            sb.AppendLine(@" AND A.ORD_FL = '2'                                                                                          ");//通过判定能产
            sb.AppendLine(@" AND A.REC_STS = '2'                                                                                         ");//在库
            sb.AppendLine(@" AND NVL(A.OUT_PLT_CD,'9')     <> '0'                                                                        ");//行先为空或非0
         
            sb.AppendLine(@" AND A.WGT > 0                                                                                               ");//实重大于0
            sb.AppendLine(@" AND NVL(A.PLAN_SLAB_CUT_FL,'N')   = 'N'                                                                     ");//没有占用
            sb.AppendLine(@" AND SUBSTR(A.SLAB_NO,3,1)    <> 'F'                                                                         ");//料号是A或空
            sb.AppendLine(@" AND NVL(A.QUALITY_UPD_GRD, 'N')   NOT IN('N','E')                                                           ");//起判坯过滤
            sb.AppendLine("   AND  not  ( (substr(A.LOC,1,7) in   ('S7I1701','S7I1702','S7I1703','S7I1801','S7I1802','S7I1803') or substr(A.LOC,1,5) in ('S3E04','S3E05','S3E06') ) and CUR_INV='00')                   ");//增加s3e04为C3库或者s7i为内部库不能作为库存坯
            sb.AppendLine("  AND ( (NVL(A.PLAN_MILL_PLT,'N') LIKE '%C2' || '%') OR ((NVL(A.PLAN_MILL_PLT,'N') LIKE 'C1'|| '%') AND (A.CUR_INV ='HB' OR A.THK>230 OR A.LEN<3900)  ) or  (select COUNT(*) from telmerex.fp_slab_C2  WHERE SLAB_NO=A.SLAB_NO AND FL='1')>0   )                                                                      ");//匹配计划C2产线
            sb.AppendLine(@" AND  NVL(A.PLAN_SLAB_MERGE_FL,'N') =        'N'                                      ");//优先级未知,非简单排序   

            // Closes the IN list. QP_CHEM_RSLT rows whose HEAT_NO is null never match.
            sb.AppendLine(@")                                                                                      ");
            try
            {

                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lts = db.Query<QP_CHEM_RSLT>(sb.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetChemistry 报错 : ", ex);
            }
            return lts;
        }


        /// <summary>
        /// 获得工序加厚
        /// </summary>
        /// <returns></returns>
        public IList<GP_THK_ADD> GetGPTHKADD()
        {
            // Reads all of GP_THK_ADD. Unlike getGP_THK_ADD, the result starts as null, so a
            // failed query returns null.
            StringBuilder sb = new StringBuilder();
            IList<GP_THK_ADD> InstGP_THK_ADD = null;
            try
            {
                sb.AppendLine(@"SELECT  *  FROM TELMEREX.GP_THK_ADD");
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    InstGP_THK_ADD = db.Query<GP_THK_ADD>(sb.ToString());

                }
            }
            catch (Exception ex)
            {
                logger.Error("GetGPTHKADD 报错", ex);
            }
            return InstGP_THK_ADD;
        }


        /// <summary>
        /// Finds a REQ_SEQ_NO recorded for the order item of the given layout row: the first one
        /// returned among detail rows with ORD_FL '1' under a header with REC_STS '1'. There is no
        /// ORDER BY, so with several matches the database decides which comes first. An empty
        /// string is returned when nothing matches or when any exception occurs, including a null
        /// FSD; the exception is not logged.
        /// </summary>
        public static string GetSlabNo(FP_SLAB_DES FSD)
        {
            string str_return = string.Empty;

            DataTable tb = new DataTable();
            StringBuilder sbb = new StringBuilder();
            try
            {
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {


                    sbb.AppendLine(@"    SELECT A.REQ_SEQ_NO                                ");//判锭坯
                    sbb.AppendLine(@"   FROM TELMEREX.EP_REQ_SLAB_D A, TELMEREX.EP_REQ_SLAB B   ");
                    sbb.AppendLine(@"   WHERE                                             ");
                    sbb.AppendLine(@"   1 = 1                                             ");
                    sbb.AppendLine(@"   AND A.BLOCK_SEQ >= '01'                             ");
                    sbb.AppendLine(@"     AND A.SEQ >= '01'   and A.ord_fl='1'                                ");
                    sbb.AppendLine(@"     And B.REQ_SEQ_NO = A.REQ_SEQ_NO                  ");
                    sbb.AppendLine(@"     AND B.REC_STS = '1'                             ");
                    // AppendFormat adds no line break, so the ORD_NO and ORD_ITEM conditions run
                    // on after the previous line, and their leading spaces keep the tokens apart.
                    // Single quotes in the values are doubled so they stay inside the SQL string
                    // literal.
                    sbb.AppendFormat(@"   AND A.ORD_NO = '{0}'                            ", FSD.ORD_NO?.Replace("'", "''"));        //订单                   
                    sbb.AppendFormat(@"   AND A.ORD_ITEM = '{0}'                          ", FSD.ORD_ITEM?.Replace("'", "''"));
                    // This untyped Query returns a DataTable, which is read below by column name.
                    tb = db.Query(sbb.ToString());
                    if (tb.Rows.Count > 0)
                    {
                        // Only the first row is used; any later matches are ignored.
                        str_return = tb.Rows[0]["REQ_SEQ_NO"].ToString();
                    }
                }
            }
            catch (Exception ex)
            { }
            return str_return;
        }


        /// <summary>
        /// 获得角宽限制
        /// </summary>
        /// <returns></returns>
        public IList<ANGLE_WID_LIMIT> GetAngleWidLimit()
        {
            // Reads ANGLE_WID_LIMIT from the "db" connection. The result starts as null, so a
            // failure returns null.
            StringBuilder sb = new StringBuilder();
            IList<ANGLE_WID_LIMIT> InstANGLE_WID_LIMIT = null;
            try
            {
                sb.AppendLine(@"SELECT  *  FROM ANGLE_WID_LIMIT");
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db"))
                {
                    InstANGLE_WID_LIMIT = db.Query<ANGLE_WID_LIMIT>(sb.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetAngleWidLimit 报错", ex);
            }
            return InstANGLE_WID_LIMIT;
        }

        /// <summary>
        /// Returns FP_CAD_INF rows for heats that have a candidate slab. Rows are matched by the
        /// first 8 characters of SLAB_NO, so every FP_CAD_INF row sharing that prefix comes back,
        /// including rows of slabs that did not pass. The slab filter has GetWidThkSlab's size
        /// limits but neither the CAC-only line nor the THK &lt; 160 and C3 exclusions.
        /// </summary>
        public IList<FP_CAD_INF> GetFP_CAD_INF()
        {
            StringBuilder sb = new StringBuilder();
            DataTable tbtb = new DataTable();
            IList<FP_CAD_INF> lts = new List<FP_CAD_INF>();
            sb.AppendLine(@"            SELECT* FROM TELMEREX.FP_CAD_INF WHERE substr(SLAB_NO, 1, 8) IN(                                                                                                                    ");
            sb.AppendLine(@"SELECT                                                                                                                                                                                       ");
            sb.AppendLine(@"substr(SLAB_NO, 1, 8)                                                                                                                                                                        ");
            sb.AppendLine(@"FROM  TELMEREX.FP_SLAB A                                                                                                                                                                        ");
            sb.AppendLine(@"WHERE 1 = 1                                                                                                                                                                                  ");
            sb.AppendLine(@"  AND(A.PROC_CD = 'CAC'  OR  ");
            sb.AppendLine(@"       ((SELECT COUNT(*) FROM  TELMEREX.CP_SLAB_DELI_DET C WHERE C.SLAB_NO = A.SLAB_NO AND C.REASON_CD  NOT IN('2015','5019','1080','2018','2025','2024')  AND EST_CD  IS  NULL) < 1)");
            sb.AppendLine(@"        AND A.PROC_CD='CAD' )                                                                                                      ");
            sb.AppendLine(@"   AND((SELECT COUNT(*) FROM  TELMEREX.CP_SLAB_DELI_DET C WHERE C.SLAB_NO = A.SLAB_NO AND C.EST_CD  IN  （'0002','0003','2010'）) < 1 )");
            sb.AppendLine(@"    AND A.ORD_FL = '2'                                                   ");//通过判定能产
            sb.AppendLine(@"    AND A.REC_STS = '2'                                                  ");//在库
            sb.AppendLine(@"    AND NVL(A.OUT_PLT_CD,'9')         <> '0'                             ");//行先为空或非0
            sb.AppendLine(@"   AND A.WGT > 0                                                         ");//实重大于0
            sb.AppendLine(@"   AND NVL(A.PLAN_SLAB_CUT_FL,'N')   = 'N'                               ");//没有占用
            sb.AppendLine(@"   AND NVL(A.QUALITY_UPD_GRD, 'N')   NOT IN('N','E')                     ");//起判坯过滤
            sb.AppendLine(@"   AND LEAST(A.WID, A.LEN) >= 1600 ");//宽度<1600的不要
            sb.AppendLine(@"   AND GREATEST(A.WID, A.LEN) >= 2500 ");//长度<2500的不要
            sb.AppendLine(@"   AND A.THK >= 120 ");//厚度120的不要
            sb.AppendLine(@" AND NVL(A.PLAN_SLAB_MERGE_FL,'N') = 'N'                                  ");//优先级未知,非简单排序   
            sb.AppendLine(@"   AND ( (NVL(A.PLAN_MILL_PLT,'N') LIKE '%C2' || '%') OR ((NVL(A.PLAN_MILL_PLT,'N') LIKE 'C1'|| '%') AND (A.CUR_INV ='HB' OR A.THK>230 OR A.LEN<3900)) or  (select COUNT(*) from telmerex.fp_slab_C2  WHERE SLAB_NO=A.SLAB_NO AND FL='1')>0  )             ");//匹配计划C2产线
            sb.AppendLine(@"   AND  NOT  (A.THK>=360 AND   A.LEN <2500 )                      ");//厚度大于360和长度小于2500的坯不要
            // The final parenthesis on this line closes the IN list opened in the first line of
            // the query.
            sb.AppendLine(@"   AND  not  ( (substr(A.LOC,1,7) in   ('S7I1701','S7I1702','S7I1703','S7I1801','S7I1802','S7I1803') or substr(A.LOC,1,5) in ('S3E04','S3E05','S3E06') ) and CUR_INV='00')   )                ");//增加s3e04为C3库或者s7i为内部库不能作为库存坯
            try
            {

                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lts = db.Query<FP_CAD_INF>(sb.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetFP_CAD_INF 报错 : ", ex);
            }
            return lts;
        }

        /// <summary>
        /// Returns EP_SLAB_DES rows of candidate slabs that have at least three rows there, mapped
        /// to FP_SLAB_DES and ordered like getFP_SLAB_DES. Compared with that method, it reads a
        /// different table, accepts exactly three rows, has no ORD_CNT filter and no
        /// third-character check, and adds GetWidThkSlab's size limits.
        /// </summary>
        public IList<FP_SLAB_DES> getEP_SLAB_DES()
        {
            StringBuilder sb = new StringBuilder();
            DataTable tbtb = new DataTable();
            IList<FP_SLAB_DES> lts = new List<FP_SLAB_DES>();
            // SLAB_NO is selected once under its own alias and again through fsd_1.*. PLT is the
            // constant 'C2', and the trailing blank columns include POSITION_TYPE, POSITION_X,
            // POSITION_Y and FL, which getFP_SLAB_DES does not add.
            sb.AppendLine(@"SELECT  fsd_1.SLAB_NO SLAB_NO,fsd_1.*,'C2'  PLT,''  ID ,'' HAN_RSL ,'' HAN_CON, '' HAN_DATE,'' THK_RATIO,'' WID_RATIO,'' HEAD_LEN,'' TAIL_LEN,'' WID_MRGIN,'' SAMP_LEN,'' CUT_LOSS,'' ORG_LEN,'' ORG_WGT,'' ORG_THK,'' ORG_WID,'' REM_LEN,'' REM_WGT,'' REQ_SEQ_NO,'' SUB_KIND,'' POSITION_TYPE,'' POSITION_X,'' POSITION_Y,'' FL  FROM TELMEREX.EP_SLAB_DES FSD_1                  ");
            sb.AppendLine(@"LEFT JOIN TELMEREX.FP_SLAB fs                                              ");
            sb.AppendLine(@"ON fs.SLAB_NO = fsd_1.SLAB_NO                                           ");
            sb.AppendLine(@"WHERE FSD_1.SLAB_NO IN(                                                 ");//添加判断条件
            sb.AppendLine(@"SELECT fsd.SLAB_NO FROM TELMEREX.EP_SLAB_DES fsd WHERE fsd.SLAB_NO IN (    ");//添加判断条件
            sb.AppendLine(@"   SELECT A.SLAB_NO ");
            sb.AppendLine(@"    FROM  TELMEREX.FP_SLAB A                                                 ");
            sb.AppendLine(@"WHERE 1 = 1                    ");
            sb.AppendLine(@"  AND(A.PROC_CD = 'CAC'  OR  ");
            sb.AppendLine(@"       ((SELECT COUNT(*) FROM  TELMEREX.CP_SLAB_DELI_DET C WHERE C.SLAB_NO = A.SLAB_NO AND C.REASON_CD  NOT IN('2015','5019','1080','2018','2025','2024')  AND EST_CD  IS  NULL) < 1)");
            sb.AppendLine(@"        AND A.PROC_CD='CAD' )                                                                                                      ");
            //规定分配CO3库区的坯
            sb.AppendLine(@"   AND((SELECT COUNT(*) FROM  TELMEREX.CP_SLAB_DELI_DET C WHERE C.SLAB_NO = A.SLAB_NO AND C.EST_CD  IN  （'0002','0003','2010'）) < 1 )");//去掉消纳坏锭的坯
            sb.AppendLine(@"    AND A.ORD_FL = '2'                                                   ");//通过判定能产
            sb.AppendLine(@"    AND A.REC_STS = '2'                                                  ");//在库
            sb.AppendLine(@"    AND NVL(A.OUT_PLT_CD,'9')         <> '0'                             ");//行先为空或非0
           
            
            sb.AppendLine(@"   AND A.WGT > 0                                                         ");//实重大于0
            sb.AppendLine(@"   AND NVL(A.PLAN_SLAB_CUT_FL,'N')   = 'N'                               ");//没有占用
            sb.AppendLine(@"   AND NVL(A.QUALITY_UPD_GRD, 'N')   NOT IN('N','E')                     ");//起判坯过滤
            sb.AppendLine(@"   AND LEAST(A.WID, A.LEN) >= 1600 ");//宽度<1600的不要
            sb.AppendLine(@"   AND GREATEST(A.WID, A.LEN) >= 2500 ");//长度<2500的不要
            sb.AppendLine(@"   AND  NOT  (A.THK>=360 AND   A.LEN <2500 )                      ");//厚度大于360和长度小于2500的坯不要
            sb.AppendLine(@"   AND  not  ( (substr(A.LOC,1,7) in   ('S7I1701','S7I1702','S7I1703','S7I1801','S7I1802','S7I1803') or substr(A.LOC,1,5) in ('S3E04','S3E05','S3E06') ) and CUR_INV='00')                   ");//增加s3e04为C3库或者s7i为内部库不能作为库存坯
            sb.AppendLine(@"   AND A.THK >= 120 ");//厚度120的不要
            sb.AppendLine(@" AND NVL(A.PLAN_SLAB_MERGE_FL,'N') = 'N'                                  ");//优先级未知,非简单排序   
            sb.AppendLine(@"    AND ( (NVL(A.PLAN_MILL_PLT,'N') LIKE '%C2' || '%') OR ((NVL(A.PLAN_MILL_PLT,'N') LIKE 'C1'|| '%') AND (A.CUR_INV ='HB' OR A.THK>230 OR A.LEN<3900)  ) or  (select COUNT(*) from telmerex.fp_slab_C2  WHERE SLAB_NO=A.SLAB_NO AND FL='1')>0  )                   ");//匹配计划C2产线
            sb.AppendLine(@") GROUP BY fsd.SLAB_NO                                                                  ");
            // At least three rows per slab in EP_SLAB_DES, counting all of that slab's rows there.
            sb.AppendLine(@" HAVING(COUNT(fsd.SLAB_NO) >= 3)                                                        ");//大于等于3
            sb.AppendLine(@" )                                                                                     ");
            sb.AppendLine(@" ORDER BY  fsd_1.SLAB_NO DESC, fsd_1.BLOCK_SEQ,fsd_1.seq                               ");
            try
            {

                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lts = db.Query<FP_SLAB_DES>(sb.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetFP_SLAB_DES 报错 : ", ex);
            }
            return lts;
        }

        /// <summary>
        /// Reads the Yield_control table through db_sur; getTB_YIELD_CONTROL reads a separately
        /// named table through "db". The empty list is returned on failure.
        /// </summary>
        public IList<YIElD_CONTROL> getYIElD_CONTROL()
        {
            StringBuilder sb = new StringBuilder();
            DataTable tbtb = new DataTable();
            IList<YIElD_CONTROL> lts = new List<YIElD_CONTROL>();
            sb.AppendLine(@"SELECT  * from telmerex.Yield_control");
            try
            {

                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lts = db.Query<YIElD_CONTROL>(sb.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("getYIElD_CONTROL 报错 : ", ex);
            }
            return lts;
        }
        /// <summary>
        /// Returns every BP_FD_DATE row through db_sur, or the empty list on failure.
        /// </summary>
        public IList<BP_FD_DATE> getBP_FD_DATE()
        {
            StringBuilder sb = new StringBuilder();
            DataTable tbtb = new DataTable();
            IList<BP_FD_DATE> lts = new List<BP_FD_DATE>();
            sb.AppendLine(@"SELECT  * from telmerex.BP_FD_DATE");
            try
            {

                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lts = db.Query<BP_FD_DATE>(sb.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("getBP_FD_DATE 报错 : ", ex);
            }
            return lts;
        }

        /// <summary>
        /// Reads SPECIAL_VARIETIES through db_sur. The result starts as null and stays null on
        /// failure.
        /// </summary>
        public IList<SPECIAL_VARIETIES> GetSPECIAL_VARIETIES()
        {
            StringBuilder sb = new StringBuilder();
            IList<SPECIAL_VARIETIES> InstSPECIAL_VARIETIES = null;
            try
            {
                sb.AppendLine(@"SELECT  *  FROM TELMEREX.SPECIAL_VARIETIES");
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    InstSPECIAL_VARIETIES = db.Query<SPECIAL_VARIETIES>(sb.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetSPECIAL_VARIETIES 报错", ex);
            }
            return InstSPECIAL_VARIETIES;
        }


        /// <summary>
        /// Reads FB_SLAB_001 through db_sur; GetAddPlateCount leaves out slabs listed in this
        /// table. Null is returned on failure.
        /// </summary>
        public IList<FB_SLAB_001> GetFB_SLAB_001()
        {
            StringBuilder sb = new StringBuilder();
            IList<FB_SLAB_001> InstFB_SLAB_001 = null;
            try
            {
                sb.AppendLine(@"SELECT  *  FROM TELMEREX.FB_SLAB_001");
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    InstFB_SLAB_001 = db.Query<FB_SLAB_001>(sb.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetFB_SLAB_001 报错", ex);
            }
            return InstFB_SLAB_001;
        }
        /// <summary>
        /// Reads TB_APPOINT_ORDER from the "db" connection; null is returned on failure.
        /// </summary>
        public IList<TB_APPOINT_ORDER> GetTB_APPOINT_ORDER()
        {
            StringBuilder sb = new StringBuilder();
            IList<TB_APPOINT_ORDER> InstTB_APPOINT_ORDER = null;
            try
            {
                sb.AppendLine(@"SELECT  *  FROM TB_APPOINT_ORDER");
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db"))
                {
                    InstTB_APPOINT_ORDER = db.Query<TB_APPOINT_ORDER>(sb.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("gLTB_APPOINT_ORDER 报错", ex);
            }
            return InstTB_APPOINT_ORDER;
        }
        /// <summary>
        /// 内贸加开钢板数
        /// </summary>
        /// <returns></returns>
        public IList<AddPlateCount> GetAddPlateCount()
        {
            // Counts plates per heat, thickness and applied standard. Only heats with a candidate
            // slab of one of three listed grades and no FB_SLAB_001 entry are included, and only
            // standards with the listed prefix. Null is returned on failure.
            StringBuilder sb = new StringBuilder();
            IList<AddPlateCount> InstTB_APPOINT_ORDER = null;
            try
            {
                // COUNT ignores the NULL from the ELSE branch, so COUNT is the number of plates
                // whose ORD_ITEM is even as a number; items '1', '2' and '4' give 2. An ORD_ITEM
                // that is not numeric makes TO_NUMBER fail the query. The heat is the first 8
                // characters of both the plate and the slab number. The slab filter repeats
                // GetWidThkSlab's size limits without the CAC-only line.
                sb.AppendLine("select substr(plate_no,1,8) HEAT_NO,thk ,aply_stdspec \r\n                    ,count(case when  mod(to_number(ord_item),2)=0 then 1 else null end )  COUNT\r\n                    from telmerex.GP_PLATE where prod_cd='PP'\r\n                    and substr(plate_no,1,8) in \r\n                    (\r\n                     SELECT substr(A.SLAB_NO,1,8)\r\n                        FROM  TELMEREX.FP_SLAB A                                                 \r\n                    WHERE 1 = 1                    \r\n                      \r\n                      AND(A.PROC_CD = 'CAC'  OR  \r\n                           ((SELECT COUNT(*) FROM  TELMEREX.CP_SLAB_DELI_DET C WHERE C.SLAB_NO = A.SLAB_NO AND C.REASON_CD  NOT IN('2015','5019','1080','2018','2025','2024')  AND EST_CD  IS  NULL) < 1)\r\n                            AND A.PROC_CD='CAD' )                                                                                                      \r\n                       AND((SELECT COUNT(*) FROM  TELMEREX.CP_SLAB_DELI_DET C WHERE C.SLAB_NO = A.SLAB_NO AND C.EST_CD  IN  （'0002','0003','2010'）) < 1 )\r\n                        AND A.ORD_FL = '2'                                                   \r\n                        AND A.REC_STS = '2'                                                  \r\n                        AND NVL(A.OUT_PLT_CD,'9')         <> '0'                             \r\n                       AND A.WGT > 0                                                         \r\n                       AND NVL(A.PLAN_SLAB_CUT_FL,'N')   = 'N'                               \r\n                       AND NVL(A.QUALITY_UPD_GRD, 'N')   NOT IN('N','E')                     \r\n                       AND LEAST(A.WID, A.LEN) >= 1600 \r\n                       AND GREATEST(A.WID, A.LEN) >= 2500 \r\n                       AND  NOT  (A.THK>=360 AND   A.LEN <2500 )                      \r\n                        AND  not  ( (substr(A.LOC,1,7) in   ('S7I1701','S7I1702','S7I1703','S7I1801','S7I1802','S7I1803') or substr(A.LOC,1,5) in ('S3E04','S3E05','S3E06') ) and CUR_INV='00')    \r\n                       and stlgrd in ('B19110M2CRA','B20072NMQT6','B20072NMQT9')                  \r\n                      AND((SELECT COUNT(*) FROM  TELMEREX.FB_SLAB_001 R WHERE R.SLAB_NO = A.SLAB_NO) < 1 )\r\n                       AND A.THK >= 120 \r\n                     AND NVL(A.PLAN_SLAB_MERGE_FL,'N') = 'N'                                  \r\n                        AND ( (NVL(A.PLAN_MILL_PLT,'N') LIKE '%C2' || '%') OR ((NVL(A.PLAN_MILL_PLT,'N') LIKE 'C1'|| '%') AND (A.CUR_INV ='HB' OR A.THK>230 OR A.LEN<3900)  ) or  (select COUNT(*) from telmerex.fp_slab_C2  WHERE SLAB_NO=A.SLAB_NO AND FL='1')>0    )   \r\n                       )   \r\n                    and    aply_stdspec like 'JX/NG_2362_45%'      \r\n                    group by      substr(plate_no,1,8) ,thk ,aply_stdspec");
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    InstTB_APPOINT_ORDER = db.Query<AddPlateCount>(sb.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("AddPlateCount 报错", ex);
            }
            return InstTB_APPOINT_ORDER;
        }

        /// <summary>
        /// Reads the tb_stlgrd_chmc rows with plt 'C2' from the "db" connection; null is returned
        /// on failure.
        /// </summary>
        public IList<TB_STLGRD_CHMC> GetTB_STLGRD_CHMC()
        {
            StringBuilder sb = new StringBuilder();
            IList<TB_STLGRD_CHMC> InstTB_STLGRD_CHMC = null;
            try
            {
                sb.AppendLine(@"SELECT  *  FROM tb_stlgrd_chmc WHERE plt='C2'");
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db"))
                {
                    InstTB_STLGRD_CHMC = db.Query<TB_STLGRD_CHMC>(sb.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("gLTB_APPOINT_ORDER 报错", ex);
            }
            return InstTB_STLGRD_CHMC;
        }


        /// <summary>
        /// Returns only the first TB_CNF_C2 row, as a single object. With no ORDER BY, the database
        /// decides which row is first when there are several. Null comes back when the table is
        /// empty or the query failed, through ?. and FirstOrDefault.
        /// </summary>
        public TB_CNF_C2 getTB_CNF_C2()
        {
            StringBuilder sb = new StringBuilder();
            IList<TB_CNF_C2> InstTB_CNF_C2 = null;
            try
            {
                sb.AppendLine(@"SELECT  *  FROM TB_CNF_C2 ");
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db"))
                {
                    InstTB_CNF_C2 = db.Query<TB_CNF_C2>(sb.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("gLTB_CNF_C2 报错", ex);
            }
            return InstTB_CNF_C2?.FirstOrDefault();
        }

        /// <summary>
        /// Reads TB_YIELD_CONTROL from the "db" connection; null is returned on failure.
        /// </summary>
        public IList<TB_YIELD_CONTROL> getTB_YIELD_CONTROL()
        {
            StringBuilder sb = new StringBuilder();
            IList<TB_YIELD_CONTROL> InstTB_YIELD_CONTROL = null;
            try
            {
                sb.AppendLine(@"SELECT  *  FROM TB_YIELD_CONTROL ");
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db"))
                {
                    InstTB_YIELD_CONTROL = db.Query<TB_YIELD_CONTROL>(sb.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("getTB_YIELD_CONTROL 报错", ex);
            }
            return InstTB_YIELD_CONTROL;
        }

        public IList<FP_SLAB_ADD> getFP_SLAB_ADD()
        {
            StringBuilder sb = new StringBuilder();
            IList<FP_SLAB_ADD> InstFP_SLAB_ADD = null;
            try
            {
                // Only FP_SLAB_ADD rows whose slab_type is one of the three listed values are
                // read. Null is returned on failure.
                sb.AppendLine(@"SELECT  *  FROM Telmerex.FP_SLAB_ADD where  slab_type in ('CZC1','CZC2','CZC3') ");
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    InstFP_SLAB_ADD = db.Query<FP_SLAB_ADD>(sb.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("getFP_SLAB_ADD 报错", ex);
            }
            return InstFP_SLAB_ADD;
        }
        public IList<TB_SLAB_ORD_SPE> getTB_SLAB_ORD_SPE()
        {
            StringBuilder sb = new StringBuilder();
            IList<TB_SLAB_ORD_SPE> InstTB_SLAB_ORD_SPE = null;
            try
            {
                // Only ORD_NO and ORD_ITEM are selected, so only those two properties of
                // TB_SLAB_ORD_SPE carry data.
                sb.AppendLine(@"SELECT ORD_NO,ORD_ITEM  FROM TB_SLAB_ORD_SPE ");
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db"))
                {
                    InstTB_SLAB_ORD_SPE = db.Query<TB_SLAB_ORD_SPE>(sb.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("getFP_SLAB_ADD 报错", ex);
            }
            return InstTB_SLAB_ORD_SPE;
        }

        /// <summary>
        /// Returns the latest CP_MOVE_SLT row for each candidate slab, matched through MAT_NO. The
        /// slab filter repeats GetWidThkSlab's, CAC-only line included, except that a slab marked
        /// for C3 is excluded even when fp_slab_C2 also marks it.
        /// </summary>
        public IList<CP_MOVE_SLT> GetCPMOVESLT(string strWHere)
        {
            StringBuilder sb = new StringBuilder();
            DataTable tbtb = new DataTable();
            IList<CP_MOVE_SLT> lts = new List<CP_MOVE_SLT>();
            sb.AppendLine("SELECT * FROM(                                                                                                 ");
            sb.AppendLine(@"SELECT                                                                                                         ");
            // RANK by SND_TIME descending gives the newest row rank 1, and ties share that rank,
            // so one MAT_NO can return several rows. Oracle sorts NULL first in a descending
            // order, so a row with a null SND_TIME outranks dated rows.
            sb.AppendLine(@"rank() over(partition BY CMS.MAT_NO order by CMS.SND_TIME desc) rk ,CMS.*                                      ");
            sb.AppendLine(@"FROM TELMEREX.CP_MOVE_SLT CMS                                                                                     ");
            sb.AppendLine(@" WHERE CMS.MAT_NO IN   (                                                                                         ");
            sb.AppendLine(@" SELECT DISTINCT  A.SLAB_NO                                                                                               ");
            sb.AppendLine(@"FROM  TELMEREX.FP_SLAB A                                                 ");
            sb.AppendLine(@"WHERE 1 = 1                    ");
            sb.AppendLine(@"  AND(A.PROC_CD = 'CAC'  OR  ");
            sb.AppendLine(@"       ((SELECT COUNT(*) FROM  TELMEREX.CP_SLAB_DELI_DET C WHERE C.SLAB_NO = A.SLAB_NO AND C.REASON_CD  NOT IN('2015','5019','1080','2018','2025','2024')  AND EST_CD  IS  NULL) < 1)");
            sb.AppendLine(@"        AND A.PROC_CD='CAD' )                                                                                                      ");
            //规定分配CO3库区的坯
            sb.AppendLine(@"   AND((SELECT COUNT(*) FROM  TELMEREX.CP_SLAB_DELI_DET C WHERE C.SLAB_NO = A.SLAB_NO AND C.EST_CD  IN  （'0002','0003','2010'）) < 1 )");//去掉消纳坏锭的坯
            sb.AppendLine(@"  AND A.PROC_CD = 'CAC'   ");//库区     
            sb.AppendLine(@"    AND A.ORD_FL = '2'                                                   ");//通过判定能产
            sb.AppendLine(@"    AND A.REC_STS = '2'                                                  ");//在库
            sb.AppendLine(@"    AND NVL(A.OUT_PLT_CD,'9')         <> '0'                             ");//行先为空或非0
            sb.AppendLine(@"   AND A.WGT > 0                                                         ");//实重大于0
            sb.AppendLine(@"   AND NVL(A.PLAN_SLAB_CUT_FL,'N')   = 'N'                               ");//没有占用
            sb.AppendLine(@"   AND NVL(A.QUALITY_UPD_GRD, 'N')   NOT IN('N','E')                     ");//起判坯过滤
            sb.AppendLine(@"   AND LEAST(A.WID, A.LEN) >= 1600 ");//宽度<1600的不要
            sb.AppendLine(@"   AND GREATEST(A.WID, A.LEN) >= 2500 ");//长度<2500的不要
            sb.AppendLine(@"   AND A.THK >= 120 ");//厚度120的不要
            sb.AppendLine(@" AND NVL(A.PLAN_SLAB_MERGE_FL,'N') = 'N'                                  ");//优先级未知,非简单排序   
            sb.AppendLine(@"   AND ( (NVL(A.PLAN_MILL_PLT,'N') LIKE '%C2' || '%') OR ((NVL(A.PLAN_MILL_PLT,'N') LIKE 'C1'|| '%') AND (A.CUR_INV ='HB' OR A.THK>230 OR A.LEN<3900)  ) or  (select COUNT(*) from telmerex.fp_slab_C2  WHERE SLAB_NO=A.SLAB_NO AND FL='1')>0      )            ");//匹配计划C2产线
            sb.AppendLine(@"   AND  NOT  (A.THK>=360 AND   A.LEN <2500 )                      ");//厚度大于360和长度小于2500的坯不要
            sb.AppendLine(@"   AND  NOT  (A.THK<160 AND   A.LEN >12000 )                      ");//厚度160和长度大于12000的坯不要
            // There is no fp_slab_C2 override here: one C3 row with FL 'True' is enough to drop
            // the slab.
            sb.AppendLine(@" AND (select COUNT(*) from telmerex.fp_slab_C3  WHERE SLAB_NO=A.SLAB_NO AND FL='True')<1");//增加调判指定C3坯不能生产C2
            sb.AppendLine(@"   AND  not  ( (substr(A.LOC,1,7) in   ('S7I1701','S7I1702','S7I1703','S7I1801','S7I1802','S7I1803') or substr(A.LOC,1,5) in ('S3E04','S3E05','S3E06') ) and CUR_INV='00')                   ");//增加s3e04为C3库或者s7i为内部库不能作为库存坯
            sb.AppendLine(@")                                                                                                          ");
            // Keeps rank 1 per MAT_NO; the rk column is part of the result.
            sb.AppendLine(@" )    WHERE rk = 1                                                                                                   ");
            try
            {

                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db_sur"))
                {
                    lts = db.Query<CP_MOVE_SLT>(sb.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetCPMOVESLT 报错 : ", ex);
            }
            return lts;
        }

        /// <summary>
        /// Reads TB_BTF_STLGRD from the "db" connection; null is returned on failure.
        /// </summary>
        public IList<TB_BTF_STLGRD> getTB_BTF_STLGRD()
        {
            StringBuilder sb = new StringBuilder();
            IList<TB_BTF_STLGRD> InstTB_BTF_STLGRD = null;
            try
            {
                sb.AppendLine(@"SELECT *  FROM TB_BTF_STLGRD ");
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db"))
                {
                    InstTB_BTF_STLGRD = db.Query<TB_BTF_STLGRD>(sb.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("getTB_BTF_STLGRD 报错", ex);
            }
            return InstTB_BTF_STLGRD;
        }

        /// <summary>
        /// Reads TB_ONLY_TYPE from the "db" connection; null is returned on failure.
        /// </summary>
        public IList<TB_ONLY_TYPE> getTB_ONLY_TYPE()
        {
            StringBuilder sb = new StringBuilder();
            IList<TB_ONLY_TYPE> InstTB_ONLY_TYPE = null;
            try
            {
                sb.AppendLine(@"SELECT *  FROM TB_ONLY_TYPE ");
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db"))
                {
                    InstTB_ONLY_TYPE = db.Query<TB_ONLY_TYPE>(sb.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("getTB_ONLY_TYPE 报错", ex);
            }
            return InstTB_ONLY_TYPE;
        }

        /// <summary>
        /// Reads TB_YARD_SPE from the "db" connection; null is returned on failure.
        /// </summary>
        public IList<TB_YARD_SPE> getTB_YARD_SPE()
        {
            StringBuilder sb = new StringBuilder();
            IList<TB_YARD_SPE> InstTB_YARD_SPE = null;
            try
            {
                sb.AppendLine(@"SELECT *  FROM TB_YARD_SPE ");
                using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db"))
                {
                    InstTB_YARD_SPE = db.Query<TB_YARD_SPE>(sb.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("getTB_ONLY_TYPE 报错", ex);
            }
            return InstTB_YARD_SPE;
        }

        /// <summary>
        /// 插入排版数据
        /// </summary>
        /// <param name="ltFSD"></param>
        public static void SaveFSD(IList<FP_SLAB_DES> ltFSD)
        {
            // Replaces the C2 layout of each slab in ltFSD. Its existing PLT 'C2' rows are
            // deleted, all given rows are inserted, one queue row is added per slab whose first
            // cut row is present, and every row is copied to the history table. A null list, or a
            // null ID, PLT or SLAB_NO reaching GetTBDIBKDPDO, ends in the catch. The exception is
            // logged and not rethrown, so the caller cannot tell success from failure.
            using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db"))
            {
                try
                {
                    // BeginTransaction is inside the try, so a failure to start the transaction
                    // also goes to the catch, which then calls Rollback.
                    db.BeginTransaction();
                    // GroupBy on SLAB_NO makes each slab's delete run once, however many rows the
                    // slab has in ltFSD.
                    foreach (string strSlab in ltFSD.GroupBy(p=>p.SLAB_NO).Select(q=>q.Key))
                    {
                        // Only rows with PLT 'C2' are deleted, so rows of the same slab under
                        // other PLT values stay. DeleteSlab, by contrast, removes the slab's rows
                        // for every PLT.
                        db.Execute("DELETE FROM FP_SLAB_DES WHERE PLT='C2' AND SLAB_NO = '" + strSlab?.Replace("'", "''") + "'");
                    }
                    // Rows are inserted exactly as given, so a row whose PLT is not 'C2' would not
                    // be removed by the delete of a later save. The returned count is kept in aa.
                    int aa=db.Insert(ltFSD);

                    FP_SLAB_DES FSD = new FP_SLAB_DES();

                    foreach (string strSlab in ltFSD.GroupBy(p => p.SLAB_NO).Select(q => q.Key))
                    {
                        // This select runs in the same transaction, so it sees the rows just
                        // inserted. It looks for the slab's row with BLOCK_SEQ '00', SEQ '00' and
                        // SLAB_CUT_SEQ '01'; a slab without such a row gets no queue row.
                        FSD = db.Query<FP_SLAB_DES>("SELECT * FROM FP_SLAB_DES  WHERE PLT='C2'  AND SLAB_NO = '" + strSlab?.Replace("'", "''") + "' AND BLOCK_SEQ = '00' AND SEQ = '00' AND SLAB_CUT_SEQ ='01'").FirstOrDefault();
                        if (FSD != null)
                        {
                            // GetTBDIBKDPDO builds the queue row from this stored row's ID, PLT
                            // and SLAB_NO.
                            TBDIPDO tb = GetTBDIBKDPDO(FSD);
                            db.Insert(tb);
                        }
                    }
                    // The layout rows and queue rows are committed together with the history
                    // rows below. If any insert fails, all of them are rolled back.
                    // All history rows of one call share this one SUB_TIME, so a batch can be
                    // found together. It uses the current culture's DateTime.ToString format.
                    DateTime dt = DateTime.Now;
                    foreach (FP_SLAB_DES sds in ltFSD)
                    {
                        // Each layout row is copied by property name into a history row.
                        // Properties that exist only on the history type keep their defaults,
                        // apart from SUB_TIME, which is set next.
                        FP_SLAB_DES_HIS fdh = CopyToModel<FP_SLAB_DES, FP_SLAB_DES_HIS>(sds);
                        fdh.SUB_TIME = dt.ToString();
                        db.Insert(fdh);
                    }
                    // Commit runs only after every delete and insert above has returned without an
                    // exception.
                    db.Commit();
                }
                catch (Exception ex)
                {
                    // Rollback undoes every statement since BeginTransaction, and the method then
                    // returns normally.
                    db.Rollback();
                    logger.ErrorFormat("存储错误！信息：{0}", ex.ToString());
                }
            }
        }
        /// <summary>
        /// Inserts ltFSD as one batch inside a transaction on "db". Nothing is deleted first, so
        /// calling it twice with the same rows stores them twice. Failures are rolled back and
        /// logged, not rethrown.
        /// </summary>
        public static void SaveStat(IList<TB_SLAB_STAT_C2> ltFSD)
        {
            using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db"))
            {
                try
                {
                    db.BeginTransaction();
                   
                    int aa = db.Insert(ltFSD);
                  
                    db.Commit();
                }
                catch (Exception ex)
                {
                    db.Rollback();
                    logger.ErrorFormat("存储错误！信息：{0}", ex.ToString());
                }
            }
        }
        /// <summary>
        /// Deletes old BP_ORDER_C2 rows and inserts ltFSD in one transaction, so the table holds
        /// the new batch plus the rows of recent days. Failures are rolled back and logged, not
        /// rethrown.
        /// </summary>
        public static void SaveORDER(IList<BP_ORDER_C2> ltFSD)  
        {
            using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db"))
            {
                try
                {
                    db.BeginTransaction();
                    DateTime start = DateTime.Now.AddDays(-6);
                    // Rows whose ins_time falls on or before the day six days ago are removed: if
                    // today is the 10th, rows of the 4th and earlier go and rows from the 5th on
                    // stay. ins_time must parse as 'yyyy-MM-dd HH24:mi:ss'. A single row that does
                    // not makes TO_DATE fail, and the whole save, insert included, is rolled back.
                    // A null ins_time gives a null date, so that row is kept.
                    db.Execute("DELETE from BP_ORDER_C2 where TO_CHAR(TO_DATE(ins_time, 'yyyy-MM-dd HH24:mi:ss'), 'yyyyMMdd') <= TO_CHAR(trunc(sysdate-6), 'yyyyMMdd')");

                    int aa = db.Insert(ltFSD);
                         
                    db.Commit();
                }
                catch (Exception ex)
                {
                    db.Rollback();
                    logger.ErrorFormat("存储错误！信息：{0}", ex.ToString());
                }
            }
        }
        /// <summary>
        /// 拷贝FSD
        /// </summary>
        /// <typeparam name="FP_SLAB_DES"></typeparam>
        /// <typeparam name="FP_SLAB_DES_HIS"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        public static FP_SLAB_DES_HIS CopyToModel<FP_SLAB_DES, FP_SLAB_DES_HIS>(FP_SLAB_DES source)
        {
            // Creates the target through its public parameterless constructor, and copies each
            // public property whose name matches a source property, using the first source
            // property with that name. The type parameters only share names with the entity types;
            // inside this method they stand for whatever types the caller passes. A missing
            // parameterless constructor, a null source, a target property without a setter, or a
            // same-named property of an incompatible type makes this throw.
            FP_SLAB_DES_HIS target = default(FP_SLAB_DES_HIS);

            var sourceType = typeof(FP_SLAB_DES);
            var targetType = typeof(FP_SLAB_DES_HIS);

            System.Reflection.PropertyInfo[] tarpi = targetType.GetProperties();
            System.Reflection.PropertyInfo[] sourpi = sourceType.GetProperties();

            target = Activator.CreateInstance<FP_SLAB_DES_HIS>();

            // The nested loops compare every target property with every source property, so the
            // work grows with the product of the two property counts. Target properties with no
            // name match are left as the constructor set them.
            for (int i = 0; i < tarpi.Length; i++)
            {
                for (int j = 0; j < sourpi.Length; j++)
                {
                    //只有目标属性与数据源属性名字相同的才赋值
                    if (tarpi[i].Name == sourpi[j].Name)
                    {
                        // The value is assigned as it is, so for reference-typed properties the
                        // history object and the source then refer to the same instance.
                        tarpi[i].SetValue(target, sourpi[j].GetValue(source, null), null);
                        break;
                    }
                }
            }
            return target;
        }
        /// <summary>
        /// Deletes all FP_SLAB_DES rows of the given slab, for every PLT, in a transaction on "db";
        /// quotes in the slab number are doubled. Errors are rolled back and logged, not rethrown.
        /// </summary>
        public static void DeleteSlab(string DeleteSlab)
        {
            using (IDbContext db = ObjectContainer.GetObject<IDbContext>("db"))
            {
                try
                {
                    db.BeginTransaction();
                    db.Execute("DELETE FROM FP_SLAB_DES WHERE  slab_no='" + DeleteSlab?.Replace("'", "''") + "'");
                    db.Commit();
                }
                catch (Exception ex)
                {
                    db.Rollback();
                    logger.ErrorFormat("删除错误！信息：{0}", ex.ToString());
                }
            }
        }
        /// <summary>
        /// 获得tb_di_bkd_pdo实体类
        /// </summary>
        /// <param name="prSlabDes"></param>
        /// <returns></returns>
        public static TBDIPDO GetTBDIBKDPDO(FP_SLAB_DES prSlabDes)
        {
            // Builds an unsaved queue record for one layout row: a fixed queue id, status 'N',
            // serial '0', the current local time as yyyyMMddHHmmss, and a millisecond TIMESTAMP
            // from GetTimeStamp. The caller inserts it.
            TBDIPDO InstTBDIPDO = new TBDIPDO();
            InstTBDIPDO.TIMESTAMP = GetTimeStamp();
            InstTBDIPDO.SERIALNO = "0";
            InstTBDIPDO.QUEUEID = "BKDMES000";
            InstTBDIPDO.HEADER = "";
            InstTBDIPDO.STATUS = "N";
            InstTBDIPDO.PROCESSTIME = System.DateTime.Now.ToString("yyyyMMddHHmmss");
            InstTBDIPDO.DESCRIPTION = "";

            StringBuilder sb = new StringBuilder();
            // DATA is a fixed-width record: the message code in 10 characters, ID in 12, PLT in 2
            // and SLAB_NO in 10, 34 characters in all when each value fits; an ID of '123' becomes
            // '123' followed by 9 spaces. PadRight only pads, so a longer value pushes every later
            // field to the right. A null ID, PLT or SLAB_NO throws NullReferenceException.
            sb.Append("BKDMES011".PadRight(10));
            sb.Append(prSlabDes.ID.PadRight(12));
            sb.Append(prSlabDes.PLT.PadRight(2));
            sb.Append(prSlabDes.SLAB_NO.PadRight(10));

            InstTBDIPDO.DATA = sb.ToString();
            return InstTBDIPDO;
        }


        /// <summary>
        /// 获得时间戳
        /// </summary>
        /// <returns></returns>
        public static string GetTimeStamp()
        {
            // Counts milliseconds from the fixed reference time built on this line, taken as UTC,
            // to the current UTC time; Convert.ToInt64 rounds to the nearest whole number. If now
            // is one hour past the reference, the span is 3600000 ms and the result is '3600000'.
            // The reference lies 8 hours after midnight of its day, so the count is 28800000
            // smaller than one taken from that midnight.
            TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 8, 0, 0, 0);
            return Convert.ToInt64(ts.TotalMilliseconds).ToString();
        }
    }
}
