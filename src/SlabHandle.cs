/*
 * Describes database rows as plain data classes. Each class is bound to a table through the Table
 * attribute, and every property is bound to a column through a Persistent attribute whose string
 * equals the property name. Every property also carries a DisplayName for display. The classes
 * have no methods, constructors or checks, so every rule about their values (ranges, units, which
 * rows belong together, whether a flag may be empty) is kept by the code that loads, fills and
 * saves them. Shared keys such as HEAT_NO, ORD_NO, ORD_ITEM, STLGRD, PLT and PRC_LINE are strings
 * in every class that has them, so matching rows across classes is plain string comparison. Entry
 * and change times are held as string properties, mostly as separate date and time pairs, not as
 * DateTime values.
 */
using log4net.Plugin;
using SOA.Persistent;
using System;
using System.ComponentModel;

namespace SlabHandle
{
    #region 数据表实体
    /// <summary>
    /// Holds one check result per heat and order item: four strings, all null in a new instance.
    /// CHK_FLG can hold any string, including null or empty; nothing here limits it to a set of
    /// codes. This class and QP_CHEM_RSLT are the only ones that add Newtonsoft's JsonObject next
    /// to Serializable. A contract resolver set to honour Serializable would otherwise serialize
    /// the hidden backing fields of the auto-properties. With JsonObject present, Json.NET keeps
    /// serializing the public properties under their own names, so the JSON stays keyed by HEAT_NO,
    /// ORD_NO and so on. Renaming a property changes that JSON key, but the Persistent string stays
    /// the same.
    /// </summary>
    [Table("T_CHEM_CHK")]
    [Serializable]
    [Newtonsoft.Json.JsonObject]
    public class T_CHEM_CHK
    {
        ///<summary>
        /// 炉号
        ///</summary>
        [Persistent("HEAT_NO")]
        [DisplayName("炉号")]
        public string HEAT_NO { get; set; }

        ///<summary>
        /// 订单号
        ///</summary>
        [Persistent("ORD_NO")]
        [DisplayName("订单号")]
        public string ORD_NO { get; set; }

        ///<summary>
        /// 订单项次号
        ///</summary>
        [Persistent("ORD_ITEM")]
        [DisplayName("订单项次号")]
        public string ORD_ITEM { get; set; }

        ///<summary>
        /// 检测结果
        ///</summary>
        [Persistent("CHK_FLG")]
        [DisplayName("检测结果")]
        public string CHK_FLG { get; set; }

    }

    /// <summary>
    /// Holds one planned slab or plate piece, with order, size, cutting, sampling, heat-treatment,
    /// position and handling data in one flat row. Every decimal is a non-nullable value type, so a
    /// new instance reads 0 for THK, WID, LEN, WGT, ORG_LEN, REM_LEN, THK_RATIO and the rest, and a
    /// stored zero cannot be told from a value never set. The sequence fields BLOCK_SEQ, SEQ and
    /// SLAB_CUT_SEQ are strings, so sorting them orders by text: "10" comes before "9" unless the
    /// caller pads or parses them. The class computes and checks nothing, so no relation between
    /// the ORG_, SLAB_ and REM_ sizes and the cut allowances HEAD_LEN, TAIL_LEN, WID_MRGIN,
    /// SAMP_LEN and CUT_LOSS is enforced here. MID_SMP_LEN and SMP_LEN share the same DisplayName,
    /// so tell them apart by property or column name, not by label.
    /// </summary>
    [Table("FP_TEST_SLAB_DES")]
    [Serializable]
    public class FP_TEST_SLAB_DES
    {
        ///<summary>
        /// 板坯号
        ///</summary>
        [Persistent("SLAB_NO")]
        [DisplayName("板坯号")]
        public string SLAB_NO { get; set; }

        ///<summary>
        /// 分块顺序（母板）
        ///</summary>
        [Persistent("BLOCK_SEQ")]
        [DisplayName("分块顺序（母板）")]
        public string BLOCK_SEQ { get; set; }

        ///<summary>
        /// 顺序（子板）
        ///</summary>
        [Persistent("SEQ")]
        [DisplayName("顺序（子板）")]
        public string SEQ { get; set; }

        ///<summary>
        /// 当前进程代码
        ///</summary>
        [Persistent("PROC_CD")]
        [DisplayName("当前进程代码")]
        public string PROC_CD { get; set; }

        ///<summary>
        /// 前进程代码
        ///</summary>
        [Persistent("BEF_PROC_CD")]
        [DisplayName("前进程代码")]
        public string BEF_PROC_CD { get; set; }

        ///<summary>
        /// 订单号
        ///</summary>
        [Persistent("ORD_NO")]
        [DisplayName("订单号")]
        public string ORD_NO { get; set; }

        ///<summary>
        /// 订单序列号
        ///</summary>
        [Persistent("ORD_ITEM")]
        [DisplayName("订单序列号")]
        public string ORD_ITEM { get; set; }

        ///<summary>
        /// 订单数量
        ///</summary>
        [Persistent("ORD_CNT")]
        [DisplayName("订单数量")]
        public decimal ORD_CNT { get; set; }

        ///<summary>
        /// 超量标记（*  头尾非计划）
        ///</summary>
        [Persistent("OVER_FL")]
        [DisplayName("超量标记（*  头尾非计划）")]
        public string OVER_FL { get; set; }

        ///<summary>
        /// 产品代码
        ///</summary>
        [Persistent("PROD_CD")]
        [DisplayName("产品代码")]
        public string PROD_CD { get; set; }

        ///<summary>
        /// 钢种
        ///</summary>
        [Persistent("STLGRD")]
        [DisplayName("钢种")]
        public string STLGRD { get; set; }

        ///<summary>
        /// 厚度
        ///</summary>
        [Persistent("THK")]
        [DisplayName("厚度")]
        public decimal THK { get; set; }

        ///<summary>
        /// 宽度
        ///</summary>
        [Persistent("WID")]
        [DisplayName("宽度")]
        public decimal WID { get; set; }

        ///<summary>
        /// 长度
        ///</summary>
        [Persistent("LEN")]
        [DisplayName("长度")]
        public decimal LEN { get; set; }

        ///<summary>
        /// 重量
        ///</summary>
        [Persistent("WGT")]
        [DisplayName("重量")]
        public decimal WGT { get; set; }

        ///<summary>
        /// 数量
        ///</summary>
        [Persistent("CNT")]
        [DisplayName("数量")]
        public decimal CNT { get; set; }

        ///<summary>
        /// 控轧代码
        ///</summary>
        [Persistent("CR_CD")]
        [DisplayName("控轧代码")]
        public string CR_CD { get; set; }

        ///<summary>
        /// UST代码
        ///</summary>
        [Persistent("UST_FL")]
        [DisplayName("UST代码")]
        public string UST_FL { get; set; }

        ///<summary>
        /// 切边代码
        ///</summary>
        [Persistent("TRIM_FL")]
        [DisplayName("切边代码")]
        public string TRIM_FL { get; set; }

        ///<summary>
        /// 取样代码
        ///</summary>
        [Persistent("SMP_FL")]
        [DisplayName("取样代码")]
        public string SMP_FL { get; set; }

        ///<summary>
        /// 取样部位
        ///</summary>
        [Persistent("SMP_LOC")]
        [DisplayName("取样部位")]
        public string SMP_LOC { get; set; }

        ///<summary>
        /// 取样长度
        ///</summary>
        [Persistent("SMP_LEN")]
        [DisplayName("取样长度")]
        public decimal SMP_LEN { get; set; }

        ///<summary>
        /// 试样号
        ///</summary>
        [Persistent("SMP_NO")]
        [DisplayName("试样号")]
        public string SMP_NO { get; set; }

        ///<summary>
        /// 录入日期
        ///</summary>
        [Persistent("INS_DATE")]
        [DisplayName("录入日期")]
        public string INS_DATE { get; set; }

        ///<summary>
        /// 录入时间
        ///</summary>
        [Persistent("INS_TIME")]
        [DisplayName("录入时间")]
        public string INS_TIME { get; set; }

        ///<summary>
        /// 结束日期
        ///</summary>
        [Persistent("END_DATE")]
        [DisplayName("结束日期")]
        public string END_DATE { get; set; }

        ///<summary>
        /// 结束时间
        ///</summary>
        [Persistent("END_TIME")]
        [DisplayName("结束时间")]
        public string END_TIME { get; set; }

        ///<summary>
        /// 变更程序ID
        ///</summary>
        [Persistent("UPD_PGMID")]
        [DisplayName("变更程序ID")]
        public string UPD_PGMID { get; set; }

        ///<summary>
        /// 物料状态
        ///</summary>
        [Persistent("REC_STS")]
        [DisplayName("物料状态")]
        public string REC_STS { get; set; }

        ///<summary>
        /// 试料长度
        ///</summary>
        [Persistent("DESIGN_SMP_LEN")]
        [DisplayName("试料长度")]
        public decimal DESIGN_SMP_LEN { get; set; }

        ///<summary>
        /// 计划板坯切割顺序
        ///</summary>
        [Persistent("SLAB_CUT_SEQ")]
        [DisplayName("计划板坯切割顺序")]
        public string SLAB_CUT_SEQ { get; set; }

        ///<summary>
        /// 板坯长度
        ///</summary>
        [Persistent("SLAB_LEN")]
        [DisplayName("板坯长度")]
        public decimal SLAB_LEN { get; set; }

        ///<summary>
        /// 板坯重量
        ///</summary>
        [Persistent("SLAB_WGT")]
        [DisplayName("板坯重量")]
        public decimal SLAB_WGT { get; set; }

        ///<summary>
        /// 抛丸代码
        ///</summary>
        [Persistent("HTM_SHOT_BLAST")]
        [DisplayName("抛丸代码")]
        public string HTM_SHOT_BLAST { get; set; }

        ///<summary>
        /// 热处理方法1
        ///</summary>
        [Persistent("HTM_METH1")]
        [DisplayName("热处理方法1")]
        public string HTM_METH1 { get; set; }

        ///<summary>
        /// 热处理条件1
        ///</summary>
        [Persistent("HTM_COND1")]
        [DisplayName("热处理条件1")]
        public string HTM_COND1 { get; set; }

        ///<summary>
        /// 热处理方法2
        ///</summary>
        [Persistent("HTM_METH2")]
        [DisplayName("热处理方法2")]
        public string HTM_METH2 { get; set; }

        ///<summary>
        /// 热处理条件2
        ///</summary>
        [Persistent("HTM_COND2")]
        [DisplayName("热处理条件2")]
        public string HTM_COND2 { get; set; }

        ///<summary>
        /// 热处理方法3
        ///</summary>
        [Persistent("HTM_METH3")]
        [DisplayName("热处理方法3")]
        public string HTM_METH3 { get; set; }

        ///<summary>
        /// 热处理条件3
        ///</summary>
        [Persistent("HTM_COND3")]
        [DisplayName("热处理条件3")]
        public string HTM_COND3 { get; set; }

        ///<summary>
        /// 订单材、余材代码
        ///</summary>
        [Persistent("ORD_FL")]
        [DisplayName("订单材、余材代码")]
        public string ORD_FL { get; set; }

        ///<summary>
        /// 取样长度
        ///</summary>
        [Persistent("MID_SMP_LEN")]
        [DisplayName("取样长度")]
        public decimal MID_SMP_LEN { get; set; }

        ///<summary>
        /// 配置形状
        ///</summary>
        [Persistent("POSITION_TYPE")]
        [DisplayName("配置形状")]
        public string POSITION_TYPE { get; set; }

        ///<summary>
        /// X坐标
        ///</summary>
        [Persistent("POSITION_X")]
        [DisplayName("X坐标")]
        public decimal POSITION_X { get; set; }

        ///<summary>
        /// Y坐标
        ///</summary>
        [Persistent("POSITION_Y")]
        [DisplayName("Y坐标")]
        public decimal POSITION_Y { get; set; }

        ///<summary>
        /// 工厂
        ///</summary>
        [Persistent("PLT")]
        [DisplayName("工厂")]
        public string PLT { get; set; }

        ///<summary>
        /// 编号
        ///</summary>
        [Persistent("ID")]
        [DisplayName("编号")]
        public string ID { get; set; }

        ///<summary>
        /// 处理状态
        ///</summary>
        [Persistent("HAN_RSL")]
        [DisplayName("处理状态")]
        public string HAN_RSL { get; set; }

        ///<summary>
        /// 处理内容
        ///</summary>
        [Persistent("HAN_CON")]
        [DisplayName("处理内容")]
        public string HAN_CON { get; set; }

        ///<summary>
        /// 处理时间
        ///</summary>
        [Persistent("HAN_DATE")]
        [DisplayName("处理时间")]
        public string HAN_DATE { get; set; }

        ///<summary>
        /// 压缩比
        ///</summary>
        [Persistent("THK_RATIO")]
        [DisplayName("压缩比")]
        public decimal THK_RATIO { get; set; }

        ///<summary>
        /// 宽展比
        ///</summary>
        [Persistent("WID_RATIO")]
        [DisplayName("宽展比")]
        public decimal WID_RATIO { get; set; }

        ///<summary>
        /// 切头
        ///</summary>
        [Persistent("HEAD_LEN")]
        [DisplayName("切头")]
        public decimal HEAD_LEN { get; set; }

        ///<summary>
        /// 切尾
        ///</summary>
        [Persistent("TAIL_LEN")]
        [DisplayName("切尾")]
        public decimal TAIL_LEN { get; set; }

        ///<summary>
        /// 切边
        ///</summary>
        [Persistent("WID_MRGIN")]
        [DisplayName("切边")]
        public decimal WID_MRGIN { get; set; }

        ///<summary>
        /// 取样
        ///</summary>
        [Persistent("SAMP_LEN")]
        [DisplayName("取样")]
        public decimal SAMP_LEN { get; set; }

        ///<summary>
        /// 切损
        ///</summary>
        [Persistent("CUT_LOSS")]
        [DisplayName("切损")]
        public decimal CUT_LOSS { get; set; }

        ///<summary>
        /// 原始板坯长度
        ///</summary>
        [Persistent("ORG_LEN")]
        [DisplayName("原始板坯长度")]
        public decimal ORG_LEN { get; set; }

        ///<summary>
        /// 原始板坯重量
        ///</summary>
        [Persistent("ORG_WGT")]
        [DisplayName("原始板坯重量")]
        public decimal ORG_WGT { get; set; }

        ///<summary>
        /// 原始板坯厚度
        ///</summary>
        [Persistent("ORG_THK")]
        [DisplayName("原始板坯厚度")]
        public decimal ORG_THK { get; set; }

        ///<summary>
        /// 原始板坯宽度
        ///</summary>
        [Persistent("ORG_WID")]
        [DisplayName("原始板坯宽度")]
        public decimal ORG_WID { get; set; }

        ///<summary>
        /// 剩余长度
        ///</summary>
        [Persistent("REM_LEN")]
        [DisplayName("剩余长度")]
        public decimal REM_LEN { get; set; }

        ///<summary>
        /// 剩余重量
        ///</summary>
        [Persistent("REM_WGT")]
        [DisplayName("剩余重量")]
        public decimal REM_WGT { get; set; }

        ///<summary>
        /// 炼钢申请号
        ///</summary>
        [Persistent("REQ_SEQ_NO")]
        [DisplayName("炼钢申请号")]
        public string REQ_SEQ_NO { get; set; }

    }

    /// <summary>
    /// Holds one chemistry result row per heat and component code. CHEM_RSLT is a string, not a
    /// number, so any arithmetic or limit test must parse it first. Compared as text, "10.5" sorts
    /// before "9.8" even though it is larger. CHEM_DEC and CARD_STS are labelled as Y/N flags, and
    /// OCCR_CD's label lists three source codes, but all three are plain strings that accept any
    /// value, including null. HEAT_NO matches the string key in T_CHEM_CHK. As there, JsonObject
    /// keeps JSON output keyed by property names.
    /// </summary>
    [Table("QP_CHEM_RSLT")]
    [Serializable]
    [Newtonsoft.Json.JsonObject]
    public class QP_CHEM_RSLT
    {
        ///<summary>
        /// 炉号
        ///</summary>
        [Persistent("HEAT_NO")]
        [DisplayName("炉号")]
        public string HEAT_NO { get; set; }

        ///<summary>
        /// 成分代码
        ///</summary>
        [Persistent("CHEM_COMP_CD")]
        [DisplayName("成分代码")]
        public string CHEM_COMP_CD { get; set; }

        ///<summary>
        /// 计算公式
        ///</summary>
        [Persistent("FOMULA_CD")]
        [DisplayName("计算公式")]
        public string FOMULA_CD { get; set; }

        ///<summary>
        /// 修约值
        ///</summary>
        [Persistent("CHEM_RSLT")]
        [DisplayName("修约值")]
        public string CHEM_RSLT { get; set; }

        ///<summary>
        /// 成分是否合格（Y/N）
        ///</summary>
        [Persistent("CHEM_DEC")]
        [DisplayName("成分是否合格（Y/N）")]
        public string CHEM_DEC { get; set; }

        ///<summary>
        /// P: 来自二级，B:来自作业管理界面录入,Q:快分室录入
        ///</summary>
        [Persistent("OCCR_CD")]
        [DisplayName("P: 来自二级，B:来自作业管理界面录入,Q:快分室录入")]
        public string OCCR_CD { get; set; }

        ///<summary>
        /// 录入日期
        ///</summary>
        [Persistent("INS_DATE")]
        [DisplayName("录入日期")]
        public string INS_DATE { get; set; }

        ///<summary>
        /// 录入时间
        ///</summary>
        [Persistent("INS_TIME")]
        [DisplayName("录入时间")]
        public string INS_TIME { get; set; }

        ///<summary>
        /// 录入人
        ///</summary>
        [Persistent("INS_EMP")]
        [DisplayName("录入人")]
        public string INS_EMP { get; set; }

        ///<summary>
        /// 修改日期
        ///</summary>
        [Persistent("UPD_DATE")]
        [DisplayName("修改日期")]
        public string UPD_DATE { get; set; }

        ///<summary>
        /// 修改时间
        ///</summary>
        [Persistent("UPD_TIME")]
        [DisplayName("修改时间")]
        public string UPD_TIME { get; set; }

        ///<summary>
        /// 修改人
        ///</summary>
        [Persistent("UPD_EMP")]
        [DisplayName("修改人")]
        public string UPD_EMP { get; set; }

        ///<summary>
        /// 是否已经生成平衡卡(Y/N)
        ///</summary>
        [Persistent("CARD_STS")]
        [DisplayName("是否已经生成平衡卡(Y/N)")]
        public string CARD_STS { get; set; }

    }

    /// <summary>
    /// Holds one steel-grade row per thickness band, ordered by STL_SEQ, the only int property in
    /// the file. A new instance therefore has STL_SEQ 0, the same as a real 0. The labels on
    /// THK_MIN and THK_MAX describe a half-open band: a thickness t belongs when THK_MIN &lt; t
    /// &lt;= THK_MAX. For example, with bands 20–40 and 40–60, a thickness of 40 falls only in the
    /// first band and 20 falls in neither. The class does not apply that test; the caller or query
    /// must use &gt; and &lt;= to match the labels.
    /// </summary>
    [Table("CP_TELMEREX_CHMC_SL")]
    [Serializable]
    public class CP_TELMEREX_CHMC_SL
    {
        ///<summary>
        /// 钢种
        ///</summary>
        [Persistent("STLGRD")]
        [DisplayName("钢种")]
        public string STLGRD { get; set; }

        ///<summary>
        /// 钢种描述
        ///</summary>
        [Persistent("STEEL_GRD_DETAIL")]
        [DisplayName("钢种描述")]
        public string STEEL_GRD_DETAIL { get; set; }

        ///<summary>
        /// 优先顺序
        ///</summary>
        [Persistent("STL_SEQ")]
        [DisplayName("优先顺序")]
        public int STL_SEQ { get; set; }

        ///<summary>
        /// 替代标准
        ///</summary>
        [Persistent("STDSPEC")]
        [DisplayName("替代标准")]
        public string STDSPEC { get; set; }

        ///<summary>
        /// 厚度最小 >
        ///</summary>
        [Persistent("THK_MIN")]
        [DisplayName("厚度最小 >")]
        public decimal THK_MIN { get; set; }

        ///<summary>
        /// 厚度最大 <=
        ///</summary>
        [Persistent("THK_MAX")]
        [DisplayName("厚度最大 <=")]
        public decimal THK_MAX { get; set; }

        /// <summary>
        /// The six entry and change properties, from here to UPD_EMP, carry no summary and an empty
        /// DisplayName. Through TypeDescriptor, an empty DisplayName counts as the attribute's
        /// default, so PropertyDescriptor.DisplayName falls back to the property name, here
        /// INS_DATE. Code that reads the attribute directly gets an empty string instead.
        /// </summary>
        [Persistent("INS_DATE")]
        [DisplayName("")]
        public string INS_DATE { get; set; }

        /// <summary>
        /// Pairs with INS_DATE as a separate string, so building a full timestamp means joining and
        /// parsing the two. Nothing in this class fixes their format.
        /// </summary>
        [Persistent("INS_TIME")]
        [DisplayName("")]
        public string INS_TIME { get; set; }

        /// <summary>
        /// Same column name and type as the labelled INS_EMP in QP_CHEM_RSLT and EP_GRD_GROUP. Here
        /// it has an empty label, so a property-descriptor caption shows the property name.
        /// </summary>
        [Persistent("INS_EMP")]
        [DisplayName("")]
        public string INS_EMP { get; set; }

        /// <summary>
        /// The change group mirrors the entry group above: date, time and person as three separate
        /// strings, all null in a new instance.
        /// </summary>
        [Persistent("UPD_DATE")]
        [DisplayName("")]
        public string UPD_DATE { get; set; }

        /// <summary>
        /// A string like UPD_DATE. Comparing two change times needs both the date and the time
        /// strings, in a format this class does not define.
        /// </summary>
        [Persistent("UPD_TIME")]
        [DisplayName("")]
        public string UPD_TIME { get; set; }

        /// <summary>
        /// The last of the unlabelled audit properties. STLGRD_FL and the properties after it carry
        /// labels again.
        /// </summary>
        [Persistent("UPD_EMP")]
        [DisplayName("")]
        public string UPD_EMP { get; set; }

        ///<summary>
        /// 是否在用
        ///</summary>
        [Persistent("STLGRD_FL")]
        [DisplayName("是否在用")]
        public string STLGRD_FL { get; set; }

        ///<summary>
        /// 轧制工厂代码
        ///</summary>
        [Persistent("ZZ_PLT")]
        [DisplayName("轧制工厂代码")]
        public string ZZ_PLT { get; set; }

        ///<summary>
        /// 轧制工厂简称
        ///</summary>
        [Persistent("ZZ_PLT_DESP")]
        [DisplayName("轧制工厂简称")]
        public string ZZ_PLT_DESP { get; set; }

        ///<summary>
        /// 分类
        ///</summary>
        [Persistent("CLASS_FL")]
        [DisplayName("分类")]
        public string CLASS_FL { get; set; }
    }

    /// <summary>
    /// Holds allowed rolled-piece length limits per PLT and PRC_LINE for a thickness band, THK_MIN
    /// to THK_MAX. Unlike CP_TELMEREX_CHMC_SL, the labels here do not say whether the band ends are
    /// inclusive, so that choice rests entirely with the caller or query. All limits are
    /// non-nullable decimals. A row built without setting them has every bound at 0, and a 0..0
    /// band only matches thickness or length 0 if the ends are treated as inclusive.
    /// </summary>
    [Table("EP_ASROLL_LEN_STD")]
    [Serializable]
    public class EP_ASROLL_LEN_STD
    {
        ///<summary>
        /// 工厂
        ///</summary>
        [Persistent("PLT")]
        [DisplayName("工厂")]
        public string PLT { get; set; }

        ///<summary>
        /// 机号
        ///</summary>
        [Persistent("PRC_LINE")]
        [DisplayName("机号")]
        public string PRC_LINE { get; set; }

        ///<summary>
        /// 厚度下限值
        ///</summary>
        [Persistent("THK_MIN")]
        [DisplayName("厚度下限值")]
        public decimal THK_MIN { get; set; }

        ///<summary>
        /// 厚度上限值
        ///</summary>
        [Persistent("THK_MAX")]
        [DisplayName("厚度上限值")]
        public decimal THK_MAX { get; set; }

        ///<summary>
        /// 轧件最小值长度
        ///</summary>
        [Persistent("ASROLL_LEN_MIN")]
        [DisplayName("轧件最小值长度")]
        public decimal ASROLL_LEN_MIN { get; set; }

        ///<summary>
        /// 轧件最大值长度
        ///</summary>
        [Persistent("ASROLL_LEN_MAX")]
        [DisplayName("轧件最大值长度")]
        public decimal ASROLL_LEN_MAX { get; set; }

        ///<summary>
        /// 录入日期
        ///</summary>
        [Persistent("INS_DATE")]
        [DisplayName("录入日期")]
        public string INS_DATE { get; set; }

        ///<summary>
        /// 录入时刻
        ///</summary>
        [Persistent("INS_TIME")]
        [DisplayName("录入时刻")]
        public string INS_TIME { get; set; }

        ///<summary>
        /// 录入人员
        ///</summary>
        [Persistent("INS_EMP")]
        [DisplayName("录入人员")]
        public string INS_EMP { get; set; }

        /// <summary>
        /// STLGRD appears after the entry fields, with no summary and an empty label. It is still a
        /// string column named like STLGRD in the other classes, so joins to grade data compare
        /// strings.
        /// </summary>
        [Persistent("STLGRD")]
        [DisplayName("")]
        public string STLGRD { get; set; }

        /// <summary>
        /// A width lower bound alongside the length bounds. As a decimal, it reads 0 when never
        /// set, so a zero minimum cannot be told from a missing one.
        /// </summary>
        [Persistent("ASROLL_WID_MIN")]
        [DisplayName("")]
        public decimal ASROLL_WID_MIN { get; set; }

        /// <summary>
        /// Pairs with ASROLL_WID_MIN. If both stay at their default 0, a width range test that uses
        /// them admits only a width of 0, so callers must fill both before testing.
        /// </summary>
        [Persistent("ASROLL_WID_MAX")]
        [DisplayName("")]
        public decimal ASROLL_WID_MAX { get; set; }

        ///<summary>
        /// 修改日期
        ///</summary>
        [Persistent("UPD_DATE")]
        [DisplayName("修改日期")]
        public string UPD_DATE { get; set; }

        ///<summary>
        /// 修改时间
        ///</summary>
        [Persistent("UPD_TIME")]
        [DisplayName("修改时间")]
        public string UPD_TIME { get; set; }

        ///<summary>
        /// 修改人员
        ///</summary>
        [Persistent("UPD_EMP")]
        [DisplayName("修改人员")]
        public string UPD_EMP { get; set; }
    }

    /// <summary>
    /// Holds the slab size limits one furnace line accepts, per PLT and PRC_LINE: thickness, width
    /// and length bands, plus a second length band, ROW2_LEN_MIN to ROW2_LEN_MAX, whose label names
    /// double-row charging. A slab fits only if the caller checks all three dimensions itself; the
    /// class relates none of them, not even SLAB_LEN_MAX to FUR_LEN. PLAN_YN is a free string, so a
    /// row's running state depends on the code written there. Every bound defaults to 0 in a new
    /// instance.
    /// </summary>
    [Table("EP_FUR_SIZE_STD")]
    [Serializable]
    public class EP_FUR_SIZE_STD
    {
        ///<summary>
        /// 工厂
        ///</summary>
        [Persistent("PLT")]
        [DisplayName("工厂")]
        public string PLT { get; set; }

        ///<summary>
        /// 机座号
        ///</summary>
        [Persistent("PRC_LINE")]
        [DisplayName("机座号")]
        public string PRC_LINE { get; set; }

        /// <summary>
        /// FUR_LINE sits between PRC_LINE and FUR_LEN, with an empty label. Through TypeDescriptor
        /// its caption falls back to the property name FUR_LINE.
        /// </summary>
        [Persistent("FUR_LINE")]
        [DisplayName("")]
        public string FUR_LINE { get; set; }

        ///<summary>
        /// 加热炉长度
        ///</summary>
        [Persistent("FUR_LEN")]
        [DisplayName("加热炉长度")]
        public decimal FUR_LEN { get; set; }

        ///<summary>
        /// 板坯厚度下限值
        ///</summary>
        [Persistent("SLAB_THK_MIN")]
        [DisplayName("板坯厚度下限值")]
        public decimal SLAB_THK_MIN { get; set; }

        ///<summary>
        /// 板坯厚度上限值
        ///</summary>
        [Persistent("SLAB_THK_MAX")]
        [DisplayName("板坯厚度上限值")]
        public decimal SLAB_THK_MAX { get; set; }

        ///<summary>
        /// 板坯宽度下限值
        ///</summary>
        [Persistent("SLAB_WID_MIN")]
        [DisplayName("板坯宽度下限值")]
        public decimal SLAB_WID_MIN { get; set; }

        ///<summary>
        /// 板坯宽度上限值
        ///</summary>
        [Persistent("SLAB_WID_MAX")]
        [DisplayName("板坯宽度上限值")]
        public decimal SLAB_WID_MAX { get; set; }

        ///<summary>
        /// 板坯长度下限值
        ///</summary>
        [Persistent("SLAB_LEN_MIN")]
        [DisplayName("板坯长度下限值")]
        public decimal SLAB_LEN_MIN { get; set; }

        ///<summary>
        /// 板坯长度上限值
        ///</summary>
        [Persistent("SLAB_LEN_MAX")]
        [DisplayName("板坯长度上限值")]
        public decimal SLAB_LEN_MAX { get; set; }

        ///<summary>
        /// 录入日期
        ///</summary>
        [Persistent("INS_DATE")]
        [DisplayName("录入日期")]
        public string INS_DATE { get; set; }

        ///<summary>
        /// 录入时刻
        ///</summary>
        [Persistent("INS_TIME")]
        [DisplayName("录入时刻")]
        public string INS_TIME { get; set; }

        ///<summary>
        /// 录入人员
        ///</summary>
        [Persistent("INS_EMP")]
        [DisplayName("录入人员")]
        public string INS_EMP { get; set; }

        ///<summary>
        /// 是否运行
        ///</summary>
        [Persistent("PLAN_YN")]
        [DisplayName("是否运行")]
        public string PLAN_YN { get; set; }

        ///<summary>
        /// 双排装炉板坯限制长度下限
        ///</summary>
        [Persistent("ROW2_LEN_MIN")]
        [DisplayName("双排装炉板坯限制长度下限")]
        public decimal ROW2_LEN_MIN { get; set; }

        ///<summary>
        /// 双排装炉板坯限制长度上限
        ///</summary>
        [Persistent("ROW2_LEN_MAX")]
        [DisplayName("双排装炉板坯限制长度上限")]
        public decimal ROW2_LEN_MAX { get; set; }

        ///<summary>
        /// 修改日期
        ///</summary>
        [Persistent("UPD_DATE")]
        [DisplayName("修改日期")]
        public string UPD_DATE { get; set; }

        ///<summary>
        /// 修改时间
        ///</summary>
        [Persistent("UPD_TIME")]
        [DisplayName("修改时间")]
        public string UPD_TIME { get; set; }

        ///<summary>
        /// 修改人员
        ///</summary>
        [Persistent("UPD_EMP")]
        [DisplayName("修改人员")]
        public string UPD_EMP { get; set; }

        /// <summary>
        /// The last property of this class, a string with an empty label. A new instance holds null
        /// here until the loader sets it.
        /// </summary>
        [Persistent("FUR_CLASS")]
        [DisplayName("")]
        public string FUR_CLASS { get; set; }
    }

    /// <summary>
    /// Maps a grade group name to a steel grade, one pair per row, with entry and change audit
    /// strings. Both keys are strings, so "ABC" and "abc" count as different groups unless the
    /// caller normalises case. Nothing in this class stops a grade from appearing in several groups
    /// or in none, so code that looks up a grade's group must decide what to do with zero or
    /// several matches.
    /// </summary>
    [Table("EP_GRD_GROUP")]
    [Serializable]
    public class EP_GRD_GROUP
    {
        ///<summary>
        /// 钢种组
        ///</summary>
        [Persistent("GRD_GROUP")]
        [DisplayName("钢种组")]
        public string GRD_GROUP { get; set; }

        ///<summary>
        /// 钢种
        ///</summary>
        [Persistent("STLGRD")]
        [DisplayName("钢种")]
        public string STLGRD { get; set; }

        ///<summary>
        /// 录入日期
        ///</summary>
        [Persistent("INS_DATE")]
        [DisplayName("录入日期")]
        public string INS_DATE { get; set; }

        ///<summary>
        /// 录入时间
        ///</summary>
        [Persistent("INS_TIME")]
        [DisplayName("录入时间")]
        public string INS_TIME { get; set; }

        ///<summary>
        /// 录入人员
        ///</summary>
        [Persistent("INS_EMP")]
        [DisplayName("录入人员")]
        public string INS_EMP { get; set; }

        ///<summary>
        /// 修改日期
        ///</summary>
        [Persistent("UPD_DATE")]
        [DisplayName("修改日期")]
        public string UPD_DATE { get; set; }

        ///<summary>
        /// 修改时间
        ///</summary>
        [Persistent("UPD_TIME")]
        [DisplayName("修改时间")]
        public string UPD_TIME { get; set; }

        ///<summary>
        /// 修改人员
        ///</summary>
        [Persistent("UPD_EMP")]
        [DisplayName("修改人员")]
        public string UPD_EMP { get; set; }

    }

    #endregion
}
