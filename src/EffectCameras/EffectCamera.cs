/*
 * Wraps a camera prefab used as a full-screen mask and runs at most one mask transition on it at a
 * time. The constructor loads and instantiates the prefab so the copy survives scene loads.
 * Callers start transitions through StartTransition, or its aliases Play and PlayEffect, and must
 * call Tick each frame; Tick drives the current transition's Update and stops and drops it once
 * IsDone reports true.
 */
using System;
using UnityEngine;

namespace EffectCameras {
    public class EffectCamera {
        GameObject m_maskCamera;
        Camera m_camera;
        Effects.Transitions.MaskTransition m_currentTransition;

        public EffectCamera(string path) {
            // The asset is loaded from under Comm/, and the next line replaces this field with an
            // instantiated copy, so from then on the field holds the scene object, not the asset.
            m_maskCamera = App.Assets.ResourceManager.GetInstance().Load<GameObject>("Comm/" + path);
            m_maskCamera = UnityEngine.Object.Instantiate(m_maskCamera) as GameObject;
            m_camera = m_maskCamera.GetComponent<Camera>();
            UnityEngine.Object.DontDestroyOnLoad(m_maskCamera);
            m_maskCamera.transform.position = new Vector3(0, 0, 0);
            m_camera.useOcclusionCulling = false;
            m_camera.layerCullSpherical = true;
        }


        public void DestroyCamera() {
            if (m_maskCamera != null) {
                // DestroyImmediate removes the object at once, and clearing the field makes a
                // second call do nothing.
                UnityEngine.Object.DestroyImmediate(m_maskCamera);
                m_maskCamera = null;
            }
        }

        public void Tick() {
            if (m_currentTransition != null) {
                m_currentTransition.Update();
                if (m_currentTransition.IsDone()) {
                    // A finished transition gets null as its successor, unlike one replaced in
                    // StartTransition.
                    m_currentTransition.Stop(null);
                    m_currentTransition = null;
                }
            }
        }

        public Effects.Transitions.MaskTransition StartTransition(Effects.Transitions.MaskEffectData data, float currentTime) {
            Effects.Transitions.MaskTransition nextTransition = data.CreateTransition();
            if (m_currentTransition != null) {
                // The outgoing transition is stopped before the new one is initialized and is
                // handed the new one. The currentTime argument reaches Initialize as its duration
                // parameter.
                m_currentTransition.Stop(nextTransition);
            }
            nextTransition.Initialize(m_maskCamera, currentTime, data);
            m_currentTransition = nextTransition;
            return m_currentTransition;
        }

        public Effects.Transitions.MaskTransition Play(Effects.Transitions.MaskEffectData data, float currentTime) {
            return StartTransition(data, currentTime);
        }

        public Effects.Transitions.MaskTransition PlayEffect(Effects.Transitions.MaskEffectData data, float currentTime) {
            return StartTransition(data, currentTime);
        }

        public Camera Camera {
            get {
                return m_camera;
            }
        }
    }
}
