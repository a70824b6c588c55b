using System;
using System.ComponentModel;

using SOA.Persistent;

namespace SlabHandle
{
	/// <summary>
	/// Marks a slab as selected. TYPE1 takes one of A, B, C, D or A1, and IN_RESON records why the
	/// slab was entered for single or double roll. Entry date and time are separate strings.
	/// </summary>
	[Serializable]
	[Table("FB_SLAB_001")]
	public class FB_SLAB_001
	{
		/// <summary>
		/// PK、FK，板坯编号
		/// </summary>
		[Persistent("SLAB_NO")]
		[DisplayName("板坯号")]
		public string SLAB_NO { get; set; }
		/// <summary>
		/// 唯一值；A、B、C、D、A1
		/// </summary>
		[Persistent("TYPE1")]
		[DisplayName("是否选择")]
		public string TYPE1 { get; set; }
		/// <summary>
		/// 录入日期
		/// </summary>
		[Persistent("INS_DATE")]
		[DisplayName("录入日期")]
		public string INS_DATE { get; set; }
		/// <summary>
		/// 录入时间
		/// </summary>
		[Persistent("INS_TIME")]
		[DisplayName("录入时间")]
		public string INS_TIME { get; set; }
		/// <summary>
		/// 录入人员
		/// </summary>
		[Persistent("INS_EMP_CD")]
		[DisplayName("录入人")]
		public string INS_EMP_CD { get; set; }
		/// <summary>
		/// 单、双辊录入原因
		/// </summary>
		[Persistent("IN_RESON")]
		[DisplayName("录入原因")]
		public string IN_RESON { get; set; }
	}
}
