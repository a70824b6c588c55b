/*
 * Plain record that carries one FP_SLAB_DES row between the persistence layer and callers, with no
 * logic of its own: every property is a public auto-property tagged with a Persistent key, and
 * most also have a DisplayName caption. Go by the key, not the property name: SUB_KND carries the
 * key SUB_KIND. SMP_LEN and MID_SMP_LEN have the same caption, so a display shows both under one
 * header. Numbers are non-nullable decimals, so a new instance reads 0 for each of them and null
 * for every string. Dates and times are strings, so their format is never checked here.
 */
using SOA.Persistent;
using System;
using System.ComponentModel;

namespace SlabHandle
{
    /// <summary>
    /// 计划材料书在库文（原始数据）
    /// </summary>
    [Serializable]
    [Table("FP_SLAB_DES")]
    public class FP_SLAB_DES
    {
        /// <summary>
        /// 板坯号
        /// </summary>
        [Persistent("SLAB_NO")]
        [DisplayName("板坯号")]
        public string SLAB_NO { get; set; }
        /// <summary>
        /// 分块顺序（母板）
        /// </summary>
        [Persistent("BLOCK_SEQ")]
        [DisplayName("分块顺序（母板）")]
        public string BLOCK_SEQ { get; set; }
        /// <summary>
        /// 顺序（子板）
        /// </summary>
        [Persistent("SEQ")]
        [DisplayName("顺序（子板）")]
        public string SEQ { get; set; }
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
        public decimal ORD_CNT { get; set; }
        /// <summary>
        /// 超量标记（*  头尾非计划）
        /// </summary>
        [Persistent("OVER_FL")]
        [DisplayName("超量标记（*  头尾非计划）")]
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
        /// 厚度
        /// </summary>
        [Persistent("THK")]
        [DisplayName("厚度")]
        public decimal THK { get; set; }
        /// <summary>
        /// 宽度
        /// </summary>
        [Persistent("WID")]
        [DisplayName("宽度")]
        public decimal WID { get; set; }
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
        /// 数量
        /// </summary>
        [Persistent("CNT")]
        [DisplayName("数量")]
        public decimal CNT { get; set; }
        /// <summary>
        /// 控轧代码
        /// </summary>
        [Persistent("CR_CD")]
        [DisplayName("控轧代码")]
        public string CR_CD { get; set; }
        /// <summary>
        /// UST代码
        /// </summary>
        [Persistent("UST_FL")]
        [DisplayName("UST代码")]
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
        /// 取样部位
        /// </summary>
        [Persistent("SMP_LOC")]
        [DisplayName("取样部位")]
        public string SMP_LOC { get; set; }
        /// <summary>
        /// 取样长度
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
        /// 录入时间
        /// </summary>
        [Persistent("INS_TIME")]
        [DisplayName("录入时间")]
        public string INS_TIME { get; set; }
        /// <summary>
        /// 结束日期
        /// </summary>
        [Persistent("END_DATE")]
        [DisplayName("结束日期")]
        public string END_DATE { get; set; }
        /// <summary>
        /// 结束时间
        /// </summary>
        [Persistent("END_TIME")]
        [DisplayName("结束时间")]
        public string END_TIME { get; set; }
        /// <summary>
        /// 变更程序ID
        /// </summary>
        [Persistent("UPD_PGMID")]
        [DisplayName("变更程序ID")]
        public string UPD_PGMID { get; set; }
        /// <summary>
        /// 物料状态
        /// </summary>
        [DisplayName("物料状态")]
        [Persistent("REC_STS")]
        public string REC_STS { get; set; }
        /// <summary>
        /// 试料长度
        /// </summary>
        [DisplayName("试料长度")]
        [Persistent("DESIGN_SMP_LEN")]
        public decimal DESIGN_SMP_LEN { get; set; }
        /// <summary>
        /// 计划板坯切割顺序
        /// </summary>
        [DisplayName("计划板坯切割顺序")]
        [Persistent("SLAB_CUT_SEQ")]
        public string SLAB_CUT_SEQ { get; set; }
        /// <summary>
        /// 板坯长度
        /// </summary>
        [DisplayName("板坯长度")]
        [Persistent("SLAB_LEN")]
        public decimal SLAB_LEN { get; set; }
        /// <summary>
        /// 板坯重量
        /// </summary>
        [DisplayName("板坯重量")]
        [Persistent("SLAB_WGT")]
        public decimal SLAB_WGT { get; set; }
        /// <summary>
        /// 抛丸代码
        /// </summary>
        [DisplayName("抛丸代码")]
        [Persistent("HTM_SHOT_BLAST")]
        public string HTM_SHOT_BLAST { get; set; }
        /// <summary>
        /// 热处理方法1
        /// </summary>
        [DisplayName("热处理方法1")]
        [Persistent("HTM_METH1")]
        public string HTM_METH1 { get; set; }
        /// <summary>
        /// 热处理条件1
        /// </summary>
        [DisplayName("热处理条件1")]
        [Persistent("HTM_COND1")]
        public string HTM_COND1 { get; set; }
        /// <summary>
        /// 热处理方法2
        /// </summary>
        [DisplayName("热处理方法2")]
        [Persistent("HTM_METH2")]
        public string HTM_METH2 { get; set; }
        /// <summary>
        /// 热处理条件2
        /// </summary>
        [DisplayName("热处理条件2")]
        [Persistent("HTM_COND2")]
        public string HTM_COND2 { get; set; }
        /// <summary>
        /// 热处理方法3
        /// </summary>
        [DisplayName("热处理方法3")]
        [Persistent("HTM_METH3")]
        public string HTM_METH3 { get; set; }
        /// <summary>
        /// 热处理条件3
        /// </summary>
        [DisplayName("热处理条件3")]
        [Persistent("HTM_COND3")]
        public string HTM_COND3 { get; set; }
        /// <summary>
        /// 订单材、余材代码
        /// </summary>
        [DisplayName("订单材、余材代码")]
        [Persistent("ORD_FL")]
        public string ORD_FL { get; set; }
        /// <summary>
        /// 取样长度
        /// </summary>
        [DisplayName("取样长度")]
        [Persistent("MID_SMP_LEN")]
        public decimal MID_SMP_LEN { get; set; }
        /// <summary>
        /// 配置形状
        /// </summary>
        [DisplayName("配置形状")]
        [Persistent("POSITION_TYPE")]
        public string POSITION_TYPE { get; set; }
        /// <summary>
        /// X坐标
        /// </summary>
        [DisplayName("X坐标")]
        [Persistent("POSITION_X")]
        public decimal POSITION_X { get; set; }
        /// <summary>
        /// Y坐标
        /// </summary>
        [DisplayName("Y坐标")]
        [Persistent("POSITION_Y")]
        public decimal POSITION_Y { get; set; }
        /// <summary>
        /// 工厂
        /// </summary>
        [DisplayName("工厂")]
        [Persistent("PLT")]
        public string PLT { get; set; }
        /// <summary>
        /// 编号
        /// </summary>
        [DisplayName("编号")]
        [Persistent("ID")]
        public string ID { get; set; }
        /// <summary>
        /// 处理状态
        /// </summary>
        [DisplayName("处理状态")]
        [Persistent("HAN_RSL")]
        public string HAN_RSL { get; set; }
        /// <summary>
        /// 处理内容
        /// </summary>
        [DisplayName("处理内容")]
        [Persistent("HAN_CON")]
        public string HAN_CON { get; set; }
        /// <summary>
        /// 处理时间
        /// </summary>
        [DisplayName("处理时间")]
        [Persistent("HAN_DATE")]
        public string HAN_DATE { get; set; }
        /// <summary>
        /// 压缩比
        /// </summary>
        [DisplayName("压缩比")]
        [Persistent("THK_RATIO")]
        public decimal THK_RATIO { get; set; }
        /// <summary>
        /// 宽展比
        /// </summary>
        [DisplayName("宽展比")]
        [Persistent("WID_RATIO")]
        public decimal WID_RATIO { get; set; }
        /// <summary>
        /// 切头
        /// </summary>
        [DisplayName("切头")]
        [Persistent("HEAD_LEN")]
        public decimal HEAD_LEN { get; set; }
        /// <summary>
        /// 切尾
        /// </summary>
        [DisplayName("切尾")]
        [Persistent("TAIL_LEN")]
        public decimal TAIL_LEN { get; set; }
        /// <summary>
        /// 切边
        /// </summary>
        [DisplayName("切边")]
        [Persistent("WID_MRGIN")]
        public decimal WID_MRGIN { get; set; }
        /// <summary>
        /// 取样
        /// </summary>
        [DisplayName("取样")]
        [Persistent("SAMP_LEN")]
        public decimal SAMP_LEN { get; set; }
        /// <summary>
        /// 切损
        /// </summary>
        [DisplayName("切损")]
        [Persistent("CUT_LOSS")]
        public decimal CUT_LOSS { get; set; }
        /// <summary>
        /// 原始板坯长度
        /// </summary>
        [DisplayName("原始板坯长度")]
        [Persistent("ORG_LEN")]
        public decimal ORG_LEN { get; set; }
        /// <summary>
        /// 原始板坯重量
        /// </summary>
        [DisplayName("原始板坯重量")]
        [Persistent("ORG_WGT")]
        public decimal ORG_WGT { get; set; }
        /// <summary>
        /// 原始板坯厚度
        /// </summary>
        [DisplayName("原始板坯厚度")]
        [Persistent("ORG_THK")]
        public decimal ORG_THK { get; set; }
        /// <summary>
        /// 原始板坯宽度
        /// </summary>
        [DisplayName("原始板坯宽度")]
        [Persistent("ORG_WID")]
        public decimal ORG_WID { get; set; }
        /// <summary>
        /// 剩余长度
        /// </summary>
        [DisplayName("剩余长度")]
        [Persistent("REM_LEN")]
        public decimal REM_LEN { get; set; }
        /// <summary>
        /// 剩余重量
        /// </summary>
        [DisplayName("剩余重量")]
        [Persistent("REM_WGT")]
        public decimal REM_WGT { get; set; }
        /// <summary>
        /// 炼钢申请号
        /// </summary>
        [DisplayName("炼钢申请号")]
        [Persistent("REQ_SEQ_NO")]
        public string REQ_SEQ_NO { get; set; }
        /// <summary>
        /// 替代类型
        /// </summary>
        [DisplayName("替代类型")]
        [Persistent("SUB_KIND")]
        public string SUB_KND { get; set; }
        /// <summary>
        /// 预留标记
        /// </summary>
        [DisplayName("预留标记")]
        [Persistent("FL")]
        public string FL { get; set; }

        /// <summary>
        /// This property and the two below have no DisplayName, so a view built on TypeDescriptor,
        /// such as a property grid, shows the raw property name BEF_SLAB_NO as the caption instead
        /// of Chinese text. The value is free text under the key BEF_SLAB_NO, and nothing in this
        /// class links it to SLAB_NO, so code that follows one slab number to another must do that
        /// lookup itself.
        /// </summary>
        [Persistent("BEF_SLAB_NO")]
        public string BEF_SLAB_NO { get; set; }

        /// <summary>
        /// This text is held apart from STLGRD, and the class never copies or compares the two.
        /// Setting one leaves the other unchanged, so code that relies on both must set both.
        /// </summary>
        [Persistent("GRADE")]
        public string GRADE { get; set; }

        /// <summary>
        /// This is a non-nullable decimal, so a fresh instance holds 0 and a caller cannot tell a
        /// zero width from one that was never assigned; a check such as SLAB_WID &gt; 0 is needed
        /// to spot that case. It is separate from WID and ORG_WID, and nothing here keeps them in
        /// step: assigning WID = 2500 leaves SLAB_WID at whatever it held.
        /// </summary>
        [Persistent("SLAB_WID")]
        public decimal SLAB_WID { get; set; }
    }
}
