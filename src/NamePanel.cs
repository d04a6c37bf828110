/*
 * Runs a two-step tutorial: step 1 is dialogue, and step 2 is an input preset with a random name.
 * onGetkey lets an input that is being edited take Enter and Back. Up focuses the input, Left or
 * Right swaps in a new random name, and Enter is otherwise passed to the current step's button.
 * Btn2 checks and saves the trimmed name, destroys this panel, clears the singleton and builds the
 * next tutorial panel from its prefab before calling its Init.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//新手引导第一步：给小屋起名字。
//1 对话 2 输入名字 (先给一个随机名字，RandomBtn 或左右键换一个)，确认后名字存入 account.housename，
//接着开始购买玩具的引导 GuideBuyToy。名字不能为空，不能含有屏蔽字 (ShieldName 表)。
public class NamePanel : PanelBase
{
    ControlUITV controluitv;
    /// <summary>
    /// One-based step number. btns[index-1] is the only button Enter can press, and OnClick never
    /// moves index past 2.
    /// </summary>
    int index = 1;
    List<GameObject> list = new List<GameObject>();
    List<SlowlyTalk> talklist = new List<SlowlyTalk>();
    GameObject[] btns = new GameObject[2];
    UIInput input;

    static NamePanel _instance = new NamePanel();
    public NamePanel()
    {
    }
    public static NamePanel GetInstance()
    {
        if (_instance == null)
        {
            _instance = new NamePanel();
        }
        return _instance;
    }

    /// <summary>
    /// Needs transform set first, with children "1" and "2" each holding a Btn; step 2 must also
    /// hold RandomBtn and Input.
    /// </summary>
    public void Init()
    {
        GameManager.isGuding = true;
        for (int i = 0; i < 2; i++)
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
        transform.FindChild("2").FindChild("RandomBtn").GetComponent<UIEventListener>().onClick += OnClick;
        input = transform.FindChild("2").FindChild("Input").GetComponent<UIInput>();
        input.GetComponent<TVBtn>().tvonclick = tvonclick;
        EventDelegate.Add(input.onChange, inputonchange);
        input.value = Randname.getRandomName();

        controluitv = transform.GetComponent<ControlUITV>();
        controluitv.SetOutKeyUI(true, onGetkey);
        UIControl.GetInstance().ChangeScenesUITV(transform.gameObject);
        ShowHide(index);
    }

    void inputonchange()
    {
        //禁止输入空格和换行
        string str = input.value;
        // Example: "cat house\n" becomes "cathouse". Tabs and other whitespace stay.
        str = str.Replace("\n", string.Empty);
        str = str.Replace("\r", string.Empty);
        str = str.Replace(" ", string.Empty);
        input.value = str;
    }

    public void tvonclick(object obj)
    {
        input.isSelected = true;
    }

    public void onGetkey(ControlUITV.enterKey key)
    {
        //输入时确认键和返回键只结束输入
        if (input.isSelected)
        {
            if (key == ControlUITV.enterKey.Enter || key == ControlUITV.enterKey.Back)
            {
                input.isSelected = false;
            }
            return;
        }
        if (index == 2 && key == ControlUITV.enterKey.Up)
        {
            tvonclick(input.GetComponent<TVBtn>());
            return;
        }
        if (index == 2 && (key == ControlUITV.enterKey.Left || key == ControlUITV.enterKey.Right))
        {
            input.value = Randname.getRandomName();
            return;
        }
        if (key == ControlUITV.enterKey.Enter && btns[index - 1] && btns[index - 1].activeInHierarchy)
        {
            btns[index - 1].SendMessage("OnClick");
        }
    }

    private bool canContinue(int idx)
    {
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
        if (index == 1)
        {
            SoundManager.GetInstance().PlaySound("catmeizi");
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
        // Every button, RandomBtn included, is blocked while the current step's SlowlyTalk is
        // still typing.
        if (!canContinue(index - 1))
        {
            return;
        }
        if (obj.name == "Btn1")
        {
            index++;
            ShowHide(index);
        }
        if (obj.name == "RandomBtn")
        {
            input.value = Randname.getRandomName();
        }
        if (obj.name == "Btn2")
        {
            // Trim only affects whitespace that inputonchange leaves in, such as tabs.
            string name = input.value.Trim();
            if (string.IsNullOrEmpty(name))
            {
                NoticePanel.GetInstance().Notice01("请输入小屋的名字");
                return;
            }
            // Example: with a blocked entry "ab", the name "xaby" is refused. Empty entries are
            // skipped because Contains with an empty string matches every name.
            foreach (string shield in DataManager.GetInstance().catdata.shieldName)
            {
                if (!string.IsNullOrEmpty(shield) && name.Contains(shield))
                {
                    NoticePanel.GetInstance().Notice01("名字中有不能使用的字，请重新输入");
                    return;
                }
            }
            DataManager.GetInstance().catsavedata.account.housename = name;
            DataManager.GetInstance().WriteSave("account");
            AccountPanel.GetInstance().RefreshNickName();

            // The panel and its singleton are removed first. Then the guide step is recorded, and
            // the next panel is created, given its transform and only then initialised.
            GameObject.DestroyImmediate(transform.gameObject);
            _instance = null;
            Guide.GetInstance().setCurrentGuide(NormalGuideType.GuideBuyToy);
            GameObject newob = Resources.Load("Prefabs/Guide/GuideBuyToy") as GameObject;
            GameObject b = GameObject.Instantiate(newob, UIControl.GetInstance().transform) as GameObject;
            b.SetActive(true);
            b.transform.localPosition = new Vector3(0, 0, -500);
            b.transform.localScale = Vector3.one;
            GuideBuyToyPanel.GetInstance().transform = b.transform;
            GameManager.isGuding = false;
            GuideBuyToyPanel.GetInstance().Init();
            OutSide.GetInstance().ClearCat();
        }
    }
}
