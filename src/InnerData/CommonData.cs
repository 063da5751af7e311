/*
 * Holds the trade-type codes, a mapping from channel enum values to channel codes, and the request
 * and response types for the POS card query. PosProc reads P_Innner_Request from JSON. When its
 * Url is empty, the stored settings are used; otherwise its own AppKey, Appsecret, Url and
 * ChannelCode are used. The result is returned wrapped in R_Innner_Resp.
 */
namespace ElneRix.InnerData
{
    public class CommonData
    {
        /// <summary>
        /// Fixed trade-type codes, shared as constants so callers use the same spelling.
        /// </summary>
        public const string TRADETYPE_SALE = "SALE";
        public const string TRADETYPE_QUERY = "SALEQUERY";
        public const string TRADETYPE_REFUND = "REFUND";
        public const string TRADETYPE_REFUNDQUERY = "REFUNDQUERY";

        /// <summary>
        /// Maps each listed ChannelType to its text code. For example, CT_WX gives "WECHAT" and
        /// CT_OTHERS gives "OTHER".
        /// </summary>
        public static string GetChannelType(ChannelType channelType)
        {
            switch (channelType)
            {
                case ChannelType.CT_BANK:
                    return "BANK";
                case ChannelType.CT_WX:
                    return "WECHAT";
                case ChannelType.CT_ZFB:
                    return "ALIPAY";
                case ChannelType.CT_YLEWM:
                    return "YLEWM";
                case ChannelType.CT_OTHERS:
                    return "OTHER";
                default:
                    break;
            }
            // Any enum value not listed above, including one added later, gives an empty string
            // rather than an error.
            return "";
        }
    }
    /// <summary>
    /// A request with no behaviour of its own: each property only reads or writes its field.
    /// PosProc.General requires TradeType to be non-empty before any processing.
    /// </summary>
    public class P_Innner_Request
    {
        private string interfaceId;
        private string tradeType;
        private string sktno;
        private string jlbh;
        private string storeId;
        private object data;
        private string url;
        private string appKey;
        private string appsecret;
        private string channelCode;
        /// <summary>
        /// 接口ID
        /// </summary>
        public string InterfaceId
        {
            get
            {
                return interfaceId;
            }

            set
            {
                interfaceId = value;
            }
        }
        /// <summary>
        /// 调用动作
        /// </summary>
        public string TradeType
        {
            get
            {
                return tradeType;
            }

            set
            {
                tradeType = value;
            }
        }
        /// <summary>
        /// POS机号
        /// </summary>
        public string Sktno
        {
            get
            {
                return sktno;
            }

            set
            {
                sktno = value;
            }
        }
        /// <summary>
        /// 交易编号
        /// </summary>
        public string Jlbh
        {
            get
            {
                return jlbh;
            }

            set
            {
                jlbh = value;
            }
        }

        /// <summary>
        /// 店号
        /// </summary>
        public string StoreId
        {
            get
            {
                return storeId;
            }

            set
            {
                storeId = value;
            }
        }
        /// <summary>
        /// 数据
        /// </summary>
        public object Data
        {
            // PosProc reads this as HdData by calling ToString() and parsing the result as JSON.
            // It needs a cdh value, which becomes the card number in the query.
            get
            {
                return data;
            }

            set
            {
                data = value;
            }
        }

        /// <summary>
        /// Appkey
        /// </summary>
        public string AppKey
        {
            get
            {
                return appKey;
            }

            set
            {
                appKey = value;
            }
        }

        /// <summary>
        /// Appsecret, AppKey, Url and ChannelCode are used only when Url is non-empty. When Url is
        /// empty they are ignored and the settings come from PosDBProc.GetInterfaceParam.
        /// </summary>
        public string Appsecret
        {
            get
            {
                return appsecret;
            }

            set
            {
                appsecret = value;
            }
        }

        /// <summary>
        /// 请求url
        /// </summary>
        public string Url
        {
            get
            {
                return url;
            }

            set
            {
                url = value;
            }
        }

        public string ChannelCode
        {
            get
            {
                return channelCode;
            }

            set
            {
                channelCode = value;
            }
        }
    }
    /// <summary>
    /// PosProc sets ReturnCode to "0" with card data in Data on success. On any failure it sets
    /// ReturnCode to "-1", puts the reason in ReturnMsg and sets Data to null.
    /// </summary>
    public class R_Innner_Resp
    {
        private string returnCode;
        private string returnMsg;
        private string status;
        private object data;
        /// <summary>
        /// 接口调用状态
        /// </summary>
        public string ReturnCode
        {
            get
            {
                return returnCode;
            }

            set
            {
                returnCode = value;
            }
        }
        /// <summary>
        /// 描述
        /// </summary>
        public string ReturnMsg
        {
            get
            {
                return returnMsg;
            }

            set
            {
                returnMsg = value;
            }
        }

        /// <summary>
        /// 数据
        /// </summary>
        public object Data
        {
            get
            {
                return data;
            }

            set
            {
                data = value;
            }
        }
    }
}
