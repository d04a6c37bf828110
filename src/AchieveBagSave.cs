/*
 * Holds one record's id, currentcount and taken value, with no logic.
 */
using UnityEngine;
using LitJson;
using JsonFx.Json;

///成就背包
public class AchieveBagSave
{
    public int id;
    public int currentcount;
    public int taken;
}
