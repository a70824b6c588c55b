using Newtonsoft.Json;
using System;
using System.ComponentModel;

using SOA.Persistent;

namespace SlabHandle
{
	[Serializable]
	[Table("CP_MOVE_SLT")]
	[JsonObject]
	public class CP_MOVE_SLT
	{
		/// <summary>
		/// PK,移送单表编号
		/// </summary>
		[Persistent("MV_NO")]
		[DisplayName("物料号")]
		public string MV_NO { get; set; }
		/// <summary>
		/// 转库单号(规则：　VU+厂区代码(4位)+年月日)
		/// </summary>
		[Persistent("MV_LST_NO")]
		[DisplayName("转库单号")]
		public string MV_LST_NO { get; set; }
		/// <summary>
		/// PK,物料号
		/// </summary>
		[Persistent("MAT_NO")]
		[DisplayName("物料号")]
		public string MAT_NO { get; set; }
		/// <summary>
		/// 产品总数
		/// </summary>
		[Persistent("PROD_TOT_CNT")]
		[DisplayName("产品总数量")]
		public int PROD_TOT_CNT { get; set; }
		/// <summary>
		/// 捆包内产品顺序
		/// </summary>
		[Persistent("PROD_TOT_SEQ")]
		[DisplayName("产品顺序")]
		public int PROD_TOT_SEQ { get; set; }
		/// <summary>
		/// 产品代码（见附录产品代码定义）
		/// </summary>
		[Persistent("PROD_CD")]
		[DisplayName("产品代码")]
		public string PROD_CD { get; set; }
		/// <summary>
		/// 标准代号
		/// </summary>
		[Persistent("APLY_STDSPEC")]
		[DisplayName("标准代号")]
		public string APLY_STDSPEC { get; set; }
		/// <summary>
		/// 钢种
		/// </summary>
		[Persistent("STLGRD")]
		[DisplayName("钢种")]
		public string STLGRD { get; set; }
		/// <summary>
		/// 订单用途代码（见附录订单用途代码定义）
		/// </summary>
		[Persistent("APLY_ENDUSE_CD")]
		[DisplayName("适用订单用途")]
		public string APLY_ENDUSE_CD { get; set; }
		/// <summary>
		/// 厚度
		/// </summary>
		[Persistent("THK")]
		[DisplayName("厚度")]
		public decimal THK { get; set; }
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
		/// 重量
		/// </summary>
		[Persistent("WGT")]
		[DisplayName("重量")]
		public decimal WGT { get; set; }
		/// <summary>
		/// 产品等级(1:一级或者合规品,2:修定品或者改判品,3:提尺品)
		/// </summary>
		[Persistent("PROD_GRD")]
		[DisplayName("产品等级")]
		public string PROD_GRD { get; set; }
		/// <summary>
		/// 定尺分类
		/// </summary>
		[Persistent("SIZE_KND")]
		[DisplayName("定尺分类")]
		public string SIZE_KND { get; set; }
		/// <summary>
		/// 始发工厂
		/// </summary>
		[Persistent("FR_INV")]
		[DisplayName("始发工厂")]
		public string FR_INV { get; set; }
		/// <summary>
		/// 始发工厂堆放位置
		/// </summary>
		[Persistent("FR_INV_LOC")]
		[DisplayName("始发工厂堆放位置")]
		public string FR_INV_LOC { get; set; }
		/// <summary>
		/// 终点工厂
		/// </summary>
		[Persistent("TO_INV")]
		[DisplayName("终点工厂")]
		public string TO_INV { get; set; }
		/// <summary>
		/// 终点工厂堆放位置
		/// </summary>
		[Persistent("TO_INV_LOC")]
		[DisplayName("终点工厂堆放位置")]
		public string TO_INV_LOC { get; set; }
		/// <summary>
		/// 移送日期
		/// </summary>
		[Persistent("MOVE_DATE")]
		[DisplayName("移送日期")]
		public string MOVE_DATE { get; set; }
		/// <summary>
		/// 移送时间
		/// </summary>
		[Persistent("MOVE_TIME")]
		[DisplayName("移送时间")]
		public string MOVE_TIME { get; set; }
		/// <summary>
		/// 移送车辆
		/// </summary>
		[Persistent("MOVE_CAR_NO")]
		[DisplayName("移送车辆")]
		public string MOVE_CAR_NO { get; set; }
		/// <summary>
		/// 发送产品确认人员代码
		/// </summary>
		[Persistent("MOVE_EMP")]
		[DisplayName("确认人")]
		public string MOVE_EMP { get; set; }
		/// <summary>
		/// 信息发送日期
		/// </summary>
		[Persistent("SND_TIME")]
		[DisplayName("信息发送日期")]
		public string SND_TIME { get; set; }
		/// <summary>
		/// 切边判断标记
		/// </summary>
		[Persistent("TRIM_FL")]
		[DisplayName("")]
		public string TRIM_FL { get; set; }
		/// <summary>
		/// 接收日期
		/// </summary>
		[Persistent("RCV_DATE")]
		[DisplayName("接收产品日期")]
		public string RCV_DATE { get; set; }
		/// <summary>
		/// 产品接收人员代码（送）
		/// </summary>
		[Persistent("RCV_EMP")]
		[DisplayName("产品接收人")]
		public string RCV_EMP { get; set; }
		/// <summary>
		/// PROD_CD为PP时 Y:成品 N:半成品
		/// </summary>
		[Persistent("HTM_CD")]
		[DisplayName("PROD_CD为PP时 Y:成品 N:半成品")]
		public string HTM_CD { get; set; }
		/// <summary>
		/// Y/N
		/// </summary>
		[Persistent("LOAD_WGT_FL")]
		[DisplayName("是否过磅")]
		public string LOAD_WGT_FL { get; set; }
		/// <summary>
		/// 1轮船2火车3驳船4汽车5其他
		/// </summary>
		[Persistent("TRANS_WAY")]
		[DisplayName("运输方式")]
		public string TRANS_WAY { get; set; }
		/// <summary>
		/// 1水运2公路3铁路
		/// </summary>
		[Persistent("TRANS_COMP")]
		[DisplayName("运输公司")]
		public string TRANS_COMP { get; set; }
		/// <summary>
		/// 1集装箱车2特种车3普通车
		/// </summary>
		[Persistent("TRANS_TOOL")]
		[DisplayName("运输车型")]
		public string TRANS_TOOL { get; set; }
		/// <summary>
		/// PROC_CD
		/// </summary>
		[Persistent("PROC_CD")]
		[DisplayName("装车时进程状态")]
		public string PROC_CD { get; set; }
		/// <summary>
		/// 车上垛位(垛位+垛层)
		/// </summary>
		[Persistent("CAR_LOC")]
		[DisplayName("车上垛位(垛位+垛层)")]
		public string CAR_LOC { get; set; }
		/// <summary>
		/// 车辆位置
		/// </summary>
		[Persistent("CAR_POS")]
		[DisplayName("车辆位置")]
		public string CAR_POS { get; set; }
		/// <summary>
		/// A 不承担  C 承担
		/// </summary>
		[Persistent("CAR_FY")]
		[DisplayName("A 不承担  C 承担")]
		public string CAR_FY { get; set; }
		/// <summary>
		/// 切边状态
		/// </summary>
		[Persistent("CAR_FL")]
		[DisplayName("")]
		public string CAR_FL { get; set; }
	}
}
