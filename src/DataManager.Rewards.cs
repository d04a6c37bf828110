/*
 * Turns a reward entry of type, target id and count into changes to the save. `GetReward` handles
 * account-wide items. `GetRewardGift` handles per-cat stat boosts and favour, and passes any other
 * type on to `GetReward`. Cat favour from either path that goes through `AddFavorWithNotice`
 * queues an adopt or level-up notice on `NoticePanel`.
 */
using UnityEngine;
using System.Collections.Generic;

/// 发放奖励
public partial class DataManager
{
    public void GetReward(RewardType type, int targetid, int count)
    {
        switch (type)
        {
            case RewardType.GOLDFISH:
            // COIN and GOLDFISH both add gold fish.
            case RewardType.COIN:
                AddGoldFish(count);
                break;
            case RewardType.SILVERFISH:
                AddSilverFish(count);
                break;
            case RewardType.CAN:
                AddCan(count);
                break;
            case RewardType.NUT:
                AddNut(targetid, count);
                break;
            case RewardType.CAT:
                //猫咪满级 金鱼干代替
                if (GetCatSave(targetid).lv >= GameManager.catmaxlevel)
                {
                    // The gold-fish amount depends only on the cat's quality, not on `count`.
                    AddGoldFish(GameManager.getreturnGoldFishByQuality(GetCat(targetid).quality));
                }
                else
                {
                    AddFavorWithNotice(targetid, count);
                }
                break;
            case RewardType.RANDOMCATA:
                // A quality-A cat is drawn, and its favour value times `count` is granted through
                // the CAT case. With `count` 2 and favour 10, the cat gets 20 favour, or gold fish
                // if it is already at max level.
                int catid = randomCatByQuality(CatQuality.A, false, true);
                GetReward(RewardType.CAT, catid, count * GetCat(catid).favor);
                break;
            case RewardType.ACCOUNTTOY01:
                // Each toy case raises the `Account` counter first, then calls `AddToys`.
                catsavedata.account.toy01count += count;
                AddToys();
                break;
            case RewardType.ACCOUNTTOY02:
                catsavedata.account.toy02count += count;
                AddToys();
                break;
            case RewardType.ACCOUNTTOY03:
                catsavedata.account.toy03count += count;
                AddToys();
                break;
            case RewardType.ACOUNTTOYGROUP:
                catsavedata.account.toy01count += count;
                catsavedata.account.toy02count += count;
                catsavedata.account.toy03count += count;
                AddToys();
                break;
            case RewardType.ROPE:
                catsavedata.account.rope += count;
                AddToys();
                break;
            case RewardType.TOY:
                // For TOY and FURNITURE, `count` is passed on as the level to set, not added.
                SetToyLevel(targetid, count);
                break;
            case RewardType.FURNITURE:
                SetFurnitureLevel(targetid, count);
                break;
            case RewardType.REFRESHTICKET:
                AddRefreshTicket(count);
                break;
            case RewardType.EGGTICKET:
                AddEggTicket(count);
                // A type with no case here changes nothing.
                break;
        }
    }

    /// 礼包与逐只猫的奖励：属性加到猫 targetid 上，FEVERUP 与 CAT 加好感度
    public void GetRewardGift(RewardType type, int targetid, int count)
    {
        switch (type)
        {
            case RewardType.BEAUTIFULUP:
                // The five UP types add `count` to the matching personality of cat `targetid`.
                AddNutToCat(targetid, Personality.BEAUTIFUL, count);
                break;
            case RewardType.CLEVERUP:
                AddNutToCat(targetid, Personality.CLEVER, count);
                break;
            case RewardType.CUTEUP:
                AddNutToCat(targetid, Personality.CUTE, count);
                break;
            case RewardType.HANDSOMEUP:
                AddNutToCat(targetid, Personality.HANDSOME, count);
                break;
            case RewardType.MEEKUP:
                AddNutToCat(targetid, Personality.MEEK, count);
                break;
            case RewardType.FEVERUP:
                //派遣界面自己排入属性提示
                AddCatFavor(targetid, count);
                break;
            case RewardType.CAT:
                // Unlike `GetReward`, a CAT reward here always adds favour, with no gold-fish swap
                // at max level.
                AddFavorWithNotice(targetid, count);
                break;
            default:
                // Every other type is handled as an account-wide reward.
                GetReward(type, targetid, count);
                break;
        }
    }

    /// 加好感度；收养或升级时排入提示，奖励面板关闭后 checkNotice 显示
    void AddFavorWithNotice(int catid, int count)
    {
        // The level is read before favour is added, so the notice can show the change.
        int oldlv = GetCatSave(catid).lv;
        if (AddCatFavor(catid, count))
        {
            noticecatlist ncl = new noticecatlist();
            ncl.c = GetCat(catid);
            ncl.oldlv = oldlv;
            ncl.newlv = GetCatSave(catid).lv;
            // An old level of 0 means the cat was just adopted, so the notice is not marked as a
            // level-up.
            ncl.levelup = oldlv != 0;
            NoticePanel.GetInstance().noticeList.Add(ncl);
        }
    }
}
