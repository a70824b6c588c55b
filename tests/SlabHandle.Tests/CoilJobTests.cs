using Xunit;

namespace SlabHandle.Tests
{
    /// <summary>The program's job: the plate-coil mill's matching on data/coil.sql.</summary>
    public class CoilJobTests
    {
        [Fact]
        public void PutsTheFittingOrdersOnTheFittingSlabOnly()
        {
            TestDatabase.Create("coil");

            var (exitCode, output) = TestDatabase.RunProgram("C100000101");

            Assert.Equal(1, exitCode);
            // C100000401 is planned for another mill; the yard and order exclusions drop
            // C100000301 and OA00000005.
            Assert.Contains("板坯数：3", output);
            Assert.Contains("订单数：5", output);
            Assert.Contains("二次排除后板坯数：2", output);
            Assert.Contains("二次排除后订单数：4", output);
            // OA00000004's customer date is not a number: logged, and the other orders go on.
            Assert.Contains("The input string 'SOON' was not in a correct format", output);
            // 64 + 80 + 53 pieces: the orders' lacking weight over their plate weights.
            Assert.Contains("钢板数：197", output);
            Assert.Contains("存储数据结束", output);

            Assert.Equal(0, TestDatabase.Count("SELECT COUNT(*) FROM FP_SLAB_DES WHERE SLAB_NO <> 'C100000101'"));
            Assert.Equal(0, TestDatabase.Count("SELECT COUNT(*) FROM FP_SLAB_DES WHERE ORD_NO IN ('OA00000004', 'OA00000005')"));
            Assert.Equal(0, TestDatabase.Count("SELECT COUNT(*) FROM FP_SLAB_DES WHERE PLT <> 'C1'"));
            // The plates are cut at the orders' sizes: 11 x 1800, 12000 or 10000 long.
            Assert.True(TestDatabase.Count("SELECT COUNT(*) FROM FP_SLAB_DES WHERE SLAB_NO = 'C100000101' AND SEQ <> '00' AND BLOCK_SEQ <> '00' AND THK = 11 AND WID = 1800 AND ((ORD_NO = 'OA00000003' AND LEN = 12000) OR (ORD_NO = 'OA00000001' AND LEN = 10000))") >= 8);
            // The cuts share out the slab: their weights add up to the slab's 28.574 t.
            Assert.Equal(28574, TestDatabase.Count("SELECT CAST(ROUND(SUM(SLAB_WGT) * 1000) AS INTEGER) FROM FP_SLAB_DES WHERE SLAB_NO = 'C100000101' AND BLOCK_SEQ = '00' AND SEQ = '00'"));
            Assert.Equal(2, TestDatabase.Count("SELECT COUNT(*) FROM TB_SLAB_STAT_C1"));
            Assert.Equal(1, TestDatabase.Count("SELECT COUNT(*) FROM TBDIPDO WHERE DATA LIKE '%C100000101%'"));
            // Two slabs and four orders are too few for the order rows.
            Assert.Equal(0, TestDatabase.Count("SELECT COUNT(*) FROM BP_ORDER_C1"));
        }

        [Fact]
        public void AFailedHistoryWriteLeavesNeitherTheDesignNorItsNotice()
        {
            TestDatabase.Create("coil");
            TestDatabase.Execute("DROP TABLE FP_SLAB_DES_HIS");

            TestDatabase.RunProgram("C100000101");

            Assert.Equal(0, TestDatabase.Count("SELECT COUNT(*) FROM FP_SLAB_DES"));
            Assert.Equal(0, TestDatabase.Count("SELECT COUNT(*) FROM TBDIPDO"));
        }

        [Fact]
        public void ThickOrdersGoOnTheFittingSlabsThroughFlatRolledGroups()
        {
            TestDatabase.Create("flat");

            var (exitCode, output) = TestDatabase.RunProgram("C200000101");

            Assert.Equal(1, exitCode);
            Assert.Contains("卷扎分组数0", output);
            Assert.True(TestDatabase.Count("SELECT COUNT(*) FROM FP_SLAB_DES WHERE SLAB_NO = 'C200000101' AND SEQ <> '00'") >= 2);
            Assert.True(TestDatabase.Count("SELECT COUNT(*) FROM FP_SLAB_DES WHERE SLAB_NO = 'C200000201' AND SEQ <> '00'") >= 2);
            Assert.Equal(0, TestDatabase.Count("SELECT COUNT(*) FROM FP_SLAB_DES WHERE SLAB_NO = 'C200000301' OR PLT <> 'C1'"));
            // Every plate is at its order's thickness and width, within its length range.
            Assert.Equal(0, TestDatabase.Count("SELECT COUNT(*) FROM FP_SLAB_DES d JOIN BP_ORDER_ITEM o ON o.ORD_NO = d.ORD_NO WHERE d.SEQ <> '00' AND NOT (d.THK = o.ORD_THK AND d.WID = o.ORD_WID AND d.LEN BETWEEN o.ORD_LEN_MIN AND o.ORD_LEN_MAX)"));
            Assert.Equal(3, TestDatabase.Count("SELECT COUNT(*) FROM TB_SLAB_STAT_C1"));
        }

        [Fact]
        public void MoreThanTenSlabsAndOrdersWriteAnOrderRowForEachOrderKept()
        {
            TestDatabase.Create("coil");
            // Ten more slabs of a grade no order asks for, and ten more orders with no usable date.
            var sql = new System.Text.StringBuilder("CREATE TEMP TABLE s AS SELECT * FROM FP_SLAB WHERE SLAB_NO = 'C100000201';"
                + "CREATE TEMP TABLE o AS SELECT * FROM BP_ORDER_ITEM WHERE ORD_NO = 'OA00000004';"
                + "CREATE TEMP TABLE p AS SELECT * FROM CP_PRC WHERE ORD_NO = 'OA00000004';");
            for (int i = 10; i < 20; i++)
                sql.Append($"UPDATE s SET SLAB_NO = 'C1000099{i}'; INSERT INTO FP_SLAB SELECT * FROM s; UPDATE o SET ORD_NO = 'OA000099{i}'; INSERT INTO BP_ORDER_ITEM SELECT * FROM o; UPDATE p SET ORD_NO = 'OA000099{i}'; INSERT INTO CP_PRC SELECT * FROM p;");
            TestDatabase.Execute(sql.ToString());

            var (_, output) = TestDatabase.RunProgram("C100000101");

            Assert.Contains("二次排除后订单数：14", output);
            Assert.Equal(14, TestDatabase.Count("SELECT COUNT(*) FROM BP_ORDER_C1"));
            Assert.Equal(0, TestDatabase.Count("SELECT COUNT(*) FROM BP_ORDER_C1 WHERE ORD_NO = 'OA00000005'"));
        }
    }
}
