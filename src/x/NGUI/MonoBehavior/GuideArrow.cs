using UnityEngine;

namespace x.NGUI.MonoBehavior
{
    /// <summary>
    /// A tutorial arrow with a hint text. It points from where it stands at a target point
    /// (SetTargetPos, SetImageTargetPos) and nods towards it, or it stands over an actor and
    /// follows it (SetTargetActor). With m_autoHide the arrow removes itself at the player's next
    /// touch; otherwise, or with m_mustShow, its owner removes it.
    /// </summary>
    public class GuideArrow : UnityEngine.MonoBehaviour
    {
        // Atlas, sprite and font are chosen: the quest arrow of the common atlas and the normal font.
        private const string ArrowAtlas = "Common";
        private const string ArrowSprite = "renwuzhiyinjiantou";
        private const string TextFont = "font-normal";
        // How far the arrow nods towards its target, in UI units, and how fast (radians a second).
        private const float NodDistance = 10f;
        private const float NodSpeed = 6f;

        public bool m_autoHide = true;
        public bool m_mustShow;

        private UISprite m_arrow;
        private UILabel m_label;
        private Vector3 m_targetPos;
        private Vector3 m_direction = Vector3.down;
        private Actor.ActorController m_targetActor;
        private float m_time;
        private bool m_shownOneFrame;

        public string Text
        {
            get
            {
                return m_label != null ? m_label.text : null;
            }
            set
            {
                EnsureWidgets();
                m_label.text = value;
                m_label.enabled = !string.IsNullOrEmpty(value);
            }
        }

        private void Awake()
        {
            EnsureWidgets();
        }

        private void EnsureWidgets()
        {
            if (m_arrow != null)
            {
                return;
            }
            m_arrow = UiFactories.WidgetFactory.CreateSprite("ArrowImage", ArrowAtlas, ArrowSprite, gameObject);
            m_label = UiFactories.WidgetFactory.CreateLabel("ArrowText", TextFont, gameObject);
            m_label.pivot = UIWidget.Pivot.Center;
        }

        /// <summary>
        /// The point (in the parent's space) the arrow points at from where it stands; when both
        /// are the same the arrow points down at it.
        /// </summary>
        public void SetTargetPos(int x, int y)
        {
            m_targetActor = null;
            m_targetPos = new Vector3(x, y, 0f);
            UpdateDirection();
        }

        /// <summary>
        /// Points at the middle of an image whose left edge is at x and that is width wide.
        /// </summary>
        public void SetImageTargetPos(int x, int y, int width)
        {
            SetTargetPos(x + width / 2, y);
        }

        public void SetDepth(int depth)
        {
            EnsureWidgets();
            m_arrow.depth = depth;
            m_label.depth = depth + 1;
        }

        /// <summary>
        /// Stands over the actor's top socket and follows it; the arrow points down at the actor.
        /// </summary>
        public void SetTargetActor(Actor.ActorController actor)
        {
            m_targetActor = actor;
            m_direction = Vector3.down;
            FollowActor();
        }

        /// <summary>
        /// Turns the arrow image by angle degrees in its plane and flip degrees about its upright
        /// axis (180 mirrors it).
        /// </summary>
        public void SpriteTurnOver(float angle, float flip)
        {
            EnsureWidgets();
            m_arrow.transform.localEulerAngles = new Vector3(0f, flip, angle);
        }

        private void UpdateDirection()
        {
            Vector3 offset = m_targetPos - transform.localPosition;
            offset.z = 0f;
            m_direction = offset.sqrMagnitude > 0.01f ? offset.normalized : Vector3.down;
        }

        private void FollowActor()
        {
            if (m_targetActor == null || m_targetActor.GetRootObject() == null)
            {
                return;
            }
            Vector3 top = m_targetActor.FindSocket("FX_Top").transform.position;
            Vector3 position = Gui.GuiManager.WorldToUi(top);
            position.z = 0f;
            transform.localPosition = position;
            m_targetPos = position;
        }

        private void Update()
        {
            if (m_autoHide && !m_mustShow && m_shownOneFrame && (UnityEngine.Input.GetMouseButtonDown(0) || UnityEngine.Input.touchCount > 0))
            {
                Destroy(gameObject);
                return;
            }
            m_shownOneFrame = true;
            m_time += UnityEngine.Time.deltaTime;
            if (m_arrow != null)
            {
                m_arrow.transform.localPosition = m_direction * (NodDistance * (1f + Mathf.Sin(m_time * NodSpeed)) * 0.5f);
            }
        }

        private void LateUpdate()
        {
            FollowActor();
        }
    }
}
