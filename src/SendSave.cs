/*
 * Holds an id, plus times, cat and two skills, all as strings.
 */
using UnityEngine;
using LitJson;
using JsonFx.Json;

///猫猫送礼记录
public class SendSave
{
    public int id;
    public string starttime;
    public string appeartime;
    public string cat;
    public string skill1;
    public string skill2;
}
