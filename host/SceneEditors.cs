// The editor scenes: GridEditor (TestGridGenerator), ObjectEditor (TestObjectGenerator with a ResourceLoader)
// and FacebookPay (the SDK example's Pay menu).
using UnityEngine;
using static CampHost.Build;

namespace CampHost {
    internal static partial class Scenes {
        /// <summary>
        /// The Add and Go helpers return the created component or object, so each field is set
        /// right after its object exists. The camera setup here is the same as ObjectEditor's.
        /// </summary>
        private static void GridEditor() {
            MainCamera(32, new Vector3(32, 32, -10));
            TestGridGenerator grid = Add<TestGridGenerator>("TestGridGenerator");
            grid.prefab_Gizmo = Prefabs.Gizmo;
            // character_Preview gets a plain named object from Go, not a prefab like prefab_Gizmo.
            grid.character_Preview = Go("CharacterPreview");
        }

        private static void ObjectEditor() {
            MainCamera(32, new Vector3(32, 32, -10));
            ResourceLoader loader = Add<ResourceLoader>("ResourceLoader");
            // The loader is created and filled before the generator is added, the same order
            // MainScene uses for its ResourceLoader.
            Prefabs.FillResourceLoader(loader);
            TestObjectGenerator objects = Add<TestObjectGenerator>("TestObjectGenerator");
            objects.prefab_Gizmo = Prefabs.Gizmo;
        }

        private static void FacebookPay() {
            MainCamera(5, new Vector3(0, 0, -10));
            // The Pay component is the only thing added besides the camera.
            Go("Pay").AddComponent<Facebook.Unity.Example.Pay>();
        }
    }
}
