/*
 * Pairs an id with a Personality value and lv; no behavior.
 */
using UnityEngine;
using LitJson;
using JsonFx.Json;

public class FightLevelSave
{
    public int id;
    public Personality personality;
    public int lv;
}
