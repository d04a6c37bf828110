/*
 * Client for a game server's HTTP interface: login, archive upload and download, rankings and rank
 * swaps, activities, announcements, redemption codes and the cat character, plus coroutines that
 * drive robot uploads and test runs. Every POST is signed with an MD5 of its values concatenated
 * with appkey and is sent through WebRequest. GetResponseCallback queues each finished body, or
 * "Error", and Update, hooked up by Init, drains that queue, so handlers run on the game loop.
 * Each request method adds a key to loadingPanel.startLoading and removes it when done, usually
 * adding it to phpError on failure, and the coroutines wait on that list to order their calls.
 * Results land in shared fields such as RankData, ActivityLists, MyRankPosition and the static
 * userID, which the login responses also set.
 */
using System;
using System.Net;
using System.Text;
using System.IO;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using LitJson;
using GSDKUnityLib;

/// <summary>
/// Singleton holding all backend calls and the state they fill. The one instance comes from the
/// static initializer of _instance, but responses only reach their handlers once Init has hooked
/// Update into a MonoComponent.
/// </summary>
public class RequestForPHP
{

    /// <summary>
    /// Returns the shared instance. It exists from type initialization, so no null check is needed,
    /// but Init must still be called once before any request's handler can run.
    /// </summary>
    public static RequestForPHP GetInstance()
    {
        return _instance;
    }

    /// <summary>
    /// Account id as text, shared by every request method. Most of them refresh it from the local
    /// save before signing, and the login handlers overwrite it with the id the server returns, so
    /// whichever call ran last decides its value.
    /// </summary>
    public static string userID;

    public static string cat_character;
    public static string cat_character_url = "api/character";


    /// <summary>
    /// Hand-off between network threads and the game loop: GetResponseCallback enqueues finished
    /// requests from thread-pool threads and Update dequeues them, both under a lock on this queue.
    /// </summary>
    private Queue<HttpGetStringQueueInfo> httpgetstringqueue = new Queue<HttpGetStringQueueInfo>();

    /// <summary>
    /// Built by Init from proxy_host and proxy_port. It is attached to requests only when the
    /// platform channel name equals one fixed value, and on that channel it is null until Init
    /// runs.
    /// </summary>
    WebProxy myProxy;
    public static string proxy_host = "203.0.113.28";
    public static int proxy_port = 10011;

    /// <summary>
    /// Must run once before requests are made. It builds the proxy and sets the component's
    /// OnUpdate to Update, which is the only place queued responses are turned into handler calls;
    /// without it, responses pile up in the queue. The transform must carry a MonoComponent.
    /// </summary>
    public void Init(Transform transform)
    {

        myProxy = new WebProxy(proxy_host, proxy_port);
        transform.GetComponent<MonoComponent>().OnUpdate = Update;
    }




    /// <summary>
    /// Drains every finished response and calls its handler, so all handlers run on the thread that
    /// invokes OnUpdate rather than on a network thread. If a handler throws, the exception is
    /// logged and the same handler is called again with "Error". One request can therefore produce
    /// two calls, and a handler's failure branch must cope with whatever the first call left half
    /// done.
    /// </summary>
    public void Update(float timesincestartup)
    {

        while (httpgetstringqueue.Count > 0)
        {
            HttpGetStringQueueInfo info;
            // Only the dequeue is locked. The handler runs outside the lock, so a slow handler
            // never holds up network threads that are enqueueing.
            lock (httpgetstringqueue) info = httpgetstringqueue.Dequeue();
            try
            {
                info.action(info.html);
            }
            catch (System.Exception msg)
            {
                WriteDebugLog.debuglog(msg.Message);
                info.action("Error");
            }
        }
    }

    /// <summary>
    /// Ranking rows around the player, keyed by their index in the server's list (0, 1, 2 ...).
    /// Both GetMyRankList and GetRankData clear and refill it, so whichever response is handled
    /// last wins.
    /// </summary>
    public Dictionary<int, OneRankData> RankData = new Dictionary<int, OneRankData>();
    /// <summary>
    /// Top-ten rows keyed by list index, filled only by GetRankTopTen.
    /// </summary>
    public Dictionary<int, OneRankData> RankTopTenData = new Dictionary<int, OneRankData>();

    /// <summary>
    /// Parses a team document with keys Team01 to Team05 into CatSave entries in key order. If a
    /// key is absent, or its fields can't be read or converted, the per-team try logs it and skips
    /// it, so the list holds zero to five cats and later positions shift: if Team02 fails, Team03's
    /// cat becomes index 1. The outer ToObject call is outside any try, so malformed text throws to
    /// the caller.
    /// </summary>
    public List<CatSave> JsonStringToListCatSave(string jsondata)
    {

        JsonData orgjson = JsonMapper.ToObject(jsondata);
        List<CatSave> returnlistcatsave = new List<CatSave>();
        for (int i = 0; i < 5; i++)
        {
            // Team keys are built as "Team0" plus 1 to 5, giving Team01 through Team05;
            // CreateCompostieJson writes the same names.
            string teamid = "Team0" + (i + 1);
            try
            {
                if (orgjson[teamid] != null)
                {
                    var temp = new CatSave();
                    temp.id = System.Convert.ToInt32(orgjson[teamid]["CatId"].ToString());
                    temp.name = orgjson[teamid]["CatName"].ToString();
                    temp.lv = System.Convert.ToInt32(orgjson[teamid]["CatLv"].ToString());
                    temp.friendshiplevel = System.Convert.ToInt32(orgjson[teamid]["CatFetterLv"].ToString());
                    temp.skillslevel.Add(System.Convert.ToInt32(orgjson[teamid]["CatSkill01"].ToString()));
                    temp.skillslevel.Add(System.Convert.ToInt32(orgjson[teamid]["CatSkill02"].ToString()));
                    // A missing third skill only loses that level: the cat is still added with two
                    // skill entries, whereas any other missing field drops the whole cat.
                    try
                    {
                        temp.skillslevel.Add(System.Convert.ToInt32(orgjson[teamid]["CatSkill03"].ToString()));
                    }
                    catch (System.Exception catchmessage)
                    {
                        WriteDebugLog.debuglog(catchmessage.Message);
                    }

                    // The five attributes go into add in order 01 to 05. CreateCompostieJson and
                    // getTopRobotDataMoeTotal index add by the same positions.
                    temp.add.Add(System.Convert.ToInt32(orgjson[teamid]["CatAttributes"]["CatAttribute01"].ToString()));
                    temp.add.Add(System.Convert.ToInt32(orgjson[teamid]["CatAttributes"]["CatAttribute02"].ToString()));
                    temp.add.Add(System.Convert.ToInt32(orgjson[teamid]["CatAttributes"]["CatAttribute03"].ToString()));
                    temp.add.Add(System.Convert.ToInt32(orgjson[teamid]["CatAttributes"]["CatAttribute04"].ToString()));
                    temp.add.Add(System.Convert.ToInt32(orgjson[teamid]["CatAttributes"]["CatAttribute05"].ToString()));
                    returnlistcatsave.Add(temp);
                }
            }
            catch (System.Exception catchmessage)
            {
                WriteDebugLog.debuglog(catchmessage.Message);
            }
        }
        return returnlistcatsave;

    }

    /// <summary>
    /// Builds the Team01..Team05 document that JsonStringToListCatSave reads back, one team per
    /// list entry and at most five; a list of three yields Team01 to Team03 only. CatId is written
    /// as a number and every other value as a string. A cat with id 0 counts as an empty slot and
    /// all its other fields are written as "0". A non-empty cat needs at least five values in add,
    /// or indexing throws.
    /// </summary>
    public string CreateCompostieJson(List<CatSave> cats)
    {
        string returnjson;
        JsonWriter orgjson = new JsonWriter();
        orgjson.WriteObjectStart();

        for (int i = 0; i < 5; i++)
        {
            if (i >= cats.Count)
            {
                break;
            }
            bool isnotnull = true;
            // Id 0 marks an empty slot. The conditional operators below evaluate only the chosen
            // branch, so an empty slot's add and skill lists are never indexed.
            if (cats[i].id == 0)
            {
                isnotnull = false;
            }
            string teamid = "Team0" + (i + 1);
            orgjson.WritePropertyName(teamid);
            orgjson.WriteObjectStart();
            orgjson.WritePropertyName("CatId");
            orgjson.Write(cats[i].id);
            orgjson.WritePropertyName("CatName");
            orgjson.Write(isnotnull ? cats[i].name : "0");
            orgjson.WritePropertyName("CatLv");
            orgjson.Write(isnotnull ? cats[i].lv.ToString() : "0");
            orgjson.WritePropertyName("CatAttributes");
            orgjson.WriteObjectStart();
            for (int i2 = 0; i2 < 5; i2++)
            {
                orgjson.WritePropertyName("CatAttribute0" + (i2 + 1));
                orgjson.Write(isnotnull ? cats[i].add[i2].ToString() : "0");
            }
            orgjson.WriteObjectEnd();
            orgjson.WritePropertyName("CatSkill01");
            // Writes as many skill levels as the list holds, up to three, and writes "0" for the
            // rest. Example: skillslevel [4, 7] gives CatSkill01 "4", CatSkill02 "7" and
            // CatSkill03 "0".
            if (cats[i].skillslevel.Count >= 1)
            {
                orgjson.Write(isnotnull ? cats[i].skillslevel[0].ToString() : "0");
            }
            else
            {
                orgjson.Write("0");
            }
            orgjson.WritePropertyName("CatSkill02");
            if (cats[i].skillslevel.Count >= 2)
            {
                orgjson.Write(isnotnull ? cats[i].skillslevel[1].ToString() : "0");
            }
            else
            {
                orgjson.Write("0");
            }
            orgjson.WritePropertyName("CatSkill03");
            if (cats[i].skillslevel.Count >= 3)
            {
                orgjson.Write(isnotnull ? cats[i].skillslevel[2].ToString() : "0");
            }
            else
            {
                orgjson.Write("0");
            }
            orgjson.WritePropertyName("CatFetterLv");
            orgjson.Write(isnotnull ? cats[i].friendshiplevel.ToString() : "0");
            orgjson.WriteObjectEnd();
        }

        orgjson.WriteObjectEnd();
        returnjson = orgjson.ToString();
        return returnjson;
    }
    /// <summary>
    /// Builds a random five-cat team in the same shape, without CatSkill03 and with numbers written
    /// as integers. Unity's integer Random.Range excludes its upper bound, so ids fall in 1..39,
    /// levels 10..19, attributes 1..39, skills 1..9 and bond levels 1..19. Names come from
    /// DataManager, so every drawn id must be known there.
    /// </summary>
    public string CreateCompostieJsonrom()
    {
        string returnjson;
        JsonWriter orgjson = new JsonWriter();
        orgjson.WriteObjectStart();
        // Holds the ids already drawn. It starts as zeros and ids are at least 1, so unused slots
        // never match and the redraw loop repeats only on a real duplicate.
        int[] arry = new int[5];
        for (int i = 0; i < 5; i++)
        {
            int catid = 0;
            bool iscreat = false;
            while (!iscreat)
            {
                catid = UnityEngine.Random.Range(1, 40);
                iscreat = true;
                for (int idj = 0; idj < 5; idj++)
                {
                    if (arry[idj] == catid)
                    {
                        iscreat = false;
                    }
                }
            }
            arry[i] = catid;
            string catname = DataManager.GetInstance().GetCat(catid).catname;

            string teamid = "Team0" + (i + 1); orgjson.WritePropertyName(teamid);
            orgjson.WriteObjectStart();
            orgjson.WritePropertyName("CatId");
            orgjson.Write(catid);
            orgjson.WritePropertyName("CatName");
            orgjson.Write(catname);
            orgjson.WritePropertyName("CatLv");
            orgjson.Write(UnityEngine.Random.Range(10, 20));
            orgjson.WritePropertyName("CatAttributes");
            orgjson.WriteObjectStart();
            for (int i2 = 0; i2 < 5; i2++)
            {
                orgjson.WritePropertyName("CatAttribute0" + (i2 + 1));
                orgjson.Write(UnityEngine.Random.Range(1, 40));
            }
            orgjson.WriteObjectEnd();
            orgjson.WritePropertyName("CatSkill01");
            orgjson.Write(UnityEngine.Random.Range(1, 10));
            orgjson.WritePropertyName("CatSkill02");
            orgjson.Write(UnityEngine.Random.Range(1, 10));
            orgjson.WritePropertyName("CatFetterLv");
            orgjson.Write(UnityEngine.Random.Range(1, 20));
            orgjson.WriteObjectEnd();
        }

        orgjson.WriteObjectEnd();
        returnjson = orgjson.ToString();
        return returnjson;
    }
    /// <summary>
    /// Prefix for robot account guids. RobotLoginToPHP appends the robot index, so the same index
    /// always logs in as the same account.
    /// </summary>
    public string ccc = "roma201704181700";
    public string usdss = string.Empty;
    /// <summary>
    /// Secret appended as the last piece of every string passed to GetMD5HashFromFile for a sign
    /// value. It is never placed in a request body itself.
    /// </summary>
    private static string appkey = "YOUR_APP_KEY";
    /// <summary>
    /// The relative paths below are joined to this base. get_announcement is a full address and is
    /// used on its own.
    /// </summary>
    public static string base_url = "http://api.gameserver.example/";
    //登录
    public static string login_url = "api/login?";
    //保存数据
    public static string savaData_url = "api/savearchive?";
    //获取数据   

    public static string getData_url = "api/getarchive?";
    //激活码
    public static string cdk_url = "api/checkReward?";
    //排行榜
    public static string rank_data_rul = "api/getranklist?";
    public static string rank_top_ten_url = "api/getranktopten";
    //交换排名
    public static string exchange_rank_url = "api/fightchange?";
    //获得我的排名
    public static string get_my_rank_url = "api/getcurrentrank?";
    //排名的数据
    public static string get_my_rank_list_url = "api/getranklistbyposition?";

    //获得活动
    public static string get_activity_list_url = "api/getPromotion";
    //获得跑马灯
    public static string get_announcement = "http://gateway.gameserver.example/api/getannounce";

    /// <summary>
    /// The player's own rank, set by GetMyRank. 0 means not known yet, and GetMyRankList then skips
    /// its self substitution.
    /// </summary>
    public int MyRankPosition = 0;
    /// <summary>
    /// Raw announcement response text, kept whole only when its status reads true.
    /// </summary>
    public string GetAnnounceString = string.Empty;
    /// <summary>
    /// Activities keyed 0..n-1 in the order first seen. GetActivityList keeps the keys contiguous
    /// by always adding at Count.
    /// </summary>
    public Dictionary<int, ActivityList> ActivityLists = new Dictionary<int, ActivityList>();

    /// <summary>
    /// Fetches the announcement document with an unsigned GET and stores it raw. On the internal
    /// network platform it returns at once without touching the loading state. Otherwise it adds a
    /// loading key that the handler removes, and adds the key to phpError on transport failure, a
    /// false status or a parse error.
    /// </summary>
    public void GetAnnounce()
    {
        if (GameManager.IsInternalNetworkPlatform)
        {
            WriteDebugLog.debuglog("内网版"); return;
        }
        string mainwebsiteurl = get_announcement;
        WriteDebugLog.debuglog("url= " + mainwebsiteurl);
        var key = "GetAnnounce";
        loadingPanel.startLoading.Add(key);

        GetForHttp(mainwebsiteurl, (doc) =>
        {
            if ("Error" == doc)
            {
                loadingPanel.phpError.Add(key);
                loadingPanel.startLoading.Remove(key);
                return;
            }

            try
            {
                LitJson.JsonData jd = LitJson.JsonMapper.ToObject(doc);

                string result = jd["status"].ToString();
                // LitJson turns a JSON true into "True" through ToString, and a string value may
                // read "true", so both spellings count as success.
                if (result == "true" || result == "True")
                {
                    GetAnnounceString = doc;
                }
                else
                {
                    loadingPanel.phpError.Add(key);
                }

            }
            catch (System.Exception msg)
            {
                loadingPanel.phpError.Add(key);
                loadingPanel.startLoading.Remove(key);

                WriteDebugLog.debuglog(msg.Message);
            }

            loadingPanel.startLoading.Remove(key);
        });


    }
    /// <summary>
    /// Fetches the activity list and rebuilds ActivityLists. Each server entry becomes an activity
    /// with one condition and one reward group. Type 1 entries then merge by equal name and all
    /// other types by equal type, each merged activity collecting conditions and reward groups in
    /// step. Type 2 and 3 activities finally get their conditions sorted ascending. The dictionary
    /// is cleared only when data has items, so an empty list keeps the previous activities.
    /// </summary>
    public void GetActivityList()
    {
        if (GameManager.IsInternalNetworkPlatform)
        {
            WriteDebugLog.debuglog("内网版"); return;
        }

        string mainwebsiteurl = base_url + get_activity_list_url;
        WriteDebugLog.debuglog("url= " + mainwebsiteurl);
        var key = "GetActivityList";
        loadingPanel.startLoading.Add(key);

        GetForHttp(mainwebsiteurl, (doc) =>
        {

            if ("Error" == doc)
            {
                loadingPanel.phpError.Add(key);
                loadingPanel.startLoading.Remove(key);
                return;
            }

            try
            {
                LitJson.JsonData jd = LitJson.JsonMapper.ToObject(doc);

                string result = jd["status"].ToString();
                if (result == "1")
                {
                    if (jd["data"].Count > 0)
                    {
                        ActivityLists.Clear();
                        for (int i = 0; i < jd["data"].Count; i++)
                        {
                            var temp = new ActivityList();
                            temp.name = jd["data"][i]["name"].ToString();
                            temp.id = System.Convert.ToInt32(jd["data"][i]["id"].ToString());
                            temp.type = System.Convert.ToInt32(jd["data"][i]["type"].ToString());
                            temp.status = System.Convert.ToInt32(jd["data"][i]["status"].ToString());
                            // condition is one integer per entry. It becomes the first element of
                            // a list that merging extends.
                            int conditions = System.Convert.ToInt32(jd["data"][i]["condition"].ToString());
                            temp.conditions = new List<int>();
                            temp.conditions.Add(conditions);
                            temp.start_time = jd["data"][i]["start_time"].ToString();
                            temp.end_time = jd["data"][i]["end_time"].ToString();


                            // reward arrives as JSON text nested in the entry, so it is parsed a
                            // second time before GameManager turns it into reward records.
                            JsonData rewardjson = JsonMapper.ToObject(jd["data"][i]["reward"].ToString());
                            List<GameManager.PhpReward> listreward = new List<GameManager.PhpReward>();
                            listreward = GameManager.getPhpReward(rewardjson, 2, false);

                            List<rewardInfo> thisreward = new List<rewardInfo>();
                            int counta = 0;
                            // Keeps at most the first three rewards with a positive g_id. The type
                            // is g_id minus one, so g_id 1 maps to the first RewardType value, and
                            // c_id and count carry over as target and amount.
                            for (int ida = 0; ida < listreward.Count; ida++)
                            {
                                if (listreward[ida].g_id > 0 && counta < 3)
                                {
                                    var rewardinfo = new rewardInfo();
                                    rewardinfo.type = (RewardType)(listreward[ida].g_id - 1);
                                    rewardinfo.targetid = listreward[ida].c_id;
                                    rewardinfo.count = listreward[ida].count;
                                    thisreward.Add(rewardinfo);
                                    counta += 1;
                                }
                            }
                            temp.rewardList = new List<List<rewardInfo>>();
                            temp.rewardList.Add(thisreward);



                            // A type 2 entry whose condition GSDKpay's shop lookup returns 0 for
                            // is dropped before merging, so it never creates or extends an
                            // activity.
                            if (temp.type == 2 && GSDKpay.GetInstance().GetIdInMyShopList(temp.conditions[0]) == 0)
                            {
                                continue;
                            }



                            if (ActivityLists.Count == 0)
                            {
                                ActivityLists.Add(0, temp);
                            }
                            else
                            {

                                bool isadd = false;
                                // Scans existing activities in key order and merges into the first
                                // match. A type 1 entry matches only a type 1 activity with the
                                // same name; any other entry matches the first activity of its own
                                // type. Example: entries (type 2, condition 300), (type 3, 6) and
                                // (type 2, 100) end as key 0 type 2 with conditions [300, 100] and
                                // key 1 type 3 with [6].
                                for (int id = 0; id < ActivityLists.Count; id++)
                                {
                                    if (temp.type == 1 || ActivityLists[id].type != temp.type)
                                    {
                                        if (temp.type == 1)
                                        {
                                            if (ActivityLists[id].type == 1)
                                            {
                                                if (temp.name != ActivityLists[id].name)
                                                {
                                                    continue;
                                                }
                                            }
                                            else
                                            {
                                                continue;
                                            }
                                        }
                                        else
                                        {
                                            continue;
                                        }
                                    }

                                    // The merged activity keeps the larger id and its first
                                    // entry's name and times. It gains the new condition and
                                    // reward group at the end and is stored back under the same
                                    // key, so key order is unchanged.
                                    var playtemp = new ActivityList();
                                    if (ActivityLists.TryGetValue(id, out playtemp))
                                    {
                                        if (temp.id > playtemp.id)
                                        {
                                            playtemp.id = temp.id;
                                        }
                                        playtemp.conditions.Add(temp.conditions[0]);
                                        playtemp.rewardList.Add(temp.rewardList[0]);
                                        ActivityLists.Remove(id);
                                        ActivityLists.Add(id, playtemp);
                                    }
                                    isadd = true;
                                    break;
                                }
                                // With no match, the entry takes the next key, which equals Count
                                // because keys are always 0..Count-1.
                                if (!isadd)
                                {
                                    ActivityLists.Add(ActivityLists.Count, temp);
                                }
                            }
                        }
                    }

                    for (int i = 0; i < ActivityLists.Count; i++)
                    {
                        WriteDebugLog.debuglog("活动 " + i + " name=  " + ActivityLists[i].name + "  id =   " + ActivityLists[i].id + " type =  " + ActivityLists[i].type);
                        WriteDebugLog.debuglog("活动项目数 = " + ActivityLists[i].conditions.Count);
                        WriteDebugLog.debuglog("活动时间 =  " + ActivityLists[i].start_time + "         " + ActivityLists[i].end_time);
                        if (ActivityLists[i].type != 2 && ActivityLists[i].type != 3)
                            continue;

                        // Bubble sort of conditions, ascending, for types 2 and 3 only. rewardList
                        // entries are swapped together, so each reward group stays with its
                        // condition. Continuing the example, key 0 becomes conditions [100, 300]
                        // with its two reward groups swapped to match.
                        if (ActivityLists[i].conditions.Count > 1)
                        {
                            for (int iii = 0; iii < ActivityLists[i].conditions.Count - 1; iii++)
                            {
                                for (int ii = 0; ii < ActivityLists[i].conditions.Count - 1 - iii; ii++)
                                {
                                    if (ActivityLists[i].conditions[ii] > ActivityLists[i].conditions[ii + 1])
                                    {
                                        int temp = ActivityLists[i].conditions[ii + 1];
                                        ActivityLists[i].conditions[ii + 1] = ActivityLists[i].conditions[ii];
                                        ActivityLists[i].conditions[ii] = temp;

                                        var rewardtemp2 = ActivityLists[i].rewardList[ii + 1];
                                        ActivityLists[i].rewardList[ii + 1] = ActivityLists[i].rewardList[ii];
                                        ActivityLists[i].rewardList[ii] = rewardtemp2;
                                    }
                                }
                            }
                        }


                    }




                }
                else
                {
                    loadingPanel.phpError.Add(key);
                }
            }
            catch (System.Exception msg)
            {
                loadingPanel.phpError.Add(key);
                loadingPanel.startLoading.Remove(key);

                WriteDebugLog.debuglog(msg.Message);
            }
            loadingPanel.startLoading.Remove(key);
        });

    }
    /// <summary>
    /// Loads the ranking rows around a position into RankData. If MyRankPosition is known, the row
    /// at that position is replaced with the player's local id, name, power, team and photo. If
    /// another row carries the player's account id at a different position, the player's entry is
    /// copied into that row with that row's position. Every row's power is recomputed from its
    /// team. A non-"1" status leaves RankData untouched and adds no error.
    /// </summary>
    public void GetMyRankList(int pos)
    {
        string posstr = pos.ToString();
        string key = posstr + appkey;
        string signkey = GetMD5HashFromFile(key);

        // Example: for position 37 the hashed text is "37" followed by appkey, and the body reads
        // position=37&sign= plus 32 lowercase hex digits.
        string param = "position=" + posstr + "&sign=" + signkey;
        string mainwebsiteurl = base_url + get_my_rank_list_url;
        WriteDebugLog.debuglog("url= " + mainwebsiteurl);
        var mykey = "GetMyRankList";
        loadingPanel.startLoading.Add(mykey);

        bool re = PostToHttp(mainwebsiteurl, param, (doc) =>
        {
            if ("Error" == doc)
            {
                loadingPanel.phpError.Add(mykey);
                loadingPanel.startLoading.Remove(mykey);
                return;
            }


            // Parsing here is outside any try, so a malformed body throws into Update, which logs
            // it and calls this handler again with "Error" to set the error state.
            LitJson.JsonData jd = LitJson.JsonMapper.ToObject(doc);
            string result = jd["status"].ToString();
            if (result == "1")
            {
                if (jd["data"].Count > 0)
                {
                    RankData.Clear();
                    OneRankData myself = new OneRankData();
                    int temppositionid = -1;
                    int myrank = MyRankPosition;

                    for (int i = 0; i < jd["data"].Count; i++)
                    {
                        var onerankdata = new OneRankData();
                        try
                        {
                            // Rows without a photo fall back to the default avatar name cat010.
                            onerankdata.photo = jd["data"][i]["photo"].ToString();
                        }
                        catch
                        {
                            onerankdata.photo = "cat010";
                        }
                        onerankdata.accountID = System.Convert.ToInt32(jd["data"][i]["user_id"].ToString());
                        onerankdata.nikName = jd["data"][i]["nickname"].ToString();
                        onerankdata.rankPosition = System.Convert.ToInt32(jd["data"][i]["rank_position"].ToString());
                        onerankdata.totalPower = jd["data"][i]["total_power"].ToString();
                        string catteam = jd["data"][i]["cat_team"].ToString();
                        onerankdata.catTeam = JsonStringToListCatSave(catteam);
                        // Replaces the server's total_power with a value computed from the parsed
                        // team, so the displayed power follows the local formula.
                        onerankdata.totalPower = DataManager.GetInstance().getMoeTotalByCatSave(onerankdata.catTeam).ToString();
                        onerankdata.isMyself = false;
                        // Example: with MyRankPosition 12, the row ranked 12 shows local data and
                        // becomes myself. If row 5 then carries the player's own id at rank 15,
                        // temppositionid is 5, and after the loop row 5 receives myself with
                        // rankPosition 15. A later matching row replaces an earlier one as the
                        // target.
                        if (myrank != 0 && myrank == onerankdata.rankPosition)
                        {
                            myself = onerankdata;
                            onerankdata.isMyself = true;
                            onerankdata.accountID = DataManager.GetInstance().catsavedata.account.userid;
                            onerankdata.nikName = DataManager.GetInstance().catsavedata.account.housename;
                            onerankdata.totalPower = DataManager.GetInstance().getMoeTotal().ToString();
                            onerankdata.catTeam = DataManager.GetInstance().getMyCats();
                            onerankdata.photo = DataManager.GetInstance().catsavedata.account.headicon;
                        }
                        if (onerankdata.accountID == DataManager.GetInstance().catsavedata.account.userid)
                        {

                            if (myrank != 0 && myrank != onerankdata.rankPosition)
                            {
                                temppositionid = i;
                            }

                        }
                        RankData.Add(i, onerankdata);
                    }

                    // The check on myself.accountID tells whether a row at MyRankPosition filled
                    // myself; without that there is nothing to copy.
                    if (temppositionid != -1 && myself.accountID != 0)
                    {
                        myself.rankPosition = RankData[temppositionid].rankPosition;
                        RankData[temppositionid] = myself;
                    }



                }
            }

            loadingPanel.startLoading.Remove(mykey);
        });
        if (!re)
        {
            UnityEngine.Debug.Log("post GetMyRankList 出错了!");
            loadingPanel.startLoading.Remove(mykey);
            loadingPanel.phpError.Add(mykey);
        }
    }
    /// <summary>
    /// Asks the server for the player's rank and stores it in MyRankPosition, which GetMyRankList
    /// relies on, so this must finish first if the list is to mark the player. A local id of "0" is
    /// replaced by a fixed fallback id before signing. MyRankPosition changes only when status is
    /// "1" and rank_position parses as an integer.
    /// </summary>
    public void GetMyRank()
    {
        //登录
        string userid = "1212";
        userID = DataManager.GetInstance().catsavedata.account.userid.ToString();
        if (!(userID == null || userID == "0"))
        {
            userid = userID;
        }

        string key = userid + appkey;
        string signkey = GetMD5HashFromFile(key);

        string param = "user_id=" + userid + "&sign=" + signkey;
        string mainwebsiteurl = base_url + get_my_rank_url;
        WriteDebugLog.debuglog("url= " + mainwebsiteurl);
        var mykey = "GetMyRank";
        loadingPanel.startLoading.Add(mykey);

        bool re = PostToHttp(mainwebsiteurl, param, (doc) =>
        {
            if ("Error" == doc)
            {
                loadingPanel.phpError.Add(mykey);
                loadingPanel.startLoading.Remove(mykey);
                return;
            }
            LitJson.JsonData jd = LitJson.JsonMapper.ToObject(doc);

            string result = jd["status"].ToString();
            int datarank = 0;
            if (result == "1" && int.TryParse(jd["data"]["rank_position"].ToString(), out datarank))
            {
                MyRankPosition = datarank;
            }

            loadingPanel.startLoading.Remove(mykey);
        });
        if (!re)
        {
            UnityEngine.Debug.Log("post GetMyRank 出错了！");
            loadingPanel.startLoading.Remove(mykey);
            loadingPanel.phpError.Add(mykey);
        }
    }
    /// <summary>
    /// Asks the server to swap ranks between two accounts. The sign covers the target id before the
    /// caller's id, the reverse of the body order: myId 50 and targetId 42 hash "4250" plus the
    /// key. Only transport failure marks an error; the response status is read but changes nothing.
    /// </summary>
    public void exchangeRank(int myId, int targetId)
    {
        //向其他人交换自己的排行
        if (GameManager.IsInternalNetworkPlatform)
        {
            WriteDebugLog.debuglog("内网版"); return;
        }
        string key = targetId.ToString() + myId.ToString() + appkey;
        string signkey = GetMD5HashFromFile(key);

        string param = "user_id=" + myId + "&target_user_id=" + targetId + "&sign=" + signkey;
        string mainwebsiteurl = base_url + exchange_rank_url;
        WriteDebugLog.debuglog("url= " + mainwebsiteurl);
        var mykey = "exchangeRank";
        loadingPanel.startLoading.Add(mykey);

        bool re = PostToHttp(mainwebsiteurl, param, (doc) =>
        {
            if ("Error" == doc)
            {
                loadingPanel.phpError.Add(mykey);
                loadingPanel.startLoading.Remove(mykey);
                return;
            }
            LitJson.JsonData jd = LitJson.JsonMapper.ToObject(doc);

            string result = jd["status"].ToString();
            if (result == "1")
            {
            }

            loadingPanel.startLoading.Remove(mykey);
        });
        if (!re)
        {
            UnityEngine.Debug.Log("post exchangeRank 出错了");
            loadingPanel.startLoading.Remove(mykey);
            loadingPanel.phpError.Add(mykey);
        }
    }
    /// <summary>
    /// Loads the top rows into RankTopTenData with an unsigned GET. A row whose user id equals
    /// userID is flagged as the player's and filled with local id, name, power, team and photo.
    /// Other rows get their power recomputed from their team. A non-"1" status leaves the old rows
    /// and adds no error.
    /// </summary>
    public void GetRankTopTen()
    {
        // userID is refreshed here because the handler compares each row's id against it.
        userID = DataManager.GetInstance().catsavedata.account.userid.ToString();
        if (!(userID == null || userID == "0"))
        {

        }

        if (GameManager.IsInternalNetworkPlatform)
        {
            WriteDebugLog.debuglog("内网版"); return;
        }
        var mykey = "GetRankTopTen";
        loadingPanel.startLoading.Add(mykey);
        string mainwebsiteurl = base_url + rank_top_ten_url;
        WriteDebugLog.debuglog("url= " + mainwebsiteurl);
        GetForHttp(mainwebsiteurl, (doc) =>
        {
            if ("Error" == doc)
            {
                loadingPanel.phpError.Add(mykey);
                loadingPanel.startLoading.Remove(mykey);
                return;
            }
            LitJson.JsonData jd = LitJson.JsonMapper.ToObject(doc);

            string result = jd["status"].ToString();
            if (result == "1")
            {
                if (jd["data"].Count > 0)
                {
                    RankTopTenData.Clear();
                    for (int i = 0; i < jd["data"].Count; i++)
                    {
                        var onerankdata = new OneRankData();
                        onerankdata.accountID = System.Convert.ToInt32(jd["data"][i]["user_id"].ToString());
                        onerankdata.nikName = jd["data"][i]["nickname"].ToString();
                        onerankdata.rankPosition = System.Convert.ToInt32(jd["data"][i]["rank_position"].ToString());
                        onerankdata.totalPower = jd["data"][i]["total_power"].ToString();
                        try
                        {
                            onerankdata.photo = jd["data"][i]["photo"].ToString();
                        }
                        catch
                        {
                            onerankdata.photo = "cat010";
                        }
                        string catteam = jd["data"][i]["cat_team"].ToString();

                        onerankdata.catTeam = JsonStringToListCatSave(catteam);
                        onerankdata.totalPower = DataManager.GetInstance().getMoeTotalByCatSave(onerankdata.catTeam).ToString();
                        onerankdata.isMyself = false;
                        if (userID != null && System.Convert.ToInt32(userID) == onerankdata.accountID)
                        {
                            onerankdata.isMyself = true;
                            onerankdata.accountID = DataManager.GetInstance().catsavedata.account.userid;
                            onerankdata.nikName = DataManager.GetInstance().catsavedata.account.housename;
                            onerankdata.totalPower = DataManager.GetInstance().getMoeTotal().ToString();
                            onerankdata.catTeam = DataManager.GetInstance().getMyCats();
                            onerankdata.photo = DataManager.GetInstance().catsavedata.account.headicon;
                        }
                        RankTopTenData.Add(i, onerankdata);
                    }

                }
            }
            else
            {

            }

            loadingPanel.startLoading.Remove(mykey);
        });
    }

    /// <summary>
    /// Loads the player's ranking list into RankData with a signed POST. Rows keep the server's
    /// power and data; a row whose id equals userID is only flagged isMyself, whereas GetMyRankList
    /// and GetRankTopTen also swap in local data. The internal network check comes after the userID
    /// refresh, so the refresh still happens when the request is skipped.
    /// </summary>
    public void GetRankData()
    {

        //登录
        var mykey = "GetRankData";
        string userid = "1212";
        userID = DataManager.GetInstance().catsavedata.account.userid.ToString();
        if (!(userID == null || userID == "0"))
        {
            userid = userID;
        }

        if (GameManager.IsInternalNetworkPlatform)
        {
            WriteDebugLog.debuglog("内网版"); return;
        }

        string key = userid + appkey;
        string signkey = GetMD5HashFromFile(key);

        string param = "user_id=" + userid + "&sign=" + signkey;
        string mainwebsiteurl = base_url + rank_data_rul;
        WriteDebugLog.debuglog("url= " + mainwebsiteurl);
        loadingPanel.startLoading.Add(mykey);
        bool re = PostToHttp(mainwebsiteurl, param, (doc) =>
        {
            if ("Error" == doc)
            {
                loadingPanel.phpError.Add(mykey);
                loadingPanel.startLoading.Remove(mykey);
                return;
            }
            LitJson.JsonData jd = LitJson.JsonMapper.ToObject(doc);

            string result = jd["status"].ToString();
            if (result == "1")
            {
                if (jd["data"].Count > 0)
                {
                    RankData.Clear();
                    for (int i = 0; i < jd["data"].Count; i++)
                    {
                        var onerankdata = new OneRankData();
                        onerankdata.accountID = System.Convert.ToInt32(jd["data"][i]["user_id"].ToString());
                        onerankdata.nikName = jd["data"][i]["nickname"].ToString();
                        onerankdata.rankPosition = System.Convert.ToInt32(jd["data"][i]["rank_position"].ToString());
                        onerankdata.totalPower = jd["data"][i]["total_power"].ToString();
                        try
                        {
                            onerankdata.photo = jd["data"][i]["photo"].ToString();
                        }
                        catch
                        {
                            onerankdata.photo = "cat010";
                        }
                        string catteam = jd["data"][i]["cat_team"].ToString();

                        onerankdata.catTeam = JsonStringToListCatSave(catteam);
                        onerankdata.isMyself = false;
                        if (userID != null && System.Convert.ToInt32(userID) == onerankdata.accountID)
                        {
                            onerankdata.isMyself = true;
                        }
                        RankData.Add(i, onerankdata);
                    }

                }
            }
            else
            {

            }

            loadingPanel.startLoading.Remove(mykey);
        });
        if (!re)
        {
            UnityEngine.Debug.Log("post GetRankData 出错了！");
            loadingPanel.phpError.Add(mykey);
            loadingPanel.startLoading.Remove(mykey);
        }
    }

    /// <summary>
    /// Reads the server's cat character id and casts it to Personality in GameManager.CatCharacter.
    /// int.Parse throws on a non-integer, and Update turns that into a second call with "Error".
    /// </summary>
    public void GetCatCharacter()
    {
        if (GameManager.IsInternalNetworkPlatform)
        {
            WriteDebugLog.debuglog("内网版"); return;
        }
        string mainwebsiteurl = base_url + cat_character_url;
        WriteDebugLog.debuglog("url= " + mainwebsiteurl);
        var mykey = "GetCatCharacter";
        loadingPanel.startLoading.Add(mykey);

        GetForHttp(mainwebsiteurl, (doc) =>
        {
            if ("Error" == doc)
            {
                loadingPanel.phpError.Add(mykey);
                loadingPanel.startLoading.Remove(mykey);
                return;
            }
            LitJson.JsonData jd = LitJson.JsonMapper.ToObject(doc);

            string result = jd["status"].ToString();
            if (result == "1")
            {
                int temp = int.Parse(jd["data"]["cat_character_id"].ToString());
                GameManager.CatCharacter = (Personality)temp;
            }
            else
            {

            }

            loadingPanel.startLoading.Remove(mykey);
        });
    }

    /// <summary>
    /// Redeems a code for the player. The sign covers code, user id and key in that order, while
    /// the body lists user id first. Status "1" passes the parsed reward data to
    /// GameManager.UseCode. "-3", "-4" and any other status show a notice instead; "-4" has its own
    /// message and the rest share one.
    /// </summary>
    public void SubmitcdKey(string key)
    {

        userID = DataManager.GetInstance().catsavedata.account.userid.ToString();
        if (!(userID == null || userID == "0"))
        {

        }

        string sign = key + userID + appkey;
        string signkey = GetMD5HashFromFile(sign);

        string param = "user_id=" + userID + "&code=" + key + "&sign=" + signkey;
        string mainwebsiteurl = base_url + cdk_url;
        WriteDebugLog.debuglog("url = " + mainwebsiteurl);
        var mykey = "SubmitcdKey";
        loadingPanel.startLoading.Add(mykey);
        bool re = PostToHttp(mainwebsiteurl, param, (doc) =>
        {
            if ("Error" == doc)
            {
                loadingPanel.phpError.Add(mykey);
                loadingPanel.startLoading.Remove(mykey);
                return;
            }
            LitJson.JsonData jd = LitJson.JsonMapper.ToObject(doc);

            string result = jd["status"].ToString();
            if (result == "1")
            {
                LitJson.JsonData rewardjson = LitJson.JsonMapper.ToObject(jd["data"].ToString());
                GameManager.UseCode(rewardjson);
            }
            else if (result == "-3")
            {
                NoticePanel.GetInstance().Notice01("激活码不存在或过期");
                WriteDebugLog.debuglog("激活码不存在或过期");
            }
            else if (result == "-4")
            {
                NoticePanel.GetInstance().Notice01("激活码已被使用");
                WriteDebugLog.debuglog("激活码已被使用");
            }
            else
            {
                NoticePanel.GetInstance().Notice01("激活码不存在或过期");
                WriteDebugLog.debuglog("激活码不存在或过期");
            }




            loadingPanel.startLoading.Remove(mykey);
        });
        if (!re)
        {
            UnityEngine.Debug.Log("post SubmitcdKey  出错了！");
            loadingPanel.phpError.Add(mykey);
            loadingPanel.startLoading.Remove(mykey);
        }
    }


    /// <summary>
    /// Upper-cases the first character to build a type name from a field name, so "toybag" becomes
    /// "Toybag". An empty string throws, because Substring(0, 1) needs one character.
    /// </summary>
    private string ToHumpFormat(string value)
    {
        return value.Substring(0, 1).ToUpper() + value.Substring(1, value.Length - 1);
    }
    /// <summary>
    /// Separator written after each recorded field in the description text.
    /// </summary>
    private string propertyTypeDesc = "||";
    /// <summary>
    /// Walks a JsonReader and logs one description line per JSON object, recursing with the same
    /// reader for nested objects. Each call returns at an ObjectEnd, and the caller's loop then
    /// reads on from the token after it. Example: {"a":1,"b":{"c":"x"}} with root "R" logs "B=
    /// {c,x||}" first, then "R= {a,1||B b||}". Scalars are recorded as name,value, and null values
    /// add nothing.
    /// </summary>
    public void ParseJsonNode(JsonReader reader, string rootName)
    {
        string classDesc = string.Empty;
        string fieldName = string.Empty;
        do
        {

            if (reader.Token == JsonToken.ObjectStart)
            {
                // An empty description means this call is on its own opening brace, so it starts
                // the line with rootName. Any later ObjectStart is a nested object and is handed
                // to a recursive call.
                if (string.IsNullOrEmpty(classDesc))
                {
                    classDesc = string.Empty + rootName + "= {";
                }
                else
                {
                    var body = ToHumpFormat(fieldName);
                    classDesc = classDesc + string.Empty + body + " " + fieldName + propertyTypeDesc;
                    this.ParseJsonNode(reader, body);
                }
            }
            else if (reader.Token == JsonToken.ObjectEnd)
            {
                classDesc += "}";
                UnityEngine.Debug.Log("classDesc : " + classDesc);
                return;
            }
            else if (reader.Token == JsonToken.PropertyName)
            {
                fieldName = reader.Value.ToString();
            }
            else if (reader.Token == JsonToken.ArrayStart)
            {
                // Reads one token past the array start. If it is an object, the array is recorded
                // as Name[] and that object is recursed into.
                reader.Read();
                if (reader.Token == JsonToken.ObjectStart)
                {
                    var body = ToHumpFormat(fieldName);
                    classDesc = classDesc + string.Empty + body + "[] " + fieldName + propertyTypeDesc;
                    this.ParseJsonNode(reader, body);
                }
            }
            else if (reader.Token == JsonToken.ArrayEnd)
            {
                // continue inside a do-while jumps to the condition, so the next token is still
                // read.
                continue;
            }
            else if (reader.Token == JsonToken.Int)
            {
                classDesc = classDesc + string.Empty + fieldName + "," + reader.Value.ToString() + propertyTypeDesc;
            }
            else if (reader.Token == JsonToken.String || reader.Token == JsonToken.Boolean || reader.Token == JsonToken.Double || reader.Token == JsonToken.Long)
            {
                classDesc = classDesc + string.Empty + fieldName + "," + reader.Value.ToString() + propertyTypeDesc;
            }

        } while (reader.Read());
    }
    //获得存档数据
    public void GetDataForPHP(int id)
    {
        //登录
        string userid = "1212";
        // Fetches an archive and only logs its contents; nothing is stored. With id above 0 it
        // requests that account's archive, otherwise the player's own, using a fixed fallback when
        // the local id is "0". Each field is logged only if present in data. Every listed bag
        // inside info is JSON text that is parsed, written back out with ToJson and walked by
        // ParseJsonNode to log its structure.
        userID = DataManager.GetInstance().catsavedata.account.userid.ToString();
        if (!(userID == null || userID == "0"))
        {
            userid = userID;
        }
        // The explicit id replaces the player's id in both the body and the sign.
        if (id > 0)
        {
            userid = string.Empty + id;
        }

        string key = userid + appkey;
        string signkey = GetMD5HashFromFile(key);

        string param = "user_id=" + userid + "&sign=" + signkey;
        string mainwebsiteurl = base_url + getData_url;
        UnityEngine.Debug.Log("url = " + mainwebsiteurl);
        var mykey = "GetDataForPHP";
        loadingPanel.startLoading.Add(mykey);
        bool re = PostToHttp(mainwebsiteurl, param, (doc) =>
        {
            UnityEngine.Debug.Log("doc = " + doc);
            if ("Error" == doc)
            {
                loadingPanel.phpError.Add(mykey);
                loadingPanel.startLoading.Remove(mykey);
                return;
            }
            LitJson.JsonData jd = LitJson.JsonMapper.ToObject(doc);

            string result = jd["status"].ToString();
            if (result == "1")
            {
                if (jd["data"] != null)
                {
                    // JsonData exposes its object keys through IDictionary, so Contains checks for
                    // a key before it is read.
                    if (((IDictionary)jd["data"]).Contains("user_id"))
                    {
                        string userid1 = jd["data"]["user_id"].ToString();
                        UnityEngine.Debug.Log("用户ID:" + userid1);
                    }
                    if (((IDictionary)jd["data"]).Contains("total_power"))
                    {
                        string total_power = jd["data"]["total_power"].ToString();
                        UnityEngine.Debug.Log("战力:" + total_power);
                    }
                    if (((IDictionary)jd["data"]).Contains("rank_position"))
                    {
                        string rank_position = jd["data"]["rank_position"].ToString();
                        UnityEngine.Debug.Log("排名:" + rank_position);
                    }

                    if (((IDictionary)jd["data"]).Contains("cat_team"))
                    {
                        string catteam = jd["data"]["cat_team"].ToString();
                        List<CatSave> listcatsave = JsonStringToListCatSave(catteam);
                        string runmessage = "猫咪阵容：";
                        int numberid = 0;

                        foreach (CatSave OneCat in listcatsave)
                        {
                            numberid++;
                            string serskillslevelstr = string.Empty;
                            foreach (int skilllevel in OneCat.skillslevel)
                            {
                                serskillslevelstr = serskillslevelstr + skilllevel + ",";
                            }
                            string setartstr = string.Empty;
                            foreach (int adid in OneCat.add)
                            {
                                setartstr = setartstr + adid + ",";
                            }
                            runmessage += "猫咪" + numberid + "：";
                            runmessage += "catID:" + OneCat.id + ";NAME:" + OneCat.name + ";LV:" + OneCat.lv + ";favor:" + OneCat.favor + ";羁绊等级:" + OneCat.friendshiplevel + ";技能加成:" + serskillslevelstr + ";培养加成:" + setartstr;
                            runmessage += " || ";
                        }
                        UnityEngine.Debug.Log(runmessage);
                    }

                    if (((IDictionary)jd["data"]).Contains("info"))
                    {
                        string infostr = jd["data"]["info"].ToString();
                        // info is itself JSON text inside the data object, so it is parsed again
                        // before its bags can be looked up.
                        JsonData jinfo = JsonMapper.ToObject(infostr);
                        if (((IDictionary)jinfo).Contains("OtherData"))
                        {
                            string bagstr = jinfo["OtherData"].ToString();
                            JsonData jdata = LitJson.JsonMapper.ToObject(bagstr);
                            // JsonReader takes text, so the parsed bag is written back out with
                            // ToJson before ParseJsonNode walks it.
                            JsonReader _reader = new JsonReader(jdata.ToJson());
                            ParseJsonNode(_reader, "单个数据");
                        }


                        if (((IDictionary)jinfo).Contains("toybag"))
                        {
                            string bagstr = jinfo["toybag"].ToString();
                            JsonData jdata = LitJson.JsonMapper.ToObject(bagstr);
                            JsonReader _reader = new JsonReader(jdata.ToJson());
                            ParseJsonNode(_reader, "玩具背包");
                        }

                        if (((IDictionary)jinfo).Contains("furniturebag"))
                        {
                            string bagstr = jinfo["furniturebag"].ToString();
                            JsonData jdata = LitJson.JsonMapper.ToObject(bagstr);
                            JsonReader _reader = new JsonReader(jdata.ToJson());
                            ParseJsonNode(_reader, "家具背包");
                        }
                        if (((IDictionary)jinfo).Contains("catbag"))
                        {
                            string bagstr = jinfo["catbag"].ToString();
                            JsonData jdata = LitJson.JsonMapper.ToObject(bagstr);
                            JsonReader _reader = new JsonReader(jdata.ToJson());
                            ParseJsonNode(_reader, "猫咪背包");
                        }
                        if (((IDictionary)jinfo).Contains("leveljson"))
                        {
                            string bagstr = jinfo["leveljson"].ToString();
                            JsonData jdata = LitJson.JsonMapper.ToObject(bagstr);
                            JsonReader _reader = new JsonReader(jdata.ToJson());
                            ParseJsonNode(_reader, "关卡");
                        }
                        if (((IDictionary)jinfo).Contains("nutjson"))
                        {
                            string nutbag = jinfo["nutjson"].ToString();
                            JsonData jdata = LitJson.JsonMapper.ToObject(nutbag);
                            JsonReader _reader = new JsonReader(jdata.ToJson());
                            ParseJsonNode(_reader, "果实背包");
                        }
                    }



                }
            }
            else
            {

            }

            loadingPanel.startLoading.Remove(mykey);
        });
        if (!re)
        {
            UnityEngine.Debug.Log("post GetDataForPHP 出错了！");
            loadingPanel.phpError.Add(mykey);
            loadingPanel.startLoading.Remove(mykey);
        }
    }

    //上传存档
    public void SaveDataToPHP()
    {
        //登录
        string userid = "1212";
        // Uploads the player's team, avatar, power and save data. Nothing is sent unless the
        // player's own team has a cat with id above 0, and that check runs before robot mode can
        // swap data in. In robot mode the team comes from TopRobotData[index], info is empty,
        // power comes from getTopRobotDataMoeTotal and the photo is the image of the strongest
        // cat. On transport failure the loading key is cleared but nothing is added to phpError.
        userID = DataManager.GetInstance().catsavedata.account.userid.ToString();
        if (!(userID == null || userID == "0"))
        {
            userid = userID;
        }

        string key = "";

        //阵容
        int temhznumber = 0;
        for (int i = 0; i < DataManager.GetInstance().getMyCats().Count; i++)
        {
            if (DataManager.GetInstance().getMyCats()[i].id > 0)
            {
                temhznumber++;
            }
        }
        if (temhznumber <= 0)
        {
            WriteDebugLog.debuglog("没有猫上阵~~");
            return;
        }

        string catteamstr = CreateCompostieJson(DataManager.GetInstance().getMyCats());
        //照片
        string photo = DataManager.GetInstance().catsavedata.account.headicon;
        //战力
        int totalpower = DataManager.GetInstance().getMoeTotal();

        //存档
        string infostr = GameManager.UploadSavedata();

        if (isRobot)
        {
            infostr = string.Empty;
            catteamstr = CreateCompostieJson(TopRobotData[index]);
            totalpower = 0;
            totalpower = getTopRobotDataMoeTotal(TopRobotData[index]);
            CatSave idData = null;
            // Starts with the first cat and replaces it only when another has strictly higher
            // power by getOneCatMoeTotal, so ties keep the earlier cat. An empty team leaves
            // idData null.
            for (int i = 0; i < TopRobotData[index].Count; i++)
            {
                if (idData == null)
                {
                    idData = TopRobotData[index][i];
                    continue;
                }
                int nowcattotalpower = DataManager.GetInstance().getOneCatMoeTotal(TopRobotData[index][i]);
                if (nowcattotalpower > DataManager.GetInstance().getOneCatMoeTotal(idData))
                {
                    idData = TopRobotData[index][i];
                }
            }

            CatInfo upinfo = DataManager.GetInstance().GetCat(idData.id);
            photo = upinfo.image;
            WriteDebugLog.debuglog("total_power ```````` " + index + "    " + totalpower + "  photo=" + photo);
        }

        // An empty avatar falls back to cat010 before signing, so the sign and the body carry the
        // same photo value.
        if (string.IsNullOrEmpty(photo))
        {
            photo = "cat010";
        }


        // The sign hashes the raw values in the order team, info, photo, power, user id, key,
        // while the body carries cat_team and info URL-encoded. Example: team T, empty info, photo
        // cat010, power 1234 and user 77 hash T + "cat010" + "1234" + "77" + the key.
        key = catteamstr.ToString() + infostr + photo + totalpower.ToString() + userid + appkey;

        string signkey = GetMD5HashFromFile(key);


        string param = "user_id=" + userid + "&cat_team=" + WebUtility.UrlEncode(catteamstr) + "&info=" + WebUtility.UrlEncode(infostr) + "&photo=" + photo + "&total_power=" + totalpower + "&sign=" + signkey;



        string mainwebsiteurl = base_url + savaData_url;

        var mykey = "SaveDataToPHP";
        WriteDebugLog.debuglog("url =" + mainwebsiteurl);

        loadingPanel.startLoading.Add(mykey);
        // The response status is not acted on; the handler only clears the loading key.
        bool re = PostToHttp(mainwebsiteurl, param, (doc) =>
        {
            if ("Error" == doc)
            {
                loadingPanel.startLoading.Remove(mykey);
                return;
            }
            LitJson.JsonData jd = LitJson.JsonMapper.ToObject(doc);

            string result = jd["status"].ToString();
            if (result == "1")
            {
            }
            else
            {
            }

            loadingPanel.startLoading.Remove(mykey);
        });
        if (!re)
        {
            UnityEngine.Debug.Log("post SaveDataToPHP 出错了！");
            loadingPanel.startLoading.Remove(mykey);
        }
    }


    /// <summary>
    /// Builds signed upload text for the robot team at index under the given account id. It uses
    /// that team, empty info, the strongest cat's image as photo and the robot team's power, then
    /// logs the robot's name and team.
    /// </summary>
    public void changeRobotDataForPhp(int id, int index)
    {
        //登录
        string userid = id.ToString();

        string key = "";

        //阵容
        string catteamstr = CreateCompostieJson(TopRobotData[index]);
        //战力

        int totalpower = getTopRobotDataMoeTotal(TopRobotData[index]);

        CatSave idData = null;
        for (int i = 0; i < TopRobotData[index].Count; i++)
        {
            if (idData == null)
            {
                idData = TopRobotData[index][i];
                continue;
            }
            int nowcattotalpower = DataManager.GetInstance().getOneCatMoeTotal(TopRobotData[index][i]);
            if (nowcattotalpower > DataManager.GetInstance().getOneCatMoeTotal(idData))
            {
                idData = TopRobotData[index][i];
            }
        }

        CatInfo upinfo = DataManager.GetInstance().GetCat(idData.id);
        string photo = upinfo.image;
        if (string.IsNullOrEmpty(photo))
        {
            photo = "cat010";
        }
        string infostr = string.Empty;
        //存档


        key = catteamstr.ToString() + infostr + photo + totalpower.ToString() + userid + appkey;
        string signkey = GetMD5HashFromFile(key);
        string param = "user_id=" + userid + "&cat_team=" + catteamstr + "&info=" + infostr + "&photo=" + photo + "&total_power=" + totalpower + "&sign=" + signkey;
        string mainwebsiteurl = base_url + savaData_url;

        UnityEngine.Debug.Log("TopRobotName[index]!!!!!!!!!!!!!!!!!!!!!!!!" + TopRobotName[index]);
        UnityEngine.Debug.Log("cat_team = " + catteamstr);
    }

    /// <summary>
    /// Logs in and stores the server's user id. The guid is the stored uid when it is set and not
    /// "0". Otherwise the call returns without a request if the account already has a user id above
    /// 0, or else saves a fresh Guid with SetUID so later logins reuse it. The nickname is the
    /// house name, or the guid when that is empty.
    /// </summary>
    public void LoginToPHP()
    {

        //登录

        string uid = System.Guid.NewGuid().ToString() + string.Empty;
        if (!string.IsNullOrEmpty(DataManager.GetInstance().catsavedata.account.uid) && DataManager.GetInstance().catsavedata.account.uid != "0")
        {
            uid = DataManager.GetInstance().catsavedata.account.uid;
        }
        else
        {
            if (DataManager.GetInstance().catsavedata.account.userid > 0)
                return;
            DataManager.GetInstance().SetUID(uid);
        }

        string nickname = "guestuser";
        if (DataManager.GetInstance().catsavedata.account.housename != null && DataManager.GetInstance().catsavedata.account.housename != string.Empty)
        {
            nickname = DataManager.GetInstance().catsavedata.account.housename;
        }
        else
        {
            nickname = uid;
        }
        var photo = DataManager.GetInstance().catsavedata.account.headicon;
        if (string.IsNullOrEmpty(photo))
        {
            photo = "cat010";
        }

        //渠道
        var plat = string.Empty;
        plat = GSDK.Instance.GSDKPlatformIDStr;

        // The sign uses the raw nickname, while the body URL-encodes it, so both sides need the
        // same decoded text. Channel id comes first in the sign.
        string sign = plat + uid + nickname + photo + appkey;
        string signkey = GetMD5HashFromFile(sign);

        string param = "cid=" + plat + "&guid=" + uid + "&nickname=" + WebUtility.UrlEncode(nickname) + "&photo=" + photo + "&sign=" + signkey;
        string mainwebsiteurl = base_url + login_url;
        WriteDebugLog.debuglog("url=" + mainwebsiteurl);
        var mykey = "LoginToPHP";
        loadingPanel.startLoading.Add(mykey);
        bool re = PostToHttp(mainwebsiteurl, param, (doc) =>
        {

            if ("Error" == doc)
            {
                loadingPanel.phpError.Add(mykey);
                loadingPanel.startLoading.Remove(mykey);
                return;
            }
            LitJson.JsonData jd = LitJson.JsonMapper.ToObject(doc);
            string result = jd["status"].ToString();
            // hasLoginToPHP is set once any response parses, whatever its status. Only transport
            // errors and unparsable bodies leave it unset.
            requestFunction.GetInstance().hasLoginToPHP = true;

            if (result == "1")
            {
                userID = jd["data"]["user_id"].ToString();
                DataManager.GetInstance().SetUserId(System.Convert.ToInt32(userID));
            }
            else if (result == "-999")
            {
                // Status "-999" flags the account as lost in loadingPanel without storing a user
                // id.
                WriteDebugLog.Log("账号被封咯 ~~~~");
                loadingPanel.IsLostAccount = true;
            }
            loadingPanel.startLoading.Remove(mykey);

        });
        if (!re)
        {
            UnityEngine.Debug.Log("post LoginToPHP 出错了！");
            loadingPanel.phpError.Add(mykey);
            loadingPanel.startLoading.Remove(mykey);
        }
    }


    /// <summary>
    /// Power of a five-slot robot team. For each slot with a nonzero id and each stat, it adds the
    /// base value, floor(growth * 20 * level) and the matching add bonus. The cat's sum is scaled
    /// by the bond percentage and truncated, then the skill bonus is added. Example: base 10,
    /// growth 0.5, level 12 and add 3 give 10 + 120 + 3 = 133 for that stat. catList needs at least
    /// five entries, and add needs as many entries as the cat has stats.
    /// </summary>
    private int getTopRobotDataMoeTotal(List<CatSave> catList)
    {
        int returnNum = 0;
        for (int i = 0; i < 5; i++)
        {
            if (catList[i].id != 0)
            {
                int catMoeTotal = 0;
                CatInfo cat = DataManager.GetInstance().GetCat(catList[i].id);
                CatSave oatsave = catList[i];

                for (int idj = 0; idj < cat.startmoe.Count; idj++)
                {
                    catMoeTotal += cat.startmoe[idj] + Mathf.FloorToInt(cat.updatemoe[idj] * 20 * oatsave.lv) + oatsave.add[idj];
                }

                var friend = DataManager.GetInstance().GetCatFriendShip(cat, oatsave.friendshiplevel);
                // addpercent is a percentage: a sum of 500 with addpercent 10 becomes 500 * 1.1 =
                // 550 after truncation.
                catMoeTotal = (int)((float)catMoeTotal * (1 + friend.addpercent * 0.01f));

                returnNum += catMoeTotal;
                returnNum += DataManager.GetInstance().getMoeByCatSkill(oatsave, cat);

            }
        }
        return returnNum;
    }


    //测试个机械人
    private void RobotLoginToPHP()
    {



        //登录
        string uid = ccc + index;


        // Robot login: the guid is ccc plus index, the channel id is fixed and the photo is
        // cat010. The name comes from TopRobotName[index], and "0" there means a random name is
        // drawn. On success the returned id becomes the local user id, which the following
        // SaveDataToPHP signs with.
        string nickname = TopRobotName[index];
        if (nickname == "0")
        {
            nickname = Randname.getRandomName();
        }
        var photo = "cat010";

        //渠道
        var plat = "23";

        string sign = plat + uid + nickname + photo + appkey;
        string signkey = GetMD5HashFromFile(sign);

        string param = "cid=" + plat + "&guid=" + uid + "&nickname=" + nickname + "&photo=" + photo + "&sign=" + signkey;
        string mainwebsiteurl = base_url + login_url;
        WriteDebugLog.debuglog("url = " + mainwebsiteurl);
        var mykey = "RobotLoginToPHP";
        loadingPanel.startLoading.Add(mykey);
        //登录
        bool re = PostToHttp(mainwebsiteurl, param, (doc) =>
        {

            //登录
            if ("Error" == doc)
            {
                loadingPanel.startLoading.Remove(mykey);
                return;
            }
            LitJson.JsonData jd = LitJson.JsonMapper.ToObject(doc);

            string result = jd["status"].ToString();

            if (result == "1")
            {
                userID = jd["data"]["user_id"].ToString();
                DataManager.GetInstance().SetUserId(System.Convert.ToInt32(userID));
            }
            loadingPanel.startLoading.Remove(mykey);



        });
    }


    /// <summary>
    /// Current robot index. uploadRobot increments it before use, so robot data is read under keys
    /// 1, 2 and so on.
    /// </summary>
    public int index = 0;
    /// <summary>
    /// When set, SaveDataToPHP uploads TopRobotData[index] instead of the player's team.
    /// </summary>
    public bool isRobot;
    /// <summary>
    /// Robot teams keyed by index. getTopRobotDataMoeTotal expects five slots in each.
    /// </summary>
    public Dictionary<int, List<CatSave>> TopRobotData = new Dictionary<int, List<CatSave>>();
    public Dictionary<int, string> TopRobotName = new Dictionary<int, string>();
    /// <summary>
    /// Coroutine that uploads one robot. It advances index, logs in as that robot, waits, uploads
    /// its team and waits again, then stops once index equals TopRobotData.Count or asks
    /// requestFunction.creatRobot to continue. Waiting polls until startLoading is empty, once per
    /// fixed update, and the list is cleared first so keys left by earlier requests can't stall it.
    /// With keys 1 to 3, the run stops after uploading robot 3.
    /// </summary>
    public System.Collections.IEnumerator uploadRobot()
    {
        index += 1;
        WriteDebugLog.debuglog("index = " + index);
        loadingPanel.startLoading.Clear();
        GetInstance().RobotLoginToPHP();
        while (loadingPanel.startLoading.Count > 0)
            yield return new WaitForFixedUpdate();
        GetInstance().SaveDataToPHP();
        while (loadingPanel.startLoading.Count > 0)
            yield return new WaitForFixedUpdate();
        if (index == TopRobotData.Count)
        {
            WriteDebugLog.debuglog("OVER = =============" + index);
            yield break;
        }




        requestFunction.GetInstance().creatRobot();
    }

    /// <summary>
    /// Counter that makes each test account's guid and nickname distinct.
    /// </summary>
    public int testindex = 0;
    /// <summary>
    /// User id from the last successful testLogin; 0 makes gotoTest restart.
    /// </summary>
    public int testUserId = 0;

    /// <summary>
    /// Coroutine for one test pass. It logs in a fresh account, uploads data, then tries up to 20
    /// rank swaps with lower ids, waiting on each before the next. It ends by calling
    /// requestFunction.beginTestPhp both after the swaps and when login gave no id.
    /// </summary>
    public System.Collections.IEnumerator gotoTest()
    {
        testindex += 1;
        loadingPanel.startLoading.Clear();
        loadingPanel.phpError.Clear();
        UnityEngine.Debug.Log("测试index=" + testindex);
        UnityEngine.Debug.Log("gotoTest登录" + testindex);
        GetInstance().testLogin();
        while (loadingPanel.startLoading.Count > 0)
            yield return new WaitForFixedUpdate();

        if (testUserId == 0)
        {
            UnityEngine.Debug.Log("gotoTest登录 失败 重新启动");
            requestFunction.GetInstance().beginTestPhp();
            yield break;
        }

        UnityEngine.Debug.Log("gotoTest 拿到的userid=" + testUserId);

        UnityEngine.Debug.Log("gotoTest上传数据" + testindex);
        // SaveDataToPHP signs with the local user id, which testLogin has just set to the new test
        // account.
        GetInstance().SaveDataToPHP();
        while (loadingPanel.startLoading.Count > 0)
            yield return new WaitForFixedUpdate();

        UnityEngine.Debug.Log("交换排名" + testindex);
        int nowexcnum = 0;
        for (int i = 0; i < 20; i++)
        {

            int rand = UnityEngine.Random.Range(1, 20);
            // Targets step down from the test id by a running random offset: with testUserId 100,
            // draws of 5 then 3 give targets 95 and 92. A draw that would give an id of 0 or below
            // is skipped without adding to the offset.
            int otherid = testUserId - rand - nowexcnum;
            if (otherid > 0)
            {
                nowexcnum += rand;
                UnityEngine.Debug.Log("开始交换 my=" + testUserId + "  other=" + otherid);
                GetInstance().exchangeRank(testUserId, otherid);


                while (loadingPanel.startLoading.Count > 0)
                    yield return new WaitForFixedUpdate();
                if (loadingPanel.phpError.Count > 0)
                {
                    UnityEngine.Debug.Log("交换发生错误 my=" + testUserId + "  other=" + otherid);
                }
                else
                {
                    UnityEngine.Debug.Log("交换成功");
                }
            }


        }


        UnityEngine.Debug.Log("测试结束测试  index=" + testindex);
        requestFunction.GetInstance().beginTestPhp();
    }
    /// <summary>
    /// Logs in a throwaway account. The guid is a new Guid plus "TestLogin" and testindex, and the
    /// nickname is demoTest plus testindex. Unlike LoginToPHP, no channel id is sent or signed. On
    /// status "1" a parsable user id goes into testUserId and the local account, while an
    /// unparsable one resets testUserId to 0.
    /// </summary>
    private void testLogin()
    {


        //登录
        string uid = System.Guid.NewGuid().ToString() + string.Empty;
        uid = uid + "TestLogin" + testindex;

        var nickname = "demoTest" + testindex;
        var photo = "cat010";


        string sign = uid + nickname + photo + appkey;
        string signkey = GetMD5HashFromFile(sign);

        string param = "guid=" + uid + "&nickname=" + nickname + "&photo=" + photo + "&sign=" + signkey;
        string mainwebsiteurl = base_url + login_url;
        WriteDebugLog.debuglog("url = " + mainwebsiteurl);
        UnityEngine.Debug.Log("testLogin param=" + param);
        var mykey = "testLogin";
        loadingPanel.startLoading.Add(mykey);
        //登录
        bool re = PostToHttp(mainwebsiteurl, param, (doc) =>
        {
            WriteDebugLog.debuglog("doc = " + doc);
            //登录
            if ("Error" == doc)
            {
                WriteDebugLog.debuglog("测试发生错误 testLogin");
                loadingPanel.phpError.Add(mykey);
                loadingPanel.startLoading.Remove(mykey);
                return;
            }
            LitJson.JsonData jd = LitJson.JsonMapper.ToObject(doc);

            string result = jd["status"].ToString();
            if (result == "1")
            {
                userID = jd["data"]["user_id"].ToString();
                if (int.TryParse(userID, out testUserId))
                {
                    DataManager.GetInstance().SetUserId(System.Convert.ToInt32(userID));
                }
                else
                {
                    testUserId = 0;
                    UnityEngine.Debug.Log("测试发生错误testLogin userID=" + userID);
                }
            }
            else
            {
                WriteDebugLog.debuglog("测试发生错误 testLogin");
                loadingPanel.phpError.Add(mykey);
            }
            loadingPanel.startLoading.Remove(mykey);
        });
    }
    /// <summary>
    /// Starts an asynchronous GET and returns at once; the handler later runs from Update with the
    /// body or "Error". The request and handler travel together as the async state, so
    /// GetResponseCallback can finish the call.
    /// </summary>
    public void GetForHttp(string url, System.Action<string> action)
    {
        System.Net.WebRequest request = WebRequest.Create(url);
        request.Timeout = 5000;
        if (GSDK.Instance.GSDKChannelName == "tjltTV")
        {
            request.Proxy = myProxy;
        }
        request.Method = "GET";
        request.BeginGetResponse(new System.AsyncCallback(GetResponseCallback), new HttpGetStringQueueInfo(request, action));
    }
    /// <summary>
    /// Writes the form body synchronously, then starts the response asynchronously. It returns
    /// false when opening or writing the request stream throws, and then the handler is never
    /// called, which is why every caller clears its own loading key in that case. True means the
    /// handler will run later with the body or "Error".
    /// </summary>
    private bool PostToHttp(string url, string param, System.Action<string> action)
    {
        var parambyte = System.Text.Encoding.UTF8.GetBytes(param);
        WebRequest webRequest = WebRequest.Create(url);

        webRequest.ContentType = "application/x-www-form-urlencoded";
        // ContentLength counts the UTF-8 bytes, not the characters, so non-ASCII text in param is
        // sized correctly.
        webRequest.ContentLength = parambyte.Length;
        webRequest.Timeout = 5000;
        if (GSDK.Instance.GSDKChannelName == "tjltTV")
        {
            webRequest.Proxy = myProxy;
        }
        webRequest.Method = "POST";

        try
        {
            using (Stream requestStream = webRequest.GetRequestStream())
            {
                requestStream.Write(parambyte, 0, parambyte.Length);
                requestStream.Close();
            }
        }
        catch (System.Exception f)
        {
            UnityEngine.Debug.Log("PostToHttp try fail:" + f);
            return false;
        }

        webRequest.BeginGetResponse(new System.AsyncCallback(GetResponseCallback), new HttpGetStringQueueInfo(webRequest, action));
        return true;
    }
    /// <summary>
    /// Runs on a thread-pool thread when the response arrives. It reads the whole body as UTF-8 and
    /// queues it for Update. Any failure, including an HTTP error status that EndGetResponse raises
    /// as a WebException, queues "Error" instead. Handlers therefore can't tell a failed call from
    /// a body that is exactly "Error".
    /// </summary>
    private void GetResponseCallback(System.IAsyncResult asyncResult)
    {
        HttpGetStringQueueInfo info = (HttpGetStringQueueInfo)(asyncResult.AsyncState);
        try
        {
            var request = info.request;
            System.Net.WebResponse response = request.EndGetResponse(asyncResult);
            System.IO.Stream stream = response.GetResponseStream();
            StreamReader sr = new StreamReader(stream, System.Text.Encoding.UTF8);
            string html = (sr.ReadToEnd());
            stream.Close();

            info.html = html;
            lock (httpgetstringqueue) httpgetstringqueue.Enqueue(info);
        }
        catch (System.Exception msg)
        {
            info.html = "Error";
            lock (httpgetstringqueue) httpgetstringqueue.Enqueue(info);
            WriteDebugLog.debuglog(msg.Message);
        }

    }
    /// <summary>
    /// Hashes the UTF-8 bytes of the given string with MD5 and returns 32 lowercase hex digits: X2
    /// writes two uppercase digits per byte, and the result is lowered at the end. Every sign value
    /// here comes from this method.
    /// </summary>
    private string GetMD5HashFromFile(string input)
    {
        System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
        byte[] data = System.Text.Encoding.UTF8.GetBytes(input);
        byte[] hash = md5.ComputeHash(data);
        var sb = new StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            sb.Append(hash[i].ToString("X2"));
        }
        return sb.ToString().ToLower();
    }

    /// <summary>
    /// The single shared instance, created at type initialization rather than by Init.
    /// </summary>
    private static RequestForPHP _instance = new RequestForPHP();
}
