using SOA.Persistent;
using System.ComponentModel;

namespace SlabHandle.Enity
{
    /// <summary>
    /// 板坯信息
    /// </summary>
    public class TB_SLAB_INFO
    {
        /// <summary>
        /// 板坯号
        /// </summary>
        [Persistent("SLAB_NO")]
        [DisplayName("板坯号")]
        public string SLAB_NO { get; set; }

        /// <summary>
        /// 宽度
        /// </summary>
        [Persistent("WID")]
        [DisplayName("宽度")]
        public decimal WID { get; set; }
        /// <summary>
        /// 厚度
        /// </summary>
        [Persistent("THK")]
        [DisplayName("厚度")]
        public decimal THK { get; set; }
        /// <summary>
        /// 长度
        /// </summary>
        [Persistent("LEN")]
        [DisplayName("长度")]
        public decimal LEN { get; set; }
        /// <summary>
        /// 重量
        /// </summary>
        [Persistent("WGT")]
        [DisplayName("重量")]
        public decimal WGT { get; set; }
        /// <summary>
        /// 剩余长度
        /// </summary>
        [Persistent("SUR_LEN")]
        [DisplayName("剩余长度")]
        public decimal SUR_LEN { get; set; }
        /// <summary>
        /// 剩余重量
        /// </summary>
        [Persistent("SUR_WGT")]
        [DisplayName("剩余重量")]
        public decimal SUR_WGT { get; set; }


    }

}
