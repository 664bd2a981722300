// Stand-in for the Unity Ads SDK: no ad network is reached. Showing an ad reports its start and a
// finished result to the listeners, as a watched ad does (a test may set another result).
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public interface IUnityAdsListener
    {
        void OnUnityAdsReady(string placementId);
        void OnUnityAdsDidError(string message);
        void OnUnityAdsDidStart(string placementId);
        void OnUnityAdsDidFinish(string placementId, ShowResult showResult);
    }

    public static class Advertisement
    {
        static readonly List<IUnityAdsListener> listeners = new List<IUnityAdsListener>();
        public static ShowResult showResult = ShowResult.Finished;

        public static void AddListener(IUnityAdsListener listener) { listeners.Add(listener); }

        public static void Initialize(string gameId, bool testMode)
        {
            Debug.Log("Advertisement.Initialize " + gameId);
        }

        public static void Show(string placementId)
        {
            foreach (var l in listeners.ToArray()) l.OnUnityAdsDidStart(placementId);
            foreach (var l in listeners.ToArray()) l.OnUnityAdsDidFinish(placementId, showResult);
        }
    }
}
