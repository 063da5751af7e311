/*
 * The constructor runs before each test, so every test gets its own SQLite file. It sets
 * DB_CONNECTION to a new temporary path, runs the POS_INTERFACE.sql script there and adds one row
 * with ID 17 and APPKEY key17. The PosDBProc token methods then read and write that row through
 * DbHelper, which opens its connection from DB_CONNECTION. Because an environment variable is
 * process-wide, the file in use is whichever one the latest constructor set.
 */
using System;
using System.IO;
using ElneRix.Data;
using ElneRix.DBProc;
using Microsoft.Data.Sqlite;
using Xunit;

namespace ElneRix.Tests
{
    /// <summary>
    /// POS_INTERFACE 表中的token：每个测试用 POS_INTERFACE.sql 建一个新的 SQLite 文件
    /// </summary>
    public class TokenDbTests
    {
        public TokenDbTests()
        {
            // The GUID in the file name keeps one test's database apart from every other test's.
            string connection = "Data Source=" + Path.Combine(Path.GetTempPath(), "elnerix-" + Guid.NewGuid().ToString("N") + ".db");
            Environment.SetEnvironmentVariable("DB_CONNECTION", connection);
            using (SqliteConnection conn = new SqliteConnection(connection))
            {
                conn.Open();
                SqliteCommand cmd = conn.CreateCommand();
                // The INSERT is appended to the schema script and both run as a single command,
                // since Microsoft.Data.Sqlite executes every statement in the command text.
                cmd.CommandText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "POS_INTERFACE.sql"))
                    + "INSERT INTO POS_INTERFACE (ID, NAME, APPKEY) VALUES (17, 'CRM', 'key17');";
                cmd.ExecuteNonQuery();
            }
        }

        [Fact]
        public void SavedTokenIsGivenBackUntilItExpires()
        {
            string msg;
            InterfaceParam res;
            // The expiry is one hour ahead, in yyyy-MM-dd HH:mm:ss format. The token comes back in
            // Val5 and the fourth argument comes back in Val7.
            Assert.True(PosDBProc.SaveTokenForDB("key17", "tok-1", DateTime.Now.AddHours(1).ToString("yyyy-MM-dd HH:mm:ss"), "ent9", out msg));
            Assert.True(PosDBProc.GetTokenForDB("key17", out res, out msg));
            Assert.Equal("tok-1", res.Val5);
            Assert.Equal("ent9", res.Val7);

            // With an expiry one minute in the past, the read still succeeds but Val5 is null, so
            // an expired token is given back as no token.
            Assert.True(PosDBProc.SaveTokenForDB("key17", "tok-2", DateTime.Now.AddMinutes(-1).ToString("yyyy-MM-dd HH:mm:ss"), "ent9", out msg));
            Assert.True(PosDBProc.GetTokenForDB("key17", out res, out msg));
            Assert.Null(res.Val5);
        }

        [Fact]
        public void UnknownAppKeyIsUndefined()
        {
            string msg;
            InterfaceParam res;
            // An app key with no row makes both the save and the read fail, and the read reports
            // 此接口参数未定义.
            Assert.False(PosDBProc.SaveTokenForDB("nokey", "tok", "", "", out msg));
            Assert.False(PosDBProc.GetTokenForDB("nokey", out res, out msg));
            Assert.Equal("此接口参数未定义", msg);
        }

        [Fact]
        public void UpateInterfaceParamWritesTokenAndTime()
        {
            string msg;
            InterfaceParam res;
            // The update selects the row by ID 17, writing the token into Val1 and the time into
            // Val2. The later call with a null time leaves Val2 at the first value.
            Assert.True(PosDBProc.UpateInterfaceParam(17, "tokA", "2026-12-18 10:00:00", out msg));
            Assert.True(PosDBProc.UpateInterfaceParam(17, "tokB", null, out msg));
            Assert.True(PosDBProc.GetTokenForDB("key17", out res, out msg));
            Assert.Equal("tokB", res.Val1);
            Assert.Equal("2026-12-18 10:00:00", res.Val2);

            // A null token makes the update fail with a message that starts with token更新异常.
            Assert.False(PosDBProc.UpateInterfaceParam(17, null, null, out msg));
            Assert.StartsWith("token更新异常:", msg);
        }
    }
}
