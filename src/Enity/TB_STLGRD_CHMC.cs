using SOA.Persistent;
using System.ComponentModel;
using Newtonsoft.Json;

namespace SlabHandle.Enity
{
    /// <summary>
    /// Grade lookup: maps STLGRD to its group, its translated grade and its plant. No
    /// TableAttribute is given, and unlike most of these types there are no update columns.
    /// </summary>
    public class TB_STLGRD_CHMC
    {
        #region EntityContructor

        /// <summary>
        /// The constructor of TB_STLGRD_CHMC
        /// </summary>
        public TB_STLGRD_CHMC()
        {
        }

        #endregion
        #region EntityProperty

        /// <summary>
        /// 钢种代码 : STLGRD
        /// </summary>
        [PersistentAttribute("STLGRD")]
        [DisplayName("钢种代码")]
        public string STLGRD { get; set; }

        /// <summary>
        /// 钢种组 : STLGRD_GRP
        /// </summary>
        [PersistentAttribute("STLGRD_GRP")]
        [DisplayName("钢种组")]
        public string STLGRD_GRP { get; set; }

        /// <summary>
        /// 翻译钢种 : STEEL_GRD_DETAIL
        /// </summary>
        [PersistentAttribute("STEEL_GRD_DETAIL")]
        [DisplayName("翻译钢种")]
        public string STEEL_GRD_DETAIL { get; set; }

        /// <summary>
        /// 工厂 : PLT
        /// </summary>
        [PersistentAttribute("PLT")]
        [DisplayName("工厂")]
        public string PLT { get; set; }

        /// <summary>
        /// 录入日期 : INS_DATE
        /// </summary>
        [PersistentAttribute("INS_DATE")]
        [DisplayName("录入日期")]
        public string INS_DATE { get; set; }

        /// <summary>
        /// 录入时间 : INS_TIME
        /// </summary>
        [PersistentAttribute("INS_TIME")]
        [DisplayName("录入时间")]
        public string INS_TIME { get; set; }

        /// <summary>
        /// 录入者 : INS_EMP
        /// </summary>
        [PersistentAttribute("INS_EMP")]
        [DisplayName("录入者")]
        public string INS_EMP { get; set; }


        #endregion
    }
}
