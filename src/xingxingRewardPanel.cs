/*
 * Drives a three-chest star-reward panel for one chapter. Init creates or reuses the panel object,
 * finds the chests, claim button, slider and reward slots, and wires their clicks. Refresh reads
 * the chapter's stars and the per-chest claim states, fills the slider, sets each chest's Spine
 * animation and picks a chest to focus. RefreshSelectBox then shows that chest's cost, button look
 * and rewards. OnClick either moves focus to a clicked chest or, on a second click of the focused
 * chest, claims it. SelectBox and thisBiglv carry the focus and chapter between these calls, so
 * Refresh must run before any claim.
 */
using UnityEngine;
using System.Collections.Generic;

public class xingxingRewardPanel : PanelBase
{
    /// <summary>
    /// Guards Init so the click handlers are attached only once; running Init again would add
    /// OnClick a second time, and one click would then fire it twice.
    /// </summary>
    public bool hasInit = false;
    UISlider slider;

    /// <summary>
    /// Star thresholds for chests 1 to 3, indexed by chest number minus one; the same value is the
    /// key passed to GetLevelReward.
    /// </summary>
    public static int[] needNum = { 20, 30, 40 };

    List<GameObject> boxs = new List<GameObject>();
    List<GameObject> rewardItems = new List<GameObject>();
    List<itemRewardPanel> itemList = new List<itemRewardPanel>();

    UILabel Label_2;

    GameObject YesBtn;

    private static xingxingRewardPanel _instance = null;
    /// <summary>
    /// Lazily creates one shared panel object with new; its transform stays null until Init
    /// attaches a prefab instance.
    /// </summary>
    public static xingxingRewardPanel GetInstance()
    {
        if (_instance == null)
        {
            _instance = new xingxingRewardPanel();
        }
        return _instance;
    }
    public int thisBiglv;
    /// <summary>
    /// The focused chest as a 1-based number; it stays 0 until Refresh picks one.
    /// </summary>
    int SelectBox;
    public void Init()
    {
        if (hasInit == false)
        {
            hasInit = true;
        }
        else 
        {
            return;
        }
        // With no transform set, any leftover clone under the match panel is destroyed before a
        // fresh prefab is instantiated, so only one copy exists.
        if (this.transform == null)
        {
            Transform ThisParent = MatchPanel.GetInstance().transform;

            if (ThisParent.FindChild("xingxingRewardPanel(Clone)"))
            {
                GameObject.Destroy(ThisParent.FindChild("xingxingRewardPanel(Clone)").gameObject);
            }

            GameObject pre = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/UI/MatchPanel/xingxingRewardPanel"), ThisParent) as GameObject;
            pre.transform.localPosition = new Vector3(0, -68.3f, -500);
            pre.transform.localScale = new Vector3(1, 1, 1);
            this.transform = pre.transform;

        }
        YesBtn = transform.FindChild("YesBtn").gameObject;
        YesBtn.SetActive(false);
        transform.FindChild("YesBtn").GetComponent<UIEventListener>().onClick += OnClick;
        transform.FindChild("CloseBtn").GetComponent<UIEventListener>().onClick += OnClick;
        boxs.Clear();
        rewardItems.Clear();
        itemList.Clear();
        // Children are found by name (Reward01 to Reward03, and RewardList/item01 to item03), so
        // loop index i maps to chest number i + 1.
        for (int i = 0; i < 3; i++)
        {
            boxs.Add(transform.FindChild("Reward0" + (i + 1)).gameObject);
            boxs[i].GetComponent<UIEventListener>().onClick += OnClick;

            rewardItems.Add(transform.FindChild("RewardList/item0" + (i + 1)).gameObject);

            // Focus changes reported by each chest's TVBtn go to tvonchoose, so the details shown
            // follow the chosen chest.
            TVBtn tvBtn = boxs[i].GetComponent<TVBtn>();
            tvBtn.tvonchoose = tvonchoose;

            itemRewardPanel itempanel = new itemRewardPanel();
            Transform Box01 = transform.FindChild("RewardList/item0" + (i + 1)).transform;
            itempanel.Init(Box01);
            itemList.Add(itempanel);
        }
        slider = transform.FindChild("slider").GetComponent<UISlider>();
        Label_2 = transform.FindChild("RewardList/Label_2").GetComponent<UILabel>();
    }
    public override void Show(bool b)
    {
        // The first open builds the panel; later opens only toggle its visibility.
        if (b && !hasInit)
        {
            Init();
        }
        base.Show(b);
    }
    void tvonchoose(object obj)
    {
        TVBtn btn = (TVBtn)obj;
        for (int i = 0; i < boxs.Count; i++)
        {
            // Chests are matched by GameObject name, so the three chest names must differ.
            if (btn.gameObject.name == boxs[i].name)
            {
                RefreshSelectBox(i + 1);
                return;
            }
        }

    }
    public void Refresh(int biglv)
    {
        if (hasInit == false)
        {
            Init();
        }

        thisBiglv = biglv;

        // The slider fills in three thirds. At 10 stars it is 10/20*0.33 = 0.165. At 25 it is
        // 25/30*0.66 = 0.55. At 35 it is 35/40 = 0.875. 20 and 30 stars land on 0.33 and 0.66.
        int lvstars = DataManager.GetInstance().GetLevelStars(biglv);
        if (lvstars <= 20)
        {
            slider.value = (float)lvstars / 20f * 0.33f;
        }
        else if (20 < lvstars && lvstars <= 30)
        {
            slider.value = (float)lvstars / 30f * 0.66f;
        }
        else 
        {
            slider.value = (float)lvstars / (float)needNum[needNum.Length - 1];
        }

        //刷新宝箱状态
        List<int> rewardState = DataManager.GetInstance().GetLevelRewardBigLv(biglv);
        int[] state = new int[3];
        /*
         * 0 = 未开启，
         * 1 = 已开启
         * 2 = 未达到条件
         * */


        int chuihuiCount = 0;
        int firstIdle2 = 0;
        int firstIdle1 = 0;
        // Each chest takes one of three states. If it is unclaimed and below its threshold it
        // plays idle1. If it is unclaimed and reachable it plays idle2. If it is claimed it plays
        // open. firstIdle2 and firstIdle1 keep the first reachable and the first unreached chest
        // as 1-based numbers, with 0 meaning none.
        for (int i = 0; i < 3; i++)
        {
            // The animation sits on the chest's first child; each SetAnimation call is skipped
            // while its Spine state is still null.
            SkeletonAnimation donghua = boxs[i].transform.GetChild(0).GetComponent<SkeletonAnimation>();
            if (rewardState[i] == 0)//未领取
            {
                if (needNum[i] > lvstars)//未达到 idle1
                {
                    state[i] = 2;

                    if (firstIdle1 == 0)
                    {
                        firstIdle1 = i + 1;
                    }

                    if (donghua.state != null)
                        donghua.state.SetAnimation(0, "idle1", true);
                }
                else
                {
                    state[i] = 0;

                    if (firstIdle2 == 0)
                    {
                        firstIdle2 = i + 1;
                    }

                    if (donghua.state != null)
                        donghua.state.SetAnimation(0, "idle2", true);
                }
            }
            else//已领取
            {
                state[i] = 1;
                chuihuiCount++;
                if (donghua.state != null)
                    donghua.state.SetAnimation(0, "open", true);
            }
        }
        //全部领取气泡到达3.如果有未领取则是第一个未领取.全部满足最后一个.
        SelectBox = 0;
        // Chest 1 claimed and 25 stars: chest 2 is the first reachable, so it is focused. Chest 1
        // claimed and 15 stars: nothing is reachable, so the first unreached chest, 2, is focused.
        // All claimed: chest 3.
        if (chuihuiCount >= 3)//如果都已领取、直接选择第三个
        {
            SelectBox = 3;
        }
        else 
        {
            if (firstIdle2 > 0)//如果第一个可领取是距离最近得
            {
                SelectBox = firstIdle2;
            }

            if (SelectBox == 0 && firstIdle1 > 0)//如果没有未领取的，则摇到未满足的
            {
                SelectBox = firstIdle1;
            }
        }
        if (SelectBox == 0)
        {
            SelectBox = 1;
        }

        RefreshSelectBox(SelectBox);
        // Moves the navigation focus to the chosen chest so it matches the details just drawn.
        transform.GetComponent<ControlUITV>().ChangeChooseBtn(SelectBox, 1);
    }

    void RefreshSelectBox(int index)
    {
        // Does nothing until a chapter is set and a chest is chosen.
        if (thisBiglv <= 0 || index <= 0)
        {
            return;
        }
        SelectBox = index;
        int lvstars = DataManager.GetInstance().GetLevelStars(thisBiglv);
        // Shows current stars against this chest's threshold, for example "25/30".
        Label_2.text = "" + lvstars + "/" + needNum[index - 1];

        List<int> rewardState = DataManager.GetInstance().GetLevelRewardBigLv(thisBiglv);
        SkeletonAnimation donghua = boxs[index - 1].transform.GetChild(0).GetComponent<SkeletonAnimation>();
        // Any nonzero state takes the already-claimed branch.
        int states = rewardState[index - 1];

        if (states == 0)//未领取
        {
            if (lvstars >= needNum[index - 1])
            {
                YesBtn.GetComponent<UISprite>().spriteName = "anniu_2";//领取按钮
                YesBtn.transform.FindChild("label").GetComponent<UILabel>().text = "立即领取";

                if (donghua.state != null)
                    donghua.state.SetAnimation(0, "idle2", true);
            }
            else//未满足条件
            {
                YesBtn.GetComponent<UISprite>().spriteName = "anniu_1";//领取按钮
                YesBtn.transform.FindChild("label").GetComponent<UILabel>().text = "未达成";

                if (donghua.state != null)
                    donghua.state.SetAnimation(0, "idle1", true);
            }
        }
        else//已领取\不存在
        {
            YesBtn.GetComponent<UISprite>().spriteName = "anniu_3";//领取按钮
            YesBtn.transform.FindChild("label").GetComponent<UILabel>().text = "已领取";
            if (donghua.state != null)
                donghua.state.SetAnimation(0, "open", true);
        }



        // Rewards are looked up by chapter and star threshold. The first three fill the slots, and
        // unused slots are hidden.
        List<rewardInfo> r = DataManager.GetInstance().GetLevelReward(thisBiglv, needNum[index - 1]);
        for (int i = 0; i < itemList.Count; i++)
        {
            if (i < r.Count)
            {
                itemList[i].transform.gameObject.SetActive(true);
                rewardInfo rr = r[i];
                nguisprite sp = GameManager.GetRewardTypeSprite(rr.type, rr.targetid);
                if (rr.type == RewardType.CAT)
                {
                    CatInfo catinfo = DataManager.GetInstance().GetCat(rr.targetid);
                    itemList[i].RefreshWithLabelColor(sp, GameManager.GetRewardTypeName(rr.type, rr.targetid), rr.count, true, 0.8f, true, Color.clear);
                }
                else 
                {
                    itemList[i].RefreshWithLabelColor(sp, GameManager.GetRewardTypeName(rr.type, rr.targetid), rr.count, false, 0.8f, true, Color.clear);
                }
            }
            else 
            {
                itemList[i].transform.gameObject.SetActive(false);
            }
        }

        //如果奖励只有1个或者2个时要简单重新摆放下位置
        float[][] pos = new float[][]{new float[]{0},
                        new float[]{-85,85 },
                        new float[]{-170,0,170 }};
        // Reward slots are re-spaced by count. One sits at x 0, two at -85 and 85, and three at
        // -170, 0 and 170. Each slot keeps its y.
        int shown = Mathf.Min(r.Count, pos.Length, itemList.Count);
        if (shown > 0)
        {
            for (int i = 0; i < shown; i++)
            {
                itemList[i].transform.localPosition = new Vector2(pos[shown - 1][i], itemList[i].transform.localPosition.y);
            }
        }
    }

    void OnClick(GameObject obj)
    {

        // Closing hides the panel and also notifies UIControl.
        if (obj.name == "CloseBtn")
        {
            Show(false);
            UIControl.GetInstance().ClosePanelUITV(transform.gameObject);
        }

        for (int i = 0; i < boxs.Count; i++)
        {
            if (obj.name == boxs[i].name)
            {
                // The first click on a chest that isn't focused only moves the focus. Only a click
                // on the chest already focused tries to claim it.
                if (SelectBox != (i + 1))
                {
                    transform.GetComponent<ControlUITV>().ChangeChooseBtn(boxs[i].GetComponent<TVBtn>());
                }
                else
                {
                    if (thisBiglv <= 0 || SelectBox <= 0)
                    {
                        return;
                    }
                    // Stars and claim state are re-read from DataManager at click time, not taken
                    // from earlier drawing.
                    int lvstars = DataManager.GetInstance().GetLevelStars(thisBiglv);
                    List<int> rewardState = DataManager.GetInstance().GetLevelRewardBigLv(thisBiglv);
                    int states = rewardState[SelectBox - 1];

                    if (states == 0)//未领取
                    {
                        if (lvstars >= needNum[SelectBox - 1])
                        {
                            // The chest is marked taken before its rewards are shown and granted.
                            // RefreshSelectBox then re-reads the state to redraw the button and
                            // animation, and the chapter buttons are refreshed last.
                            DataManager.GetInstance().TakeLevelReward(thisBiglv, SelectBox);

                            List<rewardInfo> rewardList = DataManager.GetInstance().GetLevelReward(thisBiglv, needNum[SelectBox - 1]);
                            NoticeRewardPanel.GetInstance().refresh(rewardList);

                            foreach (rewardInfo ri in rewardList)
                            {
                                DataManager.GetInstance().GetReward(ri.type, ri.targetid, ri.count);
                            }
                            RefreshSelectBox(SelectBox);

                            MatchPanel.GetInstance().refreshBigLvBtn();

                        }
                        else//未满足条件
                        {
                            // A claim on a chest below its threshold shows only a notice and
                            // changes no data.
                            NoticePanel.GetInstance().Notice01("未满足条件");
                        }
                    }
                    else//已领取
                    {
                        NoticePanel.GetInstance().Notice01("已领取");
                    }
                }
            }
        }
    }
}
