/*
 * A fixture starts the CrmServer program on a background thread at a free loopback port and waits
 * until that port accepts TCP connections. Through IClassFixture, xUnit builds one fixture and
 * shares that single server among all tests in CardCheckTests. Each request test builds a JSON
 * request that points at the server's URL and runs it through PosProc.General, then checks the
 * returned bool, the MsgInfo and the response object. Two further tests call
 * PosBussiness.PostTrans_Json and PostWebRequest directly, once against the login endpoint and
 * once against a port with no listener.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using CommonService.PubData;
using ElneRix.Bussiness;
using ElneRix.Data;
using ElneRix.InnerData;
using ElneRix.Proc;
using Xunit;

namespace ElneRix.Tests
{
    /// <summary>
    /// 在空闲的回环端口上启动CRM替身服务器
    /// </summary>
    public class CrmServerFixture
    {
        public string Url { get; private set; }

        public CrmServerFixture()
        {
            Url = "http://127.0.0.1:" + FreePort();
            // The server's top-level code ends in app.Run, which blocks, so it needs its own
            // thread. It receives "--urls" so that Kestrel binds the chosen URL. IsBackground lets
            // the test process exit without stopping the server.
            Thread server = new Thread(() => Assembly.Load("CrmServer").EntryPoint.Invoke(null, new object[] { new[] { "--urls", Url } }));
            server.IsBackground = true;
            server.Start();
            // This polls up to 100 times with a 100 ms pause, about 10 seconds in all. The first
            // successful TCP connect shows that the server is listening and returns from the
            // constructor.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", new Uri(Url).Port))
                    {
                        return;
                    }
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new TimeoutException("CRM替身服务器未启动");
        }

        /// <summary>
        /// Binding port 0 makes the operating system pick an unused loopback port. Stopping the
        /// listener releases that port again, so the caller can bind it or, as in the closed-port
        /// test, find nothing listening there.
        /// </summary>
        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }

    /// <summary>
    /// 查卡：PosProc.General 经CRM替身服务器
    /// </summary>
    public class CardCheckTests : IClassFixture<CrmServerFixture>
    {
        private readonly string url;

        public CardCheckTests(CrmServerFixture fixture)
        {
            url = fixture.Url;
        }

        /// <summary>
        /// Values are joined into the JSON text without escaping, so they must not contain quotes
        /// or backslashes. The password goes into AppKey and "posuser" into Appsecret. The "wrong"
        /// case shows that AppKey reaches the login as the password, because its failure message
        /// carries the server's 用户名或密码错误 text.
        /// </summary>
        private string Request(string cdh, string password = "pos@2026", string tradeType = "SALEQUERY")
        {
            return "{\"TradeType\":\"" + tradeType + "\",\"Url\":\"" + url + "\",\"AppKey\":\"" + password
                + "\",\"Appsecret\":\"posuser\",\"Data\":{\"cdh\":\"" + cdh + "\"}}";
        }

        [Fact]
        public void CardInUseIsAnswered()
        {
            object resObj;
            MsgInfo msgInfo;
            // The card number is padded with spaces, yet the returned cardNum is the bare number.
            // The test therefore only passes if the padded input still finds the card.
            Assert.True(PosProc.General(Request(" 6001000100010001 "), out resObj, out msgInfo));
            // On success the call returns true and leaves msgInfo null. A ReturnCode of "0" marks
            // success, while failures use "-1".
            Assert.Null(msgInfo);
            R_Innner_Resp res = Assert.IsType<R_Innner_Resp>(resObj);
            Assert.Equal("0", res.ReturnCode);
            R_CheckCard card = Assert.IsType<R_CheckCard>(res.Data);
            Assert.Equal("6001000100010001", card.cardNum);
            Assert.Equal("使用中", card.state);
            Assert.Equal(200.5, card.balance);
            Assert.Equal("储值卡", card.cardTypeName);
            Assert.Null(card.retCode);
        }

        /// <summary>
        /// There are four failure routes: a card whose state is lost, a card the server does not
        /// know (its 404 message is prefixed), a login rejected for a wrong password, and an empty
        /// trade type that is refused. Each one returns false with code 2001.
        /// </summary>
        [Theory]
        [InlineData("6001000100010002", "pos@2026", "SALEQUERY", "该卡状态不可用：已挂失")]
        [InlineData("6001000100010009", "pos@2026", "SALEQUERY", "接口返回失败：卡不存在：6001000100010009")]
        [InlineData("6001000100010001", "wrong", "SALEQUERY", "token获取异常!用户名或密码错误")]
        [InlineData("6001000100010001", "pos@2026", "", "接口操作类型错误！")]
        public void FailuresAreReported(string cdh, string password, string tradeType, string message)
        {
            object resObj;
            MsgInfo msgInfo;
            Assert.False(PosProc.General(Request(cdh, password, tradeType), out resObj, out msgInfo));
            Assert.Equal(2001, msgInfo.Code);
            Assert.Equal(message, msgInfo.Msg);
            // Some failures give no response object. When one is given, it must carry ReturnCode
            // "-1".
            if (resObj != null)
            {
                Assert.Equal("-1", ((R_Innner_Resp)resObj).ReturnCode);
            }
        }

        [Fact]
        public void RequestThatIsNotJsonIsRefused()
        {
            object resObj;
            MsgInfo msgInfo;
            // Text that is not JSON makes General return false with the input-conversion message.
            Assert.False(PosProc.General("not json", out resObj, out msgInfo));
            Assert.Equal("入参转化失败！", msgInfo.Msg);
        }

        [Fact]
        public void PostTransJsonAndPostWebRequestReachTheServer()
        {
            // The server reads the username and password from the query string, so the "{}" body
            // plays no part. A successful login reply contains the code "96960" as a JSON string.
            string login = url + "/ncard/v1/login?username=posuser&password=pos@2026";
            string response = "";
            Assert.True(PosBussiness.PostTrans_Json(login, "{}", ref response));
            Assert.Contains("\"96960\"", response);
            // PostWebRequest returns the response body itself rather than filling a ref argument.
            Assert.Contains("\"96960\"", PosBussiness.PostWebRequest(login, "a=1"));
        }

        [Fact]
        public void PostTransJsonTriesTwiceThenFailsOnAClosedPort()
        {
            string response = "";
            // FreePort hands back a port whose listener has already stopped, so the connection is
            // refused. After its retry, PostTrans_Json returns false and puts a message starting
            // with 接口网络再次访问异常 into response.
            Assert.False(PosBussiness.PostTrans_Json("http://127.0.0.1:" + CrmServerFixture.FreePort() + "/x", "{}", ref response));
            Assert.StartsWith("接口网络再次访问异常：", response);
        }
    }
}
