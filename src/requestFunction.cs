/*
 * Runs the server-backed flows for the leaderboard, activities, redeem codes and announcements as
 * coroutines on the MonoComponent beside this object. Each flow clears the shared
 * loadingPanel.startLoading and phpError lists, issues RequestForPHP calls, then polls every fixed
 * update until startLoading empties. It treats any phpError entry, the lost-account flag or a zero
 * userid as failure. Failures hide the loading panel and show a notice whose confirm callback
 * restarts the same coroutine. Because the lists are shared, starting one flow clears entries
 * queued by any other.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class requestFunction : PanelBase
{
	//是否已经获取过活动了
	public bool hasGetActivity = false;
	//是否已经登录过php了
	public bool hasLoginToPHP = false;
	//获取活动完成后的回调函数
	public Action<object> GetActivityCallBack;
	//获取公告内容后的回调函数
	public Action<object> GetAnnounceCallBack;

	//兑换激活码
	string changeCode = string.Empty;

    private static requestFunction _instance = new requestFunction();
    public static requestFunction GetInstance()
    {
        return _instance;
    }


    public void exchangeRank(int my,int other,int pos)
    {
        // A pos of 0 keeps the current MyRankPosition, and any other value replaces it before the
        // swap, so exchange's later GetMyRankList call uses it.
        if (pos != 0) {
            RequestForPHP.GetInstance().MyRankPosition = pos;
        }
        transform.GetComponent<MonoComponent>().StartCoroutine(exchange(my,other));
    }

    //打开排行榜
    public void openTopPanel()
    {

		if (GameManager.IsInternalNetworkPlatform) {
			return;
		}


		// Returns while a LoginToPHP request is still queued, so a second rank load cannot start
		// over one that is already logging in.
		for (int x = 0; x < loadingPanel.startLoading.Count; x++) {
			if(loadingPanel.startLoading[x] != null && loadingPanel.startLoading[x] == "LoginToPHP")
			{
				return;
			}
		
		}
		// The loading panel is pushed here; the coroutine closes it on failure or swaps to
		// TopPanel on success.
		UIControl.GetInstance ().AddPanelUITV (loadingPanel.GetInstance ().transform.gameObject);

        transform.GetComponent<MonoComponent>().StartCoroutine(GetRankInfo());
    }
	//连接失败的确定事件
	void ConnectYes()
	{
		// Retry from the failure notice: re-adds the loading panel that onGetTopError closed and
		// reruns the whole sequence from login.
		UIControl.GetInstance ().AddPanelUITV (loadingPanel.GetInstance ().transform.gameObject);
		transform.GetComponent<MonoComponent>().StartCoroutine(GetRankInfo());
	}
	//连接失败的取消事件
	void ConnectNo(){
	}
	public void onGetTopError()
	{
		// Called from inside GetRankInfo, which ends with yield break right after this returns.
		transform.GetComponent<MonoComponent>().StopCoroutine (GetRankInfo ());
		loadingPanel.GetInstance().Show(false);
		UIControl.GetInstance().ClosePanelUITV(loadingPanel.GetInstance().transform.gameObject);
		loadingPanel.phpError.Clear ();
		// ConnectYes retries and ConnectNo does nothing, so declining leaves the player on the
		// current screen.
		NoticePanel.GetInstance ().Notice04 (ConnectYes, ConnectNo, "网络连接失败，是否重新连接", CostType.FREE, 0);
	}

	public void saveSelfRank()
	{
		RequestForPHP.GetInstance ().SaveDataToPHP ();
	}
	//异常账号
	public void LostAccount()
	{
		// Stops every coroutine on the MonoComponent, including the flow that found the lost
		// account, and empties both lists so no wait loop or duplicate guard sees stale entries.
		transform.GetComponent<MonoComponent>().StopAllCoroutines();
		loadingPanel.GetInstance().Show(false);
		UIControl.GetInstance().ClosePanelUITV(loadingPanel.GetInstance().transform.gameObject);
		loadingPanel.phpError.Clear ();
		loadingPanel.startLoading.Clear ();
		NoticePanel.GetInstance ().Notice02("账号异常");
		
	}
    /// <summary>
    /// Loads the leaderboard in stages: login, save, own rank, rank list, then cat data with the
    /// top ten. Each stage is finished once startLoading empties.
    /// </summary>
    IEnumerator GetRankInfo()
    {
		//清空loading队列
		loadingPanel.startLoading.Clear ();
		loadingPanel.phpError.Clear ();
		loadingPanel.GetInstance ().Show (true);
		TopPanel.GetInstance ().isGetRefreshData = true;


		//登录
		RequestForPHP.GetInstance().LoginToPHP();

		//等待加载
		while(loadingPanel.startLoading.Count > 0)
		{
			// Rechecks the queue once per physics step until every queued request has removed its
			// entry.
			yield return new WaitForFixedUpdate();
		}
		//如果有异常
		if(loadingPanel.phpError.Count >0)
		{
			onGetTopError();
			yield break;
		}

		//异常账号
		if(loadingPanel.IsLostAccount)
		{
			// The phpError check runs first, so when errors are present the retry notice wins over
			// the lost-account path.
			LostAccount();
			yield break;
		}



		//如果没有获取到userid
		if(DataManager.GetInstance().catsavedata.account.userid == 0)
		{
			// A zero userid after an error-free login is still handled as a network failure and
			// offered for retry.
			Debug.Log("没有获取到userid，登录失败");
			onGetTopError();
			yield break;
		}


		//更新本地存档
		RequestForPHP.GetInstance ().SaveDataToPHP ();


		//等待保存数据完成
		while(loadingPanel.startLoading.Count > 0)
		{
			yield return new WaitForFixedUpdate();
		}
		if(loadingPanel.phpError.Count >0)
		{
			onGetTopError();
			yield break;
		}

		//如果没有获取到userid
		if(DataManager.GetInstance().catsavedata.account.userid == 0)
		{
			onGetTopError();
			yield break;
		}

		//如果还没有排名，就去获取自己的排名
		if(RequestForPHP.GetInstance ().MyRankPosition == 0 )
		{
			// A MyRankPosition of 0 means no rank is known. A nonzero value, such as one set by
			// exchangeRank, skips this lookup, and the wait below ends at once.
			RequestForPHP.GetInstance().GetMyRank();
		}

		//等待获取自己的排名
		while(loadingPanel.startLoading.Count > 0)
		{
			yield return new WaitForFixedUpdate();
		}
		//如果有异常
		if(loadingPanel.phpError.Count >0)
		{
			onGetTopError();
			yield break;
		}

		// A nonzero rank goes straight to GetMyRankList. On 0 the save is submitted again and the
		// lookup repeated once, and a second 0 only logs before moving on to the top-ten stage.
		if(RequestForPHP.GetInstance().MyRankPosition != 0)
		{
			//进一步获取
			RequestForPHP.GetInstance().GetMyRankList(RequestForPHP.GetInstance().MyRankPosition);
		}else{
			Debug.Log("没有获取到自己的排名！ 可能是没有存档");
			//***********更新本地存档********************
			RequestForPHP.GetInstance ().SaveDataToPHP ();

			//等待保存数据完成
			while(loadingPanel.startLoading.Count > 0)
			{
				yield return new WaitForFixedUpdate();
			}
			if(loadingPanel.phpError.Count >0)
			{
				onGetTopError();
				yield break;
			}

			//***************再次获取自己的排名************

			RequestForPHP.GetInstance().GetMyRank();

			//等待获取自己的排名
			while(loadingPanel.startLoading.Count > 0)
			{
				yield return new WaitForFixedUpdate();
			}
			//如果有异常
			if(loadingPanel.phpError.Count >0)
			{
				onGetTopError();
				yield break;
			}

			if(RequestForPHP.GetInstance().MyRankPosition != 0)
			{
				//进一步获取
				RequestForPHP.GetInstance().GetMyRankList(RequestForPHP.GetInstance().MyRankPosition);
			}else{
				//如果还是失败，那么就报错
				Debug.Log("提交存档了还是没有获取到自己的排名");
			}
			//****************************************

		}

		//获取猫信息

		//*********************************

		RequestForPHP.GetInstance().GetCatCharacter();
		// Both requests are queued together and share one wait and one error check.
		RequestForPHP.GetInstance().GetRankTopTen();
		//等待加载
		while(loadingPanel.startLoading.Count > 0)
		{
			yield return new WaitForFixedUpdate();
		}
		//如果有异常
		if(loadingPanel.phpError.Count >0)
		{
			onGetTopError();
			yield break;

		}
		// RankData fills the right list and RankTopTenData the left, both filled by the requests
		// above.
		TopPanel.GetInstance().Show(true);
        TopPanel.GetInstance().RefreshTheme();
		TopPanel.GetInstance ().RefreshRightRank (RequestForPHP.GetInstance().RankData);
		TopPanel.GetInstance ().RefreshLeftRank (RequestForPHP.GetInstance().RankTopTenData);
		TopPanel.GetInstance().RefreshAwardBtn();
		TopPanel.GetInstance ().isGetRefreshData = false;

		//关掉读取界面
		loadingPanel.GetInstance().Show(false);
		// Replaces the loading panel with the leaderboard, then passes 2 to ChangeChooseBtn on the
		// shown control when there is one.
		UIControl.GetInstance().ChangeTopPanelUITV(TopPanel.GetInstance().transform.gameObject);
		if (UIControl.NowShowControlUITV != null) {
			UIControl.NowShowControlUITV.ChangeChooseBtn(2);
		}
    }

    /// <summary>
    /// Swaps ranks with another player and reloads both lists. No loading panel is shown and no
    /// retry is offered: an error shows a one-button notice and resets isGetRefreshData.
    /// </summary>
    IEnumerator exchange(int my,int other)
    {
		loadingPanel.startLoading.Clear ();
		loadingPanel.phpError.Clear ();
		TopPanel.GetInstance ().isGetRefreshData = true;
		RequestForPHP.GetInstance().exchangeRank(my, other);
		while(loadingPanel.startLoading.Count > 0)
		{
			yield return new WaitForFixedUpdate();
		}
		// Uses whatever MyRankPosition the swap request or exchangeRank's pos argument left.
		RequestForPHP.GetInstance().GetMyRankList(RequestForPHP.GetInstance().MyRankPosition);

		RequestForPHP.GetInstance ().GetRankTopTen ();
		
		while (loadingPanel.startLoading.Count > 0) {
			yield return new WaitForFixedUpdate ();
		}
		if(loadingPanel.phpError.Count >0)
		{
			loadingPanel.phpError.Clear ();
			TopPanel.GetInstance ().isGetRefreshData = false;
			NoticePanel.GetInstance ().Notice01 ("网络连接失败");
			yield break;
		}

		//加载右边
		TopPanel.GetInstance ().RefreshRightRank (RequestForPHP.GetInstance().RankData);
		//加载左边
		TopPanel.GetInstance ().RefreshLeftRank (RequestForPHP.GetInstance().RankTopTenData);


		TopPanel.GetInstance ().isGetRefreshData = false;
		TopPanel.GetInstance ().transform.GetComponent<ControlUITV> ().refresh ();
		
    }

	public void creatRobot()
	{
		// The coroutine comes from RequestForPHP but runs on this object's MonoComponent.
		transform.GetComponent<MonoComponent>().StartCoroutine(RequestForPHP.GetInstance().uploadRobot());
	}




	/// <summary>
	/// 获取活动信息
	/// </summary>
	public void GetActivity(Action<object> callback = null)
	{
		// With a null callback the flow opens ActivityPanel itself; otherwise the callback is
		// invoked once instead and then cleared.
		GetActivityCallBack = callback;

		openActivityPanel();
	}


	//打开活动界面
	public void openActivityPanel()
	{
		
		// Like openTopPanel, returns on the internal network platform or while a GetActivityList
		// request is queued.
		if (GameManager.IsInternalNetworkPlatform) {
			return;
		}
		
		
		for (int x = 0; x < loadingPanel.startLoading.Count; x++) {
			if(loadingPanel.startLoading[x] != null && loadingPanel.startLoading[x] == "GetActivityList")
			{
				return;
			}
			
		}
		UIControl.GetInstance ().AddPanelUITV (loadingPanel.GetInstance ().transform.gameObject);
		
		transform.GetComponent<MonoComponent>().StartCoroutine(GetActivityInfo());
	}
	//连接失败的确定事件
	void ConnectActivityYes()
	{
		// The failure notice has no cancel callback. GetActivityCallBack is not cleared on
		// failure, so a retry still reaches the original caller.
		UIControl.GetInstance ().AddPanelUITV (loadingPanel.GetInstance ().transform.gameObject);
		transform.GetComponent<MonoComponent>().StartCoroutine(GetActivityInfo());
	}

	public void onGetActivityError()
	{
		transform.GetComponent<MonoComponent>().StopCoroutine(GetActivityInfo());
		loadingPanel.GetInstance().Show(false);
		UIControl.GetInstance().ClosePanelUITV(loadingPanel.GetInstance().transform.gameObject);
		loadingPanel.phpError.Clear ();
		NoticePanel.GetInstance ().Notice04 (ConnectActivityYes, null, "网络连接失败，是否重新连接", CostType.FREE, 0);

	}
	/// <summary>
	/// Logs in only when userid is 0 or hasLoginToPHP is false, then saves and fetches the activity
	/// list. Unlike GetRankInfo, the lost-account flag is checked before server errors.
	/// </summary>
	IEnumerator GetActivityInfo()
	{

		//清空loading队列
		loadingPanel.startLoading.Clear ();
		loadingPanel.phpError.Clear ();
		loadingPanel.GetInstance ().Show (true);



		//异常账号
		if(loadingPanel.IsLostAccount)
		{
			LostAccount();
			yield break;
		}


		//如果没有获取到userid
		if(DataManager.GetInstance().catsavedata.account.userid == 0 || hasLoginToPHP == false)
		{
			//登录

			RequestForPHP.GetInstance().LoginToPHP();
			//等待加载
			while(loadingPanel.startLoading.Count > 0)
			{
				yield return new WaitForFixedUpdate();
			}

			//异常账号
			if(loadingPanel.IsLostAccount)
			{
				LostAccount();
				yield break;
			}

			//如果有异常
			if(loadingPanel.phpError.Count >0)
			{
				onGetActivityError();
				yield break;
			}



			//如果没有获取到userid
			if(DataManager.GetInstance().catsavedata.account.userid == 0)
			{
				Debug.Log("没有获取到userid，登录失败");
				onGetActivityError();
				yield break;
			}


			//更新本地存档
			RequestForPHP.GetInstance ().SaveDataToPHP ();

		}else{

			//更新本地存档
			RequestForPHP.GetInstance ().SaveDataToPHP ();

		}

		//等待保存数据完成
		while(loadingPanel.startLoading.Count > 0)
		{
			// Both branches queue SaveDataToPHP, so this wait always covers a save.
			yield return new WaitForFixedUpdate();
		}
		if(loadingPanel.phpError.Count >0)
		{
			onGetActivityError();
			yield break;
		}

		//如果没有获取到userid
		if(DataManager.GetInstance().catsavedata.account.userid == 0)
		{
			onGetActivityError();
			yield break;
		}


		//获取活动
		RequestForPHP.GetInstance().GetActivityList();

		//等待加载
		while(loadingPanel.startLoading.Count > 0)
		{
			yield return new WaitForFixedUpdate();
		}
		//如果有异常
		if(loadingPanel.phpError.Count >0)
		{

			onGetActivityError();
			yield break;
		}
		
		WriteDebugLog.debuglog("!!!!!!!!!!!!  获取活动数据完毕 !!!!!!!!!!!");


		hasGetActivity = true;
		loadingPanel.GetInstance().Show(false);


		ActivityPanel.GetInstance().RefreshActivityInfo();
		ActivityPanel.GetInstance().RefreshActCount();
		// With a callback, the loading panel is closed without showing ActivityPanel, and the
		// callback gets null. Otherwise ActivityPanel replaces the loading panel.
		if (GetActivityCallBack != null) {
			UIControl.GetInstance().ClosePanelUITV(loadingPanel.GetInstance().transform.gameObject);
			GetActivityCallBack(null);
			GetActivityCallBack = null;
		}else{

			ActivityPanel.GetInstance().Show(true);
			UIControl.GetInstance().ChangeTopPanelUITV(ActivityPanel.GetInstance().transform.gameObject);
			ActivityPanel.GetInstance().refreshActivityItems();

		}

		//刷新每日任务
		ActivityPanel.GetInstance().RefreshDailyMission();

	}


	/// <summary>
	/// 兑换激活码
	/// </summary>
	public void ExchangeCode(string code)
	{


		//loading过程中不要兑换
		for (int x = 0; x < loadingPanel.startLoading.Count; x++) {
			// Ignores the call while a SubmitcdKey request is queued, so repeated taps cannot
			// submit twice.
			if(loadingPanel.startLoading[x] != null && loadingPanel.startLoading[x] == "SubmitcdKey")
			{
				return;
			}
			
		}


		//如果激活码不正确
		if (code == null || code == string.Empty) {
			NoticePanel.GetInstance ().Notice01 ("激活码不正确");
			return;
		}


		// Stored in a field because the coroutine takes no arguments; the retry callback reuses
		// the same code.
		changeCode = code;

		transform.GetComponent<MonoComponent>().StartCoroutine(exchangecode());
	}




	/// <summary>
	/// Logs in when needed, then submits changeCode. The second wait, after the login block, ends
	/// at once unless another request has been queued since.
	/// </summary>
	IEnumerator exchangecode()
	{
		
		//清空loading队列
		loadingPanel.startLoading.Clear ();
		loadingPanel.phpError.Clear ();
		loadingPanel.GetInstance ().Show (true);
		
		
		//异常账号
		if(loadingPanel.IsLostAccount)
		{
			LostAccount();
			yield break;
		}
		
		//如果没有获取到userid
		if(DataManager.GetInstance().catsavedata.account.userid == 0 || hasLoginToPHP == false)
		{
			//登录
			
			RequestForPHP.GetInstance().LoginToPHP();
			//等待加载
			while(loadingPanel.startLoading.Count > 0)
			{
				yield return new WaitForFixedUpdate();
			}
			
			//异常账号
			if(loadingPanel.IsLostAccount)
			{
				LostAccount();
				yield break;
			}
			
			//如果有异常
			if(loadingPanel.phpError.Count >0)
			{
				onExchangeCodeError();
				yield break;
			}
			
			
			
			//如果没有获取到userid
			if(DataManager.GetInstance().catsavedata.account.userid == 0)
			{
				Debug.Log("没有获取到userid，登录失败");
				onExchangeCodeError();
				yield break;
			}
			
			
			
		}

		
		//等待加载
		while(loadingPanel.startLoading.Count > 0)
		{
			yield return new WaitForFixedUpdate();
		}
		//如果有异常
		if(loadingPanel.phpError.Count >0)
		{
			
			onExchangeCodeError();
			yield break;
		}
		
		
		//如果没有获取到userid
		if(DataManager.GetInstance().catsavedata.account.userid == 0)
		{
			onExchangeCodeError();
			yield break;
		}
		
		
		
		//提交激活码
		RequestForPHP.GetInstance().SubmitcdKey(changeCode);

		
		//等待加载
		while(loadingPanel.startLoading.Count > 0)
		{
			yield return new WaitForFixedUpdate();
		}
		//如果有异常
		if(loadingPanel.phpError.Count >0)
		{
			
			onExchangeCodeError();
			yield break;
		}
		

		// Success only closes the loading panel, and nothing here shows the redeem result.
		loadingPanel.GetInstance().Show(false);
		UIControl.GetInstance().ClosePanelUITV(loadingPanel.GetInstance().transform.gameObject);
	}
	void ConnectExchangeCode()
	{
		UIControl.GetInstance ().AddPanelUITV (loadingPanel.GetInstance ().transform.gameObject);
		transform.GetComponent<MonoComponent>().StartCoroutine(exchangecode());
	}
	void onExchangeCodeError()
	{
		transform.GetComponent<MonoComponent>().StopCoroutine(exchangecode());
		loadingPanel.GetInstance().Show(false);
		UIControl.GetInstance().ClosePanelUITV(loadingPanel.GetInstance().transform.gameObject);
		loadingPanel.phpError.Clear ();

		NoticePanel.GetInstance ().Notice04 (ConnectExchangeCode, null, "网络连接失败，是否重新连接", CostType.FREE, 0);
	}

	/// <summary>
	/// 获取公告信息
	/// </summary>
	public void GetAnnounce(Action<object> callback)
	{
		// The callback is never cleared, so later calls to the parameterless GetAnnounce invoke it
		// too.
		GetAnnounceCallBack = callback;
		
		GetAnnounce();
	}

	public void GetAnnounce()
	{
		// Same guards as the other entry points, but no loading panel is shown for announcements.
		if (GameManager.IsInternalNetworkPlatform) {
			return;
		}
		
		for (int x = 0; x < loadingPanel.startLoading.Count; x++) {
			if(loadingPanel.startLoading[x] != null && loadingPanel.startLoading[x] == "GetAnnounce")
			{
				return;
			}
		}
		transform.GetComponent<MonoComponent>().StartCoroutine(GetAnnounceIE());
	}
	IEnumerator GetAnnounceIE()
	{
		loadingPanel.startLoading.Clear ();
		loadingPanel.phpError.Clear ();

		RequestForPHP.GetInstance().GetAnnounce();
		//等待加载
		while(loadingPanel.startLoading.Count > 0)
		{
			yield return new WaitForFixedUpdate();
		}
		//如果有异常
		if(loadingPanel.phpError.Count >0)
		{			
			GetAnnounceIEonError();
			yield break;
		}
		
		 
		if (GetAnnounceCallBack != null) {
			// The callback receives the announcement text on success and the string Error on
			// failure, so callers tell the two cases apart by value.
			GetAnnounceCallBack(RequestForPHP.GetInstance().GetAnnounceString);
		}
		
	}
	void GetAnnounceIEonError()
	{
		transform.GetComponent<MonoComponent>().StopCoroutine(GetAnnounceIE());
		loadingPanel.phpError.Clear ();
		if (GetAnnounceCallBack != null) {
			GetAnnounceCallBack("Error");
		}

	}
	/// <summary>
	/// Restarts the fetch directly, without the duplicate-request guard in GetAnnounce.
	/// </summary>
	void ConnectGetAnnounceIE()
	{
		transform.GetComponent<MonoComponent>().StartCoroutine(GetAnnounceIE());
	}


	public void beginTestPhp()
	{
		transform.GetComponent<MonoComponent>().StartCoroutine(RequestForPHP.GetInstance().gotoTest());
	}
}
