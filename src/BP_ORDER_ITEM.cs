/*
 * Maps one row of the BP_ORDER_ITEM table onto a serializable object. The Table attribute names
 * the table, and each property's Persistent attribute names its column, which in every case equals
 * the property's own name. The class holds values only, with no logic or checks. Its members are
 * all strings, decimals or one int.
 */
using System;
using SOA.Persistent;

namespace SlabHandle
{
    /// <summary>
    /// 订单 (an open order item as the order queries select it)
    /// </summary>
    [Serializable]
    [Table("BP_ORDER_ITEM")]
    public class BP_ORDER_ITEM
    {
        [Persistent("COLOR_STROKE")]
        public string COLOR_STROKE { get; set; }

        [Persistent("CR_CD_3")]
        public string CR_CD_3 { get; set; }

        /// <summary>
        /// Every numeric column here except SUB_LACK_NUM maps to decimal, which keeps decimal
        /// fractions exact, so a value read as 0.1 stays 0.1 rather than becoming a binary
        /// approximation.
        /// </summary>
        [Persistent("CR_MILL_RATET1")]
        public decimal CR_MILL_RATET1 { get; set; }

        /// <summary>
        /// CUST_DEL_TO_DATE is a string, so this class parses no date from it; ordering or
        /// comparing it is a text comparison unless a caller converts it.
        /// </summary>
        [Persistent("CUST_DEL_TO_DATE")]
        public string CUST_DEL_TO_DATE { get; set; }

        [Persistent("ENDUSE_CD")]
        public string ENDUSE_CD { get; set; }

        [Persistent("FIRST_FLG")]
        public string FIRST_FLG { get; set; }

        [Persistent("FLG_GB")]
        public string FLG_GB { get; set; }

        [Persistent("FLG_LOWPOWER")]
        public string FLG_LOWPOWER { get; set; }

        /// <summary>
        /// HTM_COND1 to HTM_COND3 and HTM_METH1 to HTM_METH3 are six independent strings; this
        /// class does not tie any COND to the METH of the same number.
        /// </summary>
        [Persistent("HTM_COND1")]
        public string HTM_COND1 { get; set; }

        [Persistent("HTM_COND2")]
        public string HTM_COND2 { get; set; }

        [Persistent("HTM_COND3")]
        public string HTM_COND3 { get; set; }

        [Persistent("HTM_METH1")]
        public string HTM_METH1 { get; set; }

        [Persistent("HTM_METH2")]
        public string HTM_METH2 { get; set; }

        [Persistent("HTM_METH3")]
        public string HTM_METH3 { get; set; }

        [Persistent("HTM_SHOT_BLAST")]
        public string HTM_SHOT_BLAST { get; set; }

        [Persistent("JIT_FLAG")]
        public string JIT_FLAG { get; set; }

        /// <summary>
        /// QP_QLTY_MATR has string properties with the same two names, ORD_NO and ORD_ITEM.
        /// </summary>
        [Persistent("ORD_ITEM")]
        public string ORD_ITEM { get; set; }

        [Persistent("ORD_KND")]
        public string ORD_KND { get; set; }

        /// <summary>
        /// ORD_LEN, ORD_LEN_MAX and ORD_LEN_MIN are set independently. Nothing here checks that the
        /// minimum is below the maximum or that ORD_LEN lies between them, and the same holds for
        /// THK_TOL_MIN/THK_TOL_MAX and WGT_MIN/WGT_MAX.
        /// </summary>
        [Persistent("ORD_LEN")]
        public decimal ORD_LEN { get; set; }

        [Persistent("ORD_LEN_MAX")]
        public decimal ORD_LEN_MAX { get; set; }

        [Persistent("ORD_LEN_MIN")]
        public decimal ORD_LEN_MIN { get; set; }

        [Persistent("ORD_NO")]
        public string ORD_NO { get; set; }

        [Persistent("ORD_STS")]
        public string ORD_STS { get; set; }

        [Persistent("ORD_THK")]
        public decimal ORD_THK { get; set; }

        [Persistent("ORD_WGT")]
        public decimal ORD_WGT { get; set; }

        [Persistent("ORD_WID")]
        public decimal ORD_WID { get; set; }

        [Persistent("PROD_CD")]
        public string PROD_CD { get; set; }

        [Persistent("SIZE_KND")]
        public string SIZE_KND { get; set; }

        [Persistent("STDSPEC")]
        public string STDSPEC { get; set; }

        [Persistent("STDSPEC_STLGRD")]
        public string STDSPEC_STLGRD { get; set; }

        [Persistent("STDSPEC_YY")]
        public string STDSPEC_YY { get; set; }

        [Persistent("STD_DET_CLASS_CD")]
        public string STD_DET_CLASS_CD { get; set; }

        [Persistent("STD_DET_CLASS_LVL")]
        public string STD_DET_CLASS_LVL { get; set; }

        [Persistent("STLGRD")]
        public string STLGRD { get; set; }

        /// <summary>
        /// The only int property, so unlike its decimal neighbours it holds whole numbers only.
        /// </summary>
        [Persistent("SUB_LACK_NUM")]
        public int SUB_LACK_NUM { get; set; }

        [Persistent("THK_TOL_MAX")]
        public decimal THK_TOL_MAX { get; set; }

        [Persistent("THK_TOL_MIN")]
        public decimal THK_TOL_MIN { get; set; }

        [Persistent("TRIM_FL")]
        public string TRIM_FL { get; set; }

        [Persistent("UST_FL")]
        public string UST_FL { get; set; }

        [Persistent("VAC_FLG")]
        public string VAC_FLG { get; set; }

        [Persistent("WGT_MAX")]
        public decimal WGT_MAX { get; set; }

        [Persistent("WGT_MIN")]
        public decimal WGT_MIN { get; set; }

        [Persistent("XY_FLG")]
        public string XY_FLG { get; set; }

        [Persistent("Z_FLG")]
        public string Z_FLG { get; set; }

        [Persistent("CUST_FIC_AMT")]
        public decimal CUST_FIC_AMT { get; set; }
    }
}
