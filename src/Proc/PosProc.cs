/*
 * Runs the card-query request from start to finish. General parses the incoming object as
 * P_Innner_Request and checks TradeType. Func_Proc then gets the interface settings, gets an
 * access token and queries the card by its magnetic-bar number. It checks the reply's code,
 * message and card state, and wraps the result in R_Innner_Resp. A single finally block builds the
 * failure response for every path that does not succeed.
 */
using CommonService.Log;
using System;
using CommonService.Utils;
using CommonService.PubData;
using CommonService.Utils.Common;
using ElneRix.DBProc;
using ElneRix.Bussiness;
using ElneRix.InnerData;
using ElneRix.Data;
using ElneRix.Utils;
using RestSharp;

namespace ElneRix.Proc
{
    public class PosProc
    {
        public static bool General(object reqObj, out object resObj, out MsgInfo msgInfo)
        {
            resObj = null;
            msgInfo = null;

            P_Innner_Request reqPack = null;
            try
            {
                // ToString() is inside the try, so a null reqObj or text that is not valid JSON
                // ends as the same E2001 conversion error.
                reqPack =
                    JsonHelper.FromJson<P_Innner_Request>(reqObj.ToString());
            }
            catch (Exception eX)
            {
                msgInfo = ErrorMsg.E2001("入参转化失败！");
                return false;
            }
            if (string.IsNullOrEmpty(reqPack.TradeType))
            {
                msgInfo = ErrorMsg.E2001("接口操作类型错误！");
                return false;
            }
            return Func_Proc(reqPack, out resObj, out msgInfo);
        }
        public static bool Func_Proc(P_Innner_Request reqObj, out object resObj, out MsgInfo msgInfo)
        {            
            resObj = null;
            string ret_msg = null;
            bool isSucc = false;

            msgInfo = null;
            #region 请求数据
            string ret_str = "";

            R_Innner_Resp respackupload = new R_Innner_Resp();
            try
            {
                //获取配置参数
                InterfaceParam interfaceparam = null;
                
                // A request that carries no Url uses the stored settings. Otherwise the request's
                // own key, secret, Url and channel code are used as given.
                if (string.IsNullOrEmpty(reqObj.Url))
                {
                    if (!PosDBProc.GetInterfaceParam(reqObj.InterfaceId, reqObj.StoreId, reqObj.Sktno, out interfaceparam, out ret_msg))
                    {
                        msgInfo = ErrorMsg.E2001(ret_msg);
                        return false;
                    }
                }
                else
                {
                    interfaceparam = new InterfaceParam();
                    interfaceparam.Appkey = reqObj.AppKey;

                    interfaceparam.Appsecret = reqObj.Appsecret;

                    interfaceparam.Url = reqObj.Url;

                    interfaceparam.ChannelCode = reqObj.ChannelCode;
                }
                
                //获取token
                R_GetAccessToken result;
                string errorMsg;
                result =  PosBussiness.GetAccessToken(interfaceparam, out errorMsg);
                // A null result or an empty token stops here, and errorMsg from the token call is
                // appended to the message.
                if (result == null || string.IsNullOrEmpty(result.token))
                {
                    ret_msg = "token获取异常!"+errorMsg;
                    return false;
                }
                //业务数据
                HdData hdData = JsonHelper.FromJson<HdData>(reqObj.Data.ToString());
                // The query sends an empty body with the token. It appends cdh, trimmed of spaces
                // only, to the base Url: base U with cdh " 8800 " gives
                // U/ncard/v1/ext/goodscard/query/byMagBar?magBar=8800.
                if(PosBussiness.PostTrans_Json(interfaceparam.Url+"/ncard/v1/ext/goodscard/query/byMagBar?magBar="+hdData.cdh.Trim(' '), "", ref ret_str,result.token))
                {
                    R_CheckCard respack =
                      JsonHelper.FromJson<R_CheckCard>(ret_str);
                    #region 自定义业务判定
                    if (respack == null)
                    {
                        ret_msg = "返回参数为空！";
                        return false;
                    }
                    // The message must be exactly "OK" and the code exactly "96960". If either
                    // differs, the call fails with the returned message.
                    if (!respack.retCode.message.Equals("OK") || !respack.retCode.code.Equals("96960"))
                    {
                        ret_msg = "接口返回失败：" + respack.retCode.message;
                        return false;
                    }

                    if (respack.retCode.message.Equals("OK") && respack.retCode.code.Equals("96960") && !respack.state.Equals("使用中"))
                    {
                        ret_msg = "该卡状态不可用：" + respack.state;
                        return false;
                    }                   
                    #endregion

                    //组包信息
                    respackupload.ReturnCode = "0";
                    respackupload.ReturnMsg = "成功";
                    // Data is a new R_CheckCard, read back from JSON produced with "retCode"
                    // passed as the item list. It is not the respack object itself.
                    string[] allowItem = {"retCode"};//需要过滤retCode
                    string goods_json = JsonHelper.ToJson(respack, false, allowItem);
                    respackupload.Data = JsonHelper.FromJson<R_CheckCard>(goods_json);
                    resObj = respackupload;
                    isSucc = true;
                    return true;
                }else
                {
                    ret_msg = "调用失败!";
                    return false;
                }
            }
            catch (Exception eX)
            {
                ret_msg = "接口异常!" + eX.Message;
                return false;
            }
            finally
            {
                // This runs after every return and after every caught exception. On failure it
                // sets the out parameters, so every failure gives ReturnCode "-1" and an E2001
                // message built from ret_msg.
                if (!isSucc)
                {
                    respackupload.ReturnCode = "-1";
                    respackupload.ReturnMsg = ret_msg;
                    respackupload.Data = null;
                    msgInfo = ErrorMsg.E2001(ret_msg);
                    resObj = respackupload;
                }
            }
            #endregion
        }
        
    }
}
