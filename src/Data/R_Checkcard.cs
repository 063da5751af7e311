using System.Collections.Generic;

namespace ElneRix.Data
{
    public class BaseRequest
    {
        /// <summary>
        /// 命令ID 
        /// </summary>
        public string command_id { get; set; }
        /// <summary>
        /// 商户秘钥
        /// </summary>
        public string keyt { get; set; }
        /// <summary>
        /// 操作员 
        /// </summary>
        public string operators { get; set; }
        /// <summary>
        /// 门店编号
        /// </summary>
        public string shop_id { get; set; }
        /// <summary>
        /// 终端类型
        /// </summary>
        public string terminal_type { get; set; }
        /// <summary>
        /// 系统时间	
        /// </summary>
        public string time { get; set; }
        /// <summary>
        /// 终端号
        /// </summary>
        public string terminal_id { get; set; }
        /// <summary>
        /// 渠道分类
        /// </summary>
        public string channel_code { get; set; }
        /// <summary>
        /// 交易流水号 
        /// </summary>
        public string flow_seq { get; set; }
        public string resource;
        public string merchantId;
        public string isFafa;

    }

    public class DataBaseResponse
    {
        /// <summary>
        /// true成功,false-失败
        /// </summary>
        public string ret_flag;
        public string ret_msg;
        /// <summary>
        /// 请求的命令ID
        /// </summary>
        public string command_id;
        /// <summary>
        /// 返回的业务数据
        /// </summary>
        public object o2o_result;
        /// <summary>
        /// 自费流水
        /// </summary>
        public string flow_seq;
    }
    public class BaseResponse
    {
        /// <summary>
        /// SUCCESS-成功，FAIL-失败
        /// </summary>
        public string return_code;
        public string return_msg;
        /// <summary>
        /// return_code为FAIL时，不返回
        /// </summary>
        public string returncode;
        /// <summary>
        /// return_code为SUCCESS时，才返回该字段
        /// </summary>
        public object data;
    }
    public class GoodsDetail
    {
        /// <summary>
        /// 商品行号 
        /// </summary>
        public int goods_rowno;
        /// <summary>
        /// 商品内码
        /// </summary>
        public string goods_incode;
        /// <summary>
        /// 条码
        /// </summary>
        public string goods_barcode;
        /// <summary>
        /// 商品名称
        /// </summary>
        public string goods_name;
        /// <summary>
        /// 商品品名 （软件商定义）
        /// </summary>
        public string goods_group;
        /// <summary>
        /// 商品类别 （软件商定义）
        /// </summary>
        public string goods_catid;
        /// <summary>
        /// 商品品牌 （软件商定义）
        /// </summary>
        public string goods_ppcode;
        /// <summary>
        /// 商品规格
        /// </summary>
        public string goods_specs;
        /// <summary>
        /// 单位
        /// </summary>
        public string goods_units;
        /// <summary>
        /// 商品单价
        /// </summary>
        public float goods_unitprice;
        /// <summary>
        /// 商品售价
        /// </summary>
        public float goods_price;
        /// <summary>
        /// 商品数量
        /// </summary>
        public float goods_qty;
        /// <summary>
        /// 折扣比例
        /// </summary>
        public float goods_disc;
        /// <summary>
        /// 总价
        /// </summary>
        public float goods_total;
        /// <summary>
        /// 折扣金额
        /// </summary>
        public float goods_dsctotal;
        /// <summary>
        /// 折扣类型
        /// </summary>
        public string goods_dsctype;
        /// <summary>
        /// 计重计价类型
        /// </summary>
        public string plutype;
        /// <summary>
        /// 商品重量（单位：千克【kg】）
        /// </summary>
        public float weight;
        /// <summary>
        /// 商品货号
        /// </summary>
        public string goods_no;
        /// <summary>
        /// 商品定价方式
        /// </summary>
        public string goods_popdetails;
    }
    public class PayInfo
    {
        /// <summary>
        /// 门店编号
        /// </summary>
        public string mkt { get; set; }
        /// <summary>
        /// 操作员
        /// </summary>
        public string operators { get; set; }
        /// <summary>
        /// 收银机号
        /// </summary>
        public string cashier_no { get; set; }
        /// <summary>
        /// 付款码
        /// </summary>
        public string code { get; set; }
        /// <summary>
        /// 订单金额	 
        /// </summary>
        public decimal amount { get; set; }
        /// <summary>
        /// 终端交易流水号
        /// </summary>
        public string out_trade_seq { get; set; }
        /// <summary>
        /// 原终端交易流水号
        /// </summary>
        public string origout_trade_seq { get; set; }
        /// <summary>
        /// 发票号
        /// </summary>
        public string invoice_seq { get; set; }
        /// <summary>
        /// 系统时间
        /// </summary>
        public string timestamp { get; set; }
        /// <summary>
        /// 支付渠道
        /// </summary>
        public string channel { get; set; }
        /// <summary>
        /// 终端明码支付密码
        /// </summary>
        public string passwd { get; set; }
        /// <summary>
        /// 会员卡号
        /// </summary>
        public string customer_id { get; set; }
        /// <summary>
        /// 商品清单
        /// </summary>
        public List<GoodsDetail> goods_list { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string memo { get; set; }
        /// <summary>
        /// POS类型
        /// </summary>
        public string postype { get; set; }
        /// <summary>
        /// 交易类型
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 商户交易流水号
        /// </summary>
        public string order_seq { get; set; }
        /// <summary>
        /// 业务参数签名
        /// </summary>
        public string sign { get; set; }
    }
    public class O2OResult
    {
    }

    public class HdData
    {
        public string cdh;
    }
    public class P_GetAccessToken
    {
        public string username { get; set; }
        public string password { get; set; }
    }
    public class HdCrmBaseResponse
    {
        public P_BaseResponse retCode;
    }
    public class P_BaseResponse
    {
        public string code;
        public string message;
    }
    public class R_GetAccessToken : HdCrmBaseResponse
    {
        public string token;
    }

    public class R_CheckCard : HdCrmBaseResponse
    {       
        public string cardNum;
        public string state;
        public double balance;
        public string cardTypeCode;
        public string cardTypeName;
        public string media;
        public string cardFunction;
    }
}
