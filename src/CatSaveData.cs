/*
 * Holds a player's saved state in one object: a list for each kind of saved item plus single
 * treasure and account entries. The lists start empty, while treasuresave and account stay null
 * until assigned.
 */
using UnityEngine;
using System.Collections.Generic;

public class CatSaveData
{
    public List<CatSave> catssave = new List<CatSave>();
    public List<ToySave> toysave = new List<ToySave>();
    public TreasureSave treasuresave;
    public Account account;
    public List<MysterySave> mysterysave = new List<MysterySave>();
    public List<FurnitureSave> furnituresave = new List<FurnitureSave>();
    public List<ShoveShitManSave> shoveshitmansave = new List<ShoveShitManSave>();
    public List<GardenSave> gardensave = new List<GardenSave>();
    public List<FightLevelSave> fightlevelssave = new List<FightLevelSave>();
    public List<NutSave> nutssave = new List<NutSave>();
    public List<AchieveBagSave> achievebagssave = new List<AchieveBagSave>();
    public List<DailyBagSave> dailybagssave = new List<DailyBagSave>();
    public List<SceneBagSave> scenebagsaves = new List<SceneBagSave>();
    public List<paystrInfo> paystrList=new List<paystrInfo>();
    public List<SendSave> sendList = new List<SendSave>();
};
