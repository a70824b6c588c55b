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
        }
    }
}
