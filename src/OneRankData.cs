/*
 * One leaderboard row; totalPower is a string here, unlike LocalTopRankDataList's int.
 */
using System.Collections.Generic;

//排行榜一行
public class OneRankData
{
    public int accountID;
    public int rankPosition;
    public string nikName;
    public string totalPower;
    public bool isMyself;
    public List<CatSave> catTeam;
    public string photo;
}
