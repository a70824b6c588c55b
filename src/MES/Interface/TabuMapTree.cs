using System;
using System.Collections.Generic;
using System.Linq;
using SlabHandle;
namespace MES.Interface
{
    /// <summary>
    /// Prefix-tree node for the taboo list. Child keys are ORD_NO + ORD_ITEM, so different order
    /// number and item pairs that join to the same text collide.
    /// </summary>
    public class TabuMapTree
    {

        public BP_ORDER_ITEM nodeSquare;
        private Dictionary<string, TabuMapTree> sonTreeMap = new Dictionary<string, TabuMapTree>();
        public void add(IList<BP_ORDER_ITEM> squareList, int index)
        {
            if (index >= squareList.Count)
            {
                return;
            }
            // When this node has no item yet, it records the item at index; the item is still
            // stored as a child so lookups from this node find it.
            if (nodeSquare == null)
            {
                nodeSquare = squareList[index];
            }
            BP_ORDER_ITEM square = squareList[index];

            string id = square.ORD_NO + square.ORD_ITEM;
            if (sonTreeMap.Keys.Contains(id))
            {
                sonTreeMap[id].add(squareList, index + 1);
            }
            else
            {
                // A new child continues the path with the remaining items of the sequence.
                TabuMapTree tt = new TabuMapTree();
                tt.nodeSquare = square;
                sonTreeMap.Add(id, tt);
                tt.add(squareList, index + 1);
            }
        }

        public bool contains(IList<BP_ORDER_ITEM> squareList, int index)
        {
            if (index >= squareList.Count)
            {
                // Reaching the end of the sequence counts as found.
                return true;
            }
            BP_ORDER_ITEM square = squareList[index];
            string value = square.ORD_NO + square.ORD_ITEM;
            if (sonTreeMap.Keys.Contains(value))
            {
                return sonTreeMap[value].contains(squareList, index + 1);
            }
            return false;
        }

        public void show()
        {
            foreach (var key in sonTreeMap.Keys)
            {
                var value = sonTreeMap[key].nodeSquare.ORD_NO ;

                sonTreeMap[key].show();
            }
        }

        public bool isEq(Square square1, Square square2)
        {
            return square1.id.Equals(square2.id);
        }
    }
}
