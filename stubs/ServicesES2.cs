// Stand-in for the ES2 save plug-in: saves strings under keys, one file per key, in
// UnityEngine.Application.persistentDataPath.
using System.IO;
using UnityEngine;

public static class ES2
{
	static string PathOf(string key)
	{
		return Path.Combine(Application.persistentDataPath, key);
	}

	public static void Save(string value, string key)
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(PathOf(key), value);
	}

	public static bool Exists(string key)
	{
		return File.Exists(PathOf(key));
	}

	public static T Load<T>(string key)
	{
		return (T)(object)File.ReadAllText(PathOf(key));
	}
}
