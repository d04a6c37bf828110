/*
 * Builds and updates the panel that lists the cats currently outside. Init runs once: it loads the
 * prefab under OutSideOperationPanel when no transform is set, wires the close button, and wraps
 * fifteen fixed grid slots in ChooseCatIconPanel objects registered with the scroll view's
 * ControlUITV. Refresh sorts OutSide's catsoutside list, then fills one slot per cat in list order
 * and hides the rest. RefreshState does the same without the sort or the empty hint. Both
 * refreshes return early until Init has run, so Show(true) or Init must come first.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ChooseCatPanel : PanelBase {
    public bool hasInit = false;

    /// <summary>
    /// The field is set during type initialization, so GetInstance returns this same object on
    /// every call.
    /// </summary>
    private static ChooseCatPanel _instance = new ChooseCatPanel();

    public static ChooseCatPanel GetInstance() {
        if (_instance == null) {
            _instance = new ChooseCatPanel();
        }
        return _instance;
    }

    public List<ChooseCatIconPanel> caticonpanelList = new List<ChooseCatIconPanel>();

    private GameObject arrowobj;
    /// <summary>
    /// These are the first slot's local position, and each later slot sits 120 units further right:
    /// slot 0 is at (-435, 15) and slot 14 at (1245, 15).
    /// </summary>
    int x = -435;
    int y = 15;
    UILabel playcountLabel;
    private GameObject info;

    /// <summary>
    /// hasInit is set before any child lookups, so if a lookup fails partway through, later calls
    /// still return early and do not retry.
    /// </summary>
    public void Init() {
        if (!hasInit){
            hasInit = true;
        } else {
            return;
        }

        if (transform==null) {
            Transform parent = OutSideOperationPanel.GetInstance().transform;
            // Any leftover clone under the parent is destroyed before the new one is instantiated,
            // so the parent holds only one copy of this prefab.
            if (parent.FindChild("ChooseCatPanel(Clone)")){ UnityEngine.Object.Destroy(parent.FindChild("ChooseCatPanel(Clone)").gameObject); }
            GameObject refObj = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/UI/OutSideOperation/ChooseCatPanel") as GameObject, parent) as GameObject;
            refObj.transform.localPosition = new Vector3(0, 0, -521);
            refObj.transform.localScale = new Vector3(1, 1, 1);
            transform = refObj.transform;
        }

        transform.FindChild("CloseBtn").GetComponent<UIEventListener>().onClick += OnClick;

        arrowobj = transform.FindChild("Arrow").gameObject;
        
        info = transform.FindChild("info").gameObject;
        
        GameObject caticonRefer = Resources.Load("Prefabs/UI/Cat") as GameObject;
        
        caticonpanelList.Clear();
        // If the Cat prefab fails to load, no slots are built and the list stays empty, so Refresh
        // shows no cats and turns the info hint on.
        if (caticonRefer) {
            Transform grid = transform.FindChild("Scroll View").FindChild("UIGrid");
            TVBtn[] BlockBtn = new TVBtn[15];
            for (int i = 0; i < 15; i++) {
                // Slot children are looked up by the name "Cat0" followed by i + 1.
                GameObject refObj = grid.FindChild("Cat0" + (i + 1)).gameObject;
                refObj.transform.localScale = Vector3.one;
                refObj.transform.localPosition = new Vector3(x + 120 * i, y, 0);

                ChooseCatIconPanel caticonpanel = new ChooseCatIconPanel();
                caticonpanel.transform = refObj.transform;
                BlockBtn[i] = caticonpanel.transform.GetComponent<TVBtn>();
                // Each slot's TVBtn is marked as a scroll-view button with tap-to-click turned
                // off, and its choose and click callbacks go to the matching ChooseCatIconPanel.
                BlockBtn[i].touchToOnClick = false;
                BlockBtn[i].isScrollViewBTN = true;
                BlockBtn[i].tvonchoose = new Action<object>(caticonpanel.onTvChoose);
                BlockBtn[i].tvonclick = new Action<object>(caticonpanel.onTvClick);
                caticonpanel.Init();
                caticonpanelList.Add(caticonpanel);
            }
            // All fifteen buttons are passed to ControlUITV in one call after the loop, so the
            // array must be fully filled first.
            transform.FindChild("Scroll View").GetComponent<ControlUITV>().refreshButtonsTable(BlockBtn, 15, 15, 0, 0, 0);
        }

        playcountLabel = transform.FindChild("playcatcount").GetComponent<UILabel>();
    }
    
    public override void Show(bool b) {
        if (b && !hasInit) {
            Init();
        }
        base.Show(b);
    }

    public void Refresh() {
        if (!hasInit) {
            return;
        }
        // catsoutside is passed to GameManager.SortOutsideCat before the slots are filled; an
        // empty list skips the call.
        if (OutSide.GetInstance().catsoutside.Count > 0){
            GameManager.SortOutsideCat(OutSide.GetInstance().catsoutside);
        }
        playcountLabel.text = "[5F412A]今日喵咪互动次数："+ "[3E87A9]" + DataManager.GetInstance().catsavedata.account.playcatcount + "[5F412A]/"+DataManager.GetInstance().getMaxPlayCatCount();
        // The buy-toy marker shows only when today's play count has reached the maximum and
        // GetlastToyCount is nonzero. For example, 5 of 5 with 2 toys left shows it, while 4 of 5
        // hides it.
        if (DataManager.GetInstance().catsavedata.account.playcatcount >= DataManager.GetInstance().getMaxPlayCatCount()) {
            if (DataManager.GetInstance().GetlastToyCount() != 0) {
                transform.FindChild("canbuytoy").gameObject.SetActive(true);
            } else {
                transform.FindChild("canbuytoy").gameObject.SetActive(false);
            }
        } else {
            transform.FindChild("canbuytoy").gameObject.SetActive(false);
        }

        int count = 0;

        // Slot i shows cat i, and slots past the cat count are hidden. With 3 cats outside, slots
        // 0–2 show and 3–14 hide. If more than fifteen cats are outside, the extra cats get no
        // slot.
        for (int i = 0; i < caticonpanelList.Count; i++) {
            if (i < OutSide.GetInstance().catsoutside.Count) {
                count++;
                caticonpanelList[i].Show(true);
                caticonpanelList[i].Refresh(OutSide.GetInstance().catsoutside[i]);
            } else {
                caticonpanelList[i].Show(false);
            }
        }

        // The info object is visible only when no cat is outside.
        if (count == 0){
            info.gameObject.SetActive(true);
        } else {
            info.gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// This repeats Refresh without sorting catsoutside and without toggling the info object, so
    /// slots follow the list's current order.
    /// </summary>
    public void RefreshState() {
        if (!hasInit) {
            return;
        }
        playcountLabel.text = "[5F412A]今日喵咪互动次数："+ "[3E87A9]" + DataManager.GetInstance().catsavedata.account.playcatcount + "[5F412A]/"+DataManager.GetInstance().getMaxPlayCatCount();
        if (DataManager.GetInstance().catsavedata.account.playcatcount >= DataManager.GetInstance().getMaxPlayCatCount()) {
            if (DataManager.GetInstance().GetlastToyCount() != 0) {
                transform.FindChild("canbuytoy").gameObject.SetActive(true);
            } else {
                transform.FindChild("canbuytoy").gameObject.SetActive(false);
            }
        } else {
            transform.FindChild("canbuytoy").gameObject.SetActive(false);
        }
        
        for (int i = 0; i < caticonpanelList.Count; i++) {
            if (i < OutSide.GetInstance().catsoutside.Count) {
                caticonpanelList[i].Show(true);
                caticonpanelList[i].Refresh(OutSide.GetInstance().catsoutside[i]);
            } else {
                caticonpanelList[i].Show(false);
            }
        }
    }

    public void RefreshArrow(Vector3 pos){
        // The world position is converted to UI space by GameManager.WorldToUI before the arrow is
        // moved there.
        arrowobj.transform.position = GameManager.WorldToUI(pos);
    }

    private void OnClick(GameObject obj){
        // Closing hides the panel, hands it to UIControl.ClosePanelUITV, and calls Up(false,
        // false) on the outside-operation menu.
        if (obj.name == "CloseBtn") {
            Show(false);
            UIControl.GetInstance().ClosePanelUITV(GetInstance().transform.gameObject);
            OutSideOperationPanel.GetInstance().menu.Up(false, false);
        }
    }
}
