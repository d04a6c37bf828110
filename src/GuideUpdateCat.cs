/*
 * Runs a five-step tutorial on a prefab whose children "1" to "5" each hold a step and its button
 * "Btn1" to "Btn5"; index tracks the visible step. Clicks and the TV Enter key both reach OnClick,
 * which refuses to advance while the step's SlowlyTalk is still typing. The steps drive
 * CatListPanel, UpdateFriendShipPanel and CatInfoPanel on the first cat in the list and keep it in
 * catinfo for the later steps. The last step destroys the panel and clears the singleton, so
 * GetInstance then builds a fresh one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//第一次战斗之后的引导：提升猫咪羁绊。
//1 对话 -> 打开猫咪列表 2 点选第一只猫 3 打开羁绊界面 4 免费升一级羁绊 5 奖励升下一级要的玩具，
//奖励框关闭时开放小屋，下一步引导 GuideBuyFurn 在进入小屋时开始。
public class GuideUpdateCat : PanelBase
{
    ControlUITV controluitv;
    /// <summary>
    /// One-based step number: step n shows list[n-1] and accepts only btns[n-1].
    /// </summary>
    int index = 1;
    List<GameObject> list = new List<GameObject>();
    List<SlowlyTalk> talklist = new List<SlowlyTalk>();
    GameObject[] btns = new GameObject[5];
    CatInfo catinfo;

    static GuideUpdateCat _instance = new GuideUpdateCat();
    public GuideUpdateCat()
    {
    }
    public static GuideUpdateCat GetInstance()
    {
        if (_instance == null)
        {
            _instance = new GuideUpdateCat();
        }
        return _instance;
    }

    /// <summary>
    /// Needs transform set first, and each child must have a BtnN, or the lookup throws. talklist
    /// keeps one slot per step, null where there is no Label, so its indices line up with list and
    /// btns.
    /// </summary>
    public void Init()
    {
        GameManager.isGuding = true;
        for (int i = 0; i < 5; i++)
        {
            Transform child = transform.FindChild((i + 1).ToString());
            list.Add(child.gameObject);
            if (child.FindChild("Label"))
            {
                talklist.Add(child.FindChild("Label").GetComponent<SlowlyTalk>());
            }
            else
            {
                talklist.Add(null);
            }
            btns[i] = child.FindChild("Btn" + (i + 1)).gameObject;
            btns[i].GetComponent<UIEventListener>().onClick += OnClick;
        }
        controluitv = transform.GetComponent<ControlUITV>();
        controluitv.SetOutKeyUI(true, onGetkey);
        UIControl.GetInstance().ChangeScenesUITV(transform.gameObject);
        if (!CatListPanel.GetInstance().hasInit)
        {
            CatListPanel.GetInstance().Init();
        }
        ShowHide(index);
    }

    public void onGetkey(ControlUITV.enterKey key)
    {
        for (int i = 0; i < 5; i++)
        {
            // Only the current step's button reacts, and only while it is active, so Enter cannot
            // skip a step.
            if (i + 1 == index && btns[i] && btns[i].activeInHierarchy && key == ControlUITV.enterKey.Enter)
            {
                btns[i].SendMessage("OnClick");
                return;
            }
        }
    }

    private bool canContinue(int idx)
    {
        // Steps without a typing label always pass; the others wait until SlowlyTalk has shown its
        // whole text.
        if (idx >= talklist.Count)
        {
            return true;
        }
        if (talklist[idx] == null)
        {
            return true;
        }
        if (talklist[idx].canContinue())
        {
            return true;
        }
        return false;
    }

    public void ShowHide(int index)
    {
        if (index == 1 || index == 5)
        {
            SoundManager.GetInstance().PlaySound("catmeizi2");
        }
        int i = 1;
        foreach (GameObject go in list)
        {
            go.SetActive(index == i);
            i++;
        }
    }

    void OnClick(GameObject obj)
    {
        if (!canContinue(index - 1))
        {
            return;
        }
        // Example: on step 1, Btn1 moves index to 2, shows the cat list, calls OpenPanel(1) and
        // chooses the first icon, whose catinfo steps 3 to 5 reuse.
        if (obj.name == "Btn1")
        {
            index++;
            CatListPanel.GetInstance().Show(true);
            CatListPanel.GetInstance().OpenPanel(1);
            CatListPanel.GetInstance().caticonpanelList[0].ontvchoose(obj.transform.GetComponent<TVBtn>());
            catinfo = CatListPanel.GetInstance().caticonpanelList[0].catinfo;
            ShowHide(index);
        }
        if (obj.name == "Btn2")
        {
            index++;
            CatListPanel.GetInstance().caticonpanelList[0].ontvclick(obj.transform.GetComponent<TVBtn>());
            ShowHide(index);
        }
        if (obj.name == "Btn3")
        {
            index++;
            UpdateFriendShipPanel.GetInstance().RefreshFriendShip(catinfo, DataManager.GetInstance().GetCatSave(catinfo.id));
            ShowHide(index);
        }
        if (obj.name == "Btn4")
        {
            //引导中免费升一级
            index++;
            // The bond level is raised here at no cost before both panels and the cat detail
            // redraw.
            CatSave catsave = DataManager.GetInstance().GetCatSave(catinfo.id);
            DataManager.GetInstance().AddCatFriendLevel(catinfo.id);
            UpdateFriendShipPanel.GetInstance().RefreshFriendShip(catinfo, catsave);
            UpdateFriendShipPanel.GetInstance().GuideFriendShip();
            CatInfoPanel.GetInstance().RefreshCatDetail(catinfo, catsave);
            ShowHide(index);
        }
        if (obj.name == "Btn5")
        {
            UpdateFriendShipPanel.GetInstance().Show(false);
            CatListPanel.GetInstance().ChooseOperationActive(false);
            CatListPanel.GetInstance().ClosePanel();

            Guide.GetInstance().setCurrentGuide(NormalGuideType.GuideBuyFurn);
            OutSideOperationPanel.GetInstance().SetRedPointChangeScene(true);
            GameManager.isGuding = false;
            UIControl.GetInstance().ChangeScenesUITVWaitTime("outsideUI", 0.1f);

            //下一级羁绊要的玩具；奖励框关闭时开放小屋
            CatSave catsave = DataManager.GetInstance().GetCatSave(catinfo.id);
            // The count comes from GetCatFriendShip at catsave.friendshiplevel. GetReward grants
            // it, and NoticeRewardPanel only displays the list.
            List<rewardInfo> rewardlist = new List<rewardInfo>();
            rewardInfo reward = new rewardInfo();
            reward.type = RewardType.ACOUNTTOYGROUP;
            reward.count = DataManager.GetInstance().GetCatFriendShip(catinfo, catsave.friendshiplevel).cost;
            rewardlist.Add(reward);
            DataManager.GetInstance().GetReward(reward.type, reward.targetid, reward.count);
            NoticeRewardPanel.GetInstance().refresh(rewardlist, "新手奖励1");

            // After this, GetInstance creates a new object that needs a new transform and a new
            // Init.
            GameObject.DestroyImmediate(transform.gameObject);
            _instance = null;
        }
    }
}
