/*
 * Tracks one plot's growing crop. Init binds the plot's UI slot. Refresh stores the save and type
 * data, creates the model once, works out the finish time from gardener speed and VIP bonus, and
 * hooks Update to the model's per-frame callback. Update shows the countdown or the ready text,
 * and every 10 seconds it switches the model to one of four growth forms and reports the stage to
 * Garden. Clear hides the UI and destroys the model.
 */
using System;
using UnityEngine;

public class Tree
{
    private TreeUI treeui;
    public Transform transform;
    private GameObject[] forms;

    private TreeInfo treeinfo;
    private GardenSave gardensave;
    private GameObject treeInit;

    private DateTime finishTime;
    public TimeSpan lasttime; //剩余时间  
    public float timecounting;
    private float speed;

    public Tree()
    {
        forms = new GameObject[4];
    }

    public void Init(int id)
    {
        treeui = GardenOperationPanel.GetInstance().treesui[id - 1];
    }

    public TreeInfo getTreeInfo()
    {
        return treeinfo;
    }

    /// <summary>
    /// Runs only after Refresh has hooked it to a loaded model.
    /// </summary>
    private void Update(float sincestartup)
    {
        timecounting += Time.deltaTime;
        lasttime = finishTime - GetSeverTime.GetInstance().GetTime();
        // Progress is measured in minutes: needtime 60 with speed 20 gives 48, so 24 minutes after
        // starttime the percent is 0.5 and the form is 2.
        float _needtime = treeinfo.needtime * (1f - (speed / 100));
        TimeSpan _usedTime = GetSeverTime.GetInstance().GetTime() - gardensave.starttime;
        float _percent = (float)_usedTime.TotalMinutes / _needtime;

        // When the crop is done, percent is forced to 1 and timecounting to 10, so the final form
        // and state 4 are applied in this same frame.
        if (lasttime.TotalSeconds <= 0)
        {
            GardenOperationPanel.GetInstance().SetRedPointPiece();
            treeui.Refresh("可以收获!", 1);
            treeui.RefreshTimeSprite(true);
            _percent = 1;
            timecounting = 10;
        }
        else
        {
            // Hours come from TotalHours and can exceed 24: 26 h 5 min 3 s shows 26:05:03.
            string _time = (lasttime.TotalHours < 10 ? "0" : string.Empty) + (int)lasttime.TotalHours + ":" + (lasttime.Minutes < 10 ? "0" : string.Empty) + lasttime.Minutes + ":" + (lasttime.Seconds < 10 ? "0" : string.Empty) + lasttime.Seconds;
            treeui.Refresh(_time, _percent);
            treeui.RefreshTimeSprite(false);
        }

        // Thresholds: below 0.3 gives form 1, from 0.3 form 2, from 0.7 form 3, and at 1 form 4.
        if (timecounting >= 10.0f)
        {
            if (_percent >= 1)
            {
                Garden.GetInstance().refreshGardenerState(gardensave.id, 4);
                refreshform(4);
            }
            else if (_percent >= 0.7f)
            {
                Garden.GetInstance().refreshGardenerState(gardensave.id, 3);
                refreshform(3);
            }
            else if (_percent >= 0.3f)
            {
                Garden.GetInstance().refreshGardenerState(gardensave.id, 2);
                refreshform(2);
            }
            else
            {
                Garden.GetInstance().refreshGardenerState(gardensave.id, 1);
                refreshform(1);
            }
            timecounting = 0;
        }
    }

    private void refreshform(int id)
    {
        for (int i = 0; i < forms.Length; i++)
        {
            if (i == id - 1)
                forms[i].SetActive(true);
            else
                forms[i].SetActive(false);
        }
    }

    public void Refresh(TreeInfo ti, GardenSave gs)
    {
        treeinfo = ti;
        gardensave = gs;
        // The model is built only when none exists, so a later Refresh keeps the first prefab. A
        // failed load leaves forms empty and Update unhooked.
        if (treeInit == null)
        {
            treeui.Show(true);
            GameObject obj = Resources.Load("Prefabs/Garden/Tree0" + ti.id) as GameObject;
            if (obj)
            {
                treeInit = UnityEngine.Object.Instantiate(obj, Garden.GetInstance().transform) as GameObject;
                treeInit.transform.position = transform.position;
                MonoComponent component = treeInit.GetComponent<MonoComponent>();
                component.OnUpdate = Update;
                for (int i = 0; i < 4; i++)
                {
                    forms[i] = treeInit.transform.FindChild("form" + (i + 1)).gameObject;
                    // gs.id + 1 sorts later plots above earlier ones.
                    forms[i].transform.GetComponent<SpriteRenderer>().sortingOrder = gs.id + 1;
                }
            }
        }

        GardenerInfo _speedinfo = DataManager.GetInstance().getGardenerInfo(gardensave.id, DataManager.GetInstance().catsavedata.account.gardenerList[gardensave.id - 1]);
        //获取0级的速度油在获取vip特权为1级的速度
        int _vipllevel = DataManager.GetInstance().GetVIPLevel();
        int _speeduplevel = 0;
        if (_vipllevel > 0)
        {
            VIPInfo vipinfo = DataManager.GetInstance().GetVipInfo(_vipllevel - 1);
            if (vipinfo.farmerup > 0)
            {
                _speeduplevel = vipinfo.farmerup;
            }
        }
        // Speed is the gardener's level speed plus VIP farmerup percent, capped at 100, which
        // makes the grow time 0.
        speed = _speedinfo.speed + _speeduplevel;
        if (speed > 100)
        {
            speed = 100;
        }

        //播种时间计算 (播种时间单位:分钟) * (1 - 速度)
        int _needSeconds = Convert.ToInt32((ti.needtime * 60) * (1f - (speed / 100)));
        finishTime = gs.starttime.AddSeconds(_needSeconds);
        // Above 10, so the next Update applies the current form immediately.
        timecounting = 11;
    }

    public void Clear()
    {
        if (treeui != null)
        {
            treeui.Show(false);
        }

        // Unity's equality treats a destroyed object as null, so a later Refresh builds a new
        // model.
        if (treeInit)
        {
            UnityEngine.Object.Destroy(treeInit);
        }
    }

    public void Show(bool b)
    {
        transform.gameObject.SetActive(b);
    }
}
