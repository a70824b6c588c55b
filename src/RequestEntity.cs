namespace SlabHandle
{
    /// <summary>
    /// 更新请求体
    /// </summary>
    public class RequestEntity
    {
        /// <summary>
        /// 消息
        /// </summary>
        public string msg { get; set; }

        /// <summary>
        /// 成功返回数据
        /// </summary>
        public object data { get; set; }

        /// <summary>
        /// 状态码
        /// </summary>
        public string code { get; set; }
    }

}
