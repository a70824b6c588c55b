using System;
using SOA.Persistent;
using System.ComponentModel;
using Newtonsoft.Json;

namespace SlabHandle.Enity
{
    /// <summary>
    /// Row of table ANGLE_WID_LIMIT: for a slab thickness and width, the allowed slab length range
    /// and the widest rolling width. PK is an int here, while TB_YARD_SPE keys by string. The audit
    /// columns are plain strings, so date and time formats come from whoever writes them, not from
    /// this type.
    /// </summary>
    [Serializable]
    [SOA.Persistent.TableAttribute("ANGLE_WID_LIMIT")]
    public class ANGLE_WID_LIMIT
    {
        #region EntityContructor

        /// <summary>
        /// The constructor of ANGLE_WID_LIMIT
        /// </summary>
        public ANGLE_WID_LIMIT()
        {
        }

        #endregion
        #region EntityProperty

        /// <summary>
        /// 主键 : PK
        /// </summary>
        [PersistentAttribute("PK")]
        [DisplayName("主键")]
        public int PK { get; set; }

        /// <summary>
        /// 板坯厚度 : SLAB_THICK
        /// </summary>
        [PersistentAttribute("SLAB_THICK")]
        [DisplayName("板坯厚度")]
        public decimal SLAB_THICK { get; set; }

        /// <summary>
        /// 板坯宽度 : SLAB_WIDTH
        /// </summary>
        [PersistentAttribute("SLAB_WIDTH")]
        [DisplayName("板坯宽度")]
        public decimal SLAB_WIDTH { get; set; }

        /// <summary>
        /// 最小板坯长度 : SLAB_LENGTH_MIN
        /// </summary>
        [PersistentAttribute("SLAB_LENGTH_MIN")]
        [DisplayName("最小板坯长度")]
        public decimal SLAB_LENGTH_MIN { get; set; }

        /// <summary>
        /// 最大板坯长度 : SLAB_LENGTH_MAX
        /// </summary>
        [PersistentAttribute("SLAB_LENGTH_MAX")]
        [DisplayName("最大板坯长度")]
        public decimal SLAB_LENGTH_MAX { get; set; }

        /// <summary>
        /// 最大轧制宽度 : CAL_WIDTH_MAX
        /// </summary>
        [PersistentAttribute("CAL_WIDTH_MAX")]
        [DisplayName("最大轧制宽度")]
        public decimal CAL_WIDTH_MAX { get; set; }

        /// <summary>
        /// 录入日期 : INS_DATE
        /// </summary>
        [PersistentAttribute("INS_DATE")]
        [DisplayName("录入日期")]
        public string INS_DATE { get; set; }

        /// <summary>
        /// 录入时刻 : INS_TIME
        /// </summary>
        [PersistentAttribute("INS_TIME")]
        [DisplayName("录入时刻")]
        public string INS_TIME { get; set; }

        /// <summary>
        /// 录入人员 : INS_EMP
        /// </summary>
        [PersistentAttribute("INS_EMP")]
        [DisplayName("录入人员")]
        public string INS_EMP { get; set; }

        /// <summary>
        /// 修改日期 : UPD_DATE
        /// </summary>
        [PersistentAttribute("UPD_DATE")]
        [DisplayName("修改日期")]
        public string UPD_DATE { get; set; }

        /// <summary>
        /// 修改时间 : UPD_TIME
        /// </summary>
        [PersistentAttribute("UPD_TIME")]
        [DisplayName("修改时间")]
        public string UPD_TIME { get; set; }

        /// <summary>
        /// 修改人员 : UPD_EMP
        /// </summary>
        [PersistentAttribute("UPD_EMP")]
        [DisplayName("修改人员")]
        public string UPD_EMP { get; set; }


        #endregion
    }
}
