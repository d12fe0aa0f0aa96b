using UnityEngine;

namespace App.Effects.Handles
{
    /// <summary>
    /// Handles are returned by the effect manager; Stop only flags the effect, and the manager
    /// destroys it on its next update.
    /// </summary>
    public abstract class EffectHandle : AbstractModels.ModelBase
    {
        /* attached effect GetPosition and SetPosition */
        public abstract Vector3 GetPosition();
        public abstract void SetPosition(Vector3 _pos);

        /* attached effect GetRotation and SetRotation */
        public abstract Quaternion GetRotation();
        public abstract void SetRotation(Quaternion _quat);

        /* get attached effect gameobject */
        public abstract GameObject GetGameObject();


        /* stop the attached effect so that it gets removed */
        public abstract void Stop();
    }
}
