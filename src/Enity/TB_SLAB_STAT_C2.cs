/*
 * Maps rows of the TB_SLAB_STAT_C2 table with Persistent column bindings and DisplayName labels,
 * and the class is marked Serializable and JsonObject.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using Persistent = SOA.Persistent;

namespace SlabHandle.Enity
{
    /// <summary>
    /// GRP_CNT, ORI_ORD_CNT and RESULT_CNT are Nullable&lt;decimal&gt;, so an unset count stays
    /// null rather than becoming 0, and readers must check HasValue before using the value.
    /// SUB_DATE and REMARK are strings.
    /// </summary>
    [Serializable]
    [Persistent.Table("TB_SLAB_STAT_C2")]
    [JsonObject]
    public class TB_SLAB_STAT_C2
    {

        /// <summary>
        /// 板坯号
        /// </summary> 
        [Persistent.Persistent("SLAB_NO")]
        [DisplayName("板坯号")]
        public String SLAB_NO { get; set; }
        /// <summary>
        /// 分组数
        /// </summary> 
        [Persistent.Persistent("GRP_CNT")]
        [DisplayName("分组数")]
        public Nullable<decimal> GRP_CNT { get; set; }
        /// <summary>
        /// 替代日期
        /// </summary> 
        [Persistent.Persistent("SUB_DATE")]
        [DisplayName("替代日期")]
        public String SUB_DATE { get; set; }
        /// <summary>
        /// 分组数
        /// </summary> 
        [Persistent.Persistent("ORI_ORD_CNT")]
        [DisplayName("分组数")]
        public Nullable<decimal> ORI_ORD_CNT { get; set; }
        /// <summary>
        /// 备注
        /// </summary> 
        [Persistent.Persistent("REMARK")]
        [DisplayName("备注")]
        public String REMARK { get; set; }
        /// <summary>
        /// 结果数
        /// </summary> 
        [Persistent.Persistent("RESULT_CNT")]
        [DisplayName("结果数")]
        public Nullable<decimal> RESULT_CNT { get; set; }
    }
}
