/*
 * Drives one plot's timer widget: Init caches the countdown label and "Sprite_2" object,
 * RefreshTimeSprite swaps the countdown for that sprite when time ends, and Refresh sets text and
 * slider fill.
 */
using UnityEngine;
using UnityEngine.UI;
public class TreeUI : PanelBase
{
	private UILabel timeLabel;
	private GameObject Sprite_get;

	public void Init(){
		var normal = transform.FindChild("normal");
		timeLabel = normal.FindChild ("Label").GetComponent<UILabel> ();
		Sprite_get = transform.FindChild ("Sprite_2").gameObject;
	}

	public void RefreshTimeSprite(bool timeend){
		if (timeend) {
			Sprite_get.SetActive (true);
			transform.FindChild ("normal").gameObject.SetActive (false);
		} else {
			Sprite_get.SetActive (false);
			transform.FindChild ("normal").gameObject.SetActive (true);
		}
	}

	public void Refresh(string t,float f){
		this.timeLabel.text = t;
		this.transform.GetComponent<UISlider>().value = f;
	}
}
