/*
 * Turns NGUI fall-through presses into scene-click broadcasts. Initialize creates a persistent
 * listener object, routes its press callback here, and sets it as UICamera.fallThrough so that
 * touches not caught by UI reach it. A press broadcasts one click at the touch position and arms a
 * one-second timer. While the press is held, Tick counts the timer down and, once it drops below
 * zero, broadcasts a forced click at the last touch position every frame until release.
 */
using UnityEngine;
using x.Game.MonoBehavior;

namespace App.Input
{
    public class InputController : AbstractModels.ModelBase
    {
        bool m_isPressed;
        float m_pressedTime;

        InputListener m_inputListener;

        public void Initialize()
        {
            Debug.Log("Init InputController");

            var obj = new GameObject("InputListener");
            GameObject.DontDestroyOnLoad(obj);
            m_inputListener = obj.AddComponent<InputListener>(); 

            m_inputListener.m_onPressed = OnPressed;
            UICamera.fallThrough = obj; 
        }

        public void Release()
        {
            if (m_inputListener != null)
            {
                GameObject.Destroy(m_inputListener.gameObject);
                m_inputListener = null;
            }
        } 

        void OnPressed(bool isPressed)
        {
            // Presses are ignored while an immediate-mode GUI control owns the pointer.
            if (UnityEngine.GUIUtility.hotControl != 0)
            {
                return;
            }

            if (isPressed)
            {
                var pos = UICamera.currentTouch.pos;
                App.Events.EventBus.Broadcast(global::Messages.MessageKeys.InputClickScene, new global::Models.Move.MoveRecord { position = new Vector3(pos.x, pos.y, 0), removeType = 0 });

                m_pressedTime = 1;
            }
            m_isPressed = isPressed;
        }

        public void Tick()
        {
            // 计算按压时间
            m_pressedTime -= Time.deltaTime;

            if (m_isPressed && m_pressedTime < 0)
            {
                var pos = UICamera.lastTouchPosition;
                App.Events.EventBus.Broadcast(global::Messages.MessageKeys.InputClickScene, new global::Models.Move.MoveRecord { position = new Vector3(pos.x, pos.y, 0), removeType = 0, forceQuit = true });
            }
        }
    }
}
