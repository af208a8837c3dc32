// Stand-in for the device's local notifications behind the game's Notify: keeps the scheduled
// notifications and prints each one scheduled.
using System.Collections.Generic;
using UnityEngine;

namespace Services
{
	public static class LocalNotification
	{
		public class Entry
		{
			public double seconds;
			public string text;
		}

		public static readonly List<Entry> Scheduled = new List<Entry>();

		public static void Schedule(double seconds, string text)
		{
			Scheduled.Add(new Entry { seconds = seconds, text = text });
			Debug.Log("Notify: local push in " + seconds + "s: " + text);
		}

		public static void ClearAll()
		{
			Scheduled.Clear();
		}
	}
}
