/*
 * Carries one QP_PROD_RATIO row, keyed by plant line, standard number and delivery status, with
 * bands for impact temperature, order thickness and slab thickness, plus an IF_ROLL flag and a
 * RATE. It has only auto-properties, so the bounds are never checked against each other and a MIN
 * above its MAX is kept as given.
 */
using SOA.Persistent;
using System;
using System.ComponentModel;

namespace SlabHandle
{
    /// <summary>
    /// The slab-thickness bounds THK_MIN and THK_MAX and both impact-temperature bounds are int,
    /// while the order-thickness bounds are decimal. A slab bound of 250.5 therefore cannot be held
    /// here and needs an explicit conversion by the caller, where (int)250.5m truncates to 250,
    /// whereas ORD_THK_MIN keeps 12.5 as is.
    /// </summary>
    [Serializable]
    [Table("QP_PROD_RATIO")]
    public class QP_PROD_RATIO
    {
        /// <summary>
        /// 产线
        /// </summary>
        [Persistent("PLT")]
        [DisplayName("产线")]
        public string PLT { get; set; }
        /// <summary>
        /// 标准编号
        /// </summary>
        [Persistent("STDSPEC")]
        [DisplayName("标准编号")]
        public string STDSPEC { get; set; }
        /// <summary>
        /// 交货状态
        /// </summary>
        [Persistent("DELIVERY_STATUS")]
        [DisplayName("交货状态")]
        public string DELIVERY_STATUS { get; set; }
        /// <summary>
        /// 冲击温度下限
        /// </summary>
        [Persistent("IMPACT_TMP_MIN")]
        [DisplayName("冲击温度下限")]
        public int IMPACT_TMP_MIN { get; set; }
        /// <summary>
        /// 冲击温度上线
        /// </summary>
        [Persistent("IMPACT_TMP_MAX")]
        [DisplayName("冲击温度上线")]
        public int IMPACT_TMP_MAX { get; set; }
        /// <summary>
        /// 订单厚度下限
        /// </summary>
        [Persistent("ORD_THK_MIN")]
        [DisplayName("订单厚度下限")]
        public decimal ORD_THK_MIN { get; set; }
        /// <summary>
        /// 订单厚度上限
        /// </summary>
        [Persistent("ORD_THK_MAX")]
        [DisplayName("订单厚度上限")]
        public decimal ORD_THK_MAX { get; set; }
        /// <summary>
        /// 坯料厚度下限
        /// </summary>
        [Persistent("THK_MIN")]
        [DisplayName("坯料厚度下限")]
        public int THK_MIN { get; set; }
        /// <summary>
        /// 坯料厚度上限
        /// </summary>
        [Persistent("THK_MAX")]
        [DisplayName("坯料厚度上限")]
        public int THK_MAX { get; set; }
        /// <summary>
        /// 是否允许倍宽轧制
        /// </summary>
        [Persistent("IF_ROLL")]
        [DisplayName("是否允许倍宽轧制")]
        public string IF_ROLL { get; set; }
        /// <summary>
        /// This is a decimal, unlike the int slab bounds, so fractional ratios such as 1.8 are kept
        /// exactly. Nothing here derives it from the thickness fields; it only holds the value
        /// assigned.
        /// </summary>
        [Persistent("RATE")]
        [DisplayName("有效压缩比")]
        public decimal RATE { get; set; }
        /// <summary>
        /// 录入日期
        /// </summary>
        [Persistent("INS_DATE")]
        [DisplayName("录入日期")]
        public string INS_DATE { get; set; }
        /// <summary>
        /// 录入时间
        /// </summary>
        [Persistent("INS_TIME")]
        [DisplayName("录入时间")]
        public string INS_TIME { get; set; }
        /// <summary>
        /// 录入人
        /// </summary>
        [Persistent("INS_EMP")]
        [DisplayName("录入人")]
        public string INS_EMP { get; set; }
        /// <summary>
        /// 修改日期
        /// </summary>
        [Persistent("UPD_DATE")]
        [DisplayName("修改日期")]
        public string UPD_DATE { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        [Persistent("UPD_TIME")]
        [DisplayName("修改时间")]
        public string UPD_TIME { get; set; }
        /// <summary>
        /// 修改人
        /// </summary>
        [Persistent("UPD_EMP")]
        [DisplayName("修改人")]
        public string UPD_EMP { get; set; }
    }
}
