//本地排行榜记录
public class LocalTopRankSave
{
    public int rebotid;
    public string name;
    public string photo;
}
