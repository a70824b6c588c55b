/*
 * Checks that OR_T.Main, given three brace-wrapped number lists, returns exactly one entry, keyed
 * "6", holding "5" and "4".
 */
using System.Collections.Generic;
using System.Linq;
using SlabHandle;
using Xunit;

namespace SlabHandle.Tests
{
    public class OrToolsTests
    {
        [Fact]
        public void KnapsackPicksTheMostValuableItemsThatFit()
        {
            IDictionary<string, IList<string>> result = OR_T.Main(new[] { "{5,3,4}", "{2,3,4}", "{6}" });

            Assert.Equal("6", result.Keys.Single());
            // Assert.Equal compares sequences in order, so "5" must come before "4".
            Assert.Equal(new[] { "5", "4" }, result.Values.Single());
        }
    }
}
