/*
 * Serializable data that describes skills. SkillData is the component base with a name, id, charge
 * and start effects; SkillEffectData says which prefab to show, where, with what offsets, duration
 * and sound. SkillPhaseData is tagged by m_type and carries one field per phase kind, of which
 * only the one matching m_type is used. CheckAndCreateData fills that field in, CreatePhase asks
 * it for a new runtime SkillEffectBase, and Precache gathers its prefabs into a set.
 * SkillData_Regular holds the ordered phase list that SkillPhaseSequencer walks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace x.Game {
    /// <summary>
    /// Component base for a skill definition; SkillData_Regular adds the phase list.
    /// </summary>
    public class SkillData : MonoBehaviour {
        public string m_name;
        public int m_id;
        public ChargeEffect m_chargeEffect;
        public SkillStartEffect m_startEffect;
        public bool m_darkScene;

        public SkillData() {
            // Dark scene defaults to on; values serialized on the component replace it when Unity
            // loads it.
            m_darkScene = true;
        }
    }

    [Serializable]
    public class ChargeEffect {
        public float m_time;
        public SkillEffectData m_effect;
    }

    [Serializable]
    public class SkillStartEffect {
        public SkillEffectData m_effect;
    }

    [Serializable]
    public class SkillEffectData {
        public EffectSpawnPoint m_effectSpawnPoint;
        public string m_customSpawnPoint;
        public bool m_bind;
        public Vector3 m_localOffset;
        public Vector3 m_worldOffset;
        public GameObject m_effectPrefab;
        public float m_effectDuration;
        public AudioClip m_sound;

        public SkillEffectData() {
            m_effectDuration = 5;
        }
    }

    [Serializable]
    public class SkillDecoration {
        public float m_time;
        public SkillEffectData m_effectData;

        public SkillDecoration() {
            // Starting with a non-null descriptor matters because Precache reads
            // m_effectData.m_effectPrefab from every decoration with no null check.
            m_effectData = new SkillEffectData();
        }
    }

    [Serializable]
    public class SkillHitAllEffect {
        public float m_time;
        public SkillEffectData m_effectData;

        public SkillHitAllEffect() {
            m_effectData = new SkillEffectData ();
        }
    }

    [Serializable]
    public class SkillHitSingleEffect {
        public float m_time;
        public SkillEffectData m_effectData;

        public SkillHitSingleEffect() {
            m_effectData = new SkillEffectData ();;
        }
    }

    [Serializable]
    public class SkillTeleport {
        public float m_time;
        public SkillEffectData m_effectData;

        public SkillTeleport() {
            m_effectData = new SkillEffectData ();
        }
    }

    [Serializable]
    public class SkillPhaseData {
        /// <summary>
        /// Selects which of the per-kind fields below CheckAndCreateData and CreatePhase use; the
        /// other fields are ignored.
        /// </summary>
        public SkillPhaseType m_type;

        public SkillPhaseData_MoveForward_Run m_MoveForward_Run;

        public SkillPhaseData_MoveForward_Rush m_MoveForward_Rush;

        public SkillPhaseData_Attack m_Attack;

        public SkillPhaseData_Cure m_Cure;

        public SkillPhaseData_MoveBack_Run m_MoveBack_Run;

        public SkillPhaseData_MoveBack_Rush m_MoveBack_Rush;

        public SkillDecoration[] m_decorations;
        public bool m_ignoreAnimSpeedScale;
        public bool m_ignoreMoveSpeedScale;
        public bool m_ignoreLogicalSpeedScale;

        public SkillPhaseData() {
            // An empty array lets Precache loop over decorations even when none are set.
            m_decorations = new SkillDecoration[0];
        }

        /// <summary>
        /// Creates the data object for the current m_type only when it is missing, leaving existing
        /// data and the fields of other kinds as they are; an m_type not listed does nothing.
        /// </summary>
        public void CheckAndCreateData() {
            switch (m_type) {
            case SkillPhaseType.MoveForward_Run:
                if (m_MoveForward_Run == null) {
                    m_MoveForward_Run = new SkillPhaseData_MoveForward_Run ();
                }
                break;
            case SkillPhaseType.MoveForward_Rush:
                if (m_MoveForward_Rush == null) {
                    m_MoveForward_Rush = new SkillPhaseData_MoveForward_Rush ();
                }
                break;
            case SkillPhaseType.Attack:
                if (m_Attack == null) {
                    m_Attack = new SkillPhaseData_Attack ();
                }
                break;
            case SkillPhaseType.MoveBack_Run:
                if (m_MoveBack_Run == null) {
                    m_MoveBack_Run = new SkillPhaseData_MoveBack_Run ();
                }
                break;
            case SkillPhaseType.MoveBack_Rush:
                if (m_MoveBack_Rush == null) {
                    m_MoveBack_Rush = new SkillPhaseData_MoveBack_Rush ();
                }
                break;
            case SkillPhaseType.Cure:
                if (m_Cure == null) {
                    m_Cure = new SkillPhaseData_Cure ();
                }
                break;
            }
        }

        /// <summary>
        /// Each call returns a new phase object from the field that m_type selects, so that field
        /// must already exist, for instance via CheckAndCreateData; an m_type not listed returns
        /// null.
        /// </summary>
        public SkillEffects.SkillEffectBase CreatePhase() {
            switch (m_type) {
            case SkillPhaseType.MoveForward_Run:
                return m_MoveForward_Run.CreatePhase();
            case SkillPhaseType.MoveForward_Rush:
                return m_MoveForward_Rush.CreatePhase();
            case SkillPhaseType.Attack:
                return m_Attack.CreatePhase();
            case SkillPhaseType.MoveBack_Run:
                return m_MoveBack_Run.CreatePhase();
            case SkillPhaseType.MoveBack_Rush:
                return m_MoveBack_Rush.CreatePhase();
            case SkillPhaseType.Cure:
                return m_Cure.CreatePhase();
            default:
                return null;
            }
        }

        /// <summary>
        /// For an Attack phase it adds the hit-all, hit-single, every projectile and the sputter
        /// projectile prefab, then, for every phase kind, each decoration prefab. Null prefabs are
        /// skipped and the HashSet drops duplicates. The nested Attack objects and the projectile
        /// array are read without null checks, so they must be set.
        /// </summary>
        public void Precache(HashSet<GameObject> objs) {
            GameObject obj;
            switch (m_type) {
            case SkillPhaseType.Attack:
                obj = m_Attack.m_hitAllEffect.m_effectData.m_effectPrefab;
                if (obj != null) {
                    objs.Add (obj);
                }
                obj = m_Attack.m_hitSingleEffect.m_effectData.m_effectPrefab;
                if (obj != null) {
                    objs.Add (obj);
                }
                foreach (var p in m_Attack.m_projectileHits) {
                    obj = p.m_effectPrefab;
                    if (obj != null) {
                        objs.Add (obj);
                    }
                }
                obj = m_Attack.m_sputterProjectile.m_effectPrefab;
                if (obj != null) {
                    objs.Add (obj);
                }
                break;
            }

            foreach (var decoration in m_decorations) {
                var d = decoration.m_effectData.m_effectPrefab;
                if (d != null) {
                    objs.Add (d);
                }
            }
        }
    }

    // 向前移动
    [Serializable]
    public class SkillPhaseData_MoveForward_Run {
        public float m_targetPos;
        public float m_speedScale;

        public SkillPhaseData_MoveForward_Run() {
            m_targetPos = 1;
            m_speedScale = 1.5f;
        }

        public SkillEffects.SkillEffectBase CreatePhase() {
            return new MoveEffects.MoveForwardEffect ();
        }
    }

    // 冲刺
    [Serializable]
    public class SkillPhaseData_MoveForward_Rush {
        public float m_targetPos;
        public float m_teleportSpeed;
        public bool m_bHideMode;
        public SkillTeleport[] m_skillTeleports;

        public SkillPhaseData_MoveForward_Rush() {
            m_targetPos = 1;
            // In a constructor this field is still null, so new data always starts with three
            // empty (null) teleport slots.
            if (m_skillTeleports == null) {
                m_skillTeleports = new SkillTeleport[3];
            }
        }

        public SkillEffects.SkillEffectBase CreatePhase() {
            return new App.Skills.Forward.ForwardRushPhase ();
        }
    }

    // 向后撤
    [Serializable]
    public class SkillPhaseData_MoveBack_Rush {
        public float m_teleportSpeed;
        public bool m_bHideMode;
        public SkillTeleport[] m_skillTeleports;

        public SkillPhaseData_MoveBack_Rush() {
            // Like the forward rush data, new data starts with three null teleport slots.
            if (m_skillTeleports == null) {
                m_skillTeleports = new SkillTeleport[3];
            }
        }

        public SkillEffects.SkillEffectBase CreatePhase() {
            return new App.Skills.Backward.BackRushPhase ();
        }
    }

    [Serializable]
    public class SkillHitInfo {
        public float m_hitTime;
        public float m_hitWeight;

        public SkillHitInfo() {
            // A default weight of 1 means hits share damage equally; CurePhase divides each weight
            // by the sum of all weights.
            m_hitWeight = 1;
        }
    }

    [Serializable]
    public class ActorFlashInfo {
        public float m_time;
        public Color m_color;

        public ActorFlashInfo() {
            // Mid grey (0.5, 0.5, 0.5) with alpha 1.
            m_color = new Color(0.5f, 0.5f, 0.5f);
        }
    }

    [Serializable]
    public class SkillProjectileInfo {
        public float m_time;
        public SputterType m_sputterType;
        public GameObject m_effectPrefab;
        public EffectSpawnPoint m_effectSpawnPoint;
        public string m_customEffectSpawnPoint;
        public Vector3 m_spawnLocalOffset;
        public Vector3 m_spawnWorldOffset;
        public EffectSpawnPoint m_effectTargetPoint;
        public string m_customEffectTargetPoint;
        public Vector3 m_targetLocalOffset;
        public Vector3 m_targetWorldOffset;
        public bool m_isRotate;
        public AnimationCurve m_forwardCurve;
        public AnimationCurve m_horizontalCurve;
        public AnimationCurve m_verticalCurve;
        public float m_hitWeight;
        public float m_hitDelay;
        public Color m_flashColor;

        public SkillProjectileInfo() {
            m_effectSpawnPoint = EffectSpawnPoint.SelfActor;
            m_effectTargetPoint = EffectSpawnPoint.TargetActor;
            m_hitWeight = 1;
            m_flashColor = new Color(0.5f, 0.5f, 0.5f);
        }

        /// <summary>
        /// The defaults set first are mostly overwritten from o, but m_sputterType and m_flashColor
        /// are not copied, so the copy keeps the default sputter type and grey flash color.
        /// </summary>
        public SkillProjectileInfo(SkillProjectileInfo o) {
            m_effectSpawnPoint = EffectSpawnPoint.SelfActor;
            m_effectTargetPoint = EffectSpawnPoint.TargetActor;
            m_hitWeight = 1;
            m_flashColor = new Color(0.5f, 0.5f, 0.5f);

            m_time = o.m_time;
            m_effectPrefab = o.m_effectPrefab;
            m_effectSpawnPoint = o.m_effectSpawnPoint;
            m_customEffectSpawnPoint = o.m_customEffectSpawnPoint;
            m_spawnLocalOffset = o.m_spawnLocalOffset;
            m_spawnWorldOffset = o.m_spawnWorldOffset;
            m_effectTargetPoint = o.m_effectTargetPoint;
            m_customEffectTargetPoint = o.m_customEffectTargetPoint;
            m_targetLocalOffset = o.m_targetLocalOffset;
            m_targetWorldOffset = o.m_targetWorldOffset;
            m_isRotate = o.m_isRotate;
            // AnimationCurve.keys returns a copy of the keyframes, so the new curves can be edited
            // without touching o's; all three curves of o must be non-null.
            m_forwardCurve = new AnimationCurve (o.m_forwardCurve.keys);
            m_horizontalCurve = new AnimationCurve (o.m_horizontalCurve.keys);
            m_verticalCurve = new AnimationCurve (o.m_verticalCurve.keys);
            m_hitWeight = o.m_hitWeight;
            m_hitDelay = o.m_hitDelay;
        }
    }

    [Serializable]
    public class SkillPhaseData_Attack {
        public bool m_animMoveToTarget;
        public int m_skillAnimId;

        public AttackTargetType m_targetType;

        public float m_attackIntervalTime;

        public bool m_isAnimAgain;

        public bool m_isAddProjTime;

        public bool m_isSputtering;

        public SkillHitInfo[] m_hits;

        public ActorFlashInfo[] m_targetFlash;

        public ActorFlashInfo[] m_selfFlash;

        public SkillProjectileInfo[] m_projectileHits;

        public SkillProjectileInfo m_sputterProjectile;

        public SkillHitAllEffect m_hitAllEffect;
        public SkillHitSingleEffect m_hitSingleEffect;

        public SkillPhaseData_Attack() {
            m_skillAnimId = 1;
        }

        public SkillEffects.SkillEffectBase CreatePhase() {
            return new BattleSkillAttack.SkillAttackPhase ();
        }
    }

    [Serializable]
    public class SkillPhaseData_MoveBack_Run {
        public float m_speedScale;

        public SkillPhaseData_MoveBack_Run() {
            // MoveBackPhase passes this to both SetSpeedScale and SetAnimationRate for the walk
            // back, then resets both to 1.
            m_speedScale = 1.5f;
        }

        public SkillEffects.SkillEffectBase CreatePhase() {
            return new Phases.MoveBack.MoveBackPhase ();
        }
    }

    [Serializable]
    public class SkillPhaseData_Cure {
        /// <summary>
        /// Passed to PlaySkill when CurePhase starts.
        /// </summary>
        public int m_skillAnimId;

        /// <summary>
        /// Hit times and weights read by CurePhase; null is allowed there and counts as zero hits.
        /// </summary>
        public SkillHitInfo[] m_hits;

        public SkillPhaseData_Cure() {
            m_skillAnimId = 1;
        }

        public SkillEffects.SkillEffectBase CreatePhase() {
            return new Phases.Cure.CurePhase ();
        }
    }

    public class SkillData_Regular : SkillData {
        /// <summary>
        /// Phases run in list order; SkillPhaseSequencer indexes this list.
        /// </summary>
        public List<SkillPhaseData> m_phases;

        /// <summary>
        /// Reports the target type of the first Attack phase; a skill with no Attack phase counts
        /// as Normal, and later Attack phases are not consulted.
        /// </summary>
        public AttackTargetType GetAttackTargetType() {
            foreach (var p in m_phases) {
                if (p.m_type == SkillPhaseType.Attack) {
                    return p.m_Attack.m_targetType;
                }
            }
            return AttackTargetType.Normal;
        }

        /// <summary>
        /// Same scan as GetAttackTargetType: the first Attack phase's m_isSputtering decides, and
        /// no Attack phase means false.
        /// </summary>
        public bool IsSputterning {
            get {
                foreach (var p in m_phases) {
                    if (p.m_type == SkillPhaseType.Attack) {
                        return p.m_Attack.m_isSputtering;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// One set serves all phases, so a prefab used by several phases is added once.
        /// </summary>
        public void Precache(HashSet<GameObject> objs) {
            foreach (var p in m_phases) {
                p.Precache (objs);
            }
        }
    }
}
