using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Moving, time that stops when you stop, the pause overlay and obstacles.
// A drag of 300 px on the 750 px wide screen moves the player 8 (NORMAL slide level).
public class MoveTests
{
	// A run after the training (a save exists).
	static GameRun Played()
	{
		string dir = Path.Combine(Path.GetTempPath(), "gametest-" + System.Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "tmlcsd_2"), "{\"isUpdate1_3\":true}");
		GameRun run = new GameRun(dir);
		run.Wait(3f);
		return run;
	}

	static GameObject Overlay(GameRun run, string button = null)
	{
		Transform ui = run.Main.InGameUI.transform;
		return button == null ? ui.gameObject : ui.Find(button).gameObject;
	}

	static void Click(GameRun run, string button)
	{
		Overlay(run, button).GetComponentInChildren<Button>().onClick.Invoke();
		run.Wait(0.1f);
	}

	static float Hand(GameObject watch)
	{
		return watch.transform.Find("Hari1").localEulerAngles.y;
	}

	[Fact]
	public void DragMovesThePlayerAndLiftingPausesUnderTheOverlay()
	{
		GameRun run = Played();
		Assert.True(run.Main.IsPause);
		Assert.True(Overlay(run).activeSelf);
		Assert.True(Overlay(run, "Ranking").activeSelf);

		run.Drag(375, 300, 375, 600, 1f);
		Assert.False(run.Main.IsPause);
		Assert.False(Overlay(run).activeSelf);
		Assert.Equal(8f, run.Main.PlayerPos.z, 1);
		Assert.Equal(0f, run.Main.PlayerPos.x, 1);

		run.Up();
		Assert.True(run.Main.IsPause);
		Assert.True(Overlay(run).activeSelf);

		// The Slide button cycles how far a drag moves and shows the level's name.
		Click(run, "Setting");
		Click(run, "Slide");
		Assert.Equal("FAST", Overlay(run, "Slide").GetComponentInChildren<Text>().text);
		run.Drag(375, 300, 375, 600, 1f);
		Assert.Equal(20f, run.Main.PlayerPos.z, 1);
		Assert.False(Overlay(run).activeSelf);

		// Past the START line the overlay leaves out ranking, share and restore.
		run.Drag(375, 300, 375, 1300, 2f);
		run.Up();
		Assert.True(run.Main.IsBegin);
		Assert.True(Overlay(run).activeSelf);
		Assert.False(Overlay(run, "Ranking").activeSelf);
	}

	[Fact]
	public void TimeRunsOnlyWhileThePlayerMoves()
	{
		GameRun run = new GameRun();
		run.Wait(3f);
		GameObject watch = Object.FindObjectsOfType<GuidWatch>()[0].gameObject;
		float hand = Hand(watch);
		run.Wait(1f);
		Assert.Equal(hand, Hand(watch));

		// Time runs as fast as the player moves.
		run.Drag(375, 300, 375, 600, 1f);
		Assert.True(run.Main.TimeScale > 0);
		float turn = Hand(watch) - hand;
		Assert.True(turn > 0);
		hand = Hand(watch);
		run.Drag(375, 600, 375, 750, 1f);
		Assert.InRange(Hand(watch) - hand, turn * 0.4f, turn * 0.6f);

		// The finger stays down but stops (the watch reads the time of the frame before).
		run.Wait(1 / 60f);
		hand = Hand(watch);
		run.Wait(1f);
		Assert.False(run.Main.IsPause);
		Assert.Equal(0f, run.Main.TimeScale);
		Assert.Equal(hand, Hand(watch));

		run.Up();
		run.Wait(1f);
		Assert.Equal(hand, Hand(watch));
	}

	[Fact]
	public void PermitsLimitWhichWayADragMoves()
	{
		GameRun run = new GameRun();
		run.Wait(3f);
		InputManager input = run.Main.Input;
		Assert.False(input.WidthPermit);

		run.Drag(300, 300, 600, 600, 1f);
		run.Up();
		Assert.Equal(0f, run.Main.PlayerPos.x, 1);
		Assert.Equal(8f, run.Main.PlayerPos.z, 1);

		// Sideways only, as the guide sets it for dodging.
		input.WidthPermit = true;
		input.HeightPermit = false;
		run.Drag(300, 300, 600, 600, 1f);
		run.Up();
		Assert.Equal(8f, run.Main.PlayerPos.x, 1);
		Assert.Equal(8f, run.Main.PlayerPos.z, 1);

		input.HeightPermit = true;
		input.InputPermit = false;
		run.Drag(300, 300, 600, 600, 1f);
		Assert.Equal(8f, run.Main.PlayerPos.x, 1);
		Assert.Equal(8f, run.Main.PlayerPos.z, 1);
		Assert.Equal(0f, run.Main.TimeScale);
	}

	[Fact]
	public void BuildingsPushThePlayerBackToTheirEdge()
	{
		GameRun run = Played();
		// The houses stand left of the START line, their fronts at z 20.25 (player 2 wide).
		run.Drag(700, 300, 100, 300, 1f);
		run.Up();
		run.Drag(600, 300, 375, 300, 1f);
		run.Up();
		Assert.Equal(-21f, run.Main.PlayerPos.x, 1);

		run.Drag(375, 100, 375, 1300, 2f);
		Assert.Equal(19.25f, run.Main.PlayerPos.z, 2);
		// Pressed against it the player does not move, so time stands still.
		run.Drag(375, 1300, 375, 1300 + 50, 0.5f);
		Assert.Equal(19.25f, run.Main.PlayerPos.z, 2);
		Assert.Equal(0f, run.Main.TimeScale);
		run.Up();

		// Sideways along its front clear of it, then up past it.
		run.Drag(300, 300, 700, 300, 1f);
		Assert.Equal(19.25f, run.Main.PlayerPos.z, 2);
		run.Up();
		run.Drag(375, 300, 375, 900, 1f);
		Assert.True(run.Main.PlayerPos.z > 30);
	}
}
