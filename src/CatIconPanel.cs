/*
 * Draws one cat tile from a saved cat: Init caches the tile's background, level label, icon and
 * quality sprites and hooks its click listener, and Reset, which needs Init first, looks the cat
 * up by id and repaints them.
 */
using UnityEngine;
using System;


public class CatIconPanel : PanelBase
{
	UILabel lvLabel;
	UISprite iconSprite;
	UISprite qualitySprite;
    UISprite bgSprite;

	public CatInfo catinfo;


	public CatIconPanel() {

	}

	public void Init()
	{
		transform.GetComponent<UIEventListener> ().onClick += OnClick;
		bgSprite = transform.GetComponent<UISprite> ();
		lvLabel = transform.FindChild ("lvLabel").GetComponent<UILabel> ();
		iconSprite = transform.FindChild ("icon").GetComponent<UISprite> ();
		qualitySprite = transform.FindChild ("Sprite").GetComponent<UISprite> ();
	}

	void OnClick(GameObject obj)
	{
		if (obj.transform == transform) {

		}
	}

	public void ShowCatDetail()
	{

	}

	public void Reset(CatSave cs)
	{
		Show (true);
		// The local variable shadows the public field; the next line stores the same reference on
		// the field.
		CatInfo catinfo = DataManager.GetInstance ().GetCat (cs.id);
		this.catinfo = catinfo;

		string quality = catinfo.quality.ToString();

        bgSprite.spriteName = quality;
        
		qualitySprite.spriteName = "level" + quality.ToLower ();
		qualitySprite.MakePixelPerfect ();
		iconSprite.spriteName = catinfo.image;
		qualitySprite.transform.localScale = Vector3.one * 0.8f;
		// A cat at level 0 or below is greyed and gets an empty label; otherwise the level shows,
		// unless isOnBattle reports the cat, which swaps in a fixed tag.
		if (cs.lv > 0) {
			lvLabel.text = "Lv"+cs.lv;
			bgSprite.color = Color.white;
            iconSprite.color = Color.white;
			if(DataManager.GetInstance().isOnBattle(cs.id))
			{
				lvLabel.text = "参赛";
			}
		} else {
			lvLabel.text = string.Empty;
			bgSprite.color = Color.grey;
            iconSprite.color = Color.grey;
		}
	}
}
