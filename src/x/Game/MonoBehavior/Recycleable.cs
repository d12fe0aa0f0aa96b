/*
 * Returns its game object to the config manager's pool under m_key when Recycle is called.
 */
using UnityEngine;
using x.Game;
using App;
using PoolKeys;

namespace x.Game.MonoBehavior
{
    class Recycleable : MonoBehaviour
    {

        public PoolKey m_key;

        public void Recycle()
        {
            GameGlobals.GetInstance().GetConfigManager().ReturnToPool(m_key, gameObject);
        }

    }

}
