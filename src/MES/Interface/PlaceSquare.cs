/*
 * One placed item: corner x,y, extent l along plate length and w along width, plus the source item
 * BOI and its order keys.
 */
using SlabHandle;

namespace MES.Interface
{
    public class PlaceSquare
    {
        public SlabHandle.BP_ORDER_ITEM BOI;
        public string Ord_no { get; set; }
        public string ORD_ITEM { get; set; }
        public double x { get; set; }
        public double y { get; set; }
        public double l { get; set; }
        public double w { get; set; }
    }
}
