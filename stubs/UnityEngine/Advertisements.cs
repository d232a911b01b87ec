// Stand-in for the engine's ads package (the ad service is not here). Once initialised it always has
// an ad ready: a blank ad that runs to its end.
using System;

namespace UnityEngine.Advertisements {
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement {
        public static string gameId { get; private set; } = "";
        public static bool isInitialized { get; private set; }

        public static void Initialize(string id) {
            gameId = id;
            isInitialized = true;
        }

        public static bool IsReady(string placementId) { return isInitialized; }

        /// <summary>The blank ad ends on the next frame.</summary>
        public static void Show(string placementId, ShowOptions options) {
            EngineLoop.Later(() => options.resultCallback(ShowResult.Finished));
        }
    }
}
