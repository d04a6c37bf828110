/*
 * Loads a fixed sequence of static game tables from the SQLite connection db into the in-memory
 * catdata collections, plus a few GameManager lists and the two random-name lists, all inside one
 * Unity coroutine. Every table follows the same pattern: open a SELECT query, step through the
 * rows, build one object per row, and split delimited text columns (',', '|', '@' or '-') into
 * lists. The method then adds the object to a catdata collection, yields for one fixed-update
 * step, and releases the query before the next table. CatInfo is read first because several later
 * tables look cats up by id through GetCat. The method only appends to these collections and never
 * clears them. After the last table it closes db and sets initlocal, which marks a finished load.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;
using System;
using System.Text;
using System.Globalization;
using System.Collections.Generic;
using System.Xml.Schema;
using LitJson;
using UnityEngine.UI;
using Microsoft.Win32;
using Random = UnityEngine.Random;

public partial class DataManager {
    /// <summary>
    /// Must be driven as a coroutine, for example through StartCoroutine. Calling it directly only
    /// creates the enumerator, and no table is read until MoveNext runs. Each yield gives control
    /// back for one fixed-update step, so the load is spread over many frames instead of blocking
    /// one. db must already be open when the first step runs, and this method closes it at the end.
    /// </summary>
    public System.Collections.IEnumerator LoadDBInfo()
    {
        // Cats come first so that catdata.catsinfo is already filled when FightLevelInfo, Day7Gift
        // and LevelReward call GetCat further down.
        SQLiteQuery queary = new SQLiteQuery(db, "SELECT * FROM CatInfo");
        while (queary.Step())
        {
            CatInfo info = new CatInfo();
            info.id = queary.GetInteger("ID");
            info.catname = queary.GetString("Name");
            info.note = queary.GetString("Note");
            info.image = queary.GetString("Image");
            info.quality = (CatQuality)queary.GetInteger("Quality");
            string personality = queary.GetString("Personality");
            // Split always returns at least one element, so an empty cell gives [""] and int.Parse
            // throws. That exception ends the coroutine before initlocal is set. Each number is
            // cast to Personality without a range check, so an unknown value becomes an unnamed
            // enum value rather than an error.
            string[] personalList = personality.Split(',');
            foreach (var personal in personalList)
            {
                info.personalityList.Add((Personality)(int.Parse(personal)));
            }
                                                                                          
            string skills = queary.GetString("Skills");
            string[] skilllist = skills.Split(',');
            foreach (var skill in skilllist)
            {
                info.skillList.Add(int.Parse(skill));
            }
            info.maxlevel = queary.GetInteger("MaxLevel");
            info.favor = queary.GetInteger("Favor");
            info.appearweight = queary.GetInteger("Appearweight");
            info.toyid = queary.GetInteger("Toyid");
            // Only exactly 1 counts as true; 0 and any other integer give false. The same rule
            // applies to Open and BattleMirrow below.
            info.hidetoy = queary.GetInteger("HideToy") == 1;
            // Zero means the cat has no toy. Each nonzero id is appended to the shared
            // GameManager.toytargetList once per cat, so two cats with the same toy put that id in
            // the list twice.
            if (info.toyid != 0)
            {
                GameManager.toytargetList.Add(info.toyid);
            }
            string startmoe = queary.GetString("StartMoe");
            string[] str = startmoe.Split(',');
            foreach (var s in str)
            {
                info.startmoe.Add(int.Parse(s));
            }
            // Entries 1 and 3 are swapped, so the in-memory order differs from the column order.
            // Example: "10,20,30,40,50" parses to [10,20,30,40,50] and is stored as
            // [10,40,30,20,50]. Rows with fewer than five entries keep the column order unchanged.
            if (info.startmoe.Count >= 5)
            {
                int temp = info.startmoe[3];
                info.startmoe[3] = info.startmoe[1];
                info.startmoe[1] = temp;
            }
            str = queary.GetString("UpdateMoe").Split(',');
            foreach (var s in str)
            {
                // InvariantCulture makes float.Parse read '.' as the decimal separator whatever
                // the device locale, so "1.5" parses the same on every system.
                info.updatemoe.Add(float.Parse(s, CultureInfo.InvariantCulture));
            }
            // The same 1↔3 swap as startmoe, so startmoe, updatemoe and showupdatemoe share one
            // index order when each has at least five entries.
            if (info.updatemoe.Count >= 5)
            {
                float temp = info.updatemoe[3];
                info.updatemoe[3] = info.updatemoe[1];
                info.updatemoe[1] = temp;
            }
            str = queary.GetString("ShowUpdateMoe").Split(',');
            foreach (var s in str)
            {
                info.showupdatemoe.Add(float.Parse(s, CultureInfo.InvariantCulture));
            }
            // A third list with the same 1↔3 swap. A row whose lists differ in length can end up
            // with some lists swapped and others not.
            if (info.showupdatemoe.Count >= 5)
            {
                float temp = info.showupdatemoe[3];
                info.showupdatemoe[3] = info.showupdatemoe[1];
                info.showupdatemoe[1] = temp;
            }
            string toyanim = queary.GetString("ToyAnim");
            str = toyanim.Split(',');
            foreach (var s in str)
            {
                info.toyanims.Add(s);
            }
            info.musttoy = queary.GetInteger("MustToy");
            info.mustcatnum = queary.GetInteger("MustCatNum");
            info.mustpersonality = (Personality)queary.GetInteger("MustPersonality");
            info.mustpersonalitynum = queary.GetInteger("MustPersonalityNum");
            info.mustsamepersonalitynum = queary.GetInteger("MustSamePersonalityNum");
            string selfpos = queary.GetString("SelfPos");
            // "0" marks a cat with no fixed positions. Anything else is a '|'-separated list of
            // "x,y" pairs. Example: "1.5,2|3,4" gives (1.5,2,0) and (3,4,0), since the
            // two-argument Vector3 constructor sets z to 0. Only cats that have positions are
            // added to GameManager.selfposcatList.
            if (selfpos != "0")
            {
                str = selfpos.Split('|');
                foreach (var s in str)
                {
                    string[] str2 = s.Split(',');
                    Vector3 v = new Vector3(float.Parse(str2[0], CultureInfo.InvariantCulture), float.Parse(str2[1], CultureInfo.InvariantCulture));
                    info.selfpos.Add(v);
                }
                GameManager.selfposcatList.Add(info.id);
            }
            string mustfurniture = queary.GetString("MustFurniture");
            // Here the no-value marker is "-1", unlike the "0" used by the position and animation
            // columns. Any other text must be comma-separated integers.
            if (mustfurniture != "-1")
            {
                  str = mustfurniture.Split(',');
                  foreach (var s in str)
                  {
                      info.mustfurnitures.Add(int.Parse(s));
                  }
            }
            string selfposhouse = queary.GetString("SelfPosHouse");
            // Groups are split on '@', points within a group on '|', and coordinates on ','. The
            // counter is incremented before Add, so dictionary keys start at 1. Example:
            // "1,2|3,4@5,6" gives {1: [(1,2),(3,4)], 2: [(5,6)]}.
            if (selfposhouse != "0")
            {
                str = selfposhouse.Split('@');
                int i = 0;
                foreach (var s in str)
                {
                    List<Vector3> posList = new List<Vector3>();
                    string[] str2 = s.Split('|');
                    foreach (var s2 in str2)
                    {
                        string[] str3 = s2.Split(',');
                        posList.Add(new Vector3(float.Parse(str3[0], CultureInfo.InvariantCulture), float.Parse(str3[1], CultureInfo.InvariantCulture)));
                    }
                    i++;
                    info.selfposHouseDic.Add(i, posList);
                }
            }

            string furnitureanim = queary.GetString("FurnitureAnim");
            // "0" means no furniture animations, and the list stays empty. Other text is stored as
            // comma-separated names, unparsed.
            if (furnitureanim != "0")
            {
                str = furnitureanim.Split(',');
                foreach (var s in str)
                {
                    info.furnituresAnim.Add(s);
                }
            }
            string battleanim = queary.GetString("BattleAnim");
            // BattleAnim and the three talk columns have no "0" marker. An empty cell adds a
            // single empty string, because Split returns one "" element.
            str = battleanim.Split(',');
            foreach (var s in str)
            {
                info.battleanims.Add(s);
            }
            string outsidetalk = queary.GetString("OutsideTalk");
            str = outsidetalk.Split(',');
            foreach (var s in str)
            {
                info.outsidetalk.Add(s);
            }
            string housetalk = queary.GetString("HouseTalk");
            str = housetalk.Split(',');
            foreach (var s in str)
            {
                info.housetalk.Add(s);
            }
            string randomtalk = queary.GetString("RandomTalk");
            str = randomtalk.Split(',');
            foreach (var s in str)
            {
                info.randomtalk.Add(s);
            }
            string sound = queary.GetString("Sound");
            // Sound, BattleTalk and TujianAnim are kept as whole strings, without splitting.
            info.soundname = sound;
            string BattleTalk = queary.GetString("BattleTalk");
            info.battletalk = BattleTalk;
            string TujianAnim = queary.GetString("TujianAnim");
            info.tujiananim = TujianAnim;
            info.open = queary.GetInteger("Open") == 1;
            // The column is read as a double and narrowed to float.
            info.offsetY = (float)queary.GetDouble("BattleOffset");
            info.mirrow = queary.GetInteger("BattleMirrow") == 1;

            // The object reaches catdata.catsinfo only after every column of its row has parsed.
            // Any parse failure stops the whole coroutine instead of skipping the row.
            catdata.catsinfo.Add(info);
        }
        // Release comes after the yield, so the finished query is released when the coroutine
        // resumes. Only then is the next query created in the same variable. Every later table
        // repeats this yield-then-release step.
        yield return new WaitForFixedUpdate();
        queary.Release();
        queary = new SQLiteQuery(db, "SELECT * FROM RandName");
        while (queary.Step())
        {
            // "0" marks an empty cell in either column. The two columns feed separate lists, so
            // xingrongci and mingxi can end up with different lengths.
            if (queary.GetString("Name01") != "0")
                xingrongci.Add(queary.GetString("Name01"));
            if (queary.GetString("Name02") != "0")
                mingxi.Add(queary.GetString("Name02"));
        }
        yield return new WaitForFixedUpdate();
        queary.Release();
        queary = new SQLiteQuery(db, "SELECT * FROM CatGift");
        while (queary.Step())
        {
            int r = queary.GetInteger("RewardType");
            int t = queary.GetInteger("TargetID");
            int c = queary.GetInteger("Count");
            int q = queary.GetInteger("Quality");
            CatGiftInfo cat = new CatGiftInfo();
            cat.count = c;
            cat.rewardtype = r;
            cat.targetid = t;
            cat.quality = q;
            // Gifts are routed by quality into one of five lists for values 0 to 4. Any other
            // quality value matches no case, and that gift is dropped silently.
            switch (q)
            {
                case 0:
                    catdata.qualityzero.Add(cat);
                    break;
                case 1:
                    catdata.qualityone.Add(cat);
                    break;
                case 2:
                    catdata.qualitytwo.Add(cat);
                    break;
                case 3:
                    catdata.qualitythree.Add(cat);
                    break;
                case 4:
                    catdata.qualityfour.Add(cat);
                    break;
            }
        }
        yield return new WaitForFixedUpdate();
        queary.Release();
        queary = new SQLiteQuery(db, "SELECT * FROM DailyMission");
        while (queary.Step())
        {
            DailyMission d = new DailyMission();
            d.id = queary.GetInteger("ID");
            d.type = queary.GetInteger("Type");
            d.targetcount = queary.GetInteger("TargetCount");
            d.name = queary.GetString("Name");
            // The integer column is cast straight to RewardType. TargetID and Count stay plain
            // integers, one reward per mission row.
            d.rewardtype = (RewardType)queary.GetInteger("RewardType");
            d.targetid = queary.GetInteger("TargetID");
            d.count = queary.GetInteger("Count");
            d.note1 = queary.GetString("Note1");
            d.note2 = queary.GetString("Note2");
            d.image = queary.GetString("Image");
            d.livecount = queary.GetInteger("LiveCount");
            catdata.dailymissons.Add(d);
        }
        yield return new WaitForFixedUpdate();
        queary.Release();
        queary = new SQLiteQuery(db, "SELECT * FROM Scene");
        while (queary.Step())
        {
            Scene s = new Scene();
            s.id = queary.GetInteger("ID");
            s.name = queary.GetString("Name");
            s.price = queary.GetInteger("Price");
            s.note = queary.GetString("Note");
            s.image = queary.GetString("Image");
            catdata.scenes.Add(s);
        }
        yield return new WaitForFixedUpdate();
        queary.Release();
        queary = new SQLiteQuery(db, "SELECT * FROM VIP");
        while (queary.Step())
        {
            VIPInfo s = new VIPInfo();
            s.id = queary.GetInteger("ID");
            s.money = queary.GetInteger("Money");
            // For VIP rows the reward columns are stored as raw strings, not parsed. Whatever
            // reads catdata.vips has to split them itself.
            s.rewardtype = queary.GetString("RewardType");
            s.targetid = queary.GetString("TargetID");
            s.count = queary.GetString("Count");
            s.price = queary.GetInteger("Price");
            s.fisherup = queary.GetInteger("FisherUp");
            s.farmerup = queary.GetInteger("FarmerUp");
            s.resetclean = queary.GetInteger("ResetClean");
            s.resetmystery = queary.GetInteger("ResetMystery");
            catdata.vips.Add(s);
        }
        yield return new WaitForFixedUpdate();
        queary.Release();
        queary = new SQLiteQuery(db, "SELECT * FROM Achievement");
        while (queary.Step())
        {
            Achievement d = new Achievement();
            d.id = queary.GetInteger("ID");
            d.type = queary.GetInteger("Type");
            d.targetcount = queary.GetInteger("TargetCount");
            d.name = queary.GetString("Name");
            // As with VIP, the achievement reward columns stay unparsed strings, while Quality is
            // read as an integer.
            d.rewardtype = queary.GetString("RewardType");
            d.targetid = queary.GetString("TargetID");
            d.count = queary.GetString("Count");
            d.note1 = queary.GetString("Note1");
            d.note2 = queary.GetString("Note2");
            d.image = queary.GetString("Image");
            d.quality = queary.GetInteger("Quality");
            catdata.achievements.Add(d);
            // Each achievement is stored twice: once in catdata.achievements and once in
            // dicdailymission under its type. The first achievement of a type creates that type's
            // list, and later ones are appended, so each list keeps table row order.
            if (!catdata.dicdailymission.ContainsKey(d.type))
            {
                List<Achievement> temp = new List<Achievement>() { d };
                catdata.dicdailymission.Add(d.type, temp);
            }
            else catdata.dicdailymission[d.type].Add(d);
        }

        yield return new WaitForFixedUpdate();
        queary.Release();
        queary = new SQLiteQuery(db, "SELECT * FROM CatNeed");
        while (queary.Step())
        {
            CatNeed info = new CatNeed();
            info.id = queary.GetInteger("ID");
            info.level = queary.GetInteger("Level");
            string name = queary.GetString("Name");
            // Names are split on ',' while talk lines are split on '@', so a single talk line may
            // itself contain commas.
            string[] str = name.Split(',');
            foreach (var s in str)
            {
                info.namelist.Add(s);
            }
            info.up = queary.GetString("Up");
            info.costtype = (CostType)queary.GetInteger("CostType");
            info.costcount = queary.GetInteger("CostCount");
            info.ImageName = queary.GetString("Image");
            info.NeedImage = queary.GetString("NeedImage");
            string talk = queary.GetString("Talk");
            str = talk.Split('@');
            foreach (var s in str)
            {
                info.talklist.Add(s);
            }
            catdata.catsneed.Add(info);
        }
        yield return new WaitForFixedUpdate();
        queary.Release();

        queary = new SQLiteQuery(db, "SELECT * FROM CatSkillInfo");
        while (queary.Step())
        {
            CatSkillInfo info = new CatSkillInfo();
            info.id = queary.GetInteger("ID");
            info.skillname = queary.GetString("Name");
            info.maxlevel = queary.GetInteger("MaxLevel");
            // The skill function comes from the id, not from a column. Id 1 maps to CatSkillFunc
            // value 0, and id 2 to value 1. Rows must therefore be numbered from 1 in the same
            // order as the enum.
            info.skillfunc = (CatSkillFunc)(info.id - 1);
            info.image = queary.GetString("Image");
            info.targetnum = queary.GetInteger("TargetNum");
            info.beautiful = queary.GetInteger("Beautiful");
            info.clever = queary.GetInteger("Clever");
            info.cute = queary.GetInteger("Cute");
            info.handsome = queary.GetInteger("Handsome");
            info.meek = queary.GetInteger("Meek");
            info.random = queary.GetInteger("Random");
            info.nomagic = queary.GetInteger("Nomagic");
            info.addall = queary.GetInteger("AddAll");
            info.addrandom = queary.GetInteger("Addrandom");
            // The Add column is read as a double and narrowed to float. Every other stat in this
            // table is an integer.
            info.add = (float)queary.GetDouble("Add");
            info.quality = (CatQuality)queary.GetInteger("Quality");
            info.note1 = queary.GetString("Note1");
            info.note2 = queary.GetString("Note2");
            info.tujiannote = queary.GetString("TujianNote");
            catdata.catskillsinfo.Add(info);
        }
        yield return new WaitForFixedUpdate();
        queary.Release();
        queary = new SQLiteQuery(db, "SELECT * FROM ToyInfo");
        while (queary.Step())
        {
            ToyInfo info = new ToyInfo();
            info.id = queary.GetInteger("ID");
            info.toyname = queary.GetString("Name");
            info.note = queary.GetString("Note");
            info.appearweight = queary.GetInteger("Appearweight");
            info.scenepos = queary.GetString("Scenepos");
            info.price = queary.GetInteger("Price");
            info.quality = (CatQuality)queary.GetInteger("Quality");
            string anim = queary.GetString("Anim");
            // "0" means the toy has no animations, and the anims list stays empty.
            if (anim != "0")
            {
                string[] str = anim.Split(',');
                foreach (var s in str)
                {
                    info.anims.Add(s);
                }
            }
            catdata.toysinfo.Add(info);

            // Cats and ShowCats have no empty marker and are always parsed, so each needs at least
            // one integer. These lists are filled after info was added to toysinfo.
            string cats = queary.GetString("Cats");
            string[] str2 = cats.Split(',');
            foreach (var s in str2)
            {
                info.cats.Add(int.Parse(s));
            }
            string showcats = queary.GetString("ShowCats");
            str2 = showcats.Split(',');
            foreach (var s in str2)
            {
                info.showcats.Add(int.Parse(s));
            }
        }
        yield return new WaitForFixedUpdate();
        queary.Release();
        queary = new SQLiteQuery(db, "SELECT * FROM Furniture");
        while (queary.Step())
        {
            FurnitureInfo info = new FurnitureInfo();
            info.id = queary.GetInteger("ID");
            info.name = queary.GetString("Name");
            info.note = queary.GetString("Note");
            info.quality = (CatQuality)queary.GetInteger("Quality");
            info.scenepos = queary.GetString("ScenePos");
            // Scene is an integer here, while ScenePos is kept as the raw string.
            info.scene = queary.GetInteger("Scene");
            info.price = queary.GetInteger("Price");
            info.func = (FurnitureSkillFunc)queary.GetInteger("Func");
            info.maxlevel = queary.GetInteger("MaxLevel");
            string cats = queary.GetString("Cats");
            string[] str2 = cats.Split(',');
            foreach (var s in str2)
            {
                info.cats.Add(int.Parse(s));
            }
            string anim = queary.GetString("Anim");
            // The same "0" no-animation marker as in the ToyInfo table.
            if (anim != "0")
            {
                string[] str = anim.Split(',');
                foreach (var s in str)
                {
                    info.anims.Add(s);
                }
            }
            // The three probability columns are read as integers and copied straight onto the
            // furniture entry.
            int a = queary.GetInteger("AddCatFindItemProbability");
            info.addCatFindItemProbability = a;
            int b = queary.GetInteger("AddCatFindDoubleItemProbability");
            info.addCatFindDoubleItemProbability = b;
            int c = queary.GetInteger("AddCatFavorProbability");
            info.addCatFavorProbability = c;
            catdata.furnitures.Add(info);
        }
        yield return new WaitForFixedUpdate();
        queary.Release();
        queary = new SQLiteQuery(db, "SELECT * FROM ToySkillInfo");
        while (queary.Step())
        {
            ToySkillInfo info = new ToySkillInfo();
            info.id = queary.GetInteger("ID");
            // Uses the same id−1 mapping as cat skills: id 1 becomes ToySkillFunc value 0.
            info.skillfunc = (ToySkillFunc)(info.id-1);
            info.maxlevel = queary.GetInteger("MaxLevel");
            info.appearweight = queary.GetInteger("Appearweight");
            info.skillname = queary.GetString("Name");
            info.note = queary.GetString("Note");
            catdata.toyskillsinfo.Add(info);
        }
        yield return new WaitForFixedUpdate();
        queary.Release();
        queary = new SQLiteQuery(db, "SELECT * FROM FightLevelInfo");
        while (queary.Step())
        {
            FightLevelInfo info = new FightLevelInfo();
            info.id = queary.GetInteger("ID");
            info.lv = queary.GetInteger("Lv");
            info.personality = (Personality)queary.GetInteger("Personality");
            info.name = queary.GetString("Name");
            // Columns suffixed 1 to 5 fill four parallel lists, so index 0 of catList,
            // friendshiplevel, level and skilllvList all describe slot 1. Each list always gets
            // exactly five entries per row. The cat for each slot is resolved through GetCat from
            // its id.
            for (int i = 1; i <= 5; i++)
            {
                int temp = queary.GetInteger("Cat" + i);
                CatInfo tempinfo = GetCat(temp);
                info.catList.Add(tempinfo);
                temp = queary.GetInteger("FriendshipLevel" + i);
                info.friendshiplevel.Add(temp);
                temp = queary.GetInteger("Level" + i);
                info.level.Add(temp);
                // Skill levels are kept as raw strings per slot, unparsed.
                string skill = queary.GetString("SkillLv" + i);
                info.skilllvList.Add(skill);
            }
            string rewardtype = queary.GetString("RewardType");
            string[] strrewardtype = rewardtype.Split(',');
            string targetid = queary.GetString("TargetID");
            string[] strtargetid = targetid.Split(',');
            string count = queary.GetString("Count");
            string[] strcount = count.Split(',');
            string random = queary.GetString("Random");
            string[] strrandom = random.Split(',');
            // Four comma lists are read in parallel and driven by the length of RewardType.
            // TargetID, Random and Count each need at least that many entries, or indexing throws.
            // Example: types "1,2", targets "5,6", counts "10,20" and randoms "100,50" give two
            // drops. The second drop is type 2, target 6, count 20, rand 50.
            for (int i = 0; i < strrewardtype.Length; i++)
            {
            rewardInfo ri = new rewardInfo();
            ri.type = (RewardType)(int.Parse(strrewardtype[i]));
            ri.targetid = int.Parse(strtargetid[i]);
            ri.rand = int.Parse(strrandom[i]);
            ri.count = int.Parse(strcount[i]);
                info.dropList.Add(ri);
            }
            catdata.fightlevelsinfo.Add(info);
        }
        yield return new WaitForFixedUpdate();
        queary.Release();

        queary = new SQLiteQuery(db, "SELECT * FROM Day7Gift");
        while (queary.Step())
        {
        Day7Gift info = new Day7Gift();
        string rewardtype = queary.GetString("RewardType");
        string[] strrewardtype = rewardtype.Split(',');
        string targetid = queary.GetString("TargetID");
        string[] strtargetid = targetid.Split(',');
        string count = queary.GetString("Count");
        string[] strcount = count.Split(',');
        for (int i = 0; i < strrewardtype.Length; i++)
        {
            rewardInfo ri = new rewardInfo();
            ri.type = (RewardType)(int.Parse(strrewardtype[i]));
            ri.targetid = int.Parse(strtargetid[i]);
            ri.count = int.Parse(strcount[i]);
            // For cat rewards, the stored count is the table count times that cat's favor.
            // Example: count 2 and favor 10 store 20. Other reward types keep the table count.
            if (ri.type == RewardType.CAT)
            {
                CatInfo ci = GetInstance().GetCat(ri.targetid);
                ri.count = ri.count * ci.favor;
            }
            info.rewardList.Add(ri);
        }
        // One Day7Gift per row, appended in row order. Its list index is therefore its position in
        // the table.
        catdata.day7gifts.Add (info);
        }
        yield return new WaitForFixedUpdate();
        queary.Release();

        queary = new SQLiteQuery(db, "SELECT * FROM CatFriendShip");
        while (queary.Step())
        {
            CatFriendShip cfs = new CatFriendShip();
            cfs.id = queary.GetInteger("ID");
            cfs.level = queary.GetInteger("Level");
            // Each friendship level is stored in row order. AddPercent and Cost are read as
            // integers.
            cfs.addpercent = queary.GetInteger("AddPercent");
            cfs.cost = queary.GetInteger("Cost");
            cfs.name = queary.GetString("Name");
            catdata.catsfriendship.Add(cfs);
        }
        yield return new WaitForFixedUpdate();
        queary.Release();

        queary = new SQLiteQuery(db, "SELECT * FROM Fisher");
        while (queary.Step())
        {
            FisherInfo info = new FisherInfo();
            info.id = queary.GetInteger("ID");
            info.level = queary.GetInteger("Level");
            info.crital = queary.GetInteger("Crital");
            info.add = queary.GetInteger("Add");
            info.sleep = queary.GetInteger("Sleep");
            // PriceType is cast to CostType. Price is the amount in that currency.
            info.pricetype = (CostType)queary.GetInteger("PriceType");
            info.price = queary.GetInteger("Price");
            info.maxlevel = queary.GetInteger("MaxLevel");
            info.name = queary.GetString("Name");
            info.note = queary.GetString("Note");
            catdata.fishersinfo.Add(info);
        }
        yield return new WaitForFixedUpdate();
        queary.Release();

        queary = new SQLiteQuery(db, "SELECT * FROM Gardener");
        while (queary.Step())
        {
            GardenerInfo info = new GardenerInfo();
            info.id = queary.GetInteger("ID");
            info.level = queary.GetInteger("Level");
            // Speed is read as a double and narrowed to float. The other gardener fields are
            // integers.
            info.speed = (float)queary.GetDouble("Speed");
            info.sleep = queary.GetInteger("Sleep");
            info.pricetype = (CostType)queary.GetInteger("PriceType");
            info.price = queary.GetInteger("Price");
            info.maxlevel = queary.GetInteger("MaxLevel");
            info.name = queary.GetString("Name");
            info.note = queary.GetString("Note");
            catdata.gardenersinfo.Add(info);
        }
        yield return new WaitForFixedUpdate();
        queary.Release();

        queary = new SQLiteQuery(db, "SELECT * FROM Mystery");
        while (queary.Step())
        {
            Mystery m = new Mystery();
            m.id = queary.GetInteger("ID");
            m.rewardtype = (RewardType)queary.GetInteger("RewardType");
            m.targetid = queary.GetInteger("TargetID");
            m.count = queary.GetInteger("Count");
            m.price = queary.GetInteger("Price");
            m.quailty = queary.GetInteger("Quality");
            // Each mystery row becomes one entry with a single reward. Rows are not grouped by
            // quality here, unlike the CatGift table.
            m.BiaoQian = queary.GetInteger("BiaoQian");
            catdata.mysterys.Add(m);
        }
        yield return new WaitForFixedUpdate();
        queary.Release();

        queary = new SQLiteQuery(db, "SELECT * FROM Tree");
        while (queary.Step())
        {
            TreeInfo info = new TreeInfo();
            info.id = queary.GetInteger("ID");
            info.pricetype = (CostType)queary.GetInteger("PriceType");
            info.price = queary.GetInteger("Price");
            info.needtime = queary.GetInteger("NeedTime");
            info.name = queary.GetString("Name");
            info.note = queary.GetString("Note");
            info.image = queary.GetString("Image");
            info.quality = (CatQuality)queary.GetInteger("Quality");

            // RandomCount, RandomPersonality and RandomQuality fill three independent lists.
            // Nothing here requires them to have the same length.
            string randomcount = queary.GetString("RandomCount");
            string[] str = randomcount.Split(',');
            foreach (var s in str)
            {
                info.randomcount.Add(int.Parse(s));
            }
            string randompersonality = queary.GetString("RandomPersonality");
            str = randompersonality.Split(',');
            foreach (var s in str)
            {
                info.randPersonality.Add((Personality)(int.Parse(s)));
            }
            string randomquality = queary.GetString("RandomQuality");
            str = randomquality.Split(',');
            foreach (var s in str)
            {
                info.randQuality.Add(int.Parse(s));
            }
            catdata.treesinfo.Add(info);
        }
        yield return new WaitForFixedUpdate();
        queary.Release();
        queary = new SQLiteQuery(db, "SELECT * FROM Nut");
        while (queary.Step())
        {
            Nut info = new Nut();
            info.id = queary.GetInteger("ID");
            info.name = queary.GetString("Name");
            info.note = queary.GetString("Note");
            info.image = queary.GetString("Image");
            info.quality = (CatQuality)queary.GetInteger("Quality");
        // Random must contain at least two comma-separated integers. The first goes to randomX1
        // and the second to randomX2, and any further entries are ignored. A single entry makes
        // str[1] throw.
        string random = queary.GetString("Random");
        string[] str = random.Split (',');
        info.randomX1 = int.Parse (str [0]);
        info.randomX2 = int.Parse (str [1]);
            info.personality = (NutPersonality)queary.GetInteger("Personality");
            catdata.nutsinfo.Add(info);
        }
                
                yield return new WaitForFixedUpdate();
                queary.Release();

        queary = new SQLiteQuery(db, "SELECT * FROM DailyReward");
        while (queary.Step())
        {
            DailyRewardInfo info = new DailyRewardInfo();
            info.id = queary.GetInteger("ID");
            info.rewardtype = (RewardType)queary.GetInteger("RewardType");
            info.targetid = queary.GetInteger("TargetID");
            // One reward per row, kept in table order in catdata.dailyrewards.
            info.count = queary.GetInteger("Count");
            catdata.dailyrewards.Add(info);
        }
        yield return new WaitForFixedUpdate();
        queary.Release();

        queary = new SQLiteQuery(db, "SELECT * FROM lucky");
        while (queary.Step())
        {
            LuckyInfo info = new LuckyInfo();
            info.id = queary.GetInteger("ID");
            // EggID ties each lucky entry to a group. The entries themselves are stored flat, in
            // table order.
            info.eggid = queary.GetInteger("EggID");
            info.rewardtype = (RewardType)queary.GetInteger("RewardType");
            info.count = queary.GetInteger("Count");
            info.random = queary.GetInteger("Random");
            info.quality = (CatQuality)queary.GetInteger("Quality");
            catdata.luckys.Add(info);
        }
        yield return new WaitForFixedUpdate();
        queary.Release();

        queary = new SQLiteQuery(db, "SELECT * FROM RankReward");
        while (queary.Step())
        {
            RankReward info = new RankReward();
            info.id = queary.GetInteger("ID");
            info.TargetRank = queary.GetInteger("TargetRank");
            string[] rewardType = queary.GetString("RewardType").Split(',');
            string[] targetID = queary.GetString("TargetID").Split(',');
            string[] count = queary.GetString("Count").Split(',');
            // RewardType, TargetID and Count are split by ',' and stored as three separate integer
            // lists on RankReward. Position i in each list describes the same reward. TargetID and
            // Count need at least as many entries as RewardType.
            for (int i = 0; i < rewardType.Length; i++)
            {
                info.RewardType.Add(int.Parse(rewardType[i]));
                info.TargetID.Add(int.Parse(targetID[i]));
                info.Count.Add(int.Parse(count[i]));
            }
            catdata.rankrewards.Add(info);
        }
        yield return new WaitForFixedUpdate();
        queary.Release();

        queary = new SQLiteQuery(db, "SELECT * FROM Tips");
        while (queary.Step())
        {
            Tips info = new Tips();
            info.id = queary.GetInteger("ID");
            info.tip = queary.GetString("Tip");
            // Step is stored as an integer with each tip.
            info.step = queary.GetInteger("Step");
            catdata.tips.Add(info);
        }
        yield return new WaitForFixedUpdate();
        queary.Release();

        queary = new SQLiteQuery(db, "SELECT * FROM OnlineReward");
        while (queary.Step())
        {
            OnlineRewardInfo info = new OnlineRewardInfo();
            // The stored needtime is 60 times the column value. Example: a column value of 5 is
            // stored as 300.
            info.needtime = queary.GetInteger("NeedTime") * 60;
            info.rewardtype = (RewardType)queary.GetInteger("RewardType");
            info.count = queary.GetInteger("Count");
            info.targetid = queary.GetInteger("TargetID");
            catdata.onlinerewards.Add(info);
        }
        yield return new WaitForFixedUpdate();
        queary.Release();

        queary = new SQLiteQuery(db, "SELECT * FROM LevelReward");
        while (queary.Step())
        {
            // The Personality column is read as biglv and copied onto every LevelRewardInfo built
            // from this row.
            int biglv = queary.GetInteger("Personality");
            string rewardtype = queary.GetString("RewardType");
            string count = queary.GetString("Count");
            string targetid = queary.GetString("TargetID");
            // Group i takes needNum[i] from the static array on xingxingRewardPanel. A row with
            // more '|' groups than needNum has entries throws.
            int[] neednum = xingxingRewardPanel.needNum;
            // The format has two levels. '|' separates groups, and each group becomes its own
            // LevelRewardInfo. ',' separates rewards within a group, matched by position across
            // the three columns. Example: types "1,2|3", counts "5,6|7" and targets "0,0|9" give
            // two entries. The first has two rewards, the second has one, and their neednum values
            // are needNum[0] and needNum[1].
            string[] rtype = rewardtype.Split('|');
            string[] cou = count.Split('|');
            string[] targetId = targetid.Split('|');
            for (int i = 0; i < rtype.Length; i++)
            {
                LevelRewardInfo info = new LevelRewardInfo();
                info.BigLv = biglv;
                info.neednum = neednum [i];
                string[] rt = rtype [i].Split (',');
                string[] co = cou [i].Split (',');
                string[] tg = targetId [i].Split (',');
                for (int j = 0; j < rt.Length; j++) {
                    rewardInfo reward = new rewardInfo ();
                    reward.type = (RewardType)(int.Parse (rt [j]));
                    reward.count = int.Parse (co [j]);
                    reward.targetid = int.Parse (tg [j]);
                    // Cat rewards get the same favor multiplication as Day7Gift: the table count
                    // times the cat's favor.
                    if (reward.type == RewardType.CAT) {
                        CatInfo ci = GetInstance ().GetCat (reward.targetid);
                        reward.count = reward.count * ci.favor;
                    }
                    info.rewardList.Add (reward);
                }
                catdata.levelrewards.Add (info);
            }
        }
        yield return new WaitForFixedUpdate();
        queary.Release();

        queary = new SQLiteQuery(db, "SELECT * FROM ShieldName");
        while (queary.Step())
        {
            // Every row's Name is added as is, with no empty-value marker, so an empty cell adds
            // an empty string.
            catdata.shieldName.Add (queary.GetString ("Name"));
        }
        yield return new WaitForFixedUpdate();
        queary.Release();

        queary = new SQLiteQuery(db, "SELECT * FROM Liveness");
        while (queary.Step())
        {
            LiveNess live = new LiveNess();
            live.id = queary.GetInteger("ID");
            string[] rewardType = queary.GetString("RewardType").Split(',');
            string[] count = queary.GetString("Count").Split(',');
            string[] targetID = queary.GetString("TargetID").Split(',');
            // Rewards are parsed from three parallel comma lists driven by RewardType's length,
            // the same way as in RankReward. Here they are grouped into rewardInfo objects
            // instead.
            for (int i = 0; i < rewardType.Length; i++) {
                rewardInfo info = new rewardInfo ();
                info.type = (RewardType)(int.Parse (rewardType [i]));
                info.count = int.Parse (count [i]);
                info.targetid = int.Parse (targetID [i]);
                live.rewards.Add (info);
            }
            live.condition = queary.GetInteger("Condition");
            catdata.liveness.Add(live);
        }
        yield return new WaitForFixedUpdate();
        queary.Release();

        queary = new SQLiteQuery(db, "SELECT * FROM Send");
        while (queary.Step())
        {
            SendInfo info = new SendInfo();
            info.id = queary.GetInteger("ID");
            info.missiontype = queary.GetInteger("MissionType");
            info.needquality = (CatQuality)queary.GetInteger("NeedQuality");
            info.needqualitycount = queary.GetInteger("NeedQualityCount");
            info.needpersonality = (Personality)queary.GetInteger("NeedPersonality");
            info.needpersonalitycount = queary.GetInteger("NeedPersonalityCount");
            info.describe = queary.GetString("Describe");
            info.membercount = queary.GetInteger("MemberCount");
            info.needtime = queary.GetInteger("NeedTime");
            info.needlv = queary.GetInteger("NeedLv");
            info.lv = queary.GetInteger("Lv");
            {
                string[] rewardType = queary.GetString("RewardTypeC").Split(',');
                string[] count = queary.GetString("CountC").Split(',');
                string[] targetID = queary.GetString("TargetIDC").Split(',');
                for (int i = 0; i < rewardType.Length; i++)
                {
                    rewardInfo reward = new rewardInfo();
                    reward.type = (RewardType)(int.Parse(rewardType[i]));

                    // A count is either one number or a "low-high" range. "3-5" gives count 3 and
                    // count2 5. "4" gives count 4, and count2 stays as the new rewardInfo has it.
                    string[] countrange = count[i].Split(new char[] { '-' });
                    reward.count = int.Parse(countrange[0]);
                    if (countrange.Length > 1)
                    {
                        reward.count2 = int.Parse(countrange[1]);
                    }
                    reward.targetid = int.Parse(targetID[i]);
                    info.rewardListC.Add(reward);
                }
            }
            {
                string[] rewardType = queary.GetString("RewardTypeB").Split(',');
                string[] count = queary.GetString("CountB").Split(',');
                string[] targetID = queary.GetString("TargetIDB").Split(',');
                for (int i = 0; i < rewardType.Length; i++)
                {
                    rewardInfo reward = new rewardInfo();
                    reward.type = (RewardType)(int.Parse(rewardType[i]));
                  
                    // The same count or range parsing as the C block, stored in rewardListB.
                    string[] countrange = count[i].Split(new char[] { '-' });
                    reward.count = int.Parse(countrange[0]);
                    if (countrange.Length > 1)
                    {
                        reward.count2 = int.Parse(countrange[1]);
                    }
                    reward.targetid = int.Parse(targetID[i]);
                    info.rewardListB.Add(reward);
                }
            }
            {
                string[] rewardType = queary.GetString("RewardTypeA").Split(',');
                string[] count = queary.GetString("CountA").Split(',');
                string[] targetID = queary.GetString("TargetIDA").Split(',');
                for (int i = 0; i < rewardType.Length; i++)
                {
                    rewardInfo reward = new rewardInfo();
                    reward.type = (RewardType)(int.Parse(rewardType[i]));
                    // The same count or range parsing as the C block, stored in rewardListA.
                    string[] countrange = count[i].Split(new char[] { '-' });
                    reward.count = int.Parse(countrange[0]);
                    if (countrange.Length > 1)
                    {
                        reward.count2 = int.Parse(countrange[1]);
                    }
                    reward.targetid = int.Parse(targetID[i]);
                    info.rewardListA.Add(reward);
                }
            }
            // The SendInfo is added only after all three reward sets have parsed.
            catdata.sends.Add(info);
        }
        yield return new WaitForFixedUpdate();
        queary.Release();
        // The connection is closed only after the last table has been read. initlocal becomes true
        // only when every table above has loaded, so it signals a complete load. An exception at
        // any earlier step ends the coroutine with initlocal unchanged and db still open.
        db.Close();
        initlocal = true;

    }
}
