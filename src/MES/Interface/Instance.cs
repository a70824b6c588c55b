/*
 * Input to Search: the items, the plate size l by w, plate_no for the log line, and
 * isRotateEnable, which UseAlgorithm leaves false.
 */
using SlabHandle;
using System.Collections.Generic;

namespace MES.Interface
{
    public class Instance
    {
        public string plate_no { get; set; }
        public List<SlabHandle.BP_ORDER_ITEM> squareList;
        public double l { get; set; }
        public double w { get; set; }

        public bool isRotateEnable = false;
    }
}
