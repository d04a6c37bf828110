/*
 * Joins one random pick from DataManager's xingrongci list with one from mingxi; a null or empty
 * list adds nothing to the name.
 */
using UnityEngine;
using System.Collections.Generic;

//随机名字: 形容词 + 名词 (配置表 RandName)
public static class Randname
{
    public static string getRandomName()
    {
        return pick(DataManager.GetInstance().xingrongci) + pick(DataManager.GetInstance().mingxi);
    }

    static string pick(List<string> list)
    {
        if (list == null || list.Count == 0)
        {
            return string.Empty;
        }
        return list[Random.Range(0, list.Count)];
    }
}
