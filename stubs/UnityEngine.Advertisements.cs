// Stand-in for Unity Ads (UnityEngine.Advertisements): there is no ad network here, so every ad
// fails unless a test's own call sets Answer.
namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public bool pause;
		public System.Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isSupported = true;
		public static bool allowPrecache;
		public static string gameId;
		public static ShowResult Answer = ShowResult.Failed;
		public static void Initialize(string appId, bool testMode) { gameId = appId; }
		public static void Show(string zoneId, ShowOptions options) { options.resultCallback(Answer); }
	}
}
