/*
 * Drives the membership-tier window: a top bar with the player's current and next tier, a progress
 * slider and the remaining top-up, and a lower area that shows two adjacent tiers side by side,
 * each with its perk rows and gift-pack icons. Show(true) runs Init once to look up the child
 * widgets and hook the button listeners, and openPanel then fills both areas from the player's
 * level. Paging with the arrow buttons or the ControlUITV callbacks moves the shown pair by one
 * tier. nowShowVipLv holds the page's state between clicks, and every redraw passes through
 * RefreshVipTeQuan.
 */
using UnityEngine;
using System.Collections.Generic;

public class VipPrivilegePanel : PanelBase
{
    /// <summary>
    /// Set on the first Init call so that later calls return early and the click handlers are not
    /// added again, which would make each click fire OnClick more than once.
    /// </summary>
    public bool hasInit = false;
    UIButton closeButton;
    #region vip等级

    /// <summary>
    /// The top bar's current and next tier labels, the line with the remaining top-up, the progress
    /// slider and the buy button; RefreshVipInfo sets all of them.
    /// </summary>
    UILabel currentlv1;
    UILabel currentlv2;
    UILabel currentlvLabel;
    UISlider slider;
    UIButton buybtn;
    #endregion
    #region 下方vip信息
    /// <summary>
    /// The lower area has two columns: the "befor" column shows the shown tier and the "after"
    /// column shows the tier above it.
    /// </summary>
    UILabel vipbeforlv;
    UILabel vipbeforReward;
    UILabel vipafterlv;
    UILabel vipafterReward;
    GameObject leftBtnObj;
    GameObject rightBtnObj;

    /// <summary>
    /// Ten perk rows and four gift slots per column, filled in child order (item1..item10,
    /// jianglicon1..jianglicon4), so list index i is always child i+1.
    /// </summary>
    List<GameObject> tequanbefor = new List<GameObject>();
    List<GameObject> rewardbefor = new List<GameObject>();
    List<GameObject> tequanafter = new List<GameObject>();
    List<GameObject> rewardafter = new List<GameObject>();
    #endregion
    #region 信息变量
    /// <summary>
    /// The tier last passed to RefreshVipTeQuan after the 15-to-14 clamp; it can be 0, which draws
    /// the same page as 1.
    /// </summary>
    int nowShowVipLv = 0;
    #endregion
    private static VipPrivilegePanel _instance = new VipPrivilegePanel();
    public static VipPrivilegePanel GetInstance()
    {

        return _instance;
    }

	public VipPrivilegePanel()
	{
		
	}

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
        // Every widget is found by child path, so renaming a child in the scene breaks the lookup
        // here.
        closeButton = transform.FindChild("CloseBtn").GetComponent<UIButton>();
        closeButton.transform.GetComponent<UIEventListener>().onClick += OnClick;

        
        #region 左右按钮
        leftBtnObj = transform.FindChild("leftBtn").gameObject;
        leftBtnObj.transform.GetComponent<UIEventListener>().onClick += OnClick;
        rightBtnObj = transform.FindChild("rightBtn").gameObject;
        rightBtnObj.transform.GetComponent<UIEventListener>().onClick += OnClick;
        #endregion
        #region 上方vip等级框
        Transform vipInfo = transform.FindChild("vipinfo").transform;
        currentlv1 = vipInfo.FindChild("currentlv1").GetComponent<UILabel>();
        currentlv2 = vipInfo.FindChild("currentlv2").GetComponent<UILabel>();
        currentlvLabel = vipInfo.FindChild("Label1").GetComponent<UILabel>();
        slider = vipInfo.FindChild("slider").GetComponent<UISlider>();
        buybtn = vipInfo.FindChild("buybtn").GetComponent<UIButton>();
        buybtn.transform.GetComponent<UIEventListener>().onClick += OnClick;
        #endregion
        #region vip特权区域
        Transform VipBefor = transform.FindChild("vipbefor").transform;
        vipbeforlv = VipBefor.FindChild("Sprite1/Label").GetComponent<UILabel>();
        vipbeforReward = VipBefor.FindChild("Sprite2/Label").GetComponent<UILabel>();

        // The loop counts must match the lists' later use: RefreshVipTeQuan indexes up to 10 perk
        // rows and 4 gift slots.
        for (int i = 0; i < 4; i++)
        {
            rewardbefor.Add(VipBefor.FindChild("jianglis/jianglicon" + (i + 1)).gameObject);
        }
        for (int i = 0; i < 10; i++)
        {
            tequanbefor.Add(VipBefor.FindChild("items/item" + (i + 1)).gameObject);
        }

        Transform VipAfter = transform.FindChild("vipafter").transform;
        vipafterlv = VipAfter.FindChild("Sprite1/Label").GetComponent<UILabel>();
        vipafterReward = VipAfter.FindChild("Sprite2/Label").GetComponent<UILabel>();
        for (int i = 0; i < 4; i++)
        {
            rewardafter.Add(VipAfter.FindChild("jianglis/jianglicon" + (i + 1)).gameObject);
        }
        for (int i = 0; i < 10; i++)
        {
            tequanafter.Add(VipAfter.FindChild("items/item" + (i + 1)).gameObject);
        }

        #endregion
        // Gives the ControlUITV component the same paging handlers the arrow buttons use, so both
        // kinds of input move the page the same way.
        ControlUITV c = transform.GetComponent<ControlUITV>();
        c.leftAction = onclickleft;
        c.rightAction = onclickright;
    }

    
	/// <summary>
	/// Init runs before base.Show, so the widget fields are set before the panel becomes visible.
	/// </summary>
	public override void Show(bool b)
	{
        if (b && !hasInit)
            Init();
        base.Show(b);
	}

    /// <summary>
    /// Needs Init to have run first, because both refresh methods use the fields that Init assigns.
    /// </summary>
    public void openPanel()
    {
        RefreshVipInfo();
        RefreshVipTeQuan(DataManager.GetInstance().GetVIPLevel());
    }

    /// <summary>
    /// 刷新vip长条信息
    /// </summary>
    public void RefreshVipInfo()
    {

        // Level 15 is treated as the top tier: the bar is full, and both labels show 15 because
        // there is no tier above it.
        if (DataManager.GetInstance().GetVIPLevel() == 15)
        {
            slider.value = 1f;
            currentlvLabel.text = "VIP等级已达到最高";
            currentlv1.text = "VIP15";
            currentlv2.text = "VIP15";
        }
        else
        {
            currentlv1.text = "VIP" + DataManager.GetInstance().catsavedata.account.vip;
            currentlv2.text = "VIP" + (DataManager.GetInstance().catsavedata.account.vip + 1);
            // vips[lv].money × 10 is the total needed for the next tier, and vips[lv-1] gives the
            // total for the current one. For example, at level 2 with vips[1].money = 30 and
            // vips[2].money = 60, the totals are 300 and 600.
            int nextviplvMouth = DataManager.GetInstance().catdata.vips[DataManager.GetInstance().GetVIPLevel()].money * 10;
            int lastviplvMouth = 0;
            if (DataManager.GetInstance().GetVIPLevel() != 0)
            {
                lastviplvMouth = DataManager.GetInstance().catdata.vips[DataManager.GetInstance().GetVIPLevel() - 1].money * 10;
                // The fill is the progress within the current band. With a total of 450 and the
                // band 300–600, the value is (450-300)/(600-300) = 0.5. At level 0 the band starts
                // at 0.
                slider.value = (float)(DataManager.GetInstance().GetTotalMouth() - lastviplvMouth) / (float)(nextviplvMouth - lastviplvMouth);
            }
            else {
                slider.value = (float)DataManager.GetInstance().GetTotalMouth() / (float)nextviplvMouth;
            }

            // The remaining amount, 600-450 = 150 in the example, is scaled by a further 10 before
            // the SDK price lookup.
            int deltaMouth = nextviplvMouth - DataManager.GetInstance().GetTotalMouth();
            string[] price = GSDKpay.GetInstance().GetGsdkPrice(deltaMouth * 10);
            // The lookup returns a string array. When element 0 is "RMB", element 1 is printed
            // with a yuan suffix; otherwise element 2 is printed as it is.
            if (price[0] == "RMB")
            {
                currentlvLabel.text = "再充值" + price[1] + "元可升级为";
            }
            else
            {
                currentlvLabel.text = "再充值" + price[2]+ "可升级为";
            }
        }
    }


    /// <summary>
    /// 根据viplv刷新特权界面
    /// </summary>
    public void RefreshVipTeQuan(int viplv)
    {

        // Levels outside 0–15 leave the page unchanged. Level 15 becomes 14 so that the page can
        // still show the pair 14 and 15.
        if (viplv < 0 || viplv > 15)
            return;
        if (viplv == 15)
        {
            viplv = 14;
        }

        leftBtnObj.SetActive(true);
        rightBtnObj.SetActive(true);
        transform.FindChild("vipbefor/Sprite1").gameObject.SetActive(true);
        transform.FindChild("vipbefor/Sprite2").gameObject.SetActive(true);
        // The left arrow is hidden on the first page (levels 0 and 1 both show 1/2), and the right
        // arrow is hidden on the last page (14/15).
        if (viplv <= 1)
        {
            leftBtnObj.SetActive(false);
        }
        else if (viplv >= 14)
        {
            rightBtnObj.SetActive(false);
        }

        int nowDataVipLv = DataManager.GetInstance().GetVIPLevel();

        
        nowShowVipLv = viplv;
        // The left column is at least tier 1, so level 0 shows tiers 1 and 2, and the right column
        // is always one tier above the left.
        int viplv_before = viplv;
        if (viplv_before < 1)
        {
            viplv_before = 1;
        }
        int viplv_after = viplv_before + 1;
        vipbeforlv.text = "VIP " + viplv_before + " 特权";
        vipbeforReward.text = "VIP " + viplv_before + " 礼包(活动界面购买)";
        // All rows and slots are hidden first, so that rows left over from a tier with more perks
        // do not stay on screen.
        for (int i = 0; i < 10; i++)
        {
            tequanbefor[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < 4; i++)
        {
            rewardbefor[i].SetActive(false);
        }
        List<string> tequantexts_before = VIPData.GetInstance().GetDataByVIPLv(viplv_before);
        if (tequantexts_before != null)
        {
            for (int i = 0; i < tequantexts_before.Count; i++)
            {
                if (i >= tequanbefor.Count)
                    return;
                UISprite s = tequanbefor[i].transform.GetComponent<UISprite>();
                // A perk row gets the star sprite when the player's real tier has reached the
                // column's tier, and the other sprite when it has not.
                if (nowDataVipLv >= viplv_before)//已激活
                {
                    s.atlas = GameManager.getAtlasByName("atlas 6");
                    s.spriteName = "xing";
                }
                else
                {
                    s.atlas = GameManager.getAtlasByName("atlsa 1");
                    s.spriteName = "shuo";
                }
                tequanbefor[i].transform.FindChild("Label").GetComponent<UILabel>().text = tequantexts_before[i];
                tequanbefor[i].gameObject.SetActive(true);
            }
        }
        // Gift data for tier n is stored at vips[n-1]; rewardtype, targetid and count are
        // comma-separated lists that run in parallel.
        if (viplv_before != 0)
        {
            //显示vip等级奖励
            VIPInfo v = DataManager.GetInstance().catdata.vips[viplv_before - 1];
            string[] rewardtypes = v.rewardtype.Split(',');
            string[] rewardtargets = v.targetid.Split(',');
            string[] rewardcounts = v.count.Split(',');

            // k counts the slots filled so far, up to four. A reward that drawRewardIcon rejects
            // does not use up a slot.
            int k = 0;
            for (int i = 0; i < rewardtypes.Length; i++)
            {
                if (k < rewardtypes.Length && k < 4)
                {
                    if (drawRewardIcon(rewardbefor[k], int.Parse(rewardtypes[i]),
                        int.Parse(rewardtargets[i]), int.Parse(rewardcounts[i])))
                    {
                        rewardbefor[k].SetActive(true);
                        k++;
                    }
                }
            }
        }

        #region 隐藏所有
        for (int i = 0; i < 10; i++)
        {
            tequanafter[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < 4; i++)
        {
            rewardafter[i].gameObject.SetActive(false);
        }
        #endregion
        // The right column's tier is capped at 15.
        if (viplv_after > 15)
        {
            viplv_after = 15;
        }
        if (viplv_after <= 15)
        {
            vipafterlv.text = "VIP " + viplv_after + " 特权";
            vipafterReward.text = "VIP " + viplv_after + " 礼包(活动界面购买)";
            List<string> tequantexts_after = VIPData.GetInstance().GetDataByVIPLv(viplv_after);
            if (tequantexts_after != null)
            {
                for (int i = 0; i < tequantexts_after.Count; i++)
                {
                    if (i >= tequanafter.Count)
                        return;
                    UISprite s = tequanafter[i].transform.GetComponent<UISprite>();
                    if (nowDataVipLv >= viplv_after)//已激活
                    {
                        s.atlas = GameManager.getAtlasByName("atlas 6");
                        s.spriteName = "xing";
                    }
                    else
                    {
                        s.atlas = GameManager.getAtlasByName("atlsa 1");
                        s.spriteName = "shuo";
                    }
                    tequanafter[i].transform.FindChild("Label").GetComponent<UILabel>().text = tequantexts_after[i];
                    tequanafter[i].gameObject.SetActive(true);
                }
            }

            //显示vip等级奖励
            VIPInfo v2 = DataManager.GetInstance().catdata.vips[viplv_after - 1];
            string[] rewardtypes2 = v2.rewardtype.Split(',');
            string[] rewardtargets2 = v2.targetid.Split(',');
            string[] rewardcounts2 = v2.count.Split(',');

            // The same slot-filling as the left column, using the right column's tier data.
            int k = 0;
            for (int i = 0; i < rewardtypes2.Length; i++)
            {
                if (k < rewardtypes2.Length && k < 4)
                {
                    if (drawRewardIcon(rewardafter[k], int.Parse(rewardtypes2[i]),
                        int.Parse(rewardtargets2[i]), int.Parse(rewardcounts2[i])))
                    {
                        rewardafter[k].SetActive(true);
                        k++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 这些图集是动态加载的图集
    /// </summary>
    private bool drawRewardIcon(GameObject rewardIcon, int rewardtype,int targetid, int count)
    {
        // Every gift slot needs a background "Sprite", a "name" label and a "jianglicount" label
        // child.
        UISprite s = rewardIcon.transform.GetComponent<UISprite>();
        UISprite bg = rewardIcon.transform.FindChild("Sprite").GetComponent<UISprite>();
        UILabel name = rewardIcon.transform.FindChild("name").GetComponent<UILabel>();
        UILabel jianglicout = rewardIcon.transform.FindChild("jianglicount").GetComponent<UILabel>();
        // A cat reward is skipped (returns false) when the player's cat of that id is already at
        // the maximum level, so the caller leaves that slot free for the next reward.
        if (rewardtype == (int)RewardType.CAT)
        {
            CatSave dog = DataManager.GetInstance().GetCatSave(targetid);
            if (dog.lv >= GameManager.catmaxlevel)
            {
                return false;
            }
        }
        name.text = GameManager.GetRewardTypeName((RewardType)rewardtype, targetid);
        // The sprite record supplies the atlas, icon name and background sprite name; the atlas is
        // looked up by name each time.
        nguisprite sp = GameManager.GetRewardTypeSprite((RewardType)rewardtype, targetid);
        s.atlas = GameManager.getAtlasByName(sp.atlasname);
        s.spriteName = sp.spritename;
        bg.spriteName = sp.dispritename;
        jianglicout.text = count+ "";
        return true;
    }
	

    /// <summary>
    /// Steps back one tier and stops at 1, since level 0 shows the same page.
    /// </summary>
    private void onclickleft(object obj)
    {
        if (nowShowVipLv > 1)
        {
            RefreshVipTeQuan(nowShowVipLv - 1);
        }
    }

    /// <summary>
    /// 点击下一页
    /// </summary>
    private void onclickright(object obj)
    {
        if (nowShowVipLv < 15)
        {
            // From 0 the page jumps to 2, because 0 and 1 both render tiers 1/2. Otherwise the
            // page moves up one; from 14 the next level is 15, which is clamped back to 14.
            if (nowShowVipLv == 0)
            {
                RefreshVipTeQuan(nowShowVipLv + 2);
            }
            else
            {
                RefreshVipTeQuan(nowShowVipLv + 1);
            }
        }
    }

	/// <summary>
	/// Dispatches on the clicked object's name, so these strings must match the child names used in
	/// Init.
	/// </summary>
	private void OnClick(GameObject obj)
	{
        if (obj.name == "CloseBtn")
        {
            Show(false);
            UIControl.GetInstance().ClosePanelUITV(gameObject);
            
        }
        // The buy button only hides and closes the panel, the same as the close button.
        if (obj.name == "buybtn")
        {
            Show(false);
            UIControl.GetInstance().ClosePanelUITV(gameObject);
        }
        if (obj.name == "leftBtn")
        {
            onclickleft(null);
        }
        if (obj.name == "rightBtn")
        {
            onclickright(null);
        }
	}
}
