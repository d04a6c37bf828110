/*
 * Drives a four-card panel for choosing which indoor scene the house shows, and for buying scenes
 * the player does not own yet. Init finds the cards once and wires their clicks to IndoorHouse.
 * Reset and BtnRet redraw the cards from the scene data and save data in DataManager. To switch
 * scenes, IndoorHouse (for owned scenes) or YesAction (after a confirmed purchase) first copies
 * the current cat lists into the cat…cat4 fields. They then destroy and rebuild the scene through
 * House and PutCatPanel, and Check copies each old cat's need state onto the new cat with the same
 * id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChooseHousePanel : PanelBase
{
    /// <summary>
    /// Set by the first Init call; it makes later Init calls return early, and Reset does nothing
    /// until it is set.
    /// </summary>
    public bool hasInit = false;

    /// <summary>
    /// Index i holds the card object for scene i + 1. Reset, BtnRet and ShowUseLable index it
    /// directly from 0 to 3, so it must hold all four cards before any of them runs.
    /// </summary>
    private List<GameObject> chooselist = new List<GameObject>();

    #region ui
    /// <summary>
    /// GetInstance returns this static field, and OnClick reaches the panel's transform through it
    /// as well.
    /// </summary>
    private static ChooseHousePanel _instance = new ChooseHousePanel();
    public static ChooseHousePanel GetInstance()
    {
        return _instance;
    }

    /// <summary>
    /// Runs its body only once. It hooks up the close button, creates the five cat snapshot lists,
    /// collects the four cards and subscribes IndoorHouse to each card's click, then labels the
    /// cards.
    /// </summary>
    public void Init()
    {
        Debug.Log("ChooseHousePanel ~~~~~~~~  init");
        if (!hasInit)
        {
            hasInit = true;
        }
        else
        {
            return;
        }
        // Throws if no child is named CloseBtn or it lacks a UIEventListener, and the same holds
        // for each card lookup below.
        var closebtn = transform.FindChild("CloseBtn");
        closebtn.GetComponent<UIEventListener>().onClick += OnClick;

        cat = new List<HouseCat>();
        cat1 = new List<HouseCat>();
        cat2 = new List<HouseCat>();
        cat3 = new List<HouseCat>();
        cat4 = new List<HouseCat>();

        // For example, i = 0 looks up "scene01" and i = 3 looks up "scene04". Each name ends in
        // the scene number that IndoorHouse later parses back out of the clicked object.
        for (int i = 0; i < 4; i++)
        {
            chooselist.Add(transform.FindChild("scene0" + (i + 1)).gameObject);
            transform.FindChild("scene0" + (i + 1)).GetComponent<UIEventListener>().onClick += IndoorHouse;
        }

        // Must come after the loop, because BtnRet reads chooselist[0] to chooselist[3].
        BtnRet();
    }

    /// <summary>
    /// Initialises the panel the first time it is shown. Hiding it never triggers Init.
    /// </summary>
    public override void Show(bool b)
    {
        if (b && !hasInit) { Init(); }

        base.Show(b);
    }

    /// <summary>
    /// Redraws the price, lock, note, icon and name of each card from DataManager. It is called
    /// again after a purchase so that the bought card drops its price and lock.
    /// </summary>
    public void Reset()
    {
        // Before Init, chooselist is empty and the indexing below would throw.
        if (!hasInit)
        {
            return;
        }

        // Covers scenes 1 to 3 only; scene 4 is handled after the loop because its price display
        // also depends on VIP level.
        for (int i = 0; i < 3; i++)
        {
            var scene = DataManager.GetInstance().GetScene(i + 1);
            var scenesave = DataManager.GetInstance().GetSceneSave(i + 1);
            if (scenesave.hasbuy == 1)
            {
                chooselist[i].transform.FindChild("pricebg").gameObject.SetActive(false);
                chooselist[i].transform.FindChild("haveLabel").gameObject.SetActive(false);
                chooselist[i].transform.FindChild("haveLabel").GetComponent<UILabel>().text = "拥有";
                chooselist[i].transform.FindChild("lock").gameObject.SetActive(false);
            }
            else
            {
                chooselist[i].transform.FindChild("pricebg").gameObject.SetActive(true);
                chooselist[i].transform.FindChild("haveLabel").gameObject.SetActive(false);
                chooselist[i].transform.FindChild("haveLabel").GetComponent<UILabel>().text = "为拥有";
                chooselist[i].transform.FindChild("pricebg").FindChild("price").GetComponent<UILabel>().text = scene.price.ToString();
                chooselist[i].transform.FindChild("lock").gameObject.SetActive(true);
            }
            // Note, icon and name are set whether or not the scene is owned.
            chooselist[i].transform.FindChild("note").GetComponent<UILabel>().text = scene.note;
            chooselist[i].transform.FindChild("icon").GetComponent<UISprite>().spriteName = scene.image;
            chooselist[i].transform.FindChild("nameLabel").GetComponent<UILabel>().text = scene.name;

        }

        // Same layout as the loop body. The difference is that an unowned scene 4 shows its price
        // only at VIP level 8 or above, and shows a fixed text otherwise.
        var scene4 = DataManager.GetInstance().GetScene(4);
        var scenesave4 = DataManager.GetInstance().GetSceneSave(4);
        if (scenesave4.hasbuy == 1)
        {
            chooselist[3].transform.FindChild("pricebg").gameObject.SetActive(false);
            chooselist[3].transform.FindChild("haveLabel").gameObject.SetActive(false);
            chooselist[3].transform.FindChild("haveLabel").GetComponent<UILabel>().text = "拥有";
            chooselist[3].transform.FindChild("lock").gameObject.SetActive(false);
        }
        else
        {
            {
                chooselist[3].transform.FindChild("pricebg").gameObject.SetActive(true);
                chooselist[3].transform.FindChild("haveLabel").gameObject.SetActive(false);
                chooselist[3].transform.FindChild("haveLabel").GetComponent<UILabel>().text = "为拥有";
                if (DataManager.GetInstance().GetVIPLevel() >= 8)
                {
                    chooselist[3].transform.FindChild("pricebg").FindChild("price").GetComponent<UILabel>().text = scene4.price.ToString();
                }
                else
                {
                    chooselist[3].transform.FindChild("pricebg").FindChild("price").GetComponent<UILabel>().text = "VIP8解锁";
                }
                chooselist[3].transform.FindChild("lock").gameObject.SetActive(true);
            }
        }
        chooselist[3].transform.FindChild("note").GetComponent<UILabel>().text = scene4.note;
        chooselist[3].transform.FindChild("icon").GetComponent<UISprite>().spriteName = scene4.image;
        chooselist[3].transform.FindChild("nameLabel").GetComponent<UILabel>().text = scene4.name;
    }

    public void Ref()
    {

    }


    /// <summary>
    /// Click handler for the four cards. It switches to an owned scene, or starts the purchase flow
    /// for one that is not owned.
    /// </summary>
    private void IndoorHouse(GameObject obj)
    {
        var str = obj.name;
        // The card name is parsed from character 6 on, so "scene03" gives "3" and index 3. A
        // clicked object whose name does not end in an integer here would make int.Parse throw.
        var index = int.Parse(str.Substring(6));

        // Clicking the card of the scene already shown does nothing.
        if (index == DataManager.GetInstance().GetIndoorScene()) { return; }

        var ss = DataManager.GetInstance().GetSceneSave(index);
        var scene = DataManager.GetInstance().GetScene(index);

        if (ss.hasbuy == 1)
        {

            House.GetInstance().Initpos();
            House.GetInstance().havefurns.Clear();
            House.GetInstance().DelHead();


            // Takes copies of the current cat lists before anything is destroyed or cleared. The
            // copies keep references to the old HouseCat objects, which Check later reads to carry
            // feed and need state over to the rebuilt cats.
            cat.Clear();
            cat1.Clear();
            cat2.Clear();
            cat3.Clear();
            cat4.Clear();

            PutCatPanel.GetInstance().catobj.ForEach((i) => { cat.Add(i); });
            House.GetInstance().scene1cat.ForEach((o) => { cat1.Add(o); });
            House.GetInstance().scene2cat.ForEach((u) => { cat2.Add(u); });
            House.GetInstance().scene3cat.ForEach((u) => { cat3.Add(u); });
            House.GetInstance().scene4cat.ForEach((u) => { cat4.Add(u); });

            // Finds which of the four cards was clicked. The body runs for exactly one i, the one
            // whose card name matches obj.name.
            for (int i = 0; i < 4; i++)
            {
                if (obj.name == "scene0" + (i + 1))
                {
                    // Runs before SetIndoorScene, so it reads the stored indoor scene. The cats of
                    // that scene are destroyed and its list is emptied.
                    switch (DataManager.GetInstance().catsavedata.account.indoorscene)
                    {
                        case 1:
                            if (House.GetInstance().scene1cat.Count > 0)
                            {
                                for (int ctx = 0; ctx < House.GetInstance().scene1cat.Count; ctx++)
                                {
                                    UnityEngine.Object.Destroy(House.GetInstance().scene1cat[ctx].transform.gameObject);
                                }
                            }
                            House.GetInstance().scene1cat.Clear();
                            break;
                        case 2:
                            if (House.GetInstance().scene2cat.Count > 0)
                            {
                                for (int ctx = 0; ctx < House.GetInstance().scene2cat.Count; ctx++)
                                {
                                    UnityEngine.Object.Destroy(House.GetInstance().scene2cat[ctx].transform.gameObject);
                                }
                            }
                            House.GetInstance().scene2cat.Clear();
                            break;
                        case 3:
                            if (House.GetInstance().scene3cat.Count > 0)
                            {
                                for (int ctx = 0; ctx < House.GetInstance().scene3cat.Count; ctx++)
                                {
                                    UnityEngine.Object.Destroy(House.GetInstance().scene3cat[ctx].transform.gameObject);
                                }
                            }
                            House.GetInstance().scene3cat.Clear();
                            break;
                        case 4:
                            if (House.GetInstance().scene4cat.Count > 0)
                            {
                                for (int ctx = 0; ctx < House.GetInstance().scene4cat.Count; ctx++)
                                {
                                    UnityEngine.Object.Destroy(House.GetInstance().scene4cat[ctx].transform.gameObject);
                                }
                            }
                            House.GetInstance().scene4cat.Clear();
                            break;


                    }

                    // Rebuilds the house for the chosen scene first, then records it as the indoor
                    // scene, then relabels the cards so the chosen one shows as in use.
                    House.GetInstance().RefreshHouse(i + 1);
                    DataManager.GetInstance().SetIndoorScene(i + 1);

                    BtnRet();


                    // Clears the occupied-position lists of all four scenes and the placed-cat
                    // bookkeeping, so that the refresh calls below start from empty.
                    House.GetInstance().scenehaspos1.Clear();
                    House.GetInstance().scenehaspos2.Clear();
                    House.GetInstance().scenehaspos3.Clear();
                    House.GetInstance().scenehaspos4.Clear();

                    PutCatPanel.GetInstance().hascat.Clear();
                    House.GetInstance().hasVec.Clear();
                    // Destroys every cat that PutCatPanel placed, and also its need panel when
                    // hasfeed is set. The list is then cleared so that RefreshHouseCat can fill it
                    // again.
                    if (PutCatPanel.GetInstance().catobj.Count > 0)
                    {
                        for (int ctx = 0; ctx < PutCatPanel.GetInstance().catobj.Count; ctx++)
                        {
                            if (PutCatPanel.GetInstance().catobj[ctx].hasfeed)
                            {
                                UnityEngine.Object.Destroy(PutCatPanel.GetInstance().catobj[ctx].catneedpanel.transform.gameObject);
                            }
                            UnityEngine.Object.Destroy(PutCatPanel.GetInstance().catobj[ctx].transform.gameObject);
                        }
                    }
                    PutCatPanel.GetInstance().catobj.Clear();

                    // Rebuilds furniture and cats for the scene that is now current.
                    // RefreshHouseCat is expected to repopulate catobj and the sceneNcat lists
                    // that are walked next.
                    House.GetInstance().RefreshFurnitureChooseHouse();
                    House.GetInstance().RefreshHouseCat(false);
                    // Each new cat first gets its old need state through Check against the
                    // snapshots, and is then made active.
                    if (PutCatPanel.GetInstance().catobj.Count > 0)
                    {
                        for (int ctx = 0; ctx < PutCatPanel.GetInstance().catobj.Count; ctx++)
                        {
                            Check(PutCatPanel.GetInstance().catobj[ctx]);
                            PutCatPanel.GetInstance().catobj[ctx].transform.gameObject.SetActive(true);
                        }
                    }

                    // Runs after SetIndoorScene, so it reads whatever that call left in the
                    // account field. Only the matching scene's cats are checked and activated.
                    switch (DataManager.GetInstance().catsavedata.account.indoorscene)
                    {
                        case 1:
                            if (House.GetInstance().scene1cat.Count > 0)
                            {
                                for (int ctx = 0; ctx < House.GetInstance().scene1cat.Count; ctx++)
                                {
                                    Check(House.GetInstance().scene1cat[ctx]);
                                    House.GetInstance().scene1cat[ctx].transform.gameObject.SetActive(true);
                                }
                            }
                            break;
                        case 2:
                            if (House.GetInstance().scene2cat.Count > 0)
                            {
                                for (int ctx = 0; ctx < House.GetInstance().scene2cat.Count; ctx++)
                                {
                                    Check(House.GetInstance().scene2cat[ctx]);
                                    House.GetInstance().scene2cat[ctx].transform.gameObject.SetActive(true);
                                }
                            }
                            break;
                        case 3:
                            if (House.GetInstance().scene3cat.Count > 0)
                            {
                                for (int ctx = 0; ctx < House.GetInstance().scene3cat.Count; ctx++)
                                {
                                    Check(House.GetInstance().scene3cat[ctx]);
                                    House.GetInstance().scene3cat[ctx].transform.gameObject.SetActive(true);
                                }
                            }
                            break;
                        case 4:
                            if (House.GetInstance().scene4cat.Count > 0)
                            {
                                for (int ctx = 0; ctx < House.GetInstance().scene4cat.Count; ctx++)
                                {
                                    Check(House.GetInstance().scene4cat[ctx]);
                                    House.GetInstance().scene4cat[ctx].transform.gameObject.SetActive(true);
                                }
                            }
                            break;


                    }


                }
            }
            // Drops the snapshot references once the new cats have their state, so the old objects
            // are not kept alive by this panel.
            cat.Clear();
            cat1.Clear();
            cat2.Clear();
            cat3.Clear();
            cat4.Clear();
        }
        else
        {
            // The scene is not owned. Scenes 1 to 3 need only enough gold fish to buy, while scene
            // 4 also needs VIP level 8 or above.
            Debug.Log("还没有拥有此场景");
            if (index != 4)
            {
                var price = scene.price;
                // Checks affordability with the last argument false before showing the confirm
                // dialog. YesAction repeats the check with true once the player confirms.
                if (GameManager.IsMoneyEnough(CostType.GOLDFISH, price, false))
                {
                    Action<int> yes = YesAction;

                    // YesAction and the scene index are handed to the notice panel together, so a
                    // confirmation can run the purchase for this same scene.
                    NoticePanel.GetInstance().Notice04(yes, index, null, "是否确认购买", CostType.GOLDFISH, price);
                }
                else
                {
                    NoticePanel.GetInstance().Notice01("金鱼干数量不足");
                }
            }
            else
            {
                if (DataManager.GetInstance().GetVIPLevel() >= 8)
                {
                    var price = scene.price;
                    if (GameManager.IsMoneyEnough(CostType.GOLDFISH, price, false))
                    {
                        Action<int> yes = YesAction;

                        NoticePanel.GetInstance().Notice04(yes, index, null, "是否确认购买", CostType.GOLDFISH, price);
                    }
                    else
                    {
                        NoticePanel.GetInstance().Notice01("金鱼干数量不足");
                    }
                }
                else
                {
                    // Below VIP 8, scene 4 only shows a notice, and no price check or dialog
                    // happens.
                    NoticePanel.GetInstance().Notice01("VIP8 以上才能购买");
                }

            }
        }
    }

    /// <summary>
    /// Looks up hc.id in all five snapshot lists. For each match whose old cat had hasfeed set, it
    /// passes that cat's catneedtype to hc.RefNeed. No match leaves hc unchanged, and a match in
    /// several lists calls RefNeed once per match. It needs the lists from Init and the snapshot
    /// taken just before the rebuild.
    /// </summary>
    public void Check(HouseCat hc)
    {
        for (int i = 0; i < cat.Count; i++)
        {
            if (cat[i].id == hc.id)
            {
                if (cat[i].hasfeed)
                {
                    hc.RefNeed(cat[i].catneedtype);
                }
            }
        }

        for (int i = 0; i < cat1.Count; i++)
        {
            if (cat1[i].id == hc.id)
            {
                if (cat1[i].hasfeed)
                {
                    hc.RefNeed(cat1[i].catneedtype);
                }
            }
        }

        for (int i = 0; i < cat2.Count; i++)
        {
            if (cat2[i].id == hc.id)
            {
                if (cat2[i].hasfeed)
                {
                    hc.RefNeed(cat2[i].catneedtype);
                }
            }
        }

        for (int i = 0; i < cat3.Count; i++)
        {
            if (cat3[i].id == hc.id)
            {
                if (cat3[i].hasfeed)
                {
                    hc.RefNeed(cat3[i].catneedtype);
                }
            }
        }

        for (int i = 0; i < cat4.Count; i++)
        {
            if (cat4[i].id == hc.id)
            {
                if (cat4[i].hasfeed)
                {
                    hc.RefNeed(cat4[i].catneedtype);
                }
            }
        }
    }

    /// <summary>
    /// Completes a confirmed purchase. It logs the item event, checks the price with the last
    /// argument true, marks the scene as bought and redraws the cards. It then switches to the new
    /// scene the same way IndoorHouse does, matching on index instead of the card name.
    /// </summary>
    public void YesAction(int index)
    {
        DCItem.get("场景" + index, "装修", 1, "购买");
        var scene = DataManager.GetInstance().GetScene(index);
        GameManager.IsMoneyEnough(CostType.GOLDFISH, scene.price, true);

        DataManager.GetInstance().BuyScene(index);
        // Reset runs after BuyScene so that the card reads the new bought flag and hides its price
        // and lock.
        Reset();

        House.GetInstance().Initpos();
        House.GetInstance().havefurns.Clear();
        House.GetInstance().DelHead();


        // The same snapshot as in IndoorHouse: copy the lists before the current scene's cats are
        // destroyed, so Check can restore need state afterwards.
        cat.Clear();
        cat1.Clear();
        cat2.Clear();
        cat3.Clear();
        cat4.Clear();

        PutCatPanel.GetInstance().catobj.ForEach((i) => { cat.Add(i); });
        House.GetInstance().scene1cat.ForEach((o) => { cat1.Add(o); });
        House.GetInstance().scene2cat.ForEach((u) => { cat2.Add(u); });
        House.GetInstance().scene3cat.ForEach((u) => { cat3.Add(u); });
        House.GetInstance().scene4cat.ForEach((u) => { cat4.Add(u); });

        // Unlike IndoorHouse, there is no early return when index is already the current scene.
        // The loop body runs for the single i where i + 1 equals index.
        for (int i = 0; i < 4; i++)
        {
            if (index == i + 1)
            {
                switch (DataManager.GetInstance().catsavedata.account.indoorscene)
                {
                    case 1:
                        if (House.GetInstance().scene1cat.Count > 0)
                        {
                            for (int ctx = 0; ctx < House.GetInstance().scene1cat.Count; ctx++)
                            {
                                UnityEngine.Object.Destroy(House.GetInstance().scene1cat[ctx].transform.gameObject);
                            }
                        }
                        House.GetInstance().scene1cat.Clear();
                        break;
                    case 2:
                        if (House.GetInstance().scene2cat.Count > 0)
                        {
                            for (int ctx = 0; ctx < House.GetInstance().scene2cat.Count; ctx++)
                            {
                                UnityEngine.Object.Destroy(House.GetInstance().scene2cat[ctx].transform.gameObject);
                            }
                        }
                        House.GetInstance().scene2cat.Clear();
                        break;
                    case 3:
                        if (House.GetInstance().scene3cat.Count > 0)
                        {
                            for (int ctx = 0; ctx < House.GetInstance().scene3cat.Count; ctx++)
                            {
                                UnityEngine.Object.Destroy(House.GetInstance().scene3cat[ctx].transform.gameObject);
                            }
                        }
                        House.GetInstance().scene3cat.Clear();
                        break;
                    case 4:
                        if (House.GetInstance().scene4cat.Count > 0)
                        {
                            for (int ctx = 0; ctx < House.GetInstance().scene4cat.Count; ctx++)
                            {
                                UnityEngine.Object.Destroy(House.GetInstance().scene4cat[ctx].transform.gameObject);
                            }
                        }
                        House.GetInstance().scene4cat.Clear();
                        break;


                }

                House.GetInstance().RefreshHouse(i + 1);
                DataManager.GetInstance().SetIndoorScene(i + 1);

                BtnRet();


                House.GetInstance().scenehaspos1.Clear();
                House.GetInstance().scenehaspos2.Clear();
                House.GetInstance().scenehaspos3.Clear();
                House.GetInstance().scenehaspos4.Clear();

                PutCatPanel.GetInstance().hascat.Clear();
                House.GetInstance().hasVec.Clear();
                if (PutCatPanel.GetInstance().catobj.Count > 0)
                {
                    for (int ctx = 0; ctx < PutCatPanel.GetInstance().catobj.Count; ctx++)
                    {
                        if (PutCatPanel.GetInstance().catobj[ctx].hasfeed)
                        {
                            UnityEngine.Object.Destroy(PutCatPanel.GetInstance().catobj[ctx].catneedpanel.transform.gameObject);
                        }
                        UnityEngine.Object.Destroy(PutCatPanel.GetInstance().catobj[ctx].transform.gameObject);
                    }
                }
                PutCatPanel.GetInstance().catobj.Clear();

                House.GetInstance().RefreshFurnitureChooseHouse();
                House.GetInstance().RefreshHouseCat(false);
                if (PutCatPanel.GetInstance().catobj.Count > 0)
                {
                    for (int ctx = 0; ctx < PutCatPanel.GetInstance().catobj.Count; ctx++)
                    {
                        Check(PutCatPanel.GetInstance().catobj[ctx]);
                        PutCatPanel.GetInstance().catobj[ctx].transform.gameObject.SetActive(true);
                    }
                }

                switch (DataManager.GetInstance().catsavedata.account.indoorscene)
                {
                    case 1:
                        if (House.GetInstance().scene1cat.Count > 0)
                        {
                            for (int ctx = 0; ctx < House.GetInstance().scene1cat.Count; ctx++)
                            {
                                Check(House.GetInstance().scene1cat[ctx]);
                                House.GetInstance().scene1cat[ctx].transform.gameObject.SetActive(true);
                            }
                        }
                        break;
                    case 2:
                        if (House.GetInstance().scene2cat.Count > 0)
                        {
                            for (int ctx = 0; ctx < House.GetInstance().scene2cat.Count; ctx++)
                            {
                                Check(House.GetInstance().scene2cat[ctx]);
                                House.GetInstance().scene2cat[ctx].transform.gameObject.SetActive(true);
                            }
                        }
                        break;
                    case 3:
                        if (House.GetInstance().scene3cat.Count > 0)
                        {
                            for (int ctx = 0; ctx < House.GetInstance().scene3cat.Count; ctx++)
                            {
                                Check(House.GetInstance().scene3cat[ctx]);
                                House.GetInstance().scene3cat[ctx].transform.gameObject.SetActive(true);
                            }
                        }
                        break;
                    case 4:
                        if (House.GetInstance().scene4cat.Count > 0)
                        {
                            for (int ctx = 0; ctx < House.GetInstance().scene4cat.Count; ctx++)
                            {
                                Check(House.GetInstance().scene4cat[ctx]);
                                House.GetInstance().scene4cat[ctx].transform.gameObject.SetActive(true);
                            }
                        }
                        break;


                }


            }
        }
    }

    /// <summary>
    /// Sets the label, sprite and normal sprite of each card from the save data. An owned scene
    /// whose id equals the account's indoor scene gets the in-use label and anniu_1. Other owned
    /// scenes get the switch label and anniu_2, and unowned scenes get the buy label and anniu_2.
    /// </summary>
    public void BtnRet()
    {
        for (int i = 0; i < 4; i++)
        {
            var ss = DataManager.GetInstance().GetSceneSave(i + 1);
            // Compares the save entry's id, not i + 1, with the indoor scene, so the save for card
            // i must carry scene id i + 1 for the right card to light up.
            if (ss.hasbuy == 1 && ss.id == DataManager.GetInstance().catsavedata.account.indoorscene)
            {
                chooselist[i].transform.FindChild("Label").GetComponent<UILabel>().text = "使用中";
                chooselist[i].GetComponent<UISprite>().spriteName = "anniu_1";
                chooselist[i].GetComponent<UIButton>().normalSprite = "anniu_1";
            }
            else if (ss.hasbuy == 1 && ss.id != DataManager.GetInstance().catsavedata.account.indoorscene)
            {
                chooselist[i].transform.FindChild("Label").GetComponent<UILabel>().text = "切换";
                chooselist[i].GetComponent<UISprite>().spriteName = "anniu_2";
                chooselist[i].GetComponent<UIButton>().normalSprite = "anniu_2";
            }
            else if (ss.hasbuy == 0)
            {
                chooselist[i].transform.FindChild("Label").GetComponent<UILabel>().text = "购买";
                chooselist[i].GetComponent<UISprite>().spriteName = "anniu_2";
                chooselist[i].GetComponent<UIButton>().normalSprite = "anniu_2";
            }
        }
    }

    /// <summary>
    /// Marks the card whose object name equals name with the in-use label and anniu_2. Every other
    /// card gets the bought or buy label with sprite anniu. Unlike BtnRet it does not touch the
    /// UIButton normal sprite, and a name that matches no card leaves no card marked as in use.
    /// </summary>
    public void ShowUseLable(string name)
    {
        for (int i = 0; i < 4; i++)
        {
            if (chooselist[i].name == name)
            {
                chooselist[i].transform.FindChild("Label").GetComponent<UILabel>().text = "使用中";
                chooselist[i].GetComponent<UISprite>().spriteName = "anniu_2";
            }
            else
            {
                var ss = DataManager.GetInstance().GetSceneSave(i + 1);
                if (ss.hasbuy == 1)
                {
                    chooselist[i].transform.FindChild("Label").GetComponent<UILabel>().text = "已购买";
                    chooselist[i].GetComponent<UISprite>().spriteName = "anniu";
                }
                else
                {
                    chooselist[i].transform.FindChild("Label").GetComponent<UILabel>().text = "购买";
                    chooselist[i].GetComponent<UISprite>().spriteName = "anniu";
                }
            }
        }
    }

    #region 事件


    /// <summary>
    /// Close handler. It hides the panel, then asks UIControl to close the panel's game object.
    /// </summary>
    private void OnClick(GameObject obj)
    {
        if (obj.name == "CloseBtn")
        {
            Show(false);
            UIControl.GetInstance().ClosePanelUITV(GetInstance().transform.gameObject);
        }
    }
    #endregion
    #endregion

    #region 数据
    /// <summary>
    /// Snapshots used only during a scene switch. cat mirrors PutCatPanel.catobj, and cat1 to cat4
    /// mirror House.scene1cat to scene4cat. They stay null until Init creates them, and are cleared
    /// again after each switch.
    /// </summary>
    public List<HouseCat> cat;
    public List<HouseCat> cat1;
    public List<HouseCat> cat2;
    public List<HouseCat> cat3;
    public List<HouseCat> cat4;
    #endregion

}
