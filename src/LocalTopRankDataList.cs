/*
 * A struct record; copying it shares one catTeam list rather than cloning it.
 */
using System.Collections.Generic;

//本地排行榜机器人
public struct LocalTopRankDataList
{
    public int ID;
    public string name;
    public int totalPower;
    public List<CatSave> catTeam;
    public int index;
}
