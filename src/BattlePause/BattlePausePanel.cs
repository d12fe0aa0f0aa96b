/*
 * Shows the battle pause window. Continuing unpauses the battle and releases the window. Leaving
 * runs a coroutine that asks for confirmation, unpauses, submits a manual exit command, waits
 * until no battle is current, sends a request and releases the window. The message box callbacks
 * set a local state that the coroutine polls.
 */
using System.Collections;
using global::Controls;
using TaskRuntime;
using App;
using App.Attributes;
using App.Battle;
using App.Localization;
using Game.Client;
using Game.MessageBox;
using Ui;
namespace BattlePause
{
    [Name("UIBattlePause")]
    internal class BattlePausePanel : BaseWindow
    {
        /// <summary>
        /// Handler for the continue button: the battle is unpaused before the window is released.
        /// </summary>
        public void ContinueBattle(StateButton btn)
        {
            BattleManager.Instance().SetPaused(false);
            this.Release();
        }
        public void LevelBattle(StateButton btn)
        {
            // The leave flow runs as a task manager coroutine because it must wait across steps,
            // first for the player's answer and then for the battle to end.
            TaskManager.Instance().StartCoroutine(this.LevelBattlePlayer(), 0u);
        }
        private IEnumerator LevelBattlePlayer()
        {
            // -1 means no answer yet. The positive callback sets 0 (leave); the negative and the
            // third callback both set 1 (stay).
            int state = -1;
            TextLocalizer localization = GameGlobals.Instance().GetDataManager().GetLocalizer();
            // A different prompt is shown while battles (monsters or bosses) remain than when the
            // dungeon is cleared.
            if (GameGlobals.Instance().Dungeon.HasActiveBattles())
            {
                GameGlobals.Instance().GetGuiManager().OpenMessageBox(localization.Localize("renwu-tuichufuben"), MessageBox2.ButtonType.PositiveNegativeButton,
                    () => { state = 0; },
                    () => { state = 1; },
                    () => { state = 1; });
            }
            else
            {
                GameGlobals.Instance().GetGuiManager().OpenMessageBox(localization.Localize("renwu-tuichufubenweidaguai"), MessageBox2.ButtonType.PositiveNegativeButton,
                    () => { state = 0; },
                    () => { state = 1; },
                    () => { state = 1; });
            }
            // Polls once per step until one of the message box callbacks runs; with no answer the
            // coroutine keeps waiting.
            while (state == -1)
            {
                yield return null;
            }
            if (state == 1)
            {
                // Staying leaves the window open and the battle still paused.
                yield break;
            }
            BattleManager battleManager = BattleManager.Instance();
            // The battle paused by this window is resumed first: a paused battle never plays to its end.
            battleManager.SetPaused(false);
            // The exit goes to the battle manager as a command flagged as exit and manual, not as
            // a direct end of the battle.
            BattleEvent exitRequest = new BattleEvent();
            exitRequest.IsExit = true;
            exitRequest.IsManual = true;
            battleManager.SubmitCommand(exitRequest);
            // The request and Release below run only after the battle manager reports no current
            // battle, so the exit command has been processed first.
            while (BattleManager.Instance().CurrentBattle() != null)
            {
                yield return null;
            }
            RequestSender.GetInstance().SendStateOnlyRequestD();
            this.Release();
        }
    }
}
