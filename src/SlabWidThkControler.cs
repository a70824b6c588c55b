/*
 * Runs the leftover slab matching for one slab number and reports the outcome as a RequestEntity,
 * with code "1" on success or "0" after logging any exception.
 */
using System;
using System.Reflection;
using log4net;
using Newtonsoft.Json;


namespace SlabHandle
{
    public partial class SlabWidThkControler
    {

        /// <summary>
        /// 宽厚板余坯匹配
        /// </summary>
        public static RequestEntity reqBulkSlabSupersede(string strSlabNo)
        {
            RequestEntity res = new RequestEntity();
            try
            {
                logger.Info("******宽厚板余坯匹配开始******");

                // Only whether this call throws decides the result.
                BulkSlabSup(strSlabNo);

                //成功
                res.msg = "操作成功！";
                res.code = "1";
            }
            catch (Exception ex)
            {
                //失败
                res.msg = "数据库错误！";
                // Every exception type gets this same database message.
                res.code = "0";
                logger.Error("AddSurplusMaterial 报错 : ", ex);
            }

            return res;
        }

    }
}
