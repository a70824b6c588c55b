/*
 * Maps rows of FP_SLAB_ADD to two string columns, a slab number and a slab type mark, and is
 * marked for both binary and Json.NET serialization.
 */
using System;
using SOA.Persistent;
using System.ComponentModel;
using Newtonsoft.Json;

namespace SlabHandle.Enity
{
    /// <summary>
    /// Both properties start null, and nothing here requires SLAB_NO to be set or to be unique.
    /// </summary>
    [Serializable]
    [SOA.Persistent.TableAttribute("FP_SLAB_ADD")]
    [Newtonsoft.Json.JsonObject]
    public class FP_SLAB_ADD
    {
        #region EntityContructor

        /// <summary>
        /// The constructor of FP_SLAB_ADD
        /// </summary>
        public FP_SLAB_ADD()
        {
        }

        #endregion
        #region EntityProperty

        /// <summary>
        /// 板坯号 : SLAB_NO
        /// </summary>
        [PersistentAttribute("SLAB_NO")]
        [DisplayName("板坯号")]
        public string SLAB_NO { get; set; }

        /// <summary>
        /// 板坯类型标注 : SLAB_TYPE
        /// </summary>
        [PersistentAttribute("SLAB_TYPE")]
        [DisplayName("板坯类型标注")]
        public string SLAB_TYPE { get; set; }


        #endregion
    }
}
