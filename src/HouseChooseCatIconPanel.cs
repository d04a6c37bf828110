/*
 * Drives one cat icon in the house cat chooser. It shows the cat's quality, its portrait and a red
 * dot that tracks the scene cat's pending need. A touch or TV-remote confirm either opens
 * HouseFeedPanel or makes the cat say a random line with a sound. HouseChooseCatPanel sets
 * transform, then calls Init, sets catid and calls Refresh, and the handlers look up the scene cat
 * again by catid each time.
 */
using UnityEngine;

public class HouseChooseCatIconPanel : PanelBase
{
	UISprite qualitySprite;
	UISprite bgSprite;
	UISprite iconSprite;
	CatNeedPanel catneedpanel;
	public int catid;
	GameObject redpoint;
	/// <summary>
	/// Expects transform to be an instantiated Cat prefab with a UIEventListener and children named
	/// lvLabel, icon, Sprite and redpoint.
	/// </summary>
	public void Init(CatNeedType cnt)
	{
		transform.GetComponent<UIEventListener>().onClick += OnClick;
		transform.FindChild("lvLabel").gameObject.SetActive(false);
		bgSprite = transform.GetComponent<UISprite>();
		iconSprite = transform.FindChild("icon").GetComponent<UISprite>();
		qualitySprite = transform.FindChild("Sprite").GetComponent<UISprite>();
		redpoint = transform.FindChild("redpoint").gameObject;

	}

	/// <summary>
	/// Needs Init and catid first. The background sprite is named after the quality's text, and the
	/// badge uses "level" plus its lower-case form, so a quality printing as X picks X and levelx.
	/// </summary>
	public void Refresh()
	{
		CatInfo cati = DataManager.GetInstance().GetCat(catid);
		string str = cati.quality.ToString();
		bgSprite.spriteName = str;
		qualitySprite.spriteName = "level" + str.ToLower();
		qualitySprite.MakePixelPerfect();
		iconSprite.spriteName = cati.image;
		qualitySprite.transform.localScale = Vector3.one * 0.8f;

		// If no HouseCat with this id is found, the red dot keeps its previous state.
		HouseCat houestcat = HouseChooseCatPanel.GetInstance().GetHoustCAt(catid);
		if(houestcat != null)
		{
			SetRedPoint(houestcat.hasfeed);
		}
	}

	public void SetRedPoint(bool b)
	{
		redpoint.SetActive(b);
	}

	/// <summary>
	/// Runs when remote focus lands on this icon, and moves the shared arrow only if the cat's
	/// scene transform is found.
	/// </summary>
	public void onTvChoose(object obj) {
		if(HouseChooseCatPanel.GetInstance().GetTran(catid) != null){
			HouseChooseCatPanel.GetInstance().RefreshArrow(HouseChooseCatPanel.GetInstance().GetTran(catid).position);
		}
	}

	public void onTvClick(object obj) {
		// A cat with hasfeed set opens the feed panel with its need type, and the panel is
		// registered with UIControl so remote input reaches it.
		if(HouseChooseCatPanel.GetInstance().GetHoustCAt(catid).hasfeed){
			CatInfo cati = DataManager.GetInstance().GetCat(catid);
			
			HouseFeedPanel.GetInstance().Show(true);
			HouseFeedPanel.GetInstance().Refresh(cati,
			                                     HouseChooseCatPanel.GetInstance().GetHoustCAt(catid).catneedtype,
			                                     HouseChooseCatPanel.GetInstance().GetHoustCAt(catid));
			UIControl.GetInstance().AddPanelUITV(HouseFeedPanel.GetInstance().transform.gameObject,null);
			
		}else{
			HouseCat hc = HouseChooseCatPanel.GetInstance().GetHoustCAt(catid);
			
			// A new bubble appears only while the cat's current bubble object t is inactive, so
			// repeated clicks don't stack bubbles.
			if(!hc.t.activeSelf){
				CatInfo cati = DataManager.GetInstance().GetCat(catid);
				string say = cati.housetalk[Random.Range(0,cati.housetalk.Count)];
				hc.DropPlaceholder();
				// Cats left of local x = -5 get the bubble up-right of the head through
				// InitSayHouse2, for example x = -6 gives head + (1,1,0); others get it up-left.
				if(hc.transform.localPosition.x < -5f){
					hc.t = UIControl.GetInstance().InitSayHouse2(hc.transform.FindChild("head").position + new Vector3(1f,1f,0f),say);
				}else{
					hc.t = UIControl.GetInstance().InitSayHouse(hc.transform.FindChild("head").position + new Vector3(-1f,1f,0f),say);
				}
				SoundManager.GetInstance().PlaySound(cati.soundname);
				
			}
		}
	}

	/// <summary>
	/// Ignores events from other objects, points the arrow at the cat, then makes the same
	/// feed-or-talk choice as onTvClick.
	/// </summary>
	void OnClick (GameObject obj)
	{
		if(obj.transform == transform)
		{
			HouseChooseCatPanel.GetInstance().RefreshArrow(HouseChooseCatPanel.GetInstance().GetTran(catid).position);
			if(HouseChooseCatPanel.GetInstance().GetHoustCAt(catid).hasfeed)
			{
				CatInfo cati = DataManager.GetInstance().GetCat(catid);
				HouseFeedPanel.GetInstance().Show(true);
				HouseFeedPanel.GetInstance().Refresh(cati,
				                                     HouseChooseCatPanel.GetInstance().GetHoustCAt(catid).catneedtype,
				                                     HouseChooseCatPanel.GetInstance().GetHoustCAt(catid));
				UIControl.GetInstance().AddPanelUITV(HouseFeedPanel.GetInstance().transform.gameObject,null);
				
			}else{
				HouseCat hc = HouseChooseCatPanel.GetInstance().GetHoustCAt(catid);
				
				if(!hc.t.activeSelf){
					CatInfo cati = DataManager.GetInstance().GetCat(catid);
					string say = cati.housetalk[Random.Range(0,cati.housetalk.Count)];
					hc.DropPlaceholder();
					if(hc.transform.localPosition.x < -5f){
						hc.t = UIControl.GetInstance().InitSayHouse2(hc.transform.FindChild("head").position + new Vector3(1f,1f,0f),say);
					}else{
						hc.t = UIControl.GetInstance().InitSayHouse(hc.transform.FindChild("head").position + new Vector3(-1f,1f,0f),say);
					}
					SoundManager.GetInstance().PlaySound(cati.soundname);
					
				}
			}
		}
	}


}
