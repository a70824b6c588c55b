/*
 * Each test exercises one SlabCoilControler rule by filling its static fields and lists with small
 * hand-made rows, calling one method, and reading back the static state or the return value. Some
 * fields are private, so they are set through TestDatabase.SetPrivate, and the private
 * GetBackGroup is reached by reflection. The state is static and shared between tests, so each
 * test assigns every field its call reads before calling. Results are read from glFbSlabDes_T,
 * gltTbPlateGrp, SUB_LACK, a group's RATE, or a returned bool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SlabHandle.Enity;
using Xunit;

namespace SlabHandle.Tests
{
    /// <summary>Rules the plate-coil matching rests on, each through the controller's own code.</summary>
    public class CoilRuleTests
    {
        /// <summary>
        /// A design row of slab S1 for order O1-001, always with SEQ "00". The cut and block
        /// numbers are the caller's; BLOCK_SEQ "00" marks the rolled piece, and the other blocks
        /// are its parts.
        /// </summary>
        private static FP_SLAB_DES Row(string cut, string block, decimal len) =>
            new FP_SLAB_DES { SLAB_NO = "S1", SLAB_CUT_SEQ = cut, BLOCK_SEQ = block, SEQ = "00", ORD_NO = "O1", ORD_ITEM = "001", LEN = len };

        /// <summary>
        /// A 200 x 2000 Q235B slab whose remaining length is the only value the tests change. In
        /// the first fact it becomes the leftover row's SLAB_LEN.
        /// </summary>
        private static TB_SLAB Slab(decimal remLen) =>
            new TB_SLAB { SLAB_NO = "S1", STLGRD = "Q235B", THK = 200, WID = 2000, REM_LEN = remLen, REM_WGT = 1 };

        [Fact]
        public void DesignRowsKeepAHeadCropShorterThanItsMotherSlabsAndRecordTheLeftover()
        {
            // AddLen is static, so it is set here again; the theory below shows that a different
            // value can drop rows that pass at 20.
            SlabCoilControler.AddLen = 20;
            SlabCoilControler.glFbSlabDes_T = new List<FP_SLAB_DES>
            {
                Row("01", "00", 80000), Row("01", "01", 150), Row("01", "02", 48000), Row("01", "03", 30000), Row("01", "04", 150),
            };
            int cut = 1;

            // Five rows go in and six come out: every input row is kept, and one row is appended
            // for the slab's unused 200.
            SlabCoilControler.FilterSlabDesInfo(Slab(200), ref cut);

            Assert.Equal(6, SlabCoilControler.glFbSlabDes_T.Count);
            FP_SLAB_DES leftover = SlabCoilControler.glFbSlabDes_T.Last();
            // The leftover opens cut "02", after the rows' cut "01". It keeps the order number and
            // takes the slab's REM_LEN of 200 as its length.
            Assert.Equal(("02", "00", "00", 200m, "O1"), (leftover.SLAB_CUT_SEQ, leftover.BLOCK_SEQ, leftover.SEQ, leftover.SLAB_LEN, leftover.ORD_NO));
        }

        [Theory]
        [InlineData(20, 30000, 48000, 89000)]   // a mother slab shorter than the next one
        [InlineData(20, 48000, 30000, 89200)]   // a rolled piece of 89200 or more
        [InlineData(50, 48000, 30000, 80000)]   // the joining pass leaves more than 300 over
        public void DesignRowsAreDroppedWhenARuleFails(decimal addLen, decimal first, decimal second, decimal rolled)
        {
            SlabCoilControler.AddLen = addLen;
            SlabCoilControler.glFbSlabDes_T = new List<FP_SLAB_DES>
            {
                Row("01", "00", rolled), Row("01", "01", 150), Row("01", "02", first), Row("01", "03", second),
            };
            int cut = 1;

            // The remaining length of 400 would give a leftover row, but the list must end empty,
            // so a failed rule removes the whole design, not just one row.
            SlabCoilControler.FilterSlabDesInfo(Slab(400), ref cut);

            Assert.Empty(SlabCoilControler.glFbSlabDes_T);
        }

        [Theory]
        [InlineData(12000, 8)]   // plates at the order length: the head and tail crops don't count
        [InlineData(11000, 0)]   // a plate off its fixed-length order's length drops the design
        public void AFixedLengthOrderKeepsItsDesignOnlyWithPlatesAtItsLength(decimal secondPlate, int rowsKept)
        {
            FP_SLAB_DES Piece(string block, string seq, decimal len, string position) =>
                new FP_SLAB_DES { SLAB_NO = "S1", SLAB_CUT_SEQ = "01", BLOCK_SEQ = block, SEQ = seq, ORD_NO = "O1", ORD_ITEM = "001", LEN = len, POSITION_TYPE = position };
            // SIZE_KND "01" with ORD_LEN 12000 makes O1-001 the fixed-length order that the plates
            // are checked against.
            TestDatabase.SetPrivate<SlabCoilControler>("gltOrder", new List<BP_ORDER_ITEM> { new BP_ORDER_ITEM { ORD_NO = "O1", ORD_ITEM = "001", SIZE_KND = "01", ORD_LEN = 12000 } });
            SlabCoilControler.AddLen = 20;
            SlabCoilControler.glFbSlabDes_T = new List<FP_SLAB_DES>
            {
                Row("01", "00", 30000), Row("01", "01", 150), Piece("01", "01", 50, ""), Row("01", "02", 24100),
                Piece("02", "01", 12000, "L"), Piece("02", "02", secondPlate, "L"), Row("01", "03", 150), Piece("03", "01", 50, ""),
            };
            int cut = 1;

            // A remaining length of 0 gives no leftover row, so a kept design stays at exactly its
            // eight rows.
            SlabCoilControler.FilterSlabDesInfo(Slab(0), ref cut);

            Assert.Equal(rowsKept, SlabCoilControler.glFbSlabDes_T.Count);
        }

        [Theory]
        [InlineData("NO HEAD", "Y", "Q345B", true)]    // no standard header row: passes, as a missing name does
        [InlineData("GB/T 1591", "Y", "Q345B", true)]  // a class-Y order is exempt
        [InlineData("GB/T 1591", "Y", "Q960-1", false)] // but not one of the listed grades; its null UST_FL counts as no flag
        public void HeadAndTailPiecesAreCheckedByStandardClassAndGrade(string stdspec, string classCd, string grade, bool exempt)
        {
            // The list holds only GB/T 1591, so an order with standard "NO HEAD" finds no header
            // row.
            SlabCoilControler.gltQpStdHead = new List<QP_STD_HEAD> { new QP_STD_HEAD { STDSPEC = "GB/T 1591", STDSPEC_YY = "2018", STDSPEC_NAME_ENG = "High strength low alloy structural steels" } };
            // The chemistry row is given the order's own grade in both fields, so only the grade
            // value differs between cases.
            TestDatabase.SetPrivate<SlabCoilControler>("gltChmc", new List<QP_TELMEREX_CHMC> { new QP_TELMEREX_CHMC { STLGRD = grade, STEEL_GRD_DETAIL = grade } });
            var order = new BP_ORDER_ITEM { ORD_NO = "OA00000001", STDSPEC = stdspec, STDSPEC_YY = "2018", STD_DET_CLASS_CD = classCd, STLGRD = grade, ENDUSE_CD = "A01", ORD_THK = 10 };

            // The slab's grade detail and OVER_FL stay fixed, so the result turns only on the
            // order's standard and grade.
            Assert.Equal(exempt, SlabCoilControler.ChkHeadTail(order, new TB_SLAB { STEEL_GRD_DETAIL = "Q345B", OVER_FL = "3" }));
        }

        [Fact]
        public void ARehungCutBelow12ThickLeavesOutAShortPlateAtTheLongNarrowRowsMinimum()
        {
            var order = new BP_ORDER_ITEM { ORD_NO = "O1", ORD_ITEM = "001", SIZE_KND = "02", ORD_LEN = 12000, ORD_LEN_MIN = 11000, CUST_DEL_TO_DATE = "20301231", STLGRD = "Q235B" };
            TestDatabase.SetPrivate<SlabCoilControler>("glAllPlatePic", new List<TB_PLATE_FIC> { new TB_PLATE_FIC { ORD_NO = "O1", ORD_ITEM = "001", ORD_THK = 11, ORD_WID = 1800, ORD_LEN = 12000, Order = order } });
            // For Q235B 11 x 1800 the long-narrow row's minimum is 8000, which is exactly the
            // first plate's length.
            SlabCoilControler.gltEpPlatelenM = new List<EP_PLATELEN_M> { new EP_PLATELEN_M { STLGRD = "Q235B", THK = 11, WID = 1800, MINI = 8000, MAXI = 9000 } };
            // Emptied first, so Single below sees only the group that this call builds.
            SlabCoilControler.gltTbPlateGrp = new List<TB_PLATE_GRP>();
            FP_SLAB_DES Plate(string block, string seq, decimal len) =>
                new FP_SLAB_DES { SLAB_CUT_SEQ = "01", BLOCK_SEQ = block, SEQ = seq, ORD_NO = "O1", ORD_ITEM = "001", STLGRD = "Q235B", THK = 11, WID = 1800, LEN = len };
            // The "00"/"00" row is the 30000 mother piece; the other three are plates of 8000,
            // 10500 and 12000.
            var rows = new List<FP_SLAB_DES> { Plate("00", "00", 30000), Plate("01", "01", 8000), Plate("01", "02", 10500), Plate("01", "03", 12000) };

            // The arguments are the rows and the cut sequence "01" that they all carry.
            typeof(SlabCoilControler).GetMethod("GetBackGroup", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, new object[] { rows, "01" });

            Assert.Equal(new decimal[] { 10500, 12000 }, SlabCoilControler.gltTbPlateGrp.Single().CRU_PIEs.Select(p => p.ORD_LEN));
        }

        [Fact]
        public void EachRangedPlateOfATwoCoilCutTakesItsOwnLengthOffItsOrdersShortfall()
        {
            BP_ORDER_ITEM Order(string no) => new BP_ORDER_ITEM { ORD_NO = no, ORD_ITEM = "001", SIZE_KND = "02", ORD_LEN = 9000, ORD_LEN_MIN = 8000, ORD_LEN_MAX = 9000, STLGRD = "Q235B" };
            TB_PLATE_FIC Piece(BP_ORDER_ITEM o, decimal len) => new TB_PLATE_FIC { PL_CD = o.ORD_NO, ORD_NO = o.ORD_NO, ORD_ITEM = "001", ORD_THK = 11, ORD_WID = 1800, ORD_LEN = len, Order = o };
            BP_ORDER_ITEM o1 = Order("O1"), o2 = Order("O2");
            TestDatabase.SetPrivate<SlabCoilControler>("gltOrder", new List<BP_ORDER_ITEM> { o1, o2 });
            TestDatabase.SetPrivate<SlabCoilControler>("gltQltyMatr", new List<QP_QLTY_MATR> { new QP_QLTY_MATR { ORD_NO = "O1", ORD_ITEM = "001" }, new QP_QLTY_MATR { ORD_NO = "O2", ORD_ITEM = "001" } });
            // Shortfalls are keyed as ORD_NO-ORD_ITEM and start at 1000 each. The expected -100
            // shows a shortfall may drop below zero.
            SlabCoilControler.SUB_LACK = new Dictionary<string, decimal> { ["O1-001"] = 1000, ["O2-001"] = 1000 };
            SlabCoilControler.glFbSlabDes_T = new List<FP_SLAB_DES>();
            var pieces = new List<TB_PLATE_FIC> { Piece(o1, 8200), Piece(o2, 9000) };
            // Both pieces sit in M_INFO_1 and M_INFO_2 has none, so all plates come from the first
            // coil. CAL_WID 1850 matches the slab's width.
            var tpg = new TB_PLATE_GRP { CAL_THK = 11, CAL_WID = 1850, CRU_PIEs_ACT = pieces, M_INFO_1 = new TB_M_INFO { M_CRU_PIEs_ACT = pieces.ToList() }, M_INFO_2 = new TB_M_INFO { M_CRU_PIEs_ACT = new List<TB_PLATE_FIC>() } };
            int cut = 0;

            SlabCoilControler.SetCutSlabInfoDouble(tpg, new TB_SLAB { SLAB_NO = "S1", THK = 200, WID = 1850, ORG_WID = 1850, LEN = 9000, WGT = 26 }, ref cut);

            // 8200 - 8000 + 100 off O1, 9000 - 8000 + 100 off O2.
            Assert.Equal((700m, -100m), (SlabCoilControler.SUB_LACK["O1-001"], SlabCoilControler.SUB_LACK["O2-001"]));
        }

        [Fact]
        public void TheSlabLengthStandardOfTheSlabsOwnGradeComesBeforeTheWildcardRow()
        {
            MES.Interface.EP_SLABLEN_STD Std(string grade, decimal lenMin) => new MES.Interface.EP_SLABLEN_STD
            {
                PLT = "C1", PROD_CD = "PP", SLAB_THK_MAX = 200, SLAB_WID_MIN = 1000, SLAB_WID_MAX = 2500, PROD_THK_MIN = 1, PROD_THK_MAX = 50, STLGRD = grade, SLAB_LEN_MIN = lenMin,
            };
            // A 9100 slab against a 9000 design length and an 8800 order piece.
            TB_SLAB slab = Slab(9100);
            slab.XY_FLG = "0";
            TestDatabase.SetPrivate<SlabCoilControler>("gltMedSlab", new List<TB_SLAB> { slab });
            // The wildcard row comes first, so a match by list order would take its 20000 minimum,
            // which the 9000 slab length falls short of. The expected rate shows the Q235B row's
            // 1000 is used instead.
            SlabCoilControler.glEpSlabLenStd = new List<MES.Interface.EP_SLABLEN_STD> { Std("*", 20000), Std("Q235B", 1000) };
            var order = new BP_ORDER_ITEM { STLGRD = "Q235B", PROD_CD = "PP", ORD_THK = 20, ORD_WID = 1900 };
            var tpg = new TB_PLATE_GRP { THK = 20, SLAB_LEN = 9000, SLAB_WID = 2000, CRU_PIEs_TMP = new List<TB_PLATE_FIC> { new TB_PLATE_FIC { Order = order, STLGRD = "Q235B", ORD_WID = 1900, ORD_LEN = 8800 } } };

            SlabCoilControler.ChkLenCCL(tpg, slab);

            // With the Q235B row's minimum length, the design that leaves 100 of the slab is rated 2.
            Assert.Equal(2, tpg.RATE);
        }

        [Fact]
        public void PlatePiecesAreGroupedBySizeToleranceGradeAndUrgency()
        {
            // ORD_NO joins width and date, so the two "later" pieces share one order while "soon"
            // and "narrow" each have their own.
            BP_ORDER_ITEM Order(decimal wid, string due) => new BP_ORDER_ITEM
            {
                ORD_NO = "O" + wid + due, ORD_ITEM = "001", STLGRD = "Q235B", STDSPEC = "GB/T 700", XY_FLG = "0", VAC_FLG = "0",
                SIZE_KND = "02", ORD_THK = 11, ORD_WID = wid, THK_TOL_MIN = -0.3m, THK_TOL_MAX = 0.3m, CUST_DEL_TO_DATE = due,
            };
            TB_PLATE_FIC Piece(BP_ORDER_ITEM o) => new TB_PLATE_FIC { Order = o, STLGRD = o.STLGRD, ORD_THK = o.ORD_THK, ORD_WID = o.ORD_WID };
            var later = Order(1800, "20301231");
            // Due today, whatever day the test runs, so it counts as urgent. The fixed future date
            // keeps the others not urgent.
            var soon = Order(1800, DateTime.Now.ToString("yyyyMMdd"));
            var narrow = Order(1500, "20301231");

            SlabCoilControler.SetAllGroup(new List<TB_PLATE_FIC> { Piece(later), Piece(later), Piece(soon), Piece(narrow) });

            var groups = SlabCoilControler.gltTbPlateGrp;
            // Three groups: the two "later" pieces together, "soon" apart because of urgency, and
            // "narrow" apart because of width.
            Assert.Equal(3, groups.Count);
            TB_PLATE_GRP first = groups[0];
            // THK_MIN and THK_MAX are the order's 11 plus its tolerances of -0.3 and +0.3, giving
            // 10.7 and 11.3.
            Assert.Equal((2, 1800m, 10.7m, 11.3m, "0"), (first.CRU_PIEs.Count, first.WID, first.THK_MIN, first.THK_MAX, first.DEL_FLG));
            Assert.Equal("1", groups.Single(g => g.CRU_PIEs[0].Order == soon).DEL_FLG);
        }

        [Theory]
        [InlineData(1800, true)]   // 1800 + 63 margin lies within 1500..2300
        [InlineData(2250, false)]  // 2250 + 63 is wider than the design allows
        public void AnOrderFitsTheSlabDesignWidthWithItsMargin(decimal wid, bool fits)
        {
            // The only width design row for C1 gives 1500 to 2300. 1800 + 63 = 1863 fits; 2250 +
            // 63 = 2313 exceeds 2300.
            SlabCoilControler.gltEpSlabDesign = new List<EP_SLABDESIGN> { new EP_SLABDESIGN { PLT = "C1", APLY_ITEM = "SLABDESIGN001", MINI = 1500, MAXI = 2300 } };
            // Emptied so that no plate-width standard enters the check.
            SlabCoilControler.gltEpPlateWidStd = new List<EP_PLATEWID_STD>();

            Assert.Equal(fits, SlabCoilControler.ChkBroad(new BP_ORDER_ITEM { ORD_WID = wid, PROD_CD = "PP" }, Slab(9000)));
        }
    }
}
