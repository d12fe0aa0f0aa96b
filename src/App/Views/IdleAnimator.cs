/*
 * On Awake, sets the integer parameter Idle to 2 on this GameObject's Animator.
 */
using UnityEngine;

namespace App.Views
{
    class IdleAnimator : MonoBehaviour
    {
        void Awake()
        {
            Animator tAnimator = gameObject.GetComponent<Animator>();
            tAnimator.SetInteger("Idle", 2);
        }
    }
}
