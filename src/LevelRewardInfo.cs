/*
 * Groups a BigLv and a neednum value with a list of rewardInfo entries.
 */
using System.Collections.Generic;

//关卡星级奖励
public class LevelRewardInfo
{
    public int BigLv;
    public int neednum;
    public List<rewardInfo> rewardList = new List<rewardInfo>();
}
