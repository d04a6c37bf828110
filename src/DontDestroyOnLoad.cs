/*
 * Keeps its GameObject alive across scene loads, set during Awake.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour
{
	void Awake ()
	{
		UnityEngine.Object.DontDestroyOnLoad(gameObject);
	}
	
	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
}
