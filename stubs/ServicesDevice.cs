// Stand-in for the device parts of the engine: UnityEngine.iOS.ReplayKit (screen recording),
// Handheld (activity indicator) and AndroidJavaObject/AndroidJavaClass (Java calls, here a sound
// pool). They record their state and print what they were asked.
using System.Collections.Generic;

namespace UnityEngine.iOS
{
	public static class ReplayKit
	{
		public static bool isRecording { get; private set; }
		public static bool recordingAvailable { get; private set; }

		public static bool StartRecording(bool enableMicrophone = false)
		{
			if (isRecording)
				return false;
			isRecording = true;
			Debug.Log("ReplayKit: start recording" + (enableMicrophone ? " with mic" : ""));
			return true;
		}

		public static bool StopRecording()
		{
			if (!isRecording)
				return false;
			isRecording = false;
			recordingAvailable = true;
			Debug.Log("ReplayKit: stop recording");
			return true;
		}

		public static bool Preview()
		{
			if (!recordingAvailable)
				return false;
			Debug.Log("ReplayKit: preview");
			return true;
		}

		public static bool Discard()
		{
			if (!recordingAvailable)
				return false;
			recordingAvailable = false;
			Debug.Log("ReplayKit: discard");
			return true;
		}
	}
}

namespace UnityEngine
{
	public enum AndroidActivityIndicatorStyle { DontShow = -1 }

	public static class Handheld
	{
		static AndroidActivityIndicatorStyle _style;
		static bool _shown;

		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { _style = style; }

		public static void StartActivityIndicator()
		{
			if (_shown || _style == AndroidActivityIndicatorStyle.DontShow)
				return;
			_shown = true;
			Debug.Log("Indicator: shown");
		}

		public static void StopActivityIndicator()
		{
			if (!_shown)
				return;
			_shown = false;
			Debug.Log("Indicator: hidden");
		}
	}

	// A Java object on the device. Calls are recorded in Calls; a SoundPool hands out increasing
	// sound ids from "load" and stream ids from "play" (0 for a sound id it never loaded).
	public class AndroidJavaObject
	{
		public readonly string className;
		public readonly List<string> Calls = new List<string>();
		int _lastId;
		int _lastStream;

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		public void Call(string methodName, params object[] args) { Invoke(methodName, args); }

		public T Call<T>(string methodName, params object[] args) { return Convert<T>(methodName, Invoke(methodName, args)); }

		public T GetStatic<T>(string fieldName) { return Convert<T>(fieldName, null); }

		object Invoke(string methodName, object[] args)
		{
			Calls.Add(methodName);
			if (!className.EndsWith("SoundPool"))
				return null;
			if (methodName == "load")
				return ++_lastId;
			if (methodName == "play")
				return args.Length > 0 && args[0] is int id && id > 0 && id <= _lastId ? ++_lastStream : 0;
			return null;
		}

		// Objects returned from Java (context, assets, file descriptors) are new device objects named
		// after what gave them.
		T Convert<T>(string name, object value)
		{
			if (value != null)
				return (T)value;
			if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)))
				return (T)(object)new AndroidJavaObject(className + "." + name);
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
