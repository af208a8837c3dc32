/*
 * Tests the store flow end to end. Start seeds a save in a temp directory, launches the game and
 * waits, and WalkIntoStore drags the player into the store so its board opens. An unpaid buy and a
 * restore both end in a FAILED dialog, with input blocked until the dialog is closed. A purchase
 * approved through FakeStore is recorded as bought, and the store machine stays hidden after
 * ResetGame and after a relaunch from the same save directory.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class StoreTests
{
	// 累計3000点（道具屋は7台目で2800点）、解除演出は全部見た済みのセーブで始める
	static GameRun Start(string dir = null)
	{
		// A fresh process starts with no store controller; Purchaser keeps it in static fields,
		// so the one from an earlier test (answering a destroyed Purchaser) is dropped here.
		foreach (string f in new[] { "m_StoreController", "m_StoreExtensionProvider" })
			typeof(Purchaser).GetField(f, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		// A passed directory reuses the save an earlier run left there, which is how persistence
		// across launches is checked.
		if (dir == null) {
			dir = Path.Combine(Path.GetTempPath(), "storetest-" + System.Guid.NewGuid().ToString("N"));
			MainSaveData save = new MainSaveData { isUpdate1_3 = true, totalScore = 3000, coin = 40 };
			// Adds entries for ids 0 to 29, each marked unlocked.
			for (int i = 0; i < 30; i++)
				save.gachaDataList.Add(new GachaSaveData { id = (GachaID)i, isUnlock = true });
			Directory.CreateDirectory(dir);
			File.WriteAllText(Path.Combine(dir, "tmlcsd_2"), LitJson.JsonMapper.ToJson(save));
		}
		GameRun run = new GameRun(dir);
		run.Wait(3f);
		return run;
	}

	// 道具屋（x=-8, z=28）へ歩いてぶつかる
	static void WalkIntoStore(GameRun run)
	{
		// Screen-space drag over three seconds, then a release, so the player walks into the
		// store.
		run.Drag(500, 50, 200, 1250, 3f);
		run.Up();
		run.Wait(0.5f);
	}

	static StoreGachaController Machine(GameRun run)
	{
		// First machine in the store maker's list; its active flag shows whether a purchase has
		// removed it.
		return run.Main.PlayerMaker.GetComponent<StoreGachaMaker>().GachaList[0];
	}

	static string Text(Transform t, string path)
	{
		// Searches children, so the path may name a button whose label sits below it.
		return t.Find(path).GetComponentInChildren<Text>().text;
	}

	static void Click(Transform t, string path)
	{
		// Includes inactive objects so a hidden button is still found, then steps the loop once so
		// the click takes effect before the caller asserts.
		t.Find(path).GetComponentInChildren<Button>(true).onClick.Invoke();
		EngineLoop.Step();
	}

	[Fact]
	public void StoreBoardShowsTheProductAndAnUnpaidBuyFails()
	{
		GameRun run = Start();
		Transform bord = run.Main.StoreBord.contents.transform;
		Transform dialog = run.Main.Dialog.transform;
		WalkIntoStore(run);
		Assert.True(bord.gameObject.activeSelf);
		Assert.Equal("BIG COIN", Text(bord, "Text1"));
		Assert.Contains("bigcoin", Text(bord, "Text2"));
		Assert.Equal("$0.99", Text(bord, "Buys"));
		// Input stays blocked while the board is open and stays blocked until the dialog after it
		// is closed.
		Assert.False(run.Main.Input.InputPermit);

		Click(bord, "Buys");
		run.Wait(0.5f);
		Assert.False(bord.gameObject.activeSelf);
		Assert.True(dialog.gameObject.activeSelf);
		Assert.Equal("FAILED", Text(dialog, "Text"));
		Assert.False(run.Main.Input.InputPermit);
		Click(dialog, "Close");
		Assert.True(run.Main.Input.InputPermit);
		Assert.False(run.Main.Buy.IsBought(StoreType.BIG_COIN));
		Assert.True(Machine(run).gameObject.activeSelf);

		// もう一度ぶつかって戻る
		run.Drag(375, 300, 375, 400, 0.5f);
		run.Up();
		Assert.True(bord.gameObject.activeSelf);
		Click(bord, "Returns");
		Assert.False(bord.gameObject.activeSelf);
		Assert.True(run.Main.Input.InputPermit);

		// オーバーレイの復元はこの端末ではできない
		Click(run.Main.InGameUI.transform, "Restore");
		run.Wait(0.5f);
		Assert.Equal("FAILED", Text(dialog, "Text"));
		Click(dialog, "Close");
		Assert.True(run.Main.Input.InputPermit);
		Assert.True(run.Main.InGameUI.gameObject.activeSelf);
	}

	[Fact]
	public void APaidPurchaseIsSavedAndItsMachineStaysAway()
	{
		GameRun run = Start();
		WalkIntoStore(run);
		// Approves the next purchase, unlike the unpaid attempt in the other test.
		FakeStore.ApproveNext();
		Click(run.Main.StoreBord.contents.transform, "Buys");
		run.Wait(1f);
		Assert.True(run.Main.Buy.IsBought(StoreType.BIG_COIN));
		Assert.Equal("SUCCESFUL", Text(run.Main.Dialog.transform, "Text"));
		Assert.False(Machine(run).gameObject.activeSelf);

		// The machine stays hidden after a reset as well as right after the purchase.
		run.Main.ResetGame();
		run.Wait(1f);
		Assert.False(Machine(run).gameObject.activeSelf);

		// Start still clears the static store controller fields before this relaunch reads the
		// saved purchase.
		run = Start(run.SaveDir);
		Assert.True(run.Main.Buy.IsBought(StoreType.BIG_COIN));
		Assert.False(Machine(run).gameObject.activeSelf);
	}
}
