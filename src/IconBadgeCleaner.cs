using UnityEngine;
using System.Runtime.InteropServices;

public class IconBadgeCleaner{
	[DllImport("__Internal")]
	private static extern void CleanIconBadge_();

	public static void Clean()
	{
		#if !UNITY_EDITOR && UNITY_IOS
		CleanIconBadge_ ();
		#endif
	}
}
