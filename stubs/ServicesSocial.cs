// Stand-in for UnityEngine.Social, UnityEngine.SocialPlatforms and the GooglePlayGames plug-in:
// a leaderboard service whose sign-in succeeds and which keeps each board's best reported score.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowLeaderboardUI();
	}

	public class LocalUser : ILocalUser
	{
		public bool authenticated { get; private set; }
		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			Debug.Log("Social: signed in");
			// Runs the callback at once, inside Authenticate, and sign-in is never refused.
			callback(true);
		}
	}

	public class Local : ISocialPlatform
	{
		readonly LocalUser _user = new LocalUser();
		readonly Dictionary<string, long> _boards = new Dictionary<string, long>();

		public ILocalUser localUser { get { return _user; } }

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!_user.authenticated) {
				callback(false);
				return;
			}
			long best;
			// A higher score counts as better. A lower report still answers true but leaves the
			// board unchanged.
			if (!_boards.TryGetValue(board, out best) || score > best)
				_boards[board] = score;
			callback(true);
		}

		public void ShowLeaderboardUI()
		{
			if (_boards.Count == 0)
				Debug.Log("Leaderboard: no scores");
			foreach (var b in _boards)
				Debug.Log("Leaderboard " + b.Key + ": " + b.Value);
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active = new Local();
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : Local
	{
		public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform();

		public static PlayGamesPlatform Activate()
		{
			UnityEngine.Social.Active = Instance;
			return Instance;
		}
	}
}
