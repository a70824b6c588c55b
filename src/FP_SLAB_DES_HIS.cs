using Newtonsoft.Json;
using System;
using System.ComponentModel;

using SOA.Persistent;

namespace SlabHandle
{
	[Serializable]
	[Table("FP_SLAB_DES_HIS")]
	[JsonObject]
	public class FP_SLAB_DES_HIS
	{
		/// <summary>
		/// PK,FK,对应FP_SLAB_DES.SLAB_NO，历史记录时含回送板坯
		/// </summary>
		[Persistent("SLAB_NO")]
		[DisplayName("板坯号")]
		public string SLAB_NO { get; set; }
		/// <summary>
		/// 分块顺序（母板）
		/// </summary>
		[Persistent("BLOCK_SEQ")]
		[DisplayName("分块顺序（母板）")]
		public string BLOCK_SEQ { get; set; }
		/// <summary>
		/// 顺序（子板）
		/// </summary>
		[Persistent("SEQ")]
		[DisplayName("顺序（子板）")]
		public string SEQ { get; set; }
		/// <summary>
		/// 当前进程代码
		/// </summary>
		[Persistent("PROC_CD")]
		[DisplayName("当前进程代码")]
		public string PROC_CD { get; set; }
		/// <summary>
		/// 前进程代码
		/// </summary>
		[Persistent("BEF_PROC_CD")]
		[DisplayName("前进程代码")]
		public string BEF_PROC_CD { get; set; }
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
		/// 订单实绩数量吨张支根个
		/// </summary>
		[Persistent("ORD_CNT")]
		[DisplayName("订单数量")]
		public decimal? ORD_CNT { get; set; }
		/// <summary>
		/// 超量标记
		/// </summary>
		[Persistent("OVER_FL")]
		[DisplayName("超量标记（*  头尾非计划）")]
		public string OVER_FL { get; set; }
		/// <summary>
		/// 产品代码（成品板或已知产品代码）（见附录产品代码定义）
		/// </summary>
		[Persistent("PROD_CD")]
		[DisplayName("产品代码")]
		public string PROD_CD { get; set; }
		/// <summary>
		/// 钢种
		/// </summary>
		[Persistent("STLGRD")]
		[DisplayName("钢种")]
		public string STLGRD { get; set; }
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
		/// 数量
		/// </summary>
		[Persistent("CNT")]
		[DisplayName("数量")]
		public decimal? CNT { get; set; }
		/// <summary>
		/// 控轧要求代码(见附录控轧分类代码定义）
		/// </summary>
		[Persistent("CR_CD")]
		[DisplayName("控轧代码")]
		public string CR_CD { get; set; }
		/// <summary>
		/// UST检验要求（见附录定义）70客户委托 71订单TOB图纸带ST标准号 59代轧外来物料的材残 82U2  40W1
		/// </summary>
		[Persistent("UST_FL")]
		[DisplayName("UST代码")]
		public string UST_FL { get; set; }
		/// <summary>
		/// Y/N（计划时设N，指示时设为Y）
		/// </summary>
		[Persistent("TRIM_FL")]
		[DisplayName("切边代码")]
		public string TRIM_FL { get; set; }
		/// <summary>
		/// Y/N
		/// </summary>
		[Persistent("SMP_FL")]
		[DisplayName("取样代码")]
		public string SMP_FL { get; set; }
		/// <summary>
		/// 32、32S、32S1、10、31、30、24
		/// </summary>
		[Persistent("SMP_LOC")]
		[DisplayName("取样部位")]
		public string SMP_LOC { get; set; }
		/// <summary>
		/// 取样长度
		/// </summary>
		[Persistent("SMP_LEN")]
		[DisplayName("取样长度")]
		public decimal SMP_LEN { get; set; }
		/// <summary>
		/// 试样号
		/// </summary>
		[Persistent("SMP_NO")]
		[DisplayName("试样号")]
		public string SMP_NO { get; set; }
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
		/// 结束日期
		/// </summary>
		[Persistent("END_DATE")]
		[DisplayName("结束日期")]
		public string END_DATE { get; set; }
		/// <summary>
		/// 结束时间
		/// </summary>
		[Persistent("END_TIME")]
		[DisplayName("结束时间")]
		public string END_TIME { get; set; }
		/// <summary>
		/// 变更程序ID
		/// </summary>
		[Persistent("UPD_PGMID")]
		[DisplayName("变更程序ID")]
		public string UPD_PGMID { get; set; }
		/// <summary>
		/// 物料状态
		/// </summary>
		[Persistent("REC_STS")]
		[DisplayName("物料状态")]
		public string REC_STS { get; set; }
		/// <summary>
		/// 试料长度
		/// </summary>
		[Persistent("DESIGN_SMP_LEN")]
		[DisplayName("试料长度")]
		public decimal DESIGN_SMP_LEN { get; set; }
		/// <summary>
		/// 相同板坯号依次增加
		/// </summary>
		[Persistent("SLAB_CUT_SEQ")]
		[DisplayName("计划板坯切割顺序")]
		public string SLAB_CUT_SEQ { get; set; }
		/// <summary>
		/// 板坯长度
		/// </summary>
		[Persistent("SLAB_LEN")]
		[DisplayName("板坯长度")]
		public decimal SLAB_LEN { get; set; }
		/// <summary>
		/// 板坯重量
		/// </summary>
		[Persistent("SLAB_WGT")]
		[DisplayName("板坯重量")]
		public decimal SLAB_WGT { get; set; }
		/// <summary>
		/// 抛丸代码
		/// </summary>
		[Persistent("HTM_SHOT_BLAST")]
		[DisplayName("抛丸代码")]
		public string HTM_SHOT_BLAST { get; set; }
		/// <summary>
		/// 热处理方法
		/// </summary>
		[Persistent("HTM_METH1")]
		[DisplayName("热处理方法1")]
		public string HTM_METH1 { get; set; }
		/// <summary>
		/// 热处理条件
		/// </summary>
		[Persistent("HTM_COND1")]
		[DisplayName("热处理条件1")]
		public string HTM_COND1 { get; set; }
		/// <summary>
		/// 热处理方法
		/// </summary>
		[Persistent("HTM_METH2")]
		[DisplayName("热处理方法2")]
		public string HTM_METH2 { get; set; }
		/// <summary>
		/// 热处理条件
		/// </summary>
		[Persistent("HTM_COND2")]
		[DisplayName("热处理条件2")]
		public string HTM_COND2 { get; set; }
		/// <summary>
		/// 热处理方法
		/// </summary>
		[Persistent("HTM_METH3")]
		[DisplayName("热处理方法3")]
		public string HTM_METH3 { get; set; }
		/// <summary>
		/// 热处理条件
		/// </summary>
		[Persistent("HTM_COND3")]
		[DisplayName("热处理条件3")]
		public string HTM_COND3 { get; set; }
		/// <summary>
		/// 1  订单材 2  余材
		/// </summary>
		[Persistent("ORD_FL")]
		[DisplayName("订单材、余材代码")]
		public string ORD_FL { get; set; }
		/// <summary>
		/// 超厚板中间取样长度
		/// </summary>
		[Persistent("MID_SMP_LEN")]
		[DisplayName("取样长度")]
		public decimal MID_SMP_LEN { get; set; }
		/// <summary>
		/// 配置形状  S为上，X为下（转炉双板坯修正条码），空为非双板坯
		/// </summary>
		[Persistent("POSITION_TYPE")]
		[DisplayName("配置形状")]
		public string POSITION_TYPE { get; set; }
		/// <summary>
		/// 原X坐标，修正双板坯X轴位置
		/// </summary>
		[Persistent("POSITION_X")]
		[DisplayName("X坐标")]
		public decimal? POSITION_X { get; set; }
		/// <summary>
		/// 原Y坐标，修正双板坯Y轴位置
		/// </summary>
		[Persistent("POSITION_Y")]
		[DisplayName("Y坐标")]
		public decimal? POSITION_Y { get; set; }
		/// <summary>
		/// 工厂
		/// </summary>
		[Persistent("PLT")]
		[DisplayName("工厂")]
		public string PLT { get; set; }
		/// <summary>
		/// 主键
		/// </summary>
		[Persistent("ID")]
		[DisplayName("主键")]
		public string ID { get; set; }
		/// <summary>
		/// 处理状态0 未转换 1 待分配未完成 2 完成
		/// </summary>
		[Persistent("HAN_RSL")]
		[DisplayName("处理状态")]
		public string HAN_RSL { get; set; }
		/// <summary>
		/// 处理内容 0 无合适板坯 1   成分不一致  2   改寸补差
		/// </summary>
		[Persistent("HAN_CON")]
		[DisplayName("处理内容")]
		public string HAN_CON { get; set; }
		/// <summary>
		/// 处理日期
		/// </summary>
		[Persistent("HAN_DATE")]
		[DisplayName("处理时间")]
		public string HAN_DATE { get; set; }
		/// <summary>
		/// 压缩比
		/// </summary>
		[Persistent("THK_RATIO")]
		[DisplayName("压缩比")]
		public decimal THK_RATIO { get; set; }
		/// <summary>
		/// 展宽比
		/// </summary>
		[Persistent("WID_RATIO")]
		[DisplayName("宽展比")]
		public decimal WID_RATIO { get; set; }
		/// <summary>
		/// 切头
		/// </summary>
		[Persistent("HEAD_LEN")]
		[DisplayName("切头")]
		public decimal HEAD_LEN { get; set; }
		/// <summary>
		/// 切尾
		/// </summary>
		[Persistent("TAIL_LEN")]
		[DisplayName("切尾")]
		public decimal TAIL_LEN { get; set; }
		/// <summary>
		/// 切边
		/// </summary>
		[Persistent("WID_MRGIN")]
		[DisplayName("切边")]
		public decimal WID_MRGIN { get; set; }
		/// <summary>
		/// 取样
		/// </summary>
		[Persistent("SAMP_LEN")]
		[DisplayName("取样")]
		public decimal SAMP_LEN { get; set; }
		/// <summary>
		/// 切损
		/// </summary>
		[Persistent("CUT_LOSS")]
		[DisplayName("切损")]
		public decimal CUT_LOSS { get; set; }
		/// <summary>
		/// 原始板坯长度
		/// </summary>
		[Persistent("ORG_LEN")]
		[DisplayName("原始板坯长度")]
		public decimal ORG_LEN { get; set; }
		/// <summary>
		/// 原始板坯重量
		/// </summary>
		[Persistent("ORG_WGT")]
		[DisplayName("原始板坯重量")]
		public decimal ORG_WGT { get; set; }
		/// <summary>
		/// 原始板坯厚度
		/// </summary>
		[Persistent("ORG_THK")]
		[DisplayName("原始板坯厚度")]
		public decimal ORG_THK { get; set; }
		/// <summary>
		/// 原始板坯宽度
		/// </summary>
		[Persistent("ORG_WID")]
		[DisplayName("原始板坯宽度")]
		public decimal ORG_WID { get; set; }
		/// <summary>
		/// 剩余长度
		/// </summary>
		[Persistent("REM_LEN")]
		[DisplayName("剩余长度")]
		public decimal REM_LEN { get; set; }
		/// <summary>
		/// 剩余重量
		/// </summary>
		[Persistent("REM_WGT")]
		[DisplayName("剩余重量")]
		public decimal REM_WGT { get; set; }
		/// <summary>
		/// 成材率
		/// </summary>
		[Persistent("YIELD")]
		[DisplayName("成材率")]
		public decimal YIELD { get; set; }
		/// <summary>
		/// 利用率
		/// </summary>
		[Persistent("UTILIZATION")]
		[DisplayName("利用率")]
		public decimal UTILIZATION { get; set; }
		/// <summary>
		/// 1、成分变更，2、超期替代 , 3、钢种替代
		/// </summary>
		[Persistent("SUB_KIND")]
		[DisplayName("替代类型")]
		public string SUB_KIND { get; set; }
		/// <summary>
		/// 替代发送时间
		/// </summary>
		[Persistent("SUB_TIME")]
		[DisplayName("替代发送时间")]
		public string SUB_TIME { get; set; }
		/// <summary>
		/// 炼钢申请号
		/// </summary>
		[Persistent("REQ_SEQ_NO")]
		[DisplayName("炼钢申请号")]
		public string REQ_SEQ_NO { get; set; }
		/// <summary>
		/// Y/N
		/// </summary>
		[Persistent("FL")]
		[DisplayName("预留标记")]
		public string FL { get; set; }
	}
}
