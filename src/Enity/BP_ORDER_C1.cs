using System;
using SOA.Persistent;
using System.ComponentModel;
using Newtonsoft.Json;

namespace SlabHandle.Enity
{
    /// <summary>
    /// Order row from BP_ORDER_C1. WGT_MAX and WGT_MIN are decimal bounds on the short weight. The
    /// delivery end date CUST_DEL_TO_DATE and INS_TIME are strings, so any date comparison depends
    /// on how the stored text is formatted. STLGRD is the grade code, the same column as in
    /// TB_STLGRD_CHMC.
    /// </summary>
    [Serializable]
    [SOA.Persistent.TableAttribute("BP_ORDER_C1")]
    [Newtonsoft.Json.JsonObject]
    public class BP_ORDER_C1
    {
        #region EntityContructor

        /// <summary>
        /// The constructor of BP_ORDER_C1
        /// </summary>
        public BP_ORDER_C1()
        {
        }

        #endregion
        #region EntityProperty

        /// <summary>
        /// 订单号 : ORD_NO
        /// </summary>
        [PersistentAttribute("ORD_NO")]
        [DisplayName("订单号")]
        public string ORD_NO { get; set; }

        /// <summary>
        /// 订单序列号 : ORD_ITEM
        /// </summary>
        [PersistentAttribute("ORD_ITEM")]
        [DisplayName("订单序列号")]
        public string ORD_ITEM { get; set; }

        /// <summary>
        /// 订单宽度 : ORD_WID
        /// </summary>
        [PersistentAttribute("ORD_WID")]
        [DisplayName("订单宽度")]
        public decimal ORD_WID { get; set; }

        /// <summary>
        /// 订单长度 : ORD_LEN
        /// </summary>
        [PersistentAttribute("ORD_LEN")]
        [DisplayName("订单长度")]
        public decimal ORD_LEN { get; set; }

        /// <summary>
        /// 订单厚度 : ORD_THK
        /// </summary>
        [PersistentAttribute("ORD_THK")]
        [DisplayName("订单厚度")]
        public decimal ORD_THK { get; set; }

        /// <summary>
        /// 欠量上限 : WGT_MAX
        /// </summary>
        [PersistentAttribute("WGT_MAX")]
        [DisplayName("欠量上限")]
        public decimal WGT_MAX { get; set; }

        /// <summary>
        /// 欠量下限 : WGT_MIN
        /// </summary>
        [PersistentAttribute("WGT_MIN")]
        [DisplayName("欠量下限")]
        public decimal WGT_MIN { get; set; }

        /// <summary>
        /// 客户交货期结束 : CUST_DEL_TO_DATE
        /// </summary>
        [PersistentAttribute("CUST_DEL_TO_DATE")]
        [DisplayName("客户交货期结束")]
        public string CUST_DEL_TO_DATE { get; set; }

        /// <summary>
        /// 时间 : INS_TIME
        /// </summary>
        [PersistentAttribute("INS_TIME")]
        [DisplayName("时间")]
        public string INS_TIME { get; set; }

        /// <summary>
        /// 钢种代码 : STLGRD
        /// </summary>
        [PersistentAttribute("STLGRD")]
        [DisplayName("钢种代码")]
        public string STLGRD { get; set; }


        #endregion
    }
}
