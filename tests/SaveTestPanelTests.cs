/*
 * Drives the in-game test panel and checks what outlasts a restart: a shop box, settings and a
 * cleared stage; the ball's jump and speed fields; jumping to a level and stage; and star ratings
 * kept as JSON under one PlayerPrefs key per level. The local helpers wait for an object to
 * appear, seed a save with gold and stage, and read one stored rating back.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static World;

public class SaveTestPanelTests
{
	static void Until(string path, float seconds)
	{
		// Steps one 60th of a second per frame and fails the test if the object never appears.
		for (float t = 0; t < seconds && World.Find(path) == null; t += 1 / 60f) EngineHost.Frame();
		Assert.NotNull(World.Find(path));
	}

	static void Begin(int gold, int stage = 1)
	{
		World.StartWith(s => { s.mGold = gold; s.mCurrentStage = s.mMaxStage = stage; });
	}

	static string Rating(int level, int stage)
	{
		// The key is the level number and the stage is 1-based, so Rating(1, 101) reads entry 100
		// under key "1".
		return JsonUtility.FromJson<StageInfo>(PlayerPrefs.GetString(level.ToString())).data.stageData[stage - 1].Score;
	}

	[Fact]
	public void BoxSettingsAndAClearedStageSurviveARestart()
	{
		Begin(600);
		// Seeding the random state keeps the gacha result the same on every run.
		Random.InitState(5);
		World.Do("click Bottom/GoldBox", "click NoticePopup(Clone)/OK", "wait 5", "click GachaPopup(Clone)/OK");
		World.Do("click Top/Menu/Setting", "click Menu/Sound", "click Menu/Vibration", "click SettingPopup(Clone)/Back", "wait 1");
		string hero = World.Save.mHero;
		Assert.Equal(2, hero.Split(',').Length);
		World.Do("drag 306");
		Until("GameEnd/Next", 40);
		string score = Game.mScore.ToString("#,###");
		World.Restart();
		Assert.Equal("2", World.Text("Top/Stage/Current"));
		// 600 seeded gold reading 100 after the restart means the box took 500.
		Assert.Equal("100", World.Text("Top/Coin"));
		Assert.Equal(score, World.Text("Top/Score"));
		Assert.Equal(hero, World.Save.mHero);
		Assert.NotNull(World.Find("Bottom/Characters/New"));
		Assert.True(UnityEngine.Object.FindObjectOfType<CAudioBundle>().mArray[0].mute);
		World.Do("click Top/Menu/Setting", "wait 1");
		Assert.NotNull(World.Find("Menu/Sound/Off"));
		Assert.NotNull(World.Find("Menu/Vibration/Off"));
	}

	[Fact]
	public void JumpAndSpeedFieldsSetTheBallAndResetRestoresTheDefaults()
	{
		World.Start();
		var b = Game.mpBall;
		World.Do("type Test/Jump 12.5", "click Test/Jump/Set", "type Test/Speed 2", "click Test/Speed/Set");
		// One jump value sets both jump powers; defaults after Reset are 10, 10 and 1.5.
		Assert.Equal(new[] { 12.5f, 12.5f, 2f }, new[] { b._jumpPower, b._CrushJumpPower, b._speed });
		// A non-number logs a FormatException and an empty field changes nothing; the values and
		// the run are unaffected.
		World.Do("type Test/Jump x", "click Test/Jump/Set", "type Test/Speed", "click Test/Speed/Set", "drag 306");
		Assert.Equal(new[] { 12.5f, 12.5f, 2f }, new[] { b._jumpPower, b._CrushJumpPower, b._speed });
		Assert.Contains("FormatException", World.Log.ToString());
		EngineHost.Run(1);
		Assert.True(b.mIsStart);
		World.Do("click Test/Jump/Reset", "click Test/Speed/Reset");
		Assert.Equal(new[] { 10f, 10f, 1.5f }, new[] { b._jumpPower, b._CrushJumpPower, b._speed });
	}

	[Fact]
	public void LevelAndStageFieldsRebuildAStageOnlyWhenTheLevelFileExists()
	{
		World.Start();
		World.Do("type Test/Level 1", "type Test/Stage 150", "click Test/Stage/Go");
		Assert.Equal(150, World.Save.mCurrentStage);
		Assert.Equal(1, Game.mLevel);
		Assert.Equal("150", World.Text("Top/Stage/Current"));
		Assert.Equal(30, Game.mpCircleList.Count);
		// Level 7 has no level file, so the stage stays 150 and the fields show the current level
		// and stage again.
		World.Do("type Test/Level 7", "type Test/Stage 5", "click Test/Stage/Go");
		Assert.Equal(150, World.Save.mCurrentStage);
		Assert.Equal("1", World.Get<InputField>("Test/Level").text);
		Assert.Equal("150", World.Get<InputField>("Test/Stage").text);
	}

	[Fact]
	public void InTestModeTheGoalEndsTheRunAndTheRatingIsSavedForTheClearedStage()
	{
		World.Start();
		World.Do("click Test/TestMode");
		Assert.True(Game.mIsTest);
		World.Do("drag 306");
		// In test mode reaching the goal hides the ball, pauses, and shows the rating panel
		// instead of the Next button.
		Until("Test/Rating/SaveClear", 40);
		Assert.False(Game.mpBall.gameObject.activeSelf);
		Assert.True(Game.mIsGamePause);
		Assert.Null(World.Find("GameEnd/Next"));
		Assert.Null(World.Find("Test/Rating/SaveFail"));
		Assert.Equal(2, World.Save.mCurrentStage);
		World.Do("toggle Test/Rating/Star2", "click Test/Rating/SaveClear");
		Assert.Null(World.Find("Test/Rating"));
		// Toggling Star2 stores "2" for stage 1 under key "0"; stage 2 keeps "0".
		Assert.Equal("2", Rating(0, 1));
		Assert.Equal("0", Rating(0, 2));
		World.Do("click Test/TestMode");
		Assert.False(Game.mIsTest);
	}

	[Fact]
	public void AfterAContinuedRunDiesTheRatingShowsTheStoredOneAndSavesUnderTheLevelKey()
	{
		Begin(0, 101);
		// Stage 101 is index 100 in level 1's stored data; the seeded "2" is what the panel shows
		// later.
		var info = JsonUtility.FromJson<StageInfo>(PlayerPrefs.GetString("1"));
		info.data.stageData[100].Score = "2";
		PlayerPrefs.SetString("1", JsonUtility.ToJson(info));
		World.Restart();
		World.Do("drag 306", "wait 1", "drag 306", "wait 1", "click GameEnd/ContinuePanel/Continue", "wait 1", "drag 306", "wait 1", "drag 306");
		Until("Test/Rating/SaveFail", 3);
		Assert.Null(World.Find("Test/Rating/SaveClear"));
		Assert.True(World.Get<Toggle>("Test/Rating/Star2").isOn);
		// After toggling Star1 then Star3 the stored value is "3", written under key "1"; key "0"
		// is never created.
		World.Do("toggle Test/Rating/Star1", "toggle Test/Rating/Star3", "click Test/Rating/SaveFail");
		Assert.Equal("3", Rating(1, 101));
		Assert.False(PlayerPrefs.HasKey("0"));
	}
}
