/*
 * Checks the in-game overlay through its buttons: sound, slide and quality levels, the once-a-day
 * share reward and the ranking boards. Each test writes a JSON save into a fresh temp folder,
 * starts a GameRun on it and clicks buttons found by name under InGameUI. A second GameRun on the
 * same folder shows what was kept, and the ranking test reads reported scores from console output
 * captured during the click.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OverlayTests
{
	static GameRun Start(MainSaveData save, string dir = null)
	{
		// With a save, isUpdate1_3 is forced true before writing; with null, the run starts on
		// whatever the given folder already holds, which is how a restart reads the earlier save.
		if (save != null) {
			dir = Path.Combine(Path.GetTempPath(), "overlaytest-" + Guid.NewGuid().ToString("N"));
			save.isUpdate1_3 = true;
			Directory.CreateDirectory(dir);
			File.WriteAllText(Path.Combine(dir, "tmlcsd_2"), LitJson.JsonMapper.ToJson(save));
		}
		GameRun run = new GameRun(dir);
		run.Wait(3f);
		return run;
	}

	static Transform UI(GameRun run, string name)
	{
		return run.Main.InGameUI.transform.Find(name);
	}

	static void Click(GameRun run, string name, bool step = true)
	{
		// The true argument also finds a button on an inactive child; with step false no engine
		// frame runs, so two clicks can land in the same frame.
		UI(run, name).GetComponentInChildren<Button>(true).onClick.Invoke();
		if (step)
			EngineLoop.Step();
	}

	static string Level(GameRun run, string name)
	{
		return UI(run, name).Find("TextLevel").GetComponent<Text>().text;
	}

	[Fact]
	public void SettingsChangeAndOutlastARestartAndShareRewardsOnce()
	{
		GameRun run = Start(new MainSaveData { coin = 40, oldRewardShareTime = DateTime.Now.AddDays(-1) });
		Assert.True(run.Main.InGameUI.gameObject.activeSelf);
		Assert.False(UI(run, "Sound").gameObject.activeSelf);
		Click(run, "Setting");
		Assert.True(UI(run, "Sound").gameObject.activeSelf);
		Click(run, "Sound");
		Click(run, "Slide");
		Click(run, "Quality");
		Assert.True(run.Main.SoundMaker.IsMute);
		Assert.Equal("FAST", Level(run, "Slide"));
		Assert.Equal("FAST", Level(run, "Quality"));

		Assert.True(UI(run, "Share/Coins").gameObject.activeSelf);
		// The first share adds the reward, taking coins from 40 to 70, and hides the coin badge;
		// the second adds nothing.
		Click(run, "Share");
		run.Wait(1f);
		Assert.Equal(70, run.Main.Score.CoinCount);
		Assert.False(UI(run, "Share/Coins").gameObject.activeSelf);
		Click(run, "Share");
		run.Wait(1f);
		Assert.Equal(70, run.Main.Score.CoinCount);

		run = Start(null, run.SaveDir);
		Assert.True(run.Main.SoundMaker.IsMute);
		Assert.Same(run.Main.InGameUI.spriteSoundOff, UI(run, "Sound/ImgIcon").GetComponent<Image>().sprite);
		Assert.Equal("FAST", Level(run, "Slide"));
		Assert.Equal("FAST", Level(run, "Quality"));
		Assert.Equal(70, run.Main.Score.CoinCount);
		Assert.False(run.Main.SnsManager.CanReward());
	}

	// リワードは日付が変わったら（24時間ではなく）
	[Fact]
	public void ShareRewardIsDueFromTheNextCalendarDay()
	{
		// A last share at today's midnight is not yet due, so the badge stays hidden and coins
		// stay 40; one second earlier falls on yesterday and makes it due.
		GameRun run = Start(new MainSaveData { coin = 40, oldRewardShareTime = DateTime.Now.Date });
		Assert.False(UI(run, "Share/Coins").gameObject.activeSelf);
		Click(run, "Share");
		run.Wait(1f);
		Assert.Equal(40, run.Main.Score.CoinCount);

		run = Start(new MainSaveData { coin = 40, oldRewardShareTime = DateTime.Now.Date.AddSeconds(-1) });
		Assert.True(UI(run, "Share/Coins").gameObject.activeSelf);
	}

	// ボタン音はFAST（SoundPool）で鳴らしたぶんだけplayが呼ばれる：1フレーム1回、ミュート中は0回
	[Fact]
	public void ButtonSoundPlaysOncePerFrameAndNotWhileMuted()
	{
		GameRun run = Start(new MainSaveData { useSoundPool = true });
		var calls = run.Main.SoundMaker.seShortageCoin.pool.Calls;
		Func<int> plays = () => calls.FindAll(c => c == "play").Count;
		int n = plays();
		// The unstepped click and the next one share a frame and add one play; each later click in
		// its own frame adds one. The Sound click that mutes, and clicks while muted, add none;
		// the Sound click that unmutes adds one.
		Click(run, "Setting", false);
		Click(run, "Setting");
		Assert.Equal(n + 1, plays());
		Click(run, "Setting");
		Assert.Equal(n + 2, plays());

		Click(run, "Sound");
		Click(run, "Setting");
		Click(run, "Setting");
		Assert.Equal(n + 2, plays());
		Click(run, "Sound");
		Assert.Equal(n + 3, plays());
	}

	/// <summary>
	/// Plays one run on the given save and returns what the console printed while Ranking was
	/// clicked. It first empties the private board table of the Play Games platform instance, so
	/// scores reported by an earlier call do not show up.
	/// </summary>
	static string PlayAndShowBoards(MainSaveData save)
	{
		((System.Collections.IDictionary)typeof(UnityEngine.SocialPlatforms.Local).GetField("_boards", BindingFlags.NonPublic | BindingFlags.Instance)
			.GetValue(GooglePlayGames.PlayGamesPlatform.Instance)).Clear();
		// 道具屋まで解除済み（STARTラインはz=53）
		save.totalScore = 3000;
		for (int i = 0; i < 30; i++)
			save.gachaDataList.Add(new GachaSaveData { id = (GachaID)i, isUnlock = true });
		GameRun run = Start(save);
		for (int i = 0; i < 3; i++) {
			run.Drag(330, 100, 330, 1200, 5f);
			run.Up();
		}
		Assert.True(run.Main.IsBegin);
		run.Main.Score.AddScore(40, Color.white);
		run.Main.GameOver();
		run.Wait(3f);
		// Skips the continue board, then the game-over board, to get back to the overlay.
		run.Main.OutGame.transform.Find("ContinueBord/Skips").GetComponentInChildren<Button>(true).onClick.Invoke();
		run.Wait(3f);
		run.Main.OutGame.transform.Find("GameOverBord/Skips").GetComponentInChildren<Button>(true).onClick.Invoke();
		run.Wait(3f);
		StringWriter shown = new StringWriter();
		TextWriter old = Console.Out;
		Console.SetOut(shown);
		// Output is redirected only around the click and restored in finally, even if the click
		// throws.
		try {
			Click(run, "Ranking");
		} finally {
			Console.SetOut(old);
		}
		return shown.ToString();
	}

	// 共有ボードと、IDがNONEでなければキャラクターのボードにも
	[Fact]
	public void RankingShowsTheReportedScoreOnTheSharedAndTheCharactersBoard()
	{
		string shown = PlayAndShowBoards(new MainSaveData());
		Assert.Contains("Leaderboard YOUR_LEADERBOARD_ID: 40", shown);
		Assert.DoesNotContain("NONE", shown);

		MainSaveData gon = new MainSaveData { curPlayerType = PlayerType.GON1 };
		gon.playerDataList.Add(new PlayerSaveData { type = PlayerType.GON1, life = 3 });
		shown = PlayAndShowBoards(gon);
		Assert.Contains("Leaderboard YOUR_LEADERBOARD_ID: 40", shown);
		Assert.Contains("Leaderboard GON1: 40", shown);
	}
}
