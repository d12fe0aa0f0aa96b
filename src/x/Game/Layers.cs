/*
 * Resolves the project's named layers to indices once, in the static constructor, and derives
 * single-bit and combined masks from them for physics and rendering queries. It also sets a layer
 * on a GameObject and on all its descendants.
 */
using UnityEngine;

namespace x.Game
{
    // 禁止修改命名空间
    public static class Layers
    {
        /// <summary>
        /// Layer indices from LayerMask.NameToLayer; a name not defined in the project's layer
        /// settings gives -1.
        /// </summary>
        public static int Default;
        public static int Ground;
        public static int NPC;
        public static int Monster;
        public static int Player;
        public static int BattleActor;
        public static int GUI;
        public static int ColliderWall; 
        public static int ColliderGrass; 
        public static int ColliderWater; 
        public static int Effect; 
        public static int BattleEffect;
        public static int NavMesh;
        public static int SceneActorShadow;
        public static int BattleActorShadow;
        public static int PointerTrigger;
        public static int RenderTexture;
        public static int ScreenMask;
        public static int ScreenMaskUI;

        /// <summary>
        /// Single-bit masks made by shifting 1 left by the index, so Ground at index 8 gives 256.
        /// If an index were -1, C# masks the shift count to 31 and the result is int.MinValue
        /// rather than 0.
        /// </summary>
        public static int DefaultMask;
        public static int GroundMask;
        public static int NPCMask;
        public static int MonsterMask;
        public static int PlayerMask;
        public static int BattleActorMask;
        public static int GUIMask;
        public static int ColliderWallMask;
        public static int ColliderGrassMask;
        public static int ColliderWaterMask;
        public static int EffectMask;
        public static int BattleEffectMask;
        public static int NavMeshMask;
        public static int SceneActorShadowMask;
        public static int BattleActorShadowMask;
        public static int PointerTriggerMask;
        public static int RenderTextureMask;
        public static int ScreenMaskMask;

        /// <summary>
        /// Combined masks built in the static constructor; SceneRenderMask is just the Default bit
        /// and SceneClickMask just the NavMesh bit.
        /// </summary>
        public static int SceneRenderMask;
        public static int SceneCharacterAndEffectMask;
        public static int BattleCharacterAndEffectMask;
        public static int CharacterAndEffectMask;
        public static int SceneClickMask;
 
        /// <summary>
        /// Depth-first recursion over the transform hierarchy sets the same layer on the object and
        /// on every descendant, inactive ones included.
        /// </summary>
        public static void SetGameObjectLayerRecursively(GameObject go, int layer)
        {
            go.layer = layer;
            foreach (Transform child in go.transform)
            {
                SetGameObjectLayerRecursively(child.gameObject, layer);
            }
        }

        /// <summary>
        /// Extension form of the same recursion, callable as go.SetLayerRecursively(layer).
        /// </summary>
        public static void SetLayerRecursively(this GameObject go, int layer)
        {
            SetGameObjectLayerRecursively(go, layer);
        }

        /// <summary>
        /// Runs once before any member is first used, and every index is resolved before the mask
        /// that is shifted from it.
        /// </summary>
        static Layers()
        {
            Default = LayerMask.NameToLayer("Default");
            Ground = LayerMask.NameToLayer("Ground");
            NPC = LayerMask.NameToLayer("NPC");
            Monster = LayerMask.NameToLayer("Monster");
            Player = LayerMask.NameToLayer("Player");
            BattleActor = LayerMask.NameToLayer("BattleActor");
            GUI = LayerMask.NameToLayer("GUI");
            ColliderWall = LayerMask.NameToLayer("ColliderWall");
            ColliderGrass = LayerMask.NameToLayer("ColliderGrass");
            ColliderWater = LayerMask.NameToLayer("ColliderWater");
            Effect = LayerMask.NameToLayer("Effect");
            BattleEffect = LayerMask.NameToLayer("BattleEffect");
            NavMesh = LayerMask.NameToLayer("NavMesh");
            SceneActorShadow = LayerMask.NameToLayer("SceneActorShadow");
            BattleActorShadow = LayerMask.NameToLayer("BattleActorShadow");
            PointerTrigger = LayerMask.NameToLayer("PointerTrigger");
            RenderTexture = LayerMask.NameToLayer("RenderTexture");
            ScreenMask = LayerMask.NameToLayer("ScreenMask");
            ScreenMaskUI = LayerMask.NameToLayer("ScreenMaskUI");
             
            DefaultMask = 1 << Default;
            GroundMask = 1 << Ground;
            NPCMask = 1 << NPC;
            MonsterMask = 1 << Monster;
            PlayerMask = 1 << Player;
            BattleActorMask = 1 << BattleActor;
            GUIMask = 1 << GUI;
            ColliderWallMask = 1 << ColliderWall;
            ColliderGrassMask = 1 << ColliderGrass;
            ColliderWaterMask = 1 << ColliderWater;
            EffectMask = 1 << Effect;
            BattleEffectMask = 1 << BattleEffect;
            NavMeshMask = 1 << NavMesh;
            SceneActorShadowMask = 1 << SceneActorShadow;
            BattleActorShadowMask = 1 << BattleActorShadow;
            PointerTriggerMask = 1 << PointerTrigger;
            RenderTextureMask = 1 << RenderTexture;
            ScreenMaskMask = 1 << ScreenMask;

            SceneRenderMask = DefaultMask;
            // Scene characters and effects are Player, NPC, Monster and Effect, while battle ones
            // are BattleActor and BattleEffect. CharacterAndEffectMask ORs both sets, giving six
            // bits when all six layers exist and differ.
            SceneCharacterAndEffectMask = PlayerMask | NPCMask | MonsterMask | EffectMask;
            BattleCharacterAndEffectMask = BattleActorMask | BattleEffectMask;
            CharacterAndEffectMask = SceneCharacterAndEffectMask | BattleCharacterAndEffectMask;
            SceneClickMask = NavMeshMask;
        }
    }
}
