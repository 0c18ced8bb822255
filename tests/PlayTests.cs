/*
 * Plays stage 1 through the scripted player and checks the in-game loop: turning the tower,
 * breaking rings to start a run, score, stage bar and camera follow, death with its continue
 * countdown, the results, and what each end-screen button does to the save. Each test builds its
 * own world through World. Die stores a seeded save and plays until the continue panel appears, so
 * the continue, skip, replay and gold-ad tests all start from the same death.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static World;

public class PlayTests
{
	/// <summary>
	/// Reads an Image's fill; both the stage bar and the continue countdown bar are checked through
	/// it.
	/// </summary>
	static float Fill(string path) { return World.Get<Image>(path).fillAmount; }

	/// Stage 1 with that gold and best score: the run starts on ring 0, then a drag turns ring 1's plain piece under the ball.
	static CInGame Die(int gold, long best)
	{
		World.StartWith(s => { s.mGold = gold; s.mBestScore = best; });
		World.Do("drag 306");
		Assert.True(Until(() => Game.mpBall.mIsStart));
		// The same drag again puts a piece under the ball that kills it instead of breaking, so
		// the continue panel appears while ring 1 still stands.
		World.Do("drag 306");
		Assert.True(Until(() => World.Find("GameEnd/ContinuePanel") != null));
		Assert.Equal(0, Game.mCurrentIndex);
		return Game;
	}

	[Fact]
	public void DragAndSwipeTurnTheTowerWhileTheBallBouncesOnRingZero()
	{
		World.Start();
		var g = Game;
		Assert.NotNull(World.Find("circle_01(Clone)/fx_mesh_touch(Clone)"));
		float low = 9, high = -9;
		// Samples the ball height over 60 frames with no input; the low and high marks show it
		// keeps bouncing below 0.5 and above 2.
		for (int i = 0; i < 60; i++) { EngineHost.Frame(); float y = g.mpBall.transform.position.y; low = Math.Min(low, y); high = Math.Max(high, y); }
		Assert.True(low < 0.5f && high > 2f);
		World.Do("drag -150");
		// A drag of -150 is expected to give an angle of 50, checked to one decimal place; the
		// tower's own rotation matches it half a second later.
		Assert.Equal(50f, g.currentAngle, 1);
		EngineHost.Run(0.5f);
		Assert.Equal(50f, g.mpCircleListObj.transform.eulerAngles.y, 1);
		World.Do("swipe 100");
		// The angle at release is kept so the check below can see the swipe keep turning the tower
		// by more than 10 degrees afterwards.
		float released = g.currentAngle;
		EngineHost.Run(0.5f);
		Assert.True(g.currentAngle < released - 10);
		// Bouncing on ring 0 without breaking it starts nothing: the bottom menu stays and no
		// score is shown.
		Assert.False(g.mIsGameStart || g.mpBall.mIsStart || Broken(0));
		Assert.NotNull(World.Find("Bottom"));
		Assert.Null(World.Find("Top/Score"));
	}

	[Fact]
	public void LandingOnTheBreakablePieceStartsTheRunAndSmashesRings()
	{
		World.Start();
		var g = Game;
		World.Do("drag 306");
		Assert.True(Until(() => Broken(0)));
		Assert.True(g.mIsGameStart && g.mpBall.mIsStart);
		Assert.Null(World.Find("Bottom"));
		Assert.True(g.mScore > 0 && g.mGold_Score > 0);
		Assert.Equal(g.mScore.ToString("#,###"), World.Text("Top/Score"));
		Assert.Equal("+ " + g.mScore, World.Text("Middle/PFScore(Clone)/Text"));
		// With 30 rings the bar moves in 29 steps: 1/29 (about 0.034) after ring 0 breaks, 3/29
		// after ring 2, to three decimals.
		Assert.Equal(1 / 29f, Fill("Top/Stage/Bar"), 3);
		// The camera targets the ring below the last broken one, so it moves from ring 1 to ring 3
		// and drops by more than 1.
		Assert.Same(g.mpCircleList[1].transform, g.mpCamera.target);
		float camera = g.mpCamera.transform.position.y;
		long score = g.mScore;
		Assert.True(Until(() => Broken(2)));
		Assert.Equal(2, g.mCurrentIndex);
		Assert.True(g.mScore > score);
		Assert.Equal(3 / 29f, Fill("Top/Stage/Bar"), 3);
		Assert.Same(g.mpCircleList[3].transform, g.mpCamera.target);
		Assert.True(g.mpCamera.transform.position.y < camera - 1);
		// Gold earned during a run reaches the save only when the run ends.
		Assert.Equal(0, World.Save.mGold);
	}

	[Fact]
	public void DeathCountsDownThenShowsTheResultsAndSavesThem()
	{
		var g = Die(498, 0);
		Assert.True(g.mIsGamePause);
		Assert.False(g.mpBall.gameObject.activeSelf);
		// At 1.5 seconds the countdown bar is about half full and no results show; 1.6 seconds
		// later the panel is gone and the results replace it.
		EngineHost.Run(1.5f);
		Assert.InRange(Fill("GameEnd/ContinuePanel/Bar"), 0.4f, 0.6f);
		Assert.Null(World.Find("GameEnd/Result"));
		EngineHost.Run(1.6f);
		Assert.Null(World.Find("GameEnd/ContinuePanel"));
		// The round's gold is the integer part of mGold_Score, added to the seeded 498 and shown
		// with separators, e.g. 600 would read 1,098.
		int gold = (int)g.mGold_Score;
		Assert.Equal(gold.ToString(), World.Text("GameEnd/Result/Gold"));
		Assert.Equal(498 + gold, World.Save.mGold);
		Assert.Equal((498 + gold).ToString("#,##0"), World.Text("Top/Coin"));
		Assert.Equal(g.mScore, World.Save.mBestScore);
		Assert.NotNull(World.Find("GameEnd/Result/NewRecord"));
		Assert.Equal("完成进度：3%", World.Text("GameEnd/Completed"));
		// The prize text is string 4039 in the save's language; the test starting from 0 gold
		// expects none.
		Assert.Equal(LanguageHelper.GetLanguage(CTable_LoadMgr.GetInst().mpStringDic[4039][World.Save.LanguageType].ToString()), World.Text("GameEnd/Prize"));
		Assert.NotNull(World.Find("GameEnd/Replay"));
		Assert.NotNull(World.Find("GameEnd/GoldAd"));
		long score = g.mScore;
		World.Restart();
		Assert.Equal(498 + gold, World.Save.mGold);
		Assert.Equal(score, World.Save.mBestScore);
		Assert.Equal(score.ToString("#,##0"), World.Text("Top/Best"));
	}

	[Fact]
	public void SkipBelowTheBestScoreAndTheBoxPriceShowsNoRecordAndNoPrize()
	{
		var g = Die(0, 1000);
		World.Do("click GameEnd/ContinuePanel/Skip");
		Assert.NotNull(World.Find("GameEnd/Result"));
		Assert.Null(World.Find("NewRecord"));
		Assert.Null(World.Find("GameEnd/Prize"));
		Assert.Equal(1000, World.Save.mBestScore);
		Assert.Equal((int)g.mGold_Score, World.Save.mGold);
	}

	[Fact]
	public void ContinueResumesTheSameRunAndItsNextDeathEndsIt()
	{
		var g = Die(0, 0);
		long score = g.mScore;
		// Continue logs a rewarded video, then within a second restores the ball with the same
		// score, broken rings and an angle of 0.
		World.Do("click GameEnd/ContinuePanel/Continue");
		Assert.True(Until(() => World.Find("GameEnd") == null, 1));
		Assert.Contains("ShowRewardedVideo", World.Log.ToString());
		Assert.True(g.mpBall.gameObject.activeSelf && g.mIsContinue && !g.mIsGamePause);
		Assert.Equal(score, g.mScore);
		Assert.True(Broken(0) && !Broken(1));
		Assert.Equal(0f, g.currentAngle);
		World.Do("drag 306");
		Assert.True(Until(() => Broken(1)));
		Assert.True(g.mScore > score);
		World.Do("drag 306");
		// A continued run gets no second continue panel; its death goes straight to results and
		// saves.
		Assert.True(Until(() => World.Find("GameEnd/Result") != null));
		Assert.Null(World.Find("GameEnd/ContinuePanel"));
		Assert.Equal(g.mScore, World.Save.mBestScore);
		Assert.Equal((int)g.mGold_Score, World.Save.mGold);
	}

	[Fact]
	public void ReplayShowsTheInterstitialAndRebuildsTheStage()
	{
		var g = Die(0, 0);
		// Replay logs an interstitial; a second later the stage is rebuilt with score 0 and all 30
		// rings active again.
		World.Do("click GameEnd/ContinuePanel/Skip", "click GameEnd/Replay");
		Assert.Contains("Monetization.Show", World.Log.ToString());
		EngineHost.Run(1);
		Assert.Null(World.Find("GameEnd"));
		Assert.Null(World.Find("NewRecord"));
		Assert.Null(World.Find("PFScore(Clone)"));
		Assert.NotNull(World.Find("Bottom"));
		Assert.NotNull(World.Find("Top/Best"));
		Assert.False(g.mIsGameStart || g.mIsGamePause);
		Assert.Equal(0, g.mScore);
		Assert.Equal(30, g.mpCircleList.Count);
		Assert.All(g.mpCircleList, c => Assert.True(c.gameObject.activeSelf));
		Assert.Equal(0f, Fill("Top/Stage/Bar"));
		World.Do("drag 306");
		Assert.True(Until(() => Broken(0)));
		Assert.Null(World.Find("Bottom"));
	}

	[Fact]
	public void GoldAdDoublesTheRoundsGoldWithACountUp()
	{
		var g = Die(0, 0);
		World.Do("click GameEnd/ContinuePanel/Skip");
		int gold = (int)g.mGold_Score;
		Assert.Equal(gold, World.Save.mGold);
		World.Do("click GameEnd/GoldAd");
		var shown = new HashSet<string>();
		// Sampling the reward text for 40 frames and seeing more than two values, including the
		// doubled one, shows it counts up.
		for (int i = 0; i < 40; i++) { EngineHost.Frame(); if (World.Find("GameEnd/Reward") != null) shown.Add(World.Text("GameEnd/Reward/Gold")); }
		Assert.Null(World.Find("GameEnd/GoldAd"));
		Assert.True(shown.Count > 2);
		Assert.Contains((2 * gold).ToString(), shown);
		// The save already holds double gold during the count-up; after the popup closes, the
		// results and coin counter show it too.
		Assert.Equal(2 * gold, World.Save.mGold);
		EngineHost.Run(1.5f);
		Assert.Null(World.Find("GameEnd/Reward"));
		Assert.Equal((2 * gold).ToString(), World.Text("GameEnd/Result/Gold"));
		Assert.Equal((2 * gold).ToString(), World.Text("Top/Coin"));
	}
}
