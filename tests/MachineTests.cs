/*
 * Checks the lobby's machines and the characters they hand out. Each test writes a save with
 * coins, total score, the current character and its list of characters, starts a GameRun, and then
 * walks, hits machines directly or plays whole runs. Item and player machine hits go through
 * HitObject, with no walking. Buying and switching characters are driven by simulated drags. Coin
 * counts, the characters present and their life labels are read back.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MachineTests
{
	// Starts the game on a save holding the given coins, total score and characters (JSON of PlayerSaveData).
	static GameRun Start(int coin, int totalScore, int curPlayerType = 0, string players = "")
	{
		string dir = Path.Combine(Path.GetTempPath(), "gametest-" + System.Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		// Only machines 0 and 18 are saved as already unlocked;
		// MachinesUnlockByTotalScoreAndPlayItOnce shows others unlocking by total score.
		File.WriteAllText(Path.Combine(dir, "tmlcsd_2"), "{\"isUpdate1_3\":true,\"coin\":" + coin + ",\"totalScore\":" + totalScore
			+ ",\"curPlayerType\":" + curPlayerType + ",\"playerDataList\":[" + players
			+ "],\"gachaDataList\":[{\"id\":0,\"isUnlock\":true},{\"id\":18,\"isUnlock\":true}],\"storeDataList\":[]}");
		return new GameRun(dir);
	}

	static PlayerController[] Players()
	{
		return Object.FindObjectsOfType<PlayerController>();
	}

	static bool Shown(string word)
	{
		// A word counts only in a Text whose parent's name starts with UITextRow.
		return Object.FindObjectsOfType<Text>().Any(t => t.transform.parent.name.StartsWith("UITextRow") && t.text == word);
	}

	// Walks the current character by the given ground distance (20 units a screen width).
	static void Walk(GameRun run, float x, float z, float seconds)
	{
		// 37.5 pixels per unit is a 750-pixel width over 20 units; for example, x 8 ends the drag
		// 300 pixels right of the centre at 375.
		run.Drag(375, 300, 375 + x * 37.5f, 300 + z * 37.5f, seconds);
		run.Up();
	}

	static void Hit(GachaController gacha)
	{
		HitObject hit = gacha.GetComponent<HitObject>();
		// Enabling HitActionEnable before OnHitPlayer(true) triggers the machine without the
		// player walking into it.
		hit.HitActionEnable = true;
		hit.OnHitPlayer(true);
	}

	// Crosses the START line, is hit, and returns to the lobby.
	static void PlayOneRun(GameRun run)
	{
		// Two 32-unit walks carry the character over the START line; the assertion catches a run
		// that did not begin.
		Walk(run, 0, 32, 3);
		Walk(run, 0, 32, 3);
		Assert.True(run.Main.IsBegin);
		run.Main.GameOver();
		run.Wait(1);
		// Return brings the out-game back to the lobby before the next run.
		run.Main.OutGame.Return();
		run.Wait(1);
	}

	[Fact]
	public void BuyingACharacterLandsItAndWalkingIntoItSwitches()
	{
		GameRun run = Start(150, 300);
		PlayerController human = run.Main.CurPlayer;
		run.Wait(2);
		// The walk of (8, 7.3) reaches the first player machine, which takes 100 of the 150 coins
		// and lands a new character with 3 lives.
		Walk(run, 8, 7.3f, 1);
		run.Wait(1);
		Assert.Equal(50, run.Main.Score.CoinCount);
		PlayerController got = Players().Single(p => p != human);
		Assert.True(Shown(got.Data.name));
		Assert.Equal("3", got.GetComponentInChildren<TextMesh>().text);

		// 50 coins do not cover the next one
		Walk(run, 0, 3, 0.5f);
		run.Wait(1);
		Assert.Equal(50, run.Main.Score.CoinCount);
		Assert.Equal(2, Players().Length);

		// Walking by the offset between the two characters steps onto the new one, which becomes
		// the current character.
		Vector3 d = got.transform.position - human.transform.position;
		Walk(run, d.x, d.z, 0.5f);
		Assert.Same(got, run.Main.CurPlayer);
	}

	[Fact]
	public void ItemMachineGivesItsItemForTenCoins()
	{
		GameRun run = Start(15, 300);
		// Exactly one item machine is active with this save, and it gives LINE.
		ItemGachaController line = Object.FindObjectsOfType<ItemGachaController>().Single(g => g.gameObject.activeSelf);
		Hit(line);
		run.Wait(1);
		Assert.Equal(5, run.Main.Score.CoinCount);
		Assert.Equal(new[] { ItemType.LINE }, run.Main.ItemManager.HasItemList);
		Assert.True(Shown("LINE"));
		// A second hit while LINE is held takes no coins and adds no item.
		Hit(line);
		run.Wait(1);
		Assert.Equal(5, run.Main.Score.CoinCount);
		Assert.Single(run.Main.ItemManager.HasItemList);
	}

	[Fact]
	public void PlayerMachineSeldomGivesTheLastCharacterAgain()
	{
		// 100 hits at 100 coins each, on the first player machine, which is shown to hand out four
		// distinct characters.
		GameRun run = Start(100000, 100);
		PlayerGachaController gacha = run.Main.PlayerMaker.GetComponent<PlayerGachaMaker>().GachaList[0];
		int repeats = 0;
		for (int i = 0; i < 100; i++) {
			PlayerType last = gacha.LastSpitPlayer;
			Hit(gacha);
			// A repeat is a hit whose character matches the previous one. About 100 / 16, or
			// roughly six, are expected, and the range allows for chance.
			if (gacha.LastSpitPlayer == last) repeats++;
		}
		Assert.Equal(100000 - 100 * 100, run.Main.Score.CoinCount);
		// one pick in four repeats by chance; the second pick makes it one in sixteen
		Assert.InRange(repeats, 1, 14);
		Assert.Equal(4, Players().Select(p => p.Data.type).Distinct().Count(t => t != PlayerType.DEFAULT));
	}

	[Fact]
	public void CopiesOfACharacterMergeTheirLives()
	{
		// Two type 2 copies with 1 and 2 lives and two type 3 copies with 2 and 3 lives merge into
		// one character each. That gives 3 lives for the current GON1 and 5 for RHINO1, plus the
		// default, three characters in all.
		GameRun run = Start(0, 0, (int)PlayerType.GON1,
			"{\"type\":2,\"life\":1},{\"type\":3,\"life\":2},{\"type\":2,\"life\":2},{\"type\":3,\"life\":3}");
		Assert.Equal(PlayerType.GON1, run.Main.CurPlayer.Data.type);
		Assert.Equal(3, run.Main.CurPlayer.Life);
		Assert.Equal(5, Players().Single(p => p.Data.type == PlayerType.RHINO1).Life);
		Assert.Equal(3, Players().Length);
	}

	[Fact]
	public void EachRunTakesALifeAndTheLastLeavesTheDefault()
	{
		// GON1 with 2 lives: the first run leaves 1, shown on its label, and the second removes
		// it, leaving the default as the only and current character.
		GameRun run = Start(0, 0, (int)PlayerType.GON1, "{\"type\":2,\"life\":2}");
		PlayOneRun(run);
		Assert.Equal(1, run.Main.CurPlayer.Life);
		Assert.Equal("1", run.Main.CurPlayer.GetComponentInChildren<TextMesh>().text);
		PlayOneRun(run);
		Assert.Equal(PlayerType.DEFAULT, run.Main.CurPlayer.Data.type);
		Assert.Single(Players());
	}

	[Fact]
	public void MachinesUnlockByTotalScoreAndPlayItOnce()
	{
		// A total of 1000 unlocks the second player machine and the second item machine. Both
		// start raised at y 40, and input stays blocked while they come down.
		GameRun run = Start(10, 1000);
		PlayerGachaController second = run.Main.PlayerMaker.GetComponent<PlayerGachaMaker>().GachaList[1];
		ItemGachaController nextItem = run.Main.PlayerMaker.GetComponent<ItemGachaMaker>().GachaList[1];
		Assert.True(second.gameObject.activeSelf);
		Assert.Equal(40f, second.transform.position.y);
		Assert.False(run.Main.Input.InputPermit);
		run.Wait(5);
		Assert.True(second.PlayedUnlockAnim);
		Assert.Equal(0f, second.transform.position.y);
		// the second unlock was queued and plays right after the first
		run.Wait(4);
		Assert.True(nextItem.PlayedUnlockAnim);
		Assert.True(run.Main.Input.InputPermit);
		Assert.Equal(0f, nextItem.transform.position.y);
		Hit(nextItem);
		Assert.Equal(0, run.Main.Score.CoinCount);

		// A reset keeps both machines landed and shown, so the unlock does not play again.
		run.Main.ResetGame();
		Assert.Equal(0f, second.transform.position.y);
		Assert.True(nextItem.gameObject.activeSelf);
	}

	[Fact]
	public void MachinesAndWaitingCharactersLineUpInRows()
	{
		GameRun run = Start(0, 10000000, 0, "{\"type\":3,\"life\":3},{\"type\":2,\"life\":3},{\"type\":4,\"life\":3}");
		var players = run.Main.PlayerMaker.GetComponent<PlayerGachaMaker>().GachaList;
		var items = run.Main.PlayerMaker.GetComponent<ItemGachaMaker>().GachaList;
		// Player machines start at x 8, z 10, six to a row, with players[6] starting the second
		// row at z 28. Item machines run toward negative x, their second row starting at x -8.
		AssertAt(8, 10, players[0]);
		AssertAt(32.5f, 10, players[3]);
		AssertAt(8, 28, players[6]);
		AssertAt(-43, 10, items[5]);
		AssertAt(-8, 28, items[6]);
		// the ground reaches the sixth machine of each row
		Assert.InRange(players[5].transform.position.x, 46.5f, run.Main.BgRect.xMax);
		Assert.InRange(items[5].transform.position.x, run.Main.BgRect.xMin, -43f);
		// Waiting characters stand behind the start: GON1 at (8, -7), DRONE1 7 units to its right
		// and RHINO1 5 units behind it.
		AssertAt(8, -7, Players().Single(p => p.Data.type == PlayerType.GON1));
		AssertAt(8, -12, Players().Single(p => p.Data.type == PlayerType.RHINO1));
		AssertAt(15, -7, Players().Single(p => p.Data.type == PlayerType.DRONE1));
	}

	static void AssertAt(float x, float z, Component c)
	{
		// The tolerance is 0.01 on x and z; the height is not compared.
		Assert.Equal(x, c.transform.position.x, 0.01f);
		Assert.Equal(z, c.transform.position.z, 0.01f);
	}
}
