/*
 * Plays a three-icon fly-in for a friendship upgrade. Each child's TweenPosition runs, and after
 * one second every icon is moved toward a fixed point, each at its own speed. Once the third icon
 * is within 10 units, the object hides, a notice shows unless GameManager.isGuding is set, the
 * friendship panel refreshes and a sound plays.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FriendshipIcon : MonoBehaviour
{
		TweenPosition[] icons = new TweenPosition[3];
	/// <summary>
	/// Collects the TweenPosition of each child, in child order, into the three-slot array.
	/// </summary>
	void Awake() {
				int i = 0;
				foreach (Transform t in transform)
		{
						icons [i] = t.GetComponent<TweenPosition> ();
						i++;
				}
	}

	void Update () {
	
	}
	/// <summary>
	/// Reports whether an animation is running, since the object stays active until flytoPos
	/// finishes.
	/// </summary>
	public bool isplay(){
		return gameObject.activeSelf;
	}
	IEnumerator flytoPos(){
		foreach(TweenPosition tp in icons){
		gameObject.SetActive (true);
		tp.ResetToBeginning();
		tp.PlayForward();
		}
		yield return new WaitForSeconds(1);
		Vector3 targetpos = new Vector3(-133,129);
		float[] speeds = new float[3];
		for (int i=0; i<icons.Length; i++) {
			// Each speed is the distance divided by 0.5, so every icon needs about half a second
			// to arrive, whatever its start point.
			speeds [i] = Vector3.Distance (targetpos, icons [i].transform.localPosition) / 0.5f;
		}
		while (true) {
			bool can = false;
			for (int i=0; i<icons.Length; i++) {
				Vector3 dir = (targetpos - icons [i].transform.localPosition).normalized;
				icons [i].transform.localPosition += dir * speeds [i] * Time.deltaTime;
				// Only the third icon's distance ends the loop.
				if(i == 2 &&Vector3.Distance(icons [i].transform.localPosition, targetpos)<10){
					can=true;
				}
			}
			if(can){
				gameObject.SetActive(false);
				if(!GameManager.isGuding){
				NoticePanel.GetInstance ().Notice02 ("羁绊提升成功");}
				UpdateFriendShipPanel.GetInstance().RefreshFriendShip();
				SoundManager.GetInstance().PlaySound("onSure");
				break;
			}
			yield return new WaitForFixedUpdate();
		}
	}
	/// <summary>
	/// Stopping earlier coroutines keeps two runs from moving the same icons. The object is
	/// activated first because a coroutine cannot start on an inactive GameObject.
	/// </summary>
	public void Restart(){
		
		gameObject.SetActive (true);
		StopAllCoroutines ();
		StartCoroutine (flytoPos ());
	}
}
