/*
 * Wraps one tile of TreePanel's tree grid: Init fills its name, picture and quality sprites from a
 * TreeInfo, and its choose and click callbacks pass that tree back to the TreePanel singleton.
 */
using UnityEngine;

public class TreeIconPanel : PanelBase
{

	private UISprite iconSprite;
	private UILabel nameLabel;
	private UISprite qulitySprite;
	private TreeInfo treeinfo;
    UISprite treeBG;

	public void Init(TreeInfo ti)
	{
		treeinfo = ti;
		transform.GetComponent<UIEventListener>().onClick += OnClick;
		nameLabel = transform.FindChild("nameLabel").GetComponent<UILabel>();
		iconSprite = transform.FindChild("icon").GetComponent<UISprite>();
        treeBG = transform.FindChild("Sprite").GetComponent<UISprite>();
		qulitySprite = transform.FindChild("qualitySprite").GetComponent<UISprite>();
		// Sprite names are built from the quality enum name, e.g. a quality named Gold gives
		// levelgold for the badge and Gold2 for the background.
		qulitySprite.spriteName = "level"+ti.quality.ToString().ToLower();
        treeBG.spriteName = ti.quality.ToString()+"2";
		qulitySprite.MakePixelPerfect();
		qulitySprite.transform.localScale = Vector3.one * 0.8f;
		iconSprite.spriteName = ti.image;
		iconSprite.MakePixelPerfect();
		nameLabel.text = ti.name;
		
	}
	
	public void tvonchoose(object obj)
	{
		TreePanel.GetInstance().RefreshDetail(treeinfo);
	}
	                    
    public void tvonclick(object obj)
	{
		TreePanel.GetInstance().clickbuy();
	}
	
	public void OnClick(GameObject obj)
	{
		if (obj.transform == transform)
		{
			TreePanel.GetInstance().RefreshDetail(treeinfo);
			TreePanel.GetInstance().clickbuy();
		}
	}
}
