/*
 * Component that holds a list of cache handles on its game object.
 */
using System.Collections.Generic;
using UnityEngine;
using x.Game;
using Handles;

namespace x.Game.MonoBehavior
{
    class ResourceDependency : MonoBehaviour
    {

        public List<CacheHandle> m_refs = new List<CacheHandle>();

    }

}
