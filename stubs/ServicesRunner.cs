// Stand-in helper for the outside services (billing, ads): they answer asynchronously, so their
// answers are delivered by this hidden object on a later frame of the engine loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Services
{
	internal class ServiceRunner : MonoBehaviour
	{
		static ServiceRunner _instance;
		readonly List<KeyValuePair<int, Action>> _queue = new List<KeyValuePair<int, Action>>();

		// Runs the action in the first Update of a frame after this one.
		public static void Later(Action action)
		{
			if (_instance == null)
				_instance = new GameObject("ServiceRunner").AddComponent<ServiceRunner>();
			_instance._queue.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
		}

		// Whether the action still waits (a cleared scene drops what waited).
		public static bool Pending(Action action)
		{
			return _instance != null && _instance._queue.Exists(p => p.Value == action);
		}

		void Update()
		{
			var due = _queue.FindAll(p => p.Key < Time.frameCount);
			_queue.RemoveAll(p => p.Key < Time.frameCount);
			foreach (var p in due)
				p.Value();
		}
	}
}
