using UnityEngine;

public class hidepk : MonoBehaviour {
	// Use this for initialization
	void Start () {
		if(GameManager.IsInternalNetworkPlatform)
		{
			this.gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
