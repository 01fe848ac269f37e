// Stand-in for Unity Ads: no ad service is rebuilt. Whether an ad is ready and how the player ends it
// are set by the host or a test; a shown ad reports that result on the next frame.
using System;
using System.Collections.Generic;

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
        public static bool ready;
        public static ShowResult result;
        private static readonly List<Action> shown = new List<Action>();

        public static bool IsReady() {
            return ready;
        }

        public static void Show(string placementId, ShowOptions options) {
            Engine.Say("ad: " + placementId + " " + result);
            ShowResult end = result;
            shown.Add(() => options.resultCallback(end));
        }

        internal static void Reset() {
            ready = true;
            result = ShowResult.Finished;
            shown.Clear();
        }

        internal static void Deliver() {
            Action[] now = shown.ToArray();
            shown.Clear();
            foreach (Action callback in now) {
                callback();
            }
        }
    }
}
