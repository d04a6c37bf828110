/*
 * The fields have no modifier, so all three are private to the class.
 */
using UnityEngine;

public class TreasureSave
{
    int id;
    int currentlevel;
    int currentstep;//每转n次有奖励
}
