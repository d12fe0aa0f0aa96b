/*
 * Component whose only method, Awake, is empty, so it does nothing.
 */
using UnityEngine;

namespace x.Game.MonoBehavior
{
    class Trigger : MonoBehaviour
    {
        void Awake()
        {   
        }
    }
}
