/*
 * Drives the lobby's bonus and theater pickups end to end. Each test writes a save with a coin
 * count, a last bonus time some hours back and the first-time flags, starts a GameRun on it, walks
 * the character into the pickup with simulated drags and reads the change in coins.
 * LocalNotification and AdNetwork are static, so their state carries between tests; the first test
 * clears the notification list before counting it.
 */
using System;
using System.Globalization;
using System.IO;
using Services;
using Xunit;

public class BonusTests
{
	static GameRun Start(int coin, double bonusHoursAgo, bool spitedFirst, int seed = 1)
	{
		string dir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		// The time uses the invariant culture, so the saved text does not depend on the machine's
		// culture settings. A bonusHoursAgo of 0 puts the last bonus at the current time.
		string time = DateTime.Now.AddHours(-bonusHoursAgo).ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
		// Both first-time flags get the same value, so passing false tests a first bonus and a
		// first theater together.
		File.WriteAllText(Path.Combine(dir, "tmlcsd_2"), "{\"isUpdate1_3\":true,\"coin\":" + coin + ",\"oldBonusTime\":\"" + time
			+ "\",\"isSpitedFirstBonus\":" + (spitedFirst ? "true" : "false") + ",\"isSpitedFirstTheater\":" + (spitedFirst ? "true" : "false") + "}");
		GameRun run = new GameRun(dir, UnityEngine.SystemLanguage.English, seed);
		run.Wait(3);
		return run;
	}

	// お宝（x -10, z -8）に歩いて入る
	static void WalkIntoBonus(GameRun run)
	{
		// The finger stays down through the Wait at (0, 300) and is only lifted after it.
		run.Drag(375, 600, 0, 300, 1);
		run.Wait(3);
		run.Up();
	}

	// シアター（x -18, z -8）に歩いて入る
	static void WalkIntoTheater(GameRun run)
	{
		run.Drag(375, 600, 0, 600, 1);
		run.Drag(0, 600, 0, 300, 1);
		run.Up();
		run.Drag(375, 600, 0, 600, 1);
		run.Wait(3);
		run.Up();
	}

	static int Gain(GameRun run, bool theater)
	{
		int before = run.Main.Score.CoinCount;
		// The cast gives both branches the common type Component. The pickup must already be
		// showing, so a hidden one fails here instead of returning a gain of 0.
		Assert.True((theater ? (UnityEngine.Component)run.Main.Theater : run.Main.Bonus).gameObject.activeSelf);
		if (theater) WalkIntoTheater(run); else WalkIntoBonus(run);
		return run.Main.Score.CoinCount - before;
	}

	[Fact]
	public void BonusSpitsCoinsOnceEverySixHours()
	{
		LocalNotification.ClearAll();
		// 6.1 hours is just past the six-hour gap; the 5.9-hour start at the end of this test
		// shows the pickup stays hidden below it.
		GameRun run = Start(30, 6.1, true);
		Assert.Equal(60, Gain(run, false));
		// 21600 seconds is six hours. Taking the bonus schedules exactly one notification.
		Assert.Equal(21600, Assert.Single(LocalNotification.Scheduled).seconds);
		Assert.False(run.Main.Bonus.gameObject.activeSelf);
		run.Main.ResetGame();
		run.Wait(1);
		Assert.False(run.Main.Bonus.gameObject.activeSelf);

		// Reopening the same save folder checks that the 30 + 60 = 90 coins and the taken bonus
		// were both stored.
		run = new GameRun(run.SaveDir);
		run.Wait(3);
		Assert.Equal(90, run.Main.Score.CoinCount);
		Assert.False(run.Main.Bonus.gameObject.activeSelf);
		Assert.False(Start(30, 5.9, true).Main.Bonus.gameObject.activeSelf);
	}

	[Fact]
	public void SpitCountsGoByFirstTimeAndCoinsHeld()
	{
		Assert.Equal(90, Gain(Start(100, 7, false), false));
		// With the flags set, holding more than 40 coins lowers the gain by 10 for the bonus (60
		// to 50) and by 20 for the theater (60 to 40). A first-time spit gives 90 and 80 even with
		// 100 coins.
		Assert.Equal(60, Gain(Start(40, 7, true), false));
		Assert.Equal(50, Gain(Start(41, 7, true), false));
		// シアターは広告を見たあと
		Assert.Equal(80, Gain(Start(100, 0, false), true));
		Assert.Equal(60, Gain(Start(40, 0, true), true));
		Assert.Equal(40, Gain(Start(41, 0, true), true));
	}

	[Fact]
	public void CancelledTheaterAdGivesInputBackAndHides()
	{
		GameRun run = Start(10, 0, true);
		// The next ad is cancelled, so walking into the theater gains nothing, but it must still
		// hand input back and hide the theater.
		AdNetwork.CancelNext();
		Assert.Equal(0, Gain(run, true));
		Assert.True(run.Main.Input.InputPermit);
		Assert.False(run.Main.Theater.gameObject.activeSelf);
	}

	[Fact]
	public void NeitherShowsInTrainingAndTheBonusSkipsOneResetAfterIt()
	{
		// An empty save folder is a first launch, which starts in training.
		GameRun run = new GameRun();
		run.Wait(2);
		Assert.False(run.Main.Bonus.gameObject.activeSelf);
		Assert.False(run.Main.Theater.gameObject.activeSelf);
		run.Main.IsTraining = false;
		run.Main.ResetGame();
		run.Wait(1);
		Assert.False(run.Main.Bonus.gameObject.activeSelf);
		// The first reset after training still leaves the bonus hidden; only the second reset
		// shows it.
		run.Main.ResetGame();
		run.Wait(1);
		Assert.True(run.Main.Bonus.gameObject.activeSelf);
	}
}
