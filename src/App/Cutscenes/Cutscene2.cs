using System;
using System.Collections;
using System.Collections.Generic;
using App.Cutscenes.Runtime;
using Cutscene.Data;
using Cutscene.Entries;
using UnityEngine;

namespace App.Cutscenes
{
    /// <summary>
    /// One playing cutscene: a runner for each object of its data, all stepped together once a
    /// frame from Prepare on. It is finished when every runner has run its actions (or it was
    /// skipped); the runners' actors are then released. Actions talk to each other through
    /// named events raised and waited for within the cutscene.
    /// </summary>
    public class Cutscene2
    {
        private CutsceneData data;
        private List<CutsceneRunner> runners = new List<CutsceneRunner>();
        private Dictionary<string, Action> handlers = new Dictionary<string, Action>();
        private bool finished;
        private bool skipped;
        private Quaternion cameraRotation;

        public Cutscene2(CutsceneData data)
        {
            this.data = data;
        }

        /// <summary>The main camera's rotation when the cutscene started.</summary>
        public Quaternion CameraRotation
        {
            get { return cameraRotation; }
        }

        public bool IsFinished
        {
            get { return finished; }
        }

        /// <summary>True when a battle follows the cutscene (it is played before a battle).</summary>
        public bool HasBattleTrigger()
        {
            return data != null && data.TriggerType == App2.Cutscene.CutsceneTriggerType.BeforeBattle;
        }

        /// <summary>Builds a runner for each object and starts playing.</summary>
        public void Prepare()
        {
            cameraRotation = GameGlobals.GetInstance().GetCameraController().MainCamera.transform.rotation;
            if (data != null && data.Entries != null)
            {
                foreach (CutsceneObjectEntry entry in data.Entries)
                {
                    runners.Add(entry.CreateRuntime(this));
                }
            }
            GameGlobals.GetInstance().TaskManager.StartCoroutine(Play(), 0u);
        }

        /// <summary>Ends the cutscene at its next step; the actors are released as on a normal end.</summary>
        public void Skip()
        {
            skipped = true;
        }

        public void RaiseEvent(string name)
        {
            Action handler;
            if (handlers.TryGetValue(name, out handler) && handler != null)
            {
                handler();
            }
        }

        public void Subscribe(string name, Action handler)
        {
            Action current;
            handlers.TryGetValue(name, out current);
            handlers[name] = (Action)Delegate.Combine(current, handler);
        }

        public void Unsubscribe(string name, Action handler)
        {
            Action current;
            if (handlers.TryGetValue(name, out current))
            {
                handlers[name] = (Action)Delegate.Remove(current, handler);
            }
        }

        private IEnumerator Play()
        {
            List<IEnumerator> running = new List<IEnumerator>();
            foreach (CutsceneRunner runner in runners)
            {
                running.Add(runner.Run());
            }
            while (running.Count > 0 && !skipped)
            {
                for (int i = running.Count - 1; i >= 0; i--)
                {
                    if (!running[i].MoveNext())
                    {
                        running.RemoveAt(i);
                    }
                }
                yield return null;
            }
            foreach (CutsceneRunner runner in runners)
            {
                runner.Actor().OnExit();
            }
            finished = true;
        }
    }
}
