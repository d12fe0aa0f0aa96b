/*
 * Holds the registered camera states and tracks which one is active. When switching, it calls Exit
 * on the old state and Enter on the new one, and it forwards per-frame updates only to the active
 * state.
 */
using UnityEngine;
using System.Collections.Generic;
using App.Camera.States;

namespace App.Camera.Control
{
    public class CameraStateMachine
    {
        public x.Game.CameraState CurrentState;
        List<CameraStateBase> states;
        CameraStateBase activeState;
        public CameraStateMachine()
        {
            states = new List<CameraStateBase>();
        }

        public void Register(CameraStateBase cameraAnimProc)
        {
            states.Add(cameraAnimProc);
        }

        public void UpdateActive()
        {
            if (null != activeState)
            {
                activeState.Update();
            } 
        }

        public CameraStateBase FindState(x.Game.CameraState state)
        {
            // Linear search; if several states share a State value, the first one registered wins.
            foreach (var proc in states)
            {
                if (proc.State == state)
                {
                    return proc;
                }
            }
            return null;
        }

        public void ChangeState(x.Game.CameraState state)
        {
            // CurrentState is set before the lookup, so it changes even when no registered state
            // matches. In that case the old state has already been exited but stays active.
            CurrentState = state;
            CameraStateBase currCameraAnimProc = GetActiveState();
            if (null != currCameraAnimProc)
            {
                currCameraAnimProc.Exit();
            }

            var newState = FindState(state);
            if (null != newState)
            {
                activeState = newState;
                activeState.Enter();
            }
        }

        /// <summary>
        /// Switches to the given instance without a lookup and leaves CurrentState unchanged. The
        /// argument must not be null, since Enter is called on it.
        /// </summary>
        public void SwitchTo(CameraStateBase cameraAnimProc)
        {
            CameraStateBase currCameraAnimProc = GetActiveState();
            if (null != currCameraAnimProc)
            {
                currCameraAnimProc.Exit();
            }

            activeState = cameraAnimProc;
            activeState.Enter();
        }

        public CameraStateBase GetActiveState()
        {
            return activeState;
        }
    }
}
