using UnityEngine;

public class cyberhide : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if(GameManager.platformStr =="Cyber" || GSDKUnityLib.GSDK.Instance.GSDKChannelName=="cyberTV")
		{
			this.gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
