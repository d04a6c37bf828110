/*
 * Drives the pre-battle screen for one stage. The `Init` method runs once: it builds the prefab
 * under the match panel, caches every widget, and routes every button to `OnClick`. `Refresh` then
 * fills the screen for a given `FightLevelInfo`. It shows stars from the save data and the
 * difficulty and personality labels, lays out the rewards through `refreshreward`, computes both
 * team totals in `refreshbattleMember`, and sets the sweep button's state. The `cleancount` and
 * `resetcleancount` fields are cached by `Refresh` and later read by `OnClick`. Any action that
 * changes attempt counts calls `Refresh` again so the labels and the cached values stay in step
 * with the save data.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Reached through `GetInstance()`, never placed in the scene, so `transform` stays null until
/// `Init` instantiates the prefab.
/// </summary>
public class MatchReadyPanel : PanelBase
{
    public bool hasInit = false;
    public FightLevelInfo fightlevelinfo;
    /// <summary>
    /// One entry per star child "1" to "4"; `SetStar` lights the first N of them.
    /// </summary>
    private GameObject[] starLight = new GameObject[4];
    private GameObject rulepanel;
    private GameObject cleanPanel;
    /// <summary>
    /// Cat models spawned from the shared pool; they are kept here so the next `RefreshFightMember`
    /// can return them to the pool before spawning again.
    /// </summary>
    private List<GameObject> fightCats = new List<GameObject>();
    /// <summary>
    /// World positions Pos1 to Pos5, indexed the same way as the team slots from `getMyCats()`.
    /// </summary>
    private List<Transform> catpos = new List<Transform>();
    /// <summary>
    /// Four fixed reward slots (item01 to item04); at most four rewards can ever be shown.
    /// </summary>
    private List<itemRewardPanel> itemList = new List<itemRewardPanel>();
    private UISprite cleanBtnSprite;
    private UILabel costLabel;
    private UILabel cleancountLabel;
    private UILabel resetcleancountLabel;
    /// <summary>
    /// Resets already used today for this stage, read in `Refresh`; it sets the purchase price and
    /// is checked against the VIP allowance in the YesBtn branch.
    /// </summary>
    private int resetcleancount;
    /// <summary>
    /// Remaining challenge attempts for this stage, read in `Refresh`; `StartBtn` needs it above
    /// zero and the sweep pays out this many runs.
    /// </summary>
    private int cleancount;
    private UILabel levelnameLabel;
    private UILabel membermoetotal;
    private UILabel themmembermoetotal;
    private UILabel selfPersonalLabel;
    private UILabel selfpersonalValueLabel;
    private UILabel themPersonalLabel;
    private UILabel thempersonalValueLabel;
    private UILabel personalLabel;
    private UILabel nanduLabel;
    /// <summary>
    /// Five own-team slots, each a Cat01 to Cat05 child: background sprite, quality frame, icon and
    /// level label share the index.
    /// </summary>
    private UISprite[] membericonSprite = new UISprite[5];
    private UISprite[] membericonBGSprite = new UISprite[5];
    private UISprite[] memberqualitySprite = new UISprite[5];
    private UILabel[] memberlvLabel = new UILabel[5];

    private UISprite[] themmembericonSprite = new UISprite[5];
    private UISprite[] themmembericonBGSprite = new UISprite[5];
    private UISprite[] themmemberqualitySprite = new UISprite[5];
    private UILabel[] themmemberlvLabel = new UILabel[5];

    private static MatchReadyPanel _instance;
    /// <summary>
    /// Lazily creates the single instance; repeat calls return the same object.
    /// </summary>
    public static MatchReadyPanel GetInstance()
    {
        if (_instance == null)
        {
            _instance = new MatchReadyPanel();
        }
        return _instance;
    }
    /// <summary>
    /// Must run after the match panel exists; if its transform is null this returns before
    /// `hasInit` is set, so a later call can try again.
    /// </summary>
    public void Init()
    {
        Debug.Log("MatchReadyPanel ~~~~~~~~~~~~ init");
        if (MatchPanel.GetInstance().transform == null)
        {
            return;
        }
        // `hasInit` makes the body run once; running it twice would add every click handler a
        // second time and each click would then fire twice.
        if (hasInit == false)
        {
            hasInit = true;
        }
        else
        {
            return;
        }

        if (transform == null)
        {
            // A leftover clone is destroyed first so that only one copy of the panel lives under
            // the parent.
            Transform parent = MatchPanel.GetInstance().transform;
            if (parent.FindChild("MatchReadyPanel(Clone)"))
            {
                UnityEngine.Object.Destroy(parent.FindChild("MatchReadyPanel(Clone)").gameObject);
            }
            GameObject prefab = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/UI/MatchPanel/MatchReadyPanel"), parent) as GameObject;
            // The panel sits at z -2000 and is scaled to 0.9 inside the match panel.
            prefab.transform.localPosition = new Vector3(-56, -5, -2000);
            prefab.transform.localScale = new Vector3(0.9f, 0.9f, 1);
            transform = prefab.transform;
        }
        // Each slot wraps one child item01 to item04; the loop count must match the number of
        // children in the prefab.
        itemList.Clear();
        for (int i = 0; i < 4; i++)
        {
            itemRewardPanel _item = new itemRewardPanel();
            _item.Init(transform.FindChild("Items").FindChild("item0" + (i + 1)));
            itemList.Add(_item);
        }

        rulepanel = transform.FindChild("RulePanel").gameObject;
        cleanPanel = transform.FindChild("CleanPanel").gameObject;
        resetcleancountLabel = cleanPanel.transform.FindChild("resetcleancount").GetComponent<UILabel>();
        costLabel = cleanPanel.transform.FindChild("cost").FindChild("Label").GetComponent<UILabel>();

        // Every button sends its click to the same `OnClick`, which tells them apart by GameObject
        // name, so renaming a prefab child breaks its action.
        cleanPanel.transform.FindChild("YesBtn").GetComponent<UIEventListener>().onClick += OnClick;
        cleanPanel.transform.FindChild("NoBtn").GetComponent<UIEventListener>().onClick += OnClick;
        rulepanel.transform.FindChild("CloseBtn2").GetComponent<UIEventListener>().onClick += OnClick;
        transform.FindChild("RuleBtn").GetComponent<UIEventListener>().onClick += OnClick;
        transform.FindChild("CloseBtn").GetComponent<UIEventListener>().onClick += OnClick;
        transform.FindChild("ChangeBtn").GetComponent<UIEventListener>().onClick += OnClick;
        transform.FindChild("StartBtn").GetComponent<UIEventListener>().onClick += OnClick;
        transform.FindChild("CleanBtn").GetComponent<UIEventListener>().onClick += OnClick;
        cleanBtnSprite = transform.FindChild("CleanBtn").GetComponent<UISprite>();
        cleancountLabel = transform.FindChild("CleanBtn").FindChild("cleancount").GetComponent<UILabel>();

        for (int i = 1; i <= 4; i++)
        {
            starLight[i - 1] = transform.FindChild("starlight").FindChild(i + "").gameObject;
        }
        catpos.Clear();
        for (int i = 1; i <= 5; i++)
        {
            catpos.Add(transform.FindChild("Cats").FindChild("Pos" + i));
        }
        Transform selfObj = transform.FindChild("Self");
        Transform themObj = transform.FindChild("Them");
        selfPersonalLabel = selfObj.FindChild("personal").GetComponent<UILabel>();
        selfpersonalValueLabel = selfObj.FindChild("personalvalue").GetComponent<UILabel>();
        themPersonalLabel = themObj.FindChild("personal").GetComponent<UILabel>();
        thempersonalValueLabel = themObj.FindChild("personalvalue").GetComponent<UILabel>();
        // The same index i fills both teams, so the Self and Them sides must each have children
        // Cat01 to Cat05.
        for (int i = 1; i <= membericonSprite.Length; i++)
        {
            Transform catObj = selfObj.FindChild("Cat0" + i);
            membericonBGSprite[i - 1] = catObj.GetComponent<UISprite>();
            memberqualitySprite[i - 1] = catObj.FindChild("Sprite").GetComponent<UISprite>();
            membericonSprite[i - 1] = catObj.FindChild("icon").GetComponent<UISprite>();
            memberlvLabel[i - 1] = catObj.FindChild("lvLabel").GetComponent<UILabel>();

            catObj = themObj.FindChild("Cat0" + i);
            themmembericonBGSprite[i - 1] = catObj.GetComponent<UISprite>();
            themmemberqualitySprite[i - 1] = catObj.FindChild("Sprite").GetComponent<UISprite>();
            themmembericonSprite[i - 1] = catObj.FindChild("icon").GetComponent<UISprite>();
            themmemberlvLabel[i - 1] = catObj.FindChild("lvLabel").GetComponent<UILabel>();
        }
        membermoetotal = transform.FindChild("Self").FindChild("moe").FindChild("Label").GetComponent<UILabel>();
        themmembermoetotal = transform.FindChild("Them").FindChild("moe").FindChild("Label").GetComponent<UILabel>();
        nanduLabel = transform.FindChild("Background").FindChild("nandu").GetComponent<UILabel>();
        levelnameLabel = transform.FindChild("levelname").GetComponent<UILabel>();
        personalLabel = transform.FindChild("personal").GetComponent<UILabel>();

    }

    /// <summary>
    /// Opening the panel initializes it on first use; hiding never triggers `Init`.
    /// </summary>
    public override void Show(bool b)
    {
        if (b)
        {
            if (hasInit == false)
            {
                Init();
            }
        }
        base.Show(b);
    }

    /// <summary>
    /// Only "StartBtn" is handled; any other name does nothing.
    /// </summary>
    public void uitvSelectBtn(string btn)
    {
        if (btn == "StartBtn")
        {
            transform.GetComponent<ControlUITV>().ChangeChooseBtn(transform.FindChild("StartBtn").GetComponent<TVBtn>());
        }
    }

    /// <summary>
    /// Does nothing before `Init` or without a transform. Pooled models from the last call are
    /// despawned first, then one model is spawned per non-empty slot among the first five of
    /// `getMyCats()`. That list must hold at least five entries.
    /// </summary>
    public void RefreshFightMember()
    {
        if (hasInit == false)
        {
            return;
        }
        if (transform == null)
        {
            return;
        }
        foreach (GameObject _go in fightCats)
        {
            if (OutSide.GetInstance().pool.IsSpawned(_go.transform))
            {
                OutSide.GetInstance().pool.Despawn(_go.transform);
            }
        }
        fightCats.Clear();
        List<CatSave> cats = DataManager.GetInstance().getMyCats();
        for (int i = 0; i < 5; i++)
        {
            if (cats[i].id != 0)
            {
                Transform _obj = OutSide.GetInstance().pool.Spawn("Cat0" + cats[i].id);
                _obj.position = catpos[i].position;
                _obj.parent = transform;
                // The -1 on x mirrors the model horizontally, and the factor 80 scales it up to
                // the UI's units.
                _obj.localScale = new Vector3(-1f, 1f, 1f) * 80;
                SkeletonAnimation thisSkeletonAnimation = _obj.FindChild("Skeleton").GetComponent<SkeletonAnimation>();
                thisSkeletonAnimation.GetComponent<Renderer>().sortingOrder = 2;
                fightCats.Add(_obj.gameObject);
            }
        }
        // Writes `getMoeTotal()`; `refreshbattleMember` later overwrites this same label with its
        // own computed total.
        membermoetotal.text = DataManager.GetInstance().getMoeTotal() + "";
    }

    /// <summary>
    /// The main entry point for a stage; it initializes on demand and hides the level list.
    /// </summary>
    public void Refresh(FightLevelInfo info)
    {
        if (hasInit == false)
        {
            Init();
        }
        MatchPanel.GetInstance().levelspanel.SetActive(false);
        // The panel is registered for TV navigation and focus goes to StartBtn only when it is
        // opening and no guide is running. Refreshes of a panel that is already open leave focus
        // unchanged.
        if (GetInstance().transform.gameObject.activeSelf == false && GameManager.isGuding == false)
        {
            Show(true);
            UIControl.GetInstance().AddPanelUITV(GetInstance().transform.gameObject);
            uitvSelectBtn("StartBtn");
        }
        fightlevelinfo = info;
        levelnameLabel.text = info.name;
        FightLevelSave _save = DataManager.GetInstance().getFightLevelSave(info.id);
        // Stars come from the save's `lv`, while the difficulty text below comes from the stage's
        // own `lv`.
        SetStar(_save.lv);
        // Only values 1 to 4 are mapped; any other value leaves the previous text in place.
        switch (info.lv)
        {
            case 1:
                nanduLabel.text = "简单";
                break;
            case 2:
                nanduLabel.text = "普通";
                break;
            case 3:
                nanduLabel.text = "困难";
                break;
            case 4:
                nanduLabel.text = "大师";
                break;
        }
        // Both sides' captions and the centre label share one text and one colour. The RANDOM case
        // takes the NONE colour, and the fight resolves RANDOM to a real value only in `StartBtn`.
        switch (fightlevelinfo.personality)
        {
            case Personality.BEAUTIFUL:
                themPersonalLabel.text = selfPersonalLabel.text = "美丽:";
                personalLabel.text = "美丽";
                personalLabel.color = themPersonalLabel.color = selfPersonalLabel.color = GameManager.GetPersonalityColor32(Personality.BEAUTIFUL);
                break;
            case Personality.CLEVER:
                themPersonalLabel.text = selfPersonalLabel.text = "聪明:";
                personalLabel.text = "聪明";
                personalLabel.color = themPersonalLabel.color = selfPersonalLabel.color = GameManager.GetPersonalityColor32(Personality.CLEVER);
                break;
            case Personality.CUTE:
                themPersonalLabel.text = selfPersonalLabel.text = "可爱:";
                personalLabel.text = "可爱";
                personalLabel.color = themPersonalLabel.color = selfPersonalLabel.color = GameManager.GetPersonalityColor32(Personality.CUTE);
                break;
            case Personality.HANDSOME:
                themPersonalLabel.text = selfPersonalLabel.text = "帅气:";
                personalLabel.text = "帅气";
                personalLabel.color = themPersonalLabel.color = selfPersonalLabel.color = GameManager.GetPersonalityColor32(Personality.HANDSOME);
                break;
            case Personality.MEEK:
                themPersonalLabel.text = selfPersonalLabel.text = "温顺:";
                personalLabel.text = "温顺";
                personalLabel.color = themPersonalLabel.color = selfPersonalLabel.color = GameManager.GetPersonalityColor32(Personality.MEEK);
                break;
            case Personality.RANDOM:
                themPersonalLabel.text = selfPersonalLabel.text = "错误:";
                personalLabel.text = "错误";
                personalLabel.color = themPersonalLabel.color = selfPersonalLabel.color = GameManager.GetPersonalityColor32(Personality.NONE);
                break;
        }
        // Your side's value is computed from the personality alone, while the enemy's takes the
        // whole level info.
        selfpersonalValueLabel.text = DataManager.GetInstance().getOnePerMoeTotal(info.personality) + "";
        thempersonalValueLabel.text = DataManager.GetInstance().getOnePerMoeTotal(info) + "";


        refreshreward(info.dropList);
        refreshbattleMember();

        // (id - 1) / 10 + 1 groups stages in tens: ids 1 to 10 give 1, 11 to 20 give 2, and id 23
        // gives 22 / 10 + 1 = 3. The same expression is used for every clean-count read and write.
        cleancount = DataManager.GetInstance().getCleanCount((info.id - 1) / 10 + 1, info.id);
        resetcleancount = DataManager.GetInstance().getResetCleanCount((info.id - 1) / 10 + 1, info.id);
        // The "/5" matches the 5 attempts restored by a reset in the YesBtn branch.
        cleancountLabel.text = "挑战次数" + cleancount + "/5";
        resetcleancountLabel.text = "今日已重置次数:" + resetcleancount + "/" + VIPData.GetInstance().GetResetCleanCurrent();
        // The price is looked up from the number of resets already used, so each reset can cost a
        // different amount.
        costLabel.text = "X" + GameManager.GetBuyCleanCountPrice(resetcleancount);

        cleancountLabel.gameObject.SetActive(true);
        // The button has three states. With no attempts left it becomes the reset button
        // ("anniu_1"). With attempts left on a stage not at save level 4 it is sweep sprite
        // "anniu_3" with the count hidden. On a mastered stage it is sweep sprite "anniu_2" with
        // the count shown.
        if (cleancount == 0)
        {
            cleanBtnSprite.spriteName = "anniu_1";
            cleanBtnSprite.transform.FindChild("Label").GetComponent<UILabel>().text = "重置";
        }
        else
        {
            if (_save.lv != 4)
            {
                cleancountLabel.gameObject.SetActive(false);
                cleanBtnSprite.spriteName = "anniu_3";
                cleanBtnSprite.transform.FindChild("Label").GetComponent<UILabel>().text = "扫荡";
            }
            else
            {
                cleanBtnSprite.spriteName = "anniu_2";
                cleanBtnSprite.transform.FindChild("Label").GetComponent<UILabel>().text = "扫荡";     
            }
        }
        
    }

    /// <summary>
    /// `Show(true)` runs here as well, so calling this alone also opens the panel.
    /// </summary>
    public void refreshreward(List<rewardInfo> info)
    {
        Show(true);

        Vector3 pos = Vector3.zero;
        // The row is shifted right so fewer rewards stay centred: 4 or more get 0, 3 get 81, 2 get
        // 123, and 1 or 0 get 189. Two rewards end at x = 123 + 259 = 382, y = -94.
        if (info.Count > 3)
        {
            pos = Vector3.right * 0;
        }
        else if (info.Count > 2)
        {
            pos = Vector3.right * 81;
        }
        else if (info.Count > 1)
        {
            pos = Vector3.right * 123;
        }
        else
        {
            pos = Vector3.right * 189;
        }
        pos += new Vector3(259, -94);
        transform.FindChild("Items").transform.localPosition = pos;
        // The loop runs over the four slots, not over the rewards, so rewards past the fourth are
        // not shown and unused slots are hidden.
        for (int i = 0; i < itemList.Count; i++)
        {
            if (i < info.Count)
            {
                nguisprite _sprite = GameManager.GetRewardTypeSprite(info[i].type, info[i].targetid);
                // Cat rewards pass true as the last argument and all other types pass false.
                if (info[i].type == RewardType.CAT)
                {
                    itemList[i].Refresh(_sprite, GameManager.GetRewardTypeName(info[i].type, info[i].targetid),
                    info[i].count, true);
                }
                else
                {
                    itemList[i].Refresh(_sprite, GameManager.GetRewardTypeName(info[i].type, info[i].targetid),
                    info[i].count, false);
                }
            }
            else
            {
                itemList[i].Show(false);
            }

        }
    }

    /// <summary>
    /// Skipped before `Init` or when no stage is set. Your team comes from the account's
    /// comma-separated battlemember string, and the enemy team comes from `getLevelCat`. Both use
    /// the same strength formula.
    /// </summary>
    public void refreshbattleMember()
    {
        if (hasInit == false)
        {
            return;
        }
        if (fightlevelinfo != null)
        {
            string battlemember = DataManager.GetInstance().catsavedata.account.battlemember;
            string[] ms = battlemember.Split(',');
            int moetotal = 0;
            // Slots are filled only when the string has at least five entries; otherwise every
            // slot keeps its old look and the total shows 0. Each entry goes through `int.Parse`,
            // which throws on text that is not a number.
            if (ms.Length >= 5)
            {
                for (int i = 0; i < ms.Length; i++)
                {
                    int id = int.Parse(ms[i]);
                    if (id != 0)
                    {
                        int moe = 0;
                        // The icon's parent is the whole Cat0N slot, so this line shows or hides
                        // the entire slot.
                        membericonSprite[i].transform.parent.gameObject.SetActive(true);
                        membericonSprite[i].color = Color.white;
                        CatInfo _catinfo = DataManager.GetInstance().GetCat(id);
                        CatSave _cat = DataManager.GetInstance().GetCatSave(id);
                        membericonSprite[i].spriteName = _catinfo.image;
                        memberlvLabel[i].text = "等级" + _cat.lv;
                        string strQuality = _catinfo.quality.ToString();
                        memberqualitySprite[i].spriteName = "level" + strQuality.ToLower();
                        memberqualitySprite[i].MakePixelPerfect();
                        memberqualitySprite[i].transform.localScale = Vector3.one * 0.8f;
                        membericonBGSprite[i].spriteName = strQuality;
                        // Each stat adds its base value, plus floor(growth × moeLvAdd × (lv - 1)),
                        // plus the cat's own bonus; at level 1 the growth term is 0. For example,
                        // bases {10, 20}, growth {2, 3}, bonus 0, level 3 and a moeLvAdd of 1 give
                        // 14 + 26 = 40.
                        for (int j = 0; j < _catinfo.startmoe.Count; j++)
                        {
                            moe += _catinfo.startmoe[j] + Mathf.FloorToInt(_catinfo.updatemoe[j] * GameManager.moeLvAdd * (_cat.lv - 1)) + _cat.add[j];
                        }
                        CatFriendShip thisFriendShip = DataManager.GetInstance().GetCatFriendShip(_catinfo, _cat.friendshiplevel);
                        // The friendship percent scales the sum, rounding down: 40 with addpercent
                        // 50 gives floor(40 × 1.5) = 60. The skill bonus is added after this step
                        // and is not scaled.
                        moe = Mathf.FloorToInt(moe * (1 + thisFriendShip.addpercent * 0.01f));
                        moetotal += moe;
                        moetotal += DataManager.GetInstance().getMoeByCatSkill(_cat, _catinfo);
                    }
                    else
                    {
                        membericonSprite[i].transform.parent.gameObject.SetActive(false);
                    }
                }
            }
            // The multiplier applies once to the whole team sum, after every cat has been added.
            moetotal *= GameManager.moeTotalAdd;
            membermoetotal.text = moetotal + "";

            moetotal = 0;
            List<CatSave> themcats = DataManager.GetInstance().getLevelCat(fightlevelinfo);
            for (int i = 0; i < 5; i++)
            {
                // An enemy slot is shown only when it has a cat id and a level above 0; the
                // CatSave from `getLevelCat` is used directly instead of the player's save.
                if (themcats[i].id != 0 && themcats[i].lv > 0)
                {
                    int moe = 0;
                    themmembericonSprite[i].transform.parent.gameObject.SetActive(true);
                    themmembericonSprite[i].color = Color.white;
                    CatInfo _catinfo = DataManager.GetInstance().GetCat(themcats[i].id);
                    CatSave _cat = themcats[i];
                    themmembericonSprite[i].spriteName = _catinfo.image;
                    themmemberlvLabel[i].text = "等级" + _cat.lv;
                    string strQuality = _catinfo.quality.ToString();
                    themmemberqualitySprite[i].spriteName = "level" + strQuality.ToLower();
                    themmemberqualitySprite[i].MakePixelPerfect();
                    themmemberqualitySprite[i].transform.localScale = Vector3.one * 0.8f;
                    themmembericonBGSprite[i].spriteName = strQuality;
                    for (int j = 0; j < _catinfo.startmoe.Count; j++)
                    {
                        moe += _catinfo.startmoe[j] + Mathf.FloorToInt(_catinfo.updatemoe[j] * GameManager.moeLvAdd * (_cat.lv - 1)) + _cat.add[j];
                    }
                    CatFriendShip thisFriendShip = DataManager.GetInstance().GetCatFriendShip(_catinfo, _cat.friendshiplevel);
                    moe = Mathf.FloorToInt(moe * (1 + thisFriendShip.addpercent * 0.01f));
                    moetotal += moe;
                    moetotal += DataManager.GetInstance().getMoeByCatSkill(_cat, _catinfo);
                }
                else
                {
                    themmembericonSprite[i].transform.parent.gameObject.SetActive(false);
                }
            }
            moetotal *= GameManager.moeTotalAdd;
            themmembermoetotal.text = moetotal + "";
        }
    }

    /// <summary>
    /// A count of 4 or more lights all stars, and 0 or less lights none.
    /// </summary>
    private void SetStar(int count)
    {
        for (int i = 0; i < starLight.Length; i++)
        {
            if (i < count)
            {
                starLight[i].SetActive(true);
            }
            else
            {
                starLight[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// One handler serves every button and checks the clicked object's name against each case in
    /// turn.
    /// </summary>
    private void OnClick(GameObject obj)
    {
        if (obj.name == "CleanBtn")
        {
            FightLevelSave _save = DataManager.GetInstance().getFightLevelSave(fightlevelinfo.id);
            // Sweeping needs the stage at save level 4, unless test mode is on.
            if (_save.lv < 4 && GameManager.testmode == false)
            {
                NoticePanel.GetInstance().Notice01("通过大师难度后开启");
            }
            else
            {
                if (cleancount > 0)
                {
                    // All remaining attempts are paid out in one sweep (5 in test mode), and the
                    // count is then set to 0, not reduced by one. `Refresh` re-reads it so the
                    // button turns into the reset state.
                    List<rewardInfo> _rewards = DataManager.GetInstance().getCleanReward(fightlevelinfo, GameManager.testmode ? 5 : cleancount);
                    foreach (rewardInfo _one in _rewards)
                    {
                        DataManager.GetInstance().GetReward(_one.type, _one.targetid, _one.count);
                    }
                    NoticeRewardPanel.GetInstance().refresh(_rewards, "扫荡奖励");
                    DataManager.GetInstance().setCleanCount((fightlevelinfo.id - 1) / 10 + 1, fightlevelinfo.id, 0);
                    Refresh(fightlevelinfo);
                }
                else if (VIPData.GetInstance().GetResetCleanCurrent() > 0)
                {
                    cleanPanel.SetActive(true);
                    UIControl.GetInstance().AddPanelUITV(cleanPanel);
                }
                else
                {
                    NoticePanel.GetInstance().Notice01("VIP1开启扫荡重置功能");   
                }
            }
        }

        if (obj.name == "YesBtn")
        {
            // Once the day's resets reach the VIP allowance, only a message is shown. Accounts
            // below VIP 15 get the variant that suggests raising the VIP level.
            if (resetcleancount >= VIPData.GetInstance().GetResetCleanCurrent() && GameManager.testmode == false)
            {
                if (DataManager.GetInstance().catsavedata.account.vip < 15)
                {
                    NoticePanel.GetInstance().Notice01("今日重置次数已达上限,提升VIP等级可增加次数");
                }
                else
                {
                    NoticePanel.GetInstance().Notice01("今日重置次数已达上限");
                }
                
            }
            else if (GameManager.IsMoneyEnough(CostType.GOLDFISH, GameManager.GetBuyCleanCountPrice(resetcleancount), true))
            {
                // A paid reset restores 5 attempts and adds one to the reset count. `Refresh` runs
                // before the dialog closes, so the new price and counts are already on screen.
                DataManager.GetInstance().setCleanCount((fightlevelinfo.id - 1) / 10 + 1, fightlevelinfo.id, 5);
                DataManager.GetInstance().setResetCleanCount((fightlevelinfo.id - 1) / 10 + 1, fightlevelinfo.id, resetcleancount + 1);
                Refresh(fightlevelinfo);
                NoticePanel.GetInstance().Notice01("重置挑战次数成功");
                cleanPanel.SetActive(false);
                UIControl.GetInstance().ClosePanelUITV(cleanPanel);
            }
            else
            {
                NoticePanel.GetInstance().Notice01("金鱼干不足");
            }
        }
        if (obj.name == "NoBtn")
        {
            cleanPanel.SetActive(false);
            UIControl.GetInstance().ClosePanelUITV(cleanPanel);
        }
        if (obj.name == "ResetCleanBtn")
        {
            
        }
        if (obj.name == "CloseBtn")
        {
            // Closing brings back the level list and refreshes its buttons before this panel hides
            // and leaves TV navigation.
            MatchPanel.GetInstance().levelspanel.SetActive(true);
            MatchPanel.GetInstance().RefreshBtnState();
            Show(false);
            UIControl.GetInstance().ClosePanelUITV(GetInstance().transform.gameObject);
        }
        if (obj.name == "RuleBtn")
        {
            rulepanel.SetActive(true);
            UIControl.GetInstance().AddPanelUITV(rulepanel);
        }
        if (obj.name == "CloseBtn2")
        {
            rulepanel.SetActive(false);
            UIControl.GetInstance().ClosePanelUITV(rulepanel);
        }

        if (obj.name == "ChangeBtn")
        {
            CatListPanel.GetInstance().Show(true);
            // Opens the cat list on tab 0 and moves TV focus to its button index 1.
            CatListPanel.GetInstance().OpenPanel(0);
            UIControl.GetInstance().AddPanelUITV(CatListPanel.GetInstance().transform.gameObject);
            CatListPanel.GetInstance().transform.GetComponent<ControlUITV>().DefaultUITV.ChangeChooseBtn(1);
        }
        if (obj.name == "StartBtn")
        {
            // A stage id of 0 is treated as missing level data and only logs an error.
            if (fightlevelinfo.id != 0)
            {
                if (cleancount > 0)
                {
                    if (DataManager.GetInstance().getMyCatsCount() > 0)
                    {
                        List<CatSave> thecats = DataManager.GetInstance().getLevelCat(fightlevelinfo);
                        Personality pernow = fightlevelinfo.personality;
                        if (pernow == Personality.RANDOM)
                        {
                            // `Random.Range` with int arguments excludes the upper bound, so this
                            // picks a value from 1 to 5 and casts it to `Personality`.
                            pernow = (Personality)Random.Range(1, 6);
                        }
                        Battle.GetInstance().StartFight(DataManager.GetInstance().getMyCats(), thecats, pernow, fightlevelinfo);
                        FightLevelSave _save = DataManager.GetInstance().getFightLevelSave(fightlevelinfo.id);
                        // The save level is read after the fight starts. An attempt is used only
                        // when that level is above 3; lower stages still need `cleancount` above 0
                        // to start, but do not use it up.
                        if (_save.lv > 3)
                        {
                            DataManager.GetInstance().setCleanCount((fightlevelinfo.id - 1) / 10 + 1, fightlevelinfo.id, cleancount - 1);
                        }
                        Refresh(fightlevelinfo);
                    }
                    else
                    {
                        NoticePanel.GetInstance().Notice01("请先在队伍上阵喵咪");
                    }
                }
                else
                {
                    NoticePanel.GetInstance().Notice01("挑战次数不足");
                }
            }
            else
            {
                Debug.LogError("关卡数据少了");
            }
        }
    }
}
