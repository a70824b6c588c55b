/*
 * Holds plain public fields with no persistence attributes: Slab_no, the pl_cd list and rate.
 */
using System.Collections.Generic;
using SOA.Persistent;

namespace SlabHandle.Enity
{
    public class Slab_Des
    {
        public string Slab_no;
        public List<string> pl_cd;
        public decimal rate;
    }
}
