/*
 * Builds two local leaderboard lists from the save database: the top ten and five challenge
 * opponents. GetLocalTopRankData first rolls the weekly theme, then on its first call only loads
 * the saved top ten, rebuilding it from rank-list rows 1 to 10 and saving it when fewer than ten
 * entries are stored. It then gives the player a default position of 5001 if none is set, and
 * loads the saved opponents or regenerates them through ReEnemyList. A name that is empty or "0"
 * is replaced by a random one cached per rank position in RandomNameList, so a position keeps the
 * same name for the rest of the session.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LocalTopRankData
{
    /// <summary>
    /// Static, so the loading work runs once per process; later calls only refresh the theme, while
    /// ReEnemyList can still be called directly to pick new opponents.
    /// </summary>
    private static bool hasGetData = false;
    private static LocalTopRankData _instance = new LocalTopRankData();
    /// <summary>
    /// Keyed 1 upward in the order entries were added.
    /// </summary>
    public Dictionary<int, OneRankData> LocalRankData = new Dictionary<int, OneRankData>();//列表-与我pk
    /// <summary>
    /// Keyed by rankPosition - 1, i.e. 0 to 9, matching the row indexes that
    /// MengZhuPanel.refreshList reads.
    /// </summary>
    public Dictionary<int, OneRankData> LocalRankTopTenData = new Dictionary<int, OneRankData>();//列表-前十
    /// <summary>
    /// Rank position to display name; GetRandomName only reuses a name that is not already stored
    /// here.
    /// </summary>
    public Dictionary<int, string> RandomNameList = new Dictionary<int, string>();

    public static LocalTopRankData GetInstance()
    {
        return _instance;
    }
    public void GetLocalTopRankData()
    {


        GetLocalTheme();

        if (!hasGetData)
        {

            bool isCon = DataManager.GetInstance().isHaveTableInTheSaveData("LocalTopRank");
			// The table is created before the first query so the loads below always have a table
			// to read.
			if (!isCon)
			{
				DataManager.GetInstance().CreatLocalTopRankTable();
			}
            Dictionary<int, LocalTopRankSave> localsave = new Dictionary<int,LocalTopRankSave>();
            Dictionary<int, LocalTopRankDataList> locallist = new Dictionary<int, LocalTopRankDataList>();

            localsave = DataManager.GetInstance().LoadLocalTopRankSave(10, "<=");//查询localsave
                // Fewer than ten saved top entries triggers a rebuild from rank-list rows 1 to 10,
                // which are then written back.
                if (localsave.Count < 10)//查询rankdatalist
                {
                    locallist = DataManager.GetInstance().GetLocalRankListInfo(1, 10);
                    LocalRankTopTenData.Clear();
                    foreach (int key in locallist.Keys)
                    {
                        LocalTopRankDataList oneRank = locallist[key];
                        OneRankData ro = new OneRankData();
                        // The row ID serves as both account ID and rank, so row ID 3 becomes rank
                        // 3 stored under key 2.
                        ro.accountID = oneRank.ID;
                        ro.rankPosition = oneRank.ID;
                        if (string.IsNullOrEmpty(oneRank.name) || oneRank.name == "0")
                        {
                            oneRank.name = GetRandomName(oneRank.ID);
                        }
                        else
                        {
                            AddRandomName(oneRank.ID, oneRank.name);
                        }
                        
                        ro.nikName = oneRank.name;
                        ro.totalPower = oneRank.totalPower.ToString();
						ro.isMyself = false;
						ro.catTeam = oneRank.catTeam;
						ro.photo = getphoto(ro.catTeam);
                        LocalRankTopTenData.Add(ro.rankPosition-1, ro);
    
                    }
                    // Writes the rebuilt ten back so that a later load finds ten saved entries and
                    // takes the branch below.
                    saveLocalTopTenRank();
                }
                else
                {
                    LocalRankTopTenData.Clear();
                    foreach (int key in localsave.Keys)
                    {
                        LocalTopRankSave oneRank = localsave[key];
                        int position = oneRank.rebotid;
                        // Each saved entry re-queries the rank list for its own position and reads
                        // the result at key 1: power and team come from the list, name and photo
                        // from the save.
                        Dictionary<int, LocalTopRankDataList> List = DataManager.GetInstance().GetLocalRankListInfo(position, position);
                        OneRankData ro = new OneRankData();
                        ro.accountID = List[1].ID;
                        ro.rankPosition = List[1].ID;
                        if (string.IsNullOrEmpty(oneRank.name) || oneRank.name == "0")
                        {
                            oneRank.name = GetRandomName(oneRank.rebotid);
                        }
                        else
                        {
                            AddRandomName(oneRank.rebotid, oneRank.name);
                        }
                        ro.nikName = oneRank.name;
                        ro.totalPower = List[1].totalPower.ToString();
                        ro.isMyself = false;
						ro.catTeam = List[1].catTeam;
                        ro.photo = oneRank.photo;
                        LocalRankTopTenData.Add(ro.rankPosition-1, ro);
                    }
                }
            
            localsave = new Dictionary<int, LocalTopRankSave>();
            locallist = new Dictionary<int, LocalTopRankDataList>();
            // A position of 0 counts as unset; 5001 places the player in the widest-gap branch of
            // ReEnemyList.
            if (DataManager.GetInstance().catsavedata.account.LocalRankPos == 0 )
            {
                DataManager.GetInstance().SetLocalRankPos(5001);
            }
                localsave = DataManager.GetInstance().LoadLocalTopRankSave(10, ">");//查询localsave
                // Fewer than five saved opponents means the set is regenerated and saved again.
                if(localsave.Count < 5)
                {
                    ReEnemyList();
                }
                else
                {
                    LocalRankData.Clear();
                    int enemyposition = 0;
                    foreach (int key in localsave.Keys)
                    {
                        LocalTopRankSave save = localsave[key];
                        int position = save.rebotid;
                        Dictionary<int, LocalTopRankDataList> List = DataManager.GetInstance().GetLocalRankListInfo(position, position);
                        OneRankData ro = new OneRankData();
                        ro.accountID = List[1].ID;
                        ro.rankPosition = List[1].ID;
                        if (string.IsNullOrEmpty(save.name) || save.name == "0")
                        {
                            save.name = GetRandomName(save.rebotid);
                        }
                        else
                        {
                            AddRandomName(save.rebotid, save.name);
                        }
                        ro.nikName = save.name;
                        ro.totalPower = List[1].totalPower.ToString();
                        ro.isMyself = false;
						ro.catTeam = List[1].catTeam;
                        ro.photo = save.photo;
                        enemyposition++;
                        LocalRankData.Add(enemyposition, ro);
                    }
                }
            hasGetData = true;
        }
    }

    /// <summary>
    /// Returns the cached name for pos; otherwise draws Randname names until one is not held by any
    /// other position, then caches it.
    /// </summary>
    private string GetRandomName(int pos)
    {
        string name = string.Empty;
        if (RandomNameList.ContainsKey(pos))
        {
            name = RandomNameList[pos];
        }
        else
        {
            while (true)
            {
                name = Randname.getRandomName();
                bool hasname = true;
                foreach (string key in RandomNameList.Values)
                {
                    if (key == name)
                    {
                        hasname = false;
                    }

                }
                if (hasname)
                    break;
            }
            AddRandomName(pos, name);
        }

        return name;
    }

    /// <summary>
    /// Inserts or overwrites the name for pos, so a name read from a save replaces a random one.
    /// </summary>
    private void AddRandomName(int pos, string name)
    {
        if (RandomNameList.ContainsKey(pos))
        {
            RandomNameList[pos] = name;
        }
        else
        {
            RandomNameList.Add(pos, name);
        }
    }

	/// <summary>
	/// Cycles the theme 1 to 5 once per week and publishes it as GameManager.CatCharacter. A value
	/// of 0 means unset and starts at 1 with the current server time; an unparseable stored time
	/// leaves the theme unchanged.
	/// </summary>
	public void GetLocalTheme()
	{
		DateTime sevenDayTime = GetSeverTime.GetInstance().GetTime();
        if (DataManager.GetInstance().catsavedata.account.LocalTopTheme == 0)
        {
            DataManager.GetInstance().catsavedata.account.LocalTopTheme = 1;
            DataManager.GetInstance().catsavedata.account.LocalTopThemeTime = sevenDayTime.ToString();
            DataManager.GetInstance().SetLocalTopTheme();
        }
        else
        {
            DateTime oldtime;
            if (DateTime.TryParse(DataManager.GetInstance().catsavedata.account.LocalTopThemeTime, out oldtime))
            {

                // Date drops the time of day, so the span counts whole calendar days.
                TimeSpan span = sevenDayTime.Date - oldtime.Date;
                double day = span.TotalDays;
                int weekday = Convert.ToInt32(sevenDayTime.DayOfWeek);
                if (weekday == 0)
                {
                    weekday = 7;
                }

                // Weekday runs Monday 1 to Sunday 7, so the theme advances on the first check in a
                // new Monday-based week. Example: changed Friday, now Monday: 3 days ≥ 1, advance;
                // changed Monday, now Wednesday: 2 < 3, keep.
                if (day >= 7 || day >= weekday)
                {
                    DataManager.GetInstance().catsavedata.account.LocalTopTheme++;
                    if (DataManager.GetInstance().catsavedata.account.LocalTopTheme > 5)
                    {
                        DataManager.GetInstance().catsavedata.account.LocalTopTheme = 1;
                    }
                    DataManager.GetInstance().catsavedata.account.LocalTopThemeTime = sevenDayTime.ToString();
                    DataManager.GetInstance().SetLocalTopTheme();
                }
            }
        }
        GameManager.CatCharacter = (Personality)DataManager.GetInstance().catsavedata.account.LocalTopTheme;
	}

    /// <summary>
    /// Deletes the saved opponents, picks five positions ahead of the player, builds their entries
    /// and saves them. Examples: position 3 gives 1, 2, 4, 5, 6; position 8 gives 1, 4, 5, 6, 7;
    /// position 50 gives 40, 46, 47, 48, 49; position 5001 gives 4901, 4989, 4992, 4995, 4998.
    /// </summary>
    public void ReEnemyList()//刷新挑战对手
    {
        DataManager.GetInstance().DeleteLocalTopRankTable(10,">");
        int myposition = DataManager.GetInstance().catsavedata.account.LocalRankPos;
        int[] enemypos = new int[5]; 

        if (myposition <= 5)
        {
            for (int i = 1; i <= 5; i++)
            {
                if (i < myposition)
                {
                    enemypos[i-1] = i;
                }
                else if (i >= myposition)
                {
                    enemypos[i-1] = i+1;
                }

            }
        }
        else if (myposition > 5 && myposition <= 200)
        {
            if (myposition - 10 < 1)
            {
                enemypos[0] = 1;
            }
            else
            {
                enemypos[0] = myposition - 10;
            }
            enemypos[1] = myposition - 4;
            enemypos[2] = myposition - 3;
            enemypos[3] = myposition - 2;
            enemypos[4] = myposition - 1;
        }
        else
        {
            enemypos[0] = myposition - 100;
            enemypos[1] = myposition - 12;
            enemypos[2] = myposition - 9;
            enemypos[3] = myposition - 6;
            enemypos[4] = myposition - 3;
        }

        // Sorted ascending so opponents are numbered from the best rank down.
        for (int i = 0; i < enemypos.Length; i++)
        {
            for (int j = i + 1; j < enemypos.Length; j++)
            {
                if (enemypos[i] > enemypos[j])
                {
                    int temp = enemypos[i];
                    enemypos[i] = enemypos[j];
                    enemypos[j] = temp;
                }
            }
        }
        Dictionary<int, LocalTopRankDataList> locallist = new Dictionary<int, LocalTopRankDataList>();
        int p = 0;
        for (int i = 0; i < enemypos.Length; i++)
        {
            Dictionary<int, LocalTopRankDataList> List = new Dictionary<int, LocalTopRankDataList>();
            List = DataManager.GetInstance().GetLocalRankListInfo(enemypos[i], enemypos[i]);
            // p numbers every row found from 1 upward; a position with no row adds nothing, so
            // fewer than five opponents can result.
            foreach (LocalTopRankDataList rd in List.Values)
            {
                p++;
                LocalTopRankDataList add = rd;
                add.index = p;
                locallist.Add(p, add);
            }
        }

        LocalRankData.Clear();
        foreach (int key in locallist.Keys)
        {
            LocalTopRankDataList oneRank = locallist[key];
            OneRankData ro;
            ro = new OneRankData();
            ro.accountID = oneRank.ID;
            ro.rankPosition = oneRank.ID;
            if (string.IsNullOrEmpty(oneRank.name) || oneRank.name == "0")
            {
                oneRank.name = GetRandomName(oneRank.ID);
            }
            else
            {
                AddRandomName(oneRank.ID, oneRank.name);
            }
            ro.nikName = oneRank.name;
            ro.totalPower = oneRank.totalPower.ToString();
            ro.isMyself = false;
			ro.catTeam = oneRank.catTeam;
			ro.photo = getphoto(ro.catTeam);

            // Keyed by the running number p, so LocalRankData runs 1 to the number of rows found.
            LocalRankData.Add(oneRank.index, ro);
        }
        saveEnemyLocalRankData();
    }

    /// <summary>
    /// Opponents are saved to slots 11 upward in dictionary order, and totalPower is parsed back
    /// from its string form.
    /// </summary>
    public void saveEnemyLocalRankData()
    {
        int localindex = 0;
        foreach (OneRankData rd in LocalRankData.Values)
        {
            localindex++;
            DataManager.GetInstance().InsertLocalTopRankTable(localindex + 10, rd.rankPosition, rd.nikName, rd.photo, int.Parse(rd.totalPower));
        }
    }

    /// <summary>
    /// Each top-ten entry is saved to the slot equal to its rank, i.e. 1 to 10.
    /// </summary>
    public void saveLocalTopTenRank()
    {
        foreach (OneRankData rd in LocalRankTopTenData.Values)
        {
            DataManager.GetInstance().InsertLocalTopRankTable(rd.rankPosition, rd.rankPosition, rd.nikName, rd.photo, int.Parse(rd.totalPower));
        }
    }

	/// <summary>
	/// Picks the team cat with the highest getOneCatMoeTotal (the first wins ties) and returns its
	/// image; an empty team returns "cat010".
	/// </summary>
	public string getphoto(List<CatSave> catTeam){
		string photo = "cat010";
		CatSave hasCat = null;
		for (int i = 0; i < catTeam.Count; i++)
		{
			if(hasCat == null)
			{
				hasCat = catTeam[i];
			}
			else
			{
				int hasCatMoe = DataManager.GetInstance().getOneCatMoeTotal(catTeam[i]);
				if(hasCatMoe > DataManager.GetInstance().getOneCatMoeTotal(hasCat))
				{
					hasCat = catTeam[i];
				}
			}
		}
		
		if (hasCat == null)
		{
			return photo;
		}
		CatInfo ci = DataManager.GetInstance().GetCat(hasCat.id);
		photo = ci.image;
		return photo;
	}
}
