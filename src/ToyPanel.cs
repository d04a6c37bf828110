/*
 * Shows a toy panel made of a scrollable three-column grid with one ToyDetailPanel per saved toy,
 * a detail area that places up to four pooled cat models for the selected toy, a daily play-count
 * label and a rule popup. Init runs once; it binds the buttons, builds the grid through InitToys
 * and caches the four cat slots. ResetToys assigns owned toys to grid slots. RefreshDetail returns
 * the previously spawned cats to OutSide's pool before spawning the next toy's cats, so the cats
 * array carries state between calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class ToyPanel : PanelBase
{
    private static ToyPanel _instance = new ToyPanel();

    public static ToyPanel GetInstance()
    {
        return _instance;
    }

    public bool hasInit;
    private UILabel playcountLabel;
    private GameObject rulepanel;

    private UILabel nameLabel;
    private UILabel noteLabel;
    public UISprite iconSprite;
    private Transform detailpanel;

    private List<ToyDetailPanel> toydetailList = new List<ToyDetailPanel>();

    private Transform[] cats = new Transform[4];
    private Vector3[] catpos = new Vector3[4];
    private UISprite[] dis = new UISprite[4];
    private UISprite[] qualitys = new UISprite[4];

    /// <summary>
    /// Runs once. InitToys runs before the detail widgets are cached, and BuyToyPanel takes its
    /// transform from the BuyToyPanel child here.
    /// </summary>
    public void Init() {
        if (!hasInit)
            hasInit = true;
        else
            return;
        transform.FindChild("CloseBtn").GetComponent<UIEventListener>().onClick += OnClick;
        playcountLabel = transform.FindChild("playcatcount").GetComponent<UILabel>();
        transform.FindChild("RuleBtn").GetComponent<UIEventListener>().onClick += OnClick;
        rulepanel = transform.FindChild("RulePanel").gameObject;
        rulepanel.transform.FindChild("CloseBtn2").GetComponent<UIEventListener>().onClick += OnClick;
        InitToys();
        BuyToyPanel.GetInstance().transform = transform.FindChild("BuyToyPanel");

        detailpanel = transform.FindChild("ToydetailPanel");
        nameLabel = detailpanel.FindChild("nameLabel").GetComponent<UILabel>();
        noteLabel = detailpanel.FindChild("noteLabel").GetComponent<UILabel>();
        iconSprite = detailpanel.FindChild("icon").GetComponent<UISprite>();
        // Caches the slots cat01 to cat04. catpos holds world positions, which RefreshDetail
        // assigns to spawned cats through position rather than localPosition.
        for (int i = 0; i < cats.Length; i++)
        {
            Transform tra = detailpanel.FindChild("cat0" + (i + 1));
            catpos[i] = tra.FindChild("pos").position;
            dis[i] = tra.FindChild("di").GetComponent<UISprite>();
            qualitys[i] = tra.FindChild("quality/quality").GetComponent<UISprite>();
        }
    }

    public void SpawnCat() { 
        
    }

    private void InitToys()
    {
        // The prefab is loaded only to read its local position as the grid origin; the toy items
        // already exist under UIGrid, named Toy0 plus the toy id. If loading fails, neither the
        // grid nor the detail list is built.
        GameObject obj = Resources.Load("Prefabs/UI/Toy") as GameObject;
        if (obj)
        {
            Transform tra = transform.FindChild("Scroll View").FindChild("UIGrid");
            int cunt = 0;
            TVBtn[] tvbtns = new TVBtn[DataManager.GetInstance().catsavedata.toysave.Count];
            float x = obj.transform.localPosition.x;
            float y = obj.transform.localPosition.y;
            foreach (ToySave toysave in DataManager.GetInstance().catsavedata.toysave)
            {
                GameObject item = tra.FindChild("Toy0" + toysave.id).gameObject;
                item.transform.localScale = Vector3.one;
                // Three columns 180 units apart, with rows going down: the fifth toy, cunt 4,
                // lands at x + 180, y - 180.
                item.transform.localPosition = new Vector3(x + 180 * (cunt % 3), y - cunt / 3 * 180, 0);
                ToyDetailPanel toydetail = new ToyDetailPanel();
                toydetail.transform = item.transform;
                toydetail.Init();
                toydetailList.Add(toydetail);
                // Each item's TVBtn goes into the button table passed to ControlUITV below;
                // choosing it calls the toy's Select, and a click is forwarded to its button1
                // child.
                tvbtns[cunt] = toydetail.transform.GetComponent<TVBtn>();
                tvbtns[cunt].isScrollViewBTN = true;
                tvbtns[cunt].tvonchoose = toydetail.Select;
                tvbtns[cunt].OnClickToOtherBtn = toydetail.transform.FindChild("button1").gameObject;
                cunt++;
            }
            transform.FindChild("Scroll View").GetComponent<ControlUITV>().refreshButtonsTable(tvbtns, DataManager.GetInstance().catsavedata.toysave.Count, 3, 0, 0, 0);
            ResetToys();
        }
    }

    public void ResetToys()
    {
        if (!hasInit)
            return;
        // The counter text wraps today's count and DataManager's maximum in NGUI colour tags.
        playcountLabel.text = "[5F412A]今日喵咪互动次数：[3E87A9]" + DataManager.GetInstance().catsavedata.account.playcatcount + "[5F412A]/" + DataManager.GetInstance().getMaxPlayCatCount();
        // Only toys with a level above 0 are placed, ordered by the ToyBigToSmall comparer.
        List<ToySave> tslist = new List<ToySave>();
        foreach (ToySave ts in DataManager.GetInstance().catsavedata.toysave)
        {
            if (ts.lv > 0)
                tslist.Add(ts);
        }
        tslist.Sort(new ToyBigToSmall());
        bool isspace = false;
        for (int i = 0; i < toydetailList.Count; i++)
        {
            // When fewer toys are owned than there are slots, slot 0 gets Reset(true) and the
            // owned toys shift one slot right, while leftover slots get Reset(false). With six
            // slots and two owned toys, slots 1 and 2 get the toys and slots 3 to 5 are empty;
            // when every toy is owned, slot i gets toy i.
            if (i == 0 && tslist.Count < toydetailList.Count)
            {
				toydetailList[i].Reset(true);
				isspace = true;
            }
            else if (i < tslist.Count + (isspace ? 1 : 0))
            {
                toydetailList[i].Reset(tslist[isspace ? i - 1 : i]);

            }
            else
            {
                toydetailList[i].Reset(false);
            }
        }
    }

    public override void Show(bool b)
    {
        // Initialises only when showing. The label is touched only when b is true, so hiding a
        // panel that was never built reads no null field.
        if (b && !hasInit)
            Init();
        base.Show(b);
        if (b)
        {
            playcountLabel.text = "[5F412A]今日喵咪互动次数：[3E87A9]" + DataManager.GetInstance().catsavedata.account.playcatcount + "[5F412A]/" + DataManager.GetInstance().getMaxPlayCatCount();
        }
    }

    public void RefreshDetail(ToyInfo toy) {
        // Despawns the cats from the previous call first. Entries stay set after a despawn, so
        // IsSpawned keeps a cat already back in the pool from being despawned twice.
        foreach (Transform tra in cats)
        {
            if (tra != null && OutSide.GetInstance().pool.IsSpawned(tra))
            {
                OutSide.GetInstance().pool.Despawn(tra);
            }
        }
        if (toy == null)
        {
			nameLabel.text = string.Empty;
			noteLabel.text = string.Empty;
            iconSprite.spriteName = string.Empty;
        }
        else
        {
			// Ids below 10 gain a leading zero: id 7 gives toy07 and id 12 gives toy12.
			iconSprite.spriteName = (toy.id < 10 ? "toy0" : "toy" )+ toy.id;
            iconSprite.MakePixelPerfect();
			nameLabel.text = toy.toyname;
			noteLabel.text = toy.note;
			for (int i = 0; i < toy.showcats.Count; i++)
			{
                // Each cat is spawned from the pool, parented to this panel, placed on its slot
                // and scaled by 70. The first two slots draw in front with sorting order 3, and
                // the rest use 2.
                Transform tra = OutSide.GetInstance().pool.Spawn("Cat0" + toy.showcats[i]);
				tra.gameObject.SetActive(true);
				tra.parent = transform;
				tra.position = catpos[i];
                tra.localScale = Vector3.one * 70f;
				CatInfo cat = DataManager.GetInstance().GetCat(toy.showcats[i]);
				SkeletonAnimation skeleton = tra.FindChild("Skeleton").GetComponent<SkeletonAnimation>();
                skeleton.GetComponent<MeshRenderer>().sortingOrder = i < 2 ? 3 : 2;
				skeleton.state.SetAnimation(0, cat.tujiananim, true);
				cats[i] = tra;
                dis[i].transform.localPosition = Vector3.zero;
                // The seat sprite follows quality: lan and above uses zuodian_4 raised by 17, lv
                // and above uses zuowei_5, and lower qualities use zuowei_3. The position is reset
                // to zero first, so the raise does not add up over repeated calls.
                if (cat.quality >= MyColorData.colorlv.lan)
                {
                    dis[i].spriteName = "zuodian_4";
                    dis[i].transform.localPosition += new Vector3(0,17f);
                }
                else if (cat.quality >= MyColorData.colorlv.lv)
                {
                    dis[i].spriteName = "zuowei_5";
                }
                else
                {
                    dis[i].spriteName = "zuowei_3";

                }
                dis[i].MakePixelPerfect();
                qualitys[i].enabled = true;
                qualitys[i].spriteName = "level" + cat.quality.ToString().ToLower();
                qualitys[i].MakePixelPerfect();
                qualitys[i].transform.localScale = Vector3.one * 0.8f;
			}
        }
        // Slots without a cat show the empty seat.
        for (int i = toy == null ? 0 : toy.showcats.Count; i < cats.Length; i++)
		{
            dis[i].spriteName = "zuowei_3";
            dis[i].transform.localPosition = Vector3.zero;
            dis[i].MakePixelPerfect();
            qualitys[i].enabled = false;
		}
    }

    /// <summary>
    /// These are separate if checks rather than else-if, but the names differ, so each click
    /// matches at most one. The rule popup is registered with UIControl when opened and closed
    /// through it on CloseBtn2.
    /// </summary>
    private void OnClick(GameObject obj)
    {
        if (obj.name == "CloseBtn")
        {
            transform.gameObject.SetActive(false);
            UIControl.GetInstance().ClosePanelUITV(GetInstance().transform.gameObject);
        }
        if (obj.name == "RuleBtn")
        {
            rulepanel.SetActive(true);
            UIControl.GetInstance().AddPanelUITV(rulepanel, null);
        }
        if (obj.name == "CloseBtn2")
        {
            rulepanel.SetActive(false);
            UIControl.GetInstance().ClosePanelUITV(rulepanel);
        }
    }
}
