/*
 * Drives one row of a recharge-threshold reward list. Init binds the row's widgets by name under
 * an externally assigned transform. Reset fills up to three reward slots and sets the claim button
 * from the player's recharge total and claim flags. A button click then either opens the payment
 * panel or grants the rewards. Reset stores the reward list and id that OnClick and Get use later,
 * so Reset must run before a click is handled. Claim state is carried by iscan and by the button's
 * label text, and OnClick reads both to pick its branch.
 */
using UnityEngine;
using System.Collections.Generic;
public class ActRewardItem
{
    List<rewardInfo> rewardas = new List<rewardInfo>();
    /// <summary>
    /// Must be assigned by the owner before Init, since every lookup in this class starts from it.
    /// </summary>
    public Transform transform;
    UILabel name;
    UILabel cost;
    public bool iscan;
    /// <summary>
    /// The six three-element arrays share one slot index, so slot k in each array belongs to the
    /// child "jianglicon(k+1)".
    /// </summary>
    UILabel[] jianglicount = new UILabel[3];
    UILabel[] propname = new UILabel[3];
    UISprite[] jiangliicon = new UISprite[3];
    GameObject[] jiangliG = new GameObject[3];
    UISprite[] jianglibg = new UISprite[3];
    UISprite[] quality = new UISprite[3];
    private int thisid;
    public UIButton btn;
    public UILabel suo;
    public void Init()
    {
        name = transform.FindChild("name").GetComponent<UILabel>();
        btn = transform.FindChild("btn").GetComponent<UIButton>();
        suo = transform.FindChild("suo").GetComponent<UILabel>();
        // Each Init call adds another subscription, so a second Init on the same row makes one
        // click run OnClick twice.
        btn.GetComponent<UIEventListener>().onClick += OnClick;
        for (int i = 0; i < 3; i++)
        {
            jiangliG[i] = transform.FindChild("jianglicon" + (i + 1)).gameObject;
            jianglicount[i] = transform.FindChild("jianglicon" + (i + 1)).FindChild("jianglicount" + (i + 1)).GetComponent<UILabel>();
            jiangliicon[i] = transform.FindChild("jianglicon" + (i + 1)).FindChild("SpriteIcon").GetComponent<UISprite>();
            jianglibg[i] = transform.FindChild("jianglicon" + (i + 1)).FindChild("Sprite").GetComponent<UISprite>();
            propname[i] = transform.FindChild("jianglicon" + (i + 1)).FindChild("name").GetComponent<UILabel>();
            quality[i] = transform.FindChild("jianglicon" + (i + 1)).FindChild("quality").GetComponent<UISprite>();
        }
    }
    /// <summary>
    /// condition is the threshold compared against the recharge total divided by 10. It is also
    /// multiplied by 100 to look up the price text shown as the row title.
    /// </summary>
    public void Reset(List<rewardInfo> list, int id, int condition)
    {
        rewardas = list;
        thisid = id;
        var a = GSDKpay.GetInstance().GetGsdkPrice(condition * 100);
        // The price array is read as currency in [0], amount in [1] and ready-made text in [2].
        // With "RMB" the title becomes amount plus 元, so amount "6" gives "6元"; any other currency
        // uses [2] as is.
        if (a[0] == "RMB")
        {
            name.text = a[1] + "元";
        }
        else
        {
            name.text = a[2];
        }

        // Copies the reward list into parallel arrays of type, target id and count, indexed like
        // the list.
        int[] type_ = new int[list.Count];
        int[] targetid_ = new int[list.Count];
        int[] count = new int[list.Count];

        for (int i = 0; i < list.Count; i++)
        {
            type_[i] = (int)list[i].type;
            targetid_[i] = list[i].targetid;
            count[i] = list[i].count;
        }
        suo.gameObject.SetActive(false);
        int j = 0;
        // All slots are hidden first, so when the list has fewer than three rewards, slots left
        // over from an earlier Reset do not stay visible.
        for (int i = 0; i < 3; i++)
        {
            jianglicount[i].gameObject.SetActive(false);

        }


        for (int i = 0; i < 3; i++)
        {
            jiangliG[i].SetActive(false);
            jiangliicon[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < 3; i++)
        {
            jianglibg[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < type_.Length; i++)
        {

            // At most three rewards are displayed. Extra entries are ignored here but are still
            // granted, because Get walks the whole stored list.
            if (j > 2)
                break;
            propname[j].text = GameManager.GetRewardTypeName((RewardType)type_[i], targetid_[i]);
            var arrow = transform.FindChild("jianglicon" + (i + 1) + "/arrow").gameObject;
            arrow.SetActive(false);
            jiangliG[i].SetActive(true);
            jianglibg[j].gameObject.SetActive(true);
            jianglicount[j].text = "" + count[i];
            jiangliicon[j].gameObject.SetActive(true);
            jianglicount[j].gameObject.SetActive(true);
            // The default layout is reapplied on every pass because the CAT branch moves the count
            // and name. Without it, a slot that last showed a cat would keep the cat layout.
            propname[j].transform.localPosition = new Vector3(-2, -50.58f, 0);
            jianglicount[j].pivot = UIWidget.Pivot.Right;
            jianglicount[j].transform.localPosition = new Vector3(23, -20, 0);
            jiangliicon[j].transform.GetComponent<UISprite>().width = 64;
            jiangliicon[j].transform.GetComponent<UISprite>().height = 64;
            quality[j].gameObject.SetActive(false);
            nguisprite sp = new nguisprite();
            if (type_[i] == (int)RewardType.GOLDFISH)
            {
               sp = GameManager.GetRewardTypeSprite(RewardType.GOLDFISH, 0);
            }
            else if (type_[i] == (int)RewardType.SILVERFISH)
            {
                sp = GameManager.GetRewardTypeSprite(RewardType.SILVERFISH, 0);
            }
            else if (type_[i] == (int)RewardType.CAN)
            {
                sp = GameManager.GetRewardTypeSprite(RewardType.CAN, 0);
            }
            else if (type_[i] == (int)RewardType.NUT)
            {
                // Nut rewards get a quality badge named "level" plus the lower-cased quality text,
                // shrunk to 0.6 scale after MakePixelPerfect sizes it to the sprite.
                sp = GameManager.GetRewardTypeSprite(RewardType.NUT, targetid_[i]);
                Nut nut = DataManager.GetInstance().getNutInfo(targetid_[i]);
                quality[j].gameObject.SetActive(true);
                quality[j].spriteName = "level" + nut.quality.ToString().ToLower();
                quality[j].MakePixelPerfect();
                quality[j].transform.localScale = new Vector3(0.6f, 0.6f, 1f);
            }
            else if (type_[i] == (int)RewardType.CAT)
            {
                CatSave cs = DataManager.GetInstance().GetCatSave(targetid_[i]);
                CatInfo ci = DataManager.GetInstance().GetCat(targetid_[i]);

                // A cat below the maximum level shows as a cat with the arrow and quality badge,
                // using a smaller 58 by 58 icon and a centred count.
                if (cs.lv < GameManager.catmaxlevel)
                {
                    jianglicount[j].pivot = UIWidget.Pivot.Center;
                    jianglicount[j].transform.localPosition = new Vector3(8, -61.8f, 0);
                    propname[j].transform.localPosition = new Vector3(0, -41.9f, 0);
                    arrow.SetActive(true);
                    sp = GameManager.GetRewardTypeSprite(RewardType.CAT, targetid_[i]);
                    jianglicount[j].text = "" + count[i];
                    jiangliicon[j].gameObject.SetActive(true);
                    jiangliicon[j].transform.GetComponent<UISprite>().width = 58;
                    jiangliicon[j].transform.GetComponent<UISprite>().height = 58;
                    quality[j].gameObject.SetActive(true);
                    quality[j].spriteName = "level" + ci.quality.ToString().ToLower();
                    quality[j].MakePixelPerfect();
                    quality[j].transform.localScale = new Vector3(0.6f, 0.6f, 1f);
                }
                else
                {
                    // A max-level cat is displayed as goldfish, with the amount taken from
                    // getreturnGoldFishByQuality. This changes the display only; Get still passes
                    // the CAT entry to GetReward.
                    sp = GameManager.GetRewardTypeSprite(RewardType.GOLDFISH, 0);
                    jianglicount[j].text = "" + GameManager.getreturnGoldFishByQuality(ci.quality);
                    propname[j].text = ("金鱼干");
                }
            }
            else if (type_[i] == (int)RewardType.ACCOUNTTOY01)
            {
                sp = GameManager.GetRewardTypeSprite(RewardType.ACCOUNTTOY01, targetid_[i]);
            }
            else if (type_[i] == (int)RewardType.ACCOUNTTOY02)
            {
                sp = GameManager.GetRewardTypeSprite(RewardType.ACCOUNTTOY02, targetid_[i]);
            }
            else if (type_[i] == (int)RewardType.ACCOUNTTOY03)
            {
                sp = GameManager.GetRewardTypeSprite(RewardType.ACCOUNTTOY03, targetid_[i]);
            }
            else if (type_[i] == (int)RewardType.REFRESHTICKET)
            {
                sp = GameManager.GetRewardTypeSprite(RewardType.REFRESHTICKET, 0);
            }
            else if (type_[i] == (int)RewardType.ROPE)
            {
                sp = GameManager.GetRewardTypeSprite(RewardType.ROPE, 0);
            }
            else if (type_[i] == (int)RewardType.ACOUNTTOYGROUP)
            {
                sp = GameManager.GetRewardTypeSprite(RewardType.ACOUNTTOYGROUP, 0);
            }
            else
            {
                sp = GameManager.GetRewardTypeSprite((RewardType)type_[i], 0);
            }
            // Whichever branch ran, the returned sprite data sets the icon's atlas and sprite, the
            // background sprite and the name colour.
            jiangliicon[j].atlas = GameManager.getAtlasByName(sp.atlasname);
            jiangliicon[j].spriteName = sp.spritename;
            jianglibg[j].spriteName = sp.dispritename;
            propname[j].color = sp.fontColor;
            j++;
               
        }
        // Integer division truncates, so a total of 1234 becomes 123. With condition 200 the
        // button reads 充值 and the lock text shows "(123/200)".
        int total = DataManager.GetInstance().GetTotalGoldFishAct() / 10;
        if (condition > total)
        {
            btn.gameObject.SetActive(true);
            btn.SetState(UIButtonColor.State.Normal, true);
            btn.GetComponent<BoxCollider>().enabled = true;
            btn.transform.FindChild("Label").GetComponent<UILabel>().text = "充值";
            suo.text = "(" + total.ToString() + "/" + condition.ToString() + ")";
            btn.normalSprite = "anniu_1";
            suo.gameObject.SetActive(true);
            iscan = false;
        }
        else
        {
            // Claim flags are a comma-separated string indexed by id - 1, so ids are 1-based and
            // id 2 reads the second field. A shorter string throws IndexOutOfRangeException. A
            // field that is neither "1" nor "0" leaves the button as it was.
            if (DataManager.GetInstance().GetTakeTotalGoldFishGift().Split(',')[id-1] == "1")
            {
                btn.gameObject.SetActive(true);
                btn.SetState(UIButtonColor.State.Normal, true);
                btn.transform.FindChild("Label").GetComponent<UILabel>().text = "已领取";
                btn.GetComponent<BoxCollider>().enabled = true;
                suo.gameObject.SetActive(true);
                btn.normalSprite = "anniu_3";
                suo.text = string.Empty;
                iscan = false;
            }
            else if (DataManager.GetInstance().GetTakeTotalGoldFishGift().Split(',')[id - 1] == "0")
            {
                btn.gameObject.SetActive(true);
                btn.SetState(UIButtonColor.State.Normal, true);
                btn.transform.FindChild("Label").GetComponent<UILabel>().text = "领取";
                btn.normalSprite = "anniu_2";
                btn.GetComponent<BoxCollider>().enabled = true;
                suo.gameObject.SetActive(false);
                iscan = true;
            }
        }
    }
    /// <summary>
    /// Chooses the action by the button's current label text, which Reset and the claim path below
    /// set.
    /// </summary>
    private void OnClick(GameObject obj)
    {
        if (obj.name == "btn")
        {
            if (obj.transform.FindChild("Label").GetComponent<UILabel>().text != "充值")
            {
                if (!iscan)
                {
                    // An unclaimable row shows the lock text as a notice only when that text is
                    // visible and non-empty. After a claim it is empty, so repeat clicks do
                    // nothing.
                    if (suo.gameObject.activeSelf && suo.text != null && suo.text != string.Empty)
                    {
                        NoticePanel.GetInstance().Notice01(suo.text);
                    }
                    return;
                }
                // Rewards are granted before the claim is recorded with BuyTakeTotalGoldFishGift.
                // The row is then switched to claimed in place, without another Reset.
                Get();
                DataManager.GetInstance().BuyTakeTotalGoldFishGift(thisid);
                btn.GetComponent<BoxCollider>().enabled = true;
                btn.SetState(UIButtonColor.State.Normal,true);
                btn.transform.FindChild("Label").GetComponent<UILabel>().text = "已领取";
                btn.normalSprite = "anniu_3";
                suo.text = string.Empty;
                suo.gameObject.SetActive(true);
                iscan = false;
                // Lets JiangliPanel recompute with the new claim recorded.
                JiangliPanel.GetInstance().RefRedInfo();
            }
            else
            {
				PayPanel.GetInstance().Show(true);
                 SoundManager.GetInstance().SetBackgroundMusic("shopAndEggs", 1.0f);   
            }
        }
    }
    public void Get()
    {
	// The full stored list is shown in the notice panel, then each entry is applied in order.
	// Duplicate entries are applied separately.
	NoticeRewardPanel.GetInstance().refresh(rewardas);
        foreach (rewardInfo rf in rewardas)
        {
            DataManager.GetInstance().GetReward(rf.type, rf.targetid, rf.count);
        }
    }

}
