/*
 * Stores a furniture item's id, lv and name, and FurnitureOrder sorts items by ascending lv,
 * breaking ties by ascending id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using JsonFx.Json;

///屋子里的家具
public class FurnitureSave
{
    public int id;
    public int lv;
    public string name;
}

public class FurnitureOrder : IComparer<FurnitureSave>
{
    public int Compare(FurnitureSave x, FurnitureSave y)
    {
        if (x.lv > y.lv)
            return 1;
        else if (x.lv == y.lv)
        {
            if (x.id > y.id)
                return 1;
            else if (x.id < y.id)
                return -1;
            // Returns 0 only when both lv and id match.
            return 0;
        }
        else
            return -1;
    }
}
