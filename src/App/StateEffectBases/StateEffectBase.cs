/*
 * Empty model base that StateEffectEntry derives from; declares no members.
 */
using x.Game;
using UnityEngine;
using App;


namespace App.StateEffectBases
{
    public class StateEffectBase : AbstractModels.ModelBase
    {
    }
}
