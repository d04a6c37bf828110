/*
 * Builds the cat collection panel once, from a prefab when needed, and redraws it on each Refresh.
 * Init keeps each CatInfo whose open flag is set and pairs it with the grid child named "Cat0"
 * plus its id, so items[i] and cats[i] always refer to the same cat. Refresh tints each entry from
 * its save. Clicks and TV focus both map an item back to its index and fill the detail pane
 * through RefreshDetail.
 */
using System.Collections.Generic;
using UnityEngine;

//图鉴：全部猫咪，已领养 / 已见过 / 未见过
public class LearnPanel : PanelBase
{
    private static LearnPanel _instance = new LearnPanel();

    public LearnPanel()
    {
    }

    public static LearnPanel GetInstance()
    {
        return _instance;
    }

    public bool hasInit;
    private UILabel countLabel;
    private UILabel nameLabel;
    private UILabel personalLabel;
    private UILabel noteLabel;
    private UISprite qualitySprite;
    private UISprite iconSprite;
    private UILabel[] skillnameLabels = new UILabel[3];
    private UILabel[] skillnoteLabels = new UILabel[3];
    private List<Transform> items = new List<Transform>();
    private List<CatInfo> cats = new List<CatInfo>();

    public void Init()
    {
        // hasInit is set before any lookup, and any later call returns at once.
        if (!hasInit)
        {
            hasInit = true;
        }
        else
        {
            return;
        }
        if (transform == null)
        {
            // With no transform yet, any clone left under Common is destroyed, and a new prefab
            // instance becomes this panel's root.
            Transform parent = UIControl.GetInstance().transform.FindChild("Common");
            if (parent.FindChild("LearnPanel(Clone)"))
            {
                Object.Destroy(parent.FindChild("LearnPanel(Clone)").gameObject);
            }
            GameObject child = Object.Instantiate(Resources.Load("Prefabs/UI/LearnPanel/LearnPanel"), parent) as GameObject;
            child.transform.localPosition = new Vector3(0, -23, 0);
            child.transform.localScale = new Vector3(1, 1, 1);
            transform = child.transform;
        }
        transform.FindChild("CloseBtn").GetComponent<UIEventListener>().onClick += OnClick;
        countLabel = transform.FindChild("countLabel").GetComponent<UILabel>();
        Transform detail = transform.FindChild("detail");
        nameLabel = detail.FindChild("nameLabel").GetComponent<UILabel>();
        personalLabel = detail.FindChild("PersonalLabel").GetComponent<UILabel>();
        noteLabel = detail.FindChild("noteLabel").GetComponent<UILabel>();
        qualitySprite = detail.FindChild("Quality").GetComponent<UISprite>();
        iconSprite = detail.FindChild("icon").GetComponent<UISprite>();
        for (int i = 0; i < skillnameLabels.Length; i++)
        {
            Transform skill = detail.FindChild("skill").FindChild("skill" + (i + 1));
            skillnameLabels[i] = skill.FindChild("namelabel").GetComponent<UILabel>();
            skillnoteLabels[i] = skill.FindChild("notelabel").GetComponent<UILabel>();
        }

        Transform grid = transform.FindChild("Scroll View").FindChild("UIGrid");
        // Only entries with open set are kept, and their order fixes both the grid layout and the
        // TV navigation order.
        foreach (CatInfo ci in DataManager.GetInstance().catdata.catsinfo)
        {
            if (ci.open)
            {
                cats.Add(ci);
            }
        }
        TVBtn[] tvbtns = new TVBtn[cats.Count];
        for (int i = 0; i < cats.Count; i++)
        {
            // Each cat needs a grid child named "Cat0" plus its id, so id 12 looks up "Cat012". A
            // missing child fails on the next line.
            Transform item = grid.FindChild("Cat0" + cats[i].id);
            item.localScale = Vector3.one;
            // Four columns. Example: i = 5 gives column 1 and row 1, so x = -150 + 105 = -45 and y
            // = 830 - 120 = 710.
            item.localPosition = new Vector3(-150 + 105 * (i % 4), 830 - 120 * (i / 4), 0);
            item.GetComponent<UIEventListener>().onClick += OnClick;
            tvbtns[i] = item.GetComponent<TVBtn>();
            tvbtns[i].isScrollViewBTN = true;
            tvbtns[i].tvonchoose = Select;
            items.Add(item);
        }
        // Passes the button count and 4, matching the four-column layout above.
        transform.FindChild("Scroll View").GetComponent<ControlUITV>().refreshButtonsTable(tvbtns, cats.Count, 4, 0, 0, 0);
    }

    public override void Show(bool b)
    {
        // Show(true) builds the panel first, so callers need not call Init themselves.
        if (b && !hasInit)
        {
            Init();
        }
        base.Show(b);
    }

    //打开图鉴
    public void Refresh()
    {
        Show(true);
        int have = 0;
        // cats is read at the same index, since both lists were filled together in Init.
        for (int i = 0; i < items.Count; i++)
        {
            CatInfo ci = cats[i];
            CatSave cs = DataManager.GetInstance().GetCatSave(ci.id);
            UISprite bg = items[i].GetComponent<UISprite>();
            UISprite icon = items[i].FindChild("icon").GetComponent<UISprite>();
            UISprite quality = items[i].FindChild("Sprite").GetComponent<UISprite>();
            UILabel lv = items[i].FindChild("lvLabel").GetComponent<UILabel>();
            string pin = ci.quality.ToString();
            bg.spriteName = pin;
            icon.spriteName = ci.image;
            quality.spriteName = "level" + pin.ToLower();
            // A cat counts as collected only when its save level is above zero. All other cats are
            // greyed, and those not yet seen (appear false) also get the placeholder icon, the C2
            // background and no quality badge.
            if (cs.lv > 0)
            {
                have++;
                lv.text = "已领养";
                quality.color = icon.color = bg.color = Color.white;
            }
            else
            {
                lv.text = string.Empty;
                quality.color = icon.color = bg.color = Color.grey;
                if (!cs.appear)
                {
                    icon.spriteName = "jingqingqidai";
                    bg.spriteName = "C2";
                    quality.spriteName = string.Empty;
                }
            }
        }
        // Example: 3 adopted out of 20 open cats shows 已收集:3/20. The detail pane then defaults to
        // the first cat.
        countLabel.text = "已收集:" + have + "/" + cats.Count;
        if (cats.Count > 0)
        {
            RefreshDetail(cats[0]);
        }
    }

    /// <summary>
    /// TV focus callback. It finds the focused button's transform in items and ignores anything
    /// that is not in the list.
    /// </summary>
    public void Select(object obj)
    {
        int index = items.IndexOf(((TVBtn)obj).transform);
        if (index >= 0)
        {
            RefreshDetail(cats[index]);
        }
    }

    private void RefreshDetail(CatInfo ci)
    {
        CatSave cs = DataManager.GetInstance().GetCatSave(ci.id);
        qualitySprite.spriteName = "level" + ci.quality.ToString().ToLower();
        iconSprite.spriteName = ci.image;
        //没见过的猫只显示品质
        if (cs.lv == 0 && !cs.appear)
        {
            nameLabel.text = "???";
            personalLabel.text = string.Empty;
            noteLabel.text = "尚未遇见这只喵咪";
            iconSprite.spriteName = "jingqingqidai";
            // Hides all three skill rows and returns before the name, personality and note are
            // filled in.
            for (int i = 0; i < skillnameLabels.Length; i++)
            {
                skillnameLabels[i].transform.parent.gameObject.SetActive(false);
            }
            return;
        }
        nameLabel.text = ci.catname;
        nameLabel.color = GameManager.GetQualityColor(ci.quality);
        personalLabel.text = "(" + ci.GetPersonality() + ")";
        noteLabel.text = ci.note;
        // Fills one row per skill, up to three. A cat with fewer skills leaves the remaining rows
        // hidden, and skills past the third are not shown.
        for (int i = 0; i < skillnameLabels.Length; i++)
        {
            if (i < ci.skillList.Count)
            {
                CatSkillInfo skill = DataManager.GetInstance().GetCatSkill(ci.skillList[i]);
                skillnameLabels[i].transform.parent.gameObject.SetActive(true);
                skillnameLabels[i].text = skill.skillname;
                skillnoteLabels[i].text = skill.tujiannote;
            }
            else
            {
                skillnameLabels[i].transform.parent.gameObject.SetActive(false);
            }
        }
    }

    private void OnClick(GameObject obj)
    {
        // The close button shares this handler with the cat items and returns early, so its
        // transform is never searched in items.
        if (obj.name == "CloseBtn")
        {
            Show(false);
            UIControl.GetInstance().ClosePanelUITV(transform.gameObject);
            return;
        }
        int index = items.IndexOf(obj.transform);
        if (index >= 0)
        {
            RefreshDetail(cats[index]);
        }
    }
}
