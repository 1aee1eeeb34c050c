// The Main scene (build index 1): GameManager and the managers, the world, the HUD and the canvases.
using UnityEngine;
using UnityEngine.UI;
using static CampHost.Build;

namespace CampHost {
    internal static partial class Scenes {
        private static void Main() {
        }
    }
}
