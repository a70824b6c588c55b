using System.IO;
using System.Linq;
using Xunit;

namespace SlabHandle.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void StartsOnAMissingDatabaseAndMakesItFromTheSchema()
        {
            TestDatabase.Create(null);

            var (exitCode, output) = TestDatabase.RunProgram("C100000101");

            Assert.Contains("SOA ServiceHost startuped", output);
            Assert.Contains("板卷厂余坯匹配开始", output);
            // The empty database has no TB_CNF_C1 row: BulkSlabSup logs the error and passes it
            // on, and reqBulkSlabSupersede answers code "0".
            Assert.Contains("BulkSlabSup 报错", output);
            Assert.Equal(0, exitCode);
            Assert.True(File.Exists(TestDatabase.DbPath));
        }

        [Fact]
        public void TheSurplusSlabQueryRunsOnTheStartedObjects()
        {
            TestDatabase.Create("coil");
            TestDatabase.StartSoa();

            // The medium-slab query, Oracle SQL as written, selects the three C1 slabs (not the
            // one planned for C3), the longer side as LEN and REM_LEN, and no agreement flag.
            var slabs = new SlabCoilService().GetMediumSlab(string.Empty);

            Assert.Equal(new[] { "C100000101", "C100000201", "C100000301" }, slabs.Select(s => s.SLAB_NO).OrderBy(s => s).ToArray());
            TB_SLAB slab = slabs.Single(s => s.SLAB_NO == "C100000101");
            Assert.Equal((2000m, 9100m, 9100m, 400m, "0"), (slab.WID, slab.LEN, slab.REM_LEN, slab.COM_LEN, slab.XY_FLG));
        }
    }
}
