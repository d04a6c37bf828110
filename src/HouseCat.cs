/*
 * Wraps a cat prefab shown in the house. Init caches its Spine skeleton and hooks an empty
 * per-frame handler. RefNeed gives the cat a care request with a need panel only while it is below
 * the maximum level, then refreshes the choose-cat panel either way.
 */
using UnityEngine;
using JsonData = LitJson.JsonData;
using JsonFx.Json;
using JsonFx;
using UnityEngine.UI;
using DG.Tweening;
using DarkTonic.MasterAudio;

public class HouseCat
{
    public Transform transform;
    public int id;
    public bool isteshucat;
    public CatNeedType catneedtype;
    public bool hasfeed;
    public CatNeedPanel catneedpanel;
    private SkeletonAnimation skeletonanimation;
    public Vector3 vect = Vector3.zero;
    public GameObject t = new GameObject();
    //  t 是否仍是初始的空物体
    private bool tisplaceholder = true;
    //  房子猫猫
    public HouseCat()
    {

    }
    public void Init()
    {
        skeletonanimation = transform.FindChild("Skeleton").GetComponent<SkeletonAnimation>();
        MonoComponent mono = transform.GetComponent<MonoComponent>();
        // Plain assignment replaces any handler already on this MonoComponent, and transform must
        // be set before Init runs.
        mono.OnUpdate = Update;
        t.gameObject.SetActive(false);
    }
    //  第一个气泡替换 t 之前，销毁初始的空物体
    public void DropPlaceholder()
    {
        if (tisplaceholder)
        {
            UnityEngine.Object.Destroy(t);
            tisplaceholder = false;
        }
    }
    public void RefNeed(CatNeedType cnt)
    {
        CatSave catsave = DataManager.GetInstance().GetCatSave(id);
        if (catsave.lv < GameManager.catmaxlevel)
        {
            catneedtype = cnt;
            // Here hasfeed true marks a pending request, the reverse of CatOutside, where false
            // does.
            hasfeed = true;
            catneedpanel = HouseOperationPanel.GetInstance().InitCatNeed(transform);
            catneedpanel.Resect(DataManager.GetInstance().GetCatNeed(cnt).ImageName);
        }
        else
        {
            // At maximum level no request or panel is created.
            hasfeed = false;
        }
        HouseChooseCatPanel.GetInstance().RefreshState();
    }
    public CatInfo getCatInfo()
    {
        return DataManager.GetInstance().GetCat(this.id);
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
    public void SetSortingOrder(int o)
    {
        skeletonanimation.GetComponent<Renderer>().sortingOrder = o;
    }
    public void SetAnimation(string s, bool loop)
    {
        skeletonanimation.state.SetAnimation(0, s, loop);
    }
}
