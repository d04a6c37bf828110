/*
 * Drives one cat icon in the cat list: Init caches the background, level label, portrait and
 * quality badge from the icon's own transform and children. Reset then fills them from a CatSave
 * plus the CatInfo looked up by its id. Focus and click events, from the TV buttons or a touch
 * listener, first record this icon's GameObject on the CatListPanel singleton and then pass the
 * cat's data and world position to it. Init must run before Reset, because Reset writes to the
 * cached widgets.
 */
using System;
using JsonFx.Json;
using LitJson;
using UnityEngine;

public class CatListIconPanel : PanelBase
{
	//当前猫icon的level
	private UILabel lvLabel;
	//猫icon图
	private UISprite iconSprite;
	//猫当前数据
	private CatSave catsave;
	//猫sprite pin头像
	private UISprite qualitySprite;
	//猫背景框
	private UISprite bgSprite;
	//当前猫咪，引用到catlistpanel中
	public CatInfo catinfo;
	
	/// <summary>
	/// Must run once before Reset, because Reset writes to the cached widgets; the touch listener
	/// is only hooked when the icon carries a UIEventListener.
	/// </summary>
	public void Init()
	{
		if(transform.GetComponent<UIEventListener>())
		{
			transform.GetComponent<UIEventListener>().onClick += OnClick;
		}
		bgSprite = transform.GetComponent<UISprite> ();
		lvLabel = transform.FindChild("lvLabel").GetComponent<UILabel>();
		iconSprite = transform.FindChild("icon").GetComponent<UISprite>();
		qualitySprite = transform.FindChild ("Sprite").GetComponent<UISprite> ();
	}
	/// <summary>
	/// Focus callback: nowCatIcon goes first so that CatListPanel already knows which icon
	/// GameObject is current when it handles the choice.
	/// </summary>
	public void ontvchoose(System.Object obj){
		CatListPanel.GetInstance ().nowCatIcon (transform.gameObject);
		CatListPanel.GetInstance ().ontvchoose (catinfo, catsave, transform.position);
	}
	public void ontvclick(System.Object obj){
		CatListPanel.GetInstance ().nowCatIcon (transform.gameObject);
		CatListPanel.GetInstance ().ontvclick (catinfo, catsave, transform.position);
	}
	/// <summary>
	/// The listener passes the clicked object, so only clicks on this icon itself are forwarded,
	/// routed through the same path as a TV click.
	/// </summary>
	private void OnClick(GameObject obj){
		if (obj.transform == this.transform) {
			ontvclick(this.transform.GetComponent<TVBtn>());
		}
	}
	public void ShowCatDetail()
	{
	}
	/**
	 * 猫咪在catlist展示时的界面
	 * 猫咪情报页面的
	 */
	public void Reset(CatSave cs,bool game)
	{
		// The same sprite naming as in CatListPanel.refreshChooseCatIcon: the background takes the
		// quality name and the badge takes "level" plus the lower-case quality name.
		this.Show (true);
		CatInfo ci = DataManager.GetInstance().GetCat(cs.id);
		this.catinfo = ci;
		this.catsave = cs;
		string pin = ci.quality.ToString ();
		bgSprite.spriteName = pin;
		qualitySprite.spriteName = "level"+pin.ToLower ();
		qualitySprite.MakePixelPerfect ();
		qualitySprite.transform.localScale = Vector3.one * 0.8f;
		iconSprite.spriteName = ci.image ;

		// A level above zero means the cat is owned and drawn in full colour; otherwise it is
		// greyed with no level text.
		if (cs.lv > 0) {
						lvLabel.effectColor = Color.black;
						lvLabel.text = "等级" + cs.lv;
			qualitySprite.color = iconSprite.color = bgSprite.color= Color.white;
						// The game flag suppresses the entered-in-match label; the sending check
						// runs afterwards, so its label overrides both the level and the match
						// label.
						if (DataManager.GetInstance ().isOnBattle (cs.id) && !game) {
								lvLabel.text = "参赛";
								lvLabel.effectColor = new Color (0.8862745f, 0.23921569f, 0.105882354f);
						}
				if (DataManager.GetInstance ().isSendingCat (cs.id)) {
								lvLabel.text = "作战中";
				}
			
		} else {
			qualitySprite.color = iconSprite.color = bgSprite.color=Color.grey;
			lvLabel.text = string.Empty;
			// A cat whose appear flag is false gets placeholder portrait and background sprites
			// and an empty badge.
			if(!cs.appear)
			{
				iconSprite.spriteName = "jingqingqidai";
				bgSprite.spriteName = "C2";
				qualitySprite.spriteName = string.Empty;
			}
				}
	}
}
