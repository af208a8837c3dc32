using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// A run of the normal game (a save exists, so no training): the START line, waves, bosses, yard lines.
public class RunTests
{
	List<string> _words = new List<string>();
	HashSet<string> _shown = new HashSet<string>();
	Vector3 _finger = new Vector3(375, 100, 0);
	int _phase;
	float _dx, _strokeZ;
	// Game time since the run began (the time that runs only while the player moves).
	float _gameTime;

	GameRun Begin(int seed)
	{
		string dir = Path.Combine(Path.GetTempPath(), "runtest-" + System.Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "tmlcsd_2"), "{\"isUpdate1_3\":true}");
		GameRun run = new GameRun(dir, SystemLanguage.English, seed);
		run.Wait(3f);
		// An enemy touching the player ends the run (another job); here the run goes on.
		run.Main.CurPlayer.GetComponent<BoxCollider>().enabled = false;
		return run;
	}

	// One frame with the finger down at pos, noting each word that comes on screen.
	void Frame(GameRun run, Vector3 pos)
	{
		Input.SetFinger(true, pos);
		EngineLoop.Step();
		if (run.Main.IsBegin) {
			_gameTime += Time.deltaTime * run.Main.TimeScale;
		}
		HashSet<string> now = new HashSet<string>(run.Main.UITextMaker.GetComponentsInChildren<Text>().Select(t => t.text));
		_words.AddRange(now.Where(w => !_shown.Contains(w)));
		_shown = now;
	}

	// Drags forward (up the screen) at full speed, one stroke every 2 s; a stroke that got
	// nowhere met a building, so the next goes aslant, to one side then the other.
	void Forward(GameRun run)
	{
		if (_finger.y >= 1300) {
			run.Up();
			_dx = run.Main.PlayerPos.z - _strokeZ > 5 ? 0 : _dx > 0 ? -5 : 5;
			_finger = new Vector3(375 - 60 * _dx, 100, 0);
			_strokeZ = run.Main.PlayerPos.z;
		}
		_finger += new Vector3(_dx, 10, 0);
		Frame(run, _finger);
	}

	// Drags forward until the START line is crossed.
	void Start(GameRun run)
	{
		for (int i = 0; i < 600 && !run.Main.IsBegin; i++) {
			Forward(run);
		}
		Assert.True(run.Main.IsBegin);
	}

	// Game time runs while the finger slides left and right at full speed; the player stays about where it is.
	void Sideways(GameRun run)
	{
		float t = (_phase++ % 120) / 60f;
		Frame(run, new Vector3(t < 1 ? Mathf.Lerp(100, 650, t) : Mathf.Lerp(650, 100, t - 1), 600, 0));
	}

	static List<EnemyController> Bosses(GameRun run)
	{
		return run.Main.LiveEnemies.Where(e => e.EnemyData.isBoss).ToList();
	}

	[Fact]
	public void StartLineBeginsTheRunWithWavesOfEnemiesAndTheNextLineScoresTen()
	{
		GameRun run = Begin(4);
		TextMesh line = run.Main.yardLine.transform.Find("Text1").GetComponent<TextMesh>();
		Assert.Equal("START", line.text);
		Assert.False(run.Main.IsBegin);
		Assert.NotEmpty(Object.FindObjectsOfType<RewardObject>());

		Start(run);
		for (int i = 0; i < 120; i++) {
			Forward(run);
		}
		Assert.Contains("WAVE 1", _words);
		Assert.Equal("10", line.text);
		// The bonus and theater prizes go when the run begins.
		Assert.Empty(Object.FindObjectsOfType<RewardObject>());
		Assert.NotEmpty(run.Main.LiveEnemies);
		Assert.All(run.Main.LiveEnemies, e => Assert.True(Vector3.Distance(e.transform.position, run.Main.PlayerPos) < 100));

		// Finger up: time stops, and so do the enemies.
		run.Up();
		List<Vector3> before = run.Main.LiveEnemies.Select(e => e.transform.position).ToList();
		run.Wait(1f);
		Assert.Equal(before, run.Main.LiveEnemies.Select(e => e.transform.position).ToList());
		_finger = new Vector3(375, 1300, 0);

		// Crossing the line adds 10 (the score may also hold points for enemies the shots broke).
		int added = 0;
		for (int i = 0; i < 3000 && added == 0; i++) {
			float lineZ = run.Main.yardLine.transform.position.z;
			int score = run.Main.Score.Score;
			Forward(run);
			if (run.Main.PlayerPos.z > lineZ && line.text == "10") {
				added = run.Main.Score.Score - score;
			}
		}
		Assert.Equal(10, added);
		run.Wait(0.5f);
		Assert.Equal("20", line.text);
	}

	[Fact]
	public void GroupsComeAtTheWaveIntervalWavesLastTheirDurationAndLevelsTheirWaveCount()
	{
		GameRun run = Begin(1);
		Start(run);
		var waves = new List<(int wave, int level, float time)>();
		var spawns = new List<float>();
		while (run.Main.EnemyMaker.CurWaveCount < 24) {
			int count = run.Main.EnemyMaker.CurWaveCount;
			var live = new HashSet<EnemyController>(run.Main.LiveEnemies);
			Sideways(run);
			if (run.Main.EnemyMaker.CurLevel == 0 && run.Main.LiveEnemies.Any(e => !live.Contains(e))) {
				spawns.Add(_gameTime);
			}
			if (run.Main.EnemyMaker.CurWaveCount != count) {
				waves.Add((run.Main.EnemyMaker.CurWaveCount, run.Main.EnemyMaker.CurLevel, _gameTime));
			}
		}
		// Eight levels of 2, 2, 2, 2, 3, 3, 3, 3 waves; 12 s a wave in the first two, 14 s after.
		int[] levelOf = { 0, 0, 1, 1, 2, 2, 3, 3, 4, 4, 4, 5, 5, 5, 6, 6, 6, 7, 7, 7, 8, 8, 8, 9 };
		for (int i = 0; i < waves.Count; i++) {
			Assert.Equal(i + 1, waves[i].wave);
			Assert.Equal(levelOf[i], waves[i].level);
			Assert.Contains("WAVE " + (i + 1), _words);
			if (i > 0) {
				Assert.Equal(waves[i - 1].level < 2 ? 12f : 14f, waves[i].time - waves[i - 1].time, 0.1f);
			}
		}
		// The first level's groups come 0.1 s after the start, then every 2.5 s.
		Assert.Equal(0.1f, spawns[0], 0.05f);
		for (int i = 1; i < spawns.Count; i++) {
			Assert.Equal(2.5f, spawns[i] - spawns[i - 1], 0.05f);
		}
		Assert.Equal(10, spawns.Count);
	}

	[Fact]
	public void BossesComeFromTheThirdLevelWithWordsAndNoiseUntilTheLastBossDies()
	{
		GameRun run = Begin(2);
		Start(run);
		for (Sideways(run); Bosses(run).Count == 0; Sideways(run)) {
			Assert.False(run.Main.SoundMaker.IsBossNoise);
		}
		Assert.True(run.Main.EnemyMaker.CurLevel >= 2);
		Assert.Contains("BOSS IS COMING !!", _words);
		Assert.True(run.Main.SoundMaker.IsBossNoise);

		// Breaking the boss stops the noise.
		foreach (EnemyController boss in Bosses(run)) {
			boss.GetComponentInChildren<BreakObject>().Damage(1000, 0);
		}
		Assert.False(run.Main.SoundMaker.IsBossNoise);

		// From the seventh level two bosses may be out at once, never more; the noise lasts until both are gone.
		while (Bosses(run).Count < 2) {
			Sideways(run);
			Assert.True(Bosses(run).Count <= (run.Main.EnemyMaker.CurLevel < 6 ? 1 : 2));
		}
		Assert.Equal(2, Bosses(run).Count);
		Bosses(run)[0].GetComponentInChildren<BreakObject>().Damage(1000, 0);
		Assert.True(run.Main.SoundMaker.IsBossNoise);
		Bosses(run)[0].GetComponentInChildren<BreakObject>().Damage(1000, 0);
		Assert.False(run.Main.SoundMaker.IsBossNoise);
	}

	[Fact]
	public void EnemiesKeepToTheirLimitsAndDieFarFromThePlayer()
	{
		GameRun run = Begin(3);
		Start(run);
		var seen = new HashSet<EnemyController>();
		for (int i = 0; i < 300 * 60; i++) {
			// At the end the player runs ahead and leaves enemies behind.
			if (i < 270 * 60) {
				Sideways(run);
			}
			else {
				Forward(run);
			}
			List<EnemyController> live = run.Main.LiveEnemies;
			Assert.True(live.Count <= 70);
			foreach (var group in live.GroupBy(e => e.EnemyData)) {
				Assert.True(group.Count() <= group.Key.displayCountLimit, group.Key.prefab.name);
			}
			foreach (EnemyController e in live) {
				Vector3 d = e.transform.position - run.Main.PlayerPos;
				Assert.True(Mathf.Abs(d.x) < 120 && Mathf.Abs(d.z) < 160, e.name + " " + d);
				// Stage-out enemies start only on the ground.
				if (seen.Add(e) && e.EnemyData.isStageOutDie) {
					Assert.InRange(e.transform.position.x, run.Main.BgRect.xMin, run.Main.BgRect.xMax);
				}
			}
			seen.IntersectWith(live);
		}

		// The hard helicopter reaches 20 past the limits it is given.
		run.Main.EnemyMaker.enabled = false;
		foreach (EnemyController e in run.Main.LiveEnemies.ToArray()) {
			e.Die();
		}
		EnemyController heli = ShootTests.Place(run, ShootTests.Enemies(run).apacheB, new Vector3(0, 0, 210), 180);
		run.Wait(0.1f);
		Assert.True(heli.gameObject.activeSelf);
	}
}
