/*
 * Holds the result of evaluate: the tried order, the items that fitted, and rate, which is placed
 * area divided by plate area.
 */
using System.Collections.Generic;
using SlabHandle;

namespace MES.Interface
{
    public class Solution
    {
        public Instance instance;
        public List<SlabHandle.BP_ORDER_ITEM> squareList;
        public List<PlaceSquare> placeSquareList;
        public double rate { get; set; }
    }
}
