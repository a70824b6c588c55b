using System.ComponentModel;

using SOA.Persistent;

namespace SlabHandle
{
    /// <summary>
    /// Shortfall for one order line after substitution. SUB_LACK_NUM counts missing pieces, and
    /// SUB_LACK_WGT gives the weight of one cut length. ORDER carries the related order item
    /// object. It is not a plain column value, and it is null until it is assigned.
    /// </summary>
    public class TB_SIZE_ORD
	{

		/// <summary>
		/// 订单号
		/// </summary>
		[Persistent("ORD_NO")]
		[DisplayName("订单号")]
		public string ORD_NO { get; set; }
		/// <summary>
		/// 订单序列号
		/// </summary>
		[Persistent("ORD_ITEM")]
		[DisplayName("订单序列号")]
		public string ORD_ITEM { get; set; }
		/// <summary>
		/// 是否可用
		/// </summary>
		[Persistent("USE_FLG")]
		[DisplayName("是否可用标识")]
		public string USE_FLG { get; set; }
		/// <summary>
		/// 替代后欠量数量
		/// </summary>
		[Persistent("SUB_LACK_NUM")]
		[DisplayName("替代欠量数量")]
		public int SUB_LACK_NUM { get; set; }
		/// <summary>
		/// 单定尺欠重
		/// </summary>
		[Persistent("SUB_LACK_WGT")]
		[DisplayName("单定尺欠重")]
		public decimal SUB_LACK_WGT { get; set; }
		/// <summary>
		/// 订单
		/// </summary>
		[Persistent("ORDER")]
		[DisplayName("订单")]
		public BP_ORDER_ITEM ORDER { get; set; }
	}
}
