using Newtonsoft.Json;
using System;
using System.ComponentModel;
using SOA.Persistent;

namespace SlabHandle
{
	/// <summary>
	/// Substitution and cutting settings. RATE applies in general, and RATE_NI applies to nickel
	/// grades. CAL_WID1 is the cutting width used for overdue substitution in place of CAL_WID.
	/// SWITCH is kept as a string, so callers compare it to a code value rather than treating it as
	/// a boolean. WAR_VAL lists the warehouses that may be used.
	/// </summary>
	[Serializable]
	[Table("TB_CNF_C1")]
	[JsonObject]
	public class TB_CNF_C1
	{
		/// <summary>
		/// 主键
		/// </summary>
		[Persistent("ID")]
		[DisplayName("主键")]
		public string ID { get; set; }
		/// <summary>
		/// 替代率
		/// </summary>
		[Persistent("RATE")]
		[DisplayName("替代率")]
		public decimal RATE { get; set; }
		/// <summary>
		/// 镍替代率
		/// </summary>
		[Persistent("RATE_NI")]
		[DisplayName("镍系替代率")]
		public decimal RATE_NI { get; set; }
		/// <summary>
		/// 剩余长度
		/// </summary>
		[Persistent("LEN_REM")]
		[DisplayName("剩余长度")]
		public decimal LEN_REM { get; set; }
		/// <summary>
		/// 剩余长度1
		/// </summary>
		[Persistent("LEN_REM1")]
		[DisplayName("剩余长度1")]
		public decimal LEN_REM1 { get; set; }
		/// <summary>
		/// 剩余长度2
		/// </summary>
		[Persistent("LEN_REM2")]
		[DisplayName("剩余长度2")]
		public decimal LEN_REM2 { get; set; }
		/// <summary>
		/// 分配长度
		/// </summary>
		[Persistent("LEN_COM")]
		[DisplayName("分配长度")]
		public decimal LEN_COM { get; set; }
		/// <summary>
		/// 切割宽度
		/// </summary>
		[Persistent("CAL_WID")]
		[DisplayName("切割宽度")]
		public decimal CAL_WID { get; set; }
		/// <summary>
		/// 超期切割宽度
		/// </summary>
		[Persistent("CAL_WID1")]
		[DisplayName("超期切割宽度")]
		public decimal CAL_WID1 { get; set; }
		/// <summary>
		/// 可用仓库
		/// </summary>
		[Persistent("WAR_VAL")]
		[DisplayName("可用仓库")]
		public string WAR_VAL { get; set; }

		/// <summary>
		/// 是否启动
		/// </summary>
		[Persistent("SWITCH")]
		[DisplayName("是否启动")]
		public string SWITCH { get; set; }
	}
}
