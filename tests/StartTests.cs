using UnityEngine;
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
	}
}
