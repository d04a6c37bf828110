/*
 * Turns off full-screen mode when its object wakes; Start and Update do nothing.
 */
using UnityEngine;

public class CloseImmersive : MonoBehaviour {

    void Awake()
    {
        Screen.fullScreen = false;
    }
	void Start () {
	
	}
	
	void Update () {
	
	}
}
