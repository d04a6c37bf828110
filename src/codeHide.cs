/*
 * Deactivates this object at Start when the SDK channel or GameManager.platformStr matches one of
 * the listed names, or when StartMenu.WXLoginAccount is non-empty. Under a "SettingPanel(Clone)"
 * parent it also moves the sibling "move" to x 147.
 */
using UnityEngine;
using GSDKUnityLib;

public class codeHide : MonoBehaviour {

	// Use this for initialization
	void Start () {
	if(GSDK.Instance.GSDKChannelName == "leTV" || GSDK.Instance.GSDKChannelName == "eGameINTV" || GSDK.Instance.GSDKChannelName == "tjltINTV" 
		|| GSDK.Instance.GSDKChannelName == "tjltTV" || GameManager.platformStr == "egame" || GameManager.platformStr == "egameINTV"||
		GameManager.platformStr == "hisense"||GameManager.platformStr == "domy" 
		||GameManager.platformStr == "Cyber" 
		|| !string.IsNullOrEmpty(StartMenu.WXLoginAccount))
		{
			
			gameObject.SetActive(false);
			if(transform.parent.name == "SettingPanel(Clone)")
			{
				transform.parent.FindChild ("move").localPosition = new Vector3 (147,0,0);
			}

		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
