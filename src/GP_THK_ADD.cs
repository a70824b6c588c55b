/*
 * Carries one GP_THK_ADD row: an ENDUSE_CD, a thickness band, a width band and the THK_ADD value
 * for them. The captions mark each MIN as exclusive and each MAX as inclusive, so THK_MIN 10 with
 * THK_MAX 20 reads as 10 < t ≤ 20. A lookup must apply that rule itself, since the class only
 * holds values.
 */
using SOA.Persistent;
using System;
using System.ComponentModel;

namespace SlabHandle
{
    /// <summary>
    /// USE_CD is a string flag. The class does not filter on it, so callers decide which rows
    /// count.
    /// </summary>
    [Serializable]
    [Table("GP_THK_ADD")]
    public class GP_THK_ADD
    {
        /// <summary>
        /// 用途
        /// </summary>
        [Persistent("ENDUSE_CD")]
        [DisplayName("用途")]
        public string ENDUSE_CD { get; set; }
        /// <summary>
        /// 厚度最小
        /// </summary>
        [Persistent("THK_MIN")]
        [DisplayName("厚度最小 大于")]
        public decimal THK_MIN { get; set; }
        /// <summary>
        /// 厚度最大
        /// </summary>
        [Persistent("THK_MAX")]
        [DisplayName("厚度最大 小于等于")]
        public decimal THK_MAX { get; set; }
        /// <summary>
        /// 宽度最小
        /// </summary>
        [Persistent("WID_MIN")]
        [DisplayName("宽度最小 大于")]
        public decimal WID_MIN { get; set; }
        /// <summary>
        /// 宽度最大
        /// </summary>
        [Persistent("WID_MAX")]
        [DisplayName("宽度最大 小于等于")]
        public decimal WID_MAX { get; set; }
        /// <summary>
        /// 厚度负加值
        /// </summary>
        [Persistent("THK_ADD")]
        [DisplayName("厚度负加值")]
        public decimal THK_ADD { get; set; }
        /// <summary>
        /// 录入日
        /// </summary>
        [Persistent("INS_DATE")]
        [DisplayName("录入日")]
        public string INS_DATE { get; set; }
        /// <summary>
        /// 录入者
        /// </summary>
        [Persistent("INS_EMP")]
        [DisplayName("录入者")]
        public string INS_EMP { get; set; }
        /// <summary>
        /// 是否再用
        /// </summary>
        [Persistent("USE_CD")]
        [DisplayName("是否再用")]
        public string USE_CD { get; set; }
    }
}
