using System;
using System.ComponentModel;
using SOA.Persistent;


namespace MES.Interface
{
    [Serializable]
    [Table("EP_SLABLEN_STD")]
    public class EP_SLABLEN_STD
    {
        /// <summary>
        /// 工厂
        /// </summary>
        [Persistent("PLT")]
        [DisplayName("工厂")]
        public string PLT { get; set; }
        /// <summary>
        /// 机号
        /// </summary>
        [Persistent("PRC_LINE")]
        [DisplayName("机号")]
        public string PRC_LINE { get; set; }
        /// <summary>
        /// 产品代码
        /// </summary>
        [Persistent("PROD_CD")]
        [DisplayName("产品代码")]
        public string PROD_CD { get; set; }
        /// <summary>
        /// 板坯厚度上限 Mm
        /// </summary>
        [Persistent("SLAB_THK_MAX")]
        [DisplayName("板坯厚度上限")]
        public decimal SLAB_THK_MAX { get; set; }
        /// <summary>
        /// 板坯宽度下限 Mm
        /// </summary>
        [Persistent("SLAB_WID_MIN")]
        [DisplayName("板坯宽度下限")]
        public decimal SLAB_WID_MIN { get; set; }
        /// <summary>
        /// 板坯宽度上限 Mm
        /// </summary>
        [Persistent("SLAB_WID_MAX")]
        [DisplayName("板坯宽度上限")]
        public decimal SLAB_WID_MAX { get; set; }
        /// <summary>
        /// 产品厚度下限 Mm
        /// </summary>
        [Persistent("PROD_THK_MIN")]
        [DisplayName("产品厚度下限")]
        public decimal PROD_THK_MIN { get; set; }
        /// <summary>
        /// 产品厚度上限 Mm
        /// </summary>
        [Persistent("PROD_THK_MAX")]
        [DisplayName("产品厚度上限")]
        public decimal PROD_THK_MAX { get; set; }
        /// <summary>
        /// 板坯长度下限 Mm
        /// </summary>
        [Persistent("SLAB_LEN_MIN")]
        [DisplayName("板坯长度下限")]
        public decimal SLAB_LEN_MIN { get; set; }
        /// <summary>
        /// 板坯长度上限 Mm
        /// </summary>
        [Persistent("SLAB_LEN_MAX")]
        [DisplayName("板坯长度上限")]
        public decimal SLAB_LEN_MAX { get; set; }
        /// <summary>
        /// 轧件长度下限 Mm
        /// </summary>
        [Persistent("ASROLL_LEN_MIN")]
        [DisplayName("轧件长度下限")]
        public decimal ASROLL_LEN_MIN { get; set; }
        /// <summary>
        /// 轧件长度上限 Mm
        /// </summary>
        [Persistent("ASROLL_LEN_MAX")]
        [DisplayName("轧件长度上限")]
        public decimal ASROLL_LEN_MAX { get; set; }
        /// <summary>
        /// 限制浇注长度1下限
        /// </summary>
        [Persistent("BAN_SLAB_LEN_MIN_1")]
        [DisplayName("限制浇注长度1下限")]
        public decimal BAN_SLAB_LEN_MIN_1 { get; set; }
        /// <summary>
        /// 限制浇注长度1上限
        /// </summary>
        [Persistent("BAN_SLAB_LEN_MAX_1")]
        [DisplayName("限制浇注长度1上限")]
        public decimal BAN_SLAB_LEN_MAX_1 { get; set; }
        /// <summary>
        /// 限制浇注长度2下限
        /// </summary>
        [Persistent("BAN_SLAB_LEN_MIN_2")]
        [DisplayName("限制浇注长度2下限")]
        public decimal BAN_SLAB_LEN_MIN_2 { get; set; }
        /// <summary>
        /// 限制浇注长度2上限
        /// </summary>
        [Persistent("BAN_SLAB_LEN_MAX_2")]
        [DisplayName("限制浇注长度1上限")]
        public decimal BAN_SLAB_LEN_MAX_2 { get; set; }
        /// <summary>
        /// 录入日期
        /// </summary>
        [Persistent("INS_DATE")]
        [DisplayName("录入日期")]
        public string INS_DATE { get; set; }
        /// <summary>
        /// 录入时刻
        /// </summary>
        [Persistent("INS_TIME")]
        [DisplayName("录入时刻")]
        public string INS_TIME { get; set; }
        /// <summary>
        /// 录入人员
        /// </summary>
        [Persistent("INS_EMP")]
        [DisplayName("录入人员")]
        public string INS_EMP { get; set; }
        /// <summary>
        /// 钢种
        /// </summary>
        [Persistent("STLGRD")]
        [DisplayName("钢种")]
        public string STLGRD { get; set; }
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
    }

    /// <summary>
    /// Design data for one slab, persisted to EP_SLAB_DES. It carries the order link, grade,
    /// dimensions, sampling and up to three heat-treatment steps. SLAB_EDT_SEQ is an int, but
    /// BLOCK_SEQ, SEQ and SLAB_CUT_SEQ are strings. Sorting on those string fields is text order
    /// unless they are converted first, so "10" comes before "9". The record has two sets of size
    /// and mass fields: LEN and WGT, and SLAB_LEN and SLAB_WGT. They are distinct columns and are
    /// not derived from each other in this class, so updating one does not change the other.
    /// Lengths are in mm and weights in kg. Counts (ORD_CNT, CNT) and all decimal measures are
    /// value types, so a missing value reads as 0. Codes, flags and dates are strings and can
    /// therefore be null. Each heat-treatment method is paired with the condition of the same
    /// number, METH1 with COND1 and so on. Keep them aligned when filling or copying a row.
    /// </summary>
    [Serializable]
    [Table("EP_SLAB_DES")]
    public class EP_SLAB_DES
    {
        /// <summary>
        /// 板坯编制号
        /// </summary>
        [Persistent("SLAB_EDT_SEQ")]
        [DisplayName("板坯编制号")]
        public int SLAB_EDT_SEQ { get; set; }
        /// <summary>
        /// 轧件分块顺序
        /// </summary>
        [Persistent("BLOCK_SEQ")]
        [DisplayName("轧件分块顺序")]
        public string BLOCK_SEQ { get; set; }
        /// <summary>
        /// 顺序
        /// </summary>
        [Persistent("SEQ")]
        [DisplayName("顺序")]
        public string SEQ { get; set; }
        /// <summary>
        /// 板坯管理号
        /// </summary>
        [Persistent("SLAB_NO")]
        [DisplayName("板坯管理号")]
        public string SLAB_NO { get; set; }
        /// <summary>
        /// 当前进程代码
        /// </summary>
        [Persistent("PROC_CD")]
        [DisplayName("当前进程代码")]
        public string PROC_CD { get; set; }
        /// <summary>
        /// 前进程代码
        /// </summary>
        [Persistent("BEF_PROC_CD")]
        [DisplayName("前进程代码")]
        public string BEF_PROC_CD { get; set; }
        /// <summary>
        /// 订单号
        /// </summary>
        [Persistent("ORD_NO")]
        [DisplayName("订单号")]
        public string ORD_NO { get; set; }
        /// <summary>
        /// 订单序列号
        /// </summary>
        [Persistent("ORD_ITEM")]
        [DisplayName("订单序列号")]
        public string ORD_ITEM { get; set; }
        /// <summary>
        /// 订单数量
        /// </summary>
        [Persistent("ORD_CNT")]
        [DisplayName("订单数量")]
        public int ORD_CNT { get; set; }
        /// <summary>
        /// 过量生产代码
        /// </summary>
        [Persistent("OVER_FL")]
        [DisplayName("过量生产代码")]
        public string OVER_FL { get; set; }
        /// <summary>
        /// 产品代码
        /// </summary>
        [Persistent("PROD_CD")]
        [DisplayName("产品代码")]
        public string PROD_CD { get; set; }
        /// <summary>
        /// 钢种
        /// </summary>
        [Persistent("STLGRD")]
        [DisplayName("钢种")]
        public string STLGRD { get; set; }
        /// <summary>
        /// 厚度 Mm
        /// </summary>
        [Persistent("THK")]
        [DisplayName("厚度")]
        public decimal THK { get; set; }
        /// <summary>
        /// 宽度 Mm
        /// </summary>
        [Persistent("WID")]
        [DisplayName("宽度")]
        public decimal WID { get; set; }
        /// <summary>
        /// 长度 Mm
        /// </summary>
        [Persistent("LEN")]
        [DisplayName("长度")]
        public decimal LEN { get; set; }
        /// <summary>
        /// 重量 Kgs
        /// </summary>
        [Persistent("WGT")]
        [DisplayName("重量")]
        public decimal WGT { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        [Persistent("CNT")]
        [DisplayName("数量")]
        public int CNT { get; set; }
        /// <summary>
        /// 控轧代码
        /// </summary>
        [Persistent("CR_CD")]
        [DisplayName("控轧代码")]
        public string CR_CD { get; set; }
        /// <summary>
        /// 超声波探伤代码
        /// </summary>
        [Persistent("UST_FL")]
        [DisplayName("超声波探伤代码")]
        public string UST_FL { get; set; }
        /// <summary>
        /// 切边代码
        /// </summary>
        [Persistent("TRIM_FL")]
        [DisplayName("切边代码")]
        public string TRIM_FL { get; set; }
        /// <summary>
        /// 取样代码
        /// </summary>
        [Persistent("SMP_FL")]
        [DisplayName("取样代码")]
        public string SMP_FL { get; set; }
        /// <summary>
        /// 取样位置
        /// </summary>
        [Persistent("SMP_LOC")]
        [DisplayName("取样位置")]
        public string SMP_LOC { get; set; }
        /// <summary>
        /// 取样长度 Mm
        /// </summary>
        [Persistent("SMP_LEN")]
        [DisplayName("取样长度")]
        public decimal SMP_LEN { get; set; }
        /// <summary>
        /// 试样号
        /// </summary>
        [Persistent("SMP_NO")]
        [DisplayName("试样号")]
        public string SMP_NO { get; set; }
        /// <summary>
        /// 录入日期
        /// </summary>
        [Persistent("INS_DATE")]
        [DisplayName("录入日期")]
        public string INS_DATE { get; set; }
        /// <summary>
        /// 录入时刻
        /// </summary>
        [Persistent("INS_TIME")]
        [DisplayName("录入时刻")]
        public string INS_TIME { get; set; }
        /// <summary>
        /// 结束日期
        /// </summary>
        [Persistent("END_DATE")]
        [DisplayName("结束日期")]
        public string END_DATE { get; set; }
        /// <summary>
        /// 结束时刻
        /// </summary>
        [Persistent("END_TIME")]
        [DisplayName("结束时刻")]
        public string END_TIME { get; set; }
        /// <summary>
        /// 变更程序 ID
        /// </summary>
        [Persistent("UPD_PGMID")]
        [DisplayName("变更程序 ID")]
        public string UPD_PGMID { get; set; }
        /// <summary>
        /// 记录状态代码
        /// </summary>
        [Persistent("REC_STS")]
        [DisplayName("记录状态代码")]
        public string REC_STS { get; set; }
        /// <summary>
        /// 设计取样长度
        /// </summary>
        [Persistent("DESIGN_SMP_LEN")]
        [DisplayName("设计取样长度")]
        public decimal DESIGN_SMP_LEN { get; set; }
        /// <summary>
        /// 板坯切割顺序
        /// </summary>
        [Persistent("SLAB_CUT_SEQ")]
        [DisplayName("板坯切割顺序")]
        public string SLAB_CUT_SEQ { get; set; }
        /// <summary>
        /// 板坯长度 Mm
        /// </summary>
        [Persistent("SLAB_LEN")]
        [DisplayName("板坯长度")]
        public decimal SLAB_LEN { get; set; }
        /// <summary>
        /// 板坯重量 Kgs
        /// </summary>
        [Persistent("SLAB_WGT")]
        [DisplayName("板坯重量")]
        public decimal SLAB_WGT { get; set; }
        /// <summary>
        /// 热处理抛丸
        /// </summary>
        [Persistent("HTM_SHOT_BLAST")]
        [DisplayName("热处理抛丸")]
        public string HTM_SHOT_BLAST { get; set; }
        /// <summary>
        /// 热处理方法1
        /// </summary>
        [Persistent("HTM_METH1")]
        [DisplayName("热处理方法1")]
        public string HTM_METH1 { get; set; }
        /// <summary>
        /// 热处理条件1
        /// </summary>
        [Persistent("HTM_COND1")]
        [DisplayName("热处理条件1")]
        public string HTM_COND1 { get; set; }
        /// <summary>
        /// 热处理方法2
        /// </summary>
        [Persistent("HTM_METH2")]
        [DisplayName("热处理方法2")]
        public string HTM_METH2 { get; set; }
        /// <summary>
        /// 热处理条件2
        /// </summary>
        [Persistent("HTM_COND2")]
        [DisplayName("热处理条件2")]
        public string HTM_COND2 { get; set; }
        /// <summary>
        /// 热处理方法3
        /// </summary>
        [Persistent("HTM_METH3")]
        [DisplayName("热处理方法3")]
        public string HTM_METH3 { get; set; }
        /// <summary>
        /// 热处理条件3
        /// </summary>
        [Persistent("HTM_COND3")]
        [DisplayName("热处理条件3")]
        public string HTM_COND3 { get; set; }
        /// <summary>
        /// 订单材/余材代码
        /// </summary>
        [Persistent("ORD_FL")]
        [DisplayName("订单材/余材代码")]
        public string ORD_FL { get; set; }
        /// <summary>
        /// Sample length column read as a decimal, so it can never be null and an unset instance
        /// holds 0. It is the only property in this class without a summary, and its grid label is
        /// an empty string.
        /// </summary>
        [Persistent("MID_SMP_LEN")]
        [DisplayName("")]
        public decimal MID_SMP_LEN { get; set; }
        /// <summary>
        /// 实际板坯号
        /// </summary>
        [Persistent("ACT_SLAB_NO")]
        [DisplayName("实际板坯号")]
        public string ACT_SLAB_NO { get; set; }
    }
}
