/*
 * Shows one dispatch mission slot: its conditions, a progress bar while it runs, and countdowns
 * while it waits or cools down. Refresh reads the save's start time: "0" means waiting to be sent,
 * a "quit" cat value means cooling down, and anything else means running. When a waiting or
 * cooling countdown passes zero and the SendDetail view is closed, the mission is deleted and a
 * random one of the same type is inserted in its place.
 */
using UnityEngine;
using System;

public class sendmissionUI
{
	public SendInfo sendinfo;
	public SendSave sendsave;
	UILabel nameLabel;
	UILabel describeLabel;
	UILabel timeLabel;
	UILabel stateLabel;
	GameObject nostart;
	UISlider slider;

	public sendmissionUI () 
	{
	}

	public void Init (Transform transform)
	{
		nameLabel = transform.FindChild ("name").GetComponent<UILabel> ();
		describeLabel = transform.FindChild ("describe").GetComponent<UILabel> ();
		timeLabel = transform.FindChild ("time").GetComponent<UILabel> ();
		stateLabel = transform.FindChild ("state").GetComponent<UILabel> ();
		slider = transform.FindChild ("slider").GetComponent<UISlider> ();
		nostart = transform.FindChild ("nostart").gameObject;
	}

	public void Refresh (SendInfo info,SendSave save)
	{
		sendinfo = info;
		sendsave = save;
		// A missing save or id 0 marks an empty slot and shows only the no-task text.
		if (save == null || save.id == 0) {
			timeLabel.text = string.Empty;
			describeLabel.text = "暂时没有任务";
			nostart.SetActive (true);
			slider.gameObject.SetActive (false);
		} else {
			// When both required counts are under 3, an extra line asks for at least 3 cats. The
			// bracketed hex codes are label colour tags.
			if(info.needpersonalitycount<3 && info.needqualitycount<3)
			{
				describeLabel.text = "[2E2225FF]任务条件:" + info.describe+"\n[2E2225FF]至少上阵[1BC8EAFF]3[2E2225FF]只以上猫咪";
			}else
			{
				describeLabel.text = "[2E2225FF]任务条件:" + info.describe;
			}
			if(save.starttime!="0")
			{
				// A quit mission cools down for 5 hours from its start time. Each countdown part
				// is padded to two digits, e.g. 7 minutes shows as "07".
				if (save.cat == "quit")
				{
					describeLabel.text = string.Empty;
					nostart.SetActive (true);
					slider.gameObject.SetActive (false);
					DateTime starttime;
					DateTime.TryParse (save.starttime,out starttime);
					DateTime renewTime=starttime.AddHours(5);
					TimeSpan ts=renewTime-DateTime.Now;
					string h = (ts.Hours>= 10 ? string.Empty : "0") + ts.Hours;
					string m = (ts.Minutes >= 10 ? string.Empty : "0") + ts.Minutes;
					string s = (ts.Seconds >= 10 ? string.Empty : "0") + ts.Seconds;
					timeLabel.text = string.Format("冷却倒计时:{0}:{1}:{2}",h,m,s);
					stateLabel.text = "冷却中";
					// Replacement is held back while SendDetail is open, so the mission being
					// viewed is not swapped out.
					if(ts.TotalSeconds<0)
					{
						if(!SendPanel.GetInstance().transform.FindChild("SendDetail").gameObject.activeSelf)
						{
							DataManager.GetInstance().DeleteSend(save.id);
							SendInfo newInfo = DataManager.GetInstance().randSend(info.missiontype);
							DataManager.GetInstance().InsertSend(newInfo);
						}
					}else
					{
					
					}
				}else
				{
					nostart.SetActive(false);
					slider.gameObject.SetActive(true);
					DateTime starttime;
					DateTime.TryParse (save.starttime,out starttime);
					DateTime doneTime=starttime.AddHours(info.needtime);
					TimeSpan t=doneTime-DateTime.Now;
					string h = (t.Hours>= 10 ? string.Empty : "0") + t.Hours;
					string m = (t.Minutes >= 10 ? string.Empty : "0") + t.Minutes;
					string s = (t.Seconds >= 10 ? string.Empty : "0") + t.Seconds;
					if(t.TotalSeconds<0)
					{
						stateLabel.text="可以领取奖励";
						timeLabel.text="可以领取奖励";
					}else
					{
						stateLabel.text="任务执行中";
						timeLabel.text=string.Format("{0}:{1}:{2}",h,m,s);
					}
					// Progress is elapsed over total seconds; e.g. needtime 2 with 1800 s left
					// gives (7200 − 1800) / 7200 = 0.75.
					slider.value=(float)( info.needtime*60*60-t.TotalSeconds)/(info.needtime*60*60);
				}
			}else
			{
				nostart.SetActive(true);
				slider.gameObject.SetActive(false);
				DateTime appeartime;
				DateTime.TryParse (save.appeartime,out appeartime);
				// A mission not yet sent is re-rolled 3 hours after it appeared.
				DateTime renewTime=appeartime.AddHours(3);
				TimeSpan ts=renewTime-DateTime.Now;
				string h = (ts.Hours>= 10 ? string.Empty : "0") + ts.Hours;
				string m = (ts.Minutes >= 10 ? string.Empty : "0") + ts.Minutes;
				string s = (ts.Seconds >= 10 ? string.Empty : "0") + ts.Seconds;
				timeLabel.text = string.Format("刷新条件倒计时:{0}:{1}:{2}",h,m,s);
				stateLabel.text = "等待派遣";
				if(ts.TotalSeconds<0)
				{
					if(!SendPanel.GetInstance().transform.FindChild("SendDetail").gameObject.activeSelf)
					{
						Debug.Log("重新选择任务"+save.id);
						DataManager.GetInstance().DeleteSend(save.id);
						SendInfo newInfo = DataManager.GetInstance().randSend(info.missiontype);
						DataManager.GetInstance().InsertSend(newInfo);
					}
				}else
				{
					
				}
			}
		}
	}
}
