/*
 * Binds one row of the daily-mission list to a mission save. Init finds the row's child widgets by
 * name and hooks the claim button, so it must run before Refresh. Refresh looks up the mission by
 * the save's id and fills in the texts, icon and reward art, then shows one of three things: the
 * claim button, the claimed marker or the progress text. Refresh also keeps the mission that
 * OnClick acts on, so a click needs at least one Refresh with a non-null save first. A click marks
 * the mission taken, grants its reward, shows the reward notice and asks the activity and reward
 * panels to redraw.
 */
using UnityEngine;
using System.Collections.Generic;

//每日任务一行: 名称, 说明, 进度, 奖励; btn 领取
public class dailyMissionUI
{
    public Transform trans;
    private DailyMission mission;
    private UILabel name;
    private UILabel des;
    private UILabel jindu;
    private UISprite icon;
    private UISprite jiangliicon;
    private UILabel jianglicount;
    private GameObject btn;
    private GameObject info;

    public void Init(Transform row, int index1)
    {
        trans = row;
        name = trans.FindChild("name").GetComponent<UILabel>();
        des = trans.FindChild("des").GetComponent<UILabel>();
        jindu = trans.FindChild("jindu").GetComponent<UILabel>();
        icon = trans.FindChild("icon").GetComponent<UISprite>();
        jiangliicon = trans.FindChild("jianglicon1").GetComponent<UISprite>();
        jianglicount = trans.FindChild("jianglicount1").GetComponent<UILabel>();
        info = trans.FindChild("info").gameObject;
        btn = trans.FindChild("btn").gameObject;
        btn.GetComponent<UIEventListener>().onClick += OnClick;
    }

    //save 为 null 时今天无法完成, 隐藏
    public void Refresh(DailyBagSave save)
    {
        if (save == null)
        {
            trans.gameObject.SetActive(false);
            return;
        }
        trans.gameObject.SetActive(true);
        // The mission is kept in a field, so the button always claims the mission of the last
        // non-null save given to Refresh.
        mission = DataManager.GetInstance().GetDailyMission(save.id);
        name.text = mission.name;
        // A single space in note2 marks a text with no count, and then only note1 shows. Otherwise
        // the target count sits between the two notes: note1 "Catch ", target 10 and note2 " fish"
        // give "Catch 10 fish".
        if (mission.note2 == " ")
        {
            des.text = mission.note1;
        }
        else
        {
            des.text = mission.note1 + mission.targetcount + mission.note2;
        }
        icon.spriteName = mission.image;
        // The reward art is chosen from the reward type and target id, and its atlas is looked up
        // by name before the sprite name is set.
        nguisprite ngui = GameManager.GetRewardTypeSprite(mission.rewardtype, mission.targetid);
        jiangliicon.atlas = GameManager.getAtlasByName(ngui.atlasname);
        jiangliicon.spriteName = ngui.spritename;
        jianglicount.text = "x" + mission.count;

        // Taken is checked first, so a claimed mission shows the marker even when its count still
        // meets the target.
        if (save.taken == 1)
        {
            btn.SetActive(false);
            info.SetActive(true);
            jindu.gameObject.SetActive(false);
        }
        else if (save.currentcount >= mission.targetcount)
        {
            btn.SetActive(true);
            info.SetActive(false);
            jindu.gameObject.SetActive(false);
        }
        else
        {
            btn.SetActive(false);
            info.SetActive(false);
            jindu.gameObject.SetActive(true);
            // For example, a count of 3 against a target of 10 shows "进度:3/10".
            jindu.text = "进度:" + save.currentcount + "/" + mission.targetcount;
        }
    }

    void OnClick(GameObject obj)
    {
        // The mission is marked taken before its reward is granted. Nothing here hides the button,
        // so the row changes only when Refresh runs again.
        DataManager.GetInstance().DailyBagTaken(mission.id);
        DataManager.GetInstance().GetReward(mission.rewardtype, mission.targetid, mission.count);
        // The notice gets a one-item list built from the mission's own reward fields, and count2
        // and rand stay 0 in the new struct.
        rewardInfo ri = new rewardInfo();
        ri.type = mission.rewardtype;
        ri.targetid = mission.targetid;
        ri.count = mission.count;
        NoticeRewardPanel.GetInstance().refresh(new List<rewardInfo>() { ri });
        ActivityPanel.GetInstance().RefreshDailyMission();
        JiangliPanel.GetInstance().RefRedInfo();
    }
}
