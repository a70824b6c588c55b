/*
 * Maps the FP_RHRSLT table down to a single HEAT_NO column, held as a string.
 */
using System;
using SOA.Persistent;
using System.ComponentModel;
using Newtonsoft.Json;

namespace SlabHandle.Enity
{
    /// <summary>
    /// Only a parameterless constructor exists, so HEAT_NO stays null until it is set.
    /// </summary>
    [Serializable]
    [SOA.Persistent.TableAttribute("FP_RHRSLT")]
    public class FP_RHRSLT
    {
        #region EntityContructor

        /// <summary>
        /// The constructor of FP_RHRSLT
        /// </summary>
        public FP_RHRSLT()
        {
        }

        #endregion
        #region EntityProperty

        /// <summary>
        /// 炉号 : HEAT_NO
        /// </summary>
        [PersistentAttribute("HEAT_NO")]
        [DisplayName("炉号")]
        public string HEAT_NO { get; set; }


        #endregion
    }
}
