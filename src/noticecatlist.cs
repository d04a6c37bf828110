/*
 * Holds one cat's level change and its personality gains together with their counts.
 */
using UnityEngine;
using System.Collections.Generic;

public class noticecatlist  {
    public CatInfo c;
    public int oldlv;
    public int newlv;
    public List<Personality> personlist = new List<Personality> ();
    public List<int> personcountlist = new List<int> ();
    public bool levelup;
    public int count;
}
