/*
 * Builds the seven-day login panel from the day7gifts list and sets each slot's state from the
 * saved sevenDayIndex and sevenDayTime. Init finds the labels, button and seven items, then
 * refreshStat asks Refresh whether a reward is claimable and passes a state code to every item.
 * updata must be called every frame: each ten seconds it shows the server time and redraws only
 * when Refresh's answer differs from the cached canGet.
 */
using UnityEngine;
using System.Collections.Generic;
using Gserver;
using UnityEngine.UI;
using System;

public class sevenDayLoginActivity :PanelBase
{
    private static sevenDayLoginActivity _instance = new sevenDayLoginActivity();
    public static sevenDayLoginActivity GetInstance()
    {
        return _instance;
    }

    private UILabel timeLabel;
    private UILabel timeLabel_now;
    private UIButton getBtn;
    private List<sevenDayLoginItem> items = new List<sevenDayLoginItem>();
    public bool canGet=false;
    float updatatime = 0f;
    public void Init()
    {
        timeLabel = transform.FindChild("time").GetComponent<UILabel>();
        timeLabel_now= transform.FindChild("time_now").GetComponent<UILabel>();
        getBtn = transform.FindChild("btn").GetComponent<UIButton>();
        getBtn.GetComponent<UIEventListener>().onClick += OnClick;
        items.Clear();
        for (int i = 0; i < 7; i++)
        {
            sevenDayLoginItem item = new sevenDayLoginItem();
            item.transform = transform.FindChild("Scroll View/UIGrid/item" + (i + 1));
            // Items stack downward 160 units apart from y 190, so item3 (i = 2) lands at y -130,
            // and its z is kept.
            item.transform.localPosition = new Vector3(453, 190 - 160 * i,item.transform.localPosition.z);
            item.Init();
            // Slots beyond the length of the gift list get no Reset and keep their Init state.
            if (DataManager.GetInstance().catdata.day7gifts.Count > i)
            {
                item.Reset(DataManager.GetInstance().catdata.day7gifts[i], i + 1);
            }
            items.Add(item);
            refreshStat();
        }
    }
    public bool Refresh()
    {
        int index = DataManager.GetInstance().catsavedata.account.sevenDayIndex;
        bool ret=false;
        // A fresh account (index 0) is claimable even when the stored time fails to parse, because
        // the check below can only set true, never clear it.
        if (index == 0)
        {
            ret = true;
        }
        // An index of 7 or more means all seven days are used, so nothing is claimable.
        if(index>=7)
        {
            ret=false;
        }
        else
        {
            DateTime lastTime;
            if (DateTime.TryParse(DataManager.GetInstance().catsavedata.account.sevenDayTime,out lastTime) &&GameManager.isDaySecond(lastTime))
            {
                ret = true;
            }
        }
        return ret;
    }
    public void refreshStat()
    {
        canGet = Refresh();
        int index = DataManager.GetInstance().catsavedata.account.sevenDayIndex;
        for (int i = 0; i < items.Count; i++)
        {
            // With index 2 and canGet true, item 2 gets code 1, items 0 and 1 get 3, and the rest
            // get 2.
            if (canGet && index == i)
            {
                items[i].refreshStat(1);
            }else if(index>i)
            {
                items[i].refreshStat(3);
            }
            else
            {
                items[i].refreshStat(2);
            }
        }
        // An empty saved time leaves the label's current text in place.
        if(DataManager.GetInstance().catsavedata.account.sevenDayTime!=string.Empty)
        {
            timeLabel.text=DataManager.GetInstance().catsavedata.account.sevenDayTime;
        }
    }
    public void updata()
    {
        if (transform != null && timeLabel_now != null)
        {
            updatatime += Time.deltaTime;
            if (updatatime >= 10.0f)
            {
                updatatime = 0f;
                timeLabel_now.text = GetSeverTime.GetInstance().GetTime().ToString();
                // Comparing with canGet means all seven items are redrawn only when availability
                // changes, not every ten seconds.
                if (Refresh() != canGet)
                {
                    refreshStat();
                }
            }
        }
    }
    private void OnClick(GameObject obj)
    {
    }
}
