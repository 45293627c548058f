// Stand-in for the Unity Ads plug-in (an ad service): a rewarded video that finishes once the service is initialised.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool initialized;
		public static void Initialize(string gameId) { initialized = true; }
		public static void Show(string placementId, ShowOptions options)
		{
			options.resultCallback?.Invoke(initialized ? ShowResult.Finished : ShowResult.Failed);
		}
	}
}
