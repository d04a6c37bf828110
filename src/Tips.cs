//提示
public class Tips
{
    public int id;
    public string tip;
    public int step;
}
