/*
 * Holds a daily record's id, currentcount and taken value; data only.
 */
using UnityEngine;
using LitJson;
using JsonFx.Json;

///每日
public class DailyBagSave
{
    public int id;
    public int currentcount;
    public int taken;
}
