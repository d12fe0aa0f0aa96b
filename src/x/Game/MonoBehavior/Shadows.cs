/*
 * Each frame Update collects visible, non-blank actors near the camera focus, keeps at most 14 and
 * splits them into batches of up to 7. It clones the root shadow mesh as needed and enables one
 * renderer per batch. LateUpdate writes each caster's position and radius term into that batch's
 * material vectors and picks the shader variant matching the batch size. Awake destroys the object
 * when no root ShadowMesh with a MeshRenderer exists.
 */
#region using

using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Actor;
using App;

#endregion

namespace x.Game.MonoBehavior
{
    internal class Shadows : MonoBehaviour
    {
        /// <summary>
        /// Also the number of shader variants, Shadow1 to Shadow7, and of _ShadowSpherePos vectors
        /// one material receives.
        /// </summary>
        private const int MaxShadowPerBatch = 7;


        /// <summary>
        ///     投射阴影之物到相机焦点的最大距离
        /// </summary>
        public float m_maxShadowDistance = 30.0f;


        /// <summary>
        ///     阴影容器
        /// </summary>
        private MeshRenderer m_shadowMesh;


        /// <summary>
        /// Index 0 is the scene's own mesh. Clones are added on demand and never removed; renderers
        /// beyond the batch count are disabled.
        /// </summary>
        private List<MeshRenderer> m_shadowMeshInstances = new List<MeshRenderer>();

        /// <summary>
        ///     为1个进行剔除的物体
        /// </summary>
        private List<ActorController> m_casters = new List<ActorController>();

        /// <summary>
        ///     阴影批次数
        /// </summary>
        private int m_batches;

        /// <summary>
        ///     末批个数
        /// </summary>
        private int m_lastBatch;

        /// <summary>
        ///     预先Find多个Shader
        /// </summary>
        private Shader[] m_shadowShaders = new Shader[MaxShadowPerBatch];

        #region Function

        private void Awake()
        {
            // A leading slash limits the search to root-level objects.
            GameObject _go = GameObject.Find("/ShadowMesh");

            // Shadow
            if (null != _go)
            {
                m_shadowMesh = _go.GetComponent<MeshRenderer>();
            }

            // The return stops the rest of Awake from touching the missing object while the
            // deferred Destroy is pending.
            if (m_shadowMesh == null)
            {
                Destroy(gameObject);
                return;
            }

            var _pos = _go.transform.position;
            // Lifts the mesh 0.01 units above where it was placed.
            _pos.y += 0.01f;
            _go.transform.position = _pos;

            _go.layer = Layers.SceneActorShadow;
            m_shadowMesh.material.shader = Shader.Find("xml/Shadow1");
            m_shadowMeshInstances.Add(m_shadowMesh);

            // Index k holds Shadow(k+1), so a batch of n casters uses index n-1.
            for (int i = 0; i < MaxShadowPerBatch; i++)
            {
                m_shadowShaders[i] = Shader.Find("xml/Shadow" + (i + 1));
            }
        }


        private void OnDestroy()
        {
        }


        private void Update()
        {
            m_casters.Clear();

            var camera = GameGlobals.GetInstance().GetCameraController().MainCamera;
            // The focus is the point in front of the camera at the controller's current distance.
            var camFocus = camera.transform.position + camera.transform.forward * GameGlobals.GetInstance().GetCameraController().GetDistance();

            GameGlobals.GetInstance().GetActorManager().ForEachActor(delegate(ActorController caster)
            {
                if (!caster.IsVisible())
                {
                    return;
                }

                if (caster.IsBlankModelActor())
                {
                    return;
                }

                if ((caster.GetPosition() - camFocus).magnitude < m_maxShadowDistance)
                {
                    m_casters.Add(caster);
                }
            });

            // With zero batches LateUpdate returns at once.
            if (0 == m_casters.Count)
            {
                m_batches = 0;
                m_lastBatch = 0;
                return;
            }

            // 最多2批，不要超过一个vec3的上限
            if (m_casters.Count > 14)
            {
                // Take keeps the first 14 in the order ForEachActor visited them.
                m_casters = m_casters.Take(14).ToList();
            }

            // Example: 10 casters give (9 / 7) + 1 = 2 batches and 10 % 7 = 3 in the last batch;
            // 14 casters give 2 batches and 0.
            m_batches = (m_casters.Count - 1) / MaxShadowPerBatch + 1;
            m_lastBatch = m_casters.Count % MaxShadowPerBatch;

            if (m_batches > m_shadowMeshInstances.Count)
            {
                var _resizeCount = m_batches - m_shadowMeshInstances.Count;
                for (int _resizeIdx = 0; _resizeIdx < _resizeCount; _resizeIdx++)
                {
                    // Instantiate on a component clones its whole GameObject and returns the
                    // matching renderer. Each renderer's material is its own instance, so batches
                    // hold separate vectors.
                    m_shadowMeshInstances.Add(Instantiate(m_shadowMesh) as MeshRenderer);
                }
            }

            for (int i = 0; i < m_shadowMeshInstances.Count; i++)
            {
                m_shadowMeshInstances[i].enabled = (i < m_batches);
            }
        }

        private void LateUpdate()
        {
            if (0 == m_batches)
            {
                return;
            }

            // Every batch but the last is full, so it always uses Shadow7 and indexes casters i*7
            // to i*7+6.
            for (var i = 0; i < m_batches - 1; i++)
            {
                var meshRenderer = m_shadowMeshInstances[i];

                // 组合这批物体到阴影
                meshRenderer.material.shader = m_shadowShaders[MaxShadowPerBatch - 1];

                var idx = i * MaxShadowPerBatch;

                for (var j = 0; j < MaxShadowPerBatch; j++)
                {
                    var caster = m_casters[idx];
                    var castPos = caster.GetPosition();
                    var castSize = caster.GetModelConfig().m_radius;
                    // w carries half the squared model radius; a radius of 2 gives 2.
                    var shadowSpherePos = new Vector4(castPos.x, castPos.y, castPos.z, castSize * castSize * 0.5f);
                    meshRenderer.material.SetVector("_ShadowSpherePos" + j, shadowSpherePos);

                    ++idx;
                }
            }

            // 组合剩下的影子
            var _lastMeshRenderer = m_shadowMeshInstances[m_batches - 1];
            var _lastBatch = m_lastBatch;

            // A remainder of 0 means the last batch is full, for example 14 casters, so it uses 7
            // and Shadow7.
            if (0 == _lastBatch)
            {
                _lastBatch = MaxShadowPerBatch;
            }

            _lastMeshRenderer.material.shader = m_shadowShaders[_lastBatch - 1];

            var _lastIdx = (m_batches - 1) * MaxShadowPerBatch;

            for (var i = 0; i < _lastBatch; i++)
            {
                var caster = m_casters[_lastIdx];
                var castPos = caster.GetPosition();
                var castSize = caster.GetModelConfig().m_radius;
                // The last batch uses the same radius term for w as full batches.
                var shadowSpherePos = new Vector4(castPos.x, castPos.y, castPos.z, castSize * castSize * 0.5f);

                _lastMeshRenderer.material.SetVector("_ShadowSpherePos" + i, shadowSpherePos);

                ++_lastIdx;
            }
        }

        #endregion function
    }
}
