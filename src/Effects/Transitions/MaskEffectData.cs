using System;

namespace Effects.Transitions
{
    /// <summary>
    /// The settings of one screen or scene mask effect; each kind creates the transition that
    /// plays it (EffectCamera.StartTransition).
    /// </summary>
    [Serializable]
    public abstract class MaskEffectData
    {
        public abstract Effects.Transitions.MaskTransition CreateTransition();
    }
}
