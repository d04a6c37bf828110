/*
 * Holds id, hasBuy and targetid integers for one record; no logic.
 */
using UnityEngine;
using LitJson;
using JsonFx.Json;

//神秘商店记录
public class MysterySave
{
    public int id;
    public int hasBuy;
    public int targetid;
}
