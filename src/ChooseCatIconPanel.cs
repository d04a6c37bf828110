/*
 * Shows one cat as a clickable portrait. Init must run first to cache the child sprites and hook
 * the click. Refresh then binds a CatOutside and sets the frame, badge, icon and unfed marker from
 * its CatInfo. A click, or the tv callbacks, moves the panel arrow to the cat's head and chooses
 * it.
 */
using UnityEngine;
using UnityObject = UnityEngine.Object;

public class ChooseCatIconPanel : PanelBase {
    public CatOutside catoutside;
    private UISprite qualitySprite;
    private UISprite bgSprite;
    private UISprite iconSprite;
    private GameObject redpoint;

    public void Init() {
        transform.GetComponent<UIEventListener>().onClick += OnClick;
        transform.FindChild("lvLabel").gameObject.SetActive(false);
        bgSprite = transform.GetComponent<UISprite>();
        iconSprite = transform.FindChild("icon").GetComponent<UISprite>();
        qualitySprite = transform.FindChild("Sprite").GetComponent<UISprite>();
        redpoint = transform.FindChild("redpoint").gameObject;
    }

    public void Refresh(CatOutside info) {
        catoutside = info;
        CatInfo ci = info.getCatInfo();
        string qualityStr = ci.quality.ToString();
        bgSprite.spriteName = qualityStr;
        // A quality named X gives frame "X" and badge "levelx".
        qualitySprite.spriteName = "level" + qualityStr.ToLower();
        // MakePixelPerfect resets the badge to native size, so the 0.8 scale set afterwards
        // shrinks it from that size.
        qualitySprite.MakePixelPerfect();
        iconSprite.spriteName = ci.image;
        qualitySprite.transform.localScale = Vector3.one * 0.8f;
        SetRedPoint(!info.hasfeed);
    }
    public void SetRedPoint(bool b) {
        redpoint.SetActive(b);
    }
    /// <summary>
    /// Both tv callbacks rely on Refresh having bound catoutside.
    /// </summary>
    public void onTvChoose(object obj) {
        ChooseCatPanel.GetInstance().RefreshArrow(catoutside.transform.FindChild("head").position);
    }
    public void onTvClick(object obj) {
        catoutside.Choose();
    }
    void OnClick(GameObject obj) {
        // Before Refresh, catoutside is null, so clicks do nothing.
        if (obj.transform == transform && catoutside != null) {
            ChooseCatPanel.GetInstance().RefreshArrow(catoutside.transform.FindChild("head").position);
            catoutside.Choose();
        }
    }
}
