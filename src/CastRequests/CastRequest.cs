/*
 * Bundles one cast's unit config, battle, caster effect handle, ready flag and position;
 * unitConfig reads Unit.
 */
using UnityEngine;
using BattleCore;
using App.Effects.Handles;
using AbstractModels;

namespace CastRequests
{
    public class CastRequest : ModelBase
    {
        public BattleUnitConfig Unit;
        public BattleContext Battle;
        public EffectHandle Caster;
        public bool IsReady;
        public Vector3 Position;
        public BattleUnitConfig unitConfig { get { return Unit; } }
    }
}
