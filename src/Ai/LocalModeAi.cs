/*
 * When the watched actor comes into range and no battle is running, OnEnterRange builds a
 * local-mode BattleContext, fills it and hands it to the battle manager. Units come from the actor
 * manager's default set plus three hand-built attacker configs, and Actions gets 100 entries added
 * in pairs. The battle field is the one nearest the watched actor, and the main player is stopped
 * before the battle starts. The constructor only logs, and Attach and Tick add nothing to the base
 * behaviour.
 */
using System.Collections.Generic;
using Game.BotBehavior;
using App;
using App.Battle;
using global::x.Game;
using Actor;
using BattleCore;
using BattleActions;
using Messages2;

namespace Ai
{
    class LocalModeAi : BotBattleWatcher
    {
        /// <summary>
        ///     函数构造
        /// </summary>
        public LocalModeAi()
        {
            UnityEngine.Debug.Log("Create AI1");
        }

        /// <summary>
        ///     函数初始化
        /// </summary>
        public override void Attach(ActorController target)
        {
            base.Attach(target);
        }

        public override void Tick()
        {
            base.Tick();
        }

        /// <summary>
        ///     - Update
        /// </summary>
        protected override void OnEnterRange()
        {
            // Without this guard, entering range again during a fight would start a second battle
            // on top of the current one.
            if (BattleManager.Instance().CurrentBattle() != null)
                return;

			UnityEngine.Debug.Log("touched: "+Actor.ToString());
			
            BattleContext battle = new BattleContext();
			battle.Type=BattleType.LocalMode;
			// Default units go in first, so the three configs built below follow them in Actors.
			battle.Actors.AddRange(GameGlobals.GetInstance().GetActorManager().CreateDefaultBattleUnits());

            // The three configs share template 2000, the model and star 1, and differ in ActorId
            // (1001 to 1003) and Position; only this first one sets Role.
            BattleUnitConfig go=new BattleUnitConfig();
            go.templateId= 2000;
            go.ActorId= 1001;
            go.ModelName= "lym_sc_lingyu10";
            go.Star= 1;
            go.State= BattleActorState.NORMAL;
            go.Role= Actor2.Role.PARTNER;
            go.Side= global::x.Game.BattleField.Side.Attacker;
            go.Position= global::x.Game.BattleField.Position.M1;
            battle.Actors.Add(go);
            
            // A fresh instance is needed each time: changing the one already added would overwrite
            // its values in the list.
            go=new BattleUnitConfig();
            go.templateId= 2000;
            go.ActorId= 1002;
            go.ModelName= "lym_sc_lingyu10";
            go.Star= 1;
            go.State= BattleActorState.NORMAL;
            go.Side= global::x.Game.BattleField.Side.Attacker;
            go.Position= global::x.Game.BattleField.Position.L2;
            battle.Actors.Add(go);
            
            go=new BattleUnitConfig();
            go.templateId= 2000;
            go.ActorId= 1003;
            go.ModelName= "lym_sc_lingyu10";
            go.Star= 1;
            go.State= BattleActorState.NORMAL;
            go.Side= global::x.Game.BattleField.Side.Attacker;
            go.Position= global::x.Game.BattleField.Position.L3;
            battle.Actors.Add(go);

            List<BattleAction> list=new List<BattleAction>();
            // Actions holds this same list, so the entries added below go straight into the
            // battle.
            battle.Actions = list;

            // 50 passes of two entries each give 100 actions, alternating sortOrder 3 and 1001.
            for (int j = 0;j < 50;j++)
            {
                BattleActorData s = new BattleActorData();
                s.sortOrder= 3;
                s.SceneId =   1000;
                s.Enermy_TypeId=new int[]{1001,1002,1003};
                s.Enermy_MapId=new int[]{-10,-10,-10};
                s.Enermy_Attrs=new int[3];
                s.Enermy_State = new BattleActorState[3];
                s.Enermy_IsOrigin = new bool[3];
                s.Enermy_FighterId = new int[3];
                s.Enermy_HeroId = new int[3];
                // ConfigId and HeroId share one array, so a write through either shows in both.
                s.Enermy_ConfigId = s.Enermy_HeroId;
                list.Add(s);
                
                s = new BattleActorData();
                s.sortOrder= 1001;
                s.SceneId =   1000;
                s.Enermy_TypeId=new int[]{1,2,3};
                s.Enermy_MapId=new int[]{-10,-10,-10};
                s.Enermy_Attrs=new int[3];
                s.Enermy_State = new BattleActorState[3];
                s.Enermy_IsOrigin = new bool[3];
                s.Enermy_FighterId = new int[3];
                s.Enermy_HeroId = new int[3];
                s.Enermy_ConfigId = s.Enermy_HeroId;
                list.Add(s);
            }

            battle.Field =
                GameGlobals.GetInstance().GetGameFlow().FindNearestBattleField(Actor.GetTransform().position);

            GameGlobals.GetInstance().GetActorManager().MainPlayer.StopMove();
            
            GameGlobals.GetInstance().GetBattleManager().RunBattle(battle);
        }
    }
}
