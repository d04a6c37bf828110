// Stand-in for GSDKUnityLib (payment / sign-in SDK): settings from the environment; sign-in gives a guest, payments and order checks answer unpaid, the upgrade check "no new version".
using System;
using GSDKUnityLib.Account.WXLogin;
using GSDKUnityLib.MainUpgrade;
using GSDKUnityLib.Pay;
using GSDKUnityLib.Pay.CheckOrder;

namespace GSDKUnityLib
{
    public class GSDK
    {
        public static readonly GSDK Instance = new GSDK();

        // The answer to every payment. Set only by tests; the stand-in itself answers FAILED (unpaid).
        public static Func<PayInfo, PayResultInfo> PayAnswer = info => new PayResultInfo();

        private Action<string> returnCheckOrder;

        // Nothing to set up: the settings below are read when asked.
        public void Initialize()
        {
        }

        public void Initialize(object options)
        {
        }

        // GAME_INTERNAL = "1" or "true": the operators' internal network build.
        public bool IsInternalNetworkPlatform()
        {
            string v = Environment.GetEnvironmentVariable("GAME_INTERNAL");
            return v == "1" || string.Equals(v, "true", StringComparison.OrdinalIgnoreCase);
        }

        public string GSDKChannelName
        {
            get { return Environment.GetEnvironmentVariable("GAME_CHANNEL") ?? string.Empty; }
        }

        public string GSDKPlatformIDStr
        {
            get { return Environment.GetEnvironmentVariable("GAME_PLATFORM") ?? string.Empty; }
        }

        public string GSDKPlatformName
        {
            get { return string.Empty; }
        }

        public string PackageVersionName
        {
            get { return "1.0"; }
        }

        public string PackageVersionCodeStr
        {
            get { return "1"; }
        }

        // Prices are in RMB: "Currency", and a price in fen is price / 100 yuan.
        public string GetExchangeName()
        {
            return "Currency";
        }

        public float GetExchangePrice(int fen)
        {
            return fen / 100f;
        }

        public void SetReturnCheckOrder(Action<string> orderId)
        {
            returnCheckOrder = orderId;
        }

        // The order id (if the answer has one) goes first to the check-order hook, then the result to the caller.
        public void StartPayAsync(PayInfo info, Action<PayResultInfo> callback)
        {
            PayResultInfo result = PayAnswer(info);
            if (!string.IsNullOrEmpty(result.OrderIDStr) && returnCheckOrder != null)
            {
                returnCheckOrder(result.OrderIDStr);
            }
            callback(result);
        }

        public void StartCheckOrderAsync(string orderId, Action<CheckOrderResultInfo> callback)
        {
            CheckOrderResultInfo result = new CheckOrderResultInfo();
            result.Order = orderId;
            callback(result);
        }

        public void StartMainUpgradeAsync(string json, Action<MainUpgradeResultInfo> callback)
        {
            MainUpgradeResultInfo result = new MainUpgradeResultInfo();
            result.Status = EMainUpgradeResultStatus.Emainupgraderesultstatus_NoNewVersion;
            callback(result);
        }

        public void StartWXLoginWithGUI(Action<WXLoginResultInfo> callback)
        {
            WXLoginResultInfo result = new WXLoginResultInfo();
            result.Status = EWXLoginResultStatus.EWXLoginResultStatus_Success;
            result.wxAccountInfo.AccountID = "guest";
            result.wxAccountInfo.AccountName = "guest";
            result.wxAccountInfo.LoggedIn = true;
            result.wxAccountInfo.LoginTime = DateTime.Now.ToString();
            callback(result);
        }
    }
}

// Imported by the game, nothing used from them.
namespace GSDKUnityLib.Device
{
    internal static class DeviceNamespace
    {
    }
}

namespace GSDKUnityLib.FileCache
{
    internal static class FileCacheNamespace
    {
    }
}

namespace gamesdk.platfrom.unity.models
{
    internal static class ModelsNamespace
    {
    }
}
