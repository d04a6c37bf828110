//VIP (rewardtype/targetid/count 为逗号列表)
public class VIPInfo
{
    public int id;
    public int money;
    public int price;
    public int fisherup;
    public int farmerup;
    public int resetclean;
    public int resetmystery;
    public string rewardtype;
    public string targetid;
    public string count;
}
