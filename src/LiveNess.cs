/*
 * Links an id and a condition value to a list of rewards.
 */
using System.Collections.Generic;

//活跃度奖励
public class LiveNess
{
    public int id;
    public List<rewardInfo> rewards = new List<rewardInfo>();
    public int condition;
}
