/*
 * Exercise the box gacha and the shop through the running scene: each test builds a save with
 * World.StartWith, clicks popups by path through World.Do, and checks both the live save
 * (World.Save) and the stored copy (World.Stored). Random.InitState is called just before a
 * confirming click, so the drawn prize is the same on every run. Draws and Shares bypass the
 * popups, calling the box directly many times and comparing the prize mix with the table weights.
 * Purchases go through the Purchasing stub, which declines unless the test approves the next one.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class BoxShopTests
{
	/// <summary>
	/// Heroes are saved as comma-separated id-level pairs; the default "1-0" is hero 1 at level 0.
	/// </summary>
	static CMainScene Start(long gold, int gem, string heroes = "1-0")
	{
		return World.StartWith(s => { s.mGold = gold; s.mGem = gem; s.mHero = heroes; });
	}

	static CPlayerSaveData Saved() { return World.Stored; }

	/// <summary>
	/// Waits 0.1 s before reading the label, then expects the English message as
	/// LanguageHelper.GetLanguage returns it.
	/// </summary>
	static void Shows(string path, string en) { World.Do("wait 0.1"); Assert.Equal(LanguageHelper.GetLanguage(en), World.Text(path)); }

	/// <summary>
	/// Builds a run of heroes at one level; All(1, 3, 5) gives "1-5,2-5,3-5".
	/// </summary>
	static string All(int from, int to, int level) { return string.Join(",", Enumerable.Range(from, to - from + 1).Select(i => i + "-" + level)); }

	[Fact]
	public void FirstGoldBoxGivesANewHeroAndSelectPutsItOnTheBall()
	{
		// 600 gold covers one 500-gold box and leaves the 100 checked below.
		var main = Start(600, 0);
		World.Do("click Bottom/GoldBox");
		Shows("NoticePopup(Clone)/Message", "500 golds will be used.");
		// Seeding just before OK fixes what the draw gives.
		Random.InitState(5);
		World.Do("click NoticePopup(Clone)/OK");
		Assert.Null(World.Find("NoticePopup(Clone)"));
		Assert.Equal(100, World.Save.mGold);
		Assert.Equal(100, Saved().mGold);
		Assert.True(Saved().mIsFirstGacha);
		Assert.Equal(2, CPlayerDataMgr.GetInst().mpHeroDic.Count);
		// The new hero is taken as the last key of the hero dictionary, after hero 1.
		int id = CPlayerDataMgr.GetInst().mpHeroDic.Keys.Last();
		Assert.Contains("," + id + "-0", Saved().mHero);
		Assert.NotNull(World.Find("GachaPopup(Clone)/Box"));
		Assert.Null(World.Find("GachaPopup(Clone)/Icon"));
		// Reveal timeline: at 1.1 s the gold box effect plays and there is no icon yet; by 2.9 s
		// the box is gone and the hero's icon, name and OK are shown.
		EngineHost.Run(1.1f);
		Assert.NotNull(World.Find("GachaPopup(Clone)/fx_GachaBox_02(Clone)"));
		Assert.Null(World.Find("GachaPopup(Clone)/Icon"));
		EngineHost.Run(1.8f);
		Assert.Null(World.Find("GachaPopup(Clone)/Box"));
		Assert.Equal("新角色!", World.Text("GachaPopup(Clone)/New_Hero(Clone)"));
		Assert.Equal(LanguageHelper.GetLanguage(CTable_LoadMgr.GetInst().mpStringDic[(int)CTable_LoadMgr.GetInst().mpHeroDic[id]["StringID"]]["EN"].ToString()), World.Text("GachaPopup(Clone)/Icon/Name"));
		Assert.Equal("100", World.Text("Top/Coin"));
		Assert.NotNull(World.Find("GachaPopup(Clone)/OK"));
		// Select makes the drawn hero the current character: the ball shows that hero's model,
		// hides hero 1's, and the popup closes.
		World.Do("click GachaPopup(Clone)/Select");
		Assert.Equal(id, World.Save.mSelectCharNum);
		Assert.True(main.mpInGame.mpBall.mpDic_Character_info[id].gameObject.activeSelf);
		Assert.False(main.mpInGame.mpBall.mpDic_Character_info[1].gameObject.activeSelf);
		Assert.Null(World.Find("Popup(Clone)"));
	}

	[Fact]
	public void PrizeSelectOpensTheGemBoxAndStaysAfterTheReveal()
	{
		// 130 gems pay for one 100-gem box and leave 30.
		var main = Start(0, 130);
		main.mpMainUI.mpBottom.OnClickbtn_GachaSelect();
		Assert.Equal("100", World.Text("GachaSelectPopup(Clone)/GemBox"));
		Assert.Equal("500", World.Text("GachaSelectPopup(Clone)/GoldBox"));
		World.Do("click GachaSelectPopup(Clone)/GemBox");
		Shows("NoticePopup(Clone)/Message", "100 gems will be used.");
		Random.InitState(1);
		World.Do("click NoticePopup(Clone)/OK");
		Assert.Equal(30, Saved().mGem);
		// The gem box plays fx_GachaBox_01, where the gold box plays fx_GachaBox_02; OK is still
		// hidden at 3.1 s and is present by 4.1 s.
		EngineHost.Run(1.1f);
		Assert.NotNull(World.Find("GachaPopup(Clone)/fx_GachaBox_01(Clone)"));
		EngineHost.Run(2);
		Assert.Null(World.Find("GachaPopup(Clone)/OK"));
		EngineHost.Run(1);
		// A reveal opened from the prize-select popup returns to it when closed, and cancelling a
		// box from there also keeps it open.
		World.Do("click GachaPopup(Clone)/OK");
		Assert.Null(World.Find("GachaPopup(Clone)"));
		Assert.NotNull(World.Find("GachaSelectPopup(Clone)"));
		World.Do("click GachaSelectPopup(Clone)/GoldBox");
		Shows("NoticePopup(Clone)/Message", "500 golds will be used.");
		World.Do("click NoticePopup(Clone)/Cancel");
		Assert.NotNull(World.Find("GachaSelectPopup(Clone)"));
		World.Do("click GachaSelectPopup(Clone)/Close", "wait 0.1");
		Assert.Null(World.Find("Popup(Clone)"));
	}

	[Fact]
	public void TooLittleLocksOkAndChargesNothing()
	{
		// Each balance is one short of a box price: 500 gold and 100 gems.
		var main = Start(499, 99);
		World.Do("click Bottom/GoldBox", "click NoticePopup(Clone)/OK");
		Assert.Contains("NoticePopup(Clone)/OK is locked", World.Log.ToString());
		// Calling the OK handler directly gets past the locked button, so this checks that the
		// handler itself charges nothing and leaves the notice open.
		main.mpMainUI.mpPopup.mpNoticePopup.OnClickbtn_ok();
		Assert.NotNull(World.Find("NoticePopup(Clone)"));
		Assert.Equal(499, World.Save.mGold);
		World.Do("click NoticePopup(Clone)/Cancel");
		Assert.Null(World.Find("Popup(Clone)"));
		main.mpMainUI.mpBottom.OnClickbtn_GemBox();
		main.mpMainUI.mpPopup.mpNoticePopup.OnClickbtn_ok();
		Assert.Equal(99, World.Save.mGem);
		// No draw took place, so the first-gacha flag is still unset.
		Assert.False(World.Save.mIsFirstGacha);
	}

	[Fact]
	public void OwnedHeroLevelsUpToFiveAndThenLeavesThePool()
	{
		// Every hero from 1 to 34 is at level 5 except hero 7, which is at level 4, and 3000 gold
		// pays for exactly six 500-gold boxes.
		Start(3000, 0, All(1, 6, 5) + ",7-4," + All(8, 34, 5));
		// The first gold box on this save gives a hero, and level-5 heroes are no longer drawn, so
		// hero 7 is the only possible result and rises to level 5.
		World.Do("click Bottom/GoldBox", "click NoticePopup(Clone)/OK", "wait 3");
		Assert.Equal(5, CPlayerDataMgr.GetInst().mpHeroDic[7].mLevel);
		Assert.Contains(",7-5,", Saved().mHero);
		Assert.Equal("等级提升!!!", World.Text("GachaPopup(Clone)/New_Hero(Clone)"));
		World.Do("click GachaPopup(Clone)/OK");
		// Each of the five remaining boxes still shows a prize icon but never offers Select, and
		// hero 7 stays at level 5.
		for (int i = 0; i < 5; i++)
		{
			World.Do("click Bottom/GoldBox", "click NoticePopup(Clone)/OK", "wait 3");
			Assert.NotNull(World.Find("GachaPopup(Clone)/Icon"));
			Assert.Null(World.Find("GachaPopup(Clone)/Select"));
			World.Do("click GachaPopup(Clone)/OK");
		}
		Assert.Equal(5, CPlayerDataMgr.GetInst().mpHeroDic[7].mLevel);
	}

	/// <summary>
	/// Draws n prizes straight from the box and counts them by kind: [0] shield, [1] gold, [2] gem,
	/// [3] hero.
	/// </summary>
	static int[] Draws(CMainScene main, bool gold, int n)
	{
		var g = main.mpMainUI.mpPopup.mpGachaPopup;
		var c = new int[4];
		for (int i = 0; i < n; i++)
		{
			// Every 40 draws the owned heroes are reset to hero 1 alone and the hero array and box
			// are rebuilt, so heroes levelled by earlier draws do not drop out of the pool; the
			// reset at i = 0 also means each call starts fresh.
			if (i % 40 == 0)
			{
				World.Save.mHero = "1-0";
				CPlayerDataMgr.GetInst().CreateHeroArray();
				main.box.Create();
			}
			if (gold) main.box.GoldBox(); else main.box.GemBox();
			// A non-hero prize is recognised by the first word of the popup text; any other first
			// word gives index -1, and the increment then throws.
			c[g.mIsHero ? 3 : System.Array.IndexOf(new[] { "Shield", "Gold", "Gem" }, g.mpText.text.Split(' ')[0])]++;
		}
		return c;
	}

	/// <summary>
	/// Checks each count against its expected share, within three standard deviations of a Poisson
	/// count: for 1000 draws with weights 40, 30, 20, 8.5, the shield expects 1000·40/98.5 ≈ 406.1,
	/// allowed about 345.6 to 466.5.
	/// </summary>
	static void Shares(int[] c, params double[] w)
	{
		for (int k = 0; k < 4; k++)
		{
			double e = c.Sum() * w[k] / w.Sum();
			Assert.InRange(c[k], e - 3 * System.Math.Sqrt(e), e + 3 * System.Math.Sqrt(e));
		}
	}

	[Fact]
	public void FirstGoldBoxDrawsOnlyHeroesThenBoxesFollowTheTableWeights()
	{
		var main = Start(0, 0);
		Random.InitState(11);
		// With mIsFirstGacha false the first box is still to come, and each of twenty single draws
		// must give a hero.
		for (int i = 0; i < 20; i++)
		{
			World.Save.mIsFirstGacha = false;
			main.box.Create();
			Assert.Equal(1, Draws(main, true, 1)[3]);
		}
		// For shield, gold, gem and hero, the gold box weights are 40, 30, 20, 8.5 and the gem box
		// weights are 40, 30, 7.5, 8.5.
		Shares(Draws(main, true, 1000), 40, 30, 20, 8.5);
		Shares(Draws(main, false, 1000), 40, 30, 7.5, 8.5);
	}

	[Fact]
	public void ShopShowsTheStoreTableAndExchangesGemsForGold()
	{
		// 15 gems buy one 10-gem pack of 1,000 gold and leave 5, too few for a second.
		var main = Start(0, 15);
		World.Do("click Bottom/Shop");
		// The first three packs cost gems and give gold; the last three are real-money gem packs.
		string[] count = { "1,000", "3,300", "6,000", "100", "330", "600" }, price = { "10", "30", "50", "$ 0.99", "$ 2.99", "$ 4.99" };
		for (int i = 0; i < 6; i++)
		{
			string p = "ShopPopup(Clone)/" + (i < 3 ? "Gold" + (i + 1) : "Gem" + (i - 2));
			Assert.Equal(count[i], World.Text(p + "/Count"));
			Assert.Equal(price[i], World.Text(p + "/Price"));
		}
		// Changing store row 3006, which feeds the sixth pack, and rebuilding shows that Create
		// reads prices from the table and prints 5f as "$ 5".
		CTable_LoadMgr.GetInst().mpStoreDic[3006]["Price"] = 5f;
		main.mpMainUI.mpPopup.mpShopPopup.Create();
		Assert.Equal("$ 5", World.Text("ShopPopup(Clone)/Gem3/Price"));
		World.Do("click ShopPopup(Clone)/Gold1");
		Shows("ExchangePopup(Clone)/Message", "Buy gold with gems?");
		World.Do("click ExchangePopup(Clone)/OK");
		Assert.Null(World.Find("ExchangePopup(Clone)"));
		Assert.Equal(5, Saved().mGem);
		Assert.Equal(1000, Saved().mGold);
		Assert.Equal("1,000", World.Text("Top/Coin"));
		World.Do("click ShopPopup(Clone)/Gold1");
		// With too few gems the exchange popup offers only OK2, which closes it and changes
		// nothing.
		Shows("ExchangePopup(Clone)/Message", "Not enough gems.");
		Assert.Null(World.Find("ExchangePopup(Clone)/OK"));
		World.Do("click ExchangePopup(Clone)/OK2");
		Assert.Null(World.Find("ExchangePopup(Clone)"));
		Assert.Equal(5, World.Save.mGem);
		World.Do("click ShopPopup(Clone)/Close", "wait 0.1");
		Assert.Null(World.Find("Popup(Clone)"));
	}

	[Fact]
	public void BillingAnswersUnpaidUnlessATestApproves()
	{
		var main = Start(0, 0);
		World.Do("click Bottom/Shop");
		World.Do("click ShopPopup(Clone)/Gem1");
		// While a purchase waits for the store, IAPBackGround covers the shop; the declined Gem1
		// and NoAds tries both remove it and add nothing.
		Assert.NotNull(World.Find("IAPBackGround"));
		World.Do("wait 0.1", "click ShopPopup(Clone)/NoAds", "wait 0.1");
		Assert.Null(World.Find("IAPBackGround"));
		Assert.Equal(0, World.Save.mGem);
		Assert.False(World.Save.mIsAds);
		// One approval covers only the next purchase: Gem2 adds its 330 gems to the save and the
		// label, and the following Gem1 is declined again.
		UnityPurchasing.ApproveNextPurchase();
		World.Do("click ShopPopup(Clone)/Gem2", "wait 0.1");
		Assert.Null(World.Find("IAPBackGround"));
		Assert.Equal(330, Saved().mGem);
		Assert.Equal("330", World.Text("Top/Gem"));
		World.Do("click ShopPopup(Clone)/Gem1", "wait 0.1");
		Assert.Equal(330, World.Save.mGem);
		// The overlay is shown by hand because restore is called directly on the handler; the
		// stub's restore answers false, which is expected to hide the overlay and appear in the
		// log.
		main.mpMainUI.mpIAPBackGround.SetActive(true);
		main.mpMainUI.mpPopup.mpShopPopup.OnClickbtn_ReStore();
		World.Do("wait 0.1");
		Assert.Null(World.Find("IAPBackGround"));
		Assert.Contains("구매 복구 시도 결과 - False", World.Log.ToString());
	}
}
