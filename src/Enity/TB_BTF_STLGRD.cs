/*
 * Maps rows of the TB_BTF_STLGRD table through the SOA.Persistent Table and Persistent attributes,
 * with DisplayName labels. It is marked Serializable but, unlike BP_ORDER_C2, not JsonObject.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using SOA.Persistent;
using Persistent = SOA.Persistent;
namespace SlabHandle.Enity
{
    /// <summary>
    /// Every column is a string, including INS_DATE and INS_TIME, so values pass through unparsed.
    /// The attributes are reached through the Persistent alias even though SOA.Persistent is also
    /// imported.
    /// </summary>
    [Serializable]
    [Persistent.Table("TB_BTF_STLGRD")]
    public class TB_BTF_STLGRD
    {
        
        /// <summary>
        /// 标准
        /// </summary>
        [Persistent.Persistent("STDSPEC")]
        [DisplayName("标准")]
        public String STDSPEC
        { get; set; }
        /// <summary>
        /// 标准名
        /// </summary>
        [Persistent.Persistent("STDSPEC_NAME_CHN")]
        [DisplayName("标准名")]
        public String STDSPEC_NAME_CHN
        { get; set; }
        /// <summary>
        /// 标准钢种
        /// </summary>
        [Persistent.Persistent("STDSPEC_STLGRD")]
        [DisplayName("标准钢种")]
        public String STDSPEC_STLGRD
        { get; set; }
        /// <summary>
        /// 工厂
        /// </summary>
        [Persistent.Persistent("PLT")]
        [DisplayName("工厂")]
        public String PLT { get; set; }
        /// <summary>
        /// 录入时间
        /// </summary>
        [Persistent.Persistent("INS_EMP")]
        [DisplayName("录入时间")]
        public String INS_EMP
        { get; set; }
        /// <summary>
        /// 录入日期
        /// </summary>
        [Persistent.Persistent("INS_DATE")]
        [DisplayName("录入日期")]
        public String INS_DATE
        { get; set; }
        /// <summary>
        /// 录入时间
        /// </summary>
        [Persistent.Persistent("INS_TIME")]
        [DisplayName("录入时间")]
        public String INS_TIME
        { get; set; }
    }
}
