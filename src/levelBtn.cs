/*
 * Wraps one level button. Init finds the name, head icon, count label, lock and the four stars,
 * and it must run before any setter. SetStar lights the first count stars. SetActive records
 * whether the level is open and shows the lock when it is not. SetLevelCount writes the level's
 * clear count out of 5, and it needs fightlevelinfo set first.
 */
using UnityEngine;

//关卡按钮 LevelBtn01..010: 星级, 关卡名, 头像, 剩余挑战次数, 锁
public class levelBtn
{
    public FightLevelInfo fightlevelinfo;
    public UILabel levelname;
    public UISprite headicon;
    public bool unlock;
    private GameObject[] starLight = new GameObject[4];
    private UILabel countLabel;
    private GameObject lockObj;

    public void Init(Transform t)
    {
        levelname = t.FindChild("levelname").GetComponent<UILabel>();
        headicon = t.FindChild("headicon").GetComponent<UISprite>();
        countLabel = t.FindChild("count").GetComponent<UILabel>();
        lockObj = t.FindChild("lock").gameObject;
        for (int i = 1; i <= 4; i++)
        {
            starLight[i - 1] = t.FindChild("starlight").FindChild(i + "").gameObject;
        }
    }

    public void SetStar(int count)
    {
        for (int i = 0; i < starLight.Length; i++)
        {
            starLight[i].SetActive(i < count);
        }
    }

    //未开启的关卡显示锁, 点击提示先通过前一关
    public void SetActive(bool b)
    {
        unlock = b;
        lockObj.SetActive(!b);
    }

    public void SetLevelCount()
    {
        int id = fightlevelinfo.id;
        // Integer division groups the ids by tens for the first argument: id 10 gives 1 and id 11
        // gives 2.
        countLabel.text = DataManager.GetInstance().getCleanCount((id - 1) / 10 + 1, id) + "/5";
    }
}
