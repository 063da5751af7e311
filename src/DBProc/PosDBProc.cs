/*
 * Reads and writes the external interface's settings in the POS_INTERFACE table, with a cache
 * lookup in front of the parameter read. GetInterfaceParam returns cached parameters for an id and
 * terminal, or a built-in default when the cache misses. SaveTokenForDB and GetTokenForDB share
 * one row, chosen by ID 17 and the app key. The save writes the token, its expiry and ent_id into
 * VAL5 to VAL7, and the read returns the token only while that expiry is still ahead.
 * UpateInterfaceParam writes VAL1 and VAL2 by ID.
 */
using CommonService;
using CommonService.Cache;
using CommonService.PubData;
using CommonService.Utils;
using CommonService.Utils.Db;
using System;
using System.Data;
using System.Globalization;
using System.Text;
using ElneRix.Utils;
using ElneRix.Data;
namespace ElneRix.DBProc
{
    public class PosDBProc
    {
        /// <summary>
        /// 获取接口参数(优先从缓存获取)
        /// </summary>
        /// <param name="id"></param>
        /// <param name="res"></param>
        /// <returns></returns>
        public static bool GetInterfaceParam(string id, string fdbh, string sktno, out InterfaceParam res, out string msg)
        {
            msg = string.Empty;
            res = null;
            // A null, empty or non-positive id falls back to "14". A non-numeric id makes
            // int.Parse throw, and nothing here catches it, so the exception reaches the caller.
            if (string.IsNullOrEmpty(id) || int.Parse(id) <= 0)
            {
                id = "14";
            }
            int nFdbh = -1;
            if (!string.IsNullOrEmpty(fdbh))
            {
                int.TryParse(fdbh, out nFdbh);
            }
            // The cache key is id, then "&", then sktno: id "0" with sktno "05" gives "14&05". A
            // hit returns at once.
            res = CacheProc.GetCache<InterfaceParam>("GetInterfaceParam", id + "&" + sktno);
            if (res != null)
            {
                return true;
            }
            //默认返回测试参数
            res = new InterfaceParam();
            res.Id = 1001;
            res.Name = "海鼎CRM接口";
            //测试地址
            res.Url = "https://crm-test.example:9302";
            //密钥
            res.Appkey = "YOUR_APPKEY";
            res.Appsecret = "YOUR_APPSECRET";
            return true;
        }
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="id"></param>
        /// <param name="token"></param>
        /// <param name="dateTime"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static bool UpateInterfaceParam(int id,string token,string dateTime,out string msg)
        {
            msg = string.Empty;
            StringBuilder strSql = new StringBuilder();
            try
            {
                object upObj = new object();
                strSql.Append(@" update POS_INTERFACE set ");
                // Only non-empty values go into the SET list: dateTime alone gives VAL2=:VAL2,
                // token alone gives VAL1=:VAL1, and both give VAL2=:VAL2 ,VAL1=:VAL1. The comma is
                // added only when VAL2 came first.
                if (!string.IsNullOrEmpty(dateTime))
                {
                    strSql.Append(@" VAL2=:VAL2 ");
                }
                if (!string.IsNullOrEmpty(token))
                {
                    strSql.Append(string.IsNullOrEmpty(dateTime) ? @" VAL1=:VAL1" : @" ,VAL1=:VAL1");
                }
                strSql.Append(@" WHERE ID= :ID");
                // The parameter object always carries VAL1, VAL2 and ID, even when one of the
                // values was left out of the SQL text.
                upObj = new
                {
                    VAL1= token,
                    VAL2 = dateTime,
                    ID =id
                };
                // Success means at least one row was updated. An ID that matches no row returns
                // false with msg still empty.
                if (DbHelper.InsertOrUpdateSqlWithTran(strSql.ToString(), upObj) > 0)
                {
                    return true;
                }
                return false;
            }
            catch (Exception eX)
            {
                msg = "token更新异常:" + eX.Message;
                LogHelper.Info(msg + ":" + eX.Message);
                return false;
            }
        }
        /// <summary>
        /// 获取token 并判断是否有效
        /// </summary>
        /// <param name="appkey"></param>
        /// <param name="res"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static bool GetTokenForDB(string appkey, out InterfaceParam res, out string msg)
        {
            msg = string.Empty;
            res = null;
            StringBuilder strSql = new StringBuilder();
            try
            {

                object queryObj = new object();

                // Reads the row keyed by ID 17 and the given appkey, the same key SaveTokenForDB
                // writes to. Only the first returned row is used.
                strSql.Append(@"select ID,NAME,APPKEY,APPSECRET,URL,VAL1,VAL2,VAL3,VAL4,VAL5,VAL6,VAL7 from POS_INTERFACE WHERE ID=:ID ");
                strSql.Append(@" AND APPKEY=:APPKEY ");
                queryObj = new
                {
                    ID = 17,
                    APPKEY = appkey,
                };
                DataTable dt = DbHelper.SelectAll(strSql.ToString(), queryObj);
                if (dt != null && dt.Rows.Count > 0)
                {
                    res = new InterfaceParam();
                    res.Id = DbUtils.GetInt(dt.Rows[0]["ID"]);
                    res.Name = DbUtils.GetString(dt.Rows[0]["NAME"]);                  
                    res.Url = DbUtils.GetString(dt.Rows[0]["URL"]);
                    res.Appkey = DbUtils.GetString(dt.Rows[0]["APPKEY"]);
                    res.Appsecret = DbUtils.GetString(dt.Rows[0]["APPSECRET"]);
                    res.Val1 = DbUtils.GetString(dt.Rows[0]["VAL1"]);
                    res.Val2 = DbUtils.GetString(dt.Rows[0]["VAL2"]);
                    res.Val3 = DbUtils.GetString(dt.Rows[0]["VAL3"]);
                    res.Val4 = DbUtils.GetString(dt.Rows[0]["VAL4"]);
                    var val5 = DbUtils.GetString(dt.Rows[0]["VAL5"]);//token
                    res.Val6 = DbUtils.GetString(dt.Rows[0]["VAL6"]);//过期时间
                    res.Val7 = DbUtils.GetString(dt.Rows[0]["VAL7"]);//ent_id
                    //判断token是否在有效期内
                    DateTimeFormatInfo dtIfo = new DateTimeFormatInfo();
                    dtIfo.ShortDatePattern = "yyyy-MM-dd HH:mm:ss";
                    DateTime time_begin = DateTime.Now;
                    DateTime time_end;
                    try
                    {
                        // VAL6 holds the expiry stored by SaveTokenForDB. If it cannot be
                        // converted, the expiry is set to now, so the check below treats the token
                        // as expired.
                        time_end = Convert.ToDateTime(res.Val6, dtIfo);
                    }
                    catch (Exception ex)
                    {
                        time_end = time_begin;
                    }
                    // The token is returned only when it is non-empty and its expiry is strictly
                    // later than now. An expiry one minute ahead keeps it. An expiry equal to now,
                    // or already past, leaves Val5 unset, so the caller has to fetch a new token.
                    if (!string.IsNullOrEmpty(val5) && DateTime.Compare(time_end, time_begin) > 0)
                    {
                        res.Val5 = val5;
                    }

                }
                else
                {
                    // A missing row is the only false result other than an exception. When the row
                    // exists the method returns true, even if the token was dropped.
                    msg = "此接口参数未定义";
                    return false;
                }
            }
            catch (Exception eX)
            {
                msg = "查询接口参数异常:" + eX.Message;
                return false;
            }
            return true;
        }
        /// <summary>
        /// 保存最新Token
        /// </summary>
        /// <param name="appkey"></param>
        /// <param name="token"></param>
        /// <param name="expires"></param>
        /// <param name="ent_id"></param>
        /// <returns></returns>
        public static bool SaveTokenForDB(string appkey, string token, string expires, string ent_id, out string msg)
        {
            msg = string.Empty;
            StringBuilder strSql = new StringBuilder();
            try
            {
                var addObj = new object();               
                strSql.Length = 0;
                // Writes token, expiry and ent_id together into the row that GetTokenForDB reads,
                // so the new token is returned there for as long as its expiry is ahead.
                strSql.Append(@" update POS_INTERFACE set VAL5=:VAL5,VAL6=:VAL6,VAL7=:VAL7 ");
                strSql.Append(@" WHERE ID=:ID AND APPKEY=:APPKEY");
                addObj = new
                {
                    ID = 17,
                    APPKEY = appkey,
                    VAL5 = token,
                    VAL6 = expires,
                    VAL7 = ent_id
                };
                // Exactly one row must be affected; zero or several return false with msg still
                // empty.
                if (DbHelper.InsertOrUpdateSqlWithTran(strSql.ToString(), addObj) != 1)
                {
                    return false;
                }
            }
            catch (Exception eX)
            {
                msg = "接口参数更新异常:" + eX.Message;
                LogHelper.InfoInterface("token更新异常！", eX.Message);
                return false;
            }
            return true;
        }
    }
}
