// 宿主框架 CommonService 的替身：错误消息
using CommonService.PubData;

namespace CommonService.Log
{
    /// <summary>
    /// 错误消息
    /// </summary>
    public class ErrorMsg
    {
        /// <summary>
        /// 2001：业务处理失败
        /// </summary>
        /// <param name="msg">失败描述</param>
        /// <returns></returns>
        public static MsgInfo E2001(string msg)
        {
            return new MsgInfo { Code = 2001, Msg = msg };
        }
    }
}
