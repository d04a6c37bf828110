/*
 * Drives one cat icon in the send-team selection list. Init wires the click and caches the child
 * widgets, and needs transform set beforehand. Reset binds a saved cat, sets its quality and
 * portrait sprites, then calls refresh. refresh shows the level and a tick mark for cats in
 * SendPanel's current lineup, and replaces the level text while the cat is out on a mission or in
 * a battle. Focus and click events go to SendPanel together with the bound cat.
 */
using UnityEngine;
using System;

public class sendcatIcon 
{

	UILabel lvLabel;
	UISprite iconSprite;
	CatSave catsave;
	UISprite qualitySprite;
	UISprite bgSprite;
	public CatInfo catinfo;
	public Transform transform;

	public sendcatIcon()
	{
	}

	public void Init()
	{
		transform.GetComponent<UIEventListener>().onClick += this.OnClick;
		bgSprite = transform.GetComponent<UISprite>();
		lvLabel = transform.FindChild("lvLabel").GetComponent<UILabel>();
		iconSprite = transform.FindChild("icon").GetComponent<UISprite>();
		qualitySprite = transform.FindChild("Sprite").GetComponent<UISprite>();
	}

	public void Reset(CatSave cs)
	{
		transform.gameObject.SetActive (true);
		CatInfo ci = DataManager.GetInstance ().GetCat (cs.id);
		catinfo = ci;
		catsave = cs;

		string qName = ci.quality.ToString ();
		bgSprite.spriteName = qName;
		qualitySprite.spriteName = "level" + qName.ToLower ();
		qualitySprite.MakePixelPerfect ();
		iconSprite.spriteName = ci.image;
		qualitySprite.transform.localScale = Vector3.one * 0.8f;
		refresh ();
	}

	public void refresh()
	{
		// Cats with no save, id 0 or level 0 are skipped, so the icon keeps whatever it showed
		// before.
		if (catsave != null && catsave.id > 0 && catsave.lv > 0) {

			lvLabel.effectColor = Color.black;
			lvLabel.text = "等级" + catsave.lv;
			qualitySprite.color = iconSprite.color = bgSprite.color = Color.white;
			bool show = false;
			foreach (int id in SendPanel.GetInstance ().currentchoosecat) {
				if (id == catsave.id) {
					show = true;
					break;
				}
			}
			transform.FindChild ("duihao").gameObject.SetActive (show);

			// The battle check runs last, so a cat that is both sending and in battle shows the
			// battle text.
			if (DataManager.GetInstance ().isSendingCat (catsave.id)) {
				lvLabel.text = "作战中";
				lvLabel.effectColor = new Color (226f / 255, 61f / 255, 27f / 255);
			}
			if (DataManager.GetInstance ().isOnBattle (catsave.id)) {
				lvLabel.text = "参赛";
				lvLabel.effectColor = new Color (226f / 255, 61f / 255, 27f / 255);
			}
		} 
	}

	public void tvonchoose(System.Object obj)
	{
		SendPanel.GetInstance ().tvonchoose (catsave, catinfo, transform.gameObject);
	}

	public void tvonclick(System.Object obj)
	{
		SendPanel.GetInstance ().tvonclick (catsave,catinfo,transform.gameObject);
	}

	public void OnClick(GameObject obj)
	{
		// Clicks are forwarded only when the icon carries a TVBtn component.
		if (obj.GetComponent<TVBtn> ()) {
			tvonclick(obj.GetComponent<TVBtn>());
		}
	}
}
