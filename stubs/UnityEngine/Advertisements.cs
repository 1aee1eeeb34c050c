// Stand-in for the Unity Ads service (UnityEngine.Advertisements), an ad service that can't be had here:
// it initialises at once, is always ready, and Show plays the ad to its end (Finished).
using System;

namespace UnityEngine.Advertisements {
    public enum ShowResult {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement {
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId) {
            isInitialized = true;
        }

        public static bool IsReady() {
            return isInitialized;
        }

        public static void Show(string placementId, ShowOptions options) {
            Debug.Log("[ad] played to its end");
            if (options != null && options.resultCallback != null) {
                options.resultCallback(ShowResult.Finished);
            }
        }
    }
}
