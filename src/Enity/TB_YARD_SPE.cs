using SOA.Persistent;
using System.ComponentModel;
using Newtonsoft.Json;

namespace SlabHandle.Enity
{
    /// <summary>
    /// Yard location row from TB_YARD_SPE, keyed by a string PK. This type is not marked
    /// Serializable, unlike most entities here, so binary serialization of it would fail.
    /// </summary>
    [SOA.Persistent.TableAttribute("TB_YARD_SPE")]
    [Newtonsoft.Json.JsonObject]
    public class TB_YARD_SPE
    {
        #region EntityContructor

        /// <summary>
        /// The constructor of TB_YARD_SPE
        /// </summary>
        public TB_YARD_SPE()
        {
        }

        #endregion
        #region EntityProperty

        /// <summary>
        /// 主键 : PK
        /// </summary>
        [PersistentAttribute("PK")]
        [DisplayName("主键")]
        public string PK { get; set; }

        /// <summary>
        /// 垛位号 : LOC
        /// </summary>
        [PersistentAttribute("LOC")]
        [DisplayName("垛位号")]
        public string LOC { get; set; }

        /// <summary>
        /// 工厂 : PLT
        /// </summary>
        [PersistentAttribute("PLT")]
        [DisplayName("工厂")]
        public string PLT { get; set; }

        /// <summary>
        /// 备注 : REMARK
        /// </summary>
        [PersistentAttribute("REMARK")]
        [DisplayName("备注")]
        public string REMARK { get; set; }

        /// <summary>
        /// 录入日期 : INS_DATE
        /// </summary>
        [PersistentAttribute("INS_DATE")]
        [DisplayName("录入日期")]
        public string INS_DATE { get; set; }

        /// <summary>
        /// 录入时刻 : INS_TIME
        /// </summary>
        [PersistentAttribute("INS_TIME")]
        [DisplayName("录入时刻")]
        public string INS_TIME { get; set; }

        /// <summary>
        /// 录入人员 : INS_EMP
        /// </summary>
        [PersistentAttribute("INS_EMP")]
        [DisplayName("录入人员")]
        public string INS_EMP { get; set; }

        /// <summary>
        /// 更新日期 : UPD_DATE
        /// </summary>
        [PersistentAttribute("UPD_DATE")]
        [DisplayName("更新日期")]
        public string UPD_DATE { get; set; }

        /// <summary>
        /// 更新时刻 : UPD_TIME
        /// </summary>
        [PersistentAttribute("UPD_TIME")]
        [DisplayName("更新时刻")]
        public string UPD_TIME { get; set; }

        /// <summary>
        /// 更新人员 : UPD_EMP
        /// </summary>
        [PersistentAttribute("UPD_EMP")]
        [DisplayName("更新人员")]
        public string UPD_EMP { get; set; }


        #endregion
    }
}
