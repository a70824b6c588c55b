using SOA.Persistent;
using System;
using System.ComponentModel;

namespace SlabHandle
{
    /// <summary>
    /// 坯料宽度标准表
    /// </summary>
    [Serializable]
    [Table("EP_PLATEWID_STD")]
    public class EP_PLATEWID_STD
    {
        /// <summary>
        /// 工厂
        /// </summary>
        [Persistent("PLT")]
        [DisplayName("轧钢工厂")]
        public string PLT { get; set; }
        /// <summary>
        /// 产品代码
        /// </summary>
        [Persistent("PROD_CD")]
        [DisplayName("产品形态")]
        public string PROD_CD { get; set; }
        /// <summary>
        /// 切边方式 0：非切边 1：单边切边 2：双边切边
        /// </summary>
        [Persistent("TRIM_FL")]
        [DisplayName("切边方式")]
        public string TRIM_FL { get; set; }
        /// <summary>
        /// 厚度下限
        /// </summary>
        [Persistent("THK_MIN")]
        [DisplayName("厚度下限")]
        public decimal THK_MIN { get; set; }
        /// <summary>
        /// 厚度上限
        /// </summary>
        [Persistent("THK_MAX")]
        [DisplayName("厚度上限")]
        public decimal THK_MAX { get; set; }
        /// <summary>
        /// 宽度下限
        /// </summary>
        [Persistent("WID_MIN")]
        [DisplayName("宽度下限")]
        public decimal WID_MIN { get; set; }
        /// <summary>
        /// 宽度上限
        /// </summary>
        [Persistent("WID_MAX")]
        [DisplayName("宽度上限")]
        public decimal WID_MAX { get; set; }
        /// <summary>
        /// 单排列宽度余量
        /// </summary>
        [Persistent("WID_MARGIN")]
        [DisplayName("单排列宽度余量")]
        public decimal WID_MARGIN { get; set; }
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
        /// 修改日期
        /// </summary>
        [Persistent("UPD_DATE")]
        [DisplayName("修改日期")]
        public string UPD_DATE { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        [Persistent("UPD_TIME")]
        [DisplayName("修改时间")]
        public string UPD_TIME { get; set; }
        /// <summary>
        /// 修改人员
        /// </summary>
        [Persistent("UPD_EMP")]
        [DisplayName("修改人员")]
        public string UPD_EMP { get; set; }
        /// <summary>
        /// 双排列宽度余量
        /// </summary>
        [Persistent("WID_MARGIN_2")]
        [DisplayName("双排列宽度余量")]
        public decimal WID_MARGIN_2 { get; set; }
        /// <summary>
        /// 三排列宽度余量
        /// </summary>
        [Persistent("WID_MARGIN_3")]
        [DisplayName("三排列宽度余量")]
        public decimal WID_MARGIN_3 { get; set; }
        /// <summary>
        /// 钢种
        /// </summary>
        [Persistent("STLGRD")]
        [DisplayName("钢种")]
        public string STLGRD { get; set; }
        /// <summary>
        /// 是否开坯
        /// </summary>
        [Persistent("SFKP")]
        [DisplayName("是否开坯")]
        public string SFKP { get; set; }
        /// <summary>
        /// 开坯因子 下限
        /// </summary>
        [Persistent("KDYL_MIN")]
        [DisplayName("是否开坯")]
        public decimal KDYL_MIN { get; set; }
        /// <summary>
        /// 开坯因子 上限
        /// </summary>
        [Persistent("KDYL_MAX")]
        [DisplayName("是否开坯")]
        public decimal KDYL_MAX { get; set; }
        /// <summary>
        /// 坯料厚度下限
        /// </summary>
        [Persistent("PLTHK_MIN")]
        [DisplayName("坯料厚度下限")]
        public decimal PLTHK_MIN { get; set; }
        /// <summary>
        /// 坯料厚度上限
        /// </summary>
        [Persistent("PLTHK_MAX")]
        [DisplayName("坯料厚度上限")]
        public decimal PLTHK_MAX { get; set; }
    }
}
