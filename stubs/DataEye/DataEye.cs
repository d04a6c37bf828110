// Stand-in for DataEye (analytics SDK): every report is only written to the log
using UnityEngine;

public class DCAgent
{
    static readonly DCAgent instance = new DCAgent();

    public static DCAgent getInstance() { return instance; }
    public static void setDebugMode(bool debug) { Debug.Log("DCAgent debug mode " + debug); }
    public void initWithAppIdAndChannelId(string appId, string channelId) { Debug.Log("DCAgent init " + appId + " " + channelId); }
}

public static class DCEvent
{
    public static void onEvent(string eventId) { Debug.Log("DCEvent " + eventId); }
}

public static class DCLevels
{
    public static void begin(string levelId) { Debug.Log("DCLevels begin " + levelId); }
    public static void complete(string levelId) { Debug.Log("DCLevels complete " + levelId); }
    public static void fail(string levelId, string reason) { Debug.Log("DCLevels fail " + levelId + " " + reason); }
}

public static class DCItem
{
    public static void get(string itemId, string itemType, int count, string reason)
    {
        Debug.Log("DCItem get " + itemId + " " + itemType + " " + count + " " + reason);
    }
}

public static class DCVirtualCurrency
{
    public static void paymentSuccess(string orderId, string iapId, int amount, string currencyType, string payType)
    {
        Debug.Log("DCVirtualCurrency paymentSuccess " + orderId + " " + iapId + " " + amount + " " + currencyType + " " + payType);
    }
}
