//奖励 (count2 为随机数量上限, rand 为掉落几率 1-100)
public struct rewardInfo
{
    public RewardType type;
    public int targetid;
    public int count;
    public int count2;
    public int rand;
}
