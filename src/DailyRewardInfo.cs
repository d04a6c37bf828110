//每日签到奖励
public class DailyRewardInfo
{
    public int id;
    /// <summary>
    /// The same reward triple as rewardInfo: type, target id and count.
    /// </summary>
    public RewardType rewardtype;
    public int targetid;
    public int count;
}
