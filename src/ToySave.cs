/*
 * Stores a toy's id, float lv and skillid; ToyBigToSmall orders toys by descending lv.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using JsonFx.Json;

public class ToySave
{
    public int id;
    public float lv;
    public int skillid;
}

//from big to small
public class ToyBigToSmall : IComparer<ToySave>
{
    public int Compare(ToySave x, ToySave y)
    {
        if (x.lv < y.lv)
            return 1;
        else if (x.lv == y.lv)
        {
            // Equal lv returns 0 with no tie-break, so List.Sort may leave such toys in any order.
            return 0;
        }
        else
            return -1;
    }
}
