/*
 * Builds an Instance from the items and the plate's LEN and WID, runs Search.search1 (the rotation
 * search, not search) and returns its best Solution. Rotation stays disabled, and plate_no is not
 * set.
 */
using log4net;
using SlabHandle;
using System;
using System.Collections.Generic;

namespace MES.Interface
{
    public class UseAlgorithm
    {
        public Solution solution(List<BP_ORDER_ITEM> list, GP_SLAB plate)
        {
            Instance instance = new Instance();
            instance.squareList = list;
            instance.l = Convert.ToDouble(plate.LEN);
            instance.w = Convert.ToDouble(plate.WID);
            Search search = new Search(instance);
            Solution solution = search.search1();
            return solution;
        }
    }
}
