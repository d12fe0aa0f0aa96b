/*
 * Runs a scripted tutorial battle. OnBattleSetup pauses the battle and starts RunTutorial as a
 * coroutine, which teaches skills 1001 to 1004 one at a time. Each step shows a hint arrow and red
 * loops on target cells, unlocks that one skill, and waits. Every wait polls the shared flag next
 * once per frame, and a callback installed just before the wait sets it. EnergyChanged resumes the
 * battle, while UnitTurnStarted or RoundStarted pauses it again. After each wait, its callback is
 * cleared and the hint objects are destroyed.
 */
using System;
using UnityEngine;
using x.Game;
using App;
using App.Battle.Guide;
using App.Story;
using App.Story.Models;
using Client.Utilities;
using Phases.Waits;
using System.Collections;
using System.Collections.Generic;

namespace App.Tutorials
{
    class TutorialBattleScene : BattleGuideBase
    {
        public override void OnBattleSetup(BattleCore.BattleContext context)
        {
            base.OnBattleSetup(context);
            GameGlobals.Instance().GetBattleManager().SetPaused(true);

            // The coroutine drives pausing itself; the battle stays paused until the first
            // EnergyChanged callback.
            TaskRuntime.TaskManager.Instance().StartCoroutine(RunTutorial(), 0);
        }
        IEnumerator RunTutorial()
        {
            // All four skills start locked so that only the skill being taught is opened later.
            SkillViewModelsById[1001].IsLocked = true;
            SkillViewModelsById[1002].IsLocked = true;
            SkillViewModelsById[1003].IsLocked = true;
            SkillViewModelsById[1004].IsLocked = true;

            // Shared by every callback below. It must be reset to false before each wait, or the
            // loop would exit at once with the value left by the previous step.
            bool next = false;

            //开场对话
            //加速、全体攻击、AOE
            string image = "NPCPic/taishanglaojun";

            // The talk view's data context gets the name of unit 1001 as PlayerName, the NPC
            // image, and the intro text.
            var dialog = GameGlobals.Instance().GetGuiManager().ShowStoryTalk(false) as StoryTalkView;
            (dialog.DataContext as StoryTalkViewModel).PlayerName = FindUnitById(1001).Name;
            (dialog.DataContext as StoryTalkViewModel).NpcImage = image;
            (dialog.DataContext as StoryTalkViewModel).Information = GameGlobals.Instance().GetDataManager().GetTextTable().GetText("zhandouzhiyin-16");
            // The opening dialog ends the first wait through its talkCondition callback.
            dialog.talkCondition = (self) => { next = true; return true; };

            while (next == false)
            {
                yield return null;
            }
            dialog = null;
            // After the dialog, all four skills are also made non-interactable; each step
            // re-enables only its own skill with IsLocked and SetInteractable.
            SkillViewModelsById[1001].SetInteractable(false);
            SkillViewModelsById[1002].SetInteractable(false);
            SkillViewModelsById[1003].SetInteractable(false);
            SkillViewModelsById[1004].SetInteractable(false);

            //加速
            Vector3 screenPos = GameHelpers.GetUiScaledPosition(SkillItemsById[1001].GameObject);
            // The arrow sits 60 units below the skill button's UI-scaled position.
            GameObject hint = CreateGuideArrowAtPosition(GameGlobals.Instance().GetDataManager().GetTextTable().GetText("zhandouzhiyin-17"), (int)screenPos.x, (int)screenPos.y - 60, 128);
            GameObject loop1 = CreateRedLoopAtCell(x.Game.BattleField.Side.Defender, x.Game.BattleField.Position.L3);
            GameObject loop2 = CreateRedLoopAtCell(x.Game.BattleField.Side.Defender, x.Game.BattleField.Position.M3);
            GameObject loop3 = CreateRedLoopAtCell(x.Game.BattleField.Side.Defender, x.Game.BattleField.Position.R3);
            SkillViewModelsById[1001].IsLocked = false;
            SkillViewModelsById[1001].SetInteractable(true);
            // The position argument is ignored; any energy change after the unlock resumes the
            // battle and ends the wait.
            EnergyChanged = (position) => {
                GameGlobals.Instance().GetBattleManager().SetPaused(false);
                next = true;
                return;
            };
            // next is still true from the dialog wait, so it is cleared after installing the
            // callback.
            next = false;
            while (next == false)
            {
                yield return null;
            }
            // Cleared before the next step, so later energy changes neither resume the battle nor
            // set next.
            EnergyChanged = null;
            UnityEngine.Object.Destroy(hint);
            UnityEngine.Object.Destroy(loop1);
            UnityEngine.Object.Destroy(loop2);
            UnityEngine.Object.Destroy(loop3);

            //全体攻击
            UnitTurnStarted = (unit, skillId) => {
                GameGlobals.Instance().GetBattleManager().SetPaused(true);
                next = true;
                return;
            };
            // The UnitTurnStarted callback above pauses at the next unit turn, so the following
            // hint is shown on a stopped battle; unit and skillId are ignored.
            next = false;
            while (next == false)
            {
                yield return null;
            }
            UnitTurnStarted = null;

            screenPos = GameHelpers.GetUiScaledPosition(SkillItemsById[1002].GameObject);
            hint = CreateGuideArrowAtPosition(GameGlobals.Instance().GetDataManager().GetTextTable().GetText("zhandouzhiyin-18"), (int)screenPos.x, (int)screenPos.y - 60, 128);
            loop1 = CreateRedLoopAtCell(x.Game.BattleField.Side.Defender, x.Game.BattleField.Position.L1);
            loop2 = CreateRedLoopAtCell(x.Game.BattleField.Side.Defender, x.Game.BattleField.Position.M1);
            loop3 = CreateRedLoopAtCell(x.Game.BattleField.Side.Defender, x.Game.BattleField.Position.R1);
            // This step marks five defender cells, so two more loop objects are created and
            // destroyed along with the rest.
            GameObject loop4 = CreateRedLoopAtCell(x.Game.BattleField.Side.Defender, x.Game.BattleField.Position.L2);
            GameObject loop5 = CreateRedLoopAtCell(x.Game.BattleField.Side.Defender, x.Game.BattleField.Position.M2R);
            SkillViewModelsById[1002].IsLocked = false;
            SkillViewModelsById[1002].SetInteractable(true);
            EnergyChanged = (position) =>
            {
                GameGlobals.Instance().GetBattleManager().SetPaused(false);
                next = true;
                return;
            };
            next = false;
            while (next == false)
            {
                yield return null;
            }
            EnergyChanged = null;
            UnityEngine.Object.Destroy(hint);
            UnityEngine.Object.Destroy(loop1);
            UnityEngine.Object.Destroy(loop2);
            UnityEngine.Object.Destroy(loop3);
            UnityEngine.Object.Destroy(loop4);
            UnityEngine.Object.Destroy(loop5);

            //AOE
            UnitTurnStarted = (unit, skillId) => {
                GameGlobals.Instance().GetBattleManager().SetPaused(true);
                next = true;
                return; };
            next = false;
            while (next == false)
            {
                yield return null;
            }
            UnitTurnStarted = null;
            screenPos = GameHelpers.GetUiScaledPosition(SkillItemsById[1003].GameObject);
            // From here the arrow's last argument is 0 instead of the 128 used in the first two
            // steps.
            hint = CreateGuideArrowAtPosition(GameGlobals.Instance().GetDataManager().GetTextTable().GetText("zhandouzhiyin-19"), (int)screenPos.x, (int)screenPos.y - 60, 0);
            loop1 = CreateRedLoopAtCell(x.Game.BattleField.Side.Defender, x.Game.BattleField.Position.R1);
            loop2 = CreateRedLoopAtCell(x.Game.BattleField.Side.Defender, x.Game.BattleField.Position.M2R);
            loop3 = CreateRedLoopAtCell(x.Game.BattleField.Side.Defender, x.Game.BattleField.Position.R3);
            SkillViewModelsById[1003].IsLocked = false;
            SkillViewModelsById[1003].SetInteractable(true);
            EnergyChanged = (position) =>
            {
                GameGlobals.Instance().GetBattleManager().SetPaused(false);
                next = true;
                return;
            };
            next = false;
            while (next == false)
            {
                yield return null;
            }
            EnergyChanged = null;
            UnityEngine.Object.Destroy(hint);
            UnityEngine.Object.Destroy(loop1);
            UnityEngine.Object.Destroy(loop2);
            UnityEngine.Object.Destroy(loop3);

            //怪物
            UnitTurnStarted = (unit, skillId) =>
            {
                GameGlobals.Instance().GetBattleManager().SetPaused(true);
                next = true;
                return;
            };
            next = false;
            while (next == false)
            {
                yield return null;
            }
            UnitTurnStarted = null;
            // No skill is unlocked here. The battle stays paused from the last UnitTurnStarted
            // while the arrow points at defender cell R1.
            hint = CreateGuideArrowAtCell(GameGlobals.Instance().GetDataManager().GetTextTable().GetText("zhandouzhiyin-20"), x.Game.BattleField.Side.Defender, x.Game.BattleField.Position.R1);
            loop1 = CreateRedLoopAtCell(x.Game.BattleField.Side.Defender, x.Game.BattleField.Position.R1);
            loop2 = CreateRedLoopAtCell(x.Game.BattleField.Side.Defender, x.Game.BattleField.Position.M2R);
            loop3 = CreateRedLoopAtCell(x.Game.BattleField.Side.Defender, x.Game.BattleField.Position.R3);
            // Waits two seconds on the factory's time wait, not on next.
            yield return WaitFactory.CreateTimeWait(2f);
            UnityEngine.Object.Destroy(hint);
            UnityEngine.Object.Destroy(loop1);
            UnityEngine.Object.Destroy(loop2);
            UnityEngine.Object.Destroy(loop3);

            screenPos = GameHelpers.GetUiScaledPosition(SkillItemsById[1004].GameObject);
            hint = CreateGuideArrowAtPosition(GameGlobals.Instance().GetDataManager().GetTextTable().GetText("zhandouzhiyin-21"), (int)screenPos.x, (int)screenPos.y - 60, 0);
            // The last skill's loop marks the attacker side's M1 cell rather than defender cells.
            loop1 = CreateRedLoopAtCell(x.Game.BattleField.Side.Attacker, x.Game.BattleField.Position.M1);
            SkillViewModelsById[1004].IsLocked = false;
            SkillViewModelsById[1004].SetInteractable(true);
            EnergyChanged = (position) =>
            {
                GameGlobals.Instance().GetBattleManager().SetPaused(false);
                next = true;
                return;
            };
            next = false;
            while (next == false)
            {
                yield return null;
            }
            EnergyChanged = null;
            UnityEngine.Object.Destroy(hint);
            UnityEngine.Object.Destroy(loop1);

            //自动战斗
            RoundStarted = () => { next = true;
                GameGlobals.Instance().GetBattleManager().SetPaused(true);
                return; };
            // The RoundStarted callback above sets next and pauses at the next round start, so the
            // closing dialog shows on a stopped battle.
            next = false;
            while (next == false)
            {
                yield return null;
            }
            RoundStarted = null;

            // Reset before the closing dialog so that its wait does not exit at once.
            next = false;

            dialog = GameGlobals.Instance().GetGuiManager().ShowStoryTalk(false) as StoryTalkView;
            (dialog.DataContext as StoryTalkViewModel).PlayerName = FindUnitById(1001).Name;
            (dialog.DataContext as StoryTalkViewModel).NpcImage = image;
            (dialog.DataContext as StoryTalkViewModel).Information = GameGlobals.Instance().GetDataManager().GetTextTable().GetText("zhandouzhiyin-22");
            dialog.talkCondition = (self) => { next = true; return true; };
            while (next == false)
            {
                yield return null;
            }
            // After the closing dialog, the battle resumes with EnergyChanged, UnitTurnStarted and
            // RoundStarted all cleared.
            GameGlobals.Instance().GetBattleManager().SetPaused(false);
        }
    }
}
