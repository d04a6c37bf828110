/*
 * Holds an id, name and lv for one entry; data only.
 */
using UnityEngine;
using LitJson;
using JsonFx.Json;

///缓存推屎官列表
public class ShoveShitManSave
{
    public int id;
    public string name;
    public int lv;
}
