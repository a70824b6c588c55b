/*
 * Each test builds order rectangles and a slab, runs UseAlgorithm.solution, and reads the returned
 * Solution to check which orders were placed, that each lies inside the slab and overlaps no
 * other, and the area rate.
 */
using System.Collections.Generic;
using System.Linq;
using MES.Interface;
using Xunit;

namespace SlabHandle.Tests
{
    /// <summary>The placement call: orders' ORD_LEN x ORD_WID rectangles on one slab.</summary>
    public class PlacementTests
    {
        [Fact]
        public void PlacesTheFittingOrdersInsideTheSlabWithoutOverlap()
        {
            BP_ORDER_ITEM Order(string no, decimal len, decimal wid) => new BP_ORDER_ITEM { ORD_NO = no, ORD_ITEM = "001", ORD_LEN = len, ORD_WID = wid };
            var orders = new List<BP_ORDER_ITEM>
            {
                Order("O1", 6000, 2000), Order("O2", 4000, 1500), Order("O3", 3000, 1000), Order("O4", 4000, 2000), Order("O5", 12000, 4000),
            };

            // The slab's length and width are passed as strings.
            Solution solution = new UseAlgorithm().solution(orders, new GP_SLAB { LEN = "10000", WID = "3500" });

            List<PlaceSquare> placed = solution.placeSquareList;
            Assert.Equal(new[] { "O1", "O2", "O3", "O4" }, placed.Select(p => p.Ord_no).OrderBy(o => o).ToArray());
            // x and l run along the slab length, y and w along its width.
            Assert.All(placed, p => Assert.True(p.x >= 0 && p.y >= 0 && p.x + p.l <= 10000 && p.y + p.w <= 3500));
            foreach (PlaceSquare a in placed)
                foreach (PlaceSquare b in placed.Where(b => b != a))
                    Assert.False(a.x < b.x + b.l && b.x < a.x + a.l && a.y < b.y + b.w && b.y < a.y + a.w, a.Ord_no + " overlaps " + b.Ord_no);
            // 12M + 6M + 3M + 8M = 29M of placed area over the slab's 35M.
            Assert.Equal(29.0 / 35, solution.rate, 6);
        }

        [Fact]
        public void AnOrderTriedAtACornerThatIsAlreadyTakenLeavesThePlacedOrderInPlace()
        {
            // Four squares fill the slab; their corners meet twice at (1000, 1000), where the fifth is tried.
            var orders = Enumerable.Range(1, 5).Select(i => new BP_ORDER_ITEM { ORD_NO = "O" + i, ORD_ITEM = "001", ORD_LEN = 1000, ORD_WID = 1000 }).ToList();

            Solution solution = new UseAlgorithm().solution(orders, new GP_SLAB { LEN = "2000", WID = "2000" });

            Assert.Equal(4, solution.placeSquareList.Count);
            // Four 1000 x 1000 squares cover the whole 2000 x 2000 slab, so the rate is 4M / 4M =
            // 1.
            Assert.Equal(1.0, solution.rate, 6);
        }
    }
}
