/*
 * Joins the entries of a sorted dictionary into key=value pairs separated by "&", leaving out
 * entries whose value is empty.
 */
using System.Collections.Generic;
using System.Text;

namespace ElneRix.Utils
{
    /// <summary>
    /// 描述：http请求接口
    /// </summary>
    public class WebUtils
    {
        /// <summary>
        /// 把请求参数拼接成字符串
        /// </summary>
        /// <param name="dicArray"></param>
        /// <returns></returns>
        public static string CreateLinkString(SortedDictionary<string, string> dicArray)
        {
            StringBuilder prestr = new StringBuilder();
            foreach (KeyValuePair<string, string> temp in dicArray)
            {
                // Pairs come out in the dictionary's key order, with no URL encoding: {a:"1",
                // b:"", c:"3"} gives "a=1&c=3", with no separator at either end.
                if (!string.IsNullOrEmpty(temp.Value))
                {
                    if (prestr.Length > 0)
                    {
                        prestr.Append("&");
                    }
                    prestr.Append(temp.Key + "=" + temp.Value);
                }
            }
            return prestr.ToString();
        }

    }
}
