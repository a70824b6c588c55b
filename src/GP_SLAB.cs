using System.ComponentModel;
using SOA.Persistent;

// ReSharper disable once CheckNamespace
namespace SlabHandle
{
    /// <summary>
    /// Slab size holder with no Table attribute, unlike TB_CNF_C2. Length and width are kept as
    /// strings, so callers must parse them.
    /// </summary>
    public class GP_SLAB
    {
        /// <summary>
        /// 长度
        /// </summary>
        [Persistent("LEN")]
        [DisplayName("长度")]
        public string LEN { get; set; }

        /// <summary>
        /// 宽度
        /// </summary>
        [Persistent("WID")]
        [DisplayName("宽度")]
        public string WID { get; set; }
    }
}
