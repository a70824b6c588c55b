using System.IO;
using SOA.Objects;
using SOA.Persistent;
using SlabHandle.Enity;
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
            // The empty database has no TB_CNF_C1 row: BulkSlabSup logs the error and returns,
            // and reqBulkSlabSupersede still answers code "1".
            Assert.Contains("BulkSlabSup 报错", output);
            Assert.Equal(1, exitCode);
            Assert.True(File.Exists(TestDatabase.DbPath));
        }

        [Fact]
        public void TheDbContextMapsPersistentColumnsBothWays()
        {
            TestDatabase.Create("coil");
            TestDatabase.StartSoa();

            using (IDbContext ctx = ObjectContainer.GetObject<IDbContext>("db"))
            {
                ctx.Insert(new TB_SLAB_STAT_C1 { SLAB_NO = "S1", GRP_CNT = 3, SUB_DATE = "20261213" });
                TB_SLAB_STAT_C1 row = Assert.Single(ctx.Query<TB_SLAB_STAT_C1>("SELECT * FROM TB_SLAB_STAT_C1 WHERE SLAB_NO = 'S1'"));
                Assert.Equal(3m, row.GRP_CNT);
                Assert.Null(row.RESULT_CNT);
            }
            // The medium-slab query (the Oracle SQL as written) selects the three C1 slabs.
            Assert.Equal(3, new SlabCoilService().GetMediumSlab(string.Empty).Count);
        }
    }
}
