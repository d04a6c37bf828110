/*
 * Opens the minigame hub as a lazily built singleton under UIControl's Common node, and its stone
 * button brings up StonePanel with the cat chooser. StonePanel builds itself inside this panel's
 * clone, so GamePanel must be created first.
 */
using UnityEngine;

public class GamePanel : PanelBase {

	private bool isInit;


	public GamePanel()
	{
		
	}

	private static GamePanel _instance = new GamePanel();
	public static GamePanel GetInstance(){
		if(_instance == null){
			_instance = new GamePanel();
		}
		return _instance;
	}

	public void Init(){
		
		if(!isInit){
			
			isInit = true;
		}else{
			return;
		}

		// Creates the prefab only when none is attached, destroying any leftover clone first.
		if(transform == null){

			Transform tmp = UIControl.GetInstance().transform.FindChild("Common");

			if(tmp.FindChild("GamePanel(Clone)")){
				Object.Destroy(tmp.FindChild("GamePanel(Clone)").gameObject);
			}
			GameObject tmp2 = Object.Instantiate(Resources.Load("Prefabs/UI/GamePanel/GamePanel"), tmp) as GameObject;
            tmp2.transform.localPosition = new Vector3(0,0,0 - 1033);
			tmp2.transform.localScale = new Vector3(1,1,1);
			transform = tmp2.transform;
				
		}

		transform.FindChild("CloseBtn").GetComponent<UIEventListener>().onClick += OnClick;
		transform.FindChild("StoneBtn").GetComponent<UIEventListener>().onClick += OnClick;
	}


    public void OnClick(GameObject obj)
    {
        if (obj.name == "StoneBtn")
        {
            // Init runs once, ResetCats refills the icons with adopted cats, then the chooser is
            // shown and the panel joins TV navigation.
            StonePanel.GetInstance().Init();
			StonePanel.GetInstance().ResetCats();
			StonePanel.GetInstance().Show(true);
			StonePanel.GetInstance().showChooseCat(true);
            UIControl.GetInstance().AddPanelUITV(StonePanel.GetInstance().transform.gameObject);
        }
        if(obj.name == "CloseBtn")
        {
            Show(false);
			UIControl.GetInstance().ClosePanelUITV(transform.gameObject);

		}
    }
}
