/*
 * Play whole runs on the tower through World.Do drags and the game clock, following breaks, combo,
 * fever, stage clear and stage changes. StartAt writes the current stage, the highest reached
 * stage and the carried clear info into the save before the scene starts; a level below zero
 * leaves mIsClearData unset. Until, Broken and Game come from World through the static using.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static World;

public class ComboClearTests
{
	/// <summary>
	/// Fever bar fill, from 0 to 1.
	/// </summary>
	static float Bar() { return World.Get<Image>("Top/Fever/Bar").fillAmount; }

	/// <summary>
	/// True while the fever multiplier effect fx_font_x is on the character; x is 2, 4 or 8 in
	/// these tests.
	/// </summary>
	static bool Font(int x) { return World.Find("Char(Clone)/fx_font_" + x + "(Clone)") != null; }

	static CInGame StartAt(int stage, int max, int level, int combo, long score)
	{
		World.StartWith(s =>
		{
			s.mCurrentStage = stage;
			s.mMaxStage = max;
			s.mpClearInfo.mIsClearData = level >= 0;
			s.mpClearInfo.Fever_Level = level;
			s.mpClearInfo.Combo = combo;
			s.mpClearInfo.Score = score;
		});
		return Game;
	}

	[Fact]
	public void CombosFillTheFeverBarThenFeverDoublesScoresTurnsTheRingsAheadAndEndsInASuperJump()
	{
		World.Start();
		var g = Game;
		var b = g.mpBall;
		World.Do("drag 306");
		Assert.True(Until(() => Broken(0)));
		// The first break scores 3; each combo adds a third of the bar, so three combos fill it.
		Assert.Equal(3, g.mScore);
		Assert.True(Until(() => g.mCombo == 1));
		Assert.Equal("1", World.Text("Top/Combo/Count"));
		Assert.Equal(1 / 3f, Bar(), 3);
		var pop = World.Find("Top/Combo/Count").transform;
		// The combo count pops to nearly twice its size and settles back to 1, each within 0.2 s.
		Assert.True(Until(() => pop.localScale.y > 1.9f, 0.2f));
		Assert.True(Until(() => pop.localScale.y == 1f, 0.2f));
		Assert.True(Until(() => Broken(2)));
		Assert.Equal(12, g.mScore);
		Assert.Equal("2", World.Text("Top/Combo/Count"));
		Assert.Equal(2 / 3f, Bar(), 3);
		// Ring 3 makes the third combo in a row: fever starts at level 1 with the x2 font, the bar
		// empties and the ball stops for a moment.
		Assert.True(Until(() => b.mIsFeverTime));
		Assert.Equal(3, g.mCurrentIndex);
		Assert.Equal(18, g.mScore);
		Assert.Equal("1", World.Text("Top/Fever/Level"));
		Assert.True(Font(2) && !Font(4) && !Font(8));
		Assert.Equal(0f, Bar());
		Assert.False(b.mIsStart);
		EngineHost.Run(0.45f);
		// During fever the rings ahead are turned by a yaw that depends on their type, read from
		// this table by mType.
		var yaw = new[] { 0, 6, 12, 17.3f, 6, 12, 17.3f };
		for (int i = 4; i < 7; i++) Assert.Equal(yaw[g.mpCircleList[i].mType], g.mpCircleList[i].transform.eulerAngles.y, 2);
		Assert.True(Until(() => Broken(4)));
		Assert.Equal(CBall.STATE.FEVER, b.GetSTATE());
		// Fever doubles the points: the break at ring 4 adds (2 + 4) * 2 = 12.
		Assert.Equal(18 + (2 + 4) * 2, g.mScore);
		float angle = g.currentAngle;
		// Drags are ignored while fever lasts.
		World.Do("drag 306");
		Assert.Equal(angle, g.currentAngle);
		bool super = false;
		// Through the whole fever the ball stays at x = 0 and passes through SUPERJUMP before
		// fever ends; the fever effect is then removed.
		Assert.True(Until(() => { super |= b.GetSTATE() == CBall.STATE.SUPERJUMP; Assert.Equal(0f, b.transform.position.x); return !b.mIsFeverTime; }, 20));
		Assert.True(super);
		Assert.Null(World.Find("Char(Clone)/fx_fever(Clone)"));
	}

	[Fact]
	public void GoalRingClearsTheStageAndNextBuildsTheNextOneWithTheCarriedScore()
	{
		World.Start();
		var g = Game;
		World.Do("drag 306");
		// Clearing stage 1 sets the current and highest stage to 2, and the clear info keeps the
		// final score and combo for the next stage.
		Assert.True(Until(() => World.Find("GameEnd/Next") != null, 40));
		Assert.Equal(2, World.Save.mCurrentStage);
		Assert.Equal(2, World.Save.mMaxStage);
		var c = World.Save.mpClearInfo;
		Assert.True(c.mIsClearData);
		Assert.Equal(1, c.ClearStage);
		Assert.Equal(g.mScore, c.Score);
		Assert.Equal(g.mCombo, c.Combo);
		Assert.True(c.Score > 0 && c.Combo > 0);
		Assert.Contains("ShowInterstitial", World.Log.ToString());
		Assert.Null(World.Find("Top/Stage"));
		Assert.Equal("1", World.Text("Top/Clear/Stage"));
		var label = World.Find("Top/Clear/Stage").transform;
		// The clear label is sampled for 180 frames, with local Euler z above 180 read as
		// negative, so 350° counts as -10°; it must swing past ±9.9°, still swing below -9.9°
		// after frame 120, and reach a scale of 1.2.
		float low = 0, high = 0, late = 0, scale = 0;
		for (int i = 0; i < 180; i++)
		{
			EngineHost.Frame();
			float z = label.localEulerAngles.z > 180 ? label.localEulerAngles.z - 360 : label.localEulerAngles.z;
			low = Math.Min(low, z); high = Math.Max(high, z); scale = Math.Max(scale, label.localScale.x);
			if (i > 120) late = Math.Min(late, z);
		}
		Assert.True(low < -9.9f && high > 9.9f && late < -9.9f);
		Assert.Equal(1.2f, scale, 2);
		// Next shows an ad, stops the label's swing and builds stage 2 as 30 active rings, with
		// score and combo carried over.
		World.Do("click GameEnd/Next");
		Assert.Contains("Monetization.Show", World.Log.ToString());
		var frozen = label.localRotation;
		EngineHost.Run(0.5f);
		Assert.Equal(frozen, label.localRotation);
		Assert.Null(World.Find("GameEnd"));
		Assert.Null(World.Find("Top/Clear"));
		Assert.Equal("2", World.Text("Top/Stage/Current"));
		Assert.Equal(30, g.mpCircleList.Count);
		Assert.All(g.mpCircleList, r => Assert.True(r.gameObject.activeSelf));
		// The expected score uses the same "#,###" grouping as the label.
		Assert.Equal(c.Score.ToString("#,###"), World.Text("Top/Score"));
		Assert.Equal(c.Combo.ToString(), World.Text("Top/Combo/Count"));
		// After a restart from the save, stage 2 and the carried score are still there.
		World.Restart();
		Assert.Equal("2", World.Text("Top/Stage/Current"));
		Assert.Equal(c.Score, Game.mScore);
		Assert.Equal(c.Score.ToString("#,###"), World.Text("Top/Score"));
	}

	[Fact]
	public void StageButtonsMoveWithinOneToTheMaxStageAndRebuildTheTower()
	{
		// Stage 2 of 3, with no carried clear info.
		var g = StartAt(2, 3, -1, 0, 0);
		World.Do("drag -150");
		// A drag of -150 turns the tower to 50°, so the reset done by NextStage can be seen.
		Assert.Equal(50f, g.currentAngle, 1);
		var rings = g.mpCircleList;
		// NextStage moves up one and rebuilds the tower: a new list of 30 rings, angle and tower
		// yaw back at 0, and the camera following the new ring 0.
		World.Do("click Top/Stage/NextStage");
		Assert.Equal("3", World.Text("Top/Stage/Current"));
		Assert.Equal("4", World.Text("Top/Stage/Following"));
		Assert.Equal(0f, g.currentAngle);
		Assert.Equal(0f, g.mpCircleListObj.transform.localEulerAngles.y);
		Assert.NotSame(rings, g.mpCircleList);
		Assert.Equal(30, g.mpCircleList.Count);
		Assert.Same(g.mpCircleList[0].transform, g.mpCamera.target);
		// The buttons keep the stage between 1 and the highest stage: a second NextStage stays on
		// 3, and a third PrevStage stays on 1.
		World.Do("click Top/Stage/NextStage");
		Assert.Equal(3, World.Save.mCurrentStage);
		World.Do("click Top/Stage/PrevStage", "click Top/Stage/PrevStage");
		Assert.Equal("1", World.Text("Top/Stage/Current"));
		World.Do("click Top/Stage/PrevStage");
		Assert.Equal(1, World.Save.mCurrentStage);
		Assert.Equal("1", World.Text("Top/Stage/Current"));
		// The rebuilt stage 1 plays normally, and its first break again scores 3.
		World.Do("drag 306");
		Assert.True(Until(() => Broken(0)));
		Assert.Equal(3, g.mScore);
	}

	[Fact]
	public void LandingOnAPlainPieceEndsTheComboAndTheContinuedRunCountsAgain()
	{
		World.Start();
		var g = Game;
		World.Do("drag 306");
		// The first drag breaks rings 0 to 2 for a combo of 2; the second lands the ball on a
		// plain piece and ends the run.
		Assert.True(Until(() => Broken(2)));
		Assert.Equal(2, g.mCombo);
		World.Do("drag 306");
		Assert.True(Until(() => World.Find("GameEnd/ContinuePanel") != null));
		// Continuing resets the combo, bar and fever level and hides the combo label; the next
		// break then adds 3, as a first break does.
		World.Do("click GameEnd/ContinuePanel/Continue");
		Assert.True(Until(() => World.Find("GameEnd") == null, 1));
		Assert.Equal(0, g.mCombo);
		Assert.Equal(0f, Bar());
		Assert.Equal("0", World.Text("Top/Fever/Level"));
		Assert.Null(World.Find("Top/Combo"));
		long score = g.mScore;
		World.Do("drag 306");
		Assert.True(Until(() => Broken(3)));
		Assert.Equal(score + 3, g.mScore);
	}

	[Fact]
	public void CarriedFeverLevelRisesToMaxWithTheX8FontAndStaysThere()
	{
		// Stage 2, carrying fever level 2, combo 7 and 100 points: the x4 font shows from the
		// start.
		var g = StartAt(2, 2, 2, 7, 100);
		Assert.Equal("2", World.Text("Top/Fever/Level"));
		Assert.True(Font(4) && !Font(2));
		Assert.Equal("7", World.Text("Top/Combo/Count"));
		World.Do("drag 306");
		// Reaching combo 12 starts fever at the top level, shown as MAX with the x8 font.
		Assert.True(Until(() => g.mpBall.mIsFeverTime, 8));
		Assert.Equal(12, g.mCombo);
		Assert.Equal("MAX", World.Text("Top/Fever/Level"));
		Assert.True(Font(8) && !Font(4));
		Assert.Equal(6, g.mFever_count);
		long score = g.mScore;
		int next = g.mCurrentIndex + 1;
		Assert.True(Until(() => Broken(next)));
		// The next break at MAX is expected to add (2*2 + 2*13) * 8 = 240 points.
		Assert.Equal((2 * 2 + 2 * 13) * 8, g.mScore - score);
		// Starting at fever level 3 leaves it at 3 when fever begins, still shown as MAX with x8.
		g = StartAt(2, 2, 3, 0, 0);
		World.Do("drag 306");
		Assert.True(Until(() => g.mpBall.mIsFeverTime, 8));
		Assert.Equal(3, g.mFever_Level);
		Assert.Equal("MAX", World.Text("Top/Fever/Level"));
		Assert.True(Font(8));
	}

	[Fact]
	public void DeathWipesTheCarriedClearInfo()
	{
		// The 500 carried points show on the label, and the first break adds to them.
		var g = StartAt(2, 2, 1, 3, 500);
		Assert.Equal("500", World.Text("Top/Score"));
		World.Do("drag 306");
		Assert.True(Until(() => Broken(0)));
		Assert.True(g.mScore > 500);
		World.Do("drag 306");
		Assert.True(Until(() => World.Find("GameEnd/ContinuePanel") != null));
		// Death clears the carried clear info in the save, so a restart begins at 0 with no fever
		// or combo.
		Assert.False(World.Save.mpClearInfo.mIsClearData);
		Assert.Equal(0, World.Save.mpClearInfo.Score);
		World.Restart();
		Assert.Equal(0, Game.mScore);
		Assert.Equal("0", World.Text("Top/Fever/Level"));
		Assert.Null(World.Find("Top/Combo"));
	}
}
