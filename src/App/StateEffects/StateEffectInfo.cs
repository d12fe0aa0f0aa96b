/*
 * Model carrying the state id that a StateEffectEntry belongs to.
 */
using x.Game;
using UnityEngine;
using App;

namespace App.StateEffects
{
    public class StateEffectInfo : AbstractModels.ModelBase
    {
		public int StateId;
    }
}
