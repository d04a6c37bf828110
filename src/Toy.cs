/*
 * Wraps one toy in the outdoor scene. It collects the child slots where cats stand and hands them
 * out so that cats on the same toy get different slots. It switches between the toy's default and
 * play visuals, or hides the toy when a cat stands in for it. OutSide calls RefreshPos before each
 * round of spawning to restore slots used up earlier.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


//  玩具
public class Toy
{
    public Transform transform;
    private ToyInfo toyinfo;
    public List<Transform> catposList = new List<Transform>();
    private GameObject playmode;
    private GameObject defaultmode;
    public Toy()
    {
    }
    public void Init(ToyInfo info)
    {
        this.toyinfo = info;
        // The catpos child is expected on every toy; catpos2 and the play/default pair are
        // optional.
        catposList.Add(transform.FindChild("catpos"));
        if (transform.FindChild("catpos2"))
        {
            catposList.Add(transform.FindChild("catpos2"));
        }
        if (transform.FindChild("play"))
        {
            playmode = transform.FindChild("play").gameObject;
            // playmode and defaultmode are found together, so changePlayMode's check on
            // defaultmode also guards playmode.
            defaultmode = transform.FindChild("default").gameObject;
        }
    }
    public void RefreshPos()
    {
        catposList.Clear();
        catposList.Add(transform.FindChild("catpos"));
        if (transform.FindChild("catpos2"))
        {
            catposList.Add(transform.FindChild("catpos2"));
        }
    }
    public ToyInfo getToyInfo()
    {
        return this.toyinfo;
    }
    /// <summary>
    /// "true代表是隐藏玩具的猫
    /// </summary>
    /// <param name="targetpos"></param>
    /// <returns></returns>
    public Vector3 getCatPos(bool targetpos)
    {
        // For a hidden-toy cat, some toy ids use a fixed named slot; other ids fall through to the
        // random choice below.
        if (targetpos)
        {
            if (toyinfo.id == 16)
            {
                return transform.FindChild("catpos2").position;
            }
            else if (toyinfo.id == 8)
            {
                return transform.FindChild("catpos").position;
            }
            else if (toyinfo.id == 6 || toyinfo.id == 9)
            {
                return transform.FindChild("catposP").position;
            }
        }
        // With two or more slots left, a random one is taken and removed. The last slot is
        // returned without removal, so every further cat shares it until RefreshPos refills the
        // list.
        if (catposList.Count > 1)
        {
            //  防止重复
            int i = UnityEngine.Random.Range(0, catposList.Count);
            Vector3 v = catposList[i].position;
            catposList.RemoveAt(i);
            return v;
        }
        return catposList[UnityEngine.Random.Range(0, catposList.Count)].position;
    }
    public void Show(bool b)
    {
        transform.gameObject.SetActive(b);
    }
    public void changePlayMode(bool b, bool hide)
    {
        // Play mode with hide set hides the whole toy; otherwise it swaps to the play visual if
        // the toy has one, and leaving play mode restores the default visual.
        if (b)
        {
            if (hide)
            {
                Show(false);
            }
            else
            {
                if (defaultmode)
                {
                    defaultmode.SetActive(false);
                    playmode.SetActive(true);
                }
            }
        }
        else
        {
            if (defaultmode)
            {
                defaultmode.SetActive(true);
                playmode.SetActive(false);
            }
        }
    }
}
