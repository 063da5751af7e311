/*
 * Sends HTTP requests to an external POS interface and holds helpers for login, encryption and
 * timestamps. GetAccessToken builds a login address from InterfaceParam, posts it through the
 * four-argument PostTrans_Json (RestSharp) and returns a token only when the reply carries message
 * OK and code 96960. The three-argument PostTrans_Json uses WebRequest, may switch the process to
 * TLS 1.2, installs a certificate callback for https, and retries once after a WebException.
 * PostWebRequest posts form data and returns either the body or an exception message. RSAEncrypt
 * and GetTimeStamp are standalone helpers with no shared state.
 */
using CommonService;
using CommonService.Utils.Common;
using ElneRix.Data;
using RestSharp;
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;

namespace ElneRix.Bussiness
{
    /// <summary>
    /// Pos接口业务类
    /// </summary>
    public class PosBussiness
    {
        /// <summary>
        /// 回调函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="certificate"></param>
        /// <param name="chain"></param>
        /// <param name="errors"></param>
        /// <returns></returns>
        public static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            // Accepts the server certificate only when the platform reported no policy error; a
            // name mismatch, chain problem or missing certificate makes the request fail.
            return errors == SslPolicyErrors.None;
        }

        /// <summary>
        /// 登录
        /// </summary>
        /// <param name="interfaceParam">接口参数</param>
        /// <param name="_msg">返回描述</param>
        /// <returns></returns>
        public static R_GetAccessToken GetAccessToken(InterfaceParam interfaceParam, out string _msg)
        {
            // Stays null on every failure path, so callers test the result for null and read _msg
            // for the reason.
            R_GetAccessToken interfaceResult = null;
            _msg = "";

            string response = string.Empty;
            // Credentials travel as query parameters: Appsecret fills username and Appkey fills
            // password, and MaskUrl hides the password part in logs. Url is joined directly, so a
            // trailing slash in it gives a double slash before ncard.
            string dataUrl = interfaceParam.Url + "/ncard/v1/login?username=" + interfaceParam.Appsecret + "&password=" + interfaceParam.Appkey;

            // The empty token means the four-argument overload adds no X-Auth-Token header, and
            // the request body is empty.
            if (PosBussiness.PostTrans_Json(dataUrl, "", ref response, ""))
            {
                R_GetAccessToken GetToken = JsonHelper.FromJson<R_GetAccessToken>(response);
                if (GetToken == null)
                {
                    _msg = "返回参数为空！";
                    return interfaceResult;
                }
                // Both checks must pass, message exactly OK (case-sensitive) and code 96960;
                // either mismatch returns null with the server's message in _msg.
                if (!GetToken.retCode.message.Equals("OK") || !GetToken.retCode.code.Equals("96960"))
                {
                    _msg = GetToken.retCode.message;
                    return interfaceResult;
                }
                // Only the token is copied into a fresh object; other reply fields are dropped.
                interfaceResult = new R_GetAccessToken();
                interfaceResult.token = GetToken.token;
            }
            else
            {
                // On transport failure response holds the empty body or the exception text set by
                // PostTrans_Json.
                _msg = response;
            }
            return interfaceResult;

        }

        /// <summary>
        /// 日志中隐藏地址里的密码
        /// </summary>
        private static string MaskUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return url;
            }
            // Replaces the value after any password= up to the next ampersand, ignoring case; for
            // example a=1&password=abc&b=2 becomes a=1&password=***&b=2.
            return Regex.Replace(url, "(password=)[^&]*", "$1***", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Json格式发送
        /// </summary>
        /// <param name="url">接口地址</param>
        /// <param name="data">发送的数据</param>
        /// <param name="response">返回数据</param>
        /// <param name="accessToken">X-Auth-Token</param>
        public static bool PostTrans_Json(string url, string data, ref string response, string accessToken)
        {
            try
            {
                // Logs the masked address with the full request body, before sending and again
                // after receiving.
                LogHelper.InfoInterface("接口发送 ", "[" + MaskUrl(url) + "]数据:" + data);

                // 创建一个请求实例
                RestClient apiClient = new RestClient(url);
                apiClient.Timeout = -1;
                RestRequest apiRequest = new RestRequest(Method.POST);

                // 创建一个请求内容
                apiRequest.AddHeader("Content-Type", "application/json");
                if (!string.IsNullOrEmpty(accessToken))
                {
                    apiRequest.AddHeader("X-Auth-Token", accessToken);
                }
                // Data is sent as the raw request body, so it must already be serialized JSON.
                apiRequest.AddParameter("application/json", data, ParameterType.RequestBody);


                // 获取响应
                IRestResponse reponseResult = apiClient.Execute(apiRequest);
                response = reponseResult.Content;
                LogHelper.InfoInterface("接口接收 ", "[" + MaskUrl(url) + "]数据:" + response);
                // Success means only a non-empty body: an HTTP error status that carries a body
                // still returns true, so callers parse the content to judge it.
                if (string.IsNullOrEmpty(response))
                {
                    return false;
                }
                return true;
            }
            catch (WebException ex)
            {
                // Only WebException is caught here; response then carries its message after a
                // failure label.
                response = "访问失败：" + ex.Message;
                LogHelper.InfoInterface("接口访问异常", "[" + MaskUrl(url) + "]数据:" + response);
                return false;
            }
        }

        /// <summary>
        /// Json格式发送
        /// </summary>
        /// <param name="url">接口地址</param>
        /// <param name="data">发送的数据</param>
        /// <param name="response">返回数据</param>
        public static bool PostTrans_Json(string url, string data, ref string response)
        {
            try
            {
                // SecurityProtocol is process-wide, so choosing TLS 1.2 affects every later
                // connection in the application, not just this call.
                if (ConfigUtils.GetConfigValue("WEB_TLS12").Equals("Y"))
                {
                    System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                }
                LogHelper.InfoInterface("接口发送 ", "[" + url + "]数据:" + data);

                //将数据转换为UTF8编码
                byte[] requestBytes = System.Text.Encoding.UTF8.GetBytes(data);

                //创建对象
                if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
                {
                    // The callback is also a process-wide setting and stays installed after this
                    // call returns.
                    ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(PosBussiness.CheckValidationResult);
                }
                var request = WebRequest.Create(new Uri(url));

                //发送
                request.Method = "POST";
                request.ContentType = "application/json";
                request.ContentLength = requestBytes.Length;
                // Timeout is in milliseconds, so each attempt waits up to 60 seconds.
                request.Timeout = 60000;

                using (System.IO.Stream requestStream = request.GetRequestStream())
                {
                    requestStream.Write(requestBytes, 0, requestBytes.Length);
                }

                //获取响应
                string content;
                using (WebResponse webResponse = request.GetResponse())
                using (StreamReader reader = new StreamReader(webResponse.GetResponseStream()))
                {
                    // Leading and trailing whitespace is trimmed from the reply before it is
                    // logged and returned.
                    content = reader.ReadToEnd().Trim();
                }
                response = content;
                LogHelper.InfoInterface("接口接收 ", "[" + url + "]数据:" + response);
                return true;
            }
            catch (WebException)
            {
                //超时再次发送
                try
                {
                    // After any WebException in the first attempt, the same request is rebuilt and
                    // sent once more with the same 60-second timeout; a second failure returns
                    // false with the message in response.
                    LogHelper.InfoInterface("接口异常再次发送 ", "[" + url + "]数据:" + data);

                    //将数据转换为UTF8编码
                    byte[] requestBytes = System.Text.Encoding.UTF8.GetBytes(data);

                    //创建对象
                    if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
                    {
                        ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(PosBussiness.CheckValidationResult);
                    }
                    var request = WebRequest.Create(new Uri(url));

                    //发送
                    request.Method = "POST";
                    request.ContentType = "application/json";
                    request.ContentLength = requestBytes.Length;
                    request.Timeout = 60000;

                    using (System.IO.Stream requestStream = request.GetRequestStream())
                    {
                        requestStream.Write(requestBytes, 0, requestBytes.Length);
                    }

                    //获取响应
                    string content;
                    using (WebResponse webResponse = request.GetResponse())
                    using (StreamReader reader = new StreamReader(webResponse.GetResponseStream()))
                    {
                        content = reader.ReadToEnd().Trim();
                    }
                    response = content;
                    // The second-attempt log records only the reply, without the address.
                    LogHelper.InfoInterface("接口异常再次接收 ", "数据:" + response);
                    return true;
                }
                catch (WebException ex1)
                {
                    response = "接口网络再次访问异常：" + ex1.Message;
                    LogHelper.InfoInterface(response, "接口网络访问失败");
                    return false;
                }
                catch (Exception ex2)
                {
                    response = "接口再次访问异常：" + ex2.Message;
                    LogHelper.InfoInterface(response, "接口失败");

                    return false;
                }
            }
            catch (Exception ex)
            {
                // Errors other than WebException on the first attempt, such as a malformed URI,
                // are not retried.
                response = "接口访问异常：" + ex.Message;
                LogHelper.InfoInterface(response, "接口失败");

                return false;
            }
        }

        /// <summary>
        /// Http Post
        /// </summary>
        public static string PostWebRequest(string postUrl, string paramData)
        {
            string ret = string.Empty;
            try
            {
                // The caller supplies already form-encoded text; it is sent as UTF-8 with no
                // further encoding.
                byte[] btBodys = Encoding.UTF8.GetBytes(paramData);

                HttpWebRequest webReq = (HttpWebRequest)WebRequest.Create(new Uri(postUrl));
                webReq.Method = "POST";
                webReq.ContentType = "application/x-www-form-urlencoded";
                webReq.ContentLength = btBodys.Length;

                using (Stream stream = webReq.GetRequestStream())
                    stream.Write(btBodys, 0, btBodys.Length);

                using (HttpWebResponse resp = (HttpWebResponse)webReq.GetResponse())
                {
                    using (StreamReader sr = new StreamReader(resp.GetResponseStream(), Encoding.UTF8))
                    {
                        ret = sr.ReadToEnd();
                    }
                }
            }
            catch(Exception e)
            {
                // Errors return the exception message as if it were a reply, so callers cannot
                // tell a failure from a body by the return value alone.
                return e.Message;
            }
            
            return ret;
        }

        /// <summary>
        /// RSA加密
        /// </summary>
        /// <param name="strPublicKeyPath"></param>
        /// <param name="strText"></param>
        /// <returns></returns>
        public static string RSAEncrypt(string strPublicKeyPath, string strText)
        {
            string xmlPublicKey = System.IO.File.ReadAllText(strPublicKeyPath);
            // The key file holds only the Base64 modulus; literal backslash-r-backslash-n
            // character pairs (not real line breaks) are removed, and the fixed exponent AQAB
            // completes the XML form that FromXmlString expects.
            xmlPublicKey = "<RSAKeyValue><Modulus>" + xmlPublicKey.Replace("\\r\\n", "") + "</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
            var RSA = new RSACryptoServiceProvider();
            RSA.FromXmlString(xmlPublicKey);//加载公钥
            byte[] byteText = System.Text.Encoding.UTF8.GetBytes(strText);
            // Passing false selects PKCS#1 v1.5 padding instead of OAEP; the ciphertext is Base64
            // encoded, and input longer than the key allows makes Encrypt throw.
            string encryptedData = Convert.ToBase64String(RSA.Encrypt(byteText, false));
            return encryptedData;
        }

        /// <summary>
        /// Convert.ToInt64 rounds the fractional milliseconds of the UTC difference to the nearest
        /// whole number before it is formatted.
        /// </summary>
        public static string GetTimeStamp()
        {
            //获取当前时间与1970年01月01日00时00分00秒的差，然后转换成字符串，中间没有空格 13位数字（精确到毫秒）
            return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds).ToString();
        }
    }
}
