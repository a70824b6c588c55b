using System;
using System.ComponentModel;
using Persistent = SOA.Persistent;

namespace SlabHandle
{
    #region 板坯生产日报
    /// <summary>
    /// 板坯二级生产日报
    /// </summary>	
    [Serializable]
    [Persistent.Table("TB_MED_SLAB")]
    public class TB_MED_SLAB
    {
        /// <summary>
        /// 板坯号
        /// </summary>
        [Persistent.Persistent("SLAB_NO")]
        [DisplayName("板坯号")]
        public string SLAB_NO {get;set;}

        /// <summary>
        /// 位置
        /// </summary>
        [Persistent.Persistent("LOC")]
        [DisplayName("位置")]
        public string LOC { get; set; }

        /// <summary>
        /// 钢种
        /// </summary>
        [Persistent.Persistent("STLGRD")]
        [DisplayName("钢种")]
        public string STLGRD { get; set; }

        /// <summary>
        /// 应用钢种
        /// </summary>
        [Persistent.Persistent("APLY_STDSPEC")]
        [DisplayName("应用钢种")]
        public string APLY_STDSPEC { get; set; }

        /// <summary>
        /// 订单用途
        /// </summary>
        [Persistent.Persistent("APLY_ENDUSE_CD")]
        [DisplayName("订单用途")]
        public string APLY_ENDUSE_CD { get; set; }

        /// <summary>
        /// 厚度
        /// </summary>
        [Persistent.Persistent("THK")]
        [DisplayName("厚度")]
        public string THK { get; set; }

        /// <summary>
        /// 宽度
        /// </summary>
        [Persistent.Persistent("WID")]
        [DisplayName("宽度")]
        public string WID {get;set;}
        /// <summary>
        /// 长度
        /// </summary>
        [Persistent.Persistent("LEN")]
        [DisplayName("长度")]
        public string LEN { get; set; }
        /// <summary>
        /// 重量
        /// </summary>
        [Persistent.Persistent("WGT")]
        [DisplayName("重量")]
        public string WGT { get; set; }

        /// <summary>
        /// 仓库
        /// </summary>
        [Persistent.Persistent("CUR_INV")]
        [DisplayName("仓库")]
        public string CUR_INV { get; set; }
        /// <summary>
        /// 生产日期
        /// </summary>
        [Persistent.Persistent("PROD_DATE")]
        [DisplayName("生产日期")]
        public string PROD_DATE { get; set; }
        /// <summary>
        /// 余坯原因
        /// </summary>
        [Persistent.Persistent("WOO_RSN")]
        [DisplayName("余坯原因")]
        public string WOO_RSN { get; set; }

        /// <summary>
        /// 原订单号
        /// </summary>
        [Persistent.Persistent("ORG_ORD_NO")]
        [DisplayName("原订单号")]
        public string ORG_ORD_NO { get; set; }
        /// <summary>
        /// 原订单项次号
        /// </summary>
        [Persistent.Persistent("ORG_ORD_ITEM")]
        [DisplayName("原订单项次号")]
        public string ORG_ORD_ITEM { get; set; }
        /// <summary>
        /// 最终原因
        /// </summary>
        [Persistent.Persistent("LAST_RES")]
        [DisplayName("最终原因")]
        public string LAST_RES { get; set; }  
        /// <summary>
        /// 最终结果
        /// </summary>
        [Persistent.Persistent("LAST_RSL")]
        [DisplayName("最终结果")]
        public string LAST_RSL { get; set; }
        /// <summary>
        /// 头尾标记
        /// </summary>
        [Persistent.Persistent("OVER_FL")]
        [DisplayName("头尾标记")]
        public string OVER_FL { get; set; }
        /// <summary>
        /// 炉号
        /// </summary>
        [Persistent.Persistent("HEAT_NO")]
        [DisplayName("炉号")]
        public string HEAT_NO { get; set; }
        /// <summary>
        /// 真空标识
        /// </summary>
        [Persistent.Persistent("VAC_FLG")]
        [DisplayName("真空标识")]
        public string VAC_FLG { get; set; }
    }
    #endregion
}
