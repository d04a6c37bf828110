/*
 * Drives one gardener cat's Spine animation. The per-frame callback counts down to a refresh about
 * once per second. Each refresh plays an animation queued through SetGardenerAnimation, or
 * otherwise picks an idle or planting loop from TreeState, which trees set through Garden.
 * SetLevel loads the level data the idle logic reads and mirrors ids above 3.
 */
using UnityEngine;

public class Gardener
{
    private GardenerInfo gardenerinfo;
    private SkeletonAnimation skeletonanimation;
    private string nextAnimation = string.Empty;
    public Transform transform;
    private bool nextLoop = true;
    private bool nextTimed;
    private float nextLoopTime;
    private float retime;
    /// <summary>
    /// Growth stage of the linked plot, 1–4; only 1–3 allow the planting loop.
    /// </summary>
    public int TreeState;

    /// <summary>
    /// water counts refresh ticks. After waterTime ticks the plant loop plays until the count
    /// passes waterTime + waterOnce.
    /// </summary>
    private float waterTime = 5;
    private float waterOnce = 2;
    private float water;

    public Gardener()
    {
    }

    public void Init()
    {
        MonoComponent component = transform.GetComponent<MonoComponent>();
        component.OnUpdate = Update;
        skeletonanimation = transform.FindChild("Skeleton").GetComponent<SkeletonAnimation>();
    }

    private void Update(float sincestartup)
    {
        retime -= Time.deltaTime;

        if (nextLoopTime > 0)
            nextLoopTime -= Time.deltaTime;
        else if (nextLoopTime < 0)
        {
            nextLoopTime = 0;
        }
        // retime is reset to 1 before refreshAnimation runs, so each refresh adds exactly 1 to
        // water.
        if (retime <= 0)
        {
            retime = 1;
            refreshAnimation(Time.deltaTime);
        }

        if (gardenerinfo.level > 0)
        {
        }
    }

    private void refreshAnimation(float time)
    {
        if (skeletonanimation == null || skeletonanimation.state == null)
            return;
        // A queued animation replaces the current one. A non-looping or timed entry is dropped
        // once nextLoopTime reaches 0, while a looping untimed one stays until replaced. An
        // untimed non-looping entry has nextLoopTime 0, so it is dropped on the same refresh that
        // plays it.
        if (nextAnimation != string.Empty)
        {
            if (nextAnimation != skeletonanimation.state.ToString())
                skeletonanimation.state.SetAnimation(0, nextAnimation, nextLoop);
            if (!nextLoop || nextTimed)
            {
                if (nextLoopTime <= 0)
                {
                    nextAnimation = string.Empty;
                    nextLoop = true;
                    nextTimed = false;
                }
            }
        }
        else
        {
            if (nextAnimation == string.Empty)
            {
                if (TreeState > 0 && TreeState < 4)
                {
                    // Traced by tick, water 1–5 keep the idle loop. At 6 and 7 the planting loop
                    // plays, and at 8 it plays and water resets to 0, so about 5 s of idle
                    // alternate with 3 s of planting.
                    water += retime;
                    if (water > waterTime)
                    {
                        if (water > waterTime + waterOnce)
                            water = 0;
                        // Ids 1–3 use the animations ending in 2 and ids above 3 those ending in
                        // 1; id 0 gets none.
                        if (gardenerinfo.id > 0 && gardenerinfo.id <= 3 && skeletonanimation.state.ToString() != "plant2")
                            skeletonanimation.state.SetAnimation(0, "plant2", true);
                        if (gardenerinfo.id > 3 && skeletonanimation.state.ToString() != "plant1")
                            skeletonanimation.state.SetAnimation(0, "plant1", true);
                        return;
                    }
                }
                if (gardenerinfo.id > 0 && gardenerinfo.id <= 3 && skeletonanimation.state.ToString() != "Standby2")
                    skeletonanimation.state.SetAnimation(0, "Standby2", true);
                if (gardenerinfo.id > 3 && skeletonanimation.state.ToString() != "Standby1")
                    skeletonanimation.state.SetAnimation(0, "Standby1", true);
            }
        }
    }

    public void SetGardenerAnimation(string animation, bool loop)
    {
        nextLoop = loop;
        nextTimed = false;
        nextAnimation = animation;
        nextLoopTime = 0;
        // retime 0 makes the next Update refresh at once.
        retime = 0;
    }
    public void SetGardenerAnimation(string animation, bool loop, float Time)
    {
        nextLoop = loop;
        nextTimed = true;
        nextAnimation = animation;
        nextLoopTime = Time;
        retime = 0;
    }

    public void SetLevel(int id, int lv)
    {
        gardenerinfo = DataManager.GetInstance().getGardenerInfo(id, lv);
        // Ids above 3 are mirrored horizontally; the scale is never set back for lower ids.
        if (id > 3)
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }
    }

    public void Show(bool b)
    {
        transform.gameObject.SetActive(b);
    }
}
