// Stand-in for the Unity engine's scene manager (UnityEngine.SceneManagement): loading a build index ends the
// frame's scene and has the host build the scene of that index.
namespace UnityEngine {
    public class AsyncOperation : YieldInstruction {
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) {
            Engine.RequestScene(sceneBuildIndex);
            return new AsyncOperation();
        }
    }
}
