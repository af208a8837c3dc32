// Stand-in for the device's share sheet and screen capture behind the game's SnsManager: sharing
// prints the text and address and completes; the screen photo is a blank texture of screen size.
using System;
using UnityEngine;

namespace Services
{
	public static class ShareSheet
	{
		public static void Share(string text, string url, Texture2D image, Action<bool> finished)
		{
			Debug.Log("Share: " + text + " " + url + (image != null ? " [photo " + image.width + "x" + image.height + "]" : ""));
			finished(true);
		}
	}

	public static class ScreenPhoto
	{
		public static Texture2D Capture()
		{
			return new Texture2D(Screen.width, Screen.height);
		}
	}
}
