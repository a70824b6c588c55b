/*
 * Pairs an order number with an order item, both strings, mapped to the ORD_NO and ORD_ITEM
 * columns.
 */
using SOA.Persistent;
using System.ComponentModel;
using Newtonsoft.Json;

namespace SlabHandle.Enity
{
    /// <summary>
    /// Unlike several entities beside it, this class carries no TableAttribute or Serializable
    /// mark, only column attributes on its two properties.
    /// </summary>
    public class TB_SLAB_ORD_SPE
    {
        #region EntityContructor

        /// <summary>
        /// The constructor of TB_SLAB_ORD_SPE
        /// </summary>
        public TB_SLAB_ORD_SPE()
        {
        }

        #endregion
        #region EntityProperty

        /// <summary>
        /// 订单号 : ORD_NO
        /// </summary>
        [PersistentAttribute("ORD_NO")]
        [DisplayName("订单号")]
        public string ORD_NO { get; set; }

        /// <summary>
        /// 订单序列号 : ORD_ITEM
        /// </summary>
        [PersistentAttribute("ORD_ITEM")]
        [DisplayName("订单序列号")]
        public string ORD_ITEM { get; set; }


        #endregion
    }
}
