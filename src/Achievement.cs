//成就 (rewardtype/targetid/count 为逗号列表)
public class Achievement
{
    public int id;
    public int type;
    public int targetcount;
    public string name;
    /// <summary>
    /// Kept as raw strings, so readers must split them on commas before use.
    /// </summary>
    public string rewardtype;
    public string targetid;
    public string count;
    public string note1;
    public string note2;
    public string image;
    public int quality;
}
