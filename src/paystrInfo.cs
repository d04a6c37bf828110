//充值订单记录
public class paystrInfo
{
    public bool hasSendMessage;
    public string orderid;
    public string propid;
    public int count;
}
