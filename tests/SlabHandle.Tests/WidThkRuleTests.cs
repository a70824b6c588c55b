/*
 * Calls the controller's static helpers one at a time on in-memory lists, so no database is read.
 * Public static lists are assigned directly, and private ones through SetPrivate by reflection.
 * These fields are static and outlive each test, so every test assigns each list its helper reads
 * before calling it. Each helper's effect is then read back from its return value or from
 * glFbSlabDes_T.
 */
using System.Collections.Generic;
using System.Linq;
using SlabHandle.Enity;
using Xunit;

namespace SlabHandle.Tests
{
    /// <summary>Rules the wide/heavy-plate matching rests on, each through the controller's own code.</summary>
    public class WidThkRuleTests
    {
        [Fact]
        public void APieceAcrossTheWidthAndASideBySidePairAreLaidOutOneAfterTheOther()
        {
            var order = new BP_ORDER_ITEM { ORD_NO = "O1", ORD_ITEM = "001", STLGRD = "Q345B", ORD_THK = 20, ORD_WID = 1500, ORD_LEN = 6000, SIZE_KND = "01" };
            TB_PLATE_FIC Piece(string plCd, decimal len) => new TB_PLATE_FIC { PL_CD = plCd, PL_GRP_NO = "G1", ORD_NO = "O1", ORD_ITEM = "001", STLGRD = "Q345B", ORD_THK = 20, ORD_WID = 1500, ORD_LEN = len, Order = order, OVER_FLG = "0" };
            // The pieces whose codes the pair lists in PL_CDs.
            TestDatabase.SetPrivate<SlabWidThkControler>("glAllPlatePic", new List<TB_PLATE_FIC> { Piece("1", 6000), Piece("2", 6000) });
            // Gives Q345B a sample length of 500 for any thickness from 0 to 100.
            TestDatabase.SetPrivate<SlabWidThkControler>("gltQltyMatr", new List<QP_QLTY_MATR> { new QP_QLTY_MATR { STLGRD = "Q345B", MIN_THK = 0, MAX_THK = 100, SMP_LOT_UNIT = "C", SMP_LEN = 500 } });
            SlabWidThkControler.gltEpPlatelenM = new List<EP_PLATELEN_M>();
            SlabWidThkControler.glEpReqSlabD = new List<EP_REQ_SLAB_D>();
            SlabWidThkControler.glFbSlabDes_T = new List<FP_SLAB_DES>();
            TB_PLATE_FIC pair = Piece("3", 6000);
            pair.PL_CDs = new List<string> { "1", "2" };
            // The first piece has no code list and PL_CD "0"; it takes a 500 sample length.
            var tpg = new TB_PLATE_GRP { CAL_THK = 20, CAL_WID = 3100, HEAD_LEN = 100, WID_MRGIN = 50, CRU_PIEs_ACT = new List<TB_PLATE_FIC> { Piece("0", 5000), pair } };
            // SetCutSlabInfo takes the cut counter by ref, starting from 0.
            int cut = 0;

            SlabWidThkControler.SetCutSlabInfo(tpg, new TB_SLAB { SLAB_NO = "S1", STLGRD = "Q345B", THK = 250, WID = 3200, LEN = 3000, WGT = 18 }, ref cut);

            // Keeps only the pair's pieces. The 5000 piece and the SEQ "00" row are left out.
            List<FP_SLAB_DES> halves = SlabWidThkControler.glFbSlabDes_T.Where(d => d.SEQ != "00" && d.LEN == 6000).ToList();
            // 100 head length, plus the 5000 piece, plus its 500 sample, gives 5600. Both pieces
            // of the pair start at that same X, so they lie side by side.
            Assert.Equal(new decimal[] { 5600, 5600 }, halves.Select(d => d.POSITION_X));
        }

        [Theory]
        [InlineData("0", 20, "LF", true)]    // a thick ultrasonic-tested order needs a vacuum slab
        [InlineData("1", 20, "LF", false)]   // ... which this slab is
        [InlineData("0", 14, "BH", true)]    // a vacuum-degassed route needs one too
        [InlineData("0", 14, "LF", false)]
        public void AnOrderThatNeedsAVacuumSlabRefusesOthers(string slabVac, decimal ordThk, string route, bool refused)
        {
            // The header matches the order by STDSPEC and STDSPEC_YY.
            SlabWidThkControler.gltQpStdHead = new List<QP_STD_HEAD> { new QP_STD_HEAD { STDSPEC = "GB/T 1591", STDSPEC_YY = "2018" } };
            // The route is looked up by order number and item, and MLT_PROC_CD carries the BH or
            // LF case.
            SlabWidThkControler.gltQpQltyTech = new List<QP_QLTY_TECH> { new QP_QLTY_TECH { ORD_NO = "O1", ORD_ITEM = "001", MLT_PROC_CD = route } };
            var order = new BP_ORDER_ITEM { ORD_NO = "O1", ORD_ITEM = "001", ORD_KND = "A", UST_FL = "GK21", ORD_THK = ordThk, STDSPEC = "GB/T 1591", STDSPEC_YY = "2018", STLGRD = "Q345B" };
            var slab = new TB_SLAB { SLAB_NO = "S1", STLGRD = "Q345B", OVER_FL = "0", VAC_FLG = slabVac };

            // ChkVacuum returns true when the slab is refused. A slab with VAC_FLG "1" passes even
            // the thick LF order.
            Assert.Equal(refused, SlabWidThkControler.ChkVacuum(order, slab));
        }

        [Theory]
        [InlineData("S45C", false)]     // S45C and S50C are refused only from 200 thick
        [InlineData("SM490A", true)]    // other grades from 80
        public void AThickOrderRefusesHeadAndTailPiecesByItsGradesThicknessLimit(string grade, bool refused)
        {
            SlabWidThkControler.gltQpStdHead = new List<QP_STD_HEAD> { new QP_STD_HEAD { STDSPEC = "JIS G4051", STDSPEC_YY = "2016", STDSPEC_NAME_ENG = "Carbon steels for machine structural use" } };
            // The order is 100 thick, between the two limits of 80 and 200. So only the
            // other-grade case crosses its limit.
            var order = new BP_ORDER_ITEM { ORD_NO = "O1", ORD_ITEM = "001", UST_FL = "X", ORD_THK = 100, STDSPEC = "JIS G4051", STDSPEC_YY = "2016", STDSPEC_STLGRD = grade, STLGRD = grade };

            // Returns true when the slab is refused.
            Assert.Equal(refused, SlabWidThkControler.ChkHeadTail(order, new TB_SLAB { SLAB_NO = "S1", STLGRD = grade, STEEL_GRD_DETAIL = grade, OVER_FL = "2" }));
        }

        [Theory]
        [InlineData(10.0, 30000, true)]    // yield 10 t of 13.72 t, rolled within 40000
        [InlineData(9.0, 30000, false)]    // yield 65%: the plan is dropped
        [InlineData(10.0, 45000, false)]   // rolled longer than the standard allows
        public void APlanIsKeptOnlyWithEnoughYieldAndARollableLength(decimal plateWgt, decimal rolledLen, bool kept)
        {
            // Cleared so that a value left by another test does not carry over.
            SlabWidThkControler.backMode = 0;
            // One standard row covers C2, any grade, thickness 0 to 100 and width 0 to 5000, so
            // the 20 x 2560 rolled row falls within it.
            SlabWidThkControler.glEpAsrollLenStd = new List<EP_ASROLL_LEN_STD>
            {
                new EP_ASROLL_LEN_STD { PLT = "C2", STLGRD = "*", THK_MIN = 0, THK_MAX = 100, ASROLL_WID_MIN = 0, ASROLL_WID_MAX = 5000, ASROLL_LEN_MAX = 40000 },
            };
            SlabWidThkControler.glFbSlabDes_T = new List<FP_SLAB_DES>
            {
                new FP_SLAB_DES { SLAB_NO = "S1", SLAB_CUT_SEQ = "01", BLOCK_SEQ = "00", SEQ = "00", THK = 20, WID = 2560, LEN = rolledLen, SLAB_LEN = 3800 },
                new FP_SLAB_DES { SLAB_NO = "S1", SLAB_CUT_SEQ = "01", BLOCK_SEQ = "01", SEQ = "01", THK = 20, WID = 2500, LEN = 12000, WGT = plateWgt },
            };
            // The slab weight of 13.722 is the yield base: 10 / 13.722 is about 72.9%, and 9 /
            // 13.722 about 65.6%.
            var slab = new TB_SLAB { SLAB_NO = "S1", STLGRD = "Q235B", THK = 230, WID = 2000, LEN = 3800, WGT = 13.722m, REM_LEN = 0 };
            // Cut 1 matches the rows' SLAB_CUT_SEQ "01".
            int cut = 1;

            SlabWidThkControler.FilterSlabDesInfo(slab, ref cut);

            // A kept plan keeps both its rows, while a dropped plan loses both the SEQ "00" row
            // and the plate.
            Assert.Equal(kept ? 2 : 0, SlabWidThkControler.glFbSlabDes_T.Count);
        }
    }
}
