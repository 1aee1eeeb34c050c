// The prefab table: prefab originals built in code (no lifecycle runs on them), handed out by
// Resources.Load and by the scenes' prefab fields. World prefabs are in PrefabsWorld.cs, UI panels in
// PrefabsUI.cs.
using UnityEngine;

namespace CampHost {
    internal static partial class Prefabs {
        public static void Build() {
            if (Resources.Prefabs.Count > 0) {
                return;
            }
            Engine.BuildingAssets = true;
            try {
                BuildWorld();
                BuildUi();
            }
            finally {
                Engine.BuildingAssets = false;
            }
        }

        private static void Register(string path, GameObject prefab) {
            Resources.Prefabs[path] = prefab;
        }
    }
}
