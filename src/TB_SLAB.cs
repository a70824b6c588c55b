/*
 * Maps one row of the FP_SLAB table onto a serializable object, though the class itself is named
 * TB_SLAB; each property reads the column its Persistent attribute names. Apart from these values
 * it offers only DeepCopy, so a caller can change a copy of a slab without touching the instance
 * it was read into.
 */
using System;
using SOA.Persistent;

namespace SlabHandle
{
    /// <summary>
    /// 板坯 (a row of FP_SLAB as the slab queries select it)
    /// </summary>
    [Serializable]
    [Table("FP_SLAB")]
    public class TB_SLAB
    {
        /// <summary>
        /// Returns a copy of the slab that shares no object references with this instance (every
        /// member is a string or a number).
        /// </summary>
        public TB_SLAB DeepCopy()
        {
            // MemberwiseClone copies every backing field one for one. A property of a mutable
            // reference type added later, such as a list or array, would be shared by the original
            // and the copy, and the summary above would no longer hold.
            return (TB_SLAB)MemberwiseClone();
        }

        [Persistent("BEF_STLGRD")]
        public string BEF_STLGRD { get; set; }

        [Persistent("CHG_DEG_CHG_FLG")]
        public string CHG_DEG_CHG_FLG { get; set; }

        /// <summary>
        /// COM_LEN, LEN, ORG_LEN and REM_LEN are separate decimals, as are ORG_WID, WID,
        /// HEAD_SLAB_WID and TAIL_SLAB_WID; setting one never updates another.
        /// </summary>
        [Persistent("COM_LEN")]
        public decimal COM_LEN { get; set; }

        [Persistent("CUR_INV")]
        public string CUR_INV { get; set; }

        [Persistent("EST_COMMENT")]
        public string EST_COMMENT { get; set; }

        [Persistent("FLG_LOWPOWER")]
        public string FLG_LOWPOWER { get; set; }

        [Persistent("GMOTHER_SLAB")]
        public string GMOTHER_SLAB { get; set; }

        [Persistent("HEAD_SLAB_WID")]
        public decimal HEAD_SLAB_WID { get; set; }

        [Persistent("HEAT_NO")]
        public string HEAT_NO { get; set; }

        [Persistent("LEN")]
        public decimal LEN { get; set; }

        [Persistent("LOC")]
        public string LOC { get; set; }

        [Persistent("LOSS_TGT")]
        public decimal LOSS_TGT { get; set; }

        /// <summary>
        /// MOTHER_SLAB and GMOTHER_SLAB hold text, not references to other TB_SLAB instances, which
        /// is also why DeepCopy needs no recursion for them.
        /// </summary>
        [Persistent("MOTHER_SLAB")]
        public string MOTHER_SLAB { get; set; }

        [Persistent("ORG_LEN")]
        public decimal ORG_LEN { get; set; }

        [Persistent("ORG_ORD_ITEM")]
        public string ORG_ORD_ITEM { get; set; }

        [Persistent("ORG_ORD_NO")]
        public string ORG_ORD_NO { get; set; }

        [Persistent("ORG_WID")]
        public decimal ORG_WID { get; set; }

        [Persistent("OVER_FL")]
        public string OVER_FL { get; set; }

        [Persistent("PLT")]
        public string PLT { get; set; }

        [Persistent("PROC_CD")]
        public string PROC_CD { get; set; }

        /// <summary>
        /// PROD_DATE is a string; this class parses no date from it.
        /// </summary>
        [Persistent("PROD_DATE")]
        public string PROD_DATE { get; set; }

        [Persistent("QUALITY_GRD")]
        public string QUALITY_GRD { get; set; }

        [Persistent("REM_LEN")]
        public decimal REM_LEN { get; set; }

        [Persistent("REM_WGT")]
        public decimal REM_WGT { get; set; }

        [Persistent("SLAB_NO")]
        public string SLAB_NO { get; set; }

        [Persistent("SLAB_STAT")]
        public string SLAB_STAT { get; set; }

        /// <summary>
        /// SLB_LEN_MAX and SLB_LEN_MIN are stored as given; nothing here checks their order or that
        /// LEN lies between them.
        /// </summary>
        [Persistent("SLB_LEN_MAX")]
        public decimal SLB_LEN_MAX { get; set; }

        [Persistent("SLB_LEN_MIN")]
        public decimal SLB_LEN_MIN { get; set; }

        [Persistent("SMP_FL")]
        public string SMP_FL { get; set; }

        [Persistent("SMP_LOC")]
        public string SMP_LOC { get; set; }

        [Persistent("STEEL_GRD_DETAIL")]
        public string STEEL_GRD_DETAIL { get; set; }

        [Persistent("STLGRD")]
        public string STLGRD { get; set; }

        [Persistent("STRINGS_GRADE")]
        public string STRINGS_GRADE { get; set; }

        [Persistent("TAIL_SLAB_WID")]
        public decimal TAIL_SLAB_WID { get; set; }

        [Persistent("TEST_SPEC_REF")]
        public string TEST_SPEC_REF { get; set; }

        [Persistent("THK")]
        public decimal THK { get; set; }

        [Persistent("VAC_FLG")]
        public string VAC_FLG { get; set; }

        [Persistent("WGT")]
        public decimal WGT { get; set; }

        [Persistent("WID")]
        public decimal WID { get; set; }

        [Persistent("XY_FLG")]
        public string XY_FLG { get; set; }
    }
}
