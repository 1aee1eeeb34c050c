/*
 * Generic RuleTile whose neighbor type is fixed to the type argument.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

namespace UnityEngine
{
    public class RuleTile<T> : RuleTile
    {
        public sealed override System.Type m_NeighborType { get { return typeof(T); } }
    }
}
