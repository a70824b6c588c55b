/*
 * Maps one row of the TBDIPDO table onto eight string properties, each tied to its column by
 * PersistentAttribute. The class is marked both for binary serialization and for Json.NET. It
 * holds values only and does no parsing, checking or status handling of its own.
 */
using System;
using SOA.Persistent;
using System.ComponentModel;
using Newtonsoft.Json;

namespace SlabHandle.Enity
{
    /// <summary>
    /// Numeric-looking values such as TIMESTAMP and SERIALNO, as well as the STATUS flag, are plain
    /// strings here, so ordering or arithmetic on them needs a conversion first. Only the
    /// parameterless constructor exists, so every property is null until assigned.
    /// </summary>
    [Serializable]
    [SOA.Persistent.TableAttribute("TBDIPDO")]
    [Newtonsoft.Json.JsonObject]
    public class TBDIPDO
    {
        #region EntityContructor

        /// <summary>
        /// The constructor of TBDIPDO
        /// </summary>
        public TBDIPDO()
        {
        }

        #endregion
        #region EntityProperty

        /// <summary>
        /// 1970.1.1 8:00:00 至当前时间的毫秒数 : TIMESTAMP
        /// </summary>
        [PersistentAttribute("TIMESTAMP")]
        [DisplayName("1970.1.1 8:00:00 至当前时间的毫秒数")]
        public string TIMESTAMP { get; set; }

        /// <summary>
        /// 默认0，对于TIMESTAMP:重复时的区分号 : SERIALNO
        /// </summary>
        [PersistentAttribute("SERIALNO")]
        [DisplayName("默认0，对于TIMESTAMP:重复时的区分号")]
        public string SERIALNO { get; set; }

        /// <summary>
        /// 主键，BKDYC0001 ，有时序先后顺序的必须用同一个QUEUEID : QUEUEID
        /// </summary>
        [PersistentAttribute("QUEUEID")]
        [DisplayName("主键，BKDYC0001 ，有时序先后顺序的必须用同一个QUEUEID")]
        public string QUEUEID { get; set; }

        /// <summary>
        /// 未使用 : HEADER
        /// </summary>
        [PersistentAttribute("HEADER")]
        [DisplayName("未使用")]
        public string HEADER { get; set; }

        /// <summary>
        /// 前10位记录FORMID(例如：BKD001/BKD002) : DATA
        /// </summary>
        [PersistentAttribute("DATA")]
        [DisplayName("前10位记录FORMID(例如：BKD001/BKD002)")]
        public string DATA { get; set; }

        /// <summary>
        /// 发送方写入N，读取成功后变0，异常变1 : STATUS
        /// </summary>
        [PersistentAttribute("STATUS")]
        [DisplayName("发送方写入N，读取成功后变0，异常变1")]
        public string STATUS { get; set; }

        /// <summary>
        /// 读取时间 : PROCESSTIME
        /// </summary>
        [PersistentAttribute("PROCESSTIME")]
        [DisplayName("读取时间")]
        public string PROCESSTIME { get; set; }

        /// <summary>
        /// 读取异常备注 : DESCRIPTION
        /// </summary>
        [PersistentAttribute("DESCRIPTION")]
        [DisplayName("读取异常备注")]
        public string DESCRIPTION { get; set; }


        #endregion

    }
}
