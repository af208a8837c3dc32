/*
 * Checks shooting, damage and the end of a run, in game time that runs only while the finger
 * moves. Each test starts from Begin, which crosses the START line on a fresh save, turns the
 * spawner off and kills every enemy, so only enemies set down by Place are on the field. Place
 * drives EnemyMaker's private spawn setting and spawn method by reflection, and Shot builds player
 * BulletData for CreateBullet. Results are read from the scene: bullets by clone name, texts by
 * path and visible alpha.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShootTests
{
	[Fact]
	public void RunFiresOnlyInGameTimeBreaksScoresAndEndsOnHit()
	{
		// With the finger down but still, bullets fired in the first 0.3 s must not move in the
		// next second; NotEmpty keeps that check from passing on two empty arrays.
		GameRun run = Begin();
		Input.SetFinger(true, new Vector3(375, 400, 0));
		run.Wait(0.3f);
		Vector3[] still = Bullets("PlayerBullet(Clone)").Select(b => b.transform.position).ToArray();
		run.Wait(1f);
		Assert.NotEmpty(still);
		Assert.Equal(still, Bullets("PlayerBullet(Clone)").Select(b => b.transform.position).ToArray());

		EnemyData lapter = Enemies(run).lapterA;
		// lapterA 25 ahead, turned 180; one forward drag breaks it, and its score shows both as
		// the total and in a pop-up row.
		EnemyController enemy = Place(run, lapter, new Vector3(0, 0, 25), 180);
		run.Drag(375, 400, 375, 1000, 1f);
		Assert.False(enemy.gameObject.activeSelf);
		Assert.Equal(lapter.score, run.Main.Score.Score);
		Assert.Equal(lapter.score.ToString(), Shown("TextScore"));
		Assert.Equal(lapter.score.ToString(), Shown("AddScoreRow(Clone)/Text"));

		Place(run, Enemies(run).carB, Vector3.zero, 0);
		run.Wait(0.1f);
		Assert.False(run.Main.IsPlay);
		Assert.NotNull(Shown("GameOverBord/TextScore"));
	}

	[Fact]
	public void DamageBreaksAtZeroHpOnceWithItsScoreAndStasisHolds()
	{
		GameRun run = Begin();
		EnemyData lapter = Enemies(run).lapterA;
		EnemyController enemy = Place(run, lapter, new Vector3(20, 0, 0), 0);
		BreakObject body = enemy.GetComponent<BreakObject>();
		// One hit leaves the enemy alive with no score. Of the next two, the last may land on a
		// broken body, yet score and particle count each rise by one break only.
		body.Damage(1, 0f);
		run.Wait(0.1f);
		Assert.True(enemy.gameObject.activeSelf);
		Assert.Equal(0, run.Main.Score.Score);
		int particles = UnityEngine.Object.FindObjectsOfType<ParticleController>().Length;
		body.Damage(1, 0f);
		body.Damage(1, 0f);
		Assert.False(enemy.gameObject.activeSelf);
		Assert.DoesNotContain(enemy, run.Main.LiveEnemies);
		Assert.Equal(lapter.score, run.Main.Score.Score);
		Assert.Equal(particles + 1, UnityEngine.Object.FindObjectsOfType<ParticleController>().Length);

		// A stasis shot stops the enemy for its time in game time, then it moves again.
		enemy = Place(run, Enemies(run).penguinT, new Vector3(20, 0, 0), 0);
		body = enemy.GetComponent<BreakObject>();
		StasisData stasis = new StasisData();
		stasis.stayDuration = 0.5f;
		body.Stay(stasis, null, 0f);
		Vector3 pos = enemy.transform.position;
		// 0.4 s of game time is within the 0.5 s stay, so the enemy holds still; the next 0.4 s
		// passes the stay, and the enemy gains over 1 in z.
		run.Drag(375, 100, 375, 500, 0.4f);
		Assert.Equal(pos, enemy.transform.position);
		run.Drag(375, 500, 375, 900, 0.4f);
		Assert.True(enemy.transform.position.z > pos.z + 1f);
	}

	[Fact]
	public void MuzzlesFireInBurstsAndOnlyOnceGradedUp()
	{
		GameRun run = Begin();
		run.Drag(375, 100, 375, 1000, 1.5f);
		Assert.Empty(Bullets("PlayerBulletSuper(Clone)"));
		Assert.Empty(Bullets("PlayerBulletMine(Clone)"));
		// LINE: bursts of 3 shots 0.07 apart, then 0.5 of rest.
		float[] z = Bullets("PlayerBullet(Clone)").Select(b => b.transform.position.z).OrderBy(v => v).ToArray();
		// Gaps of 1 or less are dropped; one remaining gap must be under 6, from inside a burst,
		// and one over 25, from a rest.
		float[] gaps = z.Skip(1).Select((v, i) => v - z[i]).Where(g => g > 1f).ToArray();
		Assert.Contains(gaps, g => g < 6f);
		Assert.Contains(gaps, g => g > 25f);

		run.Main.PlayerMaker.GradeUpItem(ItemType.LINE);
		run.Main.PlayerMaker.GradeUpItem(ItemType.DOUBLE);
		run.Main.PlayerMaker.GradeUpItem(ItemType.MINE);
		for (int i = 0; i < 4; i++) {
			run.Drag(375, 100, 375, 1000, 1.5f);
			Assert.True(Bullets("PlayerBulletMine(Clone)").Length <= 1);
		}
		float x = run.Main.PlayerPos.x;
		// After grading, a LINE shot flies at +0.7 in x from the player and a super shot at -0.4,
		// within 0.01.
		Assert.Contains(Bullets("PlayerBullet(Clone)"), b => Mathf.Abs(b.transform.position.x - x - 0.7f) < 0.01f);
		Assert.Contains(Bullets("PlayerBulletSuper(Clone)"), b => Mathf.Abs(b.transform.position.x - x + 0.4f) < 0.01f);
	}

	[Fact]
	public void EnemyBulletEndsRunUnlessAntiBulletCancelsIt()
	{
		GameRun run = Begin();
		// humvieA 12 to the right, facing 270; a drag to the right ends the run while the enemy is
		// still over 4 away, so its bullet, not its body, did it.
		EnemyController enemy = Place(run, Enemies(run).humvieA, new Vector3(12, 0, 0), 270);
		run.Drag(375, 400, 740, 400, 0.4f);
		Assert.False(run.Main.IsPlay);
		Assert.True(Vector3.Distance(enemy.transform.position, run.Main.PlayerPos) > 4f);

		run = Begin();
		run.Main.PlayerMaker.GradeUpItem(ItemType.ABB);
		enemy = Place(run, Enemies(run).humvieA, new Vector3(0, 0, 30), 180);
		run.Wait(0.1f);
		BulletController shot = run.Main.LiveEnemyBullets[0];
		float z = 0;
		// Each step drags 5 px. z is read before the step and the loop stops once the shot is
		// gone, so z holds its last place, which must be over 3 ahead of the player.
		for (int i = 0; i < 60 && shot.gameObject.activeSelf; i++) {
			z = shot.transform.position.z;
			run.Drag(375, 100 + i * 5, 375, 105 + i * 5, 0f);
		}
		Assert.False(shot.gameObject.activeSelf);
		Assert.True(z > run.Main.PlayerPos.z + 3f);
		Assert.True(run.Main.IsPlay);
	}

	[Fact]
	public void HomingShotsTurnToAnEnemyOffTheLine()
	{
		GameRun run = Begin();
		run.Main.PlayerMaker.GradeUpItem(ItemType.HOMING);
		EnemyController enemy = Place(run, Enemies(run).lapterA, new Vector3(-12, 0, 15), 0);
		run.Drag(375, 100, 375, 1200, 2f);
		Assert.False(enemy.gameObject.activeSelf);
	}

	[Fact]
	public void BeamsAndSupportShotsRunOnTheirOwnData()
	{
		GameRun run = Begin();
		MuzzleDataManager prefabs = run.Main.MuzzleManager;
		// A rotating beam sweeps addRotation on from the angle it starts at.
		BulletData beam = Shot(prefabs.goPlayerBulletBeam);
		beam.beamData = new BeamData();
		beam.beamData.isRotate = true;
		beam.beamData.addRotation = 90;
		// Starting at 90 and adding 90, the beam reads 180 once the drag ends.
		run.Main.CreateBullet(null, beam, run.Main.PlayerPos, new Vector3(0, 90, 0), null);
		Transform beamShot = Bullets("PlayerBulletBeam(Clone)")[0].transform;
		run.Drag(375, 100, 375, 500, 2f);
		Assert.Equal(180f, beamShot.eulerAngles.y, 1);

		// The pooled support shot comes back without support data, flashing with no particle
		// color: it keeps its own speed of zero.
		BulletData support = Shot(prefabs.goPlayerBulletSupport);
		support.supportData = new SupportData();
		support.supportData.muzzle = new MuzzleData();
		support.supportData.muzzle.bulletData = Shot(prefabs.goPlayerBulletSniper);
		support.supportData.muzzle.bulletData.speed = 0;
		Vector3 pos = run.Main.PlayerPos + new Vector3(-20, 1, 0);
		run.Main.CreateBullet(null, support, pos, Vector3.zero, null);
		BulletController shot = Bullets("PlayerBulletSupport(Clone)")[0];
		// Reset returns the shot to the pool; the check on shot after the next CreateBullet relies
		// on the pool handing back this same instance with the still data.
		shot.Reset();
		BulletData still = Shot(prefabs.goPlayerBulletSupport);
		still.speed = 0;
		still.isFlush = true;
		still.changeParticleColor = false;
		run.Main.CreateBullet(null, still, pos, Vector3.zero, null);
		run.Drag(375, 500, 375, 700, 0.3f);
		Assert.Equal(pos, shot.transform.position);
		shot.Reset();

		// Back with support data and no muzzle, it stops by the nearest enemy without firing, and
		// when that one dies it turns to the next in reach and stays.
		support.supportData = new SupportData();
		support.supportData.resetTarget = true;
		support.supportData.targetDistance = 30;
		StasisData stasis = new StasisData();
		stasis.stayDuration = 100;
		// The support shot starts 20 left of the player, so near is about 8 and far about 16 from
		// it, both within targetDistance 30; the 100 s stasis keeps both in place.
		EnemyController near = Place(run, Enemies(run).lapterA, new Vector3(-28, 0, 0), 0);
		EnemyController far = Place(run, Enemies(run).penguinT, new Vector3(-36, 0, 0), 0);
		near.GetComponent<BreakObject>().Stay(stasis, null, 0f);
		far.GetComponent<BreakObject>().Stay(stasis, null, 0f);
		run.Main.CreateBullet(null, support, run.Main.PlayerPos + new Vector3(-20, 1, 0), Vector3.zero, null);
		run.Drag(375, 700, 375, 900, 0.3f);
		pos = shot.transform.position;
		near.Die();
		run.Drag(375, 900, 375, 1100, 0.3f);
		Assert.Equal(pos, shot.transform.position);
		Assert.Empty(Bullets("PlayerBulletSniper(Clone)"));
	}

	[Fact]
	public void PopUpsStackThreeDeepAndHideTogether()
	{
		GameRun run = Begin();
		// Scores 10 to 40, 0.3 s apart; only the three newest stay, the newest highest, and 1.5 s
		// later every one has faded to zero alpha.
		for (int i = 1; i <= 4; i++) {
			run.Main.Score.AddScore(i * 10, Color.red);
			run.Wait(0.3f);
		}
		Text[] shown = PopUps();
		Assert.Equal(new[] { "40", "30", "20" }, shown.Select(t => t.text).ToArray());
		float[] y = shown.Select(t => ((RectTransform)t.transform.parent).anchoredPosition.y).ToArray();
		Assert.True(y[0] > y[1] && y[1] > y[2]);
		run.Wait(1.5f);
		Assert.Empty(PopUps());
	}

	// A run past the START line on a saved (non-training) game, with the enemy spawner stopped and no enemies.
	static GameRun Begin()
	{
		string dir = Path.Combine(Path.GetTempPath(), "shoottest-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "tmlcsd_2"), "{\"isUpdate1_3\":true}");
		GameRun run = new GameRun(dir);
		run.Wait(3f);
		// Up to five drags of 1200 px over 2.1 s each to reach the START line.
		for (int i = 0; i < 5 && !run.Main.IsBegin; i++) {
			run.Drag(375, 50, 375, 1250, 2.1f);
			run.Up();
		}
		Assert.True(run.Main.IsBegin);
		run.Main.EnemyMaker.enabled = false;
		// The loop runs over a copy, so it is unaffected if Die changes LiveEnemies.
		foreach (EnemyController enemy in run.Main.LiveEnemies.ToArray())
			enemy.Die();
		return run;
	}

	internal static EnemyDataManager Enemies(GameRun run)
	{
		return run.Main.EnemyMaker.GetComponent<EnemyDataManager>();
	}

	// Spawns one enemy through the EnemyMaker's own spawn step at an offset from the player, facing angleY.
	internal static EnemyController Place(GameRun run, EnemyData data, Vector3 offset, float angleY)
	{
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
		// Writes position, facing and limits of ±200 into the setting that CreateEnemy spawns
		// from; the new enemy is then taken as the last in LiveEnemies.
		BreakObjInitSetting setting = (BreakObjInitSetting)typeof(EnemyMaker).GetField("_initSetting", flags).GetValue(run.Main.EnemyMaker);
		setting.initPos = run.Main.PlayerPos + offset;
		setting.angleY = angleY;
		setting.limitUp = setting.limitRight = 200;
		setting.limitDown = setting.limitLeft = -200;
		typeof(EnemyMaker).GetMethod("CreateEnemy", flags).Invoke(run.Main.EnemyMaker, new object[] { data });
		return run.Main.LiveEnemies.Last();
	}

	static BulletData Shot(GameObject prefab)
	{
		BulletData data = new BulletData();
		data.prefab = prefab;
		data.playerBullet = true;
		return data;
	}

	static BulletController[] Bullets(string name)
	{
		return UnityEngine.Object.FindObjectsOfType<BulletController>().Where(b => b.name == name).ToArray();
	}

	static Text[] PopUps()
	{
		// Only pop-up texts still visible, ordered by their row's height, highest first.
		return UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.transform.parent.name == "AddScoreRow(Clone)" && t.color.a > 0)
			.OrderByDescending(t => ((RectTransform)t.transform.parent).anchoredPosition.y).ToArray();
	}

	// The text now shown at a path ending so, or null.
	static string Shown(string pathEnd)
	{
		foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>()) {
			string path = t.transform.parent.name + "/" + t.name;
			// Returns the first enabled, visible text whose name, parent/name path or path end
			// matches; the order FindObjectsOfType gives decides between several matches.
			if (t.enabled && t.color.a > 0 && (t.name == pathEnd || path == pathEnd || path.EndsWith(pathEnd))) return t.text;
		}
		return null;
	}
}
