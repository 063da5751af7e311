/*
 * Holds the settings of one external interface as plain get/set properties with no checks, so any
 * value including null is accepted. PosBussiness.GetAccessToken reads Url, Appsecret and Appkey
 * from it to build the login request; the other properties are carried for callers.
 */
namespace ElneRix.Data
{
    /// <summary>
    /// 接口参数
    /// </summary>
    public class InterfaceParam
    {
        /// <summary>
        /// Each backing field is read and written only through its matching property.
        /// </summary>
        private int id;
        private string name;
        /// <summary>
        /// Base address; the login call appends /ncard/v1/login directly to it.
        /// </summary>
        private string url;
        /// <summary>
        /// Sent as the password query value of the login request.
        /// </summary>
        private string appkey;
        /// <summary>
        /// Sent as the username query value of the login request.
        /// </summary>
        private string appsecret;
        private string channelCode;
        private string fdbh;
        private string sktno;

        /// <summary>
        /// Seven spare string slots with no fixed meaning in this class.
        /// </summary>
        private string val1;
        private string val2;
        private string val3;
        private string val4;
        private string val5;
        private string val6;
        private string val7;

        /// <summary>
        ///     Id
        /// </summary>
        public int Id
        {
            // Id is a value type, so an unset instance reports 0 rather than null.
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }
        /// <summary>
        ///     Name
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }
        /// <summary>
        ///     Url
        /// </summary>
        public string Url
        {
            get
            {
                return this.url;
            }
            // No trimming or slash normalization happens on set, so the stored text is used
            // exactly as given in the login address.
            set
            {
                this.url = value;
            }
        }
        /// <summary>
        ///     Appkey
        /// </summary>
        public string Appkey
        {
            get
            {
                return this.appkey;
            }
            // Stored as given; GetAccessToken concatenates it into the URL without escaping, so
            // characters such as & or # change the query it sends.
            set
            {
                this.appkey = value;
            }
        }
        /// <summary>
        ///     Appsecret
        /// </summary>
        public string Appsecret
        {
            get
            {
                return this.appsecret;
            }
            // Stored as given and concatenated unescaped into the login URL, in the same way as
            // Appkey.
            set
            {
                this.appsecret = value;
            }
        }
        /// <summary>
        /// ChannelCode
        /// </summary>
        public string ChannelCode
        {
            get
            {
                return this.channelCode;
            }
            set
            {
                this.channelCode = value;
            }
        }
        /// <summary>
        ///     FDBH
        /// </summary>
        public string FDBH
        {
            get
            {
                return this.fdbh;
            }
            set
            {
                this.fdbh = value;
            }
        }
        /// <summary>
        ///     SKTNO
        /// </summary>
        public string SKTNO
        {
            get
            {
                return this.sktno;
            }
            set
            {
                this.sktno = value;
            }
        }

        /// <summary>
        ///     Val1
        /// </summary>
        public string Val1
        {
            // Val1 through Val7 share the same plain pattern and are not read by GetAccessToken.
            get
            {
                return this.val1;
            }
            set
            {
                this.val1 = value;
            }
        }
        /// <summary>
        ///     Val2
        /// </summary>
        public string Val2
        {
            get
            {
                return this.val2;
            }
            set
            {
                this.val2 = value;
            }
        }
        /// <summary>
        ///     Val3
        /// </summary>
        public string Val3
        {
            get
            {
                return this.val3;
            }
            set
            {
                this.val3 = value;
            }
        }
        /// <summary>
        ///     Val4
        /// </summary>
        public string Val4
        {
            get
            {
                return this.val4;
            }
            set
            {
                this.val4 = value;
            }
        }
        /// <summary>
        ///     Val5
        /// </summary>
        public string Val5
        {
            get
            {
                return this.val5;
            }
            set
            {
                this.val5 = value;
            }
        }
        /// <summary>
        ///     Val6
        /// </summary>
        public string Val6
        {
            get
            {
                return this.val6;
            }
            set
            {
                this.val6 = value;
            }
        }
        /// <summary>
        ///     Val7
        /// </summary>
        public string Val7
        {
            get
            {
                return this.val7;
            }
            set
            {
                this.val7 = value;
            }
        }
    }
}
