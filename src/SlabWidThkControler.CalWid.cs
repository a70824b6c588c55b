/*
 * Works out the slab width a plate group needs and gives helpers for copying and converting
 * values. The width is the widest plate's own width plus a side margin, and the margin comes from
 * the width-standard rows in gltEpPlateWidStd. GetCalWid and GetCalWidALL run the same steps over
 * different plate lists of the group. Each one writes the chosen margin and the earliest customer
 * delivery date back onto the group. Paired plates are resolved through glAllPlatePic. The many
 * static lists below are class-wide state shared by every call, and they all start empty.
 */
using log4net;
using MES.Interface;
using Newtonsoft.Json;
using SlabHandle.Enity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace SlabHandle
{
    public partial class SlabWidThkControler
    {

        /// <summary>
        /// 計算一種有幾個{寬度}的板片
        /// </summary>
        /// <param name="tpg">一種</param>
        /// <param name="tSlab">現行使用鋼胚</param>
        /// <returns>鋼胚寬度</returns>
        public static decimal GetCalWid(TB_PLATE_GRP tpg, TB_SLAB tSlab)
        {

            // The widest required width seen so far, which is the return value; if CRU_PIEs_TMP is
            // empty the loop never runs and 0 is returned.
            decimal RealWid = 0;
            // Declared outside the loop so that the margin of whichever plate currently sets
            // RealWid can be copied into tpg.WID_MRGIN.
            decimal Margin = 0;

            //跑每一片平料
            foreach (TB_PLATE_FIC tpf in tpg.CRU_PIEs_TMP)
            {
                decimal ThisPlateWID = 0;

                // A non-null PL_CDs marks a plate made of two pieces. It needs at least two codes,
                // and both must match a plate in glAllPlatePic, because second and second_1 are
                // used below without a null check.
                if (tpf.PL_CDs != null)
                {
                    TB_PLATE_FIC second = glAllPlatePic.Where(p => p.PL_CD == tpf.PL_CDs[0]).FirstOrDefault();
                    TB_PLATE_FIC second_1 = glAllPlatePic.Where(p => p.PL_CD == tpf.PL_CDs[1]).FirstOrDefault();

                    // When both pieces belong to the same order number and item, they are sized
                    // side by side. The width is twice the order width plus 5. For example, an
                    // ORD_WID of 1500 gives 3005, and with the default margin the plate needs
                    // 3090.
                    if (second.ORD_NO == second_1.ORD_NO && second.ORD_ITEM == second_1.ORD_ITEM)
                    {
                        // The standard row must match plant "C2", the order's product code and
                        // trim flag, and its grade (or the wildcard "*"). The order thickness must
                        // fall in [THK_MIN, THK_MAX), the doubled width in [WID_MIN, WID_MAX) and
                        // the slab THK in [PLTHK_MIN, PLTHK_MAX). Sorting by STLGRD descending
                        // picks one row when several match. The paired margin WID_MARGIN_2 is
                        // used, and 85 applies when no row matches.
                        Margin = gltEpPlateWidStd.Where(p => p.PLT == "C2" && p.PROD_CD == tpf.Order.PROD_CD && p.TRIM_FL == tpf.Order.TRIM_FL && p.THK_MIN <= tpf.Order.ORD_THK && p.THK_MAX > tpf.Order.ORD_THK && p.WID_MIN <= (tpf.Order.ORD_WID * 2) + 5 && p.WID_MAX > (tpf.Order.ORD_WID * 2) + 5 && (p.STLGRD == "*" || p.STLGRD == tpf.Order.STLGRD) && p.PLTHK_MIN <= tSlab.THK && p.PLTHK_MAX > tSlab.THK).Count() > 0 ? gltEpPlateWidStd.Where(p => p.PLT == "C2" && p.PROD_CD == tpf.Order.PROD_CD && p.TRIM_FL == tpf.Order.TRIM_FL && p.THK_MIN <= tpf.Order.ORD_THK && p.THK_MAX > tpf.Order.ORD_THK && p.WID_MIN <= (tpf.Order.ORD_WID * 2) + 5 && p.WID_MAX > (tpf.Order.ORD_WID * 2) + 5 && (p.STLGRD == "*" || p.STLGRD == tpf.Order.STLGRD) && p.PLTHK_MIN <= tSlab.THK && p.PLTHK_MAX > tSlab.THK).OrderByDescending(p => p.STLGRD).FirstOrDefault().WID_MARGIN_2 : 85;
                        ThisPlateWID = (tpf.Order.ORD_WID * 2) + 5 + Margin;
                    }
                    else
                    {
                        // Pieces from different orders are looked up with the first piece's order
                        // attributes but with tpf.ORD_WID, the plate's own width rather than its
                        // Order's. Here too the paired margin WID_MARGIN_2 is used, falling back
                        // to 85.
                        Margin = gltEpPlateWidStd.Where(p => p.PLT == "C2" && p.PROD_CD == second.Order.PROD_CD && p.TRIM_FL == second.Order.TRIM_FL && p.THK_MIN <= second.Order.ORD_THK && p.THK_MAX > second.Order.ORD_THK && p.WID_MIN <= tpf.ORD_WID && p.WID_MAX > tpf.ORD_WID && (p.STLGRD == "*" || p.STLGRD == second.Order.STLGRD) && p.PLTHK_MIN <= tSlab.THK && p.PLTHK_MAX > tSlab.THK).Count() > 0 ? gltEpPlateWidStd.Where(p => p.PLT == "C2" && p.PROD_CD == second.Order.PROD_CD && p.TRIM_FL == second.Order.TRIM_FL && p.THK_MIN <= second.Order.ORD_THK && p.THK_MAX > second.Order.ORD_THK && p.WID_MIN <= tpf.ORD_WID && p.WID_MAX > tpf.ORD_WID && (p.STLGRD == "*" || p.STLGRD == second.Order.STLGRD) && p.PLTHK_MIN <= tSlab.THK && p.PLTHK_MAX > tSlab.THK).OrderByDescending(p => p.STLGRD).FirstOrDefault().WID_MARGIN_2 : 85;

                        // The width is not doubled here; only the margin is added to tpf.ORD_WID.
                        ThisPlateWID = tpf.ORD_WID + Margin;
                    }
                }
                else
                {
                    // A single plate is matched on its own order width and uses WID_MARGIN, the
                    // non-paired column, falling back to 85 when no row matches.
                    Margin = gltEpPlateWidStd.Where(p => p.PLT == "C2" && p.PROD_CD == tpf.Order.PROD_CD && p.TRIM_FL == tpf.Order.TRIM_FL && p.THK_MIN <= tpf.Order.ORD_THK && p.THK_MAX > tpf.Order.ORD_THK && p.WID_MIN <= tpf.Order.ORD_WID && p.WID_MAX > tpf.Order.ORD_WID && (p.STLGRD == "*" || p.STLGRD == tpf.Order.STLGRD) && p.PLTHK_MIN <= tSlab.THK && p.PLTHK_MAX > tSlab.THK).Count() > 0 ? gltEpPlateWidStd.Where(p => p.PLT == "C2" && p.PROD_CD == tpf.Order.PROD_CD && p.TRIM_FL == tpf.Order.TRIM_FL && p.THK_MIN <= tpf.Order.ORD_THK && p.THK_MAX > tpf.Order.ORD_THK && p.WID_MIN <= tpf.Order.ORD_WID && p.WID_MAX > tpf.Order.ORD_WID && (p.STLGRD == "*" || p.STLGRD == tpf.Order.STLGRD) && p.PLTHK_MIN <= tSlab.THK && p.PLTHK_MAX > tSlab.THK).OrderByDescending(p => p.STLGRD).FirstOrDefault().WID_MARGIN : 85;
                    ThisPlateWID = tpf.Order.ORD_WID + Margin;
                }


                // The comparison is strictly greater-than, so when two plates need equal width,
                // the first one keeps its margin in tpg.WID_MRGIN.
                if (RealWid< ThisPlateWID)
                {
                    RealWid = ThisPlateWID;
                    tpg.WID_MRGIN = Margin;
                }
            }


            // The delivery date is the minimum over CRU_PIEs_ACT, which is a different list from
            // the CRU_PIEs_TMP iterated above, so it does not depend on which plates set the
            // width.
            tpg.CUST_DEL_TO_DATE = tpg.CRU_PIEs_ACT.Min(p => p.Order.CUST_DEL_TO_DATE);


            return RealWid;
        }
        /// <summary>
        /// 計算一種有幾個{寬度}的板片
        /// </summary>
        /// <param name="tpg">一種</param>
        /// <param name="tSlab">現行使用鋼胚</param>
        /// <returns>鋼胚寬度</returns>
        public static decimal GetCalWidALL(TB_PLATE_GRP tpg, TB_SLAB tSlab)
        {

            // Same computation as GetCalWid, except the loop runs over tpg.CRU_PIEs instead of
            // CRU_PIEs_TMP; if that list is empty the result is 0.
            decimal RealWid = 0;

            // Holds the margin of the current plate so it can be stored on tpg when that plate
            // becomes the widest.
            decimal Margin = 0;

            //跑每一片平料
            foreach (TB_PLATE_FIC tpf in tpg.CRU_PIEs)
            {
                decimal ThisPlateWID = 0;

                // A two-piece plate: PL_CDs must hold at least two codes, each present in
                // glAllPlatePic.
                if (tpf.PL_CDs != null)
                {
                    TB_PLATE_FIC second = glAllPlatePic.Where(p => p.PL_CD == tpf.PL_CDs[0]).FirstOrDefault();
                    TB_PLATE_FIC second_1 = glAllPlatePic.Where(p => p.PL_CD == tpf.PL_CDs[1]).FirstOrDefault();

                    // Same order and item means the pieces are laid side by side. Both the lookup
                    // and the result use (ORD_WID * 2) + 5, plus WID_MARGIN_2 or the 85 default.
                    if (second.ORD_NO == second_1.ORD_NO && second.ORD_ITEM == second_1.ORD_ITEM)
                    {
                        Margin = gltEpPlateWidStd.Where(p => p.PLT == "C2" && p.PROD_CD == tpf.Order.PROD_CD && p.TRIM_FL == tpf.Order.TRIM_FL && p.THK_MIN <= tpf.Order.ORD_THK && p.THK_MAX > tpf.Order.ORD_THK && p.WID_MIN <= (tpf.Order.ORD_WID * 2) + 5 && p.WID_MAX > (tpf.Order.ORD_WID * 2) + 5 && (p.STLGRD == "*" || p.STLGRD == tpf.Order.STLGRD) && p.PLTHK_MIN <= tSlab.THK && p.PLTHK_MAX > tSlab.THK).Count() > 0 ? gltEpPlateWidStd.Where(p => p.PLT == "C2" && p.PROD_CD == tpf.Order.PROD_CD && p.TRIM_FL == tpf.Order.TRIM_FL && p.THK_MIN <= tpf.Order.ORD_THK && p.THK_MAX > tpf.Order.ORD_THK && p.WID_MIN <= (tpf.Order.ORD_WID * 2) + 5 && p.WID_MAX > (tpf.Order.ORD_WID * 2) + 5 && (p.STLGRD == "*" || p.STLGRD == tpf.Order.STLGRD) && p.PLTHK_MIN <= tSlab.THK && p.PLTHK_MAX > tSlab.THK).OrderByDescending(p => p.STLGRD).FirstOrDefault().WID_MARGIN_2 : 85;
                        ThisPlateWID = (tpf.Order.ORD_WID * 2) + 5 + Margin;
                    }
                    else
                    {
                        // Mixed orders: product, trim, thickness and grade come from the first
                        // piece's Order, while the width range is checked against tpf.ORD_WID.
                        Margin = gltEpPlateWidStd.Where(p => p.PLT == "C2" && p.PROD_CD == second.Order.PROD_CD && p.TRIM_FL == second.Order.TRIM_FL && p.THK_MIN <= second.Order.ORD_THK && p.THK_MAX > second.Order.ORD_THK && p.WID_MIN <= tpf.ORD_WID && p.WID_MAX > tpf.ORD_WID && (p.STLGRD == "*" || p.STLGRD == second.Order.STLGRD) && p.PLTHK_MIN <= tSlab.THK && p.PLTHK_MAX > tSlab.THK).Count() > 0 ? gltEpPlateWidStd.Where(p => p.PLT == "C2" && p.PROD_CD == second.Order.PROD_CD && p.TRIM_FL == second.Order.TRIM_FL && p.THK_MIN <= second.Order.ORD_THK && p.THK_MAX > second.Order.ORD_THK && p.WID_MIN <= tpf.ORD_WID && p.WID_MAX > tpf.ORD_WID && (p.STLGRD == "*" || p.STLGRD == second.Order.STLGRD) && p.PLTHK_MIN <= tSlab.THK && p.PLTHK_MAX > tSlab.THK).OrderByDescending(p => p.STLGRD).FirstOrDefault().WID_MARGIN_2 : 85;

                        ThisPlateWID = tpf.ORD_WID + Margin;
                    }
                }
                else
                {
                    // A plain plate uses the WID_MARGIN column; with ORD_WID 2000 and no matching
                    // row the result is 2085.
                    Margin = gltEpPlateWidStd.Where(p => p.PLT == "C2" && p.PROD_CD == tpf.Order.PROD_CD && p.TRIM_FL == tpf.Order.TRIM_FL && p.THK_MIN <= tpf.Order.ORD_THK && p.THK_MAX > tpf.Order.ORD_THK && p.WID_MIN <= tpf.Order.ORD_WID && p.WID_MAX > tpf.Order.ORD_WID && (p.STLGRD == "*" || p.STLGRD == tpf.Order.STLGRD) && p.PLTHK_MIN <= tSlab.THK && p.PLTHK_MAX > tSlab.THK).Count() > 0 ? gltEpPlateWidStd.Where(p => p.PLT == "C2" && p.PROD_CD == tpf.Order.PROD_CD && p.TRIM_FL == tpf.Order.TRIM_FL && p.THK_MIN <= tpf.Order.ORD_THK && p.THK_MAX > tpf.Order.ORD_THK && p.WID_MIN <= tpf.Order.ORD_WID && p.WID_MAX > tpf.Order.ORD_WID && (p.STLGRD == "*" || p.STLGRD == tpf.Order.STLGRD) && p.PLTHK_MIN <= tSlab.THK && p.PLTHK_MAX > tSlab.THK).OrderByDescending(p => p.STLGRD).FirstOrDefault().WID_MARGIN : 85;
                    ThisPlateWID = tpf.Order.ORD_WID + Margin;
                }


                // Only a strictly wider plate replaces RealWid and its margin.
                if (RealWid < ThisPlateWID)
                {
                    RealWid = ThisPlateWID;
                    
                    tpg.WID_MRGIN = Margin;
                }
                
            }


            // As in GetCalWid, the earliest CUST_DEL_TO_DATE is taken from CRU_PIEs_ACT.
            tpg.CUST_DEL_TO_DATE = tpg.CRU_PIEs_ACT.Min(p => p.Order.CUST_DEL_TO_DATE);
            
            return RealWid;
        }
        /// <summary>
        /// Maps null to an empty string; any other value goes through Convert.ToString.
        /// </summary>
        public static string ConvertToString(object str)
        {
            if (str == null)
                return string.Empty;
            else
                return Convert.ToString(str);
        }

        /// <summary>
        /// FP_SLAB_DES and EP_REQ_SLAB_D are generic type parameters here, so any pair of types can
        /// be passed, and the method copies public property values by matching name. A target
        /// property with no same-named source property keeps its default from the parameterless
        /// constructor. A matched pair must have an assignable type and a settable target, or
        /// SetValue fails.
        /// </summary>
        public static FP_SLAB_DES CopyToModel<FP_SLAB_DES, EP_REQ_SLAB_D>(EP_REQ_SLAB_D source)
        {
            FP_SLAB_DES target = default(FP_SLAB_DES);
            PropertyInfo[] fSourceArray = typeof(FP_SLAB_DES).GetProperties();
            PropertyInfo[] eSourceArray = typeof(EP_REQ_SLAB_D).GetProperties();

            // Activator.CreateInstance requires the target type to have a public parameterless
            // constructor.
            target = Activator.CreateInstance<FP_SLAB_DES>();

            // The outer loop runs over target properties and the inner loop searches the source
            // properties, so the cost is the product of the two property counts.
            for (int fs = 0; fs < fSourceArray.Length; fs++)
            {
                for (int es = 0; es < eSourceArray.Length; es++)
                {
                    if (fSourceArray[fs].Name == eSourceArray[es].Name)
                    {
                        fSourceArray[fs].SetValue(target, eSourceArray[es].GetValue(source, null), null);
                        // Stops at the first same-named source property, so each target property
                        // is set at most once.
                        break;
                    }
                }
            }
            return target;
        }

        /// <summary>
        /// A log4net logger named after this class, obtained through reflection on the declaring
        /// type.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private static SlabWidThkService SlabWTService = new SlabWidThkService();
        private static UseAlgorithm useAlgorithm = new UseAlgorithm();
        private static IList<TB_SLAB> gltSlab = new List<TB_SLAB>();
        private static IList<TB_SLAB> gltWidThkSlab = new List<TB_SLAB>();
        private static IList<BP_ORDER_ITEM> gltOrder = new List<BP_ORDER_ITEM>(); 
        private static IList<BP_ORDER_ITEM> gltCustOrder = new List<BP_ORDER_ITEM>();
        /// <summary>
        /// Every plate the pairing code in GetCalWid and GetCalWidALL resolves by PL_CD.
        /// </summary>
        private static List<TB_PLATE_FIC> glAllPlatePic= new List<TB_PLATE_FIC>();
        private static IList<EP_PLATELEN_M> gltPlateLen = new List<EP_PLATELEN_M>();
        private static IList<QP_TELMEREX_CHMC> gltChmc = new List<QP_TELMEREX_CHMC>();
        public static IList<EP_GRD_GROUP> gltEpGrdGrop = new List<EP_GRD_GROUP>();
        private static IList<QP_QLTY_MATR> gltQltyMatr = new List<QP_QLTY_MATR>();
        public static IList<TB_PLATE_FIC> gltPlateFic = new List<TB_PLATE_FIC>();
        public static IList<TB_CRU_PIE> gltCruPie = new List<TB_CRU_PIE>();
        public static IList<QP_QLTY_TECH> gltQpQltyTech = new List<QP_QLTY_TECH>();
        public static IList<EP_STD_CROP_LEN> gltEpStdCropLen = new List<EP_STD_CROP_LEN>();
        public static IList<EP_STD_CROP_LEN> gltEpStdCropLenTest = new List<EP_STD_CROP_LEN>();
        public static IList<EP_PLATELEN_M> gltEpPlatelenM = new List<EP_PLATELEN_M>();
        /// <summary>
        /// The width-standard rows that the margin lookups filter; while it is empty, every plate
        /// gets the default margin of 85.
        /// </summary>
        public static IList<EP_PLATEWID_STD> gltEpPlateWidStd = new List<EP_PLATEWID_STD>();
        public static IList<QP_STD_HEAD> gltQpStdHead = new List<QP_STD_HEAD>();
        public static IList<QP_PROD_RATIO> gltQpProdRatio = new List<QP_PROD_RATIO>();
        public static IList<EP_SLABDESIGN> gltEpSlabDesign = new List<EP_SLABDESIGN>();
        public static IList<SUBS_THICK_LIMIT> glSubsThickLimit = new List<SUBS_THICK_LIMIT>();
        public static IList<EP_ASROLL_LEN_STD> glEpAsrollLenStd = new List<EP_ASROLL_LEN_STD>();
        public static IList<SlabHandle.Enity.TB_PLATE_GRP> gltTbPlateGrp = new List<SlabHandle.Enity.TB_PLATE_GRP>();
        public static IList<SlabHandle.Enity.TB_PLATE_GRP> gltTbPlateUseGrp = new List<SlabHandle.Enity.TB_PLATE_GRP>();
        public static IList<SlabHandle.Enity.TB_PLATE_GRP> gltTbPlateGrp_T = new List<SlabHandle.Enity.TB_PLATE_GRP>();
        public static IList<SlabHandle.Enity.TB_PLATE_GRP> gltTbPlateMGrp = new List<SlabHandle.Enity.TB_PLATE_GRP>();
        public static TB_SLAB_INFO gltTbSlabInfo = new TB_SLAB_INFO();
        public static IList<TB_SLAB_DES> gltTbSlabDes = new List<TB_SLAB_DES>();
        public static IList<EP_FUR_SIZE_STD> glEpGurSizeStd = new List<EP_FUR_SIZE_STD>();
        public static IList<GP_THK_ADD> glEpThkAdd = new List<GP_THK_ADD>();
        public static IList<SlabHandle.Enity.FP_RHRSLT> gltHeatNo = new List<SlabHandle.Enity.FP_RHRSLT>();

        public static IList<CP_TELMEREX_CHMC_SL> glCpTelmerexChmcSl = new List<CP_TELMEREX_CHMC_SL>();

        public static IList<QP_QLTY_TECH_REPLACE> glQpQltyTechReplace = new List<QP_QLTY_TECH_REPLACE>();

        public static IList<EP_REQ_SLAB> glEpReqSlab = new List<EP_REQ_SLAB>();
        public static IList<EP_REQ_SLAB_D> glEpReqSlabD = new List<EP_REQ_SLAB_D>();


        public static IList<QP_QLTY_CHEM> glQpQltyChem = new List<QP_QLTY_CHEM>();
        public static IList<QP_CHEM_RSLT> glQpChemRslt = new List<QP_CHEM_RSLT>();

        /// <summary>
        /// Minimum lengths held as static decimals, starting at 0.
        /// </summary>
        public static decimal glIntC1MinLen = 0;
        public static decimal glIntC2MinLen = 0;
        public static decimal glIntC3MinLen = 0;


        public static IList<FP_SLAB_DES> glFbSlabDes = new List<FP_SLAB_DES>();
        public static IList<FP_SLAB_DES> glEbSlabDes = new List<FP_SLAB_DES>();
        public static IList<FP_SLAB_DES> glFbSlabDes_T = new List<FP_SLAB_DES>();
        public static IList<FP_TEST_SLAB_DES> glFbSlabDes_T_TEST = new List<FP_TEST_SLAB_DES>();
        public static IList<string> glLtPlate = new List<string>();
        public static IList<string> glLtPlateFilter = new List<string>();
        public static IList<string> glLtSlab = new List<string>();
        public static IList<string> glLtSlabBack = new List<string>();

        public static IList<GP_THK_ADD> gltGPTHKADD = new List<GP_THK_ADD>();

        public static IList<FP_CAD_INF> glFPCadInf = new List<FP_CAD_INF>();

        public static List<TB_PLATE_FIC> PlatePic = new List<TB_PLATE_FIC>();

        public static IList<YIElD_CONTROL> glYIElD_CONTROL = new List<YIElD_CONTROL>();
        public static IList<BP_FD_DATE> glBP_FD_DATE = new List<BP_FD_DATE>();
        public static IList<TB_APPOINT_ORDER> glTB_APPOINT_ORDER = new List<TB_APPOINT_ORDER>();
        public static IList<CP_MOVE_SLT> gCP_MOVE_SLT = new List<CP_MOVE_SLT>();

        //SPECIAL_VARIETIES特殊鑰種表
        private static IList<SPECIAL_VARIETIES> gltSPECIAL_VARIETIES = new List<SPECIAL_VARIETIES>();

        public static IList<string> ltNiLast = new List<string>();

        public static IList<TB_STLGRD_CHMC> glTB_STLGRD_CHMC = new List<TB_STLGRD_CHMC>();

        public static IList<AddPlateCount> glAddPlateCount = new List<AddPlateCount>();
        public static IList<BP_ORDER_ITEM> glLateOrd = new List<BP_ORDER_ITEM>();
        public static IList<string> gltStrNo = new List<string>();


        public static IList<ANGLE_WID_LIMIT> gltAngleWidLimit = new List<SlabHandle.Enity.ANGLE_WID_LIMIT>();

        public static IList<FB_SLAB_001> gLFB_SLAB_001 = new List<FB_SLAB_001>();

        /// <summary>
        /// Values are stored by string key; the dictionary starts empty.
        /// </summary>
        public static Dictionary<string, decimal> SUB_LACK = new Dictionary<string, decimal>();

       


        /// <summary>
        /// Captured once when the class is first initialized, so it does not change between calls.
        /// </summary>
        public static System.DateTime date = DateTime.Now;
        
        public static IList<string> ltSrdOrd = new List<string>();
        public static IList<string> ltSrdSlb = new List<string>();

        /// <summary>
        /// The field has the same name as its type TB_CNF_C2 and holds a single instance created at
        /// class initialization.
        /// </summary>
        public static TB_CNF_C2 TB_CNF_C2 = new TB_CNF_C2();
        
        public static IList<SlabHandle.Enity.TB_SLAB_STAT_C2> gltB_SLAB_STAT_C2s = new List<SlabHandle.Enity.TB_SLAB_STAT_C2>();
        

        public static IList<SlabHandle.Enity.FP_SLAB_ADD> gltFP_SLAB_ADD = new List<SlabHandle.Enity.FP_SLAB_ADD>();

        public static IList<TB_YIELD_CONTROL> gltYIELD_CONTROL = new List<TB_YIELD_CONTROL>();

        public static IList<TB_SLAB_ORD_SPE> gLTB_SLAB_ORD_SPE = new List<TB_SLAB_ORD_SPE>();

        public static IList<TB_BTF_STLGRD> gLTB_BTF_STLGRD = new List<TB_BTF_STLGRD>();

        public static IList<TB_ONLY_TYPE> gLTB_ONLY_TYPE = new List<TB_ONLY_TYPE>();

        public static IList<TB_YARD_SPE> gLTB_YARD_SPE = new List<TB_YARD_SPE>();


        public static IList<BP_ORDER_ITEM> gLOutOrder = new List<BP_ORDER_ITEM>();
        
        public static IList<BP_ORDER_ITEM> gLSpOrder = new List<BP_ORDER_ITEM>();

        /// <summary>
        /// Starts at 1, while backMode and Mode below start at 0.
        /// </summary>
        public static decimal ScaleLoss = 1;

        public static decimal backMode = 0;

        public static decimal Mode = 0;

        /// <summary>
        /// A private static object that can be used as a lock target; it is created once for the
        /// class.
        /// </summary>
        private static object lockObj = new object();

        public static IList<BP_ORDER_C2> bP_ORDER_C2s = new List<BP_ORDER_C2>();




    }
}
