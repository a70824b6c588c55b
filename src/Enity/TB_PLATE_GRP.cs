/*
 * Holds plain property-bag records with no logic beyond storage, apart from DeepCopy on
 * TB_PLATE_GRP. Most properties carry a Persistent attribute naming the column or key they map to
 * and a DisplayName label; some carry only Persistent and a few carry neither. TB_PLATE_GRP_THKGRP
 * gathers TB_PLATE_GRP instances in three lists next to a TB_PLATE_FIC list, while TB_PLATE_GRP
 * and TB_PLATE_ORDGRP each hold TB_PLATE_FIC lists directly. A fresh instance of any of these
 * classes starts with zero decimals and null strings, objects and lists, so callers must assign a
 * list before adding to it. Only TB_PLATE_GRP is marked Serializable, and its DeepCopy depends on
 * that.
 */
using SOA.Persistent;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace SlabHandle.Enity
{
    /// <summary>
    /// 组汇总文件
    /// </summary>
    [Serializable]
    public class TB_PLATE_GRP
    {
        /// <summary>
        /// Clones the whole object graph by binary-serializing this instance into memory and
        /// reading it back. The copy gets its own TB_SLAB, TB_M_INFO objects and TB_PLATE_FIC lists
        /// and elements rather than sharing the originals, so changing copy.CRU_PIEs[0] leaves the
        /// source untouched. Identity inside the graph is kept: if one TB_PLATE_FIC sits in both
        /// CRU_PIEs and CRU_PIEs_ACT, the copy's two lists share a single new instance. Null
        /// members stay null. Every type reachable through the fields must be serializable, or
        /// Serialize throws SerializationException and no copy is returned.
        /// </summary>
        public TB_PLATE_GRP DeepCopy()
        {
            // The stream is disposed when the method returns, which does not affect the result
            // because the deserialized graph holds no reference to the stream.
            using (MemoryStream ms = new MemoryStream())
            {
                // A new formatter is created on each call and nothing is kept between calls, so
                // DeepCopy calls on different instances share no formatter state.
                BinaryFormatter formatter = new BinaryFormatter();
                // Writes this instance and everything it references as it stands at this moment;
                // edits made to the source after this point never reach the copy.
                formatter.Serialize(ms, this);
                // Serialize leaves the position at the end of the written bytes; without rewinding
                // to 0, Deserialize would start reading past the payload and throw instead of
                // returning the copy.
                ms.Position = 0;
                // The root object written above is this TB_PLATE_GRP, so the object read back is
                // of the same type and the cast holds.
                return (TB_PLATE_GRP)formatter.Deserialize(ms);
            }
        }


        /// <summary>
        /// 组号
        /// </summary>
        [Persistent("GRP_ID")]
        [DisplayName("组号")]
        public decimal GRP_ID { get; set; }
        /// <summary>
        /// 板坯
        /// </summary>
        [Persistent("slab")]
        [DisplayName("板坯")]
        public TB_SLAB ISlab { get; set; }
        /// <summary>
        /// 组号
        /// </summary>
        [Persistent("ltGRP_ID")]
        [DisplayName("组号列表")]
        public List<decimal> ltGRP_ID { get; set; }
        /// <summary>
        /// 钢种
        /// </summary>
        [Persistent("STLGRD")]
        [DisplayName("钢种")]
        public string STLGRD { get; set; }
        /// <summary>
        /// 标识  0:不拆分 1拆分
        /// </summary>
        [Persistent("RATE")]
        [DisplayName("标识")]
        public decimal RATE { get; set; }
        /// <summary>
        /// 板坯实际长度
        /// </summary>
        [Persistent("SLAB_CAL_LEN")]
        [DisplayName("实际长度")]
        public decimal SLAB_CAL_LEN { get; set; }
        /// <summary>
        /// 板坯实际重量
        /// </summary>
        [Persistent("SLAB_CAL_WGT")]
        [DisplayName("实际重量")]
        public decimal SLAB_CAL_WGT { get; set; }

        /// <summary>
        /// 协议标记
        /// </summary>
        [Persistent("XY_FLG")]
        [DisplayName("协议标识")]
        public string XY_FLG { get; set; }

        /// <summary>
        /// 真空标识
        /// </summary>
        [Persistent("VAC_FLG")]
        [DisplayName("真空标识")]
        public string VAC_FLG { get; set; }


        /// <summary>
        /// 交货期
        /// </summary>
        [Persistent("CUST_DEL_TO_DATE")]
        [DisplayName("交货期")]
        public string CUST_DEL_TO_DATE { get; set; }

        /// <summary>
        /// 目标钢种
        /// </summary>
        [Persistent("STDSPEC_STLGRD")]
        [DisplayName("目标钢种")]
        public string STDSPEC_STLGRD { get; set; }

        /// <summary>
        /// 宽度
        /// </summary>
        [Persistent("WID")]
        [DisplayName("宽度")]
        public decimal WID { get; set; }

        /// <summary>
        /// 厚度上限
        /// </summary>
        [Persistent("THK_MAX")]
        [DisplayName("厚度上限")]
        public decimal THK_MAX { get; set; }

        /// <summary>
        /// 厚度
        /// </summary>
        [Persistent("THK")]
        [DisplayName("厚度")]
        public decimal THK { get; set; }

        /// <summary>
        /// 厚度下限
        /// </summary>
        [Persistent("THK_MIN")]
        [DisplayName("厚度下限")]
        public decimal THK_MIN { get; set; }

        /// <summary>
        /// 参与计算后的有效宽度
        /// </summary>
        [Persistent("CAL_WID")]
        [DisplayName("宽度")]
        public decimal CAL_WID { get; set; }
        /// <summary>
        /// 厚度
        /// </summary>
        [Persistent("CAL_THK")]
        [DisplayName("厚度")]
        public decimal CAL_THK { get; set; }
        /// <summary>
        /// 长度
        /// </summary>
        [Persistent("CAL_LEN")]
        [DisplayName("长度")]
        public decimal CAL_LEN { get; set; }
        /// <summary>
        /// 宽度最小值
        /// </summary>
        [Persistent("MIN_WID")]
        [DisplayName("宽度最小值")]
        public decimal MIN_WID { get; set; }
        /// <summary>
        /// 宽度最大值
        /// </summary>
        [Persistent("MAX_WID")]
        [DisplayName("宽度最大值")]
        public decimal MAX_WID { get; set; }
        /// <summary>
        /// 长度最小值
        /// </summary>
        [Persistent("MIN_LEN")]
        [DisplayName("长度最小值")]
        public decimal MIN_LEN { get; set; }
        /// <summary>
        /// 长度最大值
        /// </summary>
        [Persistent("MAX_LEN")]
        [DisplayName("长度最大值")]
        public decimal MAX_LEN { get; set; }
        /// <summary>
        /// 最小目标重量
        /// </summary>
        [Persistent("MIN_WGT")]
        [DisplayName("最小重量")]
        public decimal MIN_WGT { get; set; }
        /// <summary>
        /// 最大目标重量
        /// </summary>
        [Persistent("MAX_WGT")]
        [DisplayName("最大重量")]
        public decimal MAX_WGT { get; set; }
        /// <summary>
        /// 宽度
        /// </summary>
        [Persistent("SLAB_WID")]
        [DisplayName("宽度")]
        public decimal SLAB_WID { get; set; }
        /// <summary>
        /// 长度
        /// </summary>
        [Persistent("SLAB_LEN")]
        [DisplayName("长度")]
        public decimal SLAB_LEN { get; set; }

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
        /// 母板虚拟钢板集合1
        /// </summary>
        [Persistent("M_INFO_1")]
        [DisplayName("母板信息1")]
        public TB_M_INFO M_INFO_1 { get; set; }

        /// <summary>
        /// 母板虚拟钢板集合2
        /// </summary>
        [Persistent("M_INFO_2")]
        [DisplayName("母板信息2")]
        public TB_M_INFO M_INFO_2 { get; set; }

        /// <summary>
        /// 母板虚拟钢板集合3
        /// </summary>
        [Persistent("M_INFO_3")]
        [DisplayName("母板信息3")]
        public TB_M_INFO M_INFO_3 { get; set; }

        /// <summary>
        /// 母板虚拟钢板集合4
        /// </summary>
        [Persistent("M_INFO_4")]
        [DisplayName("母板信息4")]
        public TB_M_INFO M_INFO_4 { get; set; }

        /// <summary>
        /// 母板虚拟钢板集合5
        /// </summary>
        [Persistent("M_INFO_5")]
        [DisplayName("母板信息5")]
        public TB_M_INFO M_INFO_5 { get; set; }

        /// <summary>
        /// 母板虚拟钢板集合6
        /// </summary>
        [Persistent("M_INFO_6")]
        [DisplayName("母板信息6")]
        public TB_M_INFO M_INFO_6 { get; set; }

        /// <summary>
        /// 虚拟钢板集合
        /// </summary>
        [Persistent("CRU_PIEs")]
        [DisplayName("虚拟钢板集合")]
        public List<TB_PLATE_FIC> CRU_PIEs { get; set; }

        /// <summary>
        ///  虚拟钢板集合
        /// </summary>
        [Persistent("CRU_PIEs_CAL")]
        [DisplayName("虚拟钢板集合")]
        public List<TB_PLATE_FIC> CRU_PIEs_CAL { get; set; }
        /// <summary>
        /// 母板虚拟钢板集合1
        /// </summary>
        [Persistent("CRU_PIEs_1")]
        [DisplayName("母板虚拟钢板集合1")]
        public List<TB_PLATE_FIC> CRU_PIEs_1 { get; set; }

        /// <summary>
        /// 母板虚拟钢板集合2
        /// </summary>
        [Persistent("CRU_PIEs_2")]
        [DisplayName("母板虚拟钢板集合2")]
        public List<TB_PLATE_FIC> CRU_PIEs_2 { get; set; }

        /// <summary>
        /// 母板虚拟钢板集合3
        /// </summary>
        [Persistent("CRU_PIEs_3")]
        [DisplayName("母板虚拟钢板集合3")]
        public List<TB_PLATE_FIC> CRU_PIEs_3 { get; set; }

        /// <summary>
        /// 母板虚拟钢板集合4
        /// </summary>
        [Persistent("CRU_PIEs_4")]
        [DisplayName("母板虚拟钢板集合4")]
        public List<TB_PLATE_FIC> CRU_PIEs_4 { get; set; }

        /// <summary>
        /// 母板虚拟钢板集合5
        /// </summary>
        [Persistent("CRU_PIEs_5")]
        [DisplayName("母板虚拟钢板集合5")]
        public List<TB_PLATE_FIC> CRU_PIEs_5 { get; set; }

        /// <summary>
        /// 母板虚拟钢板集合6
        /// </summary>
        [Persistent("CRU_PIEs_6")]
        [DisplayName("母板虚拟钢板集合6")]
        public List<TB_PLATE_FIC> CRU_PIEs_6 { get; set; }

        /// <summary>
        /// 宽度1
        /// </summary>
        [Persistent("WID_1")]
        [DisplayName("宽度1")]
        public decimal WID_1 { get; set; }

        /// <summary>
        /// 宽度2
        /// </summary>
        [Persistent("WID_2")]
        [DisplayName("宽度2")]
        public decimal WID_2 { get; set; }

        /// <summary>
        /// 宽度3
        /// </summary>
        [Persistent("WID_3")]
        [DisplayName("宽度3")]
        public decimal WID_3 { get; set; }

        /// <summary>
        /// 宽度4
        /// </summary>
        [Persistent("WID_4")]
        [DisplayName("宽度4")]
        public decimal WID_4 { get; set; }

        /// <summary>
        /// 宽度5
        /// </summary>
        [Persistent("WID_5")]
        [DisplayName("宽度5")]
        public decimal WID_5 { get; set; }

        /// <summary>
        /// 宽度6
        /// </summary>
        [Persistent("WID_6")]
        [DisplayName("宽度6")]
        public decimal WID_6 { get; set; }

        /// <summary>
        /// 参与计算后的有效宽度1
        /// </summary>
        [Persistent("CAL_WID_1")]
        [DisplayName("宽度1")]
        public decimal CAL_WID_1 { get; set; }

        /// <summary>
        /// 参与计算后的有效宽度2
        /// </summary>
        [Persistent("CAL_WID_2")]
        [DisplayName("宽度2")]
        public decimal CAL_WID_2 { get; set; }

        /// <summary>
        /// 参与计算后的有效宽度3
        /// </summary>
        [Persistent("CAL_WID_3")]
        [DisplayName("宽度3")]
        public decimal CAL_WID_3 { get; set; }

        /// <summary>
        /// 参与计算后的有效宽度4
        /// </summary>
        [Persistent("CAL_WID_4")]
        [DisplayName("宽度4")]
        public decimal CAL_WID_4 { get; set; }

        /// <summary>
        /// 参与计算后的有效宽度5
        /// </summary>
        [Persistent("CAL_WID_5")]
        [DisplayName("宽度5")]
        public decimal CAL_WID_5 { get; set; }

        /// <summary>
        /// 钢种1
        /// </summary>
        [Persistent("STLGRD_1")]
        [DisplayName("钢种1")]
        public string STLGRD_1 { get; set; }

        /// <summary>
        /// 钢种2
        /// </summary>
        [Persistent("STLGRD_2")]
        [DisplayName("钢种2")]
        public string STLGRD_2 { get; set; }

        /// <summary>
        /// 钢种3
        /// </summary>
        [Persistent("STLGRD_3")]
        [DisplayName("钢种3")]
        public string STLGRD_3 { get; set; }

        /// <summary>
        /// 钢种4
        /// </summary>
        [Persistent("STLGRD_4")]
        [DisplayName("钢种4")]
        public string STLGRD_4 { get; set; }

        /// <summary>
        /// 钢种5
        /// </summary>
        [Persistent("STLGRD_5")]
        [DisplayName("钢种5")]
        public string STLGRD_5 { get; set; }

        /// <summary>
        /// 钢种6
        /// </summary>
        [Persistent("STLGRD_6")]
        [DisplayName("钢种6")]
        public string STLGRD_6 { get; set; }
        /// <summary>
        /// 母板区分
        /// </summary>
        [Persistent("FD_FLG")]
        [DisplayName("母板区分")]
        public int FD_FLG { get; set; }


        /// <summary>
        /// 实际虚拟钢板集合
        /// </summary>
        [Persistent("CRU_PIEs_ACT")]
        [DisplayName("实际虚拟钢板集合")]
        public List<TB_PLATE_FIC> CRU_PIEs_ACT { get; set; }

        /// <summary>
        /// 临时虚拟钢板集合
        /// </summary>
        [Persistent("CRU_PIEs_TMP")]
        [DisplayName("临时虚拟钢板集合")]
        public List<TB_PLATE_FIC> CRU_PIEs_TMP { get; set; }

        /// <summary>
        /// 最大虚拟钢板集合
        /// </summary>
        [Persistent("MAX_CRU_PIEs")]
        [DisplayName("最大虚拟钢板集合")]
        public List<TB_PLATE_FIC> MAX_CRU_PIEs { get; set; }

        /// <summary>
        /// 最小虚拟钢板集合
        /// </summary>
        [Persistent("MIN_CRU_PIEs")]
        [DisplayName("最小虚拟钢板集合")]
        public List<TB_PLATE_FIC> MIN_CRU_PIEs { get; set; }

        /// <summary>
        /// 分组
        /// </summary>
        [Persistent("CNT")]
        [DisplayName("分组")]
        public int CNT { get; set; }

        /// <summary>
        /// 长度
        /// </summary>
        [Persistent("LEN")]
        [DisplayName("长度")]
        public decimal LEN { get; set; }

        /// <summary>
        /// 超期的订单数
        /// </summary>
        [Persistent("DEL_CNT")]
        [DisplayName("超期订单数")]
        public int DEL_CNT { get; set; }

        /// <summary>
        /// 组号
        /// </summary>
        [Persistent("GRP_ID_1")]
        [DisplayName("组号")]
        public decimal GRP_ID_1 { get; set; }

        /// <summary>
        /// 组号
        /// </summary>
        [Persistent("GRP_ID_2")]
        [DisplayName("组号")]
        public decimal GRP_ID_2 { get; set; }

        /// <summary>
        /// 组号
        /// </summary>
        [Persistent("GRP_ID_3")]
        [DisplayName("组号")]
        public decimal GRP_ID_3 { get; set; }

        /// <summary>
        /// 组号
        /// </summary>
        [Persistent("GRP_ID_4")]
        [DisplayName("组号")]
        public decimal GRP_ID_4 { get; set; }

        /// <summary>
        /// 组号
        /// </summary>
        [Persistent("GRP_ID_5")]
        [DisplayName("组号")]
        public decimal GRP_ID_5 { get; set; }

        /// <summary>
        /// 标准
        /// </summary>
        [Persistent("STDSPEC")]
        [DisplayName("标准")]
        public string STDSPEC { get; set; }

        /// <summary>
        /// 标准1
        /// </summary>
        [Persistent("STDSPEC_1")]
        [DisplayName("标准1")]
        public string STDSPEC_1 { get; set; }

        /// <summary>
        /// 标准2
        /// </summary>
        [Persistent("STDSPEC_2")]
        [DisplayName("标准2")]
        public string STDSPEC_2 { get; set; }

        /// <summary>
        /// 标准3
        /// </summary>
        [Persistent("STDSPEC_3")]
        [DisplayName("标准3")]
        public string STDSPEC_3 { get; set; }

        /// <summary>
        /// 标准4
        /// </summary>
        [Persistent("STDSPEC_4")]
        [DisplayName("标准4")]
        public string STDSPEC_4 { get; set; }

        /// <summary>
        /// 标准5
        /// </summary>
        [Persistent("STDSPEC_5")]
        [DisplayName("标准5")]
        public string STDSPEC_5 { get; set; }



        /// <summary>
        /// 工序否可行
        /// </summary>
        [Persistent("ChkDiffStdl")]
        [DisplayName("工艺检查")]
        public string ChkDiffStdl { get; set; }
        /// <summary>
        /// 组
        /// </summary>
        public decimal decTpfWgt
        {
            // Plain auto-property with no backing logic. Unlike most of its neighbours it carries
            // neither a Persistent nor a DisplayName attribute, so nothing on this property names
            // a column for it. It is still a field of a Serializable class, so DeepCopy carries
            // its value into the clone.
            get; set;
        }

        /// <summary>
        /// 补偿长度
        /// </summary>
        [Persistent("COM_LEN")]
        [DisplayName("补偿长度")]
        public decimal COM_LEN { get; set; }


        /// <summary>
        /// 成材率
        /// </summary>
        [Persistent("CCL")]
        [DisplayName("成材率")]
        public decimal CCL { get; set; }

        /// <summary>
        /// 定尺类型
        /// </summary>
        [Persistent("SIZE_KND")]
        [DisplayName("定尺类型")]
        public string SIZE_KND { get; set; }

        /// <summary>
        /// 超期标记
        /// </summary>
        [Persistent("DEL_FLG")]
        [DisplayName("超期标记")]
        public string DEL_FLG { get; set; }

        /// <summary>
        /// Mapped under the same name as the property. With no DisplayName attribute, a
        /// System.ComponentModel property descriptor falls back to the property name itself as its
        /// display label.
        /// </summary>
        [Persistent("CAL_TGT")]
        public decimal CAL_TGT { get; set; }

        /// <summary>
        /// A decimal kept separately from CUT_LOSS and mapped to its own column; assigning one
        /// never updates the other.
        /// </summary>
        [Persistent("CUT_LOSS_NO")]
        public decimal CUT_LOSS_NO { get; set; }

        /// <summary>
        /// String value mapped under its own name; like every string here it is null until a loader
        /// or caller sets it, so comparisons on it must allow for null.
        /// </summary>
        [Persistent("FL")]
        public string FL { get; set; }

        /// <summary>
        /// Stored as a string rather than a bool or number, so any check against it depends on the
        /// exact text a caller or loader assigns.
        /// </summary>
        [Persistent("FLG_BTF")]
        public string FLG_BTF { get; set; }

        /// <summary>
        /// Same pattern as FLG_BTF: a free string with no validation in this class, persisted under
        /// its own property name.
        /// </summary>
        [Persistent("FLG_COM")]
        public string FLG_COM { get; set; }

        /// <summary>
        /// A separate property from MIN_LEN, mapped to a separate column; the two can hold
        /// different values and nothing here keeps them in step.
        /// </summary>
        [Persistent("LEN_MIN")]
        public decimal LEN_MIN { get; set; }

        /// <summary>
        /// Same column name as ORD_ITEM in TB_PLATE_ORDGRP, so both classes expose this value under
        /// one key; this class stores it as given.
        /// </summary>
        [Persistent("ORD_ITEM")]
        public string ORD_ITEM { get; set; }

        /// <summary>
        /// Same column name as ORD_NO in TB_PLATE_ORDGRP; the order number is held as a string, so
        /// leading zeros or padding survive unchanged.
        /// </summary>
        [Persistent("ORD_NO")]
        public string ORD_NO { get; set; }

        /// <summary>
        /// Kept apart from STLGRD and the numbered STLGRD_1 to STLGRD_6 properties; writing here
        /// changes none of them.
        /// </summary>
        [Persistent("STLGRD_TEMP")]
        public string STLGRD_TEMP { get; set; }

        /// <summary>
        /// Kept apart from THK, THK_MIN and THK_MAX; a new instance holds 0 here until it is
        /// assigned.
        /// </summary>
        [Persistent("THK_TEMP")]
        public decimal THK_TEMP { get; set; }

        /// <summary>
        /// A string property mapped under its own name, with no DisplayName, so a bound grid labels
        /// it TRIM_FL.
        /// </summary>
        [Persistent("TRIM_FL")]
        public string TRIM_FL { get; set; }

        /// <summary>
        /// Decimal mapped under its own name; it is independent of WID, CAL_WID and the numbered
        /// width properties in this class.
        /// </summary>
        [Persistent("WID_RESULT_M")]
        public decimal WID_RESULT_M { get; set; }

        /// <summary>
        /// Decimal paired by name with WID_RESULT_M but stored independently; this class sets no
        /// ordering or relation between the two values.
        /// </summary>
        [Persistent("WID_RESULT_MIN")]
        public decimal WID_RESULT_MIN { get; set; }

        /// <summary>
        /// Unattributed auto-property, separate from decTpfWgt; it starts at 0 on a new instance
        /// and, being part of this Serializable class, is copied by DeepCopy.
        /// </summary>
        public decimal decTpfWgt_ACT { get; set; }
    }

    /// <summary>
    /// 钢种组
    /// </summary>
    public class TB_PLATE_GRP_THKGRP
    {

        /// <summary>
        /// 宽度
        /// </summary>
        [Persistent("WID")]
        [DisplayName("宽度")]
        public decimal WID { get; set; }

        /// <summary>
        /// 厚度上限
        /// </summary>
        [Persistent("THK_MAX")]
        [DisplayName("厚度上限")]
        public decimal THK_MAX { get; set; }

        /// <summary>
        /// 厚度
        /// </summary>
        [Persistent("THK")]
        [DisplayName("厚度")]
        public decimal THK { get; set; }

        /// <summary>
        /// 厚度下限
        /// </summary>
        [Persistent("THK_MIN")]
        [DisplayName("厚度下限")]
        public decimal THK_MIN { get; set; }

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
        /// 长度最小值
        /// </summary>
        [Persistent("MIN_LEN")]
        [DisplayName("长度最小值")]
        public decimal MIN_LEN { get; set; }
        /// <summary>
        /// 长度最大值
        /// </summary>
        [Persistent("MAX_LEN")]
        [DisplayName("长度最大值")]
        public decimal MAX_LEN { get; set; }

        /// <summary>
        /// 最小目标重量
        /// </summary>
        [Persistent("MIN_WGT")]
        [DisplayName("最小重量")]
        public decimal MIN_WGT { get; set; }
        /// <summary>
        /// 最大目标重量
        /// </summary>
        [Persistent("MAX_WGT")]
        [DisplayName("最大重量")]
        public decimal MAX_WGT { get; set; }

        /// <summary>
        /// 长度
        /// </summary>
        [Persistent("SLAB_LEN")]
        [DisplayName("长度")]
        public decimal SLAB_LEN { get; set; }

        /// <summary>
        /// 参与计算后的有效宽度
        /// </summary>
        [Persistent("CAL_WID")]
        [DisplayName("宽度")]
        public decimal CAL_WID { get; set; }
        /// <summary>
        /// 厚度
        /// </summary>
        [Persistent("CAL_THK")]
        [DisplayName("厚度")]
        public decimal CAL_THK { get; set; }
        /// <summary>
        /// 长度
        /// </summary>
        [Persistent("CAL_LEN")]
        [DisplayName("长度")]
        public decimal CAL_LEN { get; set; }

        /// <summary>
        /// 宽度
        /// </summary>
        [Persistent("SLAB_WID")]
        [DisplayName("宽度")]
        public decimal SLAB_WID { get; set; }

        /// <summary>
        /// 补偿长度
        /// </summary>
        [Persistent("COM_LEN")]
        [DisplayName("补偿长度")]
        public decimal COM_LEN { get; set; }


        /// <summary>
        /// 虚拟钢板集合
        /// </summary>
        public List<TB_PLATE_FIC> TPF_TMP { get; set; }

        /// <summary>
        /// 厚度组
        /// </summary>
        public List<TB_PLATE_GRP> THK_GRP { get; set; }
        /// <summary>
        /// 临时组
        /// </summary>
        public List<TB_PLATE_GRP> GRP_TMP { get; set; }


        /// <summary>
        /// 实际组
        /// </summary>
        public List<TB_PLATE_GRP> GRP_ACT { get; set; }

        /// <summary>
        /// 成材率
        /// </summary>
        public decimal RATE { get; set; }

        /// <summary>
        /// 超支
        /// </summary>
        public string OVER_FLG { get; set; }

        /// <summary>
        /// 交货期
        /// </summary>
        [Persistent("CUST_DEL_TO_DATE")]
        [DisplayName("交货期")]
        public string CUST_DEL_TO_DATE { get; set; }
        /// <summary>
        /// 工序否可行
        /// </summary>
        [Persistent("ChkDiffStdl")]
        [DisplayName("工艺")]
        public string ChkDiffStdl { get; set; }

        /// <summary>
        /// 组
        /// </summary>
        public decimal decTpfWgt
        {
            // Same shape as decTpfWgt on TB_PLATE_GRP: an auto-property with no Persistent or
            // DisplayName attribute. This class lacks the Serializable attribute, so passing an
            // instance of it to a BinaryFormatter throws; a clone of its THK_GRP, GRP_TMP or
            // GRP_ACT entries has to go through TB_PLATE_GRP.DeepCopy on each element.
            get; set;
        }


        /// <summary>
        /// 成材率
        /// </summary>
        [Persistent("CCL")]
        [DisplayName("成材率")]
        public decimal CCL { get; set; }
    }

    /// <summary>
    /// 组汇总文件
    /// </summary>
    public class TB_PLATE_ORDGRP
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
        /// 虚拟钢板集合
        /// </summary>
        [Persistent("CRU_PIEs")]
        [DisplayName("虚拟钢板集合")]
        public List<TB_PLATE_FIC> CRU_PIEs { get; set; }

        /// <summary>
        /// Order length, mapped under the same name; with no DisplayName it shows as ORD_LEN in
        /// bound views. The class's CRU_PIEs list is null on a new instance and must be assigned
        /// before plates are added.
        /// </summary>
        [Persistent("ORD_LEN")]
        public decimal ORD_LEN { get; set; }

        /// <summary>
        /// Stored as given; this class does not compare it with ORD_LEN or ORD_LEN_MIN, so any
        /// required ordering of the three lengths is left to the code that fills them.
        /// </summary>
        [Persistent("ORD_LEN_MAX")]
        public decimal ORD_LEN_MAX { get; set; }

        /// <summary>
        /// Lower length value for the order, stored independently of ORD_LEN_MAX; a new instance
        /// holds 0 here, which is indistinguishable from an explicitly loaded 0.
        /// </summary>
        [Persistent("ORD_LEN_MIN")]
        public decimal ORD_LEN_MIN { get; set; }

        /// <summary>
        /// Order thickness as a decimal, mapped under its own name; it is kept separate from the
        /// thickness fields of TB_PLATE_GRP and is not copied into them by this class.
        /// </summary>
        [Persistent("ORD_THK")]
        public decimal ORD_THK { get; set; }

        /// <summary>
        /// Order width as a decimal, mapped under its own name; nothing in this class links it to
        /// the widths held by the plates in CRU_PIEs.
        /// </summary>
        [Persistent("ORD_WID")]
        public decimal ORD_WID { get; set; }

        /// <summary>
        /// String kept under the same column name as SIZE_KND on TB_PLATE_GRP, so the two classes
        /// share a key for this value; this class stores whatever text is assigned, null by
        /// default.
        /// </summary>
        [Persistent("SIZE_KND")]
        public string SIZE_KND { get; set; }
    }
}
