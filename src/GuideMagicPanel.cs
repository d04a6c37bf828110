/*
 * Runs a three-step magic tutorial. Init binds the steps "1" to "3", and taps or remote Enter
 * advance index through OnClick while ShowHide shows one step at a time. Each click is gated by
 * the current step's SlowlyTalk label. The last step ends guiding, destroys the panel, switches
 * back to the scene the player came from and grants 50 goldfish.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuideMagicPanel :PanelBase
{
    UIButton but1;
    UIButton but2;
    UIButton but3;

    ControlUITV controluitv;

    /// <summary>
    /// One-based current step. It starts at 1, so Enter first targets Btn1.
    /// </summary>
    public int index = 1;

    List<GameObject> list = new List<GameObject>();
    List<SlowlyTalk> talklist = new List<SlowlyTalk>();
    private GameObject[] btns = new GameObject[3];//0-2的按钮
    /// <summary>
    /// Scene name passed to ChangeScenesUITVWaitTime at the end. Init always replaces this default
    /// based on GameManager.gamemode.
    /// </summary>
    private string Scenes = "outsideUI";//新手引导魔法球结束更改成户外场景

    #region "单列模式"
    private static GuideMagicPanel _instance = new GuideMagicPanel();
    public GuideMagicPanel() { }
    public static GuideMagicPanel GetInstance()
    {
        return _instance;
    }
    #endregion

    public void Init()
    {
        GameManager.isGuding = true;

        for (int i = 0; i < 3; i++)
        {
            Transform t = this.transform.FindChild(Convert.ToString(i + 1));
            list.Add(t.gameObject);

            if (t.FindChild("Label"))
            {
                talklist.Add(t.FindChild("Label").GetComponent<SlowlyTalk>());
            }
            else
            {
                talklist.Add(null);
            }
        }

        but1 = this.transform.FindChild("1").FindChild("Btn1").GetComponent<UIButton>();
        but2 = this.transform.FindChild("2").FindChild("Btn2").GetComponent<UIButton>();
        but3 = this.transform.FindChild("3").FindChild("Btn3").GetComponent<UIButton>();

        this.transform.FindChild("1").FindChild("Btn1").GetComponent<UIEventListener>().onClick += OnClick;
        this.transform.FindChild("2").FindChild("Btn2").GetComponent<UIEventListener>().onClick += OnClick;
        this.transform.FindChild("3").FindChild("Btn3").GetComponent<UIEventListener>().onClick += OnClick;

        btns[0] = but1.gameObject;
        btns[1] = but2.gameObject;
        btns[2] = but3.gameObject;

        this.controluitv = this.transform.GetComponent<ControlUITV>();
        controluitv.SetOutKeyUI(true, onGetkey);

        UIControl.GetInstance().ChangeScenesUITV(this.transform.gameObject);

        // Any mode other than OUTSIDE sends the player back to the house scene.
        if(GameManager.gamemode == GameMode.OUTSIDE){
            Scenes = "outsideUI";
        }else{
            Scenes = "houseUI";
        }
    }

    /// <summary>
    /// Returns true past the end of talklist, for a step without a Label, or once that step's
    /// SlowlyTalk can continue. Otherwise OnClick ignores the click.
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


    /// <summary>
    /// Only btns[index-1] reacts, only to Enter, and only while it is active; SendMessage reaches
    /// the same OnClick as a tap.
    /// </summary>
    public void onGetkey(ControlUITV.enterKey key)
    {
        for (int i = 0; i < 3; i++)
        {
            if (i + 1 == index)
            {
                if (btns[i] && btns[i].activeInHierarchy)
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
    /// <summary>
    /// Shows only list[index-1]. Index 4, which Btn3 reaches, hides all three steps before the
    /// panel is destroyed.
    /// </summary>
    public void ShowHide( int index )
    {
        if (index == 2)
        {
            SoundManager.GetInstance().PlaySound("catmeizi");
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
        }else if (obj.name == "Btn2")
        {
            index++;

            ShowHide(index);
        }
        else if (obj.name == "Btn3")
        {
            // Guiding ends before teardown. ShowHide still runs while list holds the step objects.
            GameManager.isGuding = false;
            index++;

            ShowHide(index);

            Guide.GetInstance().setCurrentGuide(MagicGuideType.GuideOuther);

            // From here on, GetInstance returns null. The scene switch is delayed by 0.1 seconds.
            GameObject.DestroyImmediate(this.transform.gameObject);
            _instance = null;
            UIControl.GetInstance().ChangeScenesUITVWaitTime(Scenes, 0.1f);

            // This local list hides the field and only feeds the reward notice. GetReward is what
            // actually adds the goldfish.
            List<rewardInfo> list = new List<rewardInfo>();
            rewardInfo reward;
            reward = new rewardInfo();
            reward.type = RewardType.GOLDFISH;
            reward.count = 50;
            list.Add(reward);
            DataManager.GetInstance().GetReward(reward.type, reward.targetid, reward.count);
            NoticeRewardPanel.GetInstance().refresh(list, "奖励");
        }
    }
}
