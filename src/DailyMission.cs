//每日任务
public class DailyMission
{
    public int id;
    /// <summary>
    /// BuyFurniturePanel counts the type-10 mission when furniture is bought.
    /// </summary>
    public int type;
    public int targetcount;
    public string name;
    public RewardType rewardtype;
    public int targetid;
    public int count;
    public string note1;
    public string note2;
    public string image;
    public int livecount;
}
