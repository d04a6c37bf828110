// Stand-in for GSDKUnityLib.Account.WXLogin and GSDKUnityLib.MainUpgrade (sign-in and upgrade SDK): their answers.
namespace GSDKUnityLib.Account.WXLogin
{
    public enum EWXLoginResultStatus
    {
        EWXLoginResultStatus_Success
    }

    public class WXAccountInfo
    {
        public string AccountID = string.Empty;
        public string AccountName = string.Empty;
        public string Game = string.Empty;
        public bool LoggedIn;
        public string LoginTime = string.Empty;
    }

    public class WXLoginResultInfo
    {
        public EWXLoginResultStatus Status;
        public WXAccountInfo wxAccountInfo = new WXAccountInfo();
    }
}

namespace GSDKUnityLib.MainUpgrade
{
    public enum EMainUpgradeResultStatus
    {
        Emainupgraderesultstatus_Success,
        Emainupgraderesultstatus_Failed,
        Emainupgraderesultstatus_Cancelled,
        Emainupgraderesultstatus_NoNewVersion,
        Emainupgraderesultstatus_NotSupported,
        Emainupgraderesultstatus_PHPError,
        Emainupgraderesultstatus_SourceListEmpty,
        Emainupgraderesultstatus_NeedForceUpgrade,
        Emainupgraderesultstatus_JSONError
    }

    public class MainUpgradeResultInfo
    {
        public EMainUpgradeResultStatus Status;
        public string ErrorMsg = string.Empty;
    }
}
