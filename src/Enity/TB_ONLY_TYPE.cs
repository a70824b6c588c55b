/*
 * Maps rows of the TB_ONLY_TYPE table: string grade, plant and entry columns, plus four decimal
 * columns for order width and thickness limits. Each property is bound to its column by a
 * Persistent attribute and labelled by DisplayName, and the class is Serializable.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using SOA.Persistent;
using Persistent = SOA.Persistent;
namespace SlabHandle.Enity
{
    /// <summary>
    /// ORD_WID_MIN/ORD_WID_MAX and ORD_THK_MIN/ORD_THK_MAX come in pairs that their labels mark as
    /// lower and upper limits. The class stores each value as given and imposes no ordering within
    /// a pair, and any inclusive-or-exclusive rule belongs to whatever compares against them. As
    /// non-nullable decimals, each holds 0 on a new object until assigned.
    /// </summary>
    [Serializable]
    [Persistent.Table("TB_ONLY_TYPE")]
    public class TB_ONLY_TYPE
    {
        /// <summary>
        /// 钢种
        /// </summary>
        [Persistent.Persistent("STLGRD")]
        [DisplayName("钢种")]
        public String STLGRD { get; set; }
        /// <summary>
        /// 钢种组
        /// </summary>
        [Persistent.Persistent("STLGRD_GRP")]
        [DisplayName("钢种组")]
        public String STLGRD_GRP { get; set; }

        /// <summary>
        /// 钢种描述
        /// </summary>
        [Persistent.Persistent("STEEL_GRD_DETAIL")]
        [DisplayName("钢种描述")]
        public String STEEL_GRD_DETAIL { get; set; }

        /// <summary>
        /// 工厂
        /// </summary>
        [Persistent.Persistent("PLT")]
        [DisplayName("工厂")]
        public String PLT { get; set; }
         

        /// <summary>
        /// 录入人
        /// </summary>
        [Persistent.Persistent("INS_EMP")]
        [DisplayName("录入时间")]
        public String INS_EMP { get; set; }
 
        /// <summary>
        /// 录入日期
        /// </summary>
        [Persistent.Persistent("INS_DATE")]
        [DisplayName("录入日期")]
        public String INS_DATE { get; set; }
 
        /// <summary>
        /// 录入时间
        /// </summary>
        [Persistent.Persistent("INS_TIME")]
        [DisplayName("录入时间")]
        public String INS_TIME { get; set; }
 
        /// <summary>
        /// 订单宽度下限
        /// </summary>
        [Persistent.Persistent("ORD_WID_MIN")]
        [DisplayName("订单宽度下限")]
        public decimal ORD_WID_MIN { get; set; }

        /// <summary>
        /// 订单宽度上限
        /// </summary>
        [Persistent.Persistent("ORD_WID_MAX")]
        [DisplayName("订单宽度上限")]
        public decimal ORD_WID_MAX { get; set; }


        /// <summary>
        /// 订单厚度下限
        /// </summary>
        [Persistent.Persistent("ORD_THK_MIN")]
        [DisplayName("订单厚度下限")]
        public decimal ORD_THK_MIN { get; set; }

        /// <summary>
        /// 订单厚度上限
        /// </summary>
        [Persistent.Persistent("ORD_THK_MAX")]
        [DisplayName("订单厚度上限")]
        public decimal ORD_THK_MAX { get; set; }
    }
}
