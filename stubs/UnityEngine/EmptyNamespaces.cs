// Stand-in for the Unity engine's namespaces UnityEngine.U2D and UnityEngine.Rendering: UI_MapPanel imports
// them and uses nothing from them.
namespace UnityEngine.U2D {
}

namespace UnityEngine.Rendering {
}
