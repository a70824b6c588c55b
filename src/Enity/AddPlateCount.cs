/*
 * Describes a row with four columns, each property bound by its Persistent attribute to the
 * same-named column and labelled by DisplayName. Unlike the table entities, it carries no Table or
 * Serializable attribute, and COUNT is a decimal rather than an integer.
 */
using System;
using System.ComponentModel;
using SOA.Persistent;

namespace SlabHandle.Enity
{
    public class AddPlateCount
    {
        /// <summary>
        /// 炉号
        /// </summary> 
        [Persistent("HEAT_NO")]
        [DisplayName("炉号")]
        public String HEAT_NO { get; set; }
        /// <summary>
        /// 厚度
        /// </summary> 
        [Persistent("THK")]
        [DisplayName("厚度")]
        public decimal THK { get; set; }
        /// <summary>
        /// 执行标准 
        /// </summary> 
        [Persistent("aply_stdspec")]
        [DisplayName("执行标准")]
        public String aply_stdspec { get; set; }
        /// <summary>
        /// 数量
        /// </summary> 
        [Persistent("COUNT")]
        [DisplayName("数量")]
        public decimal COUNT { get; set; }
    }
}
