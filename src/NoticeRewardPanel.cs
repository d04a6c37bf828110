/*
 * Shows a modal reward notice in one of two layouts kept under the same panel: reward01 lists up
 * to ten reward items under a message, and reward02 shows a result with a quality sprite, a total
 * score, up to five cats with their scores and up to eight items. Init binds the child widgets
 * once, and each refresh method calls it on demand. Each refresh turns its layout on and the other
 * off, plays a sound, registers the layout with UIControl and shows the panel. The OK button of
 * either layout leads to OnClick, which closes that layout and runs follow-up checks.
 */
using UnityEngine;
using System.Collections.Generic;

public class NoticeRewardPanel : PanelBase {

    /// <summary>
    /// Slot wrappers for the reward01 layout, filled in Init in child order item01 onward.
    /// </summary>
    private List<itemRewardPanel> itemList = new List<itemRewardPanel>();
    /// <summary>
    /// Slot wrappers for the reward02 layout, eight entries after Init.
    /// </summary>
    private List<itemRewardPanel> itemList2 = new List<itemRewardPanel>();
    /// <summary>
    /// Five cat icon wrappers for the reward02 layout, bound to cat01..cat05 in Init.
    /// </summary>
    private List<CatListIconPanel> caticonlist = new List<CatListIconPanel>();

    /// <summary>
    /// Guards Init so the lists are filled and the click handlers are added only once; a second
    /// pass would double both.
    /// </summary>
    public bool hasInit = false;
    /// <summary>
    /// Every UILabel under reward01/Label; each refresh method overwrites all of them with the same
    /// text.
    /// </summary>
    UILabel[] talkLabels;

    private static NoticeRewardPanel _instance = new NoticeRewardPanel();
    public static NoticeRewardPanel GetInstance()
    {
        return _instance;
    }

    /// <summary>
    /// Looks up children by fixed names, so the panel's hierarchy must match them. The name is
    /// built as "item0" plus the index, so the tenth reward01 slot is looked up as "item010".
    /// </summary>
    public void Init()
    {
        if(hasInit)
        {
            return;
        }
        hasInit = true;

        Transform reward01 = transform.FindChild("reward01");
        talkLabels = reward01.FindChild("Label").GetComponentsInChildren<UILabel>();
        for(int i = 0; i < 10; i++)
        {
            itemRewardPanel itp = new itemRewardPanel();
            itp.Init(reward01.FindChild("Items").FindChild("item0" + (i + 1)));
            itemList.Add(itp);
        }

        // Both OK buttons share OnClick, which tells them apart by GameObject name.
        reward01.FindChild("OkBtn").gameObject.GetComponent<UIEventListener>().onClick += OnClick; 

        Transform reward02 = transform.FindChild("reward02");
        for (int i = 0; i < 8; i++)
        {
            itemRewardPanel itp = new itemRewardPanel();
            itp.Init(reward02.FindChild("Items").FindChild("item0" + (i + 1)));
            itemList2.Add(itp);
        }

        for(int i = 0; i < 5; i++)
        {
            CatListIconPanel map = new CatListIconPanel();
            map.transform = reward02.FindChild("cat0" + (i + 1)).FindChild("cat");
            map.Init();
            caticonlist.Add(map);
        }
        reward02.FindChild("OkBtn2").gameObject.GetComponent<UIEventListener>().onClick += OnClick; 
    }

    /// <summary>
    /// Fills the reward01 layout with a fixed message. info must not be null, and only its first
    /// ten entries can be shown; slots past info.Count are hidden.
    /// </summary>
    public void refresh(List<rewardInfo> info)
    {
        if(!hasInit)
        {
            Init();
        }
        transform.FindChild("reward01").gameObject.SetActive(true);
        transform.FindChild("reward02").gameObject.SetActive(false);
        
        SoundManager.GetInstance().PlaySound("getsomething");

        // talkLabels is filled in Init, which the hasInit check above guarantees has run.
        foreach(UILabel label in talkLabels)
        {
            label.text = "提示";
        }
        
        UIControl.GetInstance().AddPanelUITV(transform.FindChild("reward01").gameObject, null);
        
        Show(true);
        
        
        // Picks an offset and scale for the Items container from the reward count. Six or more
        // keep the origin and 0.8 scale. Fewer shift right so the row stays centred, e.g. three
        // rewards take the Count > 2 branch: Items moves to (115, -55) and each shown slot scales
        // to 0.9. Zero and one rewards share the last branch.
        float scale = 0.8f;
        Vector3 pos = Vector3.zero;
        
        if(info.Count > 5)
        {
            pos = Vector3.zero;
        }
        else if(info.Count > 4)
        {
            pos = new Vector3(0f, -55f);
            scale = 0.9f;
        }
        else if (info.Count > 3)
        {
            pos = new Vector3(60f, -55f);
            scale = 0.9f;
        }
        else if (info.Count > 2)
        {
			pos = new Vector3(115f, -55f);
            scale = 0.9f;
        }
        else if (info.Count > 1)
        {
			pos = new Vector3(163f, -55f);
            scale = 0.9f;
        }
        else
        {
			pos = new Vector3(215f, -55f);
			scale = 0.9f;
        }
        
        transform.FindChild("reward01").FindChild("Items").transform.localPosition = pos;
        
        for(int i = 0; i < itemList.Count; i++)
        {
            
            if (i < info.Count)
            {
                itemList[i].transform.localScale = Vector3.one * scale;
                
                nguisprite ns = GameManager.GetRewardTypeSprite(info[i].type, info[i].targetid);
                
                // Only cat rewards show the slot's arrow; RefreshByNoticeReward also moves the
                // count label to match.
                if (info[i].type == RewardType.CAT)
                {
                    itemList[i].RefreshByNoticeReward(ns, GameManager.GetRewardTypeName(info[i].type, info[i].targetid), info[i].count, true);
                }
                else
                {
                    itemList[i].RefreshByNoticeReward(ns, GameManager.GetRewardTypeName(info[i].type, info[i].targetid), info[i].count, false);
                }
            }
            else
            {
                // Hides leftover slots so that entries from an earlier, longer call don't stay
                // visible.
                itemList[i].Show(false);
            }
        }
        

    }

    /// <summary>
    /// Same as refresh(info), except that every talk label gets the given text.
    /// </summary>
    public void refresh(List<rewardInfo> info, string talk)
    {
        if(!hasInit)
        {
            Init();
        }
        transform.FindChild("reward01").gameObject.SetActive(true);
        transform.FindChild("reward02").gameObject.SetActive(false);
        
        SoundManager.GetInstance().PlaySound("getsomething");

        foreach(UILabel label in talkLabels)
        {
            label.text = talk;
        }
        
        UIControl.GetInstance().AddPanelUITV(transform.FindChild("reward01").gameObject, null);
        
        Show(true);
        
        
        float scale = 0.8f;
        Vector3 pos = Vector3.zero;
        
        if(info.Count > 5)
        {
            pos = Vector3.zero;
        }
        else if(info.Count > 4)
        {
            pos = new Vector3(0f, -55f);
            scale = 0.9f;
        }
        else if (info.Count > 3)
        {
            pos = new Vector3(60f, -55f);
            scale = 0.9f;
        }
        else if (info.Count > 2)
        {
			pos = new Vector3(115f, -55f);
            scale = 0.9f;
        }
        else if (info.Count > 1)
        {
			pos = new Vector3(163f, -55f);
            scale = 0.9f;
        }
        else
        {
			pos = new Vector3(215f, -55f);
			scale = 0.9f;
        }
        
        transform.FindChild("reward01").FindChild("Items").transform.localPosition = pos;
        
        for(int i = 0; i < itemList.Count; i++)
        {
            
            if (i < info.Count)
            {
                itemList[i].transform.localScale = Vector3.one * scale;
                
                nguisprite ns = GameManager.GetRewardTypeSprite(info[i].type, info[i].targetid);
                
                if (info[i].type == RewardType.CAT)
                {
                    itemList[i].RefreshByNoticeReward(ns, GameManager.GetRewardTypeName(info[i].type, info[i].targetid), info[i].count, true);
                }
                else
                {
                    itemList[i].RefreshByNoticeReward(ns, GameManager.GetRewardTypeName(info[i].type, info[i].targetid), info[i].count, false);
                }
            }
            else
            {
                itemList[i].Show(false);
            }
        }
        
        
    }

    /// <summary>
    /// Fills the reward02 layout. catlist may hold up to five cats and scorelist needs at least as
    /// many entries as catlist, since both are read at the same index. Only the first eight entries
    /// of info are shown.
    /// </summary>
    public void refreshSend(List<rewardInfo> info, CatQuality quality, string talk, List<CatSave> catlist, List<int> scorelist, int total)
    {
        if(!hasInit)
        {
            Init();
        }
        transform.FindChild("reward02").gameObject.SetActive(true);
        transform.FindChild("reward01").gameObject.SetActive(false);
        SoundManager.GetInstance().PlaySound("getsomething");

        // These labels sit under reward01, which is hidden here, so this only resets their text
        // for the next reward01 use.
        foreach(UILabel label in talkLabels)
        {
            label.text = "提示";
        }
        
       
        
        transform.FindChild("reward02/talk").GetComponent<UILabel>().text = talk;
        // The quality enum's name is used directly as the sprite name, so the atlas needs a sprite
        // for each CatQuality value shown.
        transform.FindChild("reward02/lv").GetComponent<UISprite>().spriteName = quality.ToString();
        transform.FindChild("reward02/lv").GetComponent<UISprite>().MakePixelPerfect();
        transform.FindChild("reward02/score").GetComponent<UILabel>().text = total + string.Empty;
        
        for(int i = 0; i < caticonlist.Count; i++)
        {
            Transform trans = transform.FindChild("reward02/cat0" + (i + 1));

            // Empty cat slots are hidden and their labels reset to a zero score and dashes, so no
            // earlier result stays on them.
            if(i < catlist.Count)
            {
                caticonlist[i].Show(true);
                caticonlist[i].Reset(catlist[i], false);

                trans.FindChild("score").GetComponent<UILabel>().text = "分数:" + scorelist[i];
                trans.FindChild("Label").GetComponent<UILabel>().text = catlist[i].name;
            }
            else
            {
                caticonlist[i].Show(false);

                trans.FindChild("score").GetComponent<UILabel>().text = "分数:0";
                trans.FindChild("Label").GetComponent<UILabel>().text = "----";
            }
        }


        UIControl.GetInstance().AddPanelUITV(transform.FindChild("reward02").gameObject, null);
        
        Show(true);

        for(int i = 0; i < itemList2.Count; i++)
        {
            
            if (i < info.Count)
            {
                
                
                nguisprite ns = GameManager.GetRewardTypeSprite(info[i].type, info[i].targetid);
                
                // In this layout the arrow is shown for cat rewards and for each of the six
                // stat-raise reward types, not only cats as in reward01.
                if (info[i].type == RewardType.CAT || info[i].type == RewardType.FEVERUP || info[i].type == RewardType.BEAUTIFULUP ||
                    info[i].type == RewardType.CLEVERUP || info[i].type == RewardType.CUTEUP || info[i].type == RewardType.HANDSOMEUP ||
                    info[i].type == RewardType.MEEKUP)
                {
                    itemList2[i].RefreshByNoticeReward(ns, GameManager.GetRewardTypeName(info[i].type, info[i].targetid), info[i].count, true);
                }
                else
                {
                    itemList2[i].RefreshByNoticeReward(ns, GameManager.GetRewardTypeName(info[i].type, info[i].targetid), info[i].count, false);
                }
            }
            else
            {
                itemList2[i].Show(false);
            }
        }

    }

    /// <summary>
    /// Both OK buttons close the layout they belong to, hide the panel and unpause EggPanel. The
    /// first time the account has no house unlocked, the close also unlocks it and shows the house
    /// notice.
    /// </summary>
    private void OnClick(GameObject obj)
    {
        if(obj.name == "OkBtn" || obj.name == "OkBtn2")
        {
            if(obj.name == "OkBtn")
            {
                UIControl.GetInstance().ClosePanelUITV(transform.FindChild("reward01").gameObject);
            }
            else
            {
                UIControl.GetInstance().ClosePanelUITV(transform.FindChild("reward02").gameObject);
            }
            Show(false);

            EggPanel.GetInstance().pause = false;

            if(!DataManager.GetInstance().catsavedata.account.unlockhouse)
            {
                DataManager.GetInstance().UnlockHouse();
                NoticePanel.GetInstance().NoticeHouse();
            }
            
            // Runs after the house unlock so the notice check sees the updated account.
            NoticePanel.GetInstance().checkNotice();

            // The daily reward panel opens only while today's reward is untaken and the normal
            // guide has reached step 9 or beyond.
            if(!DataManager.GetInstance().catsavedata.account.takedailyreward && (int)Guide.GetInstance().getCurrentNormalGuide() >= 9)
            {
                DailyRewardPanel.GetInstance().Refresh();
            }
        }
    }
}
