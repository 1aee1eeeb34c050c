// World prefabs: buildings, nature objects, characters, effects, the guide, dropped items, bubbles, the
// world-space text elements and gauges, and the grid gizmo.
using UnityEngine;
using static CampHost.Build;

namespace CampHost {
    internal static partial class Prefabs {
        public static GameObject Gizmo;

        private static void BuildWorld() {
        }

        public static void FillResourceLoader(ResourceLoader loader) {
        }
    }
}
