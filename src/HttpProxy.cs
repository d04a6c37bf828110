/*
 * Fetches one URL when the component starts, going through a fixed proxy when proxyState is true,
 * and logs the UTF-8 response body.
 */
using System.Net;
using System.Text;
using System.IO;
using System.Security;
using System.Security.Authentication;
using System.Security.Principal;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;

public class HttpProxy : MonoBehaviour {
    WebProxy myProxy;

    public bool proxyState = true;

    void Start () {
        myProxy = new System.Net.WebProxy("203.0.113.28", 10011);
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create("xxx");
        if (proxyState)
        {
            request.Proxy = myProxy;
        }
        else
        {
            // A null Proxy makes the request connect directly; GetResponse below blocks Start
            // until the reply arrives.
            request.Proxy = null;
        }
        HttpWebResponse response = (HttpWebResponse)request.GetResponse();
        Stream stream1 = response.GetResponseStream();
        StreamReader sr = new StreamReader(stream1, Encoding.UTF8);
        string content = sr.ReadToEnd();
        stream1.Close();
        Debug.Log(content);
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
