using System;
using System.ComponentModel;

using SOA.Persistent;

namespace SlabHandle
{
	/// <summary>
	/// Grinding and spare thickness settings for a steel grade. Each row applies within the plate
	/// thickness range THK_MIN to THK_MAX for one plant. UPPER_GRIND_THK and LOWER_GRIND_THK give
	/// the thickness removed from each face, and FY_THK gives the spare thickness. STLGRD,
	/// STLGRD_MS and STLGRD_ORG all show the same caption, so callers must pick by property name
	/// rather than by caption. Unset decimals read as 0.
	/// </summary>
	[Serializable]
	[Table("  ")]
    public class SPECIAL_VARIETIES
	{
		/// <summary>
		/// 钢种
		/// </summary>
		[Persistent("STLGRD")]
		[DisplayName("钢种")]
		public string STLGRD { get; set; }

		/// <summary>
		/// 上修磨厚度
		/// </summary>
		[Persistent("UPPER_GRIND_THK")]
		[DisplayName("上修磨厚度")]
		public decimal UPPER_GRIND_THK { get; set; }
		/// <summary>
		/// 下修磨厚度
		/// </summary>
		[Persistent("LOWER_GRIND_THK")]
		[DisplayName("下修磨厚度")]
		public decimal LOWER_GRIND_THK { get; set; }
		/// <summary>
		/// 录入人
		/// </summary>
		[Persistent("INS_EMP")]
		[DisplayName("录入人员")]
		public string INS_EMP { get; set; }
		/// <summary>
		/// 录入时间
		/// </summary>
		[Persistent("INS_DATE")]
		[DisplayName("录入时间")]
		public string INS_DATE { get; set; }

		/// <summary>
		/// 修改人
		/// </summary>
		[Persistent("UPD_EMP")]
		[DisplayName("修改人员")]
		public string UPD_EMP { get; set; }
		/// <summary>
		/// 修改时间
		/// </summary>
		[Persistent("UPD_DATE")]
		[DisplayName("修改时间")]
		public string UPD_DATE { get; set; }
		/// <summary>
		/// 坯料厚度
		/// </summary>
		[Persistent("SLAB_THK")]
		[DisplayName("坯料厚度")]
		public decimal SLAB_THK { get; set; }
		/// <summary>
		/// 头尾坯标记
		/// </summary>
		[Persistent("OVER_FL")]
		[DisplayName("头尾坯标记")]
		public string OVER_FL { get; set; }
		/// <summary>
		/// 工厂
		/// </summary>
		[Persistent("PLT")]
		[DisplayName("工厂")]
		public string PLT { get; set; }
		/// <summary>
		/// 厚度下限
		/// </summary>
		[Persistent("THK_MIN")]
		[DisplayName("钢板厚度下限")]
		public decimal THK_MIN { get; set; }

		/// <summary>
		/// 厚度上限
		/// </summary>
		[Persistent("THK_MAX")]
		[DisplayName("钢板厚度上限")]
		public decimal THK_MAX { get; set; }

		/// <summary>
		/// 钢种
		/// </summary>
		[Persistent("STLGRD_MS")]
		[DisplayName("钢种")]
		public string STLGRD_MS { get; set; }

		/// <summary>
		/// 富余厚度
		/// </summary>
		[Persistent("FY_THK")]
		[DisplayName("富余厚度")]
		public decimal FY_THK { get; set; }
		/// <summary>
		/// 备注信息
		/// </summary>
		[Persistent("REMARK")]
		[DisplayName("备注")]
		public string REMARK { get; set; }

		/// <summary>
		/// 原钢种
		/// </summary>
		[Persistent("STLGRD_ORG")]
		[DisplayName("钢种")]
		public string STLGRD_ORG
		{
			get; set;
		}
	}
}
