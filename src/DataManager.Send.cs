/*
 * Keeps the save records for dispatch tasks. InsertSend adds a record with start time, cats and
 * skills at "0", and StartSend stamps a start time and the comma-joined cat ids. The skill and
 * quit calls add further timestamps, and DeleteSend removes the record. Lookups scan catdata.sends
 * or catsavedata.sendList by id, and each change is followed by WriteSave("sendList").
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;

/// 派遣任务：时间用本机时钟(计时处读的是 DateTime.Now)，"0" 为未开始/未使用
public partial class DataManager
{
    /// 从某类任务(1-3)里随机一个
    public SendInfo randSend(int missiontype)
    {
        List<SendInfo> sends = new List<SendInfo>();
        foreach (SendInfo s in catdata.sends)
        {
            if (s.missiontype == missiontype)
            {
                sends.Add(s);
            }
        }
        // Needs at least one task of the given type. Random.Range with int bounds excludes the
        // upper bound, so each matching task is equally likely.
        return sends[Random.Range(0, sends.Count)];
    }

    public SendInfo getSendInfo(int id)
    {
        foreach (SendInfo s in catdata.sends)
        {
            if (s.id == id)
            {
                return s;
            }
        }
        return new SendInfo();
    }

    private SendSave getSendSave(int id)
    {
        foreach (SendSave s in catsavedata.sendList)
        {
            if (s.id == id)
            {
                return s;
            }
        }
        // When no record has the id, a new SendSave outside sendList is returned, so changes that
        // StartSend, UseSkillSend or QuitSend make to it are not kept in the list.
        return new SendSave();
    }

    public void InsertSend(SendInfo info)
    {
        SendSave save = new SendSave();
        save.id = info.id;
        save.starttime = "0";
        save.appeartime = DateTime.Now.ToString();
        save.cat = "0";
        save.skill1 = "0";
        save.skill2 = "0";
        catsavedata.sendList.Add(save);
        WriteSave("sendList");
    }

    public void DeleteSend(int id)
    {
        catsavedata.sendList.RemoveAll(s => s.id == id);
        WriteSave("sendList");
    }

    /// 猫在已出发(未放弃)的任务队伍里，直到领取奖励删掉任务为止
    public bool isSendingCat(int catid)
    {
        foreach (SendSave s in catsavedata.sendList)
        {
            // Quitting also sets starttime, so the "quit" marker is what keeps quit tasks out.
            // Each part of cat must parse as an int, as StartSend writes it.
            if (s.starttime != "0" && s.cat != "quit")
            {
                foreach (string c in s.cat.Split(','))
                {
                    if (int.Parse(c) == catid)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    public void StartSend(List<int> cats, int id)
    {
        SendSave save = getSendSave(id);
        save.starttime = DateTime.Now.ToString();
        save.cat = string.Join(",", cats);
        WriteSave("sendList");
    }

    public void UseSkillSend(int skill, int id)
    {
        SendSave save = getSendSave(id);
        if (skill == 1)
        {
            save.skill1 = DateTime.Now.ToString();
        }
        else
        {
            save.skill2 = DateTime.Now.ToString();
        }
        WriteSave("sendList");
    }

    /// 放弃：从现在起冷却 5 小时
    public void QuitSend(SendInfo info)
    {
        SendSave save = getSendSave(info.id);
        save.cat = "quit";
        save.starttime = DateTime.Now.ToString();
        WriteSave("sendList");
    }
}
