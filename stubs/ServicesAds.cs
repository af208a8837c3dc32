// Stand-in for the video ad network behind the game's AdsManager: always has a video ready, shows it
// and reports the result on a later frame. A test may make the next video be skipped (CancelNext).
using System;
using UnityEngine;

namespace Services
{
	public static class AdNetwork
	{
		static Action _showing;
		static bool _cancelNext;

		public static bool IsReady { get { return _showing == null || !ServiceRunner.Pending(_showing); } }

		// Test hook: the viewer skips the next video, which then finishes unwatched.
		public static void CancelNext() { _cancelNext = true; }

		// Calls finished(true) when the video was watched to the end, finished(false) when skipped.
		public static void Show(Action<bool> finished)
		{
			bool watched = !_cancelNext;
			_cancelNext = false;
			Debug.Log("Ads: video shown");
			_showing = () => {
				Debug.Log(watched ? "Ads: video finished" : "Ads: video skipped");
				finished(watched);
			};
			ServiceRunner.Later(_showing);
		}
	}
}
