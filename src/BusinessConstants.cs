/*
 * Defines the record types for slab configuration and slab design data, each property carrying
 * SOA.Persistent attributes that give its table and column name and a DisplayName that gives its
 * Chinese display label. TB_SLAB_CONF holds configuration values such as length and yield limits.
 * TB_SLAB_DES describes a slab or sub-slab with its order, dimensions, sampling, heat-treatment
 * and position values, and TB_TEMP_DATA is an empty class. The types hold only auto-properties
 * with no logic, so any checks on ranges or formats fall to the code that fills or reads them.
 */
using System;

namespace SlabHandle
{
    /// <summary>
    /// Property types are mixed: DATA_SYNC_CYC and PK are int, and YIELD_MIN, LEN_MIN and LEN_MAX
    /// are decimal. THK_CD, ODR_SPD, SURPLUS_LEN, EFF_RATE_MIN and DATA_PERIOD are strings, so a
    /// caller must parse them before any numeric comparison. A missing string stays null, while the
    /// int and decimal properties of a newly constructed object default to 0. DATA_SYNC_CYC and
    /// DATA_PERIOD carry the same display label although they are different columns with different
    /// types, so the label alone does not tell them apart.
    /// </summary>
    [Serializable]
    [SOA.Persistent.Table("TB_SLAB_CONF")]
    public class TB_SLAB_CONF
    {
        /// <summary>
        /// 数据同步周期
        /// </summary>
        [SOA.Persistent.Persistent("DATA_SYNC_CYC")]
        [System.ComponentModel.DisplayName("数据同步周期")]
        public int DATA_SYNC_CYC { get; set; }
        /// <summary>
        /// 最低替代成材率
        /// </summary>
        [SOA.Persistent.Persistent("YIELD_MIN")]
        [System.ComponentModel.DisplayName("最低替代成材率")]
        public decimal YIELD_MIN { get; set; }
        /// <summary>
        /// 工厂号
        /// </summary>
        [SOA.Persistent.Persistent("FAC_NO")]
        [System.ComponentModel.DisplayName("工厂号")]
        public string FAC_NO { get; set; }
        /// <summary>
        /// 厚度
        /// </summary>
        [SOA.Persistent.Persistent("THK_CD")]
        [System.ComponentModel.DisplayName("厚度")]
        public string THK_CD { get; set; }
        /// <summary>
        /// 最小长度
        /// </summary>
        [SOA.Persistent.Persistent("LEN_MIN")]
        [System.ComponentModel.DisplayName("最小长度")]
        public decimal LEN_MIN { get; set; }
        /// <summary>
        /// 最大长度
        /// </summary>
        [SOA.Persistent.Persistent("LEN_MAX")]
        [System.ComponentModel.DisplayName("最大长度")]
        public decimal LEN_MAX { get; set; }
        /// <summary>
        /// 新订单加速匹配速度
        /// </summary>
        [SOA.Persistent.Persistent("ODR_SPD")]
        [System.ComponentModel.DisplayName("新订单加速匹配速度")]
        public string ODR_SPD { get; set; }
        /// <summary>
        /// 主键
        /// </summary>
        [SOA.Persistent.Persistent("PK")]
        [System.ComponentModel.DisplayName("主键")]
        public int PK { get; set; }
        /// <summary>
        /// 剩余长度
        /// </summary>
        [SOA.Persistent.Persistent("SURPLUS_LEN")]
        [System.ComponentModel.DisplayName("剩余长度")]
        public string SURPLUS_LEN { get; set; }
        /// <summary>
        /// 最低成材率
        /// </summary>
        [SOA.Persistent.Persistent("EFF_RATE_MIN")]
        [System.ComponentModel.DisplayName("最低成材率")]
        public string EFF_RATE_MIN { get; set; }
        /// <summary>
        /// 数据同步周期
        /// </summary>
        [SOA.Persistent.Persistent("DATA_PERIOD")]
        [System.ComponentModel.DisplayName("数据同步周期")]
        public string DATA_PERIOD { get; set; }
    }


    /// <summary>
    /// Dimensions, weights and sample lengths are decimal and counts are int, so in a newly
    /// constructed object they default to 0 rather than null. All codes, dates and times, including
    /// INS_DATE, INS_TIME, END_DATE and END_TIME, are plain strings, and no format is enforced
    /// here. LEN/WGT and SLAB_LEN/SLAB_WGT map to separate columns. SMP_LEN and MID_SMP_LEN share
    /// one display label but are distinct columns, and DESIGN_SMP_LEN is a third sample length.
    /// POSITION_X and POSITION_Y are int, unlike the decimal dimensions.
    /// </summary>
    [Serializable]
    [SOA.Persistent.Table("TB_SLAB_DES")]
    public class TB_SLAB_DES
    {

        /// <summary>
        /// 板坯号(PK) 
        /// </summary>
        [SOA.Persistent.Persistent("SLAB_NO")]
        [System.ComponentModel.DisplayName("板坯号")]
        public string SLAB_NO { get; set; }

        /// <summary>
        /// 分块顺序(母板) 
        /// </summary>
        [SOA.Persistent.Persistent("BLOCK_SEQ")]
        [System.ComponentModel.DisplayName("分块顺序（母板）")]
        public string BLOCK_SEQ { get; set; }

        /// <summary>
        /// 顺序(子板) 
        /// </summary>
        [SOA.Persistent.Persistent("SEQ")]
        [System.ComponentModel.DisplayName("顺序（子板）")]
        public string SEQ { get; set; }

        /// <summary>
        /// 当前进程代码(P/G/_) 
        /// </summary>
        [SOA.Persistent.Persistent("PROC_CD")]
        [System.ComponentModel.DisplayName("当前进程代码")]
        public string PROC_CD { get; set; }

        /// <summary>
        /// 前进程代码 
        /// </summary>
        [SOA.Persistent.Persistent("BEF_PROC_CD")]
        [System.ComponentModel.DisplayName("前进程代码")]
        public string BEF_PROC_CD { get; set; }

        /// <summary>
        /// 订单号 
        /// </summary>
        [SOA.Persistent.Persistent("ORD_NO")]
        [System.ComponentModel.DisplayName("订单号")]
        public string ORD_NO { get; set; }

        /// <summary>
        /// 订单序列号 
        /// </summary>
        [SOA.Persistent.Persistent("ORD_ITEM")]
        [System.ComponentModel.DisplayName("订单序列号")]
        public string ORD_ITEM { get; set; }

        /// <summary>
        /// 订单数量 
        /// </summary>
        [SOA.Persistent.Persistent("ORD_CNT")]
        [System.ComponentModel.DisplayName("订单数量")]
        public int ORD_CNT { get; set; }

        /// <summary>
        /// 超量标记(*  头尾非计划) 
        /// </summary>
        [SOA.Persistent.Persistent("OVER_FL")]
        [System.ComponentModel.DisplayName("超量标记（*  头尾非计划）")]
        public string OVER_FL { get; set; }

        /// <summary>
        /// 产品代码 
        /// </summary>
        [SOA.Persistent.Persistent("PROD_CD")]
        [System.ComponentModel.DisplayName("产品代码")]
        public string PROD_CD { get; set; }

        /// <summary>
        /// 钢种 
        /// </summary>
        [SOA.Persistent.Persistent("STLGRD")]
        [System.ComponentModel.DisplayName("钢种")]
        public string STLGRD { get; set; }

        /// <summary>
        /// 厚度 
        /// </summary>
        [SOA.Persistent.Persistent("THK")]
        [System.ComponentModel.DisplayName("厚度")]
        public decimal THK { get; set; }

        /// <summary>
        /// 宽度 
        /// </summary>
        [SOA.Persistent.Persistent("WID")]
        [System.ComponentModel.DisplayName("宽度")]
        public decimal WID { get; set; }

        /// <summary>
        /// 长度 
        /// </summary>
        [SOA.Persistent.Persistent("LEN")]
        [System.ComponentModel.DisplayName("长度")]
        public decimal LEN { get; set; }

        /// <summary>
        /// 重量 
        /// </summary>
        [SOA.Persistent.Persistent("WGT")]
        [System.ComponentModel.DisplayName("重量")]
        public decimal WGT { get; set; }

        /// <summary>
        /// 数量 
        /// </summary>
        [SOA.Persistent.Persistent("CNT")]
        [System.ComponentModel.DisplayName("数量")]
        public int CNT { get; set; }

        /// <summary>
        /// 控轧代码 
        /// </summary>
        [SOA.Persistent.Persistent("CR_CD")]
        [System.ComponentModel.DisplayName("控轧代码")]
        public string CR_CD { get; set; }

        /// <summary>
        /// UST代码 
        /// </summary>
        [SOA.Persistent.Persistent("UST_FL")]
        [System.ComponentModel.DisplayName("UST代码")]
        public string UST_FL { get; set; }

        /// <summary>
        /// 切边代码 
        /// </summary>
        [SOA.Persistent.Persistent("TRIM_FL")]
        [System.ComponentModel.DisplayName("切边代码")]
        public string TRIM_FL { get; set; }

        /// <summary>
        /// 取样代码 
        /// </summary>
        [SOA.Persistent.Persistent("SMP_FL")]
        [System.ComponentModel.DisplayName("取样代码")]
        public string SMP_FL { get; set; }

        /// <summary>
        /// 取样部位 
        /// </summary>
        [SOA.Persistent.Persistent("SMP_LOC")]
        [System.ComponentModel.DisplayName("取样部位")]
        public string SMP_LOC { get; set; }

        /// <summary>
        /// 取样长度 
        /// </summary>
        [SOA.Persistent.Persistent("SMP_LEN")]
        [System.ComponentModel.DisplayName("取样长度")]
        public decimal SMP_LEN { get; set; }

        /// <summary>
        /// 试样号 
        /// </summary>
        [SOA.Persistent.Persistent("SMP_NO")]
        [System.ComponentModel.DisplayName("试样号")]
        public string SMP_NO { get; set; }

        /// <summary>
        /// 录入日期 
        /// </summary>
        [SOA.Persistent.Persistent("INS_DATE")]
        [System.ComponentModel.DisplayName("录入日期")]
        public string INS_DATE { get; set; }

        /// <summary>
        /// 录入时间 
        /// </summary>
        [SOA.Persistent.Persistent("INS_TIME")]
        [System.ComponentModel.DisplayName("录入时间")]
        public string INS_TIME { get; set; }

        /// <summary>
        /// 结束日期 
        /// </summary>
        [SOA.Persistent.Persistent("END_DATE")]
        [System.ComponentModel.DisplayName("结束日期")]
        public string END_DATE { get; set; }

        /// <summary>
        /// 结束时间 
        /// </summary>
        [SOA.Persistent.Persistent("END_TIME")]
        [System.ComponentModel.DisplayName("结束时间")]
        public string END_TIME { get; set; }

        /// <summary>
        /// 变更程序ID 
        /// </summary>
        [SOA.Persistent.Persistent("UPD_PGMID")]
        [System.ComponentModel.DisplayName("变更程序ID")]
        public string UPD_PGMID { get; set; }

        /// <summary>
        /// 物料状态
        /// </summary>
        [SOA.Persistent.Persistent("REC_STS")]
        [System.ComponentModel.DisplayName("物料状态")]
        public string REC_STS { get; set; }

        /// <summary>
        /// 试料长度
        /// </summary>
        [SOA.Persistent.Persistent("DESIGN_SMP_LEN")]
        [System.ComponentModel.DisplayName("试料长度")]
        public decimal DESIGN_SMP_LEN { get; set; }


        /// <summary>
        /// 计划板坯切割顺序
        /// </summary>
        [SOA.Persistent.Persistent("SLAB_CUT_SEQ")]
        [System.ComponentModel.DisplayName("计划板坯切割顺序")]
        public string SLAB_CUT_SEQ { get; set; }


        /// <summary>
        /// 长度
        /// </summary>
        [SOA.Persistent.Persistent("SLAB_LEN")]
        [System.ComponentModel.DisplayName("板坯长度")]
        public decimal SLAB_LEN { get; set; }



        /// <summary>
        /// 重量
        /// </summary>
        [SOA.Persistent.Persistent("SLAB_WGT")]
        [System.ComponentModel.DisplayName("板坯重量")]
        public decimal SLAB_WGT { get; set; }

        /// <summary>
        /// 抛丸代码 
        /// </summary>
        [SOA.Persistent.Persistent("HTM_SHOT_BLAST")]
        [System.ComponentModel.DisplayName("抛丸代码")]
        public string HTM_SHOT_BLAST { get; set; }

        /// <summary>
        /// 热处理方法1 
        /// </summary>
        [SOA.Persistent.Persistent("HTM_METH1")]
        [System.ComponentModel.DisplayName("热处理方法1")]
        public string HTM_METH1 { get; set; }

        /// <summary>
        /// 热处理条件1 
        /// </summary>
        [SOA.Persistent.Persistent("HTM_COND1")]
        [System.ComponentModel.DisplayName("热处理条件1")]
        public string HTM_COND1 { get; set; }

        /// <summary>
        /// 热处理方法2 
        /// </summary>
        [SOA.Persistent.Persistent("HTM_METH2")]
        [System.ComponentModel.DisplayName("热处理方法2")]
        public string HTM_METH2 { get; set; }

        /// <summary>
        /// 热处理条件2 
        /// </summary>
        [SOA.Persistent.Persistent("HTM_COND2")]
        [System.ComponentModel.DisplayName("热处理条件2")]
        public string HTM_COND2 { get; set; }

        /// <summary>
        /// 热处理方法3 
        /// </summary>
        [SOA.Persistent.Persistent("HTM_METH3")]
        [System.ComponentModel.DisplayName("热处理方法3")]
        public string HTM_METH3 { get; set; }

        /// <summary>
        /// 热处理条件3 
        /// </summary>
        [SOA.Persistent.Persistent("HTM_COND3")]
        [System.ComponentModel.DisplayName("热处理条件3")]
        public string HTM_COND3 { get; set; }

        /// <summary>
        /// 订单材、余材代码 
        /// </summary>
        [SOA.Persistent.Persistent("ORD_FL")]
        [System.ComponentModel.DisplayName("订单材、余材代码")]
        public string ORD_FL { get; set; }


        /// <summary>
        /// 取样长度
        /// </summary>
        [SOA.Persistent.Persistent("MID_SMP_LEN")]
        [System.ComponentModel.DisplayName("取样长度")]
        public decimal MID_SMP_LEN { get; set; }



       /// <summary>
       /// 配置形状
       /// </summary>
        [SOA.Persistent.Persistent("POSITION_TYPE")]
        [System.ComponentModel.DisplayName("配置形状")]
        public string POSITION_TYPE { get; set; }

        /// <summary>
        /// X
        /// </summary>
        [SOA.Persistent.Persistent("POSITION_X")]
        [System.ComponentModel.DisplayName("X坐标")]
        public int POSITION_X { get; set; }


        /// <summary>
        /// Y
        /// </summary>
        [SOA.Persistent.Persistent("POSITION_Y")]
        [System.ComponentModel.DisplayName("Y坐标")]
        public int POSITION_Y { get; set; }
    }


    /// <summary>
    /// Has no members, no Serializable mark and no table attribute, unlike the two record classes
    /// above.
    /// </summary>
    public class TB_TEMP_DATA
    {
    }
}
