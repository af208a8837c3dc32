/*
 * Checks that the save file in a run's folder carries coins, mute, a bought character and the top
 * score into a new GameRun on the same folder, and that nothing is saved while training runs. The
 * restart test seeds the save as JSON text; the first-start test begins with no folder and sees
 * the file only after training is turned off.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SaveTests
{
	static string SavePath(GameRun run) { return Path.Combine(run.SaveDir, "tmlcsd_2"); }

	static void Click(GameRun run, string path)
	{
		run.Main.transform.Find(path).GetComponentInChildren<Button>().onClick.Invoke();
		run.Wait(0.1f);
	}

	// Crosses the START line (z 35) and runs until the game begins.
	static void CrossStart(GameRun run)
	{
		// 1230 px over 3 s, then 400 px over 1 s, lifting the finger after each.
		run.Drag(375, 100, 375, 1330, 3);
		run.Up();
		run.Drag(375, 100, 375, 500, 1);
		run.Up();
	}

	[Fact]
	public void ProgressSurvivesARestart()
	{
		string dir = Path.Combine(Path.GetTempPath(), "gametest-" + System.Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		// 500 coins, total score 300, a bonus time written in an invariant format so the text does
		// not vary with the machine's culture, and gacha entries 0 and 18 unlocked.
		File.WriteAllText(Path.Combine(dir, "tmlcsd_2"), "{\"isUpdate1_3\":true,\"coin\":500,\"totalScore\":300,\"oldBonusTime\":\""
			+ System.DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture)
			+ "\",\"gachaDataList\":[{\"id\":0,\"isUnlock\":true},{\"id\":18,\"isUnlock\":true}]}");
		GameRun run = new GameRun(dir);
		run.Wait(3);
		// 機械に入ってキャラクターを買う
		run.Drag(375, 300, 600, 660, 1);
		run.Up();
		run.Wait(6);
		// Single throws unless exactly one player other than the current one is in the scene: the
		// bought one.
		PlayerController bought = Object.FindObjectsOfType<PlayerController>().Single(p => p != run.Main.CurPlayer);
		PlayerType type = bought.Data.type;
		int life = bought.Life;
		Click(run, "Canvas/InGameUI/Setting");
		Click(run, "Canvas/InGameUI/Sound");
		Assert.True(run.Main.SoundMaker.IsMute);
		CrossStart(run);
		Assert.True(run.Main.IsBegin);
		run.Main.Score.AddScore(7, Color.white);
		run.Main.GameOver();
		int coins = run.Main.Score.CoinCount;
		// 500 at the start, 400 after the purchase and a run scoring 7.
		Assert.Equal(400, coins);

		run = new GameRun(dir);
		run.Wait(3);
		Assert.False(run.Main.IsTraining);
		Assert.Equal(coins, run.Main.Score.CoinCount);
		Assert.Equal("400", run.Main.Score.transform.Find("TextCoin").GetComponent<Text>().text);
		Assert.True(run.Main.SoundMaker.IsMute);
		PlayerController back = Object.FindObjectsOfType<PlayerController>().Single(p => p != run.Main.CurPlayer);
		Assert.Equal(type, back.Data.type);
		Assert.Equal(life, back.Life);
		CrossStart(run);
		run.Main.GameOver();
		run.Wait(4);
		// The second run adds no score, so the board still shows the first run's 7 as the top.
		Assert.Equal("TOP  7", run.Main.transform.Find("Canvas/OutGame/GameOverBord/TextNewTop").GetComponent<Text>().text);
	}

	[Fact]
	public void FirstStartHasDefaultsAndSavesNothingUntilTrainingEnds()
	{
		GameRun run = new GameRun();
		run.Wait(2);
		MainController main = run.Main;
		Assert.True(main.IsTraining);
		Assert.Equal(0, main.Score.CoinCount);
		Assert.Equal(0, main.Score.TopScore);
		Assert.False(main.SoundMaker.IsMute);

		main.Score.AddCoin(50, false);
		main.SaveManager.SaveAll(true);
		EngineLoop.SendApplicationPause(true);
		EngineLoop.Step();
		// Even a forced SaveAll followed by an application pause leaves no save file while
		// training.
		Assert.False(File.Exists(SavePath(run)));
		// ポーズではプレファレンスだけ書き出す
		Assert.True(File.Exists(Path.Combine(run.SaveDir, "PlayerPrefs.txt")));

		// トレーニングが終われば保存される
		main.IsTraining = false;
		main.SaveManager.SaveAll();
		Assert.True(File.Exists(SavePath(run)));
		run = new GameRun(run.SaveDir);
		Assert.False(run.Main.IsTraining);
		Assert.Equal(50, run.Main.Score.CoinCount);
	}
}
