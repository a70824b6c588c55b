using SOA.Persistent;
using System;
using System.ComponentModel;

namespace SlabHandle
{
    /// <summary>
    /// 定尺 头尾量标准表
    /// </summary>
    [Serializable]
    [Table("EP_STD_CROP_LEN")]
    public class EP_STD_CROP_LEN
    {
        /// <summary>
        /// 工厂
        /// </summary>
        [Persistent("PLT")]
        [DisplayName("工厂")]
        public string PLT { get; set; }
        /// <summary>
        /// 钢种
        /// </summary>
        [Persistent("STLGRD")]
        [DisplayName("钢种")]
        public string STLGRD { get; set; }
        /// <summary>
        /// 轧件厚度下限
        /// </summary>
        [Persistent("THK_MIN")]
        [DisplayName("轧件厚度下限")]
        public decimal THK_MIN { get; set; }
        /// <summary>
        /// 轧件厚度上限
        /// </summary>
        [Persistent("THK_MAX")]
        [DisplayName("轧件厚度上限")]
        public decimal THK_MAX { get; set; }
        /// <summary>
        /// 轧件长度下限
        /// </summary>
        [Persistent("ASROLL_LEN_MIN")]
        [DisplayName("轧件长度下限")]
        public decimal ASROLL_LEN_MIN { get; set; }
        /// <summary>
        /// 轧件长度上限
        /// </summary>
        [Persistent("ASROLL_LEN_MAX")]
        [DisplayName("轧件长度上限")]
        public decimal ASROLL_LEN_MAX { get; set; }
        /// <summary>
        /// 方尺起始量
        /// </summary>
        [Persistent("BASIC_LEN")]
        [DisplayName("方尺起始量")]
        public decimal BASIC_LEN { get; set; }
        /// <summary>
        /// 每单位追加方尺量
        /// </summary>
        [Persistent("UNIT_LEN")]
        [DisplayName("每单位追加方尺量")]
        public decimal UNIT_LEN { get; set; }
        /// <summary>
        /// 方尺单位
        /// </summary>
        [Persistent("UNIT_RATIO")]
        [DisplayName("方尺单位")]
        public decimal UNIT_RATIO { get; set; }
        /// <summary>
        /// 新增日期
        /// </summary>
        [Persistent("INS_DATE")]
        [DisplayName("新增日期")]
        public string INS_DATE { get; set; }
        /// <summary>
        /// 新增时间
        /// </summary>
        [Persistent("INS_TIME")]
        [DisplayName("新增时间")]
        public string INS_TIME { get; set; }
        /// <summary>
        /// 新增人员
        /// </summary>
        [Persistent("INS_EMP")]
        [DisplayName("新增人员")]
        public string INS_EMP { get; set; }
        /// <summary>
        /// 定尺  单定尺  毛边
        /// </summary>
        [Persistent("SIZE_FL")]
        [DisplayName("定尺  单定尺  毛边")]
        public string SIZE_FL { get; set; }

        /// <summary>
        /// 轧件宽度下限
        /// </summary>
        [DisplayName("轧件宽度下限")]
        [Persistent("ASROLL_WID_MIN")]
        public decimal ASROLL_WID_MIN { get; set; }
        /// <summary>
        /// 轧件宽度上限
        /// </summary>
        [DisplayName("轧件宽度上限")]
        [Persistent("ASROLL_WID_MAX")]
        public decimal ASROLL_WID_MAX { get; set; }
        /// <summary>
        /// 展宽比下限
        /// </summary>
        [DisplayName("展宽比下限")]
        [Persistent("WID_RATIO_MIN")]
        public decimal WID_RATIO_MIN { get; set; }
        /// <summary>
        /// 展宽比上限
        /// </summary>
        [DisplayName("展宽比上限")]
        [Persistent("WID_RATIO_MAX")]
        public decimal WID_RATIO_MAX { get; set; }
        /// <summary>
        /// 坯料厚度
        /// </summary>
        [DisplayName("坯料厚度")]
        [Persistent("SLAB_THK")]
        public decimal? SLAB_THK { get; set;}
        /// <summary>
        /// 修改日期
        /// </summary>
        [DisplayName("修改日期")]
        [Persistent("UPD_DATE")]
        public string UPD_DATE { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        [DisplayName("修改时间")]
        [Persistent("UPD_TIME")]
        public string UPD_TIME { get; set; }
        /// <summary>
        /// 修改人员
        /// </summary>
        [DisplayName("修改人员")]
        [Persistent("UPD_EMP")]
        public string UPD_EMP { get; set; }
    }
}
