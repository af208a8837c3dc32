/*
 * Plays runs to their end and checks the out-game boards: the continue offer, the result board,
 * the unlock meter and the return to the title. Helpers open a game on a written save, cross the
 * START line with two upward drags, and end a run with GameOver after adding points. Boards are
 * found by path under Canvas/OutGame of the MainController instance. A click invokes a board's
 * first Button, found even if it is inactive. Every click and death is followed by a Wait, so the
 * boards have settled before the next assertion.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameOverTests
{
	// A started game on a save of the given JSON (none: the first launch), past the title.
	static GameRun Open(string save)
	{
		string dir = Path.Combine(Path.GetTempPath(), "gameover-" + System.Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		// A null save leaves the folder empty, which the game takes as a first launch;
		// TrainingRunGoesStraightToTheTitle relies on this.
		if (save != null) {
			File.WriteAllText(Path.Combine(dir, "tmlcsd_2"), save);
		}
		GameRun run = new GameRun(dir);
		run.Wait(2f);
		return run;
	}

	// ... and over the START line.
	static GameRun Start(string save)
	{
		GameRun run = Open(save);
		// Two upward drags, with a release between them; the assertion below fails the test if the
		// START line was not reached.
		run.Drag(375, 200, 375, 1200, 2f);
		run.Up();
		run.Drag(375, 200, 375, 1200, 2f);
		run.Up();
		Assert.True(run.Main.IsBegin);
		return run;
	}

	// Ends the run with the given points (the hit itself is the shooting's part).
	static void Die(GameRun run, int points)
	{
		// Zero points skips AddScore, so a second death after a continue adds nothing to the run's
		// score.
		if (points > 0) {
			run.Main.Score.AddScore(points, Color.white);
		}
		run.Main.GameOver();
		run.Wait(0.5f);
	}

	static Transform Bord(string path)
	{
		return MainController.Instance.transform.Find("Canvas/OutGame/" + path);
	}

	static void Click(GameRun run, string path, float wait = 0.5f)
	{
		// The true argument lets the search include buttons on inactive children.
		Bord(path).GetComponentInChildren<Button>(true).onClick.Invoke();
		run.Wait(wait);
	}

	static string Text(string path)
	{
		return Bord(path).GetComponent<Text>().text;
	}

	static bool Active(string path)
	{
		return Bord(path).gameObject.activeSelf;
	}

	static bool Shows(string word)
	{
		// Only texts active in the hierarchy count, so a word on a hidden board does not match.
		return Object.FindObjectsOfType<Text>().Any(t => t.gameObject.activeInHierarchy && t.text == word);
	}

	[Fact]
	public void ContinueThenResultThenBackToStart()
	{
		GameRun run = Start("{\"isUpdate1_3\":true,\"coin\":100,\"topScore\":50}");
		Assert.NotEmpty(run.Main.LiveEnemies);
		Die(run, 150);
		// 150 points earns the continue offer, priced here at 10 coins.
		Assert.True(Active("ContinueBord"));
		Assert.Equal("10", Text("ContinueBord/Coins/Imgs/TextCoinCount"));

		Click(run, "ContinueBord/Coins");
		Assert.Equal(90, run.Main.Score.CoinCount);
		Assert.True(run.Main.IsPlay);
		Assert.True(Shows("CONTINUE"));

		Die(run, 0);
		// A second death in the same run gets no continue offer.
		Assert.False(Active("ContinueBord"));
		// The four-second wait lets the result board fill in before its texts are read. 150 beats
		// the saved top of 50.
		run.Wait(4f);
		Assert.Equal("NEW TOP !!", Text("GameOverBord/TextNewTop"));
		Assert.Equal("150", Text("GameOverBord/TextScore"));
		Assert.Equal("WAVE 1", Text("GameOverBord/TextWave"));

		// Skipping clears the field: no enemies or bullets, the player back at z 0 and the score
		// text at 0. Play is on again, but the run has not begun.
		Click(run, "GameOverBord/Skips", 2f);
		Assert.True(run.Main.IsPlay);
		Assert.False(run.Main.IsBegin);
		Assert.Empty(run.Main.LiveEnemies);
		Assert.Empty(run.Main.LiveEnemyBullets);
		Assert.Equal(0f, run.Main.PlayerPos.z);
		Assert.Equal("0", run.Main.transform.Find("Canvas/Score/TextScore").GetComponent<Text>().text);
	}

	[Fact]
	public void ContinueIsOfferedOncePerRunFromHundredPointsPricedByScore()
	{
		GameRun run = Open("{\"isUpdate1_3\":true,\"coin\":5}");
		// 99 points is below the offer's threshold, so the result board shows at once.
		Die(run, 99);
		Assert.False(Active("ContinueBord"));
		Assert.True(Active("GameOverBord"));
		Click(run, "GameOverBord/Skips", 2f);

		// 2100 points prices the continue at 30 coins, more than the 5 held. The coin button
		// changes nothing, while the movie button continues the run.
		Die(run, 2100);
		Assert.True(Active("ContinueBord"));
		Assert.Equal("30", Text("ContinueBord/Coins/Imgs/TextCoinCount"));
		Click(run, "ContinueBord/Coins");
		Assert.True(Active("ContinueBord"));
		Assert.False(run.Main.IsPlay);
		Assert.Equal(5, run.Main.Score.CoinCount);
		Click(run, "ContinueBord/Movies", 1f);
		Assert.False(Active("ContinueBord"));
		Assert.True(run.Main.IsPlay);
		Die(run, 0);
		Assert.False(Active("ContinueBord"));
		Assert.True(Active("GameOverBord"));
		Click(run, "GameOverBord/Skips", 2f);

		// 100 points is enough for the offer and prices it at 10; a continue used in an earlier
		// run does not block it.
		Die(run, 100);
		Assert.True(Active("ContinueBord"));
		Assert.Equal("10", Text("ContinueBord/Coins/Imgs/TextCoinCount"));
		Click(run, "ContinueBord/Skips");
		Assert.True(Active("GameOverBord"));
	}

	[Fact]
	public void BestAndTotalCountEachRunOnceThroughAContinue()
	{
		// Every machine has shown its unlock, so none plays at the reset.
		string played = string.Join(",", Enumerable.Range(0, 30).Select(i => "{\"id\":" + i + ",\"isUnlock\":true}"));
		GameRun run = Open("{\"isUpdate1_3\":true,\"coin\":100,\"topScore\":200,\"totalScore\":1000,\"gachaDataList\":[" + played + "]}");
		Die(run, 150);
		Click(run, "ContinueBord/Coins");
		run.Main.Score.AddScore(100, Color.white);
		// The run's score is 150 + 100 = 250, counted once. The total becomes 1000 + 250 = 1250,
		// not 1400, and 250 beats the top of 200.
		Die(run, 0);
		run.Wait(1f);
		Assert.Equal("NEW TOP !!", Text("GameOverBord/TextNewTop"));
		Assert.Equal(250, run.Main.Score.TopScore);
		Assert.Equal(1250, run.Main.Score.TotalScore);
		Assert.Equal(250, run.Main.Score.OldScore);
		Click(run, "GameOverBord/Skips", 2f);

		Die(run, 80);
		run.Wait(1f);
		Assert.False(run.Main.Score.IsNewBest);
		// A run below the top shows the top with two spaces after TOP. The total still grows by
		// 80, to 1330.
		Assert.Equal("TOP  250", Text("GameOverBord/TextNewTop"));
		Assert.Equal(1330, run.Main.Score.TotalScore);
	}

	// The meter starts at the points the next machine lacked before this run and counts down by them.
	[Fact]
	public void UnlockMeterCountsDownToTheNextMachine()
	{
		// At 100 total points the next machine lacks 200, so its threshold is 300. A run of 60
		// brings the meter down to 140.
		GameRun run = Open("{\"isUpdate1_3\":true,\"totalScore\":100,\"gachaDataList\":[{\"id\":0,\"isUnlock\":true}]}");
		Die(run, 60);
		Assert.Equal("200", Text("GameOverBord/UnlockMater/Score"));
		run.Wait(6f);
		Assert.Equal("140", Text("GameOverBord/UnlockMater/Score"));
		Assert.Equal("NEXT POD", Text("GameOverBord/UnlockMater/Text"));
		Click(run, "GameOverBord/Skips", 2f);

		// The next run of 150 passes the threshold (160 + 150 = 310). The meter stops at 0 instead
		// of going below and reads UNLOCKED.
		Die(run, 150);
		// Declining the continue goes to the result board, whose meter starts from the 140 left
		// after the last run.
		Click(run, "ContinueBord/Skips");
		Assert.Equal("140", Text("GameOverBord/UnlockMater/Score"));
		run.Wait(6f);
		Assert.Equal("0", Text("GameOverBord/UnlockMater/Score"));
		Assert.Equal("UNLOCKED", Text("GameOverBord/UnlockMater/Text"));
	}

	[Fact]
	public void TrainingRunGoesStraightToTheTitle()
	{
		GameRun run = Open(null);
		Assert.True(run.Main.IsTraining);
		run.Drag(375, 200, 375, 1200, 2f);
		// The drag alone moves the player forward past z 10.
		Assert.True(run.Main.PlayerPos.z > 10f);
		Die(run, 0);
		// A training death skips both the continue offer and the result board.
		Assert.True(Active("TitleBord"));
		Assert.False(Active("GameOverBord"));
		Assert.False(Active("ContinueBord"));
		run.Wait(2f);
		Assert.True(run.Main.IsPlay);
		Assert.Equal(0f, run.Main.PlayerPos.z);
	}
}
