// UI prefabs: the panels under "UI/..." and the slots and elements they instantiate.
using UnityEngine;
using UnityEngine.UI;
using static CampHost.Build;

namespace CampHost {
    internal static partial class Prefabs {
        private static void BuildUi() {
        }
    }
}
