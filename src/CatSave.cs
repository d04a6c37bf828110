/*
 * Holds one cat's saved values and derives numbers from them. GetPersonalityNum combines data that
 * DataManager returns for this id with lv and add.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using JsonFx.Json;

/// <summary>
/// 缓存猫猫列表
/// </summary>
public class CatSave
{
    public int id;
    public string name;

    ///// <summary>
    ///// 天赋
    ///// </summary>
    public List<int> skillslevel = new List<int>();

    ///// <summary>
    ///// 猫猫等级
    ///// </summary>
    public int lv;
    public int favor;

    public int friendshiplevel;
    public bool appear;

    //是否放进猫馆
    public bool putinscene;
    public List<int> add = new List<int>();
    public List<int> gametotal = new List<int>();
    public List<int> wintotal = new List<int>();

    public int GetPoint()
    {
        int temp = 0;
        foreach (var i in skillslevel)
        {
            temp += i;
        }
        // Returns friendshiplevel minus the sum of skillslevel: friendshiplevel 5 with skillslevel
        // [1,2] gives 2; it can be negative.
        return friendshiplevel - temp;
    }

    public string getAddTotal()
    {
        string temp = string.Empty;
        foreach (var i in add)
        {
            temp = temp + i + ",";
        }
        // Drops the trailing comma: add [3,4] gives "3,4", and an empty list gives an empty
        // string.
        return temp.Length > 0 ? temp.Remove(temp.Length - 1) : temp;
    }

    public int GetPersonalityNum(Personality p)
    {
        var cat = DataManager.GetInstance().GetCat(this.id);
        // Personality values act as 1-based indexes, so add and both cat arrays need an entry at
        // (int)p - 1 or this throws.
        return cat.startmoe[(int)p - 1] + Mathf.FloorToInt((lv - 1) * cat.updatemoe[(int)p - 1] * 20) + add[(int)p - 1];
    }
}
