/*
 * Holds an id with a count; a plain data holder.
 */
using UnityEngine;
using LitJson;
using JsonFx.Json;

public class NutSave
{
    public int id;
    public int count;
}
