/*
 * Holds the shared state of the partial SlabCoilControler class: a logger, one service object,
 * many lists of slabs, orders, drawings, standard tables and plan records, a few scalar settings
 * and a lock object. Every field is static, so all code of the class, on any thread, reads and
 * writes the same objects, and their contents last for the life of the process unless they are
 * cleared or reassigned. Each collection starts empty and each minimum length starts at zero, so
 * anything read before loading sees no data.
 */
using Google.OrTools.Sat;
using MES.Interface;
using Newtonsoft.Json;
using SlabHandle.Enity;
using System;
using System.Collections.Generic;
using static SlabHandle.SlabCoilControler;

namespace SlabHandle
{
    /// <summary>
    /// 钢板-钢卷板坯排产【主方法】
    /// </summary>
    public partial class SlabCoilControler
    {
        /// <summary>
        /// GetCurrentMethod here runs inside the type initializer. Its DeclaringType is therefore
        /// SlabCoilControler, so the logger is named after this class without hard-coding the name.
        /// </summary>
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// One service instance is created when the type initializes. Every static member uses this
        /// same object, so any state it keeps is shared by all callers.
        /// </summary>
        private static SlabCoilService SerSlabService = new SlabCoilService();

        /// <summary>存板坯信息</summary>
        private static IList<TB_SLAB> gltSlab = new List<TB_SLAB>();

        // 不需要着重插入板坯
        private static IList<TB_SLAB> gltMedSlab = new List<TB_SLAB>();

        /// <summary>存订单信息</summary>
        private static IList<BP_ORDER_ITEM> gltOrder = new List<BP_ORDER_ITEM>();

        /// <summary>存订单信息备份</summary>
        private static IList<BP_ORDER_ITEM> gltBakOrder = new List<BP_ORDER_ITEM>();

        /// <summary>所有能排的图纸</summary>
        private static List<TB_PLATE_FIC> glAllPlatePic = new List<TB_PLATE_FIC>();

        /// <summary>板坯长度控制表（EP_PLATELEN_)</summary>
        private static IList<EP_PLATELEN_M> gltPlateLen = new List<EP_PLATELEN_M>();

        /// <summary>NISCO化学成份控制(QP_TELMEREX_CHMC)</summary>
        private static IList<QP_TELMEREX_CHMC> gltChmc = new List<QP_TELMEREX_CHMC>();

        /// <summary>钢级组定义(EP_GRD_GROUP)</summary>
        public static IList<EP_GRD_GROUP> gltEpGrdGrop = new List<EP_GRD_GROUP>();

        /// <summary>钢种质量-标准对照表(QP_QLTY_MATR)</summary>
        private static IList<QP_QLTY_MATR> gltQltyMatr = new List<QP_QLTY_MATR>();

        /// <summary>图纸表</summary>
        public static IList<TB_PLATE_FIC> gltPlateFic = new List<TB_PLATE_FIC>();

        /// <summary>铸轧计划表</summary>
        public static IList<TB_CRU_PIE> gltCruPie = new List<TB_CRU_PIE>();

        /// <summary>质量设计表</summary>
        public static IList<QP_QLTY_TECH> gltQpQltyTech = new List<QP_QLTY_TECH>();

        /// <summary>标准切损定义</summary>
        public static IList<EP_STD_CROP_LEN> gltEpStdCropLen = new List<EP_STD_CROP_LEN>();

        /// <summary>板坯长度控制表</summary>
        public static IList<EP_PLATELEN_M> gltEpPlatelenM = new List<EP_PLATELEN_M>();

        /// <summary>板坯宽度定义表</summary>
        public static IList<EP_PLATEWID_STD> gltEpPlateWidStd = new List<EP_PLATEWID_STD>();

        /// <summary>
        /// 标准坯头坯尾定义
        /// </summary>
        public static IList<QP_STD_HEAD> gltQpStdHead = new List<QP_STD_HEAD>();

        /// <summary>成材率表</summary>
        public static IList<QP_PROD_RATIO> gltQpProdRatio = new List<QP_PROD_RATIO>();

        /// <summary>板坯设计表</summary>
        public static IList<EP_SLABDESIGN> gltEpSlabDesign = new List<EP_SLABDESIGN>();

        /// <summary>
        /// Like the other lists, this one is created empty once per process. Being static, entries
        /// added in one scheduling run stay visible in later runs until the list is cleared or
        /// replaced.
        /// </summary>
        public static IList<SUBS_THICK_LIMIT> glSubsThickLimit = new List<SUBS_THICK_LIMIT>();

        /// <summary>卷芯定义</summary>
        public static IList<EP_ASROLL_LEN_STD> glEpAsrollLenStd = new List<EP_ASROLL_LEN_STD>();

        /// <summary>EP_PLATE_GRP</summary>
        public static IList<SlabHandle.Enity.TB_PLATE_GRP> gltTbPlateGrp = new List<SlabHandle.Enity.TB_PLATE_GRP>();

        /// <summary>EP_PLATE_GRP</summary>
        public static IList<SlabHandle.Enity.TB_PLATE_GRP> gltTbPlateUseGrp = new List<SlabHandle.Enity.TB_PLATE_GRP>();

        /// <summary>板坯组资源</summary>
        public static IList<SlabHandle.Enity.TB_PLATE_GRP> gltTbPlatePzGrp = new List<SlabHandle.Enity.TB_PLATE_GRP>();

        /// <summary>板坯组双计算过的资源</summary>
        public static IList<SlabHandle.Enity.TB_PLATE_GRP> gltTbPlateDoubleGrp = new List<SlabHandle.Enity.TB_PLATE_GRP>();

        /// <summary>板坯组守护进程 资源</summary>
        public static SlabHandle.Enity.TB_SLAB_INFO gltTbSlabInfo = new SlabHandle.Enity.TB_SLAB_INFO();

        /// <summary>EP_SLABGP_DES</summary>
        public static IList<TB_SLAB_DES> gltTbSlabDes = new List<TB_SLAB_DES>();

        /// <summary>加热炉板坯尺寸定义(EP_FUR_SIZE_STD)</summary>
        public static IList<EP_FUR_SIZE_STD> glEpGurSizeStd = new List<EP_FUR_SIZE_STD>();

        /// <summary>
        /// This list and gltGPTHKADD hold the same element type but are two separate List
        /// instances. Adding to one does not change the other, so code must read whichever list was
        /// actually filled.
        /// </summary>
        public static IList<GP_THK_ADD> glEpThkAdd = new List<GP_THK_ADD>();

        /// <summary>TB_SLAB_CONF</summary>
        public static IList<TB_SLAB_CONF> glTbSlabConf = new List<TB_SLAB_CONF>();

        /// <summary>CP_TELMEREX_CHMC_SL</summary>
        public static IList<CP_TELMEREX_CHMC_SL> glCpTelmerexChmcSl = new List<CP_TELMEREX_CHMC_SL>();

        /// <summary>QP_QLTY_TECH_REPLACE</summary>
        public static IList<QP_QLTY_TECH_REPLACE> glQpQltyTechReplace = new List<QP_QLTY_TECH_REPLACE>();

        /// <summary>EP_REQ_SLAB</summary>
        public static IList<EP_REQ_SLAB> glEpReqSlab = new List<EP_REQ_SLAB>();

        /// <summary>EP_REQ_SLAB_D</summary>
        public static IList<EP_REQ_SLAB_D> glEpReqSlabD = new List<EP_REQ_SLAB_D>();

        /// <summary>FP_SLAB_DES</summary>
        public static IList<FP_SLAB_DES> glEpSlabDes = new List<FP_SLAB_DES>();

        /// <summary>QP_QLTY_CHEM</summary>
        public static IList<QP_QLTY_CHEM> glQpQltyChem = new List<QP_QLTY_CHEM>();

        /// <summary>QP_CHEM_RSLT</summary>
        public static IList<QP_CHEM_RSLT> glQpChemRslt = new List<QP_CHEM_RSLT>();

        /// <summary>
        /// This is an empty, process-wide list of CP_MOVE_SLT rows, shared by all members of the
        /// class.
        /// </summary>
        public static IList<CP_MOVE_SLT> gCP_MOVE_SLT = new List<CP_MOVE_SLT>();

        /// <summary>EP_SLABLEN_STD</summary>
        public static IList<MES.Interface.EP_SLABLEN_STD> glEpSlabLenStd = new List<MES.Interface.EP_SLABLEN_STD>();

        /// <summary>钢板板坯指定表</summary>
        public static IList<SlabHandle.Enity.TB_SLAB_ORD_SPE> gLTB_SLAB_ORD_SPE = new List<SlabHandle.Enity.TB_SLAB_ORD_SPE>();


        /// <summary>
        /// This is an empty, process-wide list of TB_YARD_SPE rows. It is kept apart from
        /// gLTB_SLAB_ORD_SPE, which holds a different entity type.
        /// </summary>
        public static IList<SlabHandle.Enity.TB_YARD_SPE> gLTB_YARD_SPE = new List<SlabHandle.Enity.TB_YARD_SPE>();

        /// <summary>存符合C1条件最小长度</summary>
        public static decimal glIntC1MinLen = 0;

        /// <summary>存符合C2条件最小长度</summary>
        public static decimal glIntC2MinLen = 0;

        /// <summary>存符合C3条件最小长度</summary>
        public static decimal glIntC3MinLen = 0;

        /// <summary>精整计划表</summary>
        public static IList<FP_SLAB_DES> glFbSlabDes = new List<FP_SLAB_DES>();

        /// <summary>
        /// glFbSlabDes, this list and glFbSlabDes_T_back share the FP_SLAB_DES element type but are
        /// three independent instances. Copying rows between them moves the same references unless
        /// new objects are built.
        /// </summary>
        public static IList<FP_SLAB_DES> glFbSlabDes_T = new List<FP_SLAB_DES>();

        /// <summary>排计划中的板坯信息  临时变量  单集合需要保存的</summary>
        public static IList<FP_TEST_SLAB_DES> glFbSlabDes_T_TEST = new List<FP_TEST_SLAB_DES>();

        /// <summary>
        /// This is an empty, process-wide list of TB_PLATE_GRP_THKGRP rows, shared by every member
        /// of the class.
        /// </summary>
        public static IList<SlabHandle.Enity.TB_PLATE_GRP_THKGRP> glTHKGRP = new List<SlabHandle.Enity.TB_PLATE_GRP_THKGRP>();

        /// <summary>
        /// glLtPlate and glLtPlateFilter are two distinct string lists. A string added to one does
        /// not appear in the other.
        /// </summary>
        public static IList<string> glLtPlate = new List<string>();

        /// <summary>
        /// It starts empty and is separate from glLtPlate. Both keep their contents across calls
        /// until they are cleared.
        /// </summary>
        public static IList<string> glLtPlateFilter = new List<string>();

        /// <summary>
        /// This is a plain string list with no duplicate check. The same text can be added more
        /// than once.
        /// </summary>
        public static IList<string> glLtSlab = new List<string>();

        /// <summary>
        /// This is a separate instance from glLtSlab. Saving a copy here needs the strings added
        /// explicitly, because nothing links the two lists.
        /// </summary>
        public static IList<string> glLtSlabBack = new List<string>();

        /// <summary>检测表</summary>
        public static IList<string> glLtTestSlab = new List<string>();

        /// <summary>指示报告单</summary>
        public static IList<FP_CAD_INF> glFPCadInf = new List<FP_CAD_INF>();

        /// <summary>钢板极限排产指定订单</summary>
        public static IList<TB_APPOINT_ORDER> glTB_APPOINT_ORDER = new List<TB_APPOINT_ORDER>();

        /// <summary>
        /// 容许倒垛板坯
        /// </summary>
        private static IList<SPECIAL_VARIETIES> gltSPECIAL_VARIETIES = new List<SPECIAL_VARIETIES>();

        /// <summary>厚度附加定义(GP_THK_ADD)</summary>
        public static IList<GP_THK_ADD> gltGPTHKADD = new List<GP_THK_ADD>();

        /// <summary>
        /// The value is computed once, when the type initializes, as an eight-digit yyyyMMdd
        /// string. Every later reader gets that same value until it is reassigned.
        /// </summary>
        public static string INS_DATE = DateTime.Now.ToString("yyyyMMdd");
        /// <summary>
        /// The value is fixed at type initialization, like INS_DATE, as a six-digit 24-hour HHmmss
        /// string. The two can drift from the real time if the process runs long.
        /// </summary>
        public static string INS_TIME = DateTime.Now.ToString("HHmmss");

        /// <summary>
        /// The double literal is passed through ConverDataToDecimal to get a decimal. The result is
        /// evaluated once and shared by all members.
        /// </summary>
        public static decimal ScaleLoss = SlabCoilControler.ConverDataToDecimal(0.8);

        /// <summary>
        /// This is a public, mutable decimal that starts at 50. Any caller can change it for the
        /// rest of the process.
        /// </summary>
        public static decimal AddLen = 50;

        /// <summary>
        /// It uses the default string comparer, so keys are case-sensitive. Add with an existing
        /// key throws, while the indexer overwrites the stored value.
        /// </summary>
        public static Dictionary<string, decimal> SUB_LACK = new Dictionary<string, decimal>();

        /// <summary>
        /// This is an empty, process-wide list of TB_STLGRD_CHMC rows, shared by every member of
        /// the class.
        /// </summary>
        public static IList<SlabHandle.Enity.TB_STLGRD_CHMC> glTB_STLGRD_CHMC = new List<SlabHandle.Enity.TB_STLGRD_CHMC>();

        /// <summary>
        /// This is a List of TB_PLATE_FIC that is separate from glAllPlatePic and gltPlateFic.
        /// Filling one of the three leaves the others unchanged.
        /// </summary>
        public static List<TB_PLATE_FIC> PlatePic = new List<TB_PLATE_FIC>();

        /// <summary>
        /// 记录一件事
        /// </summary>
        public static IList<FB_SLAB_001> gLFB_SLAB_001 = new List<FB_SLAB_001>();

        /// <summary>
        /// 存储连铸连轧机排不上的板坯
        /// </summary>
        public static IList<SlabHandle.Enity.TB_SLAB_STAT_C1> gltB_SLAB_STAT_C1s = new List<SlabHandle.Enity.TB_SLAB_STAT_C1>();

        /// <summary>
        /// 调度修正表
        /// </summary>
        public static IList<SlabHandle.Enity.FP_SLAB_ADD> gltFP_SLAB_ADD = new List<SlabHandle.Enity.FP_SLAB_ADD>();

        /// <summary>精整计划表</summary>
        public static IList<FP_SLAB_DES> glFbSlabDes_T_back = new List<FP_SLAB_DES>();

        #region 功能函数部分

        /// <summary>
        /// 仅用于线程锁
        /// </summary>
        static object lockObj = new object();
        #endregion
    }
}
