/*
 * Holds one mother plate within a group: its steel grade and flags, delivery date, the plate's own
 * dimensions and weight, the slab it comes from, the head, tail, edge, sample and cut allowances,
 * and three lists of TB_PLATE_FIC items. Each property carries a PersistentAttribute column name
 * and a display name, but the class has no TableAttribute and no constructor. Numeric fields are
 * decimal and default to zero, while the string fields and the three lists start null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using SOA.Persistent;

namespace SlabHandle.Enity
{
    /// <summary>
    /// The three TB_PLATE_FIC lists are separate properties with separate column names, and nothing
    /// here links them or keeps them in step. None of the lists is initialized, so code that fills
    /// one must create it first. GRP_ID and M_ID are decimal rather than integer, and the lengths,
    /// widths, thicknesses and weights get no unit or range check here. Because the class is marked
    /// Serializable, every field type it holds, including TB_PLATE_FIC, must itself be serializable
    /// for binary serialization of an instance to succeed.
    /// </summary>
    [Serializable]
    public class TB_M_INFO
    {
        /// <summary>
        /// 组号
        /// </summary>
        [PersistentAttribute("GRP_ID")]
        [DisplayName("组号")]
        public decimal GRP_ID { get; set; }
        /// <summary>
        /// 母板号
        /// </summary>
        [PersistentAttribute("M_ID")]
        [DisplayName("母板号")]
        public decimal M_ID { get; set; }
        /// <summary>
        /// 钢种
        /// </summary>
        [PersistentAttribute("STLGRD")]
        [DisplayName("钢种")]
        public string STLGRD { get; set; }
        /// <summary>
        /// 协议标识
        /// </summary>
        [PersistentAttribute("XY_FLG")]
        [DisplayName("协议标识")]
        public string XY_FLG { get; set; }
        /// <summary>
        /// 真空标识
        /// </summary>
        [PersistentAttribute("VAC_FLG")]
        [DisplayName("真空标识")]
        public string VAC_FLG { get; set; }
        /// <summary>
        /// 交货期
        /// </summary>
        [PersistentAttribute("CUST_DEL_TO_DATE")]
        [DisplayName("交货期")]
        public string CUST_DEL_TO_DATE { get; set; }
        /// <summary>
        /// 目标钢种
        /// </summary>
        [PersistentAttribute("STDSPEC_STLGRD")]
        [DisplayName("目标钢种")]
        public string STDSPEC_STLGRD { get; set; }
        /// <summary>
        /// 母板宽度
        /// </summary>
        [PersistentAttribute("M_WID")]
        [DisplayName("母板宽度")]
        public decimal M_WID { get; set; }
        /// <summary>
        /// 母板厚度
        /// </summary>
        [PersistentAttribute("M_THK")]
        [DisplayName("母板厚度")]
        public decimal M_THK { get; set; }
        /// <summary>
        /// 母板长度
        /// </summary>
        [PersistentAttribute("M_LEN")]
        [DisplayName("母板长度")]
        public decimal M_LEN { get; set; }
        /// <summary>
        /// 母板重量
        /// </summary>
        [PersistentAttribute("M_WGT")]
        [DisplayName("母板重量")]
        public decimal M_WGT { get; set; }
        /// <summary>
        /// 板坯重量
        /// </summary>
        [PersistentAttribute("M_SLAB_WGT")]
        [DisplayName("板坯重量")]
        public decimal M_SLAB_WGT { get; set; }
        /// <summary>
        /// 母板板坯宽度
        /// </summary>
        [PersistentAttribute("M_SLAB_WID")]
        [DisplayName("母板板坯宽度")]
        public decimal M_SLAB_WID { get; set; }
        /// <summary>
        /// 母板板坯长度
        /// </summary>
        [PersistentAttribute("M_SLAB_LEN")]
        [DisplayName("母板板坯长度")]
        public decimal M_SLAB_LEN { get; set; }
        /// <summary>
        /// 母板切头
        /// </summary>
        [PersistentAttribute("M_HEAD_LEN")]
        [DisplayName("母板切头")]
        public decimal M_HEAD_LEN { get; set; }
        /// <summary>
        /// 母板切尾
        /// </summary>
        [PersistentAttribute("M_TAIL_LEN")]
        [DisplayName("母板切尾")]
        public decimal M_TAIL_LEN { get; set; }
        /// <summary>
        /// 母板切边
        /// </summary>
        [PersistentAttribute("M_WID_MRGIN")]
        [DisplayName("母板切边")]
        public decimal M_WID_MRGIN { get; set; }
        /// <summary>
        /// 母板取样
        /// </summary>
        [PersistentAttribute("M_SAMP_LEN")]
        [DisplayName("母板取样")]
        public decimal M_SAMP_LEN { get; set; }
        /// <summary>
        /// 母板切损
        /// </summary>
        [PersistentAttribute("M_CUT_LOSS")]
        [DisplayName("母板切损")]
        public decimal M_CUT_LOSS { get; set; }
        /// <summary>
        /// 母板虚拟钢板集合
        /// </summary>
        [PersistentAttribute("M_CRU_PIEs")]
        [DisplayName("母板虚拟钢板集合")]
        public List<TB_PLATE_FIC> M_CRU_PIEs { get; set; }
        /// <summary>
        /// 实际虚拟钢板集合
        /// </summary>
        [PersistentAttribute("M_CRU_PIEs_ACT")]
        [DisplayName("实际虚拟钢板集合")]
        public List<TB_PLATE_FIC> M_CRU_PIEs_ACT { get; set; }
        /// <summary>
        /// 母板临时虚拟钢板集合
        /// </summary>
        [PersistentAttribute("M_CRU_PIEs_TMP")]
        [DisplayName("母板临时虚拟钢板集合")]
        public List<TB_PLATE_FIC> M_CRU_PIEs_TMP { get; set; }

    }
}
