using System;
using System.ComponentModel;

using SOA.Persistent;

namespace SlabHandle
{
	/// <summary>
	/// Rolling capability limits for one slab. The MILL_* flags are Y or N. THK_MIN and THK_MAX
	/// bound the plate thickness the slab may be rolled to. FZ_DX allows Y, N or blank, and FGCJX
	/// allows 0, 1 or blank, so blank is a third state distinct from N or 0. Both limits are
	/// non-nullable decimals, so an unset limit reads as 0.
	/// </summary>
	[Serializable]
	[Table("FP_CAD_INF")]
	public class FP_CAD_INF
	{
		/// <summary>
		/// 板坯编号
		/// </summary>
		[Persistent("SLAB_NO")]
		[DisplayName("板坯号")]
		public string SLAB_NO { get; set; }
		/// <summary>
		/// Y/N
		/// </summary>
		[Persistent("MILL_CK")]
		[DisplayName("能否轧出口")]
		public string MILL_CK { get; set; }
		/// <summary>
		/// Y/N
		/// </summary>
		[Persistent("MILL_UST")]
		[DisplayName("能否轧探伤")]
		public string MILL_UST { get; set; }
		/// <summary>
		/// Y/N
		/// </summary>
		[Persistent("MILL_GZ")]
		[DisplayName("改轧标准")]
		public string MILL_GZ { get; set; }
		/// <summary>
		/// 厚度下限
		/// </summary>
		[Persistent("THK_MIN")]
		[DisplayName("厚度下限")]
		public decimal THK_MIN { get; set; }
		/// <summary>
		/// 宽度
		/// </summary>
		[Persistent("WID")]
		[DisplayName("宽度")]
		public decimal WID { get; set; }
		/// <summary>
		/// 长度
		/// </summary>
		[Persistent("LEN")]
		[DisplayName("长度")]
		public decimal LEN { get; set; }
		/// <summary>
		/// 录入时间
		/// </summary>
		[Persistent("INS_DATE")]
		[DisplayName("录入时间")]
		public string INS_DATE { get; set; }
		/// <summary>
		/// 录入人
		/// </summary>
		[Persistent("INS_EMP")]
		[DisplayName("录入人")]
		public string INS_EMP { get; set; }
		/// <summary>
		/// Y/N
		/// </summary>
		[Persistent("MILL_CFORD")]
		[DisplayName("能否轧成品成分订单")]
		public string MILL_CFORD { get; set; }
		/// <summary>
		/// 厚度上限
		/// </summary>
		[Persistent("THK_MAX")]
		[DisplayName("厚度上限")]
		public decimal THK_MAX { get; set; }
		/// <summary>
		/// 非Z向(Y/N/空)
		/// </summary>
		[Persistent("FZ_DX")]
		[DisplayName("非Z向")]
		public string FZ_DX { get; set; }
		/// <summary>
		/// 非工程机械(0/1/空)
		/// </summary>
		[Persistent("FGCJX")]
		[DisplayName("非工程机械")]
		public string FGCJX { get; set; }

		[Persistent("GP_STLGRD")]
		public string GP_STLGRD { get; set; }
	}
}
