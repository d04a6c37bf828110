/*
 * Runs a nine-step tutorial that moves the player into the house scene, has them assign workers in
 * WorkerPanel, and then hands off to the tree-planting tutorial. Init binds the child objects "1"
 * to "9" and their buttons. Taps and remote Enter both reach OnClick, which raises the shared
 * index counter and calls ShowHide so that only the matching step object stays active. A click is
 * accepted only once the current step's SlowlyTalk label allows it. The last step destroys this
 * panel, clears the singleton and builds GuidePlanPanel from a fresh prefab.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuideGardenPanel : PanelBase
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

    ControlUITV controluitv;

    /// <summary>
    /// One-based number of the current step. It starts at 3, so Enter first targets Btn3 and the
    /// first accepted click shows step 4. Every accepted click adds one, whichever button was
    /// pressed.
    /// </summary>
    int index = 3;

    /// <summary>
    /// list holds the step objects "1" to "9" in order, and talklist holds each step's SlowlyTalk
    /// or null, so position i in both lists belongs to step i+1.
    /// </summary>
    List<GameObject> list = new List<GameObject>();
    List<SlowlyTalk> talklist = new List<SlowlyTalk>();
    private GameObject[] btns = new GameObject[9];//0-8的按钮

    #region "单列模式"
    /// <summary>
    /// Created eagerly. Btn9 sets it to null, so GetInstance returns null once this tutorial has
    /// ended.
    /// </summary>
    private static GuideGardenPanel _instance = new GuideGardenPanel();
    public GuideGardenPanel() { }
    public static GuideGardenPanel GetInstance()
    {
        return _instance;
    }
    #endregion

    /// <summary>
    /// Plays a sound for steps 6, 7 and 9, then activates only list[index-1] and deactivates every
    /// other step. An index above 9 hides them all.
    /// </summary>
    public void ShowHide(int index)
    {
        if (index == 6)
        {
            SoundManager.GetInstance().PlaySound("getsomething");
        }
        if (index == 7)
        {
            SoundManager.GetInstance().PlaySound("getsomething");
            SoundManager.GetInstance().PlaySound("catmeizi2");
        }
        if (index == 9)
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
    /// transform must already point at the panel's root, because every lookup is a FindChild under
    /// it; a missing step or button child throws here.
    /// </summary>
    public void Init()
    {
        GameManager.isGuding = true;
        for (int i = 0; i < 9; i++)
        {
            Transform t = this.transform.FindChild(Convert.ToString(i+1));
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

        but1.GetComponent<UIEventListener>().onClick += OnClick;
        but2.GetComponent<UIEventListener>().onClick += OnClick;
        but3.GetComponent<UIEventListener>().onClick += OnClick;
        but4.GetComponent<UIEventListener>().onClick += OnClick;
        but5.GetComponent<UIEventListener>().onClick += OnClick;
        but6.GetComponent<UIEventListener>().onClick += OnClick;
        but7.GetComponent<UIEventListener>().onClick += OnClick;
        but8.GetComponent<UIEventListener>().onClick += OnClick;
        but9.GetComponent<UIEventListener>().onClick += OnClick;

        // Hides the change-scene red points on both operation panels while this tutorial runs.
        OutSideOperationPanel.GetInstance().SetRedPointChangeScene(false);
        HouseOperationPanel.GetInstance().SetRedPointChangeScene(false);

        btns[0] = but1.gameObject;
        btns[1] = but2.gameObject;
        btns[2] = but3.gameObject;
        btns[3] = but4.gameObject;
        btns[4] = but5.gameObject;
        btns[5] = but6.gameObject;
        btns[6] = but7.gameObject;
        btns[7] = but8.gameObject;
        btns[8] = but9.gameObject;

        this.controluitv = this.transform.GetComponent<ControlUITV>();
        // Sends remote key presses to onGetkey.
        controluitv.SetOutKeyUI(true, onGetkey);

        UIControl.GetInstance().ChangeScenesUITV(this.transform.gameObject);

        SoundManager.GetInstance().PlaySound("catmeizi");//播放声音
    }

    /// <summary>
    /// Only the current step's button reacts, only to Enter, and only while it is active in the
    /// hierarchy. SendMessage reaches the same OnClick as a tap; for example, index 5 sends to
    /// btns[4], which is Btn5.
    /// </summary>
    public void onGetkey(ControlUITV.enterKey key)
    {
        for (int i = 0; i < 9; i++)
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
    /// Returns true when idx lies past the step list, when the step has no Label, or when its
    /// SlowlyTalk says it may continue, so a step cannot be skipped while its text is still gated.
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
        // index-1 is the current step's position in talklist. While that step is not ready, the
        // click is dropped and index stays unchanged.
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

            // Switches the scene selection panel to house mode before step 4 is shown.
            ChangeScenePanel.GetInstance().Refersh(GameMode.HOUSE);

            ShowHide(index);
        }
        else if (obj.name == "Btn3")
        {
            index++;

            ShowHide(index);

        }else if (obj.name == "Btn4")
        {
            index++;

            WorkerPanel.GetInstance().Show(true);
            WorkerPanel.GetInstance().Refresh();
            WorkerPanel.GetInstance().choosefirst();

            ShowHide(index);
        }else if (obj.name == "Btn5")
        {
            index++;

            // Taps the first fisher icon on the player's behalf.
            WorkerPanel.GetInstance().fishericonList[0].OnClick(WorkerPanel.GetInstance().fishericonList[0].transform.gameObject);

            ShowHide(index);
        }
        else if (obj.name == "Btn6")
        {
            index++;

            // Does the same for the first gardener icon, then closes the worker panel.
            WorkerPanel.GetInstance().gardenericonList[0].OnClick(WorkerPanel.GetInstance().gardenericonList[0].transform.gameObject);
            WorkerPanel.GetInstance().Show(false);
            ShowHide(index);
        }
        else if (obj.name == "Btn7")
        {
            index++;

            // Initialises PiecePanel on first use so that its speedupPanel exists before it is
            // hidden.
            if (!PiecePanel.GetInstance().hasInit)
            {
                PiecePanel.GetInstance().Init();
            }
            PiecePanel.GetInstance().speedupPanel.gameObject.SetActive(false);

            ShowHide(index);
        }
        else if (obj.name == "Btn8")
        {
            index++;

            ShowHide(index);
        }
        else if (obj.name == "Btn9")
        {
            Guide.GetInstance().setCurrentGuide( NormalGuideType.GuidePlan );
            // The order matters. The panel object is destroyed and the singleton cleared first;
            // then the new prefab is created under UIControl and its transform handed to
            // GuidePlanPanel before Init, which searches under that transform.
            GameObject.DestroyImmediate(this.transform.gameObject);
            _instance = null;
            GameObject prefab = Resources.Load("Prefabs/Guide/GuidePlan") as GameObject;
            GameObject obj1 = GameObject.Instantiate(prefab, UIControl.GetInstance().transform) as GameObject;
            obj1.SetActive(true);
            obj1.transform.localPosition = new Vector3(-67, -144, -1800);
            obj1.transform.localScale = Vector3.one;
            GuidePlanPanel.GetInstance().transform = obj1.transform;
            // Cleared here, but GuidePlanPanel.Init sets it to true again immediately.
            GameManager.isGuding = false;
            GuidePlanPanel.GetInstance().Init();
        }
    }
}
