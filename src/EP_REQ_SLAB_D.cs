/*
 * Holds one row of per-piece detail values: order item, size and count, inspection and sampling
 * codes, markings, heat treatment and a layout position, all as auto-properties with no logic.
 * Like EP_REQ_SLAB, its Table and Persistent attributes carry storage names equal to the class and
 * property names. Several keys, such as REQ_SEQ_NO, ORD_NO, ORD_ITEM, STLGRD, ORD_FL, SLAB_LEN and
 * SLAB_WGT, reuse names and types from EP_REQ_SLAB.
 */
using System;
using System.ComponentModel;
using SOA.Persistent;

namespace SlabHandle
{
    [Table("EP_REQ_SLAB_D")]
    [Serializable]
    public class EP_REQ_SLAB_D
    {
        /// <summary>
        /// This property is a string like the EP_REQ_SLAB property of the same name, so values from
        /// the two classes can be compared by string equality without conversion.
        /// </summary>
        [Persistent("REQ_SEQ_NO")]
        [DisplayName("申请日期")]
        public string REQ_SEQ_NO
        {
            get;set;
        }
        /// <summary>
        /// BLOCK_SEQ and SEQ are strings, so ordering rows on them directly is lexical: "10" sorts
        /// before "9" unless the values are zero-padded to a fixed width.
        /// </summary>
        [Persistent("BLOCK_SEQ")]
        [DisplayName("轧件分块顺序")]
        public string BLOCK_SEQ
        {
            get;set;
        }
        [Persistent("SEQ")]
        [DisplayName("顺序")]
        public string SEQ
        {
            get;set;
        }
        [Persistent("ORD_NO")]
        [DisplayName("订单号")]
        public string ORD_NO
        {
            get;set;
        }
        [Persistent("ORD_ITEM")]
        [DisplayName("订单序列号")]
        public string ORD_ITEM
        {
            get;set;
        }
        /// <summary>
        /// ORD_CNT and CNT are decimals, so counts may hold fractions, and unset counts read as 0.
        /// </summary>
        [Persistent("ORD_CNT")]
        [DisplayName("订单数量")]
        public decimal ORD_CNT
        {
            get; set;
        }
        [Persistent("OVER_FL")]
        [DisplayName("过量生产代码")]
        public string OVER_FL
        {
            get;set;
        }
        [Persistent("PROD_CD")]
        [DisplayName("产品代码")]
        public string PROD_CD
        {
            get;set;
        }
        [Persistent("STLGRD")]
        [DisplayName("钢种")]
        public string STLGRD
        {
            get;set;
        }
        /// <summary>
        /// THK, WID, LEN and WGT hold the piece's own dimensions and weight, kept apart from the
        /// SLAB_LEN and SLAB_WGT slab figures further down on the same row.
        /// </summary>
        [Persistent("THK")]
        [DisplayName("厚度")]
        public decimal THK
        {
            get;set;
        }
        [Persistent("WID")]
        [DisplayName("宽度")]
        public decimal WID
        {
            get; set;
        }
        [Persistent("LEN")]
        [DisplayName("长度")]
        public decimal LEN
        {
            get;set;
        }
        [Persistent("WGT")]
        [DisplayName("重量")]
        public decimal WGT
        {
            get;set;
        }
        [Persistent("CNT")]
        [DisplayName("数量")]
        public decimal CNT
        {
            get;set;
        }
        [Persistent("CR_CD")]
        [DisplayName("控轧代码")]
        public string CR_CD
        {
            get;set;
        }
        [Persistent("UST_FL")]
        [DisplayName("超声波探伤代码")]
        public string UST_FL
        {
            get;set;
        }
        [Persistent("TRIM_FL")]
        [DisplayName("切边代码")]
        public string TRIM_FL
        {
            get;set;
        }
        [Persistent("SMP_FL")]
        [DisplayName("取样代码")]
        public string SMP_FL
        {
            get;set;
        }
        [Persistent("SMP_LOC")]
        [DisplayName("取样位置")]
        public string SMP_LOC
        {
            get;set;
        }
        /// <summary>
        /// SMP_LEN, DESIGN_SMP_LEN, CUT_SPARE_LEN and MID_SMP_LEN are separate decimals, and the
        /// class derives none of them from another, so any relation between them must be kept by
        /// the code that sets them.
        /// </summary>
        [Persistent("SMP_LEN")]
        [DisplayName("取样长度")]
        public decimal SMP_LEN
        {
            get;set;
        }
        [Persistent("SMP_NO")]
        [DisplayName("试样编号")]
        public string SMP_NO
        {
            get;set;
        }
        [Persistent("INS_DATE")]
        [DisplayName("录入日期")]
        public string INS_DATE
        {
            get;set;
        }
        [Persistent("INS_TIME")]
        [DisplayName("录入时刻")]
        public string INS_TIME
        {
            get;set;
        }
        [Persistent("UPD_PGMID")]
        [DisplayName("变更程序ID")]
        public string UPD_PGMID
        {
            get;set;
        }
        [Persistent("DESIGN_SMP_LEN")]
        [DisplayName("设计取样长度")]
        public decimal DESIGN_SMP_LEN
        {
            get;set;
        }
        [Persistent("CUT_SPARE_LEN")]
        [DisplayName("取样富余长度")]
        public decimal CUT_SPARE_LEN
        {
            get;set;
        }
        /// <summary>
        /// The marking slots are numbered 1 to 3 as separate properties rather than a collection,
        /// so adding another slot means adding both a property and its Persistent key.
        /// </summary>
        [Persistent("MARKING1")]
        [DisplayName("喷印1")]
        public string MARKING1
        {
            get;set;
        }
        [Persistent("MARKING2")]
        [DisplayName("喷印2")]
        public string MARKING2
        {
            get;set;
        }
        [Persistent("MARKING3")]
        [DisplayName("喷印3")]
        public string MARKING3
        {
            get;set;
        }
        [Persistent("STAMPING")]
        [DisplayName("冲印")]
        public string STAMPING
        {
            get;set;
        }
        [Persistent("EDGE_MARKING")]
        [DisplayName("侧喷")]
        public string EDGE_MARKING
        {
            get;set;
        }
        [Persistent("SLAB_CUT_SEQ")]
        [DisplayName("板坯切割顺序")]
        public string SLAB_CUT_SEQ
        {
            get;set;
        }
        [Persistent("SLAB_LEN")]
        [DisplayName("板坯长度")]
        public decimal SLAB_LEN
        {
            get;set;
        }
        [Persistent("SLAB_WGT")]
        [DisplayName("板坯重量")]
        public decimal SLAB_WGT
        {
            get;set;
        }
        [Persistent("HTM_SHOT_BLAST")]
        [DisplayName("热处理抛丸")]
        public string HTM_SHOT_BLAST
        {
            get;set;
        }
        /// <summary>
        /// Each heat-treatment method pairs with its condition only through the shared numeric
        /// suffix, and no code ties HTM_METH1 to HTM_COND1 beyond that naming.
        /// </summary>
        [Persistent("HTM_METH1")]
        [DisplayName("热处理方法1")]
        public string HTM_METH1
        {
            get;set;
        }
        [Persistent("HTM_COND1")]
        [DisplayName("热处理条件1")]
        public string HTM_COND1
        {
            get;set;
        }
        [Persistent("HTM_METH2")]
        [DisplayName("热处理方法2")]
        public string HTM_METH2
        {
            get;set;
        }
        [Persistent("HTM_COND2")]
        [DisplayName("热处理条件2")]
        public string HTM_COND2
        {
            get;set;
        }
        [Persistent("HTM_METH3")]
        [DisplayName("热处理方法3")]
        public string HTM_METH3
        {
            get;set;
        }
        [Persistent("HTM_COND3")]
        [DisplayName("热处理条件3")]
        public string HTM_COND3
        {
            get;set;
        }
        [Persistent("ORD_FL")]
        [DisplayName("订单材/余材代码")]
        public string ORD_FL
        {
            get;set;
        }
        [Persistent("MID_SMP_LEN")]
        [DisplayName("")]
        public decimal MID_SMP_LEN
        {
            get;set;
        }
        [Persistent("POSITION_TYPE")]
        [DisplayName("配置形状")]
        public string POSITION_TYPE
        {
            get;set;
        }
        /// <summary>
        /// POSITION_X and POSITION_Y are non-nullable decimals, so an unset coordinate reads as 0
        /// and cannot be told apart from a real zero.
        /// </summary>
        [Persistent("POSITION_X")]
        [DisplayName("X坐标")]
        public decimal POSITION_X
        {
            get;set;
        }
        [Persistent("POSITION_Y")]
        [DisplayName("Y坐标")]
        public decimal POSITION_Y
        {
            get;set;
        }
        /// <summary>
        /// USE_FLG is a string, not a bool, so whatever code value it holds passes through the
        /// class unchanged.
        /// </summary>
        [Persistent("USE_FLG")]
        [DisplayName("使用FLG")]
        public string USE_FLG
        {
            get;set;
        }
    }
}
