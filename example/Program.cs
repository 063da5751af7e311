/*
 * Reads the request JSON from the file named by the first argument, passes it to PosProc.General,
 * and prints the response object as indented JSON, followed by the MsgInfo when one is set.
 */
using System;
using System.IO;
using CommonService.PubData;
using ElneRix.Proc;
using Newtonsoft.Json;

namespace ElneRix.Example
{
    /// <summary>
    /// 示例：代替POS中间件，读取请求文件调用PosProc.General并打印结果
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            object resObj;
            MsgInfo msgInfo;
            PosProc.General(File.ReadAllText(args[0]), out resObj, out msgInfo);
            Console.WriteLine(JsonConvert.SerializeObject(resObj, Formatting.Indented));
            if (msgInfo != null)
            {
                Console.WriteLine(JsonConvert.SerializeObject(msgInfo));
            }
        }
    }
}
