/*
 * Fills in the data lookups of the Registry2 base class. Each override takes an id, resolves the
 * global instance and its data manager anew on every call, and fetches the item for that id from
 * the matching table: player states, progress records, characters, heroes, weapons or cards. It
 * then returns the item's Data directly, with no caching and no check of the item GetItem hands
 * back.
 */
using Gameplay2;
using App.Progress;
using App.Characters3;
using GameData;
using Game.Weapons;
using Game.Cards;
using App.Registry;
using x.Game;

class DataRegistry : Registry2
{
    protected override PlayerState GetPlayerState(int id)
    {
        return App.GameGlobals.GetInstance().
            GetDataManager().GetPlayerStateTable().GetItem(id).Data;
    }

    protected override ProgressRecord GetProgressRecord(int id)
    {
        return App.GameGlobals.GetInstance().
            GetDataManager().GetProgressTable().GetItem(id).Data;
    }

    protected override Character GetCharacter(int id)
    {
        return App.GameGlobals.GetInstance().
            GetDataManager().GetCharacterTable().GetItem(id).Data;
    }

    protected override HeroData GetHeroData(int id)
    {
        return App.GameGlobals.GetInstance().
            GetDataManager().GetHeroTable().GetItem(id).Data;
    }

    protected override WeaponData GetWeaponData(int id)
    {
        return App.GameGlobals.GetInstance().
            GetDataManager().GetWeaponTable().GetItem(id).Data;
    }

    protected override CardData GetCardData(int id)
    {
        return App.GameGlobals.GetInstance().
            GetDataManager().GetCardTable().GetItem(id).Data;
    }
}
