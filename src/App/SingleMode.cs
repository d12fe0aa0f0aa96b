using Actor;
using UnityEngine;

namespace App
{
    /// <summary>
    /// The single-player opening as GameGlobals holds it: the DoingOpeningManager flow, under the
    /// names the rest of the program calls it by. Single mode is active while the opening runs.
    /// </summary>
    public class SingleMode : Game.Opening.DoingOpeningManager
    {
        /// <summary>True while the opening runs.</summary>
        public bool IsOpening
        {
            get { return isOpening; }
        }

        /// <summary>The effect marking where the player was sent; removed when the player arrives.</summary>
        public GameObject PendingEffect
        {
            get { return pendingEffect; }
        }

        /// <summary>The looping click effect placed by the spawn routine.</summary>
        public GameObject ClickEffect
        {
            get { return clickEffect; }
        }

        public bool IsActive
        {
            get { return isOpening; }
        }

        public bool IsEnabled
        {
            get { return isOpening; }
        }

        /// <summary>During the opening the player plays the monkey king model.</summary>
        public bool IsWukongMode
        {
            get { return isOpening; }
        }

        /// <summary>The actor the player controls in the opening: the main player.</summary>
        public ActorController PlayerActor
        {
            get { return GameGlobals.Instance().GetActorManager().MainPlayer; }
        }

        /// <summary>After the opening battle the flow continues with the spawn cutscene.</summary>
        public void OnBattleExited()
        {
            RunSpawnRoutine();
        }

        /// <summary>Runs single mode again from its start (debug panel).</summary>
        public void StartBattleBack()
        {
            StartOpening();
        }
    }
}
