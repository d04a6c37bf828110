/*
 * Shows up to three randomly offered toys for purchase, and handles closing, rerolling and buying.
 * Init wires the buttons once. ResetToy loads or rerolls the offers into currentToy and fills the
 * slots. Select and OnClick then index currentToy by the last digit of the clicked slot's name, so
 * ResetToy must run before any slot is clicked. A purchase charges goldfish, records the toy,
 * counts one daily mission, places the toy outside and rerolls the offers.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BuyToyPanel : PanelBase
{
	public bool hasInit;
	List<ToyInfo> currentToy=new List<ToyInfo>();
	UILabel[] nameLabels = new UILabel[3];
	UILabel[] priceLabels = new UILabel[3];
	UISprite[] icons = new UISprite[3];
	private static BuyToyPanel _instance = new BuyToyPanel();
	public BuyToyPanel()
	{
	}
	public static BuyToyPanel GetInstance()
	{
		return _instance;
	}
	/// <summary>
	/// hasInit makes this run only once per instance; a second run would subscribe OnClick again
	/// and fire each handler twice. Slots are found by the names Toy01 to Toy03.
	/// </summary>
	public void Init () 
	{
		if (!hasInit)
						hasInit = true;
				else
						return;
		transform.FindChild ("CloseBtn").GetComponent<UIEventListener> ().onClick += OnClick;
		transform.FindChild ("RefreshBtn").GetComponent<UIEventListener> ().onClick += OnClick;
		AccountPanel.GetInstance().goldfish.Add(transform.FindChild("goldfish").FindChild("Label").GetComponent<UILabel>());
		AccountPanel.GetInstance().refreshticket.Add(transform.FindChild("refreshticket").FindChild("Label").GetComponent<UILabel>());
		for (int i=0;i<3;i++) {
			Transform t = transform.FindChild("Toy0"+(i+1));
			nameLabels[i]=t.FindChild("nameLabel").GetComponent<UILabel>();
			priceLabels[i]=t.FindChild("priceLabel").GetComponent<UILabel>();
			icons[i]=t.FindChild("icon").GetComponent<UISprite>();
			t.GetComponent<UIEventListener>().onClick += OnClick;
			t.GetComponent<TVBtn>().tvonchoose = Select;
		}
	}
	public void ResetToy (bool force) {
		if (transform == null)
						return;
		if (!hasInit)
						Init ();
		// The refresh button is hidden when the remaining toy count fits in the three slots;
		// nothing here shows it again.
		int num = DataManager.GetInstance ().GetlastToyCount ();
		if (num <= nameLabels.Length) {
			transform.FindChild ("RefreshBtn").gameObject.SetActive (false);
				}
		gameObject.SetActive (true);
		currentToy = new List<ToyInfo>();
		// Saved offers are reused unless none are saved or force is set. A new roll is written
		// back with SetRandomToy, so it survives reopening the panel.
		if (DataManager.GetInstance().catsavedata.account.randomToys.Count == 0 || force ) {
			currentToy = DataManager.GetInstance().RandomToys ();
			DataManager.GetInstance().SetRandomToy (currentToy);
				} else {
			currentToy = DataManager.GetInstance().catsavedata.account.randomToys;
		}
		// Slots past the end of currentToy are hidden through their parent; two offers, for
		// example, leave Toy03 hidden.
		for (int i=0;i<nameLabels.Length;i++) {
			if (i<currentToy.Count){
				nameLabels[i].transform.parent.gameObject.SetActive(true);
				nameLabels[i].text = currentToy[i].toyname;
				priceLabels[i].text = currentToy[i].price+"";
				// Ids under 10 get a zero pad: id 7 gives toy07, and id 12 gives toy12.
				icons[i].spriteName = currentToy[i].id<10?("toy0"+currentToy[i].id):("toy"+currentToy[i].id);
				icons[i].MakePixelPerfect();
						}
			else 
				nameLabels[i].transform.parent.gameObject.SetActive(false);
				}
		ToyPanel.GetInstance().ResetToys();
	}
	public void Select(object obj){
		// The slot's last name character becomes a zero-based index: Toy02 yields 2, then 1.
		int index = int.Parse(((TVBtn)obj).name[((TVBtn)obj).name.Length-1]+"")-1;
		ToyPanel.GetInstance().RefreshDetail(currentToy[index]);
	}
	void OnClick (GameObject obj)
	{
		if (obj.name == "CloseBtn") {
						Show(false);
						UIControl.GetInstance ().ClosePanelUITV (GetInstance ().transform.gameObject);
						ToyPanel.GetInstance().transform.FindChild("Scroll View").gameObject.SetActive(true);
						ToyPanel.GetInstance().transform.FindChild("scrollbar").gameObject.SetActive(true);
						ToyPanel.GetInstance().transform.FindChild("RuleBtn").gameObject.SetActive(true);
				}
		if (obj.name == "RefreshBtn") {
			// A reroll is refused with a notice when no more toys remain than slots; otherwise it
			// costs one refresh ticket.
			if(DataManager.GetInstance().GetlastToyCount()<=nameLabels.Length)
				NoticePanel.GetInstance().Notice01("已经没有更多玩具了");
			else{
				if (GameManager.IsMoneyEnough(CostType.REFRESHTICKET,1,true))
					{
					ResetToy(true);
					ToyPanel.GetInstance().SpawnCat();
					NoticePanel.GetInstance().Notice02("刷新成功");
					}
				}

				}
		// CloseBtn and RefreshBtn end in 'n', so only the Toy0N slots match here. break stops at
		// the first match, or when goldfish fall short.
		for (int i=1;i<=3;i++) {
			if (obj.name[obj.name.Length-1]+""==i+"") {
				if (!GameManager.IsMoneyEnough(CostType.GOLDFISH,currentToy[i-1].price,false))
					break;
				DataManager.GetInstance().MinusGoldFish(currentToy[i-1].price);
				DataManager.GetInstance().SetToyLevel(currentToy[i-1].id,1);
				// Only the first daily mission of type 11 is counted.
				foreach (DailyBagSave a in DataManager.GetInstance().catsavedata.dailybagssave) {
					if (DataManager.GetInstance().GetDailyMission(a.id).type == 11) {
						DataManager.GetInstance().DailyCount(a.id, 1);
						break;
					}
				}
				OutSide.GetInstance().RefreshToy();
				UIControl.GetInstance().ClosePanelUITV(GetInstance().transform.gameObject);
				ToyPanel.GetInstance().transform.FindChild("Scroll View").gameObject.SetActive(true);
				ToyPanel.GetInstance().transform.FindChild("scrollbar").gameObject.SetActive(true);
				ToyPanel.GetInstance().transform.FindChild("RuleBtn").gameObject.SetActive(true);
				ToyPanel.GetInstance().transform.gameObject.SetActive(false);
				UIControl.GetInstance().ClosePanelUITV(ToyPanel.GetInstance().transform.gameObject);
				OutSideOperationPanel.GetInstance().PutToy(currentToy[i-1].id);
				// ResetToy sets this panel's object active again, so Show(false) follows it to
				// leave the panel closed.
				ResetToy(true);
				Show(false);
				ToyPanel.GetInstance().ResetToys();
				ToyPanel.GetInstance().SpawnCat();
				break;
			}
		}
	}
}
