/*
 * Maps rows of the TB_YIELD_CONTROL table: each property is tied to a column by a Persistent
 * attribute and labelled by DisplayName, and the class is Serializable and JsonObject. ID is a
 * string, while REMLEN, REMLEN_MIN and YIELD are decimal.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using SOA.Persistent;
using Persistent = SOA.Persistent;

namespace SlabHandle.Enity
{
    /// <summary>
    /// Insert and update details are each split into separate date, time and employee strings, so a
    /// full timestamp means joining the date and time values. REMLEN, REMLEN_MIN and YIELD are
    /// non-nullable decimals that hold 0 on a new object until set.
    /// </summary>
    [Serializable]
    [Persistent.Table("TB_YIELD_CONTROL")]
    [JsonObject]
    public class TB_YIELD_CONTROL
    {
        /// <summary>
        /// 主键
        /// </summary>
        [Persistent.Persistent("ID")]
        [DisplayName("主键")]
        public String ID { get; set; }
        /// <summary>
        /// 工厂
        /// </summary>
        [Persistent.Persistent("PLT")]
        [DisplayName("工厂")]
        public String PLT { get; set; }
        /// <summary>
        /// 钢种
        /// </summary>
        [Persistent.Persistent("STLGRD")]
        [DisplayName("钢种")]
        public String STLGRD { get; set; }
        /// <summary>
        /// 剩余长度
        /// </summary>
        [Persistent.Persistent("REMLEN")]
        [DisplayName("剩余长度")]
        public decimal REMLEN { get; set; }

        /// <summary>
        /// 剩余长度
        /// </summary>
        [Persistent.Persistent("REMLEN_MIN")]
        [DisplayName("剩余长度")]
        public decimal REMLEN_MIN { get; set; }


        /// <summary>
        /// 成材率
        /// </summary>
        [Persistent.Persistent("YIELD")]
        [DisplayName("成材率")]
        public decimal YIELD { get; set; }
        /// <summary>
        /// 录入日期
        /// </summary>
        [Persistent.Persistent("INS_DATE")]
        [DisplayName("录入日期")]
        public String INS_DATE { get; set; }
        /// <summary>
        /// 录入时刻
        /// </summary>
        [Persistent.Persistent("INS_TIME")]
        [DisplayName("录入时刻")]
        public String INS_TIME { get; set; }
        /// <summary>
        /// 录入人员
        /// </summary>
        [Persistent.Persistent("INS_EMP")]
        [DisplayName("录入人员")]
        public String INS_EMP { get; set; }
        /// <summary>
        /// 更新日期
        /// </summary>
        [Persistent.Persistent("UPD_DATE")]
        [DisplayName("更新日期")]
        public String UPD_DATE { get; set; }
        /// <summary>
        /// 更新时刻
        /// </summary>
        [Persistent.Persistent("UPD_TIME")]
        [DisplayName("更新时刻")]
        public String UPD_TIME { get; set; }
        /// <summary>
        /// 更新人员
        /// </summary>
        [Persistent.Persistent("UPD_EMP")]
        [DisplayName("更新人员")]
        public String UPD_EMP { get; set; }
    }
}
