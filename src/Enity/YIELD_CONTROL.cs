using SOA.Persistent;
using System.Runtime.Serialization.Formatters.Binary;

namespace SlabHandle.Enity
{
    /// <summary>
    /// 成材率控制项目
    /// </summary>
    public class YIElD_CONTROL
    {
        /// <summary>
        /// 工厂
        /// </summary>
        [Persistent("PLT")]
        [System.ComponentModel.DisplayName("工厂")]
        public string PLT { get; set; }
        /// <summary>
        /// 钢种
        /// </summary>
        [Persistent("STLGRD")]
        [System.ComponentModel.DisplayName("钢种")]
        public string STLGRD { get; set; }
        /// <summary>
        /// 成材率
        /// </summary>
        [Persistent("YIELD_WGT")]
        [System.ComponentModel.DisplayName("成材率")]
        public decimal YIELD_WGT { get; set; }
        /// <summary>
        /// 翻译钢种
        /// </summary>
        [Persistent("STLGRD_NAME")]
        [System.ComponentModel.DisplayName("翻译钢种")]
        public string STLGRD_NAME { get; set; }
        /// <summary>
        /// 预留标记
        /// </summary>
        [Persistent("INS_EMP")]
        [System.ComponentModel.DisplayName("预留标记")]
        public string INS_EMP { get; set; }
        /// <summary>
        /// 预留标记
        /// </summary>
        [Persistent("UPD_EMP")]
        [System.ComponentModel.DisplayName("预留标记")]
        public string UPD_EMP { get; set; }
        /// <summary>
        /// 预留标记
        /// </summary>
        [Persistent("UPD_DATE")]
        [System.ComponentModel.DisplayName("预留标记")]
        public string UPD_DATE { get; set; }
    }
}
