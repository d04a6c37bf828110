/*
 * Runs a step-by-step tutorial overlay that walks the player through the decoration screen and a
 * first furniture purchase, then hands over to the cat-placing tutorial. Init gathers the numbered
 * step children, their optional typing labels and the step buttons, and wires pointer clicks and
 * remote keys into OnClick. The shared index field is the current step. OnClick will not advance
 * until that step's label allows it; it then drives the game panels for the step, bumps index and
 * lets ShowHide activate only the matching child. The transform must be assigned before Init runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class GuideBuyFurnPanel : PanelBase
{
    UIButton but1;
    UIButton but2;
    UIButton but3;
    UIButton but4;
    UIButton but5;
    UIButton but6;
    ControlUITV controluitv;
    List<GameObject> list = new List<GameObject>();
    List<SlowlyTalk> talklist = new List<SlowlyTalk>();
    /// <summary>
    /// Current step, 1-based to match the child names; it starts at 3, so the first step this panel
    /// advances from is the one holding Btn3.
    /// </summary>
    int index = 3;
	/// <summary>
	/// Step buttons indexed by step minus one; slots 0 and 1 stay null in this panel, and the null
	/// test in onGetkey skips them.
	/// </summary>
	GameObject[] btns = new GameObject[6];
    /// <summary>
    /// Created eagerly and set to null once Btn6 ends the tutorial, so GetInstance returns null
    /// after that.
    /// </summary>
    static GuideBuyFurnPanel _instance = new GuideBuyFurnPanel();
    public static GuideBuyFurnPanel GetInstance()
    {
        return _instance;
    }

    public void Init()
    {
        GameManager.isGuding = true;
		for (int i = 0; i < 6; i++)
		{
			// Expects children named "1" to "6"; Unity's FindChild returns null for a missing
			// name, so the next line would throw.
			Transform child = transform.FindChild((i + 1).ToString());
			GameObject go = child.transform.gameObject;
			list.Add(go);

			// A null entry keeps talklist aligned with list, so talklist[step - 1] always belongs
			// to the same step child.
			if (child.FindChild("Label"))
			{
				talklist.Add(child.FindChild("Label").GetComponent<SlowlyTalk>());
			}
			else
			{
				talklist.Add(null);
			}
		}

        but3 = transform.FindChild("3").FindChild("Btn3").GetComponent<UIButton>();
        but4 = transform.FindChild("4").FindChild("Btn4").GetComponent<UIButton>();
        but5 = transform.FindChild("5").FindChild("Btn5").GetComponent<UIButton>();
        but6 = transform.FindChild("6").FindChild("Btn6").GetComponent<UIButton>();

        but3.GetComponent<UIEventListener>().onClick += OnClick;
        but4.GetComponent<UIEventListener>().onClick += OnClick;
        but5.GetComponent<UIEventListener>().onClick += OnClick;
        but6.GetComponent<UIEventListener>().onClick += OnClick;
        OutSideOperationPanel.GetInstance().SetRedPointChangeScene(false);
		btns[2 ] = but3.gameObject;
		btns[3 ] = but4.gameObject;
		btns[4 ] = but5.gameObject;
		btns[5 ] = but6.gameObject;
        controluitv = transform.GetComponent<ControlUITV>();
        controluitv.SetOutKeyUI(true, onGetkey);
        UIControl.GetInstance().ChangeScenesUITV(transform.gameObject);
		SoundManager.GetInstance().PlaySound("catmeizi");
    }

    /// <summary>
    /// Presses the current step's button from a remote: only btns[index - 1], and only when it
    /// exists and is active in the hierarchy. Enter sends it the OnClick message, which its NGUI
    /// event listener passes on to OnClick here, and every other key is ignored.
    /// </summary>
    public void onGetkey(ControlUITV.enterKey key)
    {
		for (int i = 0; i < 6; i++)
		{
			if (i + 1 == index && btns[i] && btns[i].activeInHierarchy)
			{
				if (key == ControlUITV.enterKey.Enter)
				{
					btns[i].SendMessage("OnClick");
				}
				return;
			}
		}
    }

    /// <summary>
    /// True when the step at zero-based idx lies beyond the list, has no label, or its SlowlyTalk
    /// reports it may continue; for index 3 it checks talklist[2], the label under child "3".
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

	void OnClick(GameObject obj)
    {
        if (!canContinue(index - 1))
        {
            return;
        }

        // The name checks are separate ifs, and each branch advances index before ShowHide so the
        // next step child is the one shown.
        if (obj.name == "Btn1")
        {
            index++;
            ChangeScenePanel.GetInstance().Refersh(GameMode.OUTSIDE);
            ShowHide(index);
        }

        if (obj.name == "Btn2")
        {
            index++;
            ChangeScenePanel.GetInstance().Show(false);
            ChangeScenePanel.GetInstance().gameapplication.resetGamePanel(GameMode.HOUSE);
            if (PutCatPanel.GetInstance().catobj.Count > 0)
            {
                for (int i = 0; i < PutCatPanel.GetInstance().catobj.Count; i++)
                {
                    PutCatPanel.GetInstance().catobj[i].transform.gameObject.SetActive(true);
                }
            }
            // Reactivates the cats of the indoor scene stored in the save data; values other than
            // 1 to 4 reactivate none.
            switch (DataManager.GetInstance().catsavedata.account.indoorscene)
            {
                case 1:
                    if (House.GetInstance().scene1cat.Count > 0)
                    {
                        for (int i = 0; i < House.GetInstance().scene1cat.Count; i++)
                        {
                            House.GetInstance().scene1cat[i].transform.gameObject.SetActive(true);
                        }
                    }
                    break;
                case 2:
                    if (House.GetInstance().scene2cat.Count > 0)
                    {
                        for (int i = 0; i < House.GetInstance().scene2cat.Count; i++)
                        {
                            House.GetInstance().scene2cat[i].transform.gameObject.SetActive(true);
                        }
                    }
                    break;
                case 3:
                    if (House.GetInstance().scene3cat.Count > 0)
                    {
                        for (int i = 0; i < House.GetInstance().scene3cat.Count; i++)
                        {
                            House.GetInstance().scene3cat[i].transform.gameObject.SetActive(true);
                        }
                    }
                    break;
                case 4:
                    if (House.GetInstance().scene4cat.Count > 0)
                    {
                        for (int i = 0; i < House.GetInstance().scene4cat.Count; i++)
                        {
                            House.GetInstance().scene4cat[i].transform.gameObject.SetActive(true);
                        }
                    }
                    break;
            }
            ShowHide(index);
        }

        if (obj.name == "Btn3")
        {
            index++;
            DecorationPanel.GetInstance().Show(true);
            DecorationPanel.GetInstance().RefreshFurniture();
            DecorationPanel.GetInstance().RefLabInfo();
            DecorationPanel.GetInstance().RefershDetail(null);
            ShowHide(index);
        }

        // Step 4 to 5: resets the furniture shop, hides the decoration list and shows the detail
        // of furniture 1, which Btn5 then grants.
        if (obj.name == "Btn4")
        {
            index++;
            BuyFurniturePanel.GetInstance().ResetFurniture();
            DecorationPanel.GetInstance().transform.FindChild("Scroll View").gameObject.SetActive(false);
            DecorationPanel.GetInstance().RefershDetail(DataManager.GetInstance().GetFurniture(1));
            ShowHide(index);
        }
        if (obj.name == "Btn5")
        {
            index++;
            FurnitureInfo furniture = DataManager.GetInstance().GetFurniture(1);
            // Sets furniture 1 to level 1, refreshes the house and both panels before closing
            // them, and restores the list hidden at Btn4.
            DataManager.GetInstance().SetFurnitureLevel(furniture.id, 1);
            House.GetInstance().RefreshFurniture(true, 0);
            BuyFurniturePanel.GetInstance().ResetFurniture();
            DecorationPanel.GetInstance().RefreshFurniture();
            BuyFurniturePanel.GetInstance().Show(false);
            DecorationPanel.GetInstance().Show(false);
            DecorationPanel.GetInstance().transform.FindChild("Scroll View").gameObject.SetActive(true);
            ShowHide(index);
        }
        if (obj.name == "Btn6")
        {
            DecorationPanel.GetInstance().Show(false);
            // Destroys this overlay and clears the singleton, then loads the next tutorial prefab;
            // its transform is assigned before Init because Init looks up children through it.
            GameObject.DestroyImmediate(transform.gameObject);
            _instance = null;
            Guide.GetInstance().setCurrentGuide(NormalGuideType.GuidePutCat);
            GameObject GuidePutCatprefab = Resources.Load("Prefabs/Guide/GuidePutCat") as GameObject;
            GameObject guidePutCat = GameObject.Instantiate(GuidePutCatprefab, UIControl.GetInstance().transform) as GameObject;
            guidePutCat.SetActive(true);
            guidePutCat.transform.localPosition = new Vector3(0, 0, -1800);
            guidePutCat.transform.localScale = Vector3.one;
            GuidePutCatPanel.GetInstance().transform = guidePutCat.transform;
            GameManager.isGuding = false;
            GuidePutCatPanel.GetInstance().Init();
        }
    }

    /// <summary>
    /// Activates only the child whose 1-based position equals index, e.g. index 5 shows child "5"
    /// and hides the other five; a value outside 1 to 6 hides them all.
    /// </summary>
    public void ShowHide(int index)
    {
		if(index == 5)
		{
			SoundManager.GetInstance().PlaySound("catmeizi2");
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
}
