/*
 * Defines trade outcomes, where TS_NEEDQUERY marks a result needing a follow-up query, and payment
 * channel types whose Description attribute gives each channel's text code.
 */
namespace ElneRix.InnerData
{
    public enum TradeStatus
    {
        TS_FAILED = 0,
        TS_SUCCESS = 1,
        TS_NEEDQUERY = 2,
        TS_UNKNOWN = 3
    };

    public enum ChannelType
    {
        [System.ComponentModel.Description("WECHAT")]
        CT_WX = 1,

        [System.ComponentModel.Description("ALIPAY")]
        CT_ZFB = 2,

        [System.ComponentModel.Description("YLEWM")]
        CT_YLEWM = 3,

        [System.ComponentModel.Description("BANK")]
        CT_BANK = 4,

        [System.ComponentModel.Description("OTHER")]
        CT_OTHERS = 5
    };
}
