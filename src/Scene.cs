//猫宅场景
public class Scene
{
    /// <summary>
    /// A plain data record; this class neither reads nor checks its fields.
    /// </summary>
    public int id;
    public string name;
    public int price;
    public string note;
    public string image;
}
