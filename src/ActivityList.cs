/*
 * Holds one recharge activity. conditions[i] pairs with rewardList[i] as one tier, and
 * InsertLocalActivityTable writes one row per tier.
 */
using System.Collections.Generic;

//充值活动 (type 1 命名, 2 单笔充值, 3 累计充值)
public class ActivityList
{
    public int id;
    public string name;
    public int type;
    public int status;
    public List<int> conditions;
    /// <summary>
    /// One reward list per entry of conditions, at the same index.
    /// </summary>
    public List<List<rewardInfo>> rewardList;
    public string start_time;
    public string end_time;
}
