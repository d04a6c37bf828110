//在线奖励 (needtime 秒)
public class OnlineRewardInfo
{
    public int needtime;
    public RewardType rewardtype;
    public int count;
    public int targetid;
}
