// 宿主框架 CommonService 的替身：缓存。插件只取缓存、从不写入，故替身中总是无缓存
namespace CommonService.Cache
{
    /// <summary>
    /// 缓存处理
    /// </summary>
    public class CacheProc
    {
        /// <summary>
        /// 取缓存（无缓存返回默认值）
        /// </summary>
        /// <param name="name">缓存名</param>
        /// <param name="key">键</param>
        public static T GetCache<T>(string name, string key)
        {
            return default(T);
        }
    }
}
