// 宿主框架 CommonService 的替身：Json 转换（Newtonsoft.Json）与配置读取（进程环境变量）
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace CommonService.Utils.Common
{
    /// <summary>
    /// Json帮助类
    /// </summary>
    public class JsonHelper
    {
        /// <summary>
        /// Json转对象
        /// </summary>
        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>
        /// 对象转Json
        /// </summary>
        /// <param name="obj">对象</param>
        /// <param name="retain">true:只保留所列成员；false:过滤所列成员</param>
        /// <param name="props">成员名</param>
        public static string ToJson(object obj, bool retain, string[] props)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings();
            settings.ContractResolver = new LimitPropsContractResolver(props, retain);
            return JsonConvert.SerializeObject(obj, settings);
        }

        private class LimitPropsContractResolver : DefaultContractResolver
        {
            private readonly string[] props;
            private readonly bool retain;

            public LimitPropsContractResolver(string[] props, bool retain)
            {
                this.props = props;
                this.retain = retain;
            }

            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                return base.CreateProperties(type, memberSerialization).Where(p => props.Contains(p.PropertyName) == retain).ToList();
            }
        }
    }

    /// <summary>
    /// 配置读取
    /// </summary>
    public class ConfigUtils
    {
        /// <summary>
        /// 读取配置值（未配置返回空串）
        /// </summary>
        public static string GetConfigValue(string key)
        {
            return Environment.GetEnvironmentVariable(key) ?? "";
        }
    }
}
