using System;
using System.Collections.Generic;
using UnityEngine;

namespace x.Game.MonoBehavior
{
    /// <summary>
    /// An area of a scene (a child of /Areas) given by the mesh on its object, read on the ground
    /// plane. It watches the registered targets and reports when one comes into the area or leaves
    /// it; a target counts as in when its centre or a point at its radius in front, behind, left or
    /// right lies over the mesh.
    /// </summary>
    public class TriggerArea : UnityEngine.MonoBehaviour
    {
        public enum AreaState
        {
            Enter,
            Exit
        }

        private class Watched
        {
            public Transform Target;
            public float Radius;
            public bool Inside;
        }

        public AreaType m_areaType;

        public event Action<TriggerArea, Transform, AreaState> TrigerAreaEvent;

        private readonly List<Watched> m_watched = new List<Watched>();
        private Vector3[] m_worldVertices;
        private int[] m_triangles;

        /// <summary>
        /// The area's extent in the world, from its mesh.
        /// </summary>
        public Bounds Bounds
        {
            get
            {
                LoadMesh();
                if (m_worldVertices.Length == 0)
                {
                    return new Bounds(transform.position, Vector3.zero);
                }
                Bounds bounds = new Bounds(m_worldVertices[0], Vector3.zero);
                for (int i = 1; i < m_worldVertices.Length; i++)
                {
                    bounds.Encapsulate(m_worldVertices[i]);
                }
                return bounds;
            }
        }

        /// <summary>
        /// Watches the target from now on; a target already watched only gets the new radius.
        /// </summary>
        public void RegisterArea(Transform target, float radius)
        {
            foreach (Watched watched in m_watched)
            {
                if (watched.Target == target)
                {
                    watched.Radius = radius;
                    return;
                }
            }
            Watched entry = new Watched();
            entry.Target = target;
            entry.Radius = radius;
            m_watched.Add(entry);
        }

        /// <summary>
        /// Forgets which targets were in, so a target that is in reports Enter again.
        /// </summary>
        public void ResetAll()
        {
            foreach (Watched watched in m_watched)
            {
                watched.Inside = false;
            }
        }

        /// <summary>
        /// A random point over the mesh: a triangle is picked by its share of the area, then a
        /// point inside it.
        /// </summary>
        public Vector3 GetPointInMesh()
        {
            LoadMesh();
            int count = m_triangles.Length / 3;
            if (count == 0)
            {
                return transform.position;
            }
            float total = 0f;
            for (int i = 0; i < count; i++)
            {
                total += TriangleArea(i);
            }
            float pick = UnityEngine.Random.Range(0f, total);
            int chosen = count - 1;
            for (int i = 0; i < count; i++)
            {
                pick -= TriangleArea(i);
                if (pick <= 0f)
                {
                    chosen = i;
                    break;
                }
            }
            float u = UnityEngine.Random.Range(0f, 1f);
            float v = UnityEngine.Random.Range(0f, 1f);
            if (u + v > 1f)
            {
                u = 1f - u;
                v = 1f - v;
            }
            Vector3 a = m_worldVertices[m_triangles[chosen * 3]];
            Vector3 b = m_worldVertices[m_triangles[chosen * 3 + 1]];
            Vector3 c = m_worldVertices[m_triangles[chosen * 3 + 2]];
            return a + (b - a) * u + (c - a) * v;
        }

        /// <summary>
        /// Whether the point lies over the mesh on the ground plane (its height is not looked at).
        /// </summary>
        public bool IsInMesh(Vector3 position)
        {
            LoadMesh();
            int count = m_triangles.Length / 3;
            for (int i = 0; i < count; i++)
            {
                Vector3 a = m_worldVertices[m_triangles[i * 3]];
                Vector3 b = m_worldVertices[m_triangles[i * 3 + 1]];
                Vector3 c = m_worldVertices[m_triangles[i * 3 + 2]];
                if (InTriangle(position, a, b, c))
                {
                    return true;
                }
            }
            return false;
        }

        private void Update()
        {
            for (int i = m_watched.Count - 1; i >= 0; i--)
            {
                Watched watched = m_watched[i];
                if (watched.Target == null)
                {
                    m_watched.RemoveAt(i);
                    continue;
                }
                bool inside = Covers(watched.Target.position, watched.Radius);
                if (inside == watched.Inside)
                {
                    continue;
                }
                watched.Inside = inside;
                if (TrigerAreaEvent != null)
                {
                    TrigerAreaEvent(this, watched.Target, inside ? AreaState.Enter : AreaState.Exit);
                }
            }
        }

        private bool Covers(Vector3 position, float radius)
        {
            return IsInMesh(position)
                || IsInMesh(position + new Vector3(radius, 0f, 0f))
                || IsInMesh(position - new Vector3(radius, 0f, 0f))
                || IsInMesh(position + new Vector3(0f, 0f, radius))
                || IsInMesh(position - new Vector3(0f, 0f, radius));
        }

        private void LoadMesh()
        {
            if (m_worldVertices != null)
            {
                return;
            }
            MeshFilter filter = GetComponent<MeshFilter>();
            Mesh mesh = filter != null ? filter.sharedMesh : null;
            if (mesh == null)
            {
                m_worldVertices = new Vector3[0];
                m_triangles = new int[0];
                return;
            }
            Vector3[] vertices = mesh.vertices;
            m_worldVertices = new Vector3[vertices.Length];
            for (int i = 0; i < vertices.Length; i++)
            {
                m_worldVertices[i] = transform.TransformPoint(vertices[i]);
            }
            m_triangles = mesh.triangles;
        }

        private float TriangleArea(int index)
        {
            Vector3 a = m_worldVertices[m_triangles[index * 3]];
            Vector3 b = m_worldVertices[m_triangles[index * 3 + 1]];
            Vector3 c = m_worldVertices[m_triangles[index * 3 + 2]];
            return Vector3.Cross(b - a, c - a).magnitude * 0.5f;
        }

        private static bool InTriangle(Vector3 p, Vector3 a, Vector3 b, Vector3 c)
        {
            float d1 = Side(p, a, b);
            float d2 = Side(p, b, c);
            float d3 = Side(p, c, a);
            bool hasNegative = d1 < 0f || d2 < 0f || d3 < 0f;
            bool hasPositive = d1 > 0f || d2 > 0f || d3 > 0f;
            return !(hasNegative && hasPositive);
        }

        private static float Side(Vector3 p, Vector3 a, Vector3 b)
        {
            return (p.x - b.x) * (a.z - b.z) - (a.x - b.x) * (p.z - b.z);
        }
    }
}
