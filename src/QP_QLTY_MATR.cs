/*
 * Maps one row of the QP_QLTY_MATR table onto a serializable object, each property reading the
 * column its Persistent attribute names, with no logic. MIN_THK and MAX_THK are unchecked
 * decimals, so nothing here keeps the minimum below the maximum. ORD_NO and ORD_ITEM match the
 * names and types of BP_ORDER_ITEM's properties.
 */
using System;
using SOA.Persistent;

namespace SlabHandle
{
    /// <summary>
    /// 质量材质 (an order item's test requirement)
    /// </summary>
    [Serializable]
    [Table("QP_QLTY_MATR")]
    public class QP_QLTY_MATR
    {
        [Persistent("MAX_THK")]
        public decimal MAX_THK { get; set; }

        [Persistent("MIN_THK")]
        public decimal MIN_THK { get; set; }

        [Persistent("ORD_ITEM")]
        public string ORD_ITEM { get; set; }

        [Persistent("ORD_NO")]
        public string ORD_NO { get; set; }

        [Persistent("SMP_LEN")]
        public decimal SMP_LEN { get; set; }

        [Persistent("SMP_LOT_UNIT")]
        public string SMP_LOT_UNIT { get; set; }

        [Persistent("STLGRD")]
        public string STLGRD { get; set; }

        [Persistent("STLGRD_COD")]
        public string STLGRD_COD { get; set; }

        [Persistent("MID_SMP_LEN")]
        public decimal MID_SMP_LEN { get; set; }
    }
}
