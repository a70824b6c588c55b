using System;
using SOA.Persistent;
using System.ComponentModel;
using Newtonsoft.Json;

namespace SlabHandle.Enity
{
    /// <summary>
    /// Per-slab counts in TB_SLAB_STAT_C1. GRP_CNT, GRP_CNT_JZ and RESULT_CNT are nullable
    /// decimals, so a missing count stays null rather than becoming zero. Readers must handle null
    /// before doing arithmetic.
    /// </summary>
    [Serializable]
    [SOA.Persistent.TableAttribute("TB_SLAB_STAT_C1")]
    [Newtonsoft.Json.JsonObject]
    public class TB_SLAB_STAT_C1
    {
        #region EntityContructor

        /// <summary>
        /// The constructor of TB_SLAB_STAT_C1
        /// </summary>
        public TB_SLAB_STAT_C1()
        {
        }

        #endregion
        #region EntityProperty

        /// <summary>
        /// 板坯号 : SLAB_NO
        /// </summary>
        [PersistentAttribute("SLAB_NO")]
        [DisplayName("板坯号")]
        public string SLAB_NO { get; set; }

        /// <summary>
        /// 分组数 : GRP_CNT
        /// </summary>
        [PersistentAttribute("GRP_CNT")]
        [DisplayName("分组数")]
        public decimal? GRP_CNT { get; set; }

        /// <summary>
        /// 替代日期 : SUB_DATE
        /// </summary>
        [PersistentAttribute("SUB_DATE")]
        [DisplayName("替代日期")]
        public string SUB_DATE { get; set; }

        /// <summary>
        /// 原订单数 : GRP_CNT_JZ
        /// </summary>
        [PersistentAttribute("GRP_CNT_JZ")]
        [DisplayName("原订单数")]
        public decimal? GRP_CNT_JZ { get; set; }

        /// <summary>
        /// 备注 : REMARK
        /// </summary>
        [PersistentAttribute("REMARK")]
        [DisplayName("备注")]
        public string REMARK { get; set; }

        /// <summary>
        /// 结果数 : RESULT_CNT
        /// </summary>
        [PersistentAttribute("RESULT_CNT")]
        [DisplayName("结果数")]
        public decimal? RESULT_CNT { get; set; }


        #endregion
    }
}
