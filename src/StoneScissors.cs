/*
 * Plays rock-paper-scissors in a panel nested under StonePanel's transform. StartGame resets the
 * score and the display for one cat. Keys and buttons feed Play, which sets waiting so that no
 * input is taken until a timed MonoComponent callback runs Next or Over. Over closes the panel,
 * credits the cat's first wintotal counter and hands wincount to NoticePanel.
 */
using UnityEngine;

//猜拳：和选中的猫咪比三局 (平局重来)，玩家用左右键或按钮选石头、剪刀、布，猫咪随机出拳。
//三局后关闭，赢两局以上记一次胜利，由 NoticePanel.NoticeGame01 给出结果和属性奖励。
public class StoneScissors : PanelBase
{
	private bool isInit;

	//0 石头 1 剪刀 2 布
	string[] handnames = new string[] { "StoneBtn", "ScissorsBtn", "PaperBtn" };
	string[] handsprites = new string[] { "shitou", "jiandao", "bu" };
	string[] handtexts = new string[] { "石头", "剪刀", "布" };

	CatInfo catinfo;
	/// <summary>
	/// Only decided rounds count. Draws change neither counter, so a game can take more than three
	/// throws.
	/// </summary>
	int wincount;
	int losecount;
	//当前选中的手势
	int choose;
	//一局出完后等待显示结果
	bool waiting;

	GameObject[] handBtns = new GameObject[3];
	UISprite myHand;
	UISprite catHand;
	UILabel resultLabel;
	UILabel scoreLabel;
	UILabel roundLabel;
	MonoComponent mono;

	public StoneScissors()
	{
	}

	private static StoneScissors _instance = new StoneScissors();
	public static StoneScissors GetInstance(){
		if(_instance == null){
			_instance = new StoneScissors();
		}
		return _instance;
	}

	public void Init(){
		if(!isInit){
			isInit = true;
		}else{
			return;
		}

		if(transform == null){
			// The parent is StonePanel's clone, so StonePanel.Init must already have run.
			Transform tmp = StonePanel.GetInstance().transform;

			if(tmp.FindChild("StoneScissors(Clone)")){
				Object.Destroy(tmp.FindChild("StoneScissors(Clone)").gameObject);
			}

			GameObject tmp2 = Object.Instantiate(Resources.Load("Prefabs/UI/GamePanel/StoneScissors"), tmp) as GameObject;
			tmp2.transform.localPosition = new Vector3(0,0,0-1200);
			tmp2.transform.localScale = new Vector3(1,1,1);
			transform = tmp2.transform;
		}

		for (int i = 0; i < 3; i++) {
			handBtns[i] = transform.FindChild(handnames[i]).gameObject;
			handBtns[i].GetComponent<UIEventListener>().onClick += OnClick;
		}
		myHand = transform.FindChild("My").FindChild("hand").GetComponent<UISprite>();
		catHand = transform.FindChild("Cat").FindChild("hand").GetComponent<UISprite>();
		resultLabel = transform.FindChild("result").GetComponent<UILabel>();
		scoreLabel = transform.FindChild("score").GetComponent<UILabel>();
		roundLabel = transform.FindChild("round").GetComponent<UILabel>();
		mono = transform.GetComponent<MonoComponent>();

		transform.GetComponent<ControlUITV>().SetOutKeyUI(true, onGetkey);
	}

	/// <summary>
	/// Opens a new three-round game against ci.
	/// </summary>
	public void StartGame(CatInfo ci){
		// Init must have run first, because the labels and sprites set here are found there.
		catinfo = ci;
		wincount = 0;
		losecount = 0;
		choose = 0;
		waiting = false;
		transform.FindChild("Cat").FindChild("icon").GetComponent<UISprite>().spriteName = ci.image;
		UILabel name = transform.FindChild("Cat").FindChild("nameLabel").GetComponent<UILabel>();
		name.text = ci.catname;
		name.color = GameManager.GetQualityColor(ci.quality);
		myHand.gameObject.SetActive(false);
		catHand.gameObject.SetActive(false);
		resultLabel.text = "请出拳";
		RefreshScore();
		RefreshChoose();
		Show(true);
	}

	void RefreshScore(){
		// Example: after 1 win and 1 loss, the label reads 第3局.
		roundLabel.text = "第" + (wincount + losecount + 1) + "局";
		scoreLabel.text = "[28A725]" + wincount + "[5F412A]胜[CA0000]" + losecount + "[5F412A]负";
	}

	void RefreshChoose(){
		for (int i = 0; i < 3; i++) {
			handBtns[i].transform.localScale = Vector3.one * (i == choose ? 1.2f : 1f);
		}
	}

	public void onGetkey(ControlUITV.enterKey key){
		if (waiting) {
			return;
		}
		if (key == ControlUITV.enterKey.Left) {
			// Adding 2 mod 3 steps left with wraparound: 0 goes to 2, and 2 goes to 1.
			choose = (choose + 2) % 3;
			RefreshChoose();
		} else if (key == ControlUITV.enterKey.Right) {
			choose = (choose + 1) % 3;
			RefreshChoose();
		} else if (key == ControlUITV.enterKey.Enter) {
			Play(choose);
		}
	}

	/// <summary>
	/// One throw: the cat picks at random; stone beats scissors, scissors beat paper, paper beats
	/// stone. A draw is played again.
	/// </summary>
	void Play(int hand){
		waiting = true;
		choose = hand;
		RefreshChoose();
		int cathand = Random.Range(0, 3);
		myHand.gameObject.SetActive(true);
		catHand.gameObject.SetActive(true);
		myHand.spriteName = handsprites[hand];
		catHand.spriteName = handsprites[cathand];
		if (hand == cathand) {
			resultLabel.text = "都出了" + handtexts[hand] + "，平局再来";
		} else if ((cathand - hand + 3) % 3 == 1) {
			wincount++;
			resultLabel.text = "[28A725]你赢了这一局";
			SoundManager.GetInstance().PlaySound("win");
		} else {
			losecount++;
			resultLabel.text = "[CA0000]" + catinfo.catname + "赢了这一局";
			SoundManager.GetInstance().PlaySound("lose");
		}
		// After the third decided round, the round label stays as it is and Over runs after 1.5 s.
		// Otherwise Next reopens input after 1 s.
		if (wincount + losecount >= 3) {
			scoreLabel.text = "[28A725]" + wincount + "[5F412A]胜[CA0000]" + losecount + "[5F412A]负";
			mono.StartCoroutine(1.5f, Over);
		} else {
			RefreshScore();
			mono.StartCoroutine(1f, Next);
		}
	}

	void Next(object obj){
		waiting = false;
		resultLabel.text = "请出拳";
	}

	/// <summary>
	/// Closes the game, counts a won game (two or three rounds) on the cat and shows the result,
	/// whose OK button brings back StonePanel's chooser.
	/// </summary>
	void Over(object obj){
		Show(false);
		UIControl.GetInstance().ClosePanelUITV(transform.gameObject);
		// Only wintotal[0] is raised and saved. NoticeGame01 receives wincount whether the game
		// was won or lost.
		if (wincount > 1) {
			DataManager.GetInstance().GetCatSave(catinfo.id).wintotal[0]++;
			DataManager.GetInstance().WriteSave("catssave");
		}
		StonePanel.GetInstance().RefreshCatDetail(catinfo);
		NoticePanel.GetInstance().NoticeGame01(catinfo, wincount);
	}

	public void OnClick(GameObject obj){
		// Clicks during the result pause are ignored, as keys are in onGetkey.
		if (waiting) {
			return;
		}
		for (int i = 0; i < 3; i++) {
			if (obj.name == handnames[i]) {
				Play(i);
				break;
			}
		}
	}
}
