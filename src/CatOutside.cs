/*
 * Drives one cat spawned outdoors. Init links it to its pooled transform and Spine skeleton, then
 * either rolls a random care request or takes a given one, showing a need panel through
 * OutSideOperationPanel. While a request is pending, hasfeed is false and tapping the cat opens
 * the feed panel; otherwise a tap shows a talk bubble and plays the cat's sound. OutSide owns the
 * list these cats live in, and its counts cap how many requests can exist.
 */
using UnityEngine;
using PathologicalGames;
using DG.Tweening;
using DarkTonic.MasterAudio;
using UnityEngine.UI;

//  外面的猫
public class CatOutside
{
    public Transform transform;
    private SkeletonAnimation skeletonanimation;
    public CatInfo catinfo;
    //  猫的需求类型
    private CatNeedType catneedtype;
    public CatNeedPanel catneedpanel;
    //  代表用的
    public Transform cathead;
    //  是否已完成需求
    public bool hasfeed = true;
    public GameObject t = new GameObject();
    //  t 是否仍是初始的空物体
    private bool tisplaceholder = true;

    public void Init(CatInfo ci)
    {
        this.catinfo = ci;
        skeletonanimation = transform.FindChild("Skeleton").GetComponent<SkeletonAnimation>();
        MonoComponent mono = transform.GetComponent<MonoComponent>();
        mono.OnUpdate = Update;
        cathead = transform.FindChild("head");
        t.gameObject.SetActive(false);
        // The roll reads OutSide's needy-cat count before this cat is added to that list, so it
        // counts only cats already placed.
        randomNeed();
    }
    public void Init(CatInfo ci, CatNeedType cnt, bool onr)
    {
        this.catneedtype = cnt;
        this.catinfo = ci;
        skeletonanimation = transform.FindChild("Skeleton").GetComponent<SkeletonAnimation>();
        MonoComponent mono = transform.GetComponent<MonoComponent>();
        mono.OnUpdate = Update;
        cathead = transform.FindChild("head");
        t.gameObject.SetActive(false);
        // A forced request skips all the caps and chance rolls in randomNeed.
        hasfeed = false;
        catneedpanel = OutSideOperationPanel.GetInstance().InitCatNeed(this);
        catneedpanel.Resect(DataManager.GetInstance().GetCatNeed(cnt).ImageName);
    }
    public CatInfo getCatInfo()
    {
        return this.catinfo;
    }
    public bool randomNeed()
    {
        CatSave catsave = DataManager.GetInstance().GetCatSave(catinfo.id);
        // At most five requests may be pending at once, and pending requests plus cats already
        // played with must stay below the maximum. For example, with a maximum of 10 and 8 played,
        // one pending request allows another (1 + 8 = 9), but two do not (2 + 8 = 10).
        if (hasfeed && OutSide.GetInstance().getCatNeedCount() < 5)
        {
            if (OutSide.GetInstance().getCatNeedCount() + DataManager.GetInstance().catsavedata.account.playcatcount < DataManager.GetInstance().getMaxPlayCatCount())
            {
                if (UnityEngine.Random.Range(0, 100) < 50 && catsave.lv < GameManager.catmaxlevel)
                {
                    // Integer Range excludes the upper bound, so this yields 1, 2 or 3, and a
                    // further 40 percent roll replaces it with FOOD.
                    catneedtype = (CatNeedType)UnityEngine.Random.Range(1, 4);
                    if (UnityEngine.Random.Range(0, 100) < 40)
                    {
                        catneedtype = CatNeedType.FOOD;
                    }
                    catneedpanel = OutSideOperationPanel.GetInstance().InitCatNeed(this);
                    catneedpanel.Resect(DataManager.GetInstance().GetCatNeed(catneedtype).ImageName);
                    hasfeed = false;
                    return true;
                }
                else
                {
                    // Only a failed chance or level roll marks the cat as settled; when the caps
                    // block a request, hasfeed keeps its value.
                    hasfeed = true;
                }
            }
        }
        return false;
    }
    public void refreshState()
    {
        if (DataManager.GetInstance().catsavedata.account.playcatcount >= DataManager.GetInstance().getMaxPlayCatCount())
        {
            // Once the play limit is reached, any pending request is dropped and its panel
            // removed.
            hasfeed = true;
            DestroyUI();
        }
    }
    public void DestroyUI()
    {
        if (catneedpanel != null)
        {
            catneedpanel.Destroy();
        }
    }

    public void Update(float sincestartup)
    {

    }
    //  行为开始
    public void SetSortingOrder(int o)
    {
        skeletonanimation.GetComponent<Renderer>().sortingOrder = o;
    }
    public void SetAnimation(string s, bool loop, float timescale)
    {
        skeletonanimation.timeScale = timescale;
        skeletonanimation.state.SetAnimation(0, s, loop);
    }
    public void Choose()
    {
        if (!hasfeed)
        {
            FeedPanel.GetInstance().Refresh(catinfo, catneedtype, this);
        }
        else
        {
            if (!t.gameObject.activeSelf)
            {
                string s = catinfo.outsidetalk[UnityEngine.Random.Range(0, catinfo.outsidetalk.Count)];
                // The bubble goes right of the head when the cat sits left of x = -5, and left of
                // it otherwise. A new bubble is made only while the previous one is inactive.
                if (tisplaceholder)
                {
                    UnityEngine.Object.Destroy(t);
                    tisplaceholder = false;
                }
                if (transform.localPosition.x < -5)
                {
                    t = UIControl.GetInstance().InitSay2(cathead.position + new Vector3(1f, 1f), s);

                }
                else
                {
                    t = UIControl.GetInstance().InitSay(cathead.position + new Vector3(-1f, 1), s);

                }
                SoundManager.GetInstance().PlaySound(catinfo.soundname);
            }
        }
    }
}
