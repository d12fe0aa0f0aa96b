/*
 * Creates a cutscene NPC from the object data when the cutscene enters and deletes it on exit;
 * until entry, Target returns null.
 */
using Actor;
using App.Cutscenes.Runtime;
using App.Data.Npc;
using Cutscene.Object.Npc;
using ItemWrappers;

namespace App.Cutscenes.Actors {
    public class SpawnedActor : CutsceneActor {
        // Fields
        private NpcObjectData npcData;
        private ActorController spawned;

        // Methods

        public SpawnedActor(NpcObjectData npcData) {
            this.npcData = npcData;
        }

        public override ActorController Target() {
            return this.spawned;
        }

        public override void OnEnter(CutsceneRunner runner) {
            base.OnEnter(runner);
            // The NPC id selects an entry in the NpcTalk table; the entry's title and name go to
            // the new actor, which is then set to battle mode.
            ItemRef<NpcData> item = GameGlobals.GetInstance().GetDataManager().NpcTalk().GetItem(this.npcData.NpcId);
            this.spawned = GameGlobals.GetInstance().GetActorManager().CreateCutsceneNpc(this.npcData.NpcId, item.Value.GetTitle());
            this.spawned.GetActorInfo().Name = item.Value.Name;
            this.spawned.GetAnimation().SetBattleMode(true);
        }

        public override void OnExit() {
            base.OnExit();
            GameGlobals.GetInstance().GetActorManager().DeleteActor(this.spawned);
        }
    }
}
