using System.ComponentModel;
using SOA.Persistent;
using System;

// ReSharper disable once CheckNamespace
namespace SlabHandle
{
    /// <summary>
    /// One row of table TB_CNF_C2. SWITCH and TSWITCH share the same display label, so only the
    /// column name tells them apart. Every field, including the switches, is a string, not a number
    /// or bool.
    /// </summary>
    [Serializable]
    [Table("TB_CNF_C2")]
    public class TB_CNF_C2
    {
        /// <summary>
        /// 主键
        /// </summary>
        [Persistent("ID")]
        [DisplayName("主键")]
        public string ID { get; set; }

        /// <summary>
        /// 可用仓库
        /// </summary>
        [Persistent("WAR_VAL")]
        [DisplayName("可用仓库")]
        public string WAR_VAL { get; set; }

        /// <summary>
        /// 是否启动
        /// </summary>
        [Persistent("SWITCH")]
        [DisplayName("是否启动")]
        public string SWITCH { get; set; }

        /// <summary>
        /// 是否启动
        /// </summary>
        [Persistent("TSWITCH")]
        [DisplayName("是否启动")]
        public string TSWITCH { get; set; }
    }
}
