// Stand-in for GSDKUnityLib.Pay (payment SDK): what a payment asks and answers, and the order check's answer.
namespace GSDKUnityLib.Pay
{
    public class PayInfo
    {
        public string PropID;
        public long PriceInCurrency;
        public string PropName;
        public string PropDesc;
        public string UserID;
        public string ServerID;
        public string UserAccount;
    }

    // FAILED first: a blank answer is unpaid.
    public enum EPayResultStatus
    {
        FAILED,
        SUCCESS,
        CANCEL
    }

    public class PayResultInfo
    {
        public EPayResultStatus Status = EPayResultStatus.FAILED;
        public string OrderIDStr = string.Empty;
    }
}

namespace GSDKUnityLib.Pay.CheckOrder
{
    // The game names the paid answer both OK and Success. NotPaid first: a blank answer is unpaid.
    public enum ECheckOrderResultStatus
    {
        NotPaid,
        OK,
        Success = OK
    }

    public class CheckOrderResultInfo
    {
        public ECheckOrderResultStatus Status = ECheckOrderResultStatus.NotPaid;
        public string Order = string.Empty;
    }
}
