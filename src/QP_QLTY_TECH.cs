using SOA.Persistent;
using System;
using System.ComponentModel;

namespace SlabHandle
{
    /// <summary>
    /// 品种工艺
    /// </summary>
    [Serializable]
    [Table("QP_QLTY_TECH")]
    public class QP_QLTY_TECH
    {
        /// <summary>
        /// 订单号
        /// </summary>
        [Persistent("ORD_NO")]
        [DisplayName("订单号")]
        public string ORD_NO { get; set; }
        /// <summary>
        /// 订单序列号
        /// </summary>
        [Persistent("ORD_ITEM")]
        [DisplayName("订单序列号")]
        public string ORD_ITEM { get; set; }
        /// <summary>
        /// 工序组合
        /// </summary>
        [Persistent("MLT_PROC_CD")]
        [DisplayName("")]
        public string MLT_PROC_CD { get; set; }
        /// <summary>
        /// 工序排序号
        /// </summary>
        [Persistent("RK")]
        [DisplayName("KND最大排序")]
        public string RK { get; set; }
    }
}
