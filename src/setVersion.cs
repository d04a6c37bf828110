/*
 * Writes the channel name, "版本" and the package version to this object's UILabel when it starts.
 */
using UnityEngine;
using System.Collections;
using System;
using GSDKUnityLib;

public class setVersion : MonoBehaviour {

	// Use this for initialization
	void Start () {

        string url = DataManager.GetInstance().BundleDatePath("Version.txt");

        GetComponent<UILabel>().text = GSDK.Instance.GSDKChannelName + "版本" + GSDK.Instance.PackageVersionName;
    }

    IEnumerator DownLoadTxT(string path)
    {
        WWW www = new WWW(path);
        yield return www;

        if (www.isDone)
        {
            // Here the version text comes from the downloaded file instead of the package.
            GetComponent<UILabel>().text = GSDK.Instance.GSDKChannelName + "版本" + www.text;
        }
    }
}
