// Stand-in for the Unity engine's tile assets (UnityEngine.Tilemaps): TileBase and RuleTile, the base class
// of src/UnityEngine/RuleTile.cs. Nothing in the game places tiles; they only have to exist.
using System;

namespace UnityEngine.Tilemaps {
    public abstract class TileBase : Object {
    }

    public class RuleTile : TileBase {
        public virtual Type m_NeighborType {
            get { return null; }
        }
    }
}
