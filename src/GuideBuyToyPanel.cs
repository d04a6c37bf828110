/*
 * Runs the toy-buying tutorial overlay in six steps and then starts the cat-buying tutorial. Init
 * collects the numbered step children with their optional typing labels, wires one button per step
 * to OnClick and sends remote keys to onGetkey. OnClick advances the shared index only once the
 * current label allows it. ShowHide then opens or closes the game panels for the new step and
 * activates only that step's child.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class GuideBuyToyPanel : PanelBase
{
	public UIButton btn1;
	ControlUITV controluitv;
	List<GameObject> list = new List<GameObject>();
	List<SlowlyTalk> talklist = new List<SlowlyTalk>();
	/// <summary>
	/// Current step, 1-based, matching the child names and btns[index - 1].
	/// </summary>
	int index = 1;
	public GameObject[] btns = new GameObject[6];

	static GuideBuyToyPanel _instance = new GuideBuyToyPanel();

	public static GuideBuyToyPanel GetInstance()
	{
		return _instance;
	}

	public void Init()
	{
		GameManager.isGuding = true;
		for (int i = 0; i < 6; i++)
		{
			Transform child = transform.FindChild((i + 1).ToString());
			GameObject go = child.transform.gameObject;
			list.Add(go);

			if (child.FindChild("Label"))
			{
				talklist.Add(child.FindChild("Label").GetComponent<SlowlyTalk>());
			}
			else
			{
				talklist.Add(null);
			}
		}


		// Each slot holds the button of the step numbered one higher, and onGetkey relies on that
		// alignment.
		btns[0] = transform.FindChild("1").FindChild("Btn1").gameObject;
		btns[1] = transform.FindChild("2").FindChild("Btn2").gameObject;
		btns[2] = transform.FindChild("3").FindChild("ToyBtn").gameObject;
		btns[3] = transform.FindChild("4").FindChild("ToyPanel").FindChild("BuyBtn").gameObject;
		btns[4] = transform.FindChild("5").FindChild("BuyToyPanel").FindChild("Toy02").gameObject;
		btns[5] = transform.FindChild("6").FindChild("Btn6").gameObject;

		transform.FindChild("1").FindChild("Btn1").GetComponent<UIEventListener>().onClick += OnClick;
		transform.FindChild("2").FindChild("Btn2").GetComponent<UIEventListener>().onClick += OnClick;
		transform.FindChild("3").FindChild("ToyBtn").GetComponent<UIEventListener>().onClick += OnClick;
		transform.FindChild("4").FindChild("ToyPanel").FindChild("BuyBtn").GetComponent<UIEventListener>().onClick += OnClick;
		transform.FindChild("5").FindChild("BuyToyPanel").FindChild("Toy02").GetComponent<UIEventListener>().onClick += OnClick;
		transform.FindChild("6").FindChild("Btn6").GetComponent<UIEventListener>().onClick += OnClick;

		controluitv = transform.GetComponent<ControlUITV>();
		controluitv.SetOutKeyUI(true, onGetkey);
		UIControl.GetInstance().ChangeScenesUITV(GetInstance().transform.gameObject);
	}

	/// <summary>
	/// Enter clicks the current step's button when it is active in the hierarchy; any other key
	/// does so only on step 6, so the final step can be closed with any key.
	/// </summary>
	public void onGetkey(ControlUITV.enterKey key)
	{
		if (key == ControlUITV.enterKey.Enter)
		{
			for (int i = 0; i < 6; i++)
			{
				if (i + 1 == index && btns[i] && btns[i].activeInHierarchy)
				{
					btns[i].SendMessage("OnClick");
					return;
				}
			}
		}
		else
		{
			if (index == 6 && btns[5] && btns[5].activeInHierarchy)
			{
				btns[5].SendMessage("OnClick");
			}
		}
	}

	/// <summary>
	/// Step 2 raises the outside menu, and step 4 opens the toy panel and lowers the menu. Step 5
	/// shows toy 1 in detail with the list hidden, and step 6 restores the list and closes both toy
	/// panels. Only child number index then stays active.
	/// </summary>
	public void ShowHide(int index)
	{
		if (index == 2)
		{
			OutSideOperationPanel.GetInstance().menu.Up(true, true);
		}
		else if (index == 4)
		{
			ToyPanel.GetInstance().Show(true);
			OutSideOperationPanel.GetInstance().menu.Down();
		}
		else if (index == 5)
		{
			ToyPanel.GetInstance().RefreshDetail(DataManager.GetInstance().GetToy(1));
			BuyToyPanel.GetInstance().ResetToy(false);
			ToyPanel.GetInstance().transform.FindChild("Scroll View").gameObject.SetActive(false);
		}
		else if (index == 6)
		{
			ToyPanel.GetInstance().transform.FindChild("Scroll View").gameObject.SetActive(true);
			BuyToyPanel.GetInstance().Show(false);
			ToyPanel.GetInstance().Show(false);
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
	/// Lets a step advance when it has no label or its SlowlyTalk reports it may continue; an idx
	/// past the list also passes.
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
		if (obj.name == "Btn1")
		{
			index++;
			ShowHide(index);
			SoundManager.GetInstance().PlaySound("catmeizi2");
		}

		if (obj.name == "Btn2")
		{
			index++;
			ShowHide(index);
		}

		if (obj.name == "ToyBtn")
		{
			index++;
			ShowHide(index);
		}

		if (obj.name == "BuyBtn")
		{
			index++;
			ShowHide(index);
		}

		if (obj.name == "Toy02")
		{
			index++;
			// Grants toy 1 at level 1 only while its level is 0, so a toy already owned keeps its
			// level.
			if (DataManager.GetInstance().GetToySave(1).lv == 0)
			{
				DataManager.GetInstance().SetToyLevel(1, 1);
			}
			OutSide.GetInstance().RefreshToy();
			ToyPanel.GetInstance().ResetToys();
			ShowHide(index);
		}
		if (obj.name == "Btn6")
		{
			// Ends this tutorial by destroying the overlay and clearing the singleton, then
			// instantiates the cat-buying prefab under the UI root and assigns its transform
			// before Init.
			GameObject.DestroyImmediate(transform.gameObject);
			_instance = null;
			Guide.GetInstance().setCurrentGuide(NormalGuideType.GuideBuyCat);
			GameObject GuideBuyprefab = Resources.Load("Prefabs/Guide/GuideBuyCat") as GameObject;
			GameObject guideBuy = GameObject.Instantiate(GuideBuyprefab, UIControl.GetInstance().transform) as GameObject;
			guideBuy.SetActive(true);
			guideBuy.transform.localPosition = new Vector3(0, 0, -1800);
			guideBuy.transform.localScale = Vector3.one;
			GuideBuyCatPanel.GetInstance().transform = guideBuy.transform;
			GameManager.isGuding = false;
			GuideBuyCatPanel.GetInstance().Init();
		}
	}
}
