/*
 * Writes timestamped lines to a log file on external storage when isTest is set, and sends text to
 * the Unity console through debuglog. The log folder is found once by probing a fixed list of
 * storage roots and is then kept in androidPath. Every file error is swallowed, so logging never
 * throws to the caller.
 */
using System;
using System.IO;
using UnityEngine;
public class WriteDebugLog
{
    public static bool isTest = true;
    private static string path = string.Empty;
    private static string androidPath = string.Empty;

    /// <summary>
    /// Goes straight to the Unity console and ignores isTest.
    /// </summary>
    public static void debuglog(string text)
    {
        Debug.Log(text);
    }

    public static void Log(string text)
    {
        if (! isTest)
        {
            return;
        }
        DateTime nowTime = DateTime.Now;
        string log = "[" + nowTime.ToString("yyyy-MM-dd HH:mm:ss") + "] ";
        try
        {
            // The probe runs only while no folder has been found. If none of the roots exists it
            // returns early and leaves androidPath empty, so the next call probes again.
            if (androidPath == string.Empty)
            {
                string[] pathlog = { "/storage/sdcard0/", "/mnt/sdcard/", "/mnt/sdcard2/", "/mnt/sdcard_ext/" };
                // The loop does not stop at the first match, so the last existing root in the list
                // wins.
                for(int i = 0; i < pathlog.Length; i++)
                {
                    if (Directory.Exists(pathlog[i]) == false)
                        continue;
                    androidPath = pathlog[i];
                }
                if(androidPath == string.Empty)
                {
                    return;
                }
                androidPath += "yougulog/";
                if (! Directory.Exists(androidPath))
                {
                    Directory.CreateDirectory(androidPath);
                }
            }
            StreamWriter sw;
            // A new file gets one header line before the entry is written.
            if (!File.Exists(androidPath + "maomilog.txt"))
            {
                sw = File.CreateText(androidPath + "maomilog.txt");
                sw.WriteLine("Hello");
            }
            else
                sw = File.AppendText(androidPath + "maomilog.txt");

            if (sw != null)
            {
                sw.WriteLine(log + text);
                sw.Close();
                sw.Dispose();
            }
            if (File.Exists(androidPath + "maomilog.txt"))
            {
                FileInfo file = new FileInfo(androidPath + "maomilog.txt");
                // The size is checked after writing, and past 2 MiB (2097152 bytes) the whole file
                // is deleted, so the next call starts a new one.
                if (file.Length > (1048576L*2))
                {
                    File.Delete(androidPath + "maomilog.txt");
                }
            }
        }
        catch (Exception)
        {

        }
    }

}
