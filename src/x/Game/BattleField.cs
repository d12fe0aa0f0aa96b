/*
 * Lays out the battle ground in Unity as two sides of numbered cells, turning each cell's local
 * point and yaw into a world position and rotation. It also offers static tables of which cell
 * numbers share a row or a column or border a given cell. Awake pads both cell arrays to nine
 * entries, finds the two grid renderers and hides them, then shows or hides them as the black
 * battle screen opens or closes. OnDestroy removes those subscriptions. GetNearestPosition builds
 * on GetCellPosition to place a mover at the closest of several targets.
 */
using UnityEngine;
using Actor;
using x.Game.MonoBehavior;
using App.Effects.Handles;
using App.Events.Groups;
using ArmyEvents;
using Messages;
using x.Game;
using System;

namespace x.Game
{
    public class BattleField : MonoBehaviour
    {
        public enum Side
        {
            Attacker = 1,
            Defender,
        }

        /// <summary>
        /// Cells 1 to 8 form three rows, 1 to 3, 4 and 5, and 6 to 8, as the row tables show.
        /// Several names share a number: L2 and M2L are 4, and M2R and R2 are 5. A switch label for
        /// one of them therefore also matches the other.
        /// </summary>
        public enum Position
        {
            L1 = 1,
            L2 = 4,
            L3 = 6,
            M1 = 2,
            M2L = 4,
            M2R = 5,
            M3 = 7,
            R1 = 3,
            R2 = 5,
            R3 = 8,
            T1 = 9,
            W1 = 10,
        }

        /// <summary>
        /// One cell's placement in the field's local space: the Vector2's x and y become local x
        /// and z, and m_rotation is a yaw in degrees about the vertical axis.
        /// </summary>
        [System.Serializable]
        public class CellInfo
        {
            public UnityEngine.Vector2 m_position;
            public float m_rotation;
        }

        public AnimationClip m_startCameraAnim;
        public GameObject[] m_demoTotems;
        public GameObject[] m_totemBasics;
        public TotemData[] m_totemDatas;
        public int m_totemIndex;
        public int m_totemFighterId;
        public int m_totemMaxEnergy;
        public int m_totemId;
        public int m_totemEnergy;

        public float m_cameraDistance;

        /// <summary>
        /// Renderers of the two named child grids; ShowGrid always turns both on or off together.
        /// </summary>
        Renderer m_leftGrid;
        Renderer m_rightGrid;

        /// <summary>
        /// Collects the subscriptions made in Awake so OnDestroy can drop them in one call.
        /// </summary>
        SubscriptionGroup m_subs = new SubscriptionGroup();
        void Awake()
        {
            // Padding both arrays to nine first keeps GetCellPosition's index, the cell number
            // minus one, inside the array for cells 1 to 9.
            ResizeArray(ref m_attackerCellInfo);
            ResizeArray(ref m_defenderCellInfo);

            // These arrays are replaced with fresh two-slot arrays here, so anything the component
            // held in them before Awake is discarded.
            m_totemBasics = new GameObject[2];
            m_demoTotems = new GameObject[2];
            m_totemDatas = new TotemData[2];
            
            m_leftGrid = transform.FindChild("BattleFieldBlueLeft").renderer;
            m_rightGrid = transform.FindChild("BattleFieldRedRight").renderer;
            // The grids start hidden and only appear when the black battle screen opens.
            ShowGrid(false);

            // The black screen's start asks to show the grid and its end hides it; ShowGrid may
            // still keep it hidden on a show request.
            m_subs.SubscribeDefault(MessageKeys.BattleBlackInit, (ArmyEvent args) =>
            {
                ShowGrid(true);
            });

            m_subs.SubscribeDefault(MessageKeys.BattleBlackQuit, (ArmyEvent args) =>
            {
                ShowGrid(false);
            });
        }

        /// <summary>
        /// Hiding needs no check. Showing is gated by the local player's stored value under key
        /// 2005: a stored 0 keeps the grid hidden and any other stored value lets it show. When no
        /// value exists yet, the grid stays hidden and 0 is stored, so later show requests hide it
        /// too until that value changes.
        /// </summary>
        void ShowGrid(bool b)
        {
            if (b)
            {
                int result;
                var exist = App.GameGlobals.GetInstance().GetLocalPlayerState().
                    TryGetCommValue(2005, out result);
                if (exist)
                {
                    if (result == 0)
                        b = false;
                }
                else
                {
                    b = false;
                    App.GameGlobals.GetInstance().GetLocalPlayerState().SetCommValue(2005, 0, true);
                }
            }
            m_leftGrid.enabled = b;
            m_rightGrid.enabled = b;
        }

        /// <summary>
        /// Drops the Awake subscriptions so no message reaches this field once it is destroyed.
        /// </summary>
        void OnDestroy()
        {
            m_subs.UnsubscribeAll();
        }
        /// <summary>
        /// Acts only when the length differs from nine. Array.Resize keeps the first entries up to
        /// nine, and every null slot then gets a default cell at the origin with no yaw. For
        /// example, a four-entry array keeps its four cells and gains five default ones, while an
        /// array already nine long is left as it is.
        /// </summary>
        void ResizeArray(ref CellInfo[] m_cellInfo)
        {
            if(m_cellInfo.Length != 9)
            {
                Array.Resize(ref m_cellInfo, 9);
                for(int index = 0; index < m_cellInfo.Length; ++index)
                {
                    if(m_cellInfo[index] == null)
                    {
                        m_cellInfo[index] = new CellInfo();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the cells that border pos. For example, cell 4 (L2) touches 1, 2, 5, 6 and 7,
        /// and cell 1 touches 2 and 4. Any value outside cells 1 to 8, such as T1 or W1, gets null,
        /// so callers must check.
        /// </summary>
        public static int[] GetAdjacent(Position pos)
        {
            switch (pos)
            {
                case Position.L1:
                    return ms_adj1;
                case Position.M1:
                    return ms_adj2;
                case Position.R1:
                    return ms_adj3;
                case Position.L2:
                    return ms_adj4;
                case Position.M2R:
                    return ms_adj5;
                case Position.L3:
                    return ms_adj6;
                case Position.M3:
                    return ms_adj7;
                case Position.R3:
                    return ms_adj8;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns every cell in pos's row, pos included: 1 to 3, 4 and 5, or 6 to 8, and null for
        /// anything else.
        /// </summary>
        public static int[] GetRowPositions(Position pos)
        {
            switch (pos)
            {
                case Position.L1:
                case Position.M1:
                case Position.R1:
                    return ms_row1;

                case Position.L2:
                case Position.M2R:
                    return ms_row2;

                case Position.L3:
                case Position.M3:
                case Position.R3:
                    return ms_row3;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Treats 1 and 6, 2 and 7, and 3 and 8 as columns, and each of cells 4 and 5 as a column
        /// of its own. Returns pos's column, pos included, or null outside cells 1 to 8.
        /// </summary>
        public static int[] GetColumnMajorPositions(Position pos)
        {
            switch (pos)
            {
                case Position.L1:
                case Position.L3:
                    return ms_columnLeftMajor;
                case Position.L2:
                    return ms_columnMiddleLeftMajor;
                case Position.M2R:
                    return ms_columnMiddleRightMajor;
                case Position.R1:
                case Position.R3:
                    return ms_columnRightMajor;
                case Position.M1:
                case Position.M3:
                    return ms_columnMiddleMajor;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns the cells of the other rows that overlap pos's column. Cells 1 or 6 give 4,
        /// cells 2 or 7 give 4 and 5, and cells 3 or 8 give 5. Cell 4 gives 1, 6, 2 and 7, cell 5
        /// gives 2, 7, 3 and 8, and anything else gives null.
        /// </summary>
        public static int[] GetColumnMinorPositions(Position pos)
        {
            switch (pos)
            {
                case Position.L1:
                case Position.L3:
                    return ms_columnLeftMinor;
                case Position.L2:
                    return ms_columnMiddleLeftMinor;
                case Position.M2R:
                    return ms_columnMiddleRightMinor;
                case Position.R1:
                case Position.R3:
                    return ms_columnRightMinor;
                case Position.M1:
                case Position.M3:
                    return ms_columnMiddleMinor;
                default:
                    return null;
            }
        }

        /// <summary>
        /// The getters return these shared static arrays themselves, not copies, so callers must
        /// not write into them.
        /// </summary>
        static readonly int[] ms_row1 = new int[] { 1, 2, 3 };
        static readonly int[] ms_row2 = new int[] { 4, 5 };
        static readonly int[] ms_row3 = new int[] { 6, 7, 8 };

        static readonly int[] ms_columnLeftMajor = new int[] { 1, 6 };
        static readonly int[] ms_columnLeftMinor = new int[] { 4 };
        static readonly int[] ms_columnMiddleMajor = new int[] { 2, 7 };
        static readonly int[] ms_columnMiddleMinor = new int[] { 4, 5 };
        static readonly int[] ms_columnRightMajor = new int[] { 3, 8 };
        static readonly int[] ms_columnRightMinor = new int[] { 5 };
        static readonly int[] ms_columnMiddleLeftMajor = new int[] { 4 };
        static readonly int[] ms_columnMiddleLeftMinor = new int[] { 1, 6, 2, 7 };
        static readonly int[] ms_columnMiddleRightMajor = new int[] { 5 };
        static readonly int[] ms_columnMiddleRightMinor = new int[] { 2, 7, 3, 8 };

        static readonly int[] ms_adj1 = new int[] { 2, 4 };
        static readonly int[] ms_adj2 = new int[] { 1, 3, 4, 5 };
        static readonly int[] ms_adj3 = new int[] { 2, 5 };
        static readonly int[] ms_adj4 = new int[] { 1, 2, 5, 6, 7 };
        static readonly int[] ms_adj5 = new int[] { 2, 3, 4, 7, 8 };
        static readonly int[] ms_adj6 = new int[] { 4, 7 };
        static readonly int[] ms_adj7 = new int[] { 4, 5, 6, 8 };
        static readonly int[] ms_adj8 = new int[] { 5, 7 };

        /// <summary>
        /// Entry i is cell i+1. Values saved on the component replace these defaults, and Awake
        /// then brings the array to nine entries.
        /// </summary>
        public CellInfo[] m_attackerCellInfo = {
            new CellInfo(), new CellInfo(), new CellInfo(), 
            new CellInfo(), new CellInfo(), new CellInfo(),
            new CellInfo(), new CellInfo(), new CellInfo()
        };

        public CellInfo[] m_defenderCellInfo = {
            new CellInfo(), new CellInfo(), new CellInfo(), 
            new CellInfo(), new CellInfo(), new CellInfo(),
            new CellInfo(), new CellInfo(), new CellInfo()
        };

        /// <summary>
        /// Picks the side's array, lifts the cell's point onto local height 0 and converts it to
        /// world space with this transform, so moving, turning or scaling the field moves every
        /// cell. The rotation is the field's rotation followed by the cell's yaw; for example, a
        /// field at yaw 90 and a cell at yaw 180 give a world yaw of 270.
        /// </summary>
        public UnityEngine.Vector3 GetCellPosition(
            Side side, 
            Position pos,
            out UnityEngine.Quaternion rot)
        {
            CellInfo[] infos = null;
            if (side == Side.Attacker)
            {
                infos = m_attackerCellInfo;
            }
            else if (side == Side.Defender)
            {
                infos = m_defenderCellInfo;
            }
            // Cell numbers start at 1, so cell 1 (L1) is entry 0 and T1 (9) is entry 8.
            CellInfo cellinfo = infos[(int)pos - 1];

            UnityEngine.Vector3 cellpos = new UnityEngine.Vector3(cellinfo.m_position.x, 0, cellinfo.m_position.y);
            cellpos = transform.TransformPoint(cellpos);
            UnityEngine.Quaternion qeu = UnityEngine.Quaternion.Euler(0,cellinfo.m_rotation, 0);
            rot = transform.rotation * qeu;
            return cellpos;
        }

        /// <summary>
        /// Finds the target whose world position is nearest to tran, with tran's height dropped. It
        /// returns a point stepped from that target by fOffset plus the target model's radius,
        /// along the direction the target's cell faces, and sets rot to that cell's rotation.
        /// </summary>
        public UnityEngine.Vector3 GetNearestPosition(
            UnityEngine.Transform tran,float fOffset,
            Side side,
            ActorController[] targets,
            out UnityEngine.Quaternion rot)
        {
            UnityEngine.Vector3 pos = new UnityEngine.Vector3(0, 0, 0);
            UnityEngine.Quaternion sot = new UnityEngine.Quaternion();

            // Keyed by cell, so the targets must sit in distinct cells, since Add throws on a
            // repeated key. Each entry stores the target's current world position rather than its
            // cell's centre.
            System.Collections.Generic.Dictionary<Position, TargetInfo> tmp =
                new System.Collections.Generic.Dictionary<Position, TargetInfo>();
            
            UnityEngine.Vector3 fromPos = tran.position;
            fromPos.y = 0;
            foreach (var target in targets)
            {
                TargetInfo tmp_i = new TargetInfo();
                // Only the rotation from this call is used, and side must be the targets' side
                // because the cell is looked up on it.
                pos = GetCellPosition(side, target.GetBattleData().unitConfig.position, out sot);
                tmp_i.position = target.GetTransform().position;
                tmp_i.rotation = sot;
                tmp_i.radius = target.GetModelConfig().m_radius;
                tmp.Add(target.GetBattleData().unitConfig.position, tmp_i);
            }
            UnityEngine.Vector3 dis_v;
            float dis_f;
            
            // With an empty targets array nothing is picked, and the result is built from the
            // origin and the default quaternion.
            float nearby_f = 0;
            float mindis = float.MaxValue;
            foreach (var item in tmp)
            {
                dis_v = item.Value.position - fromPos;
                dis_f = dis_v.magnitude;
                // The strict comparison keeps the first of several equally near targets in the
                // dictionary's enumeration order.
                if (dis_f < mindis)
                {
                    mindis = dis_f;
                    nearby_f = item.Value.radius;
                    pos = item.Value.position;
                    sot = item.Value.rotation;
                }
            }

            // Converts the cell's yaw to radians (degrees / 180 * pi) and steps along that
            // heading. For example, yaw 90, offset 1 and radius 0.5 move the point 1.5 along +x
            // and 0 along z.
            var ydegree = sot.eulerAngles.y;
            pos.x = pos.x + (fOffset + nearby_f) * Mathf.Sin((ydegree / 180) * Mathf.PI);
            pos.z = pos.z + (fOffset + nearby_f) * Mathf.Cos((ydegree / 180) * Mathf.PI);

            rot = sot;
            return pos;
        }

        /// <summary>
        /// Scratch data per target for GetNearestPosition: its world position, its cell's world
        /// rotation and its model radius.
        /// </summary>
        public class TargetInfo
        {
            public UnityEngine.Vector3 position;
            public UnityEngine.Quaternion rotation;
            public float radius;
            
            public TargetInfo() { }
        }
    }
}
