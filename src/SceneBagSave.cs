/*
 * Holds an id and a hasbuy integer; no logic.
 */
using UnityEngine;
using LitJson;
using JsonFx.Json;

///场景背包
public class SceneBagSave
{
    public int id;
    public int hasbuy;
}
