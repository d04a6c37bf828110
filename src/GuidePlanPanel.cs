/*
 * Runs the eleven-step tree tutorial that GuideGardenPanel builds. It opens TreePanel, picks the
 * first tree, places it through PutTreePanel, opens PiecePanel, changes the tree time, calls
 * ShouHuo, and finally leaves for the garden scene. Init binds the steps "1" to "11"; taps and
 * remote Enter go to OnClick. OnClick checks that the current step's SlowlyTalk may continue,
 * raises index, drives the game panels for that step and calls ShowHide to show a single step. The
 * last step closes the panels, destroys this panel, clears the singleton and pays a silverfish
 * reward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuidePlanPanel : PanelBase
{
    UIButton but1;
    UIButton but2;
    UIButton but3;
    UIButton but4;
    UIButton but5;
    UIButton but6;
    UIButton but7;
    UIButton but8;
    UIButton but9;
    UIButton but10;
    UIButton but11;

    ControlUITV controluitv;

    /// <summary>
    /// One-based current step. It starts at 2, so Enter first targets Btn2.
    /// </summary>
    int index = 2;

    List<GameObject> list = new List<GameObject>();
    List<SlowlyTalk> talklist = new List<SlowlyTalk>();
    /// <summary>
    /// btns[i] is the object Enter triggers at step i+1.
    /// </summary>
    private GameObject[] btns = new GameObject[11];//0-10的按钮

    #region "单列模式"
    /// <summary>
    /// GuideGardenPanel assigns this instance's transform before calling Init. After Btn10 the
    /// field is null.
    /// </summary>
    private static GuidePlanPanel _instance = new GuidePlanPanel();
    public GuidePlanPanel() { }
    public static GuidePlanPanel GetInstance()
    {
        return _instance;
    }
    #endregion

    /// <summary>
    /// Expects transform to be set already, because every step and button lookup is a FindChild
    /// under it.
    /// </summary>
    public void Init()
    {
        GameManager.isGuding = true;

        for (int i = 0; i < 11; i++)
        {
            Transform t = this.transform.FindChild(Convert.ToString(i + 1));
            GameObject obj = t.transform.gameObject;

            list.Add(obj);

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
        but4 = this.transform.FindChild("4").FindChild("Btn4").GetComponent<UIButton>();
        but5 = this.transform.FindChild("5").FindChild("Btn5").GetComponent<UIButton>();
        but6 = this.transform.FindChild("6").FindChild("Btn6").GetComponent<UIButton>();
        but7 = this.transform.FindChild("7").FindChild("Btn7").GetComponent<UIButton>();
        but8 = this.transform.FindChild("8").FindChild("Btn8").GetComponent<UIButton>();
        but9 = this.transform.FindChild("9").FindChild("Btn9").GetComponent<UIButton>();
        but10 = this.transform.FindChild("10").FindChild("Btn10").GetComponent<UIButton>();
        but11 = this.transform.FindChild("11").FindChild("Btn11").GetComponent<UIButton>();

        but1.GetComponent<UIEventListener>().onClick += OnClick;
        but2.GetComponent<UIEventListener>().onClick += OnClick;
        but3.GetComponent<UIEventListener>().onClick += OnClick;
        but4.GetComponent<UIEventListener>().onClick += OnClick;
        but5.GetComponent<UIEventListener>().onClick += OnClick;
        but6.GetComponent<UIEventListener>().onClick += OnClick;
        but7.GetComponent<UIEventListener>().onClick += OnClick;
        but8.GetComponent<UIEventListener>().onClick += OnClick;
        but9.GetComponent<UIEventListener>().onClick += OnClick;
        but10.GetComponent<UIEventListener>().onClick += OnClick;
        but11.GetComponent<UIEventListener>().onClick += OnClick;

        btns[0] = but1.gameObject;
        btns[1] = but2.gameObject;
        btns[2] = but3.gameObject;
        btns[3] = but4.gameObject;
        btns[4] = but5.gameObject;
        btns[5] = but6.gameObject;
        btns[6] = but7.gameObject;
        btns[7] = but8.gameObject;
        btns[8] = but9.gameObject;
        btns[9] = but10.gameObject;
        btns[10] = but11.gameObject;

        this.controluitv = this.transform.GetComponent<ControlUITV>();
        controluitv.SetOutKeyUI(true, onGetkey);
        
        UIControl.GetInstance().ChangeScenesUITV(this.transform.gameObject);
    }


    /// <summary>
    /// Only btns[index-1] reacts, only to Enter, and only while it is active in the hierarchy.
    /// </summary>
    public void onGetkey(ControlUITV.enterKey key)
    {
        for (int i = 0; i < 11; i++)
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
    /// Plays a sound for steps 5 and 10, then keeps only list[index-1] active. Index 12, reached by
    /// Btn10, hides every step.
    /// </summary>
    public void ShowHide(int index)
    {
        if (index == 5)
        {
            SoundManager.GetInstance().PlaySound("catmeizi2");
        }
        if (index == 10)
        {
            SoundManager.GetInstance().PlaySound("catmeizi");
        }
        int idx = 1;
        foreach (var item in list)
        {
            if (index == idx)
            {
                item.gameObject.SetActive(true);
            }
            else
            {
                item.gameObject.SetActive(false);
            }
            idx++;
        }
    }

    /// <summary>
    /// Returns true past the end of talklist, for a step with no Label, or when its SlowlyTalk can
    /// continue.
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

            // Opens TreePanel with its first entry selected.
            TreePanel.GetInstance().Show(true);
            TreePanel.GetInstance().ChooseFirst();

            ShowHide(index);
        }
        else if (obj.name == "Btn3")
        {
            index++;

            // Taps the first tree icon for the player.
            TreePanel.GetInstance().treeicons[0].OnClick(TreePanel.GetInstance().treeicons[0].transform.gameObject);

            ShowHide(index);
        }
        else if (obj.name == "Btn4")
        {
            index++;

            // Passes a newly created object named "Piece1" as the click source, so the handler
            // sees the same object name a real tap on that piece would give.
            PutTreePanel.GetInstance().OnClick(new GameObject("Piece1"));

            ShowHide(index);
        }
        else if (obj.name == "Btn5")
        {
            index++;
            // Closes PutTreePanel once the tree has been placed.
            PutTreePanel.GetInstance().Show(false);
            ShowHide(index);
        }
        else if (obj.name == "Btn6")
        {
            index++;

            PiecePanel.GetInstance().Show(true);
            PiecePanel.GetInstance().Refresh();
            // The garden shadow stays on from here until Btn9 turns it off.
            Garden.GetInstance().ShowShadow(true);
            ShowHide(index);
        }
        else if (obj.name == "Btn7")
        {
            index++;
            // Uses the same "Piece1" click-source pattern, this time for PiecePanel.
            PiecePanel.GetInstance().OnClick(new GameObject("Piece1"));
            ShowHide(index);
        }
        else if (obj.name == "Btn8")
        {
            index++;
            // Calls ChangeTreeTime with 1, closes the speedup panel, and refreshes the garden so
            // that it shows the changed tree state.
            DataManager.GetInstance().ChangeTreeTime(1);
            SoundManager.GetInstance().PlaySound("onSure");
            PiecePanel.GetInstance().speedupPanel.SetActive(false);
            Garden.GetInstance().refreshgarden();
            ShowHide(index);
        }
        else if (obj.name == "Btn9")
        {
            index++;
            // Calls ShouHuo, records GuideEat as the current guide, refreshes the garden and
            // removes the shadow.
            PiecePanel.GetInstance().ShouHuo();
            Guide.GetInstance().setCurrentGuide(NormalGuideType.GuideEat);
            Garden.GetInstance().refreshgarden();
            Garden.GetInstance().ShowShadow(false);
            ShowHide(index);
        }
        else if (obj.name == "Btn10")
        {
            index++;

            
            // Both game panels are closed before this panel is destroyed, because after that only
            // the singletons can reach them.
            PiecePanel.GetInstance().Show(false);
            TreePanel.GetInstance().Show(false);

            GameObject.DestroyImmediate(this.transform.gameObject);
            _instance = null;
            GameManager.isGuding = false;

            UIControl.GetInstance().ChangeScenesUITVWaitTime("gardenUI");

            // The list only feeds the reward notice. GetReward itself adds the 2000 silverfish.
            List<rewardInfo> list = new List<rewardInfo>();
            rewardInfo reward;
            reward = new rewardInfo();
            reward.type = RewardType.SILVERFISH;
            reward.count = 2000;
            list.Add(reward);
            DataManager.GetInstance().GetReward(reward.type, reward.targetid, reward.count);
            NoticeRewardPanel.GetInstance().refresh(list, "新手奖励3");
        }
    }

}
