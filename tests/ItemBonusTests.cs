/*
 * Cover the shield and booster items and the gold bonus stage with whole runs, reading the save
 * both live and after World.Restart to check what a run writes. Begin prepares the save and
 * returns the game, Fail plays one losing run that skips the continue and replays, and FirstRing
 * and ItemRing locate rings in the tower. The helpers above the tests carry their own notes on
 * what they expect.
 */
using System;
using UnityEngine;
using Xunit;
using static World;

public class ItemBonusTests
{
	static CInGame Begin(Action<CPlayerSaveData> set)
	{
		World.StartWith(set);
		return Game;
	}

	/// <summary>
	/// Index of the first ring still active; broken rings are inactive, so this shows how far down
	/// the ball has gone.
	/// </summary>
	static int FirstRing() { return Game.mpCircleList.FindIndex(c => c.gameObject.activeSelf); }

	/// <summary>
	/// Ring whose first enabled piece is on layer 18; -1 when no ring has one.
	/// </summary>
	static int ItemRing() { return Game.mpCircleList.FindIndex(c => c.mEnable_Piece.Length > 0 && c.mEnable_Piece[0].gameObject.layer == 18); }

	static void Fail()
	{
		// The first drag starts the ball and the second ends the run; Skip turns down the continue
		// and Replay starts the stage again.
		World.Do("drag 306");
		Assert.True(Until(() => Game.mpBall.mIsStart));
		World.Do("drag 306");
		Assert.True(Until(() => World.Find("GameEnd/ContinuePanel") != null));
		World.Do("click GameEnd/ContinuePanel/Skip", "click GameEnd/Replay");
	}

	/// Stage 11 is a bonus stage on a new save: one piece breaks, then the ball dies on a plain one.
	static CInGame DieOnTheBonusStage()
	{
		var g = Begin(s => s.mCurrentStage = s.mMaxStage = 11);
		World.Do("drag 306");
		Assert.True(Until(() => Broken(0)));
		World.Do("drag 300");
		Assert.True(Until(() => World.Find("GameEnd/ContinuePanel") != null));
		return g;
	}

	/// The ball climbs 3, spends a booster and smashes rings until the booster's time is up.
	static void Boost(int left)
	{
		var b = Game.mpBall;
		float y = b.transform.position.y;
		Assert.True(Until(() => b.GetSTATE() == CBall.STATE.BOOSTER, 20));
		Assert.True(b.transform.position.y > y + 2.9f);
		Assert.Equal(left, World.Save.mItemData.mBooster);
		Assert.NotNull(World.Find("Char(Clone)/fx_driller_booster(Clone)"));
		// Counts the rings broken while boosting: the effect is gone within 1.2 s, the state
		// changes within 1 s after that, and 4 to 9 rings fall meanwhile.
		int from = FirstRing();
		Assert.True(Until(() => World.Find("Char(Clone)/fx_driller_booster(Clone)") == null, 1.2f));
		Assert.True(Until(() => b.GetSTATE() != CBall.STATE.BOOSTER, 1));
		Assert.InRange(FirstRing() - from, 4, 9);
	}

	[Fact]
	public void AnOwnedShieldShowsFromTheStartAndTurnsTheFirstDeathIntoASuperJump()
	{
		// The owned shield shows on the character only once the ball has started.
		var g = Begin(s => s.mItemData.mShield = 1);
		Assert.Null(World.Find("Char(Clone)/fx_shield(Clone)"));
		World.Do("drag 306");
		Assert.True(Until(() => g.mpBall.mIsStart));
		Assert.NotNull(World.Find("Char(Clone)/fx_shield(Clone)"));
		// The second drag would kill the ball; instead the shield is spent, its count and label
		// drop to 0, and the ball goes into SUPERJUMP.
		World.Do("drag 306");
		Assert.True(Until(() => g.mpBall.GetSTATE() == CBall.STATE.SUPERJUMP));
		Assert.Equal(0, World.Save.mItemData.mShield);
		Assert.Equal("0", World.Text("Top/Shield"));
		Assert.True(Until(() => World.Find("Char(Clone)/fx_shield_end(Clone)") != null, 1));
		Assert.Null(World.Find("Char(Clone)/fx_shield(Clone)"));
		float top = 0;
		// The jump lifts the ball above y = 5, yet the run still ends with only ring 0 broken; the
		// spent shield is still 0 after a restart.
		Assert.True(Until(() => { top = Math.Max(top, g.mpBall.transform.position.y); return World.Find("GameEnd/ContinuePanel") != null; }, 6));
		Assert.True(top > 5);
		Assert.True(Broken(0) && !Broken(1));
		World.Do("click GameEnd/ContinuePanel/Skip");
		World.Restart();
		Assert.Equal(0, World.Save.mItemData.mShield);
	}

	[Fact]
	public void TwoFailedRunsOnAStageBringTheBoosterItemAndLandingOnItBoosts()
	{
		var g = Begin(s => { s.mItemData.mBooster = 1; s.mpHelp.mStage = 2; s.mpHelp.mCount = 5; });
		Fail();
		// After one failed run there is no item ring; after the second, one ring between 10 and 19
		// carries the item object.
		Assert.Equal(-1, ItemRing());
		Fail();
		int ring = ItemRing();
		Assert.InRange(ring, 10, 19);
		Assert.True(g.mpItemList[0].activeSelf && g.mpItemList[0].transform.parent == g.mpCircleList[ring].transform);
		// When the ball comes to rest, every ring up to and including the item ring is gone; it
		// then boosts and uses the only booster.
		World.Do("drag 306");
		Assert.True(Until(() => g.mpBall.GetSTATE() == CBall.STATE.IDLE, 20));
		Assert.Equal(ring + 1, FirstRing());
		Boost(0);
	}

	[Fact]
	public void TheBoosterButtonBoostsTheBallMidRun()
	{
		var g = Begin(s => s.mItemData.mBooster = 2);
		// The booster button starts hidden; after Test/Booster, a drag and a first break, clicking
		// it boosts the ball and leaves one of the two boosters.
		Assert.Null(World.Find("Top/Booster"));
		World.Do("click Test/Booster", "drag 306");
		Assert.True(Until(() => Broken(0)));
		World.Do("click Top/Booster");
		Boost(1);
		// After boosting, the ball is back in play within 2 s.
		Assert.True(Until(() => g.mpBall.mIsStart, 2));
	}

	[Fact]
	public void TheBonusStagePaysTenGoldAPieceShowsTheRewardAndNextReturnsToTheStage()
	{
		var g = Begin(s => s.mCurrentStage = s.mMaxStage = 11);
		// Stage 11 on a new save is a bonus stage, labelled B.
		Assert.True(g.mIsBonusStage);
		Assert.Equal("B", World.Text("Top/Stage/Current"));
		Assert.Equal("0", World.Text("Top/BonusGold"));
		World.Do("drag 306");
		// Each broken piece pays 10 gold, and the label catches up a frame later.
		Assert.True(Until(() => g.mBonusGold == 10));
		EngineHost.Frame();
		Assert.Equal("10", World.Text("Top/BonusGold"));
		Assert.True(Until(() => World.Find("GameEnd/BonusNext") != null, 10));
		// 290 gold is 29 pieces at 10 each; it reaches the coin label and the save, the clear
		// label changes, and there is no Next button.
		Assert.Equal("290", World.Text("GameEnd/BonusClear/Gold"));
		EngineHost.Run(2);
		Assert.Equal("290", World.Text("Top/Coin"));
		Assert.Equal("奖励：", World.Text("Top/Clear/Stage"));
		Assert.Null(World.Find("GameEnd/Next"));
		Assert.Equal(290, World.Save.mGold);
		Assert.Equal(20, World.Save.mStageClearEventData.mNextEvent_Stage);
		// BonusNext returns to stage 11 as a normal stage with ring 1's pieces back on layer 9,
		// and a restart keeps both the gold and the stage.
		World.Do("click GameEnd/BonusNext");
		EngineHost.Run(1);
		Assert.False(g.mIsBonusStage);
		Assert.Null(World.Find("GameEnd"));
		Assert.Equal("11", World.Text("Top/Stage/Current"));
		Assert.Equal(9, g.mpCircleList[1].mDisable_Piece[0].gameObject.layer);
		World.Restart();
		Assert.Equal(290, World.Save.mGold);
		Assert.Equal("11", World.Text("Top/Stage/Current"));
	}

	[Fact]
	public void DeathOnTheBonusStageEndsItWithItsGoldAndNoReplay()
	{
		DieOnTheBonusStage();
		World.Do("click GameEnd/ContinuePanel/Skip");
		// Dying after one piece ends the bonus stage with its 10 gold paid out, offering BonusNext
		// but neither Replay nor GoldAd.
		Assert.Equal("10", World.Text("GameEnd/BonusClear/Gold"));
		Assert.NotNull(World.Find("GameEnd/BonusNext"));
		Assert.Null(World.Find("GameEnd/Replay"));
		Assert.Null(World.Find("GameEnd/GoldAd"));
		Assert.Equal(10, World.Save.mGold);
		Assert.Equal(20, World.Save.mStageClearEventData.mNextEvent_Stage);
	}

	[Fact]
	public void AfterAContinuedBonusStageNextLeavesTheContinueForTheNextStage()
	{
		var g = DieOnTheBonusStage();
		// The continue is used on the bonus stage, which is then cleared; Fail on the following
		// stage expects the continue panel again, so a continue is still offered there.
		World.Do("click GameEnd/ContinuePanel/Continue", "wait 1", "drag 306");
		Assert.True(Until(() => World.Find("GameEnd/BonusNext") != null, 15));
		World.Do("click GameEnd/BonusNext", "wait 1");
		Assert.False(g.mIsBonusStage);
		Fail();
	}
}
