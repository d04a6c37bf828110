/*
 * Holds an id, a treeid and a DateTime starttime; data only.
 */
using UnityEngine;
using System;
using LitJson;
using JsonFx.Json;

///养成园记录
public class GardenSave
{
    public int id;
    public int treeid;
    public DateTime starttime;
}
