/*
 * Maps rows of the BP_ORDER_C2 table. The Table attribute names the table, each Persistent
 * attribute binds a property to its column, and DisplayName gives the grid label. Serializable and
 * JsonObject let the same object go through runtime serialization and Newtonsoft.Json, and the
 * alias Persistent = SOA.Persistent is why the attributes read Persistent.Persistent and
 * Persistent.Table.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using Persistent = SOA.Persistent;

namespace SlabHandle.Enity
{
    /// <summary>
    /// Sizes and weight limits are decimal, so column values keep exact base-10 digits.
    /// CUST_DEL_TO_DATE and INS_TIME are plain strings, so they arrive in whatever format the
    /// column holds and nothing here parses them. WGT_MAX_END and WGT_MIN_END are columns of their
    /// own, separate from WGT_MAX and WGT_MIN, and STLGRD and SLAB_NO are strings as well.
    /// </summary>
    [Serializable]
    [Persistent.Table("BP_ORDER_C2")]
    [JsonObject]
    public class BP_ORDER_C2
    {
        /// <summary>
        /// 订单号
        /// </summary> 
        [Persistent.Persistent("ORD_NO")]
        [DisplayName("订单号")]
        public String ORD_NO { get; set; }
        /// <summary>
        /// 订单序列号
        /// </summary> 
        [Persistent.Persistent("ORD_ITEM")]
        [DisplayName("订单序列号")]
        public String ORD_ITEM { get; set; }
        /// <summary>
        /// 订单宽度
        /// </summary> 
        [Persistent.Persistent("ORD_WID")]
        [DisplayName("订单宽度")]
        public decimal ORD_WID { get; set; }
        /// <summary>
        /// 订单长度
        /// </summary> 
        [Persistent.Persistent("ORD_LEN")]
        [DisplayName("订单长度")]
        public decimal ORD_LEN { get; set; }
        /// <summary>
        /// 订单厚度
        /// </summary> 
        [Persistent.Persistent("ORD_THK")]
        [DisplayName("订单厚度")]
        public decimal ORD_THK { get; set; }
        /// <summary>
        /// 欠量上限
        /// </summary> 
        [Persistent.Persistent("WGT_MAX")]
        [DisplayName("欠量上限")]
        public decimal WGT_MAX { get; set; }
        /// <summary>
        /// 欠量下限
        /// </summary> 
        [Persistent.Persistent("WGT_MIN")]
        [DisplayName("欠量下限")]
        public decimal WGT_MIN { get; set; }
        /// <summary>
        /// 欠量上限
        /// </summary> 
        [Persistent.Persistent("WGT_MAX_END")]
        [DisplayName("欠量上限")]
        public decimal WGT_MAX_END { get; set; }
        /// <summary>
        /// 欠量下限
        /// </summary> 
        [Persistent.Persistent("WGT_MIN_END")]
        [DisplayName("欠量下限")]
        public decimal WGT_MIN_END { get; set; }
        /// <summary>
        /// 客户交货期结束
        /// </summary> 
        [Persistent.Persistent("CUST_DEL_TO_DATE")]
        [DisplayName("客户交货期结束")]
        public string CUST_DEL_TO_DATE { get; set; }
        /// <summary>
        /// 时间
        /// </summary> 
        [Persistent.Persistent("INS_TIME")]
        [DisplayName("时间")]
        public string INS_TIME { get; set; }


        /// <summary>
        /// 钢种代码
        /// </summary> 
        [Persistent.Persistent("STLGRD")]
        [DisplayName("钢种代码")]
        public string STLGRD { get; set; }
        /// <summary>
        /// 板坯代码
        /// </summary> 
        [Persistent.Persistent("SLAB_NO")]
        [DisplayName("板坯代码")]
        public string SLAB_NO { get; set; }
    }
}
