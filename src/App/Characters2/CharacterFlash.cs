/*
 * Drives color and shader effects on a character's materials. A model-change event collects the
 * materials of every mesh and skinned-mesh renderer under the actor's root, and the flash, fade
 * and change effects then write to that list. The flash is a two-phase tween stepped by
 * UpdateFlash once per frame. The fade and change effects run as coroutines on the task manager,
 * and their handles are kept so they can be stopped when the actor is destroyed. The three mask
 * textures come from one asset loaded in the constructor.
 */
using App;
using global::App.ColorTweening;
using UnityEngine;
using TaskRuntime;
using global::x.Game;
using global::x.Game.MonoBehavior;
using System.Collections;
using System.Collections.Generic;

namespace App.Characters2
{
    public class CharacterFlash : AbstractModels.ModelBase
    {
        /// <summary>
        /// Flash1 ramps up to the target color, Flash2 ramps back to clear, and None makes
        /// UpdateFlash do nothing.
        /// </summary>
        enum FlashState
        {
            Flash1,
            Flash2,
            None
        }
        private Actor.ActorController actor;
        /// <summary>
        /// Filled by OnModelChanged and null until the first model change; UpdateFlash skips its
        /// work while this is null or empty.
        /// </summary>
        private List<Material> materials;
        /// <summary>
        /// Tween for the current flash phase, rebuilt when Flash1 ends.
        /// </summary>
        private EasingTween flashTween;
        /// <summary>
        /// Seconds into the current flash phase, reset to zero at the phase switch.
        /// </summary>
        private float flashTimer;
        private float flashDuration;
        private Color flashColor;
        private FlashState flashState;
        private TaskHandle fadeTask;
        private TaskHandle changeTaskA;
        private TaskHandle changeTaskB;
        private TaskHandle characterTask;
        private Texture2D fadeMask;
        private Texture2D changeMaskA;
        private Texture2D changeMaskB;

        public CharacterFlash(Actor.ActorController owner)
        {
            actor = owner;
            owner.ModelChanged += new Actor.ModelChangedHandler(OnModelChanged);
            flashState = FlashState.None;
            // The asset's object array is read by position: slot 0 is the fade mask, and slots 1
            // and 2 are the two change masks.
            EngineObjectReference reference = GameGlobals.GetInstance().GetResourceManager().GetComponentFromAsset<EngineObjectReference>("Comm/FadeTexture");
            fadeMask = reference.m_object[0] as Texture2D;
            changeMaskA = reference.m_object[1] as Texture2D;
            changeMaskB = reference.m_object[2] as Texture2D;
            actor.Destroyed += new Actor.ActorDestroyedHandler(OnDestroyed);
        }
        /// <summary>
        /// Stops each coroutine handle still held, so none keeps writing to the materials after the
        /// actor is gone.
        /// </summary>
        private void OnDestroyed(Actor.ActorController owner)
        {
            if (characterTask != null)
            {
                TaskManager.Instance().StopTask(characterTask, null);
            }
            if (changeTaskA != null)
            {
                TaskManager.Instance().StopTask(changeTaskA, null);
            }
            if (fadeTask != null)
            {
                TaskManager.Instance().StopTask(fadeTask, null);
            }
            if (changeTaskB != null)
            {
                TaskManager.Instance().StopTask(changeTaskB, null);
            }
        }
        /// <summary>
        /// Rebuilds the list from scratch, so materials of the previous model are dropped. The type
        /// argument is not read.
        /// </summary>
        private void OnModelChanged(ModelType type)
        {
            materials = new List<Material>();
            Renderer[] componentsInChildren = actor.GetRootObject().GetComponentsInChildren<Renderer>();
            foreach (Renderer r in componentsInChildren)
            {
                if (r is MeshRenderer || r is SkinnedMeshRenderer)
                {
                    // Renderer.materials returns this renderer's own material instances, so shader
                    // and color changes stay on this actor.
                    materials.AddRange(r.materials);
                }
            }
        }
        /// <summary>
        /// Only sets up state; the colors change when UpdateFlash runs each frame. Calling this
        /// again restarts from Flash1 with a clear start color.
        /// </summary>
        public void StartFlash(Color targetColor, float duration)
        {
            flashTween = new EasingTween(new Color(0, 0, 0, 0), targetColor, duration, EasingType.QuadraticOut);
            flashTimer = 0;
            flashDuration = duration;
            flashColor = targetColor;
            flashState = FlashState.Flash1;
        }

        /// <summary>
        /// Stops the change coroutines before the fade starts, so they don't swap the shader back
        /// under it. A handle is stopped only when it is non-null and its check method returns
        /// false.
        /// </summary>
        public void StartFade(float duration, Color color)
        {
            if (changeTaskA != null && !changeTaskA.__n37f32c1df4678b7211424bea())
            {
                GameGlobals.GetInstance().TaskManager.StopTask(changeTaskA, null);
            }
            if (changeTaskB != null && !changeTaskB.__n37f32c1df4678b7211424bea())
            {
                GameGlobals.GetInstance().TaskManager.StopTask(changeTaskB, null);
            }
            fadeTask = GameGlobals.GetInstance().TaskManager.StartCoroutine(FadeRoutine(duration, color), 0u);
        }
        public void StartCharacter()
        {
            characterTask = GameGlobals.GetInstance().TaskManager.StartCoroutine(CharacterChangeRoutine(new Color(255f, 255f, 255f, 0f), null, "Character1"), 0u);
        }
        public void StartChangeA(float duration, Color color)
        {
            changeTaskA = GameGlobals.GetInstance().TaskManager.StartCoroutine(CharacterChangeRoutine(color, changeMaskA, "CharacterChange01"), 0u);
        }
        public void StartChangeB(float duration, Color color)
        {
            changeTaskB = GameGlobals.GetInstance().TaskManager.StartCoroutine(CharacterChangeRoutine(color, changeMaskB, "CharacterChange01"), 0u);
        }
        /// <summary>
        /// Swaps the shader and sets the mask when one is given, waits about 0.23 seconds of frame
        /// time, then writes the color. A null texture leaves each material's current _Mask in
        /// place.
        /// </summary>
        private IEnumerator CharacterChangeRoutine(Color color, Texture2D targetTex, string shader)
        {
            foreach (Material material in materials)
            {
                material.shader = Shader.Find("xml/" + shader);
                if (targetTex != null)
                {
                    material.SetTexture("_Mask", targetTex);
                }
            }
            // Counts down by frame time, so at 60 fps the color is written after about 14 frames.
            float timer = 0.23f;
            while (timer > 0)
            {
                timer -= Time.deltaTime;
                yield return null;
            }
            foreach (Material material in materials)
            {
                material.SetColor("_Color", color);
            }
        }
        private IEnumerator FadeRoutine(float duration, Color color)
        {
            foreach (Material material in materials)
            {
                material.shader = Shader.Find("xml/FadeEffect");
                material.SetTexture("_Mask", fadeMask);
            }
            // Tweens from the given color to the same color with zero alpha, for example from
            // (1,0,0,1) to (1,0,0,0).
            EasingTween fadeTween = new EasingTween(color, new Color(color.r, color.g, color.b, 0), duration, EasingType.Default);
            float elapsed = 0;
            Color currentColor;
            // The last sampled elapsed value can fall short of duration, so the loop below forces
            // the final value.
            while (elapsed < duration)
            {
                currentColor = fadeTween.Evaluate(elapsed);
                foreach (Material item in materials)
                {
                    item.SetColor("_Color", currentColor);
                }
                elapsed += Time.deltaTime;
                yield return null;
            }
            foreach (Material material in materials)
            {
                material.SetColor("_Color", new Color(0, 0, 0, 0));
            }
            yield return null;
        }
        /// <summary>
        /// Must be called once per frame. With a duration of 0.5, Flash1 tweens from clear to the
        /// target over 0.5 seconds. On the frame the timer reaches 0.5, it is clamped, the full
        /// target is applied, and Flash2 starts with a QuarticIn tween back to clear and the timer
        /// reset. Flash2 ends the same way and sets None, so the whole flash lasts about one
        /// second.
        /// </summary>
        public void UpdateFlash()
        {
            if (flashState != FlashState.None && materials != null && materials.Count > 0)
            {
                bool finished = false;
                // Clamping makes the last frame of each phase sample exactly the end of its tween.
                if (flashTimer >= flashDuration)
                {
                    flashTimer = flashDuration;
                    finished = true;
                }
                if (flashState == FlashState.Flash1 || flashState == FlashState.Flash2)
                {
                    Color currentFadeColor = flashTween.Evaluate(flashTimer);
                    foreach (Material item in materials)
                    {
                        item.color = currentFadeColor;
                    }
                    if (finished)
                    {
                        if (flashState == FlashState.Flash1)
                        {
                            flashTween = new EasingTween(flashColor, new Color(0, 0, 0, 0), flashDuration, EasingType.QuarticIn);
                            flashState = FlashState.Flash2;
                            flashTimer = 0;
                        }
                        else
                        {
                            flashState = FlashState.None;
                        }
                    }
                }

                // This also runs after the phase switch, so Flash2 starts one frame's time in
                // rather than at zero.
                flashTimer += Time.deltaTime;
            }
        }
    }
}
