/*
 * Runs the wide/heavy-plate matching end to end against the file database. Each test rebuilds
 * slabhandle.db from the schema and data/widthk.sql, makes any change to the data, starts the SOA
 * container and then calls reqBulkSlabSupersede. Its result is checked only through the returned
 * code and row counts read back afterwards. The assembly turns off test parallelization because
 * every test shares the one database file beside the test assembly.
 */
using Xunit;

namespace SlabHandle.Tests
{
    /// <summary>
    /// The wide/heavy-plate mill's matching, called as the README shows: the SOA objects started as
    /// Program does, then SlabWidThkControler.reqBulkSlabSupersede, on data/widthk.sql.
    /// </summary>
    public class WidThkJobTests
    {
        [Fact]
        public void PutsTheFittingOrdersOnTheFittingSlabs()
        {
            TestDatabase.Create("widthk");
            TestDatabase.StartSoa();

            // The code "1" is what a completed run returns here; the test with no settings row
            // expects "0".
            Assert.Equal("1", SlabWidThkControler.reqBulkSlabSupersede(string.Empty).code);

            // Counts every design row for the slab, including any SEQ "00" row, so slab 2340003001
            // ends with no designs at all.
            Assert.Equal(10, TestDatabase.Count("SELECT COUNT(*) FROM FP_SLAB_DES WHERE SLAB_NO = '2340001002'"));
            Assert.Equal(5, TestDatabase.Count("SELECT COUNT(*) FROM FP_SLAB_DES WHERE SLAB_NO = '2340001001'"));
            Assert.Equal(4, TestDatabase.Count("SELECT COUNT(*) FROM FP_SLAB_DES WHERE SLAB_NO = '2340002001'"));
            Assert.Equal(0, TestDatabase.Count("SELECT COUNT(*) FROM FP_SLAB_DES WHERE SLAB_NO = '2340003001'"));
            Assert.Equal(0, TestDatabase.Count("SELECT COUNT(*) FROM FP_SLAB_DES WHERE PLT <> 'C2'"));
            // Plates at the orders' sizes: six of OC00000001 (20 x 2500 x 12000) on two cuts.
            Assert.Equal(6, TestDatabase.Count("SELECT COUNT(*) FROM FP_SLAB_DES WHERE ORD_NO = 'OC00000001' AND SEQ <> '00' AND THK = 20 AND WID = 2500 AND LEN = 12000"));
            Assert.Equal(2, TestDatabase.Count("SELECT COUNT(*) FROM FP_SLAB_DES WHERE ORD_NO = 'OC00000003' AND SEQ <> '00' AND THK = 30 AND WID = 2600 AND LEN = 9000"));
            // Four status rows, although only three of the slabs received designs.
            Assert.Equal(4, TestDatabase.Count("SELECT COUNT(*) FROM TB_SLAB_STAT_C2"));
        }

        [Fact]
        public void AFailedHistoryWriteLeavesNeitherTheDesignsNorTheirNotices()
        {
            TestDatabase.Create("widthk");
            // Dropping the history table makes the history write fail. The return code is not
            // checked; only the absence of both design and notice rows shows they are saved or
            // lost together.
            TestDatabase.Execute("DROP TABLE FP_SLAB_DES_HIS");
            TestDatabase.StartSoa();

            SlabWidThkControler.reqBulkSlabSupersede(string.Empty);

            Assert.Equal(0, TestDatabase.Count("SELECT COUNT(*) FROM FP_SLAB_DES"));
            Assert.Equal(0, TestDatabase.Count("SELECT COUNT(*) FROM TBDIPDO"));
        }

        [Fact]
        public void WithoutItsSettingsRowTheRunLogsAndSavesNothing()
        {
            TestDatabase.Create("widthk");
            // With TB_CNF_C2 emptied there is no settings row.
            TestDatabase.Execute("DELETE FROM TB_CNF_C2");
            TestDatabase.StartSoa();

            Assert.Equal("0", SlabWidThkControler.reqBulkSlabSupersede(string.Empty).code);

            Assert.Equal(0, TestDatabase.Count("SELECT COUNT(*) FROM FP_SLAB_DES"));
            Assert.Equal(0, TestDatabase.Count("SELECT COUNT(*) FROM TB_SLAB_STAT_C2"));
        }
    }
}
