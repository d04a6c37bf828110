/*
 * Holds one cat placed in a battle: its static CatInfo, its CatSave, its per-personality moe
 * values and its spawned scene object. Set `transform` before calling Init, because Init finds the
 * "Skeleton" and "head" children under it and starts a looping battle animation. The getMoe
 * methods add a fresh random 0–5 percent bonus on every call, and getMoeFinal then applies a 1.5
 * factor for the cat's own personalities. getNoMagic and getCaptain return the first
 * level-unlocked skill value that qualifies. Clear hands the object back to the OutSide pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class CatBattle
{
    public int skillcount = 0;
    private CatInfo catinfo = null;
    private CatSave catsave = null;
    /// <summary>
    /// One value per personality, read by getMoe at index (int)Personality - 1.
    /// </summary>
    private List<int> moetotal = new List<int>();
    public Transform head;
    public Transform transform;
    public bool selfcat;
    public int sit;
    /// <summary>
    /// Base animation name picked in Init; SetColor appends a suffix to it, so it must stay
    /// unsuffixed.
    /// </summary>
    string animation;
    SkeletonAnimation skeletonanimation;
    public void Init(CatSave cs, bool self, int s)
    {
        sit = s;
        selfcat = self;
        catinfo = DataManager.GetInstance().GetCat(cs.id);
        catsave = cs;
        moetotal = DataManager.GetInstance().getCatMoe(cs);
        skeletonanimation = transform.FindChild("Skeleton").GetComponent<SkeletonAnimation>();
        head = transform.FindChild("head"); 
        // The integer Random.Range excludes its upper bound, so any index of battleanims can be
        // picked; an empty list would throw here.
        animation = catinfo.battleanims[Random.Range(0, catinfo.battleanims.Count)];
        skeletonanimation.state.SetAnimation(0, animation, true);
    }
    public int getMoeTotal()
    {
        int sum = 0;
        foreach (int each in moetotal)
        {
            sum += each;
        }
        // The bonus roll is 0 to 5 percent, floored: a sum of 200 with a roll of 3 gives 200 + 6 =
        // 206.
        return Mathf.FloorToInt(sum + sum * Random.Range(0, 6) * 0.01f);
    }
    public int getMoe(SkillPersonality personal)
    {
        switch (personal) {
            case SkillPersonality.ALL:
                return getMoeTotal();
            case SkillPersonality.NONE:
                return 0;
            default:
                // Any other value is cast to Personality, so those SkillPersonality values must
                // match Personality values.
                return getMoe((Personality)personal);
        }
    }
    public bool isMainPersonality(Personality personal)
    {
        foreach (Personality pers in catinfo.personalityList)
            if (pers == personal)
                return true;
        return false;
    }
    public int getMoe(Personality personal)
    {
        int randomMoe = moetotal[(int)personal - 1];
        // Example: a value of 50 with a roll of 5 gives FloorToInt(52.5) = 52.
        return System.Convert.ToInt32(Mathf.FloorToInt(randomMoe + randomMoe * Random.Range(0, 6) * 0.01f));
    }
    public int getMoeFinal(Personality personal)
    {
        if (isMainPersonality(personal))
            return Mathf.FloorToInt(getMoe(personal) * 1.5f);
        return getMoe(personal);
    }
    public int getNoMagic()
    {
        // The skill at index i unlocks at save level i * 10: index 0 always, index 2 from level
        // 20; the first unlocked skill with nomagic wins.
        for (int i = 0; i < catinfo.skillList.Count; i++)
        {
            CatSkillInfo skill = DataManager.GetInstance().GetCatSkill(catinfo.skillList[i]);
            if (skill.nomagic > 0 && GetCatSave().lv >= i * 10)
                return skill.nomagic + Mathf.FloorToInt(catsave.skillslevel[i] * skill.add);
        }
        return 0;
    }
    public float getCaptain()
    {
        for (int i = 0; i < catinfo.skillList.Count; i++)
        {
            CatSkillInfo skill = DataManager.GetInstance().GetCatSkill(catinfo.skillList[i]);
            // Counts only skills whose targetnum is 5, adding the saved skill level times add.
            if (skill.addrandom > 0 && skill.targetnum == 5 && GetCatSave().lv >= i * 10)
                return skill.addrandom + catsave.skillslevel[i] * skill.add;
        }
        return 0;
    }
    public CatInfo GetCatInfo()
    {
        return catinfo;
    }
    public CatSave GetCatSave()
    {
        return catsave;
    }
    public void SetSortingOrder(int o)
    {
        skeletonanimation.GetComponent<Renderer>().sortingOrder = o;
    }
    public void Clear()
    {
        // Despawns only if the pool still reports it spawned; nulling transform makes a second
        // Clear do nothing.
        if (transform != null)
        {
            if (OutSide.GetInstance().pool.IsSpawned(transform))
                OutSide.GetInstance().pool.Despawn(transform);
            transform = null;
        }
    }
    public void SetColor(bool black)
    {
        // With true, plays the base name plus "_an" on track 0 in a loop; false restores the base
        // animation.
        skeletonanimation.state.SetAnimation(0, animation + (black? "_an":string.Empty), true);
    }
}
