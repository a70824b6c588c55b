using SOA.Persistent;
using System.ComponentModel;
using Newtonsoft.Json;

namespace SlabHandle.Enity
{
    /// <summary>
    /// Carries PersistentAttribute column names but no TableAttribute or Serializable. JL_DATE, the
    /// delivery date, is typed decimal, while FD_WGT, the excess weight, is a string. Callers must
    /// convert between them and cannot compare the two directly.
    /// </summary>
    public class BP_FD_DATE
    {
        #region EntityContructor

        /// <summary>
        /// The constructor of BP_FD_DATE
        /// </summary>
        public BP_FD_DATE()
        {
        }

        #endregion
        #region EntityProperty

        /// <summary>
        /// 订单类型 : ORD_KND
        /// </summary>
        [PersistentAttribute("ORD_KND")]
        [DisplayName("订单类型")]
        public string ORD_KND { get; set; }

        /// <summary>
        /// 热处理 : HOT_ORD
        /// </summary>
        [PersistentAttribute("HOT_ORD")]
        [DisplayName("热处理")]
        public string HOT_ORD { get; set; }

        /// <summary>
        /// 交货期 : JL_DATE
        /// </summary>
        [PersistentAttribute("JL_DATE")]
        [DisplayName("交货期")]
        public decimal JL_DATE { get; set; }

        /// <summary>
        /// 超量数量 : FD_WGT
        /// </summary>
        [PersistentAttribute("FD_WGT")]
        [DisplayName("超量数量")]
        public string FD_WGT { get; set; }

        /// <summary>
        /// 插入人员 : INS_EMP
        /// </summary>
        [PersistentAttribute("INS_EMP")]
        [DisplayName("插入人员")]
        public string INS_EMP { get; set; }

        /// <summary>
        /// 插入日期 : INS_DATE
        /// </summary>
        [PersistentAttribute("INS_DATE")]
        [DisplayName("插入日期")]
        public string INS_DATE { get; set; }

        /// <summary>
        /// 更新人员 : UPD_EMP
        /// </summary>
        [PersistentAttribute("UPD_EMP")]
        [DisplayName("更新人员")]
        public string UPD_EMP { get; set; }

        /// <summary>
        /// 更新日期 : UPD_DATE
        /// </summary>
        [PersistentAttribute("UPD_DATE")]
        [DisplayName("更新日期")]
        public string UPD_DATE { get; set; }


        #endregion
    }
}
