/*
 * Holds one design-limit row: a lower bound MINI and an upper bound MAXI, qualified by plant,
 * applied item, line, applied code and SLAB_TYP strings, together with insert and update audit
 * strings. Like the other entities, it is a serializable, attribute-mapped set of properties with
 * no logic.
 */
using System;
using System.ComponentModel;
using SOA.Persistent;

namespace SlabHandle
{
    [Table("EP_SLABDESIGN")]
    [Serializable]
    public class EP_SLABDESIGN
    {
        [Persistent("PLT")]
        [DisplayName("工厂")]
        public string PLT
        {
            get;set;
        }
        [Persistent("APLY_ITEM")]
        [DisplayName("适用项目")]
        public string APLY_ITEM
        {
            get;set;
        }
        [Persistent("PRC_LINE")]
        [DisplayName("机号")]
        public string PRC_LINE
        {
            get;set;
        }
        [Persistent("APLY_FL")]
        [DisplayName("适用代码")]
        public string APLY_FL
        {
            get;set;
        }
        /// <summary>
        /// Nothing here checks that MINI is at most MAXI, and both are non-nullable decimals, so an
        /// unset row reads as the range 0 to 0.
        /// </summary>
        [Persistent("MINI")]
        [DisplayName("下限")]
        public decimal MINI
        {
            get;set;
        }
        [Persistent("MAXI")]
        [DisplayName("上限")]
        public decimal MAXI
        {
            get;set;
        }
        [Persistent("INS_DATE")]
        [DisplayName("录入日期")]
        public string INS_DATE
        {
            get;set;
        }
        [Persistent("INS_TIME")]
        [DisplayName("录入时刻")]
        public string INS_TIME
        {
            get;set;
        }
        [Persistent("INS_EMP")]
        [DisplayName("录入人员")]
        public string INS_EMP
        {
            get;set;
        }
        [Persistent("UPD_DATE")]
        [DisplayName("修改日期")]
        public string UPD_DATE
        {
            get;set;
        }
        [Persistent("UPD_TIME")]
        [DisplayName("修改时间")]
        public string UPD_TIME
        {
            get;set;
        }
        [Persistent("UPD_EMP")]
        [DisplayName("修改人员")]
        public string UPD_EMP
        {
            get;set;
        }

        /// <summary>
        /// SLAB_TYP has no DisplayName attribute, so descriptor-based views label it with its
        /// property name.
        /// </summary>
        [Persistent("SLAB_TYP")]
        public string SLAB_TYP { get; set; }
    }
}
