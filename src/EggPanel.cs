/*
 * Runs the egg-smashing screen. A click on an egg's single or eight-smash button goes through Buy,
 * which either spends a free daily egg or asks for confirmation, and Smash then rolls every reward
 * at once. Update, driven each frame through MonoComponent, grants and displays those rewards one
 * at a time through ShowNext, and the close button grants whatever is left through FinishRewards.
 * The fields eggid, rewards, shown, summary, timer and pause carry this display state between
 * frames, and egg clicks are ignored while pause is set or rewards remain.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//砸蛋：银蛋、金蛋、彩虹蛋 (lucky 表 EggID 1..3)，单砸或 8 连砸。
//每个蛋用一个砸蛋锤，锤子不够时付金鱼干；每天第一个银蛋免费，VIP 每级每天多一个免费金蛋。
//奖励按 lucky 表权重抽取，CAT 行抽一只该品质的猫，Count 为好感度。
//奖励逐个在蛋上方弹出并发放 (关闭自动时一次全部弹出)；收养或升级提示弹出时暂停 (pause)，
//提示关闭后继续，连砸结束时弹出奖励列表。
public class EggPanel : PanelBase
{
    private static EggPanel _instance = new EggPanel();

    public EggPanel()
    {
    }

    public static EggPanel GetInstance()
    {
        return _instance;
    }

    public bool hasInit;
    //弹出提示期间停止展示奖励，提示关闭时置回 false
    public bool pause;

    //连砸个数
    const int MORECOUNT = 8;
    //每个蛋的金鱼干价格 (银、金、彩虹)
    int[] prices = new int[] { 10, 50, 150 };
    string[] eggnames = new string[] { "银蛋", "金蛋", "彩虹蛋" };

    Transform[] eggs = new Transform[3];
    UILabel[] onelabels = new UILabel[3];
    UILabel[] morelabels = new UILabel[3];
    UILabel freeLabel;
    UILabel countLabel;
    GameObject autoduihao;
    Transform itemParent;

    //本次砸开的蛋和奖励，shown 为已展示 (已发放) 的个数
    int eggid;
    List<rewardInfo> rewards = new List<rewardInfo>();
    int shown;
    /// <summary>
    /// Set once the eight-smash reward list has been opened, so it opens only once per smash.
    /// </summary>
    bool summary;
    /// <summary>
    /// Seconds since the last reward shown in auto mode.
    /// </summary>
    float timer;
    /// <summary>
    /// Reward popups created for the current smash; ClearItems destroys them before the next smash
    /// and on close.
    /// </summary>
    List<itemRewardPanel> items = new List<itemRewardPanel>();

    //确认框里的蛋和个数
    int confirmid;
    /// <summary>
    /// Yes takes no arguments, so Buy stores the egg and count here for it.
    /// </summary>
    int confirmcount;

    public void Init()
    {
        if (!hasInit)
        {
            hasInit = true;
        }
        else
        {
            return;
        }
        if (transform == null)
        {
            Transform parent = UIControl.GetInstance().transform.FindChild("Common");
            // Any earlier clone under Common is destroyed first, so only one panel object exists.
            if (parent.FindChild("EggPanel(Clone)"))
            {
                UnityEngine.Object.Destroy(parent.FindChild("EggPanel(Clone)").gameObject);
            }
            GameObject child = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/UI/EggPanel/EggPanel"), parent) as GameObject;
            child.transform.localPosition = new Vector3(0, 0, -1033);
            child.transform.localScale = new Vector3(1, 1, 1);
            child.SetActive(false);
            transform = child.transform;
        }
        transform.FindChild("CloseBtn").GetComponent<UIEventListener>().onClick += OnClick;
        transform.FindChild("AutoBtn").GetComponent<UIEventListener>().onClick += OnClick;
        autoduihao = transform.FindChild("AutoBtn").FindChild("duihao").gameObject;
        for (int i = 0; i < 3; i++)
        {
            eggs[i] = transform.FindChild("Egg0" + (i + 1));
            eggs[i].FindChild("OneBtn").GetComponent<UIEventListener>().onClick += OnClick;
            eggs[i].FindChild("MoreBtn").GetComponent<UIEventListener>().onClick += OnClick;
            onelabels[i] = eggs[i].FindChild("OneBtn").FindChild("Label").GetComponent<UILabel>();
            morelabels[i] = eggs[i].FindChild("MoreBtn").FindChild("Label").GetComponent<UILabel>();
        }
        freeLabel = transform.FindChild("free").FindChild("Label").GetComponent<UILabel>();
        countLabel = transform.FindChild("count").GetComponent<UILabel>();
        itemParent = transform.FindChild("Items");
        AccountPanel.GetInstance().goldfish.Add(transform.FindChild("goldfish").FindChild("Label").GetComponent<UILabel>());
        AccountPanel.GetInstance().eggticket.Add(transform.FindChild("eggticket").FindChild("Label").GetComponent<UILabel>());
        // Hooks the per-frame Update onto the panel's MonoComponent, which passes in deltatime.
        transform.GetComponent<MonoComponent>().OnUpdate = Update;
        RefreshEgg();
    }

    public override void Show(bool b)
    {
        if (b && !hasInit)
        {
            Init();
        }
        base.Show(b);
    }

    //今天还剩几个免费的蛋：银蛋每天 1 个，金蛋按 VIP 等级；eggList 记着 lastfreeeggtime 那天用掉的个数
    int FreeCount(int id)
    {
        Account account = DataManager.GetInstance().catsavedata.account;
        int max = 0;
        // Only silver (1) and gold (2) can be free; rainbow keeps max 0 and returns 0.
        if (id == 1)
        {
            max = 1;
        }
        else if (id == 2)
        {
            max = VIPData.GetInstance().GetEggMax(DataManager.GetInstance().GetVIPLevel());
        }
        // When isDaySecond is true for the last use, or no count is stored for this egg, the full
        // allowance is returned, and UseFree clears the counts in the same case. Example: a gold
        // allowance of 3 with eggList [0, 1] leaves 2.
        if (max <= 0 || GameManager.isDaySecond(account.lastfreeeggtime) || account.eggList.Count < id)
        {
            return max;
        }
        return Mathf.Max(0, max - account.eggList[id - 1]);
    }

    void UseFree(int id)
    {
        Account account = DataManager.GetInstance().catsavedata.account;
        if (GameManager.isDaySecond(account.lastfreeeggtime))
        {
            account.eggList.Clear();
        }
        // Keeps one counter per free egg type, with silver at index 0 and gold at index 1. Only
        // these ids reach here, since rainbow has no free eggs.
        while (account.eggList.Count < 2)
        {
            account.eggList.Add(0);
        }
        account.eggList[id - 1]++;
        account.lastfreeeggtime = GetSeverTime.GetInstance().GetTime();
        DataManager.GetInstance().WriteSave("account");
    }

    //刷新价格、免费次数和累计次数
    public void RefreshEgg()
    {
        if (!hasInit)
        {
            Init();
        }
        Account account = DataManager.GetInstance().catsavedata.account;
        for (int i = 0; i < 3; i++)
        {
            int free = FreeCount(i + 1);
            // Label priority is free eggs first, then one hammer, then gold fish.
            if (free > 0)
            {
                onelabels[i].text = "免费" + (free > 1 ? "x" + free : string.Empty);
            }
            else if (account.eggticket > 0)
            {
                onelabels[i].text = "砸蛋锤X1";
            }
            else
            {
                onelabels[i].text = "金鱼干X" + prices[i];
            }
            // Hammers are used for the eight-smash only when at least 8 are held. Otherwise it
            // costs 8 times the price, for example 400 for gold.
            if (account.eggticket >= MORECOUNT)
            {
                morelabels[i].text = MORECOUNT + "连砸 砸蛋锤X" + MORECOUNT;
            }
            else
            {
                morelabels[i].text = MORECOUNT + "连砸 金鱼干X" + prices[i] * MORECOUNT;
            }
        }
        autoduihao.SetActive(account.autoEgg);
        countLabel.text = "已砸蛋" + account.eggCount + "次";
        RefreshFreeTime();
    }

    //免费银蛋的倒计时 (到服务器时间的下一天)
    void RefreshFreeTime()
    {
        if (FreeCount(1) > 0)
        {
            freeLabel.text = "今日可免费砸银蛋";
            return;
        }
        DateTime now = GetSeverTime.GetInstance().GetTime();
        // Counts down to the next midnight of server time; at 21:30:15 it shows 02:29:45.
        TimeSpan left = now.Date.AddDays(1) - now;
        freeLabel.text = left.Hours.ToString("00") + ":" + left.Minutes.ToString("00") + ":" + left.Seconds.ToString("00") + "后免费";
    }

    //面板每帧：倒计时，展示砸出的奖励
    public void Update(float deltatime)
    {
        if (!hasInit)
        {
            Init();
        }
        RefreshFreeTime();
        // Set by a notice in ShowNext or by the summary; nothing more is shown until it is reset.
        if (pause)
        {
            return;
        }
        if (shown < rewards.Count)
        {
            timer += deltatime;
            if (DataManager.GetInstance().catsavedata.account.autoEgg)
            {
                // Auto mode shows one reward every half second. Otherwise all remaining rewards
                // show in this frame, stopping early if a notice sets pause.
                if (timer >= 0.5f)
                {
                    timer = 0;
                    ShowNext();
                }
            }
            else
            {
                while (shown < rewards.Count && !pause)
                {
                    ShowNext();
                }
            }
        }
        else if (rewards.Count > 1 && !summary)
        {
            summary = true;
            pause = true;
            NoticeRewardPanel.GetInstance().refresh(rewards, MORECOUNT + "连砸" + eggnames[eggid - 1]);
        }
    }

    //发放并弹出下一个奖励；猫咪收养或升级时先弹提示
    void ShowNext()
    {
        rewardInfo ri = rewards[shown];
        // Rewards are granted only when shown, which is why FinishRewards grants the rest on
        // close.
        DataManager.GetInstance().GetReward(ri.type, ri.targetid, ri.count);
        // An eight-smash places rewards on slots item01 to item08 in order; a single reward
        // appears at its egg.
        Vector3 pos = rewards.Count > 1 ? itemParent.FindChild("item0" + (shown + 1)).position : eggs[eggid - 1].position;
        items.Add(UIControl.GetInstance().InitRewardItem(itemParent, pos, ri, eggid));
        shown++;
        SoundManager.GetInstance().PlaySound("getsomething");
        if (NoticePanel.GetInstance().noticeList.Count > 0)
        {
            pause = true;
            NoticePanel.GetInstance().checkNotice();
        }
        RefreshEgg();
    }

    //未展示完就关闭时，剩下的奖励直接发放
    void FinishRewards()
    {
        for (; shown < rewards.Count; shown++)
        {
            DataManager.GetInstance().GetReward(rewards[shown].type, rewards[shown].targetid, rewards[shown].count);
        }
        NoticePanel.GetInstance().checkNotice();
    }

    void ClearItems()
    {
        foreach (itemRewardPanel item in items)
        {
            UnityEngine.Object.Destroy(item.transform.gameObject);
        }
        items.Clear();
    }

    //按 lucky 表权重抽一个奖励
    rewardInfo RandomReward(int id)
    {
        int total = 0;
        foreach (LuckyInfo li in DataManager.GetInstance().catdata.luckys)
        {
            if (li.eggid == id)
            {
                total += li.random;
            }
        }
        rewardInfo ri = new rewardInfo();
        // Weighted pick. Weights 60, 30, 10 give a total of 100, and r = 75 passes the first row
        // (15 left) and lands in the second (-15), so each row is chosen in proportion to its
        // weight.
        int r = UnityEngine.Random.Range(0, total);
        foreach (LuckyInfo li in DataManager.GetInstance().catdata.luckys)
        {
            if (li.eggid != id)
            {
                continue;
            }
            r -= li.random;
            if (r < 0)
            {
                ri.type = li.rewardtype;
                ri.count = li.count;
                if (li.rewardtype == RewardType.CAT)
                {
                    // A cat row gives only a quality; the actual cat id is drawn from that
                    // quality.
                    ri.targetid = DataManager.GetInstance().randomCatByQuality(li.quality, false, true);
                }
                break;
            }
        }
        return ri;
    }

    //砸开 count 个 id 蛋
    void Smash(int id, int count)
    {
        ClearItems();
        rewards.Clear();
        // All rewards are rolled before any is shown, and eggCount is saved now. The rewards
        // themselves are granted later as they display.
        for (int i = 0; i < count; i++)
        {
            rewards.Add(RandomReward(id));
        }
        eggid = id;
        shown = 0;
        timer = 0;
        summary = false;
        DataManager.GetInstance().catsavedata.account.eggCount += count;
        DataManager.GetInstance().WriteSave("account");
        RefreshEgg();
    }

    CostType GetCostType(int count)
    {
        // Hammers are all-or-nothing per purchase: with 5 hammers, an eight-smash costs gold fish
        // only.
        return DataManager.GetInstance().catsavedata.account.eggticket >= count ? CostType.EGGTICKET : CostType.GOLDFISH;
    }

    int GetCost(int id, int count)
    {
        return GetCostType(count) == CostType.EGGTICKET ? count : prices[id - 1] * count;
    }

    void Buy(int id, int count)
    {
        // A single smash uses a free egg first, with no confirmation and no cost.
        if (count == 1 && FreeCount(id) > 0)
        {
            UseFree(id);
            Smash(id, 1);
            return;
        }
        if (GameManager.IsMoneyEnough(GetCostType(count), GetCost(id, count), false))
        {
            confirmid = id;
            confirmcount = count;
            NoticePanel.GetInstance().Notice04(Yes, null, "是否砸开" + count + "个" + eggnames[id - 1] + "?", GetCostType(count), GetCost(id, count));
        }
    }

    void Yes()
    {
        if (GameManager.IsMoneyEnough(GetCostType(confirmcount), GetCost(confirmid, confirmcount), true))
        {
            Smash(confirmid, confirmcount);
        }
    }

    //有免费的蛋或砸蛋锤时亮红点
    public void UpdateRedPoint()
    {
        // Rainbow eggs have no free allowance, so only silver, gold or held hammers light the dot.
        bool b = FreeCount(1) > 0 || FreeCount(2) > 0 || DataManager.GetInstance().catsavedata.account.eggticket > 0;
        OutSideOperationPanel.GetInstance().SetRedPointEgg(b);
        HouseOperationPanel.GetInstance().SetRedPointEgg(b);
    }

    void OnClick(GameObject obj)
    {
        if (obj.name == "CloseBtn")
        {
            // Remaining rewards are granted before the lists are cleared, so closing early still
            // grants every rolled reward. pause is reset because the summary or a notice may have
            // left it set.
            FinishRewards();
            rewards.Clear();
            shown = 0;
            pause = false;
            ClearItems();
            Show(false);
            switch (GameManager.gamemode)
            {
                case GameMode.GARDEN:
                    SoundManager.GetInstance().SetBackgroundMusic("town");
                    break;
                case GameMode.OUTSIDE:
                    SoundManager.GetInstance().SetBackgroundMusic("Bg2");
                    break;
                case GameMode.HOUSE:
                    SoundManager.GetInstance().SetBackgroundMusic("house");
                    break;
            }
            UIControl.GetInstance().ClosePanelUITV(transform.gameObject);
            return;
        }
        if (obj.name == "AutoBtn")
        {
            DataManager.GetInstance().catsavedata.account.autoEgg = !DataManager.GetInstance().catsavedata.account.autoEgg;
            DataManager.GetInstance().WriteSave("account");
            RefreshEgg();
            return;
        }
        //上一次的奖励还没展示完
        if (pause || shown < rewards.Count)
        {
            return;
        }
        for (int i = 0; i < 3; i++)
        {
            // Egg buttons are matched through their parent egg, and the button name picks a single
            // smash or an eight-smash.
            if (obj.transform.parent == eggs[i])
            {
                Buy(i + 1, obj.name == "MoreBtn" ? MORECOUNT : 1);
                break;
            }
        }
    }
}
