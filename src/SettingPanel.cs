/*
 * Builds and drives a settings panel: on first show it instantiates the panel prefab under the UI
 * root's Common node, wires click, text-input and TV-remote handlers, and displays the stored
 * sound and music state, head icon and user ID. One shared instance holds the widgets found during
 * Init, and every handler reads those fields, so Init must run before any of them. Clicks from
 * both prefabs go to a single OnClick, which first matches the clicked object against the head
 * icon list, then dispatches by object name. The cat chooser prefab is created on demand, pairs
 * its icon slots with saved cats by index, and is destroyed when closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;

public class SettingPanel : PanelBase {
    static SettingPanel _instance = new SettingPanel();
    /// <summary>
    /// Returns the shared panel that all callbacks below read and write through.
    /// </summary>
    public static SettingPanel GetInstance() {
        if (_instance == null) {
            _instance = new SettingPanel();
        }
        return _instance;
    }

    //关闭按钮
    UIButton closebtn;
    //播报开关按钮
    UISprite soundbtn;
    //音乐开关按钮
    UISprite musicbtn;
    //激活码兑换按钮
    UISprite exchangeBtn;
    //输入激活码输入框
    GameObject inputbtn;
    //选择头像
    Transform ChooseCatPhotoPanel;
    //输入状态
    bool isopenInput = false;
    //头像列表
    List<UISprite> headiconlist = new List<UISprite>();
    //是否已初始化
    bool isinit = false;
    public void Init() {
        // The flag is set before any lookup, so if a lookup below throws, the panel stays marked
        // as initialized and later Show calls will not retry.
        if (isinit == false) {
            isinit = true;
        } else {
            return;
        }
        // When no transform is bound yet, any leftover clone under Common is destroyed first so
        // only one copy exists, then a fresh one is placed at y -23 with unit scale and becomes
        // this panel's root.
        if (transform == null) {
            GameObject obj = UIControl.GetInstance().transform.FindChild("Common").gameObject;
            Transform parent = obj.transform;
            if (parent.FindChild("SettingPanel(Clone)")) {
                UnityEngine.Object.Destroy(parent.FindChild("SettingPanel(Clone)").gameObject);
            }
            //实例化预制体
            GameObject child = GameObject.Instantiate(Resources.Load("Prefabs/UI/SettingPanel/SettingPanel"), parent) as GameObject;
            child.transform.localPosition = new Vector3(0, -23, 0);
            child.transform.localScale = new Vector3(1, 1, 1);
            transform = child.transform;
        }
        closebtn = transform.FindChild("CloseBtn").GetComponent<UIButton>();
        closebtn.GetComponent<UIEventListener>().onClick += OnClick;
        soundbtn = transform.FindChild("move/SoundBtn").GetComponent<UISprite>();
        musicbtn = transform.FindChild("move/MusicBtn").GetComponent<UISprite>();
        transform.FindChild("move/ChangeBtn").GetComponent<UIEventListener>().onClick += OnClick;
        exchangeBtn = transform.FindChild("move/Btn").GetComponent<UISprite>();
        exchangeBtn.GetComponent<UIEventListener>().onClick += OnClick;
        musicbtn.GetComponent<UIEventListener>().onClick += OnClick;
        soundbtn.GetComponent<UIEventListener>().onClick += OnClick;

        inputbtn = transform.FindChild("move/Jihuoma").gameObject;
        // Pressing the field with the TV remote calls tvonclick, and ControlUITV's updata callback
        // calls oninputbtn to track whether the field has focus.
        inputbtn.GetComponent<TVBtn>().tvonclick = tvonclick;
        EventDelegate.Add(inputbtn.GetComponent<UIInput>().onChange, inputonchange);
        GetInstance().transform.GetComponent<ControlUITV>().updata = oninputbtn;

        RefShow();
        //网络版隐藏帐号ID
        if (GameManager.IsInternalNetworkPlatform) {
            transform.FindChild("move/userID").gameObject.SetActive(false);
        }
    }

    public override void Show(bool b) {
        // Init runs lazily and only when opening, so hiding the panel before its first show does
        // no setup.
        if (b == true && isinit == false) {
            Init();
        }
        base.Show(b);
    }


    private void InitChooseCatPanel() {
        // Builds the chooser only while none exists; after CloseBtn2 destroys it and clears the
        // field, the next ChangeBtn builds it again.
        if (ChooseCatPhotoPanel != null) {
            return;
        }
        if (transform.FindChild("ChooseCat(Clone)")) {
            UnityEngine.Object.Destroy(transform.FindChild("ChooseCat(Clone)").gameObject);
        }
        GameObject child = GameObject.Instantiate(Resources.Load("Prefabs/UI/SettingPanel/ChooseCat"), transform) as GameObject;
        child.transform.localPosition = new Vector3(0, 0, -1227);
        child.transform.localScale = new Vector3(1, 1, 1);
        ChooseCatPhotoPanel = child.transform;

        Transform Parent = ChooseCatPhotoPanel.FindChild("Scroll View").FindChild("UIGrid");
        int num = 0;
        float starty = -30;
        headiconlist.Clear();
        // Lays grid children out in rows of six, 100 units apart from y -30, because num / 6 is
        // integer division: children 0 to 5 sit at -30 and children 6 to 11 at -130, with x and z
        // unchanged. The order of headiconlist follows the hierarchy order, and that order is the
        // index used to pair slots with saved cats.
        foreach (Transform child1 in Parent) {
            child1.localPosition = new Vector3(child1.localPosition.x, starty - 100 * (num / 6), child1.localPosition.z);
            num++;
            headiconlist.Add(child1.GetComponent<UISprite>());
            child1.GetComponent<TVBtn>().isScrollViewBTN = true;
            child1.GetComponent<TVBtn>().canEndToEnd = false;
            // Each icon, like CloseBtn2 below, reports to the same OnClick as the main panel.
            child1.GetComponent<UIEventListener>().onClick += OnClick;
        }
        ChooseCatPhotoPanel.FindChild("CloseBtn2").GetComponent<UIEventListener>().onClick += OnClick;
    }

    void inputonchange() {
        //禁止输入空格和换行
        string str = inputbtn.GetComponent<UIInput>().value;
        str = str.Replace("\n", string.Empty);
        str = str.Replace("\r", string.Empty);
        str = str.Replace(" ", string.Empty);
        inputbtn.GetComponent<UIInput>().value = str;
    }

    public void oninputbtn() {
        // Returns early while the panel is missing or hidden; otherwise it keeps isopenInput equal
        // to the field's focus state.
        if (GetInstance().transform == null || GetInstance().transform.gameObject.activeInHierarchy == false) {
            return;
        }
        if (isopenInput != inputbtn.GetComponent<UIInput>().isSelected) {
            isopenInput = inputbtn.GetComponent<UIInput>().isSelected;
        }
    }

    public void onGetkey(ControlUITV.enterKey key) {
        // Back or Enter ends text entry: focus drops, the on-screen key UI is hidden, and remote
        // selection moves to the exchange button so the user can submit next.
        if (key == ControlUITV.enterKey.Back || key == ControlUITV.enterKey.Enter) {
            inputbtn.GetComponent<UIInput>().isSelected = false;
            GetInstance().transform.GetComponent<ControlUITV>().SetOutKeyUI(false, null);
            transform.GetComponent<ControlUITV>().ChangeChooseBtn(exchangeBtn.transform.GetComponent<TVBtn>());
        }
    }

    public void tvonclick(object obj) {
        // Clears the field only when it is first selected, so each entry starts empty; a press
        // while it is already selected changes nothing.
        if (inputbtn.GetComponent<UIInput>().isSelected == false) {
            inputbtn.GetComponent<UIInput>().value = null;
            inputbtn.GetComponent<UIInput>().isSelected = true;
        }
    }

    //刷新音乐音效
    public void RetSoundMusic() {
        // A stored value of 1 counts as on; any other value shows the off sprite and label.
        if (DataManager.GetInstance().GetSoundOn() == 1) {
            soundbtn.spriteName = "chongzhi";
            soundbtn.transform.FindChild("Label").GetComponent<UILabel>().text = "已开启";
        } else {
            soundbtn.spriteName = "anniou";
            soundbtn.transform.FindChild("Label").GetComponent<UILabel>().text = "已关闭";
        }
        if (DataManager.GetInstance().GetMusicOn() == 1) {
            musicbtn.spriteName = "chongzhi";
            musicbtn.transform.FindChild("Label").GetComponent<UILabel>().text = "已开启";
        } else {
            musicbtn.spriteName = "anniou";
            musicbtn.transform.FindChild("Label").GetComponent<UILabel>().text = "已关闭";
        }
        SoundManager.openBackgroundMusic = (DataManager.GetInstance().GetSoundOn() == 1);
        SoundManager.openGameSound = (DataManager.GetInstance().GetMusicOn() == 1);
        SoundManager.GetInstance().SetPlayBackgroundMusic(SoundManager.openBackgroundMusic);
    }

    //刷新显示
    public void RefShow() {
        RetSoundMusic();
        // The head icon is stored as a sprite name, the same string that showList compares with
        // CatInfo.image.
        transform.FindChild("move/headicon").GetComponent<UISprite>().spriteName = DataManager.GetInstance().catsavedata.account.headicon;
        transform.FindChild("move/userID").GetComponent<UILabel>().text = "帐号ID:" + DataManager.GetInstance().catsavedata.account.userid;
    }

    void showList() {
        if (ChooseCatPhotoPanel == null) {
            InitChooseCatPanel();
        }
        ChooseCatPhotoPanel.gameObject.SetActive(true);

        // Slot i takes its look from catssave[i]: adopted cats (lv > 0) show their image in white,
        // with the check mark only on the current head icon; cats with lv 0 that have appeared
        // show greyed out; the rest show a placeholder sprite. Because slots and saves are paired
        // by index, catssave needs at least as many entries as headiconlist.
        for (int i = 0; i < headiconlist.Count; i++) {
            List<CatSave> catssave = DataManager.GetInstance().catsavedata.catssave;
            CatInfo catinfo = DataManager.GetInstance().GetCat(catssave[i].id);
            if (catssave[i].lv > 0) {
                headiconlist[i].spriteName = catinfo.image;
                headiconlist[i].color = Color.white;

                if (DataManager.GetInstance().catsavedata.account.headicon == catinfo.image) {
                    headiconlist[i].transform.FindChild("duihao").gameObject.SetActive(true);
                } else {
                    headiconlist[i].transform.FindChild("duihao").gameObject.SetActive(false);
                }
            } else {
                headiconlist[i].transform.FindChild("duihao").gameObject.SetActive(false);
                if (catssave[i].appear) {
                    headiconlist[i].spriteName = catinfo.image;
                    headiconlist[i].color = Color.grey;
                } else {
                    headiconlist[i].spriteName = "jingqingqidai";
                }
            }
        }
    }

    void OnClick(GameObject obj) {
        if (ChooseCatPhotoPanel != null && ChooseCatPhotoPanel.gameObject.activeSelf) {
            // num is 1-based, so clicking the third icon reads catssave[2]; a slot number larger
            // than the save count ignores the click. Only an adopted cat can become the head icon,
            // after which AccountPanel, the chooser and this panel all refresh.
            int num = 1;
            foreach (UISprite item in headiconlist) {
                if (obj == item.gameObject) {
                    if (DataManager.GetInstance().catsavedata.catssave.Count < num) {
                        return;
                    }
                    CatSave catsave = DataManager.GetInstance().catsavedata.catssave[num - 1];
                    CatInfo catinfo = DataManager.GetInstance().GetCat(catsave.id);
                    if (catsave.lv > 0) {
                        DataManager.GetInstance().SetHeadName(catinfo.image);
                        AccountPanel.GetInstance().RefHeadIcon();
                        showList();
                        RefShow();
                    } else {
                        NoticePanel.GetInstance().Notice01("尚未领养");
                    }
                    break;
                }
                num++;
            }
        }
        // CloseBtn hides the panel and removes it from ControlUITV navigation.
        if (obj.name == "CloseBtn") {
            Show(false);

            UIControl.GetInstance().ClosePanelUITV(GetInstance().transform.gameObject);
        }
        if (obj.name == "CloseBtn2") {
            if (ChooseCatPhotoPanel != null) {
                // The chooser is destroyed and its field cleared, so InitChooseCatPanel builds a
                // fresh one next time.
                ChooseCatPhotoPanel.gameObject.SetActive(false);
                UIControl.GetInstance().ClosePanelUITV(ChooseCatPhotoPanel.gameObject);
                UnityEngine.Object.Destroy(ChooseCatPhotoPanel.gameObject);
                ChooseCatPhotoPanel = null;
            }
        }
        if (obj.name == "ChangeBtn") {
            if (ChooseCatPhotoPanel == null) {
                InitChooseCatPanel();
            }
            // showList would also build the chooser if it were missing; it is then registered for
            // TV navigation.
            showList();
            UIControl.GetInstance().AddPanelUITV(ChooseCatPhotoPanel.gameObject, null);
        }


        if (obj.name == "SoundBtn") {
            // After DataManager updates the stored flag, RetSoundMusic redraws both buttons and
            // reapplies the SoundManager settings.
            DataManager.GetInstance().SetSoundOn();
            this.RetSoundMusic();
        }
        if (obj.name == "MusicBtn") {
            DataManager.GetInstance().SetMusicOn();
            RetSoundMusic();
        }
        if (obj.name == "Btn") {
            // The exchange button checks two reserved strings, which switch PayPanel's test item
            // and return. Text containing "getphpdata#" uses the part after the first '#' as a
            // user ID and returns: "getphpdata#42" requests 42, while a non-number or
            // "getphpdata#" alone requests 0 because TryParse leaves 0.
            inputbtn.GetComponent<UIInput>().value = inputbtn.GetComponent<UIInput>().value.Replace("\n", string.Empty);           
            Debug.Log("inputbtn.GetComponent<UIInput>().value !!!!!!!! " + inputbtn.GetComponent<UIInput>().value);
            string str = inputbtn.GetComponent<UIInput>().value;
            if (!string.IsNullOrEmpty(str)) {
                if (str == "paytestopen") {
                    Debug.Log("开启支付测试");
                    PayPanel.GetInstance().setPayTestItem(true);
                    return;
                } else if (str == "paytestclose") {
                    Debug.Log("关闭支付测试");
                    PayPanel.GetInstance().setPayTestItem(false);
                    return;
                }else if(str.Contains("getphpdata#"))
                {   //获取指定id的服务器数据
                    string[] strlist = str.Split(new char[] { '#' });
                    if (strlist.Length > 1)
                    {
                        int aimUserid = 0;
                        int.TryParse(strlist[1],out aimUserid);
                        Debug.Log("getphpdata for userid:" + aimUserid);
                        RequestForPHP.GetInstance().GetDataForPHP(aimUserid);
                        return;
                    }
                }
            }
            // Any other non-empty text is sent as a code to requestFunction; empty text shows a
            // prompt instead.
            if (string.IsNullOrEmpty(str)) {
                NoticePanel.GetInstance().Notice01("请输入激活码");
            } else {
                requestFunction.GetInstance().ExchangeCode(str);
            }
        }
    }
}
