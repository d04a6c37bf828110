/*
 * Fills one cat's detail page: a spawned model, name, quality, favour bar, friendship bonus, five
 * attribute values, up to three skills, and a rule sub-panel. Init looks the widgets up once, on
 * the first Show(true), and both refresh entry points do nothing until then. RefreshCatDetail
 * always respawns the model. RefreshCatDetailOnChoose respawns only when the cat id changes or no
 * model is out, so moving the remote focus over the same cat keeps its model. Unadopted cats show
 * question marks, and cats that have never appeared also hide their name and note.
 */
using System.Collections.Generic;
using UnityEngine;

//猫咪详情页（猫咪列表的详情页）
public class CatInfoPanel : PanelBase
{
    //是否初始化
    public bool hasInit;
    //当前展示的猫咪模型
    GameObject catObj;
    /// <summary>
    /// Id of the cat last passed through the spawn step. RefreshCatDetailOnChoose compares against
    /// it.
    /// </summary>
    int showid;
    /// <summary>
    /// Placeholder shown only for a cat that is neither adopted nor has appeared.
    /// </summary>
    GameObject noCat;
    GameObject rulepanel;
    UISprite qualitySprite;
    UILabel personalLabel, nameLabel, lvLabel, noteLabel;
    UILabel cattotalmoeLabel;//总萌力
    UILabel friendshipLabel;//羁绊加成
    UISlider favorSlider;
    UILabel favorLabel;
    //属性数值
    UILabel[] attLabels = new UILabel[5];
    UILabel[] skillnameLabels = new UILabel[3];//技能名
    UILabel[] skilllevelLabels = new UILabel[3];//技能等级
    UISprite[] skillicons = new UISprite[3];//技能icon
    private static CatInfoPanel _instance = new CatInfoPanel();

    public CatInfoPanel()
    {
    }

    public static CatInfoPanel GetInstance()
    {
        return _instance;
    }

    public void Init()
    {
        Debug.Log("CatInfoPanel ~~~~~~ init");
        if (!hasInit)
        {
            hasInit = true;
        }
        else
        {
            return;
        }
        //规则
        transform.FindChild("rule/RuleBtn").GetComponent<UIEventListener>().onClick += OnClick;
        rulepanel = transform.FindChild("rulep/RulePanel").gameObject;
        rulepanel.transform.FindChild("CloseBtn6").GetComponent<UIEventListener>().onClick += OnClick;

        Transform det = transform.FindChild("CatDetail").FindChild("detail");
        noCat = det.FindChild("no").gameObject;
        personalLabel = det.FindChild("PersonalLabel").GetComponent<UILabel>();
        qualitySprite = det.FindChild("Quality").FindChild("bg").FindChild("Sprite").GetComponent<UISprite>();
        nameLabel = det.FindChild("nameLabel").GetComponent<UILabel>();
        lvLabel = det.FindChild("LvLabel").GetComponent<UILabel>();
        noteLabel = det.FindChild("noteLabel").GetComponent<UILabel>();
        cattotalmoeLabel = det.FindChild("totalmoe").GetComponent<UILabel>();
        friendshipLabel = det.FindChild("friendship").GetComponent<UILabel>();
        favorSlider = det.FindChild("slider").GetComponent<UISlider>();
        favorLabel = det.FindChild("slider").FindChild("Label").GetComponent<UILabel>();

        Transform catdetobj = transform.FindChild("CatDetail");
        for (int i = 0; i < skillnameLabels.Length; i++)
        {
            // Skill slot i reads child skill(i+1), so slot 0 is skill1.
            Transform skill = catdetobj.FindChild("skill").FindChild("skill" + (i + 1));
            skillnameLabels[i] = skill.FindChild("namelabel").GetComponent<UILabel>();
            skilllevelLabels[i] = skill.FindChild("lvLabel").GetComponent<UILabel>();
            skillicons[i] = skill.FindChild("icon").GetComponent<UISprite>();
        }
        for (int i = 0; i < attLabels.Length; i++)
        {
            attLabels[i] = catdetobj.FindChild("totalLabel0" + (i + 1)).GetComponent<UILabel>();
        }
    }

    public override void Show(bool b)
    {
        // Init runs only on the first Show(true). Hiding never runs it.
        if (b && !hasInit)
        {
            Init();
        }
        base.Show(b);
    }

    //数值变化后（升级、专长、羁绊、果实）整页重画
    public void RefreshCatDetail(CatInfo ci, CatSave cs)
    {
        if (!hasInit)
        {
            // Before Init the widget fields are still null, so a refresh is skipped.
            return;
        }
        Refresh(ci, cs, true);
    }

    //遥控器移到猫咪上：同一只猫不再重建模型
    public void RefreshCatDetailOnChoose(CatInfo ci, CatSave cs)
    {
        if (!hasInit)
        {
            return;
        }
        // Same cat with a live model: no respawn. A new id, or a null catObj, spawns again.
        Refresh(ci, cs, ci.id != showid || catObj == null);
    }

    private void Refresh(CatInfo ci, CatSave cs, bool spawn)
    {
        if (spawn)
        {
            // The old model goes back to the OutSide pool only if the pool still counts it as
            // spawned. Either way the reference is dropped.
            if (catObj != null && OutSide.GetInstance().pool.IsSpawned(catObj.transform))
            {
                OutSide.GetInstance().pool.Despawn(catObj.transform);
            }
            catObj = null;
            //未领养 未开卡 不显示
            if (cs.lv > 0 || cs.appear)
            {
                // The prefab name is Cat0 plus the id, so id 3 spawns Cat03.
                catObj = OutSide.GetInstance().pool.Spawn("Cat0" + ci.id).gameObject;
                Transform det = transform.FindChild("CatDetail").FindChild("detail");
                catObj.transform.position = det.FindChild("catPos").position;
                catObj.transform.parent = det;
                // Placed at catPos, parented under detail and scaled 80 times.
                catObj.transform.localScale = Vector3.one * 80;
                SkeletonAnimation sp = catObj.transform.FindChild("Skeleton").GetComponent<SkeletonAnimation>();
                sp.GetComponent<Renderer>().sortingOrder = 4;
                sp.state.SetAnimation(0, ci.tujiananim, true);
            }
            // Recorded even when no model spawns. catObj then stays null, so choosing the same cat
            // again retries the spawn.
            showid = ci.id;
        }
        // Reset on every refresh. The never-appeared branch below turns it back on.
        noCat.SetActive(false);
        nameLabel.text = cs.name;
        nameLabel.color = GameManager.GetQualityColor(ci.quality);
        personalLabel.text = "(" + ci.GetPersonality() + ")";
        noteLabel.text = ci.note;
        qualitySprite.spriteName = "level" + ci.quality.ToString().ToLower();
        qualitySprite.MakePixelPerfect();
        //好感度
        if (cs.lv < GameManager.catmaxlevel)
        {
            favorLabel.text = cs.favor + "/" + ci.favor;
            favorSlider.value = (float)cs.favor / (float)ci.favor;
        }
        else
        {
            favorLabel.text = "满级";
            favorSlider.value = 1;
        }
        //羁绊加成
        CatFriendShip fs = DataManager.GetInstance().GetCatFriendShip(ci, cs.friendshiplevel);
        friendshipLabel.text = fs.name + " 萌力+" + fs.addpercent + "%";
        if (cs.lv == 0)
        {
            lvLabel.text = "未领养";
            if (!cs.appear)
            {
                noCat.SetActive(true);
                nameLabel.text = "???";
                noteLabel.text = string.Empty;
            }
            for (int i = 0; i < attLabels.Length; i++)
            {
                attLabels[i].text = "?";
            }
            cattotalmoeLabel.text = "总萌力:??";
        }
        else
        {
            lvLabel.text = "等级:" + cs.lv;
            List<int> moe = DataManager.GetInstance().getCatMoe(cs);
            // Stops at the shorter of the five labels and the moe list. A shorter list leaves the
            // later labels as they were.
            for (int i = 0; i < attLabels.Length && i < moe.Count; i++)
            {
                attLabels[i].text = moe[i].ToString();
            }
            cattotalmoeLabel.text = "总萌力:" + DataManager.GetInstance().getCatMoeTotal(cs);
        }
        //技能
        for (int j = 0; j < skilllevelLabels.Length; j++)
        {
            // A slot shows only if the cat has that many skills and is adopted. Every other slot
            // is hidden.
            if (j < ci.skillList.Count && cs.lv > 0)
            {
                skilllevelLabels[j].transform.parent.gameObject.SetActive(true);
                // Skill j unlocks at level j*10: slot 0 at once, slot 1 from level 10 and slot 2
                // from level 20. A level-15 cat shows slot 2 greyed as not learned.
                if (cs.lv < j * 10)
                {
                    skillicons[j].color = Color.grey;
                    skilllevelLabels[j].text = "未学会";
                    // The red for locked skills, with each 0–255 channel scaled to 0–1.
                    skilllevelLabels[j].color = new Color(203 * 1f / 255, 0 * 1f / 255, 0 * 1f / 255);
                    skilllevelLabels[j].transform.parent.FindChild("unlocklevel").gameObject.SetActive(true);
                }
                else
                {
                    skillicons[j].color = Color.white;
                    skilllevelLabels[j].text = "等级" + cs.skillslevel[j];
                    // The brown for learned skills, scaled the same way.
                    skilllevelLabels[j].color = new Color(95 * 1f / 255, 65 * 1f / 255, 42 * 1f / 255);
                    skilllevelLabels[j].transform.parent.FindChild("unlocklevel").gameObject.SetActive(false);
                }
                CatSkillInfo cski = DataManager.GetInstance().GetCatSkill(ci.skillList[j]);
                skillnameLabels[j].text = cski.skillname;
                skillicons[j].spriteName = cski.image;
            }
            else
            {
                skilllevelLabels[j].transform.parent.gameObject.SetActive(false);
            }
        }
    }

    void OnClick(GameObject obj)
    {
        // Both name checks run on every click. AddPanelUITV hands the open rule panel to the
        // remote control.
        if (obj.name == "RuleBtn")//规则
        {
            rulepanel.SetActive(true);
            UIControl.GetInstance().AddPanelUITV(rulepanel, null);
        }
        if (obj.name == "CloseBtn6")
        {
            rulepanel.SetActive(false);
            UIControl.GetInstance().ClosePanelUITV(rulepanel);
        }
    }
}
