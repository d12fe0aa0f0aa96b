/*
 * Plays a skill animation on the runner actor's target, chosen by the index in the action data. It
 * ends in the same step and does not wait for the animation to finish.
 */
using System.Collections;
using Actor;
using App.Animation;
using App.Cutscenes.Runtime;
using Cutscene.Action.PlayAnimation;

namespace App.Cutscenes.Actions {
    public class AnimationAction : CutsceneAction {
        // Methods

        public AnimationAction(CutsceneRunner runner, PlayAnimationActionData data) : base(runner, data) {
        }

        public override IEnumerator Run() {
            PlayAnimationActionData animationData = this.actionData as PlayAnimationActionData;
            ActorController target = this.runner.Actor().Target();
            // Actors whose Target is null, such as the base default, skip the animation.
            if (target != null) {
                ActorAnimator animator = target.GetAnimation();
                int animationIndex = animationData.AnimationIndex;
                animator.PlaySkill(animationIndex, new ActorAnimator.SkillCallback(delegate(int skill) { }));
            }
            yield break;
        }
    }
}
