/*
 * Drive the character carousel from the bottom Characters button: opening it pauses the game and
 * locks the other bottom buttons, header toggles pick which tab of heroes is scrolled, releasing a
 * scroll snaps to a panel, and the snapped hero is selected if owned or offered for purchase if
 * not. Tests start from a default or adjusted save, act through World.Do paths, and read the live
 * save, the stored save and PlayerPrefs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CharacterTests
{
	static CMainScene Start(Action<CPlayerSaveData> set) { return World.StartWith(set); }

	static CPlayerSaveData Stored { get { return World.Stored; } }

	/// <summary>
	/// True when the path resolves to an object; used for buttons and panels that are shown or
	/// hidden.
	/// </summary>
	static bool On(string path) { return World.Find(path) != null; }

	[Fact]
	public void CharactersButtonOpensCarouselOnSelectedTabAndCloses()
	{
		var main = World.Start();
		Assert.False(On("Middle/CharSelect"));
		World.Do("click Bottom/Characters");
		Assert.True(main.mpMainUI.mpInGame.mIsGamePause);
		Assert.False(World.Get<Button>("Bottom/GoldBox").interactable);
		Assert.False(main.mpMainUI.mpBottom.mpGemBox.interactable);
		Assert.False(World.Get<Button>("Bottom/Shop").interactable);
		Assert.True(World.Get<Button>("Bottom/Characters").interactable);
		Assert.True(World.Get<Toggle>("Header/Common").isOn);
		Assert.True(On("Scroll/Tab0") && !On("Scroll/Tab1"));
		// The carousel grows in: its y scale starts below 1 and reaches 1 after 0.5 s.
		var rect = World.Find("Middle/CharSelect").transform;
		Assert.True(rect.localScale.y < 1);
		World.Do("wait 0.5");
		Assert.Equal(1f, rect.localScale.y);
		// A fresh save opens on the Common tab at hero 1, which is owned, so Select shows in place
		// of Buy.
		Assert.Equal(LanguageHelper.GetLanguage("Flying Chick"), World.Text("CharSelect/Name"));
		Assert.True(On("CharSelect/Select") && !On("CharSelect/Buy"));
		World.Do("click Middle/Close");
		Assert.False(On("Middle/CharSelect") || On("Middle/Close"));
		Assert.False(main.mpMainUI.mpInGame.mIsGamePause);
		Assert.True(World.Get<Button>("Bottom/GoldBox").interactable && World.Get<Button>("Bottom/Shop").interactable);
		// Pressing Characters again also closes the carousel; the closed panel is left at y scale
		// 0.5.
		World.Do("click Bottom/Characters", "wait 0.5", "click Bottom/Characters");
		Assert.False(On("Middle/CharSelect"));
		Assert.Equal(0.5f, rect.localScale.y);
	}

	[Fact]
	public void TabButtonSwitchesTabAndClearsItsNotice()
	{
		var main = World.Start();
		// Marks tab 1, the Rare tab, as new, which shows the New mark on both the Characters
		// button and that tab's header.
		main.mpMainUI.mpMiddleUI.mpCharSelect.SetNotice(true, 1);
		Assert.True(On("Bottom/Characters/New"));
		World.Do("click Bottom/Characters", "wait 0.5");
		Assert.True(On("Header/Rare/New"));
		World.Do("click Header/Rare", "wait 1");
		Assert.True(On("Scroll/Tab1") && !On("Scroll/Tab0"));
		Assert.False(On("Header/Rare/New") || On("Bottom/Characters/New"));
		// TabInfo holds four dash-separated new flags, all cleared once the tab has been visited.
		Assert.Equal("0-0-0-0", PlayerPrefs.GetString("TabInfo"));
		Assert.Equal(LanguageHelper.GetLanguage("Wild Boar"), World.Text("CharSelect/Name"));
		Assert.Equal("1,500", World.Text("CharSelect/Buy/Price"));
	}

	[Fact]
	public void CarouselOpenedOnAnotherTabStillSwitchesAndBuysFromIt()
	{
		// With hero 11 selected, the carousel opens on the Rare tab, where hero 11 sits; 300 gems
		// are enough for the next Rare hero.
		Start(s => { s.mHero = "1-0,11-0"; s.mSelectCharNum = 11; s.mGem = 300; });
		World.Do("click Bottom/Characters", "wait 0.5");
		Assert.True(World.Get<Toggle>("Header/Rare").isOn && On("Scroll/Tab1"));
		// Scroll amounts are relative and panels are 450 apart, so -450 moves on to hero 12; hero
		// 2 on the Common tab is left unbought.
		World.Do("scroll Scroll/Tab1 -450", "wait 2", "click CharSelect/Buy");
		Assert.True(CPlayerDataMgr.GetInst().FindHero(12));
		Assert.False(CPlayerDataMgr.GetInst().FindHero(2));
		World.Do("click Header/Common", "wait 1");
		Assert.True(On("Scroll/Tab0") && !On("Scroll/Tab1"));
	}

	[Fact]
	public void ScrollSnapsToNearestPanelAndShowsItsPrice()
	{
		World.Start();
		// A release snaps to the nearest panel, 450 apart: -600 is 1.33 panels and snaps to -450,
		// the second hero; a further -500 gives -950, 2.11 panels, which snaps to -900.
		World.Do("click Bottom/Characters", "wait 0.5", "scroll Scroll/Tab0 -600");
		var content = World.Get<RectTransform>("Scroll/Tab0");
		Assert.Equal(-600f, content.anchoredPosition.x, 1);
		World.Do("wait 2");
		Assert.Equal(-450f, content.anchoredPosition.x, 1);
		Assert.Equal(LanguageHelper.GetLanguage("Mohican Lizard"), World.Text("CharSelect/Name"));
		// An unowned hero shows Buy with its price; on this save Buy is disabled, and neither
		// Select nor a level is shown.
		Assert.Equal("100", World.Text("CharSelect/Buy/Price"));
		Assert.False(World.Get<Button>("CharSelect/Buy").enabled);
		Assert.False(On("CharSelect/Select") || On("CharSelect/Level"));
		World.Do("scroll Scroll/Tab0 -500", "wait 2");
		Assert.Equal(-900f, content.anchoredPosition.x, 1);
		Assert.Equal(LanguageHelper.GetLanguage("Red Bear"), World.Text("CharSelect/Name"));
		Assert.Equal("500", World.Text("CharSelect/Buy/Price"));
	}

	[Fact]
	public void SnappingToOwnedHeroSelectsItAndItsLook()
	{
		// Hero 3 is owned at level 2; -880 snaps to -900, the third panel, and that selects it
		// straight away.
		var main = Start(s => s.mHero = "1-0,3-2");
		var sky = World.Get<MeshRenderer>("Sky");
		var piece = main.mpInGame.mpCircleList[0].mDisable_Piece[0].GetComponent<MeshRenderer>();
		// Giving both renderers a fresh material first makes the swap visible: the snap replaces
		// them with the hero's own, which come back null here.
		sky.material = piece.material = new Material();
		World.Do("click Bottom/Characters", "wait 0.5", "scroll Scroll/Tab0 -880", "wait 2");
		Assert.Equal(3, World.Save.mSelectCharNum);
		Assert.True(On("Rotation/Character_03(Clone)") && !On("Rotation/Character_01(Clone)"));
		Assert.Null(sky.material);
		Assert.Null(piece.material);
		// Owned heroes show their level as "+n".
		Assert.Equal("+2", World.Text("CharSelect/Level"));
		Assert.True(On("CharSelect/Select") && !On("CharSelect/Buy"));
		Assert.Equal(3, Stored.mSelectCharNum);
	}

	[Fact]
	public void BuyPaysWithItsCurrencyOnlyWhenTheBalanceCovers()
	{
		// Hero 2 costs 100 gems and hero 3 costs 500 gold, so each purchase takes one balance to
		// zero and hero 4, the next panel, is out of reach.
		var main = Start(s => { s.mGem = 100; s.mGold = 500; });
		World.Do("click Bottom/Characters", "wait 0.5", "scroll Scroll/Tab0 -450", "wait 2");
		Assert.True(World.Get<Button>("CharSelect/Buy").enabled);
		World.Do("click CharSelect/Buy", "wait 0.1");
		Assert.Equal(0, World.Save.mGem);
		Assert.Equal("0", World.Text("Top/Gem"));
		// Buying also selects the hero and swaps in its model.
		Assert.Equal(2, World.Save.mSelectCharNum);
		Assert.True(On("CharSelect/Select") && On("Rotation/Character_02(Clone)"));
		World.Do("scroll Scroll/Tab0 -450", "wait 2", "click CharSelect/Buy", "wait 0.1");
		Assert.Equal(0, World.Save.mGold);
		Assert.Equal(3, World.Save.mSelectCharNum);
		World.Do("scroll Scroll/Tab0 -450", "wait 2");
		Assert.False(World.Get<Button>("CharSelect/Buy").enabled);
		// Clicking the disabled Buy changes nothing.
		World.Do("click CharSelect/Buy", "wait 0.1");
		Assert.False(CPlayerDataMgr.GetInst().FindHero(4));
		Assert.Equal(0, World.Save.mGem);
		// The stored save holds the two bought heroes at level 0 and both balances at zero.
		var saved = Stored;
		Assert.Equal("1-0,2-0,3-0", saved.mHero);
		Assert.Equal(0, saved.mGem);
		Assert.Equal(0, saved.mGold);
	}
}
