using App.Effects;
using App.Effects.Handles;
using App.Effects.Management;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("engine")]
    public class EffectManagerTests
    {
        // Job "Fight a turn-based battle" (skill effects on actors): an effect follows its actor, expires after its lifetime and is destroyed on the next update.
        [Fact]
        public void AttachedEffectFollowsExpiresAndIsDestroyed()
        {
            PlayerLoop.ClearScene();
            var actor = new GameObject("actor");
            actor.transform.position = new Vector3(1, 0, 0);
            var manager = new EffectManager();
            EffectHandle effect = manager.SpawnEffect(new EffectSpawnInfo
            {
                parent = actor.transform,
                followParent = true,
                localOffset = new Vector3(0, 1, 0),
                lifetime = 0.25f,
            });
            GameObject instance = effect.GetGameObject();
            Assert.Equal(new Vector3(1, 1, 0), effect.GetPosition());

            actor.transform.position = new Vector3(5, 0, 0);
            PlayerLoop.RunFrame(0.2f);
            manager.UpdateEffects();
            Assert.Equal(new Vector3(5, 1, 0), effect.GetPosition());

            PlayerLoop.RunFrame(0.2f);
            manager.UpdateEffects(); // life runs out: marked inactive
            PlayerLoop.RunFrame(0.2f);
            Assert.False(instance == null);
            manager.UpdateEffects(); // removed and destroyed at the end of the frame
            PlayerLoop.RunFrame(0.2f);
            Assert.True(instance == null);
        }

        // Rule: an effect with no lifetime lives until its handle is stopped (Stop/Deactivate).
        [Fact]
        public void UnlimitedEffectLivesUntilDeactivated()
        {
            PlayerLoop.ClearScene();
            var manager = new EffectManager();
            EffectHandle effect = manager.SpawnEffect(new EffectSpawnInfo { worldOffset = new Vector3(0, 0, 3) });
            GameObject instance = effect.GetGameObject();
            for (int i = 0; i < 5; i++)
            {
                PlayerLoop.RunFrame(0.3f);
                manager.UpdateEffects();
            }
            Assert.False(instance == null);

            manager.Deactivate(effect);
            manager.UpdateEffects();
            PlayerLoop.RunFrame(0.1f);
            Assert.True(instance == null);
        }

        // Job "Fight a turn-based battle" (state effects on actors): a frozen actor dazed and then no longer dazed keeps its
        // freeze's looping effect.
        [Fact]
        public void TakingOffAStateLeavesTheOtherStatesLoop()
        {
            using (new GameBoot())
            {
                global::Actor.ActorController actor = global::Players.PlayerManager.GetInstance().CreateBattleActor(601, "blank_model");
                Assert.True(GameBoot.RunUntil(() => actor.IsModelReady(), 120), "the model did not load");
                actor.GetModelConfig().m_freezeEffect = State(new GameObject("FreezeLoop"));
                actor.GetModelConfig().m_stunEffect = State(null);
                actor.PlayStateEffect((int)x.Game.BattleActorState.FROZEN);
                actor.PlayStateEffect((int)x.Game.BattleActorState.DAZE);
                actor.StopStateEffect((int)x.Game.BattleActorState.DAZE);
                GameBoot.Frames(3);
                Assert.NotNull(GameObject.Find("FreezeLoop(Clone)"));
            }
        }

        static x.Game.MonoBehavior.SpecialStateData State(GameObject loop)
        {
            var state = new GameObject("State").AddComponent<x.Game.MonoBehavior.SpecialStateData>();
            state.m_stateStartEffect = new x.Game.MonoBehavior.SpecialStateEffectData { data = new x.Game.SkillEffectData() };
            state.m_stateEffect = new x.Game.MonoBehavior.SpecialStateEffectData { data = new x.Game.SkillEffectData { m_effectPrefab = loop } };
            state.m_stateEndEffect = new x.Game.MonoBehavior.SpecialStateEffectData { data = new x.Game.SkillEffectData() };
            return state;
        }
    }
}
