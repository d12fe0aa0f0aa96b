/*
 * Points the cutscene at the main player, forcing battle mode on while the cutscene runs and
 * restoring the earlier mode on exit.
 */
using Actor;
using App.Animation;
using App.Cutscenes.Runtime;
using Players;

namespace App.Cutscenes.Actors {
    public class PlayerActor : CutsceneActor {
        // Fields
        private bool wasBattleMode;

        // Methods

        public PlayerActor() {
        }

        public override void OnEnter(CutsceneRunner runner) {
            ActorAnimator animator = PlayerManager.GetInstance().MainPlayer.GetAnimation();
            // A riding player is left alone, and its old mode is not recorded.
            if (animator.CurrentAnimMode != ActorAnimator.AnimMode.Ride) {
                this.wasBattleMode = animator.IsBattleMode;
                PlayerManager.GetInstance().MainPlayer.GetAnimation().SetBattleMode(true);
            }
        }

        public override void OnExit() {
            base.OnExit();
            ActorAnimator animator = PlayerManager.GetInstance().MainPlayer.GetAnimation();
            // The ride check is made again at exit, so if the player was riding at entry,
            // wasBattleMode still holds its default or an older value.
            if (animator.CurrentAnimMode != ActorAnimator.AnimMode.Ride) {
                PlayerManager.GetInstance().MainPlayer.GetAnimation().SetBattleMode(this.wasBattleMode);
            }
        }

        public override ActorController Target() {
            return PlayerManager.GetInstance().MainPlayer;
        }
    }
}
