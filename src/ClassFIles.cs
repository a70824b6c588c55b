/*
 * Declares record classes that each carry a table name on the class and a column name on each
 * property, plus two in-memory classes, TB_CRU_PIE and TB_PLATE_FIC, that group plates. The
 * classes hold no logic except TB_PLATE_FIC.DeepCopy, which clones a plate by a JSON round trip
 * through Newtonsoft.Json. A TB_CRU_PIE owns a list of TB_PLATE_FIC, and each TB_PLATE_FIC can own
 * a further list of its own type, so copies and serialized forms follow that tree. Audit dates,
 * times and users are kept as plain strings throughout, not as DateTime values.
 */
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security.Policy;
using SOA.Persistent;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json.Converters;
using Google.OrTools.LinearSolver;
using Google.OrTools.Sat;
using System.Reflection.Emit;

namespace SlabHandle
{
    /// <summary>
    /// Every DisplayName in this class is empty, so code that reads display names gets no label for
    /// any member. Thickness, time and rate values are decimal while temperatures are int, so a
    /// value like 875.5 cannot be held in HEAT_TGT_TMP. Numeric members are value types that start
    /// at 0, so a new instance has SLAB_THK_MIN = SLAB_THK_MAX = 0, which looks the same as a
    /// stored range of 0 to 0. Nothing checks that a MIN is at most its MAX or that a target lies
    /// between them: HEAT_TGT_TMP_MIN = 1200 with HEAT_TGT_TMP_MAX = 1150 is accepted.
    /// </summary>
    [Serializable]
    [Table("QP_QLTY_TECH_REPLACE")]
    public class QP_QLTY_TECH_REPLACE
    {
        /// <summary>
        /// 工厂编码
        /// </summary>
        [Persistent("MILL_PLT")]
        [DisplayName("")]
        public string MILL_PLT { get; set; }
        /// <summary>
        /// 原钢种
        /// </summary>
        [Persistent("ORESTLGRD")]
        [DisplayName("")]
        public string ORESTLGRD { get; set; }
        /// <summary>
        /// 目标钢种
        /// </summary>
        [Persistent("TGT_STLGRD")]
        [DisplayName("")]
        public string TGT_STLGRD { get; set; }
        /// <summary>
        /// 最小板坯厚度
        /// </summary>
        [Persistent("SLAB_THK_MIN")]
        [DisplayName("")]
        public decimal SLAB_THK_MIN { get; set; }
        /// <summary>
        /// 最大板坯厚度
        /// </summary>
        [Persistent("SLAB_THK_MAX")]
        [DisplayName("")]
        public decimal SLAB_THK_MAX { get; set; }
        /// <summary>
        /// 最小订单厚度
        /// </summary>
        [Persistent("ORD_THK_MIN")]
        [DisplayName("")]
        public decimal ORD_THK_MIN { get; set; }
        /// <summary>
        /// 最大订单厚度
        /// </summary>
        [Persistent("ORD_THK_MAX")]
        [DisplayName("")]
        public decimal ORD_THK_MAX { get; set; }
        /// <summary>
        /// 加热目标温度
        /// </summary>
        [Persistent("HEAT_TGT_TMP")]
        [DisplayName("")]
        public int HEAT_TGT_TMP { get; set; }
        /// <summary>
        /// 加热目标温度上限
        /// </summary>
        [Persistent("HEAT_TGT_TMP_MAX")]
        [DisplayName("")]
        public int HEAT_TGT_TMP_MAX { get; set; }
        /// <summary>
        /// 加热目标温度下限
        /// </summary>
        [Persistent("HEAT_TGT_TMP_MIN")]
        [DisplayName("")]
        public int HEAT_TGT_TMP_MIN { get; set; }
        /// <summary>
        /// 板坯目标温度
        /// </summary>
        [Persistent("AVGH_TGT_TMP")]
        [DisplayName("")]
        public int AVGH_TGT_TMP { get; set; }
        /// <summary>
        /// 板坯目标温度上限
        /// </summary>
        [Persistent("AVGH_TGT_TMP_MAX")]
        [DisplayName("")]
        public int AVGH_TGT_TMP_MAX { get; set; }
        /// <summary>
        /// 板坯目标温度下限
        /// </summary>
        [Persistent("AVGH_TGT_TMP_MIN")]
        [DisplayName("")]
        public int AVGH_TGT_TMP_MIN { get; set; }
        /// <summary>
        /// 最小轧制温度
        /// </summary>
        [Persistent("MILL_TMP_MIN")]
        [DisplayName("")]
        public int MILL_TMP_MIN { get; set; }
        /// <summary>
        /// 最大轧制温度
        /// </summary>
        [Persistent("MILL_TMP_MAX")]
        [DisplayName("")]
        public int MILL_TMP_MAX { get; set; }
        /// <summary>
        /// 轧制温度
        /// </summary>
        [Persistent("MILL_TMP_TGT")]
        [DisplayName("")]
        public int MILL_TMP_TGT { get; set; }
        /// <summary>
        /// 平均加热时间
        /// </summary>
        [Persistent("AVG_HEAT_TIME_MIN")]
        [DisplayName("")]
        public decimal AVG_HEAT_TIME_MIN { get; set; }
        /// <summary>
        /// 最小穿水温度
        /// </summary>
        [Persistent("COOL_TMP_MIN")]
        [DisplayName("")]
        public int COOL_TMP_MIN { get; set; }
        /// <summary>
        /// 最大穿水温度
        /// </summary>
        [Persistent("COOL_TMP_MAX")]
        [DisplayName("")]
        public int COOL_TMP_MAX { get; set; }
        /// <summary>
        /// 穿水温度
        /// </summary>
        [Persistent("COOL_TMP_TGT")]
        [DisplayName("")]
        public int COOL_TMP_TGT { get; set; }
        /// <summary>
        /// 超声波标志
        /// </summary>
        [Persistent("UST_FL")]
        [DisplayName("")]
        public string UST_FL { get; set; }
        /// <summary>
        /// 热处理状态备注
        /// </summary>
        [Persistent("HOT_LVL_USE")]
        [DisplayName("")]
        public string HOT_LVL_USE { get; set; }
        /// <summary>
        /// 穿水速度
        /// </summary>
        [Persistent("COOL_TMP_RATE")]
        [DisplayName("")]
        public int COOL_TMP_RATE { get; set; }
        /// <summary>
        /// 冷床温度
        /// </summary>
        [Persistent("COOL_BED_TMP_TGT")]
        [DisplayName("")]
        public int COOL_BED_TMP_TGT { get; set; }
        /// <summary>
        /// 轧制方式
        /// </summary>
        [Persistent("CR_CD")]
        [DisplayName("")]
        public string CR_CD { get; set; }
        /// <summary>
        /// 最长加热时间
        /// </summary>
        [Persistent("HEAT_TIME_MAX")]
        [DisplayName("")]
        public decimal HEAT_TIME_MAX { get; set; }
        /// <summary>
        /// 最短加热时间
        /// </summary>
        [Persistent("HEAT_TIME_MIN")]
        [DisplayName("")]
        public decimal HEAT_TIME_MIN { get; set; }
        /// <summary>
        /// 穿水方式
        /// </summary>
        [Persistent("COOL_WAY")]
        [DisplayName("")]
        public string COOL_WAY { get; set; }
        /// <summary>
        /// 热处理种类
        /// </summary>
        [Persistent("HCR_KND_1")]
        [DisplayName("")]
        public string HCR_KND_1 { get; set; }
        /// <summary>
        /// 轧制温度
        /// </summary>
        [Persistent("CR_MILL_TMPT1")]
        [DisplayName("")]
        public int CR_MILL_TMPT1 { get; set; }
        /// <summary>
        /// 压下率
        /// </summary>
        [Persistent("CR_MILL_RATET1")]
        [DisplayName("")]
        public decimal CR_MILL_RATET1 { get; set; }
        /// <summary>
        /// 控冷控轧类型
        /// </summary>
        [Persistent("COOL_CTL_TYP")]
        [DisplayName("")]
        public string COOL_CTL_TYP { get; set; }
        /// <summary>
        /// 删除状态
        /// </summary>
        [Persistent("DEL_STATE")]
        [DisplayName("")]
        public string DEL_STATE { get; set; }
        /// <summary>
        /// 二阶段轧制温度
        /// </summary>
        [Persistent("CR_MILL_TMPT2")]
        [DisplayName("")]
        public int CR_MILL_TMPT2 { get; set; }
        /// <summary>
        /// 二阶段压下率
        /// </summary>
        [Persistent("CR_MILL_RATET2")]
        [DisplayName("")]
        public decimal CR_MILL_RATET2 { get; set; }
        /// <summary>
        /// 轧制标准编号
        /// </summary>
        [Persistent("MILL_STD_EDT_NO")]
        [DisplayName("")]
        public string MILL_STD_EDT_NO { get; set; }
        /// <summary>
        /// 录入日期
        /// </summary>
        [Persistent("INS_DATE")]
        [DisplayName("")]
        public string INS_DATE { get; set; }
        /// <summary>
        /// 录入时刻
        /// </summary>
        [Persistent("INS_TIME")]
        [DisplayName("")]
        public string INS_TIME { get; set; }
        /// <summary>
        /// 录入人员
        /// </summary>
        [Persistent("INS_EMP")]
        [DisplayName("")]
        public string INS_EMP { get; set; }
        /// <summary>
        /// 修改日期
        /// </summary>
        [Persistent("UPD_DATE")]
        [DisplayName("")]
        public string UPD_DATE { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        [Persistent("UPD_TIME")]
        [DisplayName("")]
        public string UPD_TIME { get; set; }
        /// <summary>
        /// 修改人员
        /// </summary>
        [Persistent("UPD_EMP")]
        [DisplayName("")]
        public string UPD_EMP { get; set; }
        /// <summary>
        /// 平均加热时间
        /// </summary>
        [Persistent("AVG_HEAT_TIME_MAX")]
        [DisplayName("")]
        public decimal AVG_HEAT_TIME_MAX { get; set; }
        /// <summary>
        /// 轧制温度2下限
        /// </summary>
        [Persistent("CR_MILL_TMPT2_MIN")]
        [DisplayName("")]
        public int CR_MILL_TMPT2_MIN { get; set; }
        /// <summary>
        /// 轧制温度2上限
        /// </summary>
        [Persistent("CR_MILL_TMPT2_MAX")]
        [DisplayName("")]
        public int CR_MILL_TMPT2_MAX { get; set; }
        /// <summary>
        /// 冷装热送信号
        /// </summary>
        [Persistent("COOLHOT_LOAD")]
        [DisplayName("")]
        public string COOLHOT_LOAD { get; set; }
        /// <summary>
        /// 披拆超厚不良
        /// </summary>
        [Persistent("DIFFER_CODE")]
        [DisplayName("")]
        public string DIFFER_CODE { get; set; }
        /// <summary>
        /// 调质下线条件
        /// </summary>
        [Persistent("FLG")]
        [DisplayName("")]
        public string FLG { get; set; }
        /// <summary>
        /// 回火目标温度
        /// </summary>
        [Persistent("TAP_TMP_TGT")]
        [DisplayName("")]
        public int TAP_TMP_TGT { get; set; }
        /// <summary>
        /// 回火下限
        /// </summary>
        [Persistent("TAP_TMP_MIN")]
        [DisplayName("")]
        public int TAP_TMP_MIN { get; set; }
        /// <summary>
        /// 回火上限
        /// </summary>
        [Persistent("TAP_TMP_MAX")]
        [DisplayName("")]
        public int TAP_TMP_MAX { get; set; }
        /// <summary>
        /// 穿水冷却速度
        /// </summary>
        [Persistent("COOL_RATE")]
        [DisplayName("")]
        public decimal COOL_RATE { get; set; }
        /// <summary>
        /// 生产标准号
        /// </summary>
        [Persistent("MES_STDSPEC")]
        [DisplayName("")]
        public string MES_STDSPEC { get; set; }

    }

    /// <summary>
    /// Unlike the class above, most members here carry display names, and only the audit fields
    /// leave DisplayName empty. GRAVITY, GRAVITY_A and GRAVITY_B are decimal and start at 0, so a
    /// product with an unset gravity comes out as 0 rather than raising an error. STDSPEC_YY is a
    /// string, so comparing or ordering two years compares text, not numbers. PAINTNUM is an int
    /// that also starts at 0.
    /// </summary>
    [Serializable]
    [Table("QP_STD_HEAD")]
    public class QP_STD_HEAD
    {
        /// <summary>
        /// 标准号
        /// </summary>
        [Persistent("STDSPEC")]
        [DisplayName("标准号")]
        public string STDSPEC { get; set; }
        /// <summary>
        /// 标准发布年
        /// </summary>
        [Persistent("STDSPEC_YY")]
        [DisplayName("标准发布年度")]
        public string STDSPEC_YY { get; set; }
        /// <summary>
        /// 标准名称英文
        /// </summary>
        [Persistent("STDSPEC_NAME_ENG")]
        [DisplayName("标准名称(英文)")]
        public string STDSPEC_NAME_ENG { get; set; }
        /// <summary>
        /// 标准名称中文
        /// </summary>
        [Persistent("STDSPEC_NAME_CHN")]
        [DisplayName("标准名称(中文)")]
        public string STDSPEC_NAME_CHN { get; set; }
        /// <summary>
        /// 标准是否在用
        /// </summary>
        [Persistent("STDSPEC_CHR_CD")]
        [DisplayName("是否在用")]
        public string STDSPEC_CHR_CD { get; set; }
        /// <summary>
        /// 交付条件标准
        /// </summary>
        [Persistent("DEV_STD_CD")]
        [DisplayName("交付条件标准")]
        public string DEV_STD_CD { get; set; }
        /// <summary>
        /// 比重
        /// </summary>
        [Persistent("GRAVITY")]
        [DisplayName("比重")]
        public decimal GRAVITY { get; set; }
        /// <summary>
        /// 录入日期
        /// </summary>
        [Persistent("INS_DATE")]
        [DisplayName("")]
        public string INS_DATE { get; set; }
        /// <summary>
        /// 录入时刻
        /// </summary>
        [Persistent("INS_TIME")]
        [DisplayName("")]
        public string INS_TIME { get; set; }
        /// <summary>
        /// 录入人员
        /// </summary>
        [Persistent("INS_EMP")]
        [DisplayName("")]
        public string INS_EMP { get; set; }
        /// <summary>
        /// 修改日期
        /// </summary>
        [Persistent("UPD_DATE")]
        [DisplayName("")]
        public string UPD_DATE { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        [Persistent("UPD_TIME")]
        [DisplayName("")]
        public string UPD_TIME { get; set; }
        /// <summary>
        /// 修改人员
        /// </summary>
        [Persistent("UPD_EMP")]
        [DisplayName("")]
        public string UPD_EMP { get; set; }
        /// <summary>
        /// 打印钢种
        /// </summary>
        [Persistent("STDSPEC_STLGRD")]
        [DisplayName("打印钢种")]
        public string STDSPEC_STLGRD { get; set; }
        /// <summary>
        /// 质保书类型
        /// </summary>
        [Persistent("CERT_TYPE")]
        [DisplayName("质保书类型")]
        public string CERT_TYPE { get; set; }
        /// <summary>
        /// 原标准编号
        /// </summary>
        [Persistent("STDSPEC_ORG_KND")]
        [DisplayName("打印标准编号")]
        public string STDSPEC_ORG_KND { get; set; }
        /// <summary>
        /// 标准种类
        /// </summary>
        [Persistent("STDSPEC_KND")]
        [DisplayName("标准种类")]
        public string STDSPEC_KND { get; set; }
        /// <summary>
        /// 标印次数
        /// </summary>
        [Persistent("PAINTNUM")]
        [DisplayName("标印次数")]
        public int PAINTNUM { get; set; }
        /// <summary>
        /// 标印牌号
        /// </summary>
        [Persistent("STDSPEC_STAMP")]
        [DisplayName("标印牌号")]
        public string STDSPEC_STAMP { get; set; }
        /// <summary>
        /// 基材比重
        /// </summary>
        [Persistent("GRAVITY_A")]
        [DisplayName("比重基材")]
        public decimal GRAVITY_A { get; set; }
        /// <summary>
        /// 复材比重
        /// </summary>
        [Persistent("GRAVITY_B")]
        [DisplayName("比重覆材")]
        public decimal GRAVITY_B { get; set; }
        /// <summary>
        /// 大类
        /// </summary>
        [Persistent("MAIN_CLASS_NO")]
        [DisplayName("产品大类")]
        public string MAIN_CLASS_NO { get; set; }
        /// <summary>
        /// 细分类
        /// </summary>
        [Persistent("SUB_CLASS_NO")]
        [DisplayName("产品细分类")]
        public string SUB_CLASS_NO { get; set; }
        /// <summary>
        /// 部门
        /// </summary>
        [Persistent("DEPART_NO")]
        [DisplayName("部门")]
        public string DEPART_NO { get; set; }
        /// <summary>
        /// 课题组
        /// </summary>
        [Persistent("GROUP_NO")]
        [DisplayName("课题组")]
        public string GROUP_NO { get; set; }

    }

    /// <summary>
    /// Each record pairs one SLAB_THICK with a THK_MIN/THK_MAX range and an int PK. No member
    /// relates SLAB_THICK to the range or requires THK_MIN to be at most THK_MAX, so a record with
    /// THK_MIN = 80 and THK_MAX = 10 can be held as easily as one with 10 and 80. PK starts at 0,
    /// so two new instances share the key value 0 until something assigns one.
    /// </summary>
    [Serializable]
    [Table("SUBS_THICK_LIMIT")]
    public class SUBS_THICK_LIMIT
    {
        /// <summary>
        /// 主键
        /// </summary>
        [Persistent("PK")]
        [DisplayName("主键")]
        public int PK { get; set; }
        /// <summary>
        /// 工厂
        /// </summary>
        [Persistent("PLT")]
        [DisplayName("工厂代码")]
        public string PLT { get; set; }
        /// <summary>
        /// 板坯厚度
        /// </summary>
        [Persistent("SLAB_THICK")]
        [DisplayName("板坯厚度")]
        public decimal SLAB_THICK { get; set; }
        /// <summary>
        /// 最小轧制厚度
        /// </summary>
        [Persistent("THK_MIN")]
        [DisplayName("最小轧制厚度")]
        public decimal THK_MIN { get; set; }
        /// <summary>
        /// 最大轧制厚度
        /// </summary>
        [Persistent("THK_MAX")]
        [DisplayName("最大轧制厚度")]
        public decimal THK_MAX { get; set; }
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
        /// Carries a column name but no summary or DisplayName, unlike every other member of this
        /// class, so code that builds labels from DisplayName gets none here. An instance that
        /// never sets it holds null, not an empty string.
        /// </summary>
        [Persistent("STLGRD")]
        public string STLGRD { get; set; }
    }

    /// <summary>
    /// Has neither [Serializable] nor [Table], unlike the classes around it. ORD_THK and ORD_WGT
    /// are strings here but decimal on TB_PLATE_FIC, so moving a value between the two needs a
    /// parse or a format; for example, 12.5m must be turned into the text "12.5", and formatting
    /// depends on culture. CRU_PIEs is tagged with the column name TB_PLATE_FIC, not with its own
    /// name. It starts null, so a list must be assigned before plates are added, or Add throws
    /// NullReferenceException.
    /// </summary>
    public class TB_CRU_PIE
    {
        /// <summary>
        /// 集群ID
        /// </summary>
        [Persistent("CRU_CD")]
        [DisplayName("编号")]
        public string CRU_CD { get; set; }
        /// <summary>
        /// 板坯号
        /// </summary>
        [Persistent("SLAB_NO")]
        [DisplayName("板坯号")]
        public string SLAB_NO { get; set; }
        /// <summary>
        /// 订单厚度
        /// </summary>
        [Persistent("ORD_THK")]
        [DisplayName("订单厚度")]
        public string ORD_THK { get; set; }
        /// <summary>
        /// 订单单重量
        /// </summary>
        [Persistent("ORD_WGT")]
        [DisplayName("单重量")]
        public string ORD_WGT { get; set; }
        /// <summary>
        /// 钢种
        /// </summary>
        [Persistent("STLGRD")]
        [DisplayName("钢种")]
        public string STLGRD { get; set; }
        /// <summary>
        /// 虚拟钢板合集
        /// </summary>
        [Persistent("TB_PLATE_FIC")]
        [DisplayName("虚拟钢板集合")]
        public List<TB_PLATE_FIC> CRU_PIEs { get; set; }
    }

    /// <summary>
    /// Holds a plate's order identity and sizes, several further size and weight values, two flags
    /// and an optional nested list of plates of the same type. USE_FLG is an int and OVER_FLG a
    /// string, so the two flags are tested differently; they start at 0 and null. PL_CDs and
    /// tpflist start null and must be created before anything is added. Because a plate can hold
    /// other plates, DeepCopy is the only member here that produces a copy whose lists can change
    /// without touching the source.
    /// </summary>
    [Serializable]
    public class TB_PLATE_FIC
    {
        /// <summary>
        /// Returns a separate object tree rather than a shallow copy. PL_CDs and tpflist, with
        /// every nested plate, come back as new lists, so adding to copy.tpflist leaves the source
        /// list unchanged. Order, when set, is rebuilt from JSON as well, so its contents survive
        /// only as far as Json.NET can write and read them. Null lists stay null; they do not
        /// become empty lists.
        /// </summary>
        public TB_PLATE_FIC DeepCopy()
        {
            // Uses default serializer settings. By default Json.NET throws
            // JsonSerializationException when it meets an object that is already on the current
            // path, so a plate whose tpflist contains itself, or contains one of its parents,
            // cannot be copied. A child that is shared but forms no loop, such as the same plate
            // listed twice, is written twice and comes back as two distinct objects.
            string json = JsonConvert.SerializeObject(this);
            // Builds a new TB_PLATE_FIC through the parameterless constructor and sets each
            // property from the JSON. Decimal values such as ORD_THK = 12.5m are written as
            // numbers and read back into decimal properties, so the value is kept. String values
            // such as ORD_ITEM stay strings, so a leading zero in "010" survives.
            return JsonConvert.DeserializeObject<TB_PLATE_FIC>(json);
        }
        /// <summary>
        /// 钢板ID
        /// </summary>
        [Persistent("PL_CD")]
        [DisplayName("编号")]
        public string PL_CD { get; set; }
        /// <summary>
        /// 板坯号
        /// </summary>
        [Persistent("SLAB_NO")]
        [DisplayName("板坯号")]
        public string SLAB_NO { get; set; }

        /// <summary>
        /// 订单号
        /// </summary>
        [Persistent("ORD_NO")]
        [DisplayName("订单号")]
        public string ORD_NO { get; set; }
        /// <summary>
        /// 订单顺序号
        /// </summary>
        [Persistent("ORD_ITEM")]
        [DisplayName("订单序列号")]
        public string ORD_ITEM { get; set; }
        /// <summary>
        /// 订单厚度
        /// </summary>
        [Persistent("ORD_THK")]
        [DisplayName("订单厚度")]
        public decimal ORD_THK { get; set; }
        /// <summary>
        /// 订单宽度
        /// </summary>
        [Persistent("ORD_WID")]
        [DisplayName("订单宽度")]
        public decimal ORD_WID { get; set; }
        /// <summary>
        /// 订单长度
        /// </summary>
        [Persistent("ORD_LEN")]
        [DisplayName("订单长度")]
        public decimal ORD_LEN { get; set; }
        /// <summary>
        /// 订单单重量
        /// </summary>
        [Persistent("ORD_WGT")]
        [DisplayName("单重量")]
        public decimal ORD_WGT { get; set; }
        /// <summary>
        /// 钢种
        /// </summary>
        [Persistent("STLGRD")]
        [DisplayName("钢种")]
        public string STLGRD { get; set; }

        /// <summary>
        /// 订单信息
        /// </summary>
        [Persistent("Order")]
        [DisplayName("订单信息")]
        public BP_ORDER_ITEM Order { get; set; }

        /// <summary>
        /// 是否被使用
        /// </summary>
        [Persistent("USE_FLG")]
        [DisplayName("是否被使用")]
        public int USE_FLG { get; set; }

        /// <summary>
        /// 超量标记
        /// </summary>
        [Persistent("OVER_FLG")]
        [DisplayName("超量标记")]
        public string OVER_FLG { get; set; }
        /// <summary>
        /// 轧制厚度
        /// </summary>
        [Persistent("ROLL_THK")]
        [DisplayName("轧制厚度")]
        public decimal ROLL_THK { get; set; }


        /// <summary>
        /// 披次集合
        /// </summary>
        [Persistent("PL_CDs")]
        [DisplayName("编号集合")]
        public List<string> PL_CDs { get; set; }

        /// <summary>
        /// A plain string with no link to TB_CRU_PIE.CRU_CD or to the list that holds this plate.
        /// If a plate moves to another TB_CRU_PIE list, nothing in this class updates the value.
        /// </summary>
        [Persistent("CRU_ID")]
        public string CRU_ID { get; set; }

        /// <summary>
        /// Starts at 0, so a plate whose result was never set reads the same as one whose result is
        /// 0.
        /// </summary>
        [Persistent("IF_RESULT")]
        public decimal IF_RESULT { get; set; }

        /// <summary>
        /// A string that starts null. The class gives it no format and does not keep it in step
        /// with CRU_ID or with the plate's place in tpflist.
        /// </summary>
        [Persistent("PL_GRP_NO")]
        public string PL_GRP_NO { get; set; }

        /// <summary>
        /// PL_LEN_NOM, PL_THK_NOM and PL_WID_NOM are independent of ORD_LEN, ORD_THK, ORD_WID and
        /// ROLL_THK. Setting ORD_THK = 20 leaves PL_THK_NOM at whatever it held, which is 0 on a
        /// new plate.
        /// </summary>
        [Persistent("PL_LEN_NOM")]
        public decimal PL_LEN_NOM { get; set; }

        /// <summary>
        /// One of four separate decimal thickness values on a plate, the others being ORD_THK,
        /// ROLL_THK and THK. None is computed from another, so which one a caller reads decides the
        /// result.
        /// </summary>
        [Persistent("PL_THK_NOM")]
        public decimal PL_THK_NOM { get; set; }

        /// <summary>
        /// Like the two values above, a decimal that starts at 0 and that DeepCopy carries over as
        /// written.
        /// </summary>
        [Persistent("PL_WID_NOM")]
        public decimal PL_WID_NOM { get; set; }

        /// <summary>
        /// A string with no set of allowed values defined here. It starts null and DeepCopy copies
        /// it unchanged.
        /// </summary>
        [Persistent("SRC_PROD")]
        public string SRC_PROD { get; set; }

        /// <summary>
        /// Free text that starts null. This class defines no allowed values and no order in which
        /// they must change.
        /// </summary>
        [Persistent("STATUS")]
        public string STATUS { get; set; }

        /// <summary>
        /// Kept separately from STLGRD. Nothing here keeps the two equal, so a plate can hold
        /// different values in each.
        /// </summary>
        [Persistent("STLGRD_COD")]
        public string STLGRD_COD { get; set; }

        /// <summary>
        /// Stands beside ORD_THK, ROLL_THK and PL_THK_NOM, and none of these is derived from the
        /// others in this class.
        /// </summary>
        [Persistent("THK")]
        public decimal THK { get; set; }

        /// <summary>
        /// Independent of ORD_WGT. On a new plate both are 0, so summing WGT over a list of plates
        /// that were never filled in gives 0.
        /// </summary>
        [Persistent("WGT")]
        public decimal WGT { get; set; }

        /// <summary>
        /// A list of the plate's own type, so a plate can hold other plates to any depth. It starts
        /// null, so code that walks the tree must read null as no children. DeepCopy copies the
        /// whole subtree as JSON text and fails with a loop error if a plate reaches itself through
        /// this list.
        /// </summary>
        [Persistent("tpflist")]
        public List<TB_PLATE_FIC> tpflist { get; set; }
    }

    /// <summary>
    /// 板长尺寸
    /// </summary>
    [Serializable]
    [Table("EP_PLATELEN_M")]
    public class EP_PLATELEN_M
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
        /// 适用项目
        /// </summary>
        [Persistent("APLY_ITEM")]
        [DisplayName("适用项目")]
        public string APLY_ITEM { get; set; }
        /// <summary>
        /// 产品厚度下限
        /// </summary>
        [Persistent("PROD_THK_MIN")]
        [DisplayName("产品厚度下限")]
        public decimal PROD_THK_MIN { get; set; }
        /// <summary>
        /// 产品厚度上限
        /// </summary>
        [Persistent("PROD_THK_MAX")]
        [DisplayName("产品厚度上限")]
        public decimal PROD_THK_MAX { get; set; }
        /// <summary>
        /// 下限
        /// </summary>
        [Persistent("MINI")]
        [DisplayName("下限")]
        public decimal MINI { get; set; }
        /// <summary>
        /// 上限
        /// </summary>
        [Persistent("MAXI")]
        [DisplayName("上限")]
        public decimal MAXI { get; set; }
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
        /// 是否热处理
        /// </summary>
        [Persistent("IF_HOT")]
        [DisplayName("是否热处理")]
        public string IF_HOT { get; set; }
        /// <summary>
        /// 钢种
        /// </summary>
        [Persistent("STLGRD")]
        [DisplayName("钢种")]
        public string STLGRD { get; set; }

        /// <summary>
        /// A decimal with no summary or DisplayName, like the three members after it, and it starts
        /// at 0.
        /// </summary>
        [Persistent("CUT_LOSS_NO")]
        public decimal CUT_LOSS_NO { get; set; }

        /// <summary>
        /// A string with no summary or display name. It starts null.
        /// </summary>
        [Persistent("KEY5")]
        public string KEY5 { get; set; }

        /// <summary>
        /// A single decimal next to PROD_THK_MIN and PROD_THK_MAX. Nothing here checks that THK
        /// lies in that range, so THK = 30 with a range of 6 to 20 is accepted.
        /// </summary>
        [Persistent("THK")]
        public decimal THK { get; set; }

        /// <summary>
        /// Paired with THK and starts at 0. The class holds no MIN/MAX pair that is specific to
        /// width.
        /// </summary>
        [Persistent("WID")]
        public decimal WID { get; set; }
    }
    /// <summary>
    /// 钢种管理
    /// </summary>
    [Serializable]
    [Table("QP_TELMEREX_CHMC")]
    public class QP_TELMEREX_CHMC
    {
        /// <summary>
        /// 钢种
        /// </summary>
        [Persistent("STLGRD")]
        [DisplayName("钢种")]
        public string STLGRD { get; set; }
        /// <summary>
        /// 钢种组
        /// </summary>
        [Persistent("STLGRD_GRP")]
        [DisplayName("钢种组")]
        public string STLGRD_GRP { get; set; }
        /// <summary>
        /// 钢种详细信息
        /// </summary>
        [Persistent("STEEL_GRD_DETAIL")]
        [DisplayName("钢种描述")]
        public string STEEL_GRD_DETAIL { get; set; }
        /// <summary>
        /// 连浇顺序
        /// </summary>
        [Persistent("STL_SEQ")]
        [DisplayName("连浇顺序")]
        public int STL_SEQ { get; set; }
        /// <summary>
        /// 录入日期
        /// </summary>
        [Persistent("INS_DATE")]
        [DisplayName("")]
        public string INS_DATE { get; set; }
        /// <summary>
        /// 录入时刻
        /// </summary>
        [Persistent("INS_TIME")]
        [DisplayName("")]
        public string INS_TIME { get; set; }
        /// <summary>
        /// 录入人员
        /// </summary>
        [Persistent("INS_EMP")]
        [DisplayName("")]
        public string INS_EMP { get; set; }
        /// <summary>
        /// 修改日期
        /// </summary>
        [Persistent("UPD_DATE")]
        [DisplayName("")]
        public string UPD_DATE { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        [Persistent("UPD_TIME")]
        [DisplayName("")]
        public string UPD_TIME { get; set; }
        /// <summary>
        /// 修改人员
        /// </summary>
        [Persistent("UPD_EMP")]
        [DisplayName("")]
        public string UPD_EMP { get; set; }
        /// <summary>
        /// 钢种标志
        /// </summary>
        [Persistent("STLGRD_FL")]
        [DisplayName("是否在用")]
        public string STLGRD_FL { get; set; }
        /// <summary>
        /// 液相线温度
        /// </summary>
        [Persistent("STL_LQUID_TEMP")]
        [DisplayName("")]
        public int STL_LQUID_TEMP { get; set; }
        /// <summary>
        /// 钢种类别
        /// </summary>
        [Persistent("STEELCATE")]
        [DisplayName("钢种分类")]
        public string STEELCATE { get; set; }
        /// <summary>
        /// 钢种类别中文
        /// </summary>
        [Persistent("STEELCATECNH")]
        [DisplayName("钢种分类中文")]
        public string STEELCATECNH { get; set; }
        /// <summary>
        /// 管理科室
        /// </summary>
        [Persistent("DEPNO")]
        [DisplayName("管理科室")]
        public string DEPNO { get; set; }
    }

    /// <summary>
    /// 化学成分
    /// </summary>
    [Serializable]
    [Table("QP_QLTY_CHEM")]
    [JsonObject]
    public class QP_QLTY_CHEM
    {
        /// <summary>
        /// 订单号
        /// </summary>
        [Persistent("ORD_NO")]
        [DisplayName("订单号")]
        public string ORD_NO { get; set; }
        /// <summary>
        /// 序列号
        /// </summary>
        [Persistent("ORD_ITEM")]
        [DisplayName("订单序列号")]
        public string ORD_ITEM { get; set; }
        /// <summary>
        /// 分类
        /// </summary>
        [Persistent("KND")]
        [DisplayName("分类")]
        public string KND { get; set; }
        /// <summary>
        /// 化学成分代码
        /// </summary>
        [Persistent("CHEM_COMP_CD")]
        [DisplayName("化学成分代码")]
        public string CHEM_COMP_CD { get; set; }
        /// <summary>
        /// 计算公式
        /// </summary>
        [Persistent("FOMULA_CD")]
        [DisplayName("计算公式")]
        public string FOMULA_CD { get; set; }
        /// <summary>
        /// 化学成分最小值
        /// </summary>
        [Persistent("CHEM_COMP_MIN")]
        [DisplayName("化学成分最小值")]
        public string CHEM_COMP_MIN { get; set; }
        /// <summary>
        /// 化学成分最大值
        /// </summary>
        [Persistent("CHEM_COMP_MAX")]
        [DisplayName("化学成分最大值")]
        public string CHEM_COMP_MAX { get; set; }
        /// <summary>
        /// 化学成分目标值
        /// </summary>
        [Persistent("CHEM_COMP_TGT")]
        [DisplayName("化学成分目标值")]
        public string CHEM_COMP_TGT { get; set; }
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
        [DisplayName("修改人")]
        public string UPD_EMP { get; set; }
        /// <summary>
        /// KND最大排序序号
        /// </summary>
        [Persistent("RK")]
        [DisplayName("KND最大排序")]
        public string RK { get; set; }
    }
}
