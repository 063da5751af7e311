// 宿主框架 CommonService 的替身：数据库访问，Dapper 执行 SQLite，连接串取配置 DB_CONNECTION
using System;
using System.Data;
using CommonService.Utils.Common;
using Dapper;
using Microsoft.Data.Sqlite;

namespace CommonService.Utils.Db
{
    /// <summary>
    /// 数据库帮助类
    /// </summary>
    public class DbHelper
    {
        private static SqliteConnection CreateConnection()
        {
            return new SqliteConnection(ConfigUtils.GetConfigValue("DB_CONNECTION"));
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="sql">SQL</param>
        /// <param name="param">参数</param>
        public static DataTable SelectAll(string sql, object param)
        {
            using (SqliteConnection conn = CreateConnection())
            using (IDataReader reader = conn.ExecuteReader(sql, param))
            {
                DataTable dt = new DataTable();
                dt.Load(reader);
                return dt;
            }
        }

        /// <summary>
        /// 在事务中新增或更新，返回影响行数
        /// </summary>
        /// <param name="sql">SQL</param>
        /// <param name="param">参数</param>
        public static int InsertOrUpdateSqlWithTran(string sql, object param)
        {
            using (SqliteConnection conn = CreateConnection())
            {
                conn.Open();
                using (SqliteTransaction tran = conn.BeginTransaction())
                {
                    int rows = conn.Execute(sql, param, tran);
                    tran.Commit();
                    return rows;
                }
            }
        }
    }

    /// <summary>
    /// 数据库取值
    /// </summary>
    public class DbUtils
    {
        /// <summary>
        /// 取整数（DBNull为0）
        /// </summary>
        public static int GetInt(object obj)
        {
            return obj == null || obj is DBNull ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 取字符串（DBNull为空串）
        /// </summary>
        public static string GetString(object obj)
        {
            return Convert.ToString(obj);
        }
    }
}
