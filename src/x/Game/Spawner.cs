/*
 * Scene component that stores battle spawn slots: a start slot plus an array of slots, each with a
 * ground position on x and z, a fallback height, a yaw in degrees and a color. The 2D getters
 * return a slot's position and yaw. The 3D getters lift the position into world space, taking
 * numbered slots' height from a downward raycast with m_y as fallback and the start slot's height
 * straight from m_y. In the editor, gizmo drawing records a ground point in m_posOnGround and
 * draws an icon.
 */
using System;
using UnityEngine;

namespace x.Game {
    [Serializable]
    public class SpawnSlot {
        public Vector2 m_position;
        public float m_y;
        public float m_rotation;
        public Color m_color;

        public SpawnSlot() {
            m_position = Vector2.zero;
            m_color = Color.white;
        }
    }

    public class Spawner : MonoBehaviour {
        public SpawnSlot m_startSlot;
        public SpawnSlot[] m_slots;
        public Vector3 m_posOnGround;
        public Color m_maskColor;
        public bool m_showMask;
        public string m_bgmName;

        void Start() {
        }

        void Update() {
        }

        public int NumSlots {
            get {
                return m_slots.Length;
            }
        }

        /// <summary>
        /// The x/z round trip returns m_position unchanged; e.g. (3, 4) gives pos (3, 4), with the
        /// yaw copied as is.
        /// </summary>
        void GetSlotTransform(SpawnSlot ss, out Vector2 pos, out float rot) {
            Vector3 spawnPos = Vector3.zero;
            spawnPos.x += ss.m_position.x;
            spawnPos.z += ss.m_position.y;
            pos = new Vector2 (spawnPos.x, spawnPos.z);
            rot = ss.m_rotation;
        }

        public void GetSlotTransform(int slot, out Vector2 pos, out float rot) {
            // Only the upper bound is checked: an index past the end logs an error and yields the
            // origin with yaw 0, while a negative index reaches the array indexer, which throws.
            if (slot >= m_slots.Length) {
                Logging.DebugLog.LogError ("invalid slot: " + slot);
                pos = Vector3.zero;
                rot = 0;
                return;
            }
            var ss = m_slots [slot];
            GetSlotTransform (ss, out pos, out rot);
        }

        public void GetSlotTransform3D(int slot, out Vector3 pos, out Quaternion rot) {
            Vector2 p2;
            float r;
            GetSlotTransform (slot, out p2, out r);
            pos.x = p2.x;
            // The ray starts at height 1000 and reaches down 10000 units against
            // Layers.SceneClickMask, so ground between -9000 and 1000 is found; a miss falls back
            // to the slot's m_y.
            pos.y = 1000;
            pos.z = p2.y;
            RaycastHit hit;
            if (Physics.Raycast (pos, Vector3.down, out hit, 10000, Layers.SceneClickMask)) {
                pos.y = hit.point.y;
            }
            else {
                pos.y = m_slots [slot].m_y;
            }
            // Yaw in degrees about the up axis; e.g. 90 turns the forward +z axis toward +x.
            rot = Quaternion.AngleAxis (r, Vector3.up);
        }

        public void GetStartPosition(out Vector2 pos, out float rot) {
            GetSlotTransform (m_startSlot, out pos, out rot);
        }

        public void GetStartPosition3D(out Vector3 pos, out Quaternion rot) {
            Vector2 p2;
            float r;
            GetSlotTransform (m_startSlot, out p2, out r);
            pos.x = p2.x;
            // Unlike numbered slots, the start height comes straight from m_y with no raycast.
            pos.y = m_startSlot.m_y;
            pos.z = p2.y;
            rot = Quaternion.AngleAxis (r, Vector3.up);
        }

        void OnDrawGizmos() {
            Vector3 pos = Vector3.zero;
            // Casts from 10000 above the world origin, not above the spawner, and on a miss falls
            // back to the spawner's own position.
            pos.y = 10000;
            RaycastHit hit;
            if (Physics.Raycast (pos, Vector3.down, out hit, 100000, Layers.GroundMask)) {
                pos.y = hit.point.y;
            }
            else {
                pos = transform.position;
            }
            m_posOnGround = pos;
            Gizmos.DrawIcon(transform.position, "BattleTrigger.png");
            Gizmos.color = new Color(1f, 1f, 1f, 0.5f);
        }

        void OnDrawGizmosSelected() {
        }

        public Spawner() {
            // Defaults are a fully transparent white mask, mask shown and no music name;
            // serialized values replace them on load.
            m_maskColor = new Color(1, 1, 1, 0);
            m_showMask = true;
            m_bgmName = "";
        }
    }
}
