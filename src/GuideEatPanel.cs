/*
 * Runs the feeding tutorial overlay in five steps: it opens the cat list, picks the first cat,
 * opens its eating screen and finally pays a starter reward. Init wires the step buttons and
 * remote keys, shows the first cat's icon on step 2 and hooks Update into the object's update
 * callback. Update keeps the operation menu raised during step 1 and records which UI scene name
 * applies. OnClick uses that name when registering opened panels and when handing UI control back
 * at the end. Each click advances index only when the current label allows it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class GuideEatPanel:PanelBase
{
  
    UIButton but1;
    UIButton but2;
    UIButton but3;
    UIButton but4;
    UIButton but5;
    UIButton but6;
    ControlUITV controluitv;
    UISprite choosecatdi;
    UISprite choosecaticon;
    UISprite choosecatquality;
    /// <summary>
    /// Current step, 1-based, matching the child names and btns[index - 1].
    /// </summary>
    int index=1;
    List<GameObject> list = new List<GameObject>();
	GameObject[] btns = new GameObject[5];
    List<SlowlyTalk> talklist = new List<SlowlyTalk>();
	/// <summary>
	/// UI scene name for outside or house mode, set by Update during step 1 and used by OnClick.
	/// </summary>
	private string Scenes = "outsideUI";
    static GuideEatPanel _instance = new GuideEatPanel();
    public static GuideEatPanel GetInstance()
    {
        return _instance;
    }
   

    /// <summary>
    /// Called through the OnUpdate callback set in Init. Only in step 1 does it pick the scene name
    /// for the current mode and raise that mode's menu if it is not up.
    /// </summary>
    void Update(float f)
    {
        if (index == 1)
        {
            if(GameManager.gamemode == GameMode.OUTSIDE)
			{
				Scenes = "outsideUI";
				if (!OutSideOperationPanel.GetInstance().menu.up)
				{
					OutSideOperationPanel.GetInstance().menu.Up(true, true);
				}
			}
			else
			{
				Scenes = "houseUI";
				if (!HouseOperationPanel.GetInstance().menu.up)
				{
					HouseOperationPanel.GetInstance().menu.Up(true, true);
				}
			}
			
        }
    }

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
		}

        but1 = transform.FindChild("1").FindChild("Btn1").GetComponent<UIButton>();
        but2 = transform.FindChild("2").FindChild("Btn2").GetComponent<UIButton>();
        but3 = transform.FindChild("3").FindChild("Btn3").GetComponent<UIButton>();
        but4 = transform.FindChild("4").FindChild("Btn4").GetComponent<UIButton>();
        but5 = transform.FindChild("5").FindChild("Btn5").GetComponent<UIButton>();
        
       
		but1.GetComponent<UIEventListener>().onClick += OnClick;
		but2.GetComponent<UIEventListener>().onClick += OnClick;
		but3.GetComponent<UIEventListener>().onClick += OnClick;
		but4.GetComponent<UIEventListener>().onClick += OnClick;
		but5.GetComponent<UIEventListener>().onClick += OnClick;

		btns[0] = but1.gameObject;
		btns[1] = but2.gameObject;
		btns[2] = but3.gameObject;
		btns[3] = but4.gameObject;
		btns[4] = but5.gameObject;

        controluitv = transform.GetComponent<ControlUITV>();
        controluitv.SetOutKeyUI(true, onGetkey);
        UIControl.GetInstance().ChangeScenesUITV(transform.gameObject);
        transform.GetComponent<MonoComponent>().OnUpdate = Update;
        choosecatdi = transform.FindChild("2").FindChild("Cat").GetComponent<UISprite>();
        choosecaticon = transform.FindChild("2").FindChild("Cat").FindChild("icon").GetComponent<UISprite>();
		choosecatquality = transform.FindChild("2").FindChild("Cat").FindChild("Sprite").GetComponent<UISprite>();
        refreshChooseCatIcon();
      
      

    }

    /// <summary>
    /// Builds CatListPanel if needed and shows the first cat's image and quality. The quality text
    /// names the frame sprite and, lowercased after "level", the badge sprite; a quality printed as
    /// "S" gives "S" and "levels".
    /// </summary>
    void refreshChooseCatIcon()
    {
        if (!CatListPanel.GetInstance().hasInit)
        {
            CatListPanel.GetInstance().Init();
        }
        CatInfo catinfo = CatListPanel.GetInstance().caticonpanelList[0].catinfo;
        choosecaticon.spriteName = catinfo.image;
        string dic = catinfo.quality.ToString();
        choosecatdi.spriteName = dic;
		choosecatquality.spriteName = "level" + dic.ToLower();
        // The badge is first sized to its sprite, then scaled to 0.8 of that.
        choosecatquality.MakePixelPerfect();
        choosecatquality.transform.localScale = Vector3.one * 0.8f;
       
      
    }

    /// <summary>
    /// A step may advance when it lies past the list, has no label, or its SlowlyTalk reports it
    /// may continue.
    /// </summary>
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

    /// <summary>
    /// Step 3 answers only the Left key and every other step only Enter, each time on the current
    /// step's button when it is active.
    /// </summary>
    public void onGetkey(ControlUITV.enterKey key)
    {
		for (int i = 0; i < 5; i++)
		{
			if (i + 1 == index && btns[i] && btns[i].activeInHierarchy)
			{
				if (index == 3)
				{
					if (key == ControlUITV.enterKey.Left)
					{
						btns[i].SendMessage("OnClick");
						return;
					}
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

    public void ShowHide(int index)
    {

        if (index == 2)
        {
            SoundManager.GetInstance().PlaySound("catmeizi2");
        }
        if (index == 5)
        {
            SoundManager.GetInstance().PlaySound("catmeizi");
        }
		int i = 1;
		foreach (GameObject go in list)
		{
			if (index == i)
			{
				go.gameObject.SetActive(true);
			}
			else
			{
				go.gameObject.SetActive(false);

			}
			i++;
		}
    }

    /// <summary>
    /// Steps 1 to 3 open the cat list, the chosen cat's actions and its eating info, and add each
    /// opened panel to the UI panel list named by Scenes.
    /// </summary>
    void OnClick(GameObject obj)
    {
        if (!canContinue(index - 1))
        {
            return;
        }

        if (obj.name == "Btn1")
        {
            index++;
            CatListPanel.GetInstance().Show(true);
            CatListPanel.GetInstance().OpenPanel(1);
            // Marks the first cat in the list as chosen, passing the clicked button's TVBtn.
            CatListPanel.GetInstance().caticonpanelList[0].ontvchoose(obj.transform.GetComponent<TVBtn>());
            ShowHide(index);
			UIControl.GetInstance().writePanelList(Scenes, "add", CatListPanel.GetInstance().transform.gameObject, null);
        }
        if (obj.name == "Btn2")
        {
            index++;
            CatListPanel.GetInstance().caticonpanelList[0].ontvclick(obj.transform.GetComponent<TVBtn>());
			UIControl.GetInstance().writePanelList(Scenes, "add", CatListPanel.GetInstance().chooseOperation.transform.gameObject, null);
            ShowHide(index);
        }
        if (obj.name == "Btn3")
        {
            index++;
			CatListPanel.GetInstance().GuideEatInfo(false);
			UIControl.GetInstance().writePanelList(Scenes, "add", EatInfoPanel.GetInstance().transform.gameObject, null);
            ShowHide(index);
        }
        if (obj.name == "Btn4")
        {
            index++;
            ShowHide(index);
        }
        // Finishes the tutorial without advancing index. It closes the eating info, returns UI
        // control to Scenes after 0.1 seconds, pays and shows 200 of the GOLDFISH reward, and
        // destroys this overlay with the singleton cleared last.
        if (obj.name == "Btn5")
        {

            CatListPanel.GetInstance().GuideEatInfo(true);
            GameManager.isGuding = false;
            UIControl.GetInstance().ChangeScenesUITVWaitTime(Scenes, 0.1f);

            House.GetInstance().IsUpdate = true;
            Guide.GetInstance().setCurrentGuide(NormalGuideType.GuideOuther);
            List<rewardInfo> rewardlist = new List<rewardInfo>();
            rewardInfo rewardinfo = new rewardInfo();
            rewardinfo.type = RewardType.GOLDFISH;
            rewardinfo.count = 200;

            rewardlist.Add(rewardinfo);

            // The reward is paid directly, and the list only goes to the notice panel for display;
            // targetid keeps its default.
            DataManager.GetInstance().GetReward(rewardinfo.type, rewardinfo.targetid, rewardinfo.count);
            NoticeRewardPanel.GetInstance().refresh(rewardlist, "新手奖励4");

            GameObject.DestroyImmediate(transform.gameObject);
            _instance = null;
        }
    }
}
