// 宿主框架 CommonService 的替身：返回给宿主的消息
namespace CommonService.PubData
{
    /// <summary>
    /// 消息信息
    /// </summary>
    public class MsgInfo
    {
        /// <summary>
        /// 消息代码
        /// </summary>
        public int Code { get; set; }
        /// <summary>
        /// 消息内容
        /// </summary>
        public string Msg { get; set; }
    }
}
