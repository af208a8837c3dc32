// Test helper: starts the game as the host does (SceneMaker, MainController) on a fresh engine and save folder.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameRun
{
	public string SaveDir;
	public MainController Main { get { return MainController.Instance; } }

	public GameRun(string saveDir = null, SystemLanguage lang = SystemLanguage.English, int seed = 1)
	{
		EngineLoop.Clear();
		SaveDir = saveDir ?? Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(SaveDir);
		Application.persistentDataPath = SaveDir;
		Application.systemLanguage = lang;
		UnityEngine.Random.InitState(seed);
		SceneMaker.Make();
		Wait(0.1f);
	}

	public void Wait(float seconds)
	{
		EngineLoop.Run(seconds);
	}

	// Drags the finger from one screen point to another over the given time, keeping it down.
	public void Drag(float x0, float y0, float x1, float y1, float seconds)
	{
		Input.SetFinger(true, new Vector3(x0, y0, 0));
		EngineLoop.Step();
		int n = Math.Max(1, (int)(seconds * 60));
		for (int i = 1; i <= n; i++) {
			Input.SetFinger(true, Vector3.Lerp(new Vector3(x0, y0, 0), new Vector3(x1, y1, 0), (float)i / n));
			EngineLoop.Step();
		}
	}

	public void Up()
	{
		Input.SetFinger(false, Vector3.zero);
		EngineLoop.Step();
	}
}
