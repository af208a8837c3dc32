/*
 * Drives the game through GameRun to check what a launch shows. With no save directory, the run
 * lands in training with play enabled and the training text set for the system language. A save
 * file already in the directory makes the launch skip training and pause play behind a new-weapons
 * notice. Closing the notice resumes play, and once that state is saved, a relaunch from the same
 * directory plays at once with the dialog hidden.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstLaunchReachesTheTraining()
	{
		GameRun run = new GameRun();
		run.Wait(2f);
		Assert.True(run.Main.IsTraining);
		Assert.True(run.Main.IsPlay);
		TrainingTextController text = Object.FindObjectsOfType<TrainingTextController>()[0];
		Assert.Equal("TIME  STOPS\nWHEN YOU  STOP", text.textMesh.text);

		// A null directory gives a first launch again; the text is read straight after
		// construction, without any Wait.
		run = new GameRun(null, SystemLanguage.Japanese);
		Assert.Equal("あなたがとまると\n時間もとまる", Object.FindObjectsOfType<TrainingTextController>()[0].textMesh.text);
	}

	[Fact]
	public void ALaterLaunchSkipsTheTrainingAndTellsOfNewWeaponsOnce()
	{
		string dir = Path.Combine(Path.GetTempPath(), "gametest-" + System.Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		// The file only has to exist for this to count as a later launch; it sets just the coin
		// field.
		File.WriteAllText(Path.Combine(dir, "tmlcsd_2"), "{\"coin\":5}");
		GameRun run = new GameRun(dir);
		run.Wait(2f);
		Assert.False(run.Main.IsTraining);
		Assert.Empty(Object.FindObjectsOfType<TrainingTextController>());
		Text dialog = run.Main.transform.Find("Canvas/Dialog/Text").GetComponent<Text>();
		Assert.True(dialog.gameObject.activeInHierarchy);
		Assert.Equal("ADDED NEW WEAPONS!!", dialog.text);
		Assert.False(run.Main.IsPlay);

		dialog.transform.parent.Find("Close").GetComponentInChildren<Button>().onClick.Invoke();
		run.Wait(1f);
		Assert.True(run.Main.IsPlay);
		// Saving before the relaunch lets the next GameRun on the same directory treat the notice
		// as already shown.
		run.Main.SaveManager.SaveAll();

		run = new GameRun(dir);
		run.Wait(2f);
		Assert.True(run.Main.IsPlay);
		Assert.False(run.Main.transform.Find("Canvas/Dialog").gameObject.activeInHierarchy);
	}
}
