/*
 * Runs the first tutorial in six steps: the player opens PutCatPanel, places a cat, picks one of
 * three cats as a gift, and is sent to the house with the garden unlocked. Init binds the steps
 * "1" to "6" and routes taps and remote Enter into OnClick. OnClick raises index and calls
 * ShowHide to show one step. Step 4 is a choice whose three buttons all lead to step 5; the remote
 * reaches them through UIControl focus rather than onGetkey. Each click waits until the current
 * step's SlowlyTalk can continue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuidePutCatPanel : PanelBase
{
    /// <summary>
    /// Hidden when step 6 is shown.
    /// </summary>
    GameObject girl;

    UIButton but1;
    UIButton but2;
    UIButton but3;
    UIButton but5;
    UIButton but6;

    UIButton but4_1;
    UIButton but4_2;
    UIButton but4_3;

    UIButton but7;
    ControlUITV controluitv;

    /// <summary>
    /// One-based current step. It starts at 1, so Enter first targets Btn1.
    /// </summary>
    int index = 1;

    List<GameObject> list = new List<GameObject>();
    List<SlowlyTalk> talklist = new List<SlowlyTalk>();
    /// <summary>
    /// btns[i] is what Enter triggers at step i+1. Slot 3 holds the step-4 container rather than a
    /// button.
    /// </summary>
    private GameObject[] btns = new GameObject[6];//0-5的按钮
    
    #region "单列模式"
    private static GuidePutCatPanel _instance = new GuidePutCatPanel();
    public GuidePutCatPanel() { }
    public static GuidePutCatPanel GetInstance()
    {
        return _instance;
    }
    #endregion

    public void Init()
    {
        GameManager.isGuding = true;

        for (int i = 0; i < 6; i++)
        {
            Transform t = this.transform.FindChild(Convert.ToString(i + 1));
            GameObject obj = t.transform.gameObject;

            list.Add( obj );

            if (t.FindChild("Label"))
            {
                talklist.Add(t.FindChild("Label").GetComponent<SlowlyTalk>());
            }
            else 
            {
                talklist.Add(null);
            }
        }

        but1 = this.transform.FindChild("1").FindChild("Btn1").GetComponent<UIButton>();//main
        but2 = this.transform.FindChild("2").FindChild("Btn2").GetComponent<UIButton>();
        but3 = this.transform.FindChild("3").FindChild("Btn3").GetComponent<UIButton>();
        but4_1 = this.transform.FindChild("4").FindChild("Btn4_1").GetComponent<UIButton>();
        but4_2 = this.transform.FindChild("4").FindChild("Btn4_2").GetComponent<UIButton>();
        but4_3 = this.transform.FindChild("4").FindChild("Btn4_3").GetComponent<UIButton>();
        but5 = this.transform.FindChild("5").FindChild("Btn5").GetComponent<UIButton>();
        but6 = this.transform.FindChild("6").FindChild("Btn6").GetComponent<UIButton>();
        but1.GetComponent<UIEventListener>().onClick += OnClick;
        but2.GetComponent<UIEventListener>().onClick += OnClick;
        but3.GetComponent<UIEventListener>().onClick += OnClick;

        but5.GetComponent<UIEventListener>().onClick += OnClick;
        but6.GetComponent<UIEventListener>().onClick += OnClick;

        but4_1.GetComponent<UIEventListener>().onClick += OnClick;
        but4_2.GetComponent<UIEventListener>().onClick += OnClick;
        but4_3.GetComponent<UIEventListener>().onClick += OnClick;

        girl = transform.FindChild("girl").gameObject;

        btns[0] = but1.gameObject;
        btns[1] = but2.gameObject;
        btns[2] = but3.gameObject;
        //点击按钮以罩子的自带事件为主
        btns[3] = this.transform.FindChild("4").gameObject;
        // Slot 3 is also the object that OnClick hands to AddPanelUITV and ClosePanelUITV.
        btns[4] = but5.gameObject;
        btns[5] = but6.gameObject;

        this.controluitv = this.transform.GetComponent<ControlUITV>();
        controluitv.SetOutKeyUI(true, onGetkey);


        UIControl.GetInstance().ChangeScenesUITV(this.transform.gameObject);

        SoundManager.GetInstance().PlaySound("catmeizi");//播放声音
    }
    /// <summary>
    /// At step 4 the loop reaches continue, so Enter from this panel does nothing while the
    /// three-way choice is open. At other steps only btns[index-1] reacts, only to Enter, and only
    /// while it is active.
    /// </summary>
    public void onGetkey(ControlUITV.enterKey key)
    {
        for (int i = 0; i < 6; i++)
        {
            if (i + 1 == index)
            {
                if (btns[i] && btns[i].activeInHierarchy)
                {
                    if (index == 4) 
                    {   
                        continue;
                    }
                    else 
                    {
                       if (key == ControlUITV.enterKey.Enter)
                        {
                            btns[i].SendMessage("OnClick");
                            return;
                        } 
                    }
                }
            }
        }
    }

    /// <summary>
    /// Step 5 also records GuideGarden as the current guide, and step 6 hides the girl. After that,
    /// only list[index-1] stays active; index 7 would hide all steps.
    /// </summary>
    public void ShowHide(int index)
    {
        if (index == 4)
        {
            SoundManager.GetInstance().PlaySound("catmeizi2");
        }
        if (index == 5)
        {
            SoundManager.GetInstance().PlaySound("catmeizi");
            Guide.GetInstance().setCurrentGuide( NormalGuideType.GuideGarden );
        }
        if (index == 6)
        {
            SoundManager.GetInstance().PlaySound("getGoods");
            girl.SetActive(false);
        }
        int idx = 1;
        foreach (var item in list)
        {
            if ( index == idx )
            {
                item.gameObject.SetActive( true );
            }else 
            {
                item.gameObject.SetActive( false );
            }
            idx++;
        }
    }
    /// <summary>
    /// Returns true past the end of talklist, for a step without a Label, or once that step's
    /// SlowlyTalk can continue.
    /// </summary>
    bool canContinue(int idx)
    {
        if (idx >= talklist.Count)
        {
            return true;
        }
        else if (talklist[idx] == null)
        {
            return true;
        }

        if (talklist[idx].canContinue())
        {
            return true;
        }

        return false;
    }
    private void OnClick(GameObject obj)
    {
        if (!canContinue(index - 1))
        {
            return;
        }

        if (obj.name == "Btn1")
        {
            index++;
            ShowHide(index);
        }
        else if (obj.name == "Btn2")
        {
            index++;
            PutCatPanel.GetInstance().Show(true);
            //必须显示全部的正常的猫
            PutCatPanel.GetInstance().ResetCats();
            PutCatPanel.GetInstance().refreshInfo();
            ShowHide(index);
        }
        else if (obj.name == "Btn3")
        {
            index++;
            // Taps the first cat icon for the player, then closes PutCatPanel before step 4 is
            // shown.
            PutCatPanel.GetInstance().caticonpanelList[0].OnClick(PutCatPanel.GetInstance().caticonpanelList[0].transform.gameObject);
            PutCatPanel.GetInstance().Show(false);
            ShowHide(index);
            // Gives remote focus to the step-4 container so that its three choice buttons can be
            // reached.
            UIControl.GetInstance().AddPanelUITV(btns[3]);
        }
        else if (obj.name == "Btn4_1")
        {
            index++;
            // Each of the three choices moves index from 4 to 5. They differ only in the cat id
            // granted, each with a count of 20, and each closes the container to release remote
            // focus.
            DataManager.GetInstance().GetReward(RewardType.CAT, 12, 20);
            ShowHide(index);
            UIControl.GetInstance().ClosePanelUITV(btns[3]);
        }
        else if (obj.name == "Btn4_2")
        {
            index++;
            DataManager.GetInstance().GetReward(RewardType.CAT, 14, 20);
            ShowHide(index);
            UIControl.GetInstance().ClosePanelUITV(btns[3]);
        }
        else if (obj.name == "Btn4_3")
        {
            index++;
            DataManager.GetInstance().GetReward(RewardType.CAT, 15, 20);
            ShowHide(index);
            UIControl.GetInstance().ClosePanelUITV(btns[3]);
        }
        else if (obj.name == "Btn5")
        {
            index++;
            ShowHide(index);
        }
        else if (obj.name == "Btn6")
        {
            // Set again here, although ShowHide(5) has already set the same guide.
            Guide.GetInstance().setCurrentGuide(NormalGuideType.GuideGarden);
            GameObject.DestroyImmediate(this.transform.gameObject);
            _instance = null;

            // Unlocks the garden and turns the change-scene red points back on;
            // GuideGardenPanel.Init turns them off again.
            DataManager.GetInstance().UnlockGarden();
            OutSideOperationPanel.GetInstance().SetRedPointChangeScene(true);
            HouseOperationPanel.GetInstance().SetRedPointChangeScene(true);
            GameManager.isGuding = false;

            // The house scene is requested after guiding is cleared, and House is then flagged to
            // update.
            UIControl.GetInstance().ChangeScenesUITVWaitTime("houseUI");

            House.GetInstance().IsUpdate = true;

            // The list only feeds the reward notice. GetReward itself adds the 150 goldfish.
            List<rewardInfo> list = new List<rewardInfo>();
            rewardInfo reward;
            reward = new rewardInfo();
            reward.type = RewardType.GOLDFISH;
            reward.count = 150;
            list.Add(reward);
            DataManager.GetInstance().GetReward(reward.type, reward.targetid, reward.count);
            NoticeRewardPanel.GetInstance().refresh(list, "新手奖励2");
        }
    }
}
