// Stand-in for the analytics service behind the game's AnalyticsData: prints each event sent with
// its values.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Services
{
	public static class Analytics
	{
		public static void SendEvent(string name, Dictionary<string, object> values)
		{
			Debug.Log("Analytics: " + name + " " + string.Join(" ", values.Select(v => v.Key + "=" + v.Value)));
		}
	}
}
