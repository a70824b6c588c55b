/*
 * Maps one row of the TB_APPOINT_ORDER table, pairing an order number and order item with a flag,
 * for persistence and JSON serialization.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;

using SOA.Persistent;

namespace SlabHandle
{
	[Serializable]
	[Table("TB_APPOINT_ORDER")]
	[JsonObject]
	public class TB_APPOINT_ORDER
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
		/// Unlike the two order fields, this column has no DisplayName attribute.
		/// </summary>
		[Persistent("XY_FLG")]
		public string XY_FLG { get; set; }
	}
}
