/*
 * Wraps a CardData record and loads its skill prefab component from the resource manager, with the
 * asset path chosen by the record's title and a sex value.
 */
using ItemWrappers;

namespace App.SkillPrefabs
{
    public class SkillDataRecord : ItemWrappers.ItemRef<Game.Cards.CardData>
    {
        public SkillDataRecord(Game.Cards.CardData card) : base(card)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();

            return;
        }
        public x.Game.SkillData_Regular LoadPrefabFromContext(Actor.ActorController actor)
        {
            int sex = actor.GetActorInfo().Sex;
            // The path is SkillPrefabs/ followed by the record title adjusted by ApplySex for the
            // actor's sex. LoadPrefabById builds the same path from a sex value passed in
            // directly.
            string path = "SkillPrefabs/" + global::Config.GameConstants2.ApplySex(Value.GetTitle(), sex);
            return App.Assets.ResourceManager.GetInstance().GetComponentFromAsset<x.Game.SkillData_Regular>(path);
        }
        public x.Game.SkillData_Regular LoadPrefabById(int sexId)
        {
            int sex = sexId;
            string path = "SkillPrefabs/" + global::Config.GameConstants2.ApplySex(Value.GetTitle(), sex);
            return App.Assets.ResourceManager.GetInstance().GetComponentFromAsset<x.Game.SkillData_Regular>(path);
        }
    }
}
