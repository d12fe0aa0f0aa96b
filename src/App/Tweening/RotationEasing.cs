using UnityEngine;

namespace App.Tweening
{
    /// <summary>
    /// An eased turn from one rotation to another over a duration (the camera states' rotation
    /// easing): Evaluate gives the rotation at a time since the start.
    /// </summary>
    public class RotationEasing
    {
        private Quaternion from;
        private Quaternion to;
        private App.Tweening.EaseTween fraction;

        public RotationEasing(Quaternion from, Quaternion to, float duration, x.Game.EasingType easingType)
        {
            this.from = from;
            this.to = to;
            this.fraction = new App.Tweening.EaseTween(0f, 1f, duration, easingType);
        }

        /// <summary>The rotation at time; past the duration it stays at the target.</summary>
        public Quaternion Evaluate(float time)
        {
            float t = Mathf.Clamp01(fraction.Evaluate(time));
            return Quaternion.Slerp(from, to, t);
        }
    }
}
