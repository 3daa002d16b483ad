// Stand-in for the AppsFlyer analytics SDK: takes the events it is given and sends nothing.
using System.Collections.Generic;

public static class AppsFlyer
{
    static string customerUserId;
    public static void setAppsFlyerKey(string key) { }
    public static void setAppID(string appleAppId) { }
    public static void init(string devKey, string callbackObject) { }
    public static void setIsDebug(bool shouldEnable) { }
    public static void setCustomerUserID(string id) => customerUserId = id;
    public static string getAppsFlyerId() => customerUserId ?? "headless-appsflyer-id";
    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues) { }
}
