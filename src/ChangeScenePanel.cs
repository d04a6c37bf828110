/*
 * Lets the player switch between the outside, house and garden scenes. Init takes the
 * GameApplication used for switching and binds the three buttons, their TVBtn focus callbacks and
 * the three rotating preview icons. Refersh resets the icons, marks the current scene, reflects
 * the unlock flags and registers the panel with UIControl. Focus goes through tvonchoose, which
 * spins the matching icon and builds the house or garden scene in advance. A click in OnClick
 * builds the scene as well and then asks GameApplication to reset to that mode. The house and
 * garden objects are instantiated from prefabs only while their transform is still null.
 */
using UnityEngine;

public class ChangeScenePanel : PanelBase
{
    public GameApplication gameapplication;
    Transform housebtn;
    Transform outsidebtn;
    Transform gardenbtn;
    public GameObject houseLock;
    public GameObject gardenLock;
    UILabel houseLabel;
    UILabel gardenLabel;
    UILabel outsideLabel;
    ControlUITV controlui;
    static ChangeScenePanel _instance = new ChangeScenePanel();
    public static ChangeScenePanel GetInstance()
    {
        return _instance;
    }
    /// <summary>
    /// Index order is Outside, House, Garden. This matches btnIndex - 1 in tvonchoose, where button
    /// 1 is outside, 2 is house and 3 is garden.
    /// </summary>
    TweenRotation[] rotations = new TweenRotation[3];
    public void Init(GameApplication application)
    {
        gameapplication = application;
        transform.FindChild("CloseBtn").GetComponent<UIEventListener>().onClick += OnClick;
        housebtn = transform.FindChild("HouseBtn");
        housebtn.GetComponent<UIEventListener>().onClick += OnClick;
        gardenbtn = transform.FindChild("GardenBtn");
        gardenbtn.GetComponent<UIEventListener>().onClick += OnClick;
        outsidebtn = transform.FindChild("OutsideBtn");
        outsidebtn.GetComponent<UIEventListener>().onClick += OnClick;

        housebtn.GetComponent<TVBtn>().tvonchoose = this.tvonchoose;
        outsidebtn.GetComponent<TVBtn>().tvonchoose = this.tvonchoose;
        gardenbtn.GetComponent<TVBtn>().tvonchoose = this.tvonchoose;

        rotations[0] = transform.FindChild("Outside").FindChild("rotate").GetComponent<TweenRotation>();
        rotations[1] = transform.FindChild("House").FindChild("rotate").GetComponent<TweenRotation>();
        rotations[2] = transform.FindChild("Garden").FindChild("rotate").GetComponent<TweenRotation>();
        houseLabel = transform.FindChild("House").FindChild("Label").GetComponent<UILabel>();
        gardenLabel = transform.FindChild("Garden").FindChild("Label").GetComponent<UILabel>();
        outsideLabel = transform.FindChild("Outside").FindChild("Label").GetComponent<UILabel>();

        gardenLock = transform.FindChild("Garden").FindChild("rotate").FindChild("lock").gameObject;
        houseLock = transform.FindChild("House").FindChild("rotate").FindChild("lock").gameObject;

        controlui = transform.GetComponent<ControlUITV>();
    }
    public void Refersh(GameMode mode)
    {
        // Every icon is set back to no rotation before the panel is shown, so no icon stays tilted
        // from a previous focus.
        for (int i = 0; i < rotations.Length; i++)
        {
            rotations[i].transform.rotation = Quaternion.identity;
        }
        switch (mode)
        {
            case GameMode.GARDEN:
                break;
            case GameMode.HOUSE:
                // Entering from HOUSE mode hides every object in OutSide's say list.
                foreach (GameObject i in OutSide.GetInstance().say)
                {
                    i.SetActive(false);
                }
                break;
            case GameMode.OUTSIDE:
                break;
        }
        Show(true);
        refreshLabel(mode);
        // An unlocked scene gets sprite anniu_2 with its lock hidden. A locked one gets anniu_3
        // with the lock shown.
        if (DataManager.GetInstance().catsavedata.account.unlockgarden)
        {
            gardenbtn.GetComponent<UISprite>().spriteName = "anniu_2";
            gardenLock.SetActive(false);
        }
        else
        {
            gardenbtn.GetComponent<UISprite>().spriteName = "anniu_3";
            gardenLock.SetActive(true);
        }
        if (DataManager.GetInstance().catsavedata.account.unlockhouse)
        {
            housebtn.GetComponent<UISprite>().spriteName = "anniu_2";
            houseLock.SetActive(false);
        }
        else
        {
            housebtn.GetComponent<UISprite>().spriteName = "anniu_3";
            houseLock.SetActive(true);
        }
        // The panel is registered with UIControl here, and each closing path in OnClick calls
        // ClosePanelUITV to remove it.
        UIControl.GetInstance().AddPanelUITV(GetInstance().transform.gameObject);
    }
    /// <summary>
    /// The current scene's button is hidden and its label gets an NGUI colour-tagged "(当前)" suffix,
    /// while the other two buttons stay active.
    /// </summary>
    void refreshLabel(GameMode mode)
    {
        switch (mode)
        {
            case GameMode.OUTSIDE:
                outsideLabel.text = "公园[FF8C8C](当前)";
                houseLabel.text = "猫宅";
                gardenLabel.text = "农场";
                outsidebtn.gameObject.SetActive(false);
                housebtn.gameObject.SetActive(true);
                gardenbtn.gameObject.SetActive(true);
                controlui.ChangeChooseBtn(2, 1);
                break;
            case GameMode.HOUSE:
                outsideLabel.text = "公园";
                houseLabel.text = "猫宅[FF8C8C](当前)";
                gardenLabel.text = "农场";
                housebtn.gameObject.SetActive(false);
                outsidebtn.gameObject.SetActive(true);
                gardenbtn.gameObject.SetActive(true);
                controlui.ChangeChooseBtn(1, 1);
                break;
            case GameMode.GARDEN:
                outsideLabel.text = "公园";
                houseLabel.text = "猫宅";
                gardenLabel.text = "农场[FF8C8C](当前)";
                gardenbtn.gameObject.SetActive(false);
                housebtn.gameObject.SetActive(true);
                outsidebtn.gameObject.SetActive(true);
                controlui.ChangeChooseBtn(1, 1);
                break;
        }
    }

    public void tvonchoose(object obj)
    {        
        // obj must be a TVBtn, otherwise the cast throws InvalidCastException. Index 1 (outside)
        // only spins its icon.
        TVBtn tv = (TVBtn)obj;
        SetCurrentPic(tv.btnIndex - 1);
        if (tv.btnIndex == 2)
        {
            if (DataManager.GetInstance().catsavedata.account.unlockhouse)
            {
                    gameapplication.InitHouseOperationPanel();
                    if (House.GetInstance().transform == null)
                    {
                        // The scene is parented under the object named "GameObject" at local x
                        // -20.21. Init runs after the transform is stored, so the null check stops
                        // a second instantiation.
                        var parent = GameObject.Find("GameObject").transform;
                        var house = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/House"), parent) as GameObject;
                        house.transform.localPosition = new Vector3(-20.21f, 0, 0);
                        House.GetInstance().transform = house.transform;
                        House.GetInstance().Init();
                    }                   
            }
        }
        else if (tv.btnIndex == 3)
        {
            if (DataManager.GetInstance().catsavedata.account.unlockgarden)
            {
                    gameapplication.InitGardenOperationPanel();
                    if (Garden.GetInstance().transform == null)
                    {
                        var parent = GameObject.Find("GameObject").transform;
                        var garden = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Garden"), parent) as GameObject;
                        garden.transform.localPosition = new Vector3(-20.21f, 0, 0);
                        Garden.GetInstance().transform = garden.transform;
                        Garden.GetInstance().Init();
                    }
            }
        }
    }
    /// <summary>
    /// Only the tween at idx keeps running. The others stop and return to no local rotation, and an
    /// idx outside 0 to 2 stops all three.
    /// </summary>
    public void SetCurrentPic(int idx)
    {
        for (int i = 0; i < rotations.Length; i++)
        {
            if (i == idx)
            {
                rotations[i].enabled = true;
            }
            else
            {
                rotations[i].enabled = false;
                rotations[i].transform.localRotation = Quaternion.identity;
            }
        }
    }
    private void OnClick(GameObject obj)
    {
        // The checks are separate ifs, but each button has a distinct name, so at most one branch
        // runs per click.
        if (obj.name == "CloseBtn")
        {
            Show(false);
            UIControl.GetInstance().ClosePanelUITV(GetInstance().transform.gameObject);
        }
        if (obj.name == "OutsideBtn")
        {
            Show(false);
            UIControl.GetInstance().ClosePanelUITV(GetInstance().transform.gameObject);
            // Outside needs no unlock check and always resets the game to OUTSIDE.
            gameapplication.resetGamePanel(GameMode.OUTSIDE);
        }
        if (obj.name == "GardenBtn")
        {
            if (DataManager.GetInstance().catsavedata.account.unlockgarden)
            {
                gameapplication.InitGardenOperationPanel();
                if (Garden.GetInstance().transform == null)
                {
                    var parent = GameObject.Find("GameObject").transform;
                    var garden = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Garden"), parent) as GameObject;
                    garden.transform.localPosition = new Vector3(-20.21f, 0, 0);
                    Garden.GetInstance().transform = garden.transform;
                    Garden.GetInstance().Init();
                }
                Show(false);
                UIControl.GetInstance().ClosePanelUITV(GetInstance().transform.gameObject);
                gameapplication.resetGamePanel(GameMode.GARDEN);
               
            }
            else
            {
                // A locked scene only shows a notice, and the panel stays open.
                NoticePanel.GetInstance().Notice01("通过猫宅引导流程后开启");
            }
        }
        if (obj.name == "HouseBtn")
        {
            if (DataManager.GetInstance().catsavedata.account.unlockhouse)
            {
                gameapplication.InitHouseOperationPanel();
                if (House.GetInstance().transform == null)
                {
                    var parent = GameObject.Find("GameObject").transform;  
                    var house = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/House"), parent) as GameObject;
                    house.transform.localPosition = new Vector3(-20.21f, 0, 0);
                    House.GetInstance().transform = house.transform;
                    House.GetInstance().Init();
                }
                Show(false);
                UIControl.GetInstance().ClosePanelUITV(GetInstance().transform.gameObject);
                // Choosing the house while already in HOUSE mode just closes the panel without
                // resetting the game.
                if (GameManager.gamemode == GameMode.HOUSE)
                { 
                    return;
                }
                gameapplication.resetGamePanel(GameMode.HOUSE);
               
            }
            else
            {
                NoticePanel.GetInstance().Notice01("完成一场比赛后开启");
            }
        }
    }
}
