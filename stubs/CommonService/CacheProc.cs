// 宿主框架 CommonService 的替身：进程内缓存
using System.Collections.Concurrent;

namespace CommonService.Cache
{
    /// <summary>
    /// 缓存处理
    /// </summary>
    public class CacheProc
    {
        private static readonly ConcurrentDictionary<string, object> cache = new ConcurrentDictionary<string, object>();

        /// <summary>
        /// 取缓存（无缓存返回默认值）
        /// </summary>
        /// <param name="name">缓存名</param>
        /// <param name="key">键</param>
        public static T GetCache<T>(string name, string key)
        {
            object value;
            return cache.TryGetValue(name + "|" + key, out value) && value is T ? (T)value : default(T);
        }
    }
}
