// Part of the engine stand-in (stands in for Unity's platform services): Social (leaderboards, with
// no signed-in user), UnityEngine.Advertisements (no ad ready unless a test makes one ready) and the
// UnityEngine.SceneManagement namespace that a script imports. What they are asked is printed
// through the host.
using System;
using UnityEngine.Hosting;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		sealed class LocalUser : ILocalUser
		{
			public bool authenticated { get { return false; } }

			public void Authenticate(Action<bool> callback)
			{
				Host.Print("Social.Authenticate: not signed in");
				callback(false);
			}
		}

		static readonly ILocalUser user = new LocalUser();

		public static ILocalUser localUser { get { return user; } }

		public static void ReportScore(long score, string board, Action<bool> callback) { callback(false); }

		public static void ShowLeaderboardUI() { Host.Print("Social.ShowLeaderboardUI"); }
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed = 0,
		Skipped = 1,
		Finished = 2
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		static ShowResult? ready;

		public static bool isSupported { get { return true; } }

		public static void Initialize(string appId) { Host.Print("Advertisement.Initialize: " + appId); }

		public static bool IsReady(string placementId) { return ready.HasValue; }

		// Shows the ready ad (then none is ready) and reports its result; with none ready it fails.
		public static void Show(string placementId, ShowOptions showOptions)
		{
			ShowResult result = ready ?? ShowResult.Failed;
			Host.Print(ready.HasValue ? "ad shown: " + placementId + " " + result : "ad not ready: " + placementId);
			ready = null;
			if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(result);
		}

		// For tests only: makes one ad ready, which ends with the given result when shown.
		public static void MakeReadyForTest(ShowResult result) { ready = result; }

		internal static void Reset() { ready = null; }
	}
}

namespace UnityEngine.SceneManagement
{
	// Imported by a script that uses nothing from it; scenes load through Application.LoadLevel.
	public static class SceneManager
	{
	}
}
