/*
 * Keeps one shared clock offset. GetServerTimeForPHP requests JSON from RequestForPHP's base URL
 * plus server_time_url; when status is "1" it stores the gap between data.time and the local
 * clock, and GetTime adds that gap to each later reading.
 */
using System;
using UnityEngine;
using LitJson;

//服务器时间: 本机时间加上从服务器得到的差值, 得到之前即为本机时间
public class GetSeverTime
{
    public static string server_time_url = "api/servertime";
    private TimeSpan offset = TimeSpan.Zero;

    private static GetSeverTime _instance = new GetSeverTime();
    public static GetSeverTime GetInstance()
    {
        return _instance;
    }

    public DateTime GetTime()
    {
        return DateTime.Now + offset;
    }

    public void GetServerTimeForPHP()
    {
        if (GameManager.IsInternalNetworkPlatform)
        {
            WriteDebugLog.debuglog("内网版"); return;
        }
        string mainwebsiteurl = RequestForPHP.base_url + server_time_url;
        WriteDebugLog.debuglog("url= " + mainwebsiteurl);
        RequestForPHP.GetInstance().GetForHttp(mainwebsiteurl, (doc) =>
        {
            if ("Error" == doc)
            {
                return;
            }
            try
            {
                JsonData jd = JsonMapper.ToObject(doc);
                if (jd["status"].ToString() == "1")
                {
                    // Example: the server reports 12:00:10 while the local clock reads 12:00:00,
                    // so the offset becomes +10 s. A parse failure or a missing key falls into the
                    // catch and leaves the offset as it was.
                    offset = DateTime.Parse(jd["data"]["time"].ToString()) - DateTime.Now;
                }
            }
            catch (Exception msg)
            {
                WriteDebugLog.debuglog(msg.Message);
            }
        });
    }

    //本地时间转 Unix 秒
    public static int ConvertDateTimeInt(DateTime time)
    {
        // Subtracts the Unix epoch converted to local time, so a local DateTime yields seconds
        // since the epoch; the int cast drops fractions.
        return (int)(time - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).ToLocalTime()).TotalSeconds;
    }
}
