// 宿主框架 CommonService 的替身：日志写入程序目录下 Log 文件夹中的按日文件
using System;
using System.IO;

namespace CommonService
{
    /// <summary>
    /// 日志帮助类
    /// </summary>
    public class LogHelper
    {
        private static readonly object locker = new object();

        /// <summary>
        /// 记录一般日志
        /// </summary>
        /// <param name="msg">日志内容</param>
        public static void Info(string msg)
        {
            Write("INFO", msg);
        }

        /// <summary>
        /// 记录接口日志
        /// </summary>
        /// <param name="title">标题</param>
        /// <param name="msg">日志内容</param>
        public static void InfoInterface(string title, string msg)
        {
            Write("INTERFACE", title + " " + msg);
        }

        private static void Write(string level, string text)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Log");
            DateTime now = DateTime.Now;
            lock (locker)
            {
                Directory.CreateDirectory(dir);
                File.AppendAllText(Path.Combine(dir, now.ToString("yyyyMMdd") + ".log"),
                    now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " [" + level + "] " + text + Environment.NewLine);
            }
        }
    }
}
