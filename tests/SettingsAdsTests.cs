/*
 * Checks the settings popup, its sound, vibration and language choices and their saved state, the
 * question, credits and cloud pages, the leaderboard sign-in order, the free-gems ad and its
 * cooldown, the exit popup and sharing a screenshot. Platform calls are observed through lines
 * written to World.Log, and popup open and close animations are waited out with short waits.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsAdsTests
{
	/// <summary>
	/// Waits 0.1 seconds for the popup to open before reading its component.
	/// </summary>
	static CSettingPopup OpenSettings()
	{
		World.Do("click Top/Menu/Setting", "wait 0.1");
		return World.Get<CSettingPopup>("SettingPopup(Clone)");
	}

	/// <summary>
	/// Takes a new snapshot of the log at each access.
	/// </summary>
	static string Log { get { return World.Log.ToString(); } }

	[Fact]
	public void SettingsOpenWithSubMenuHiddenAndCloseThroughTheAnimation()
	{
		var main = World.Start();
		OpenSettings();
		Assert.True(main.mpInGame.mIsGamePause);
		Assert.NotNull(World.Find("SettingPopup(Clone)/Menu/Sound"));
		foreach (var row in new[] { "Language", "Question", "Creator", "Cloud" }) Assert.Null(World.Find("SettingPopup(Clone)/Menu/" + row));
		World.Do("click SettingPopup(Clone)/Back");
		// Back starts the close animation; the popup stays until the wait ends, then the game
		// unpauses.
		Assert.NotNull(World.Find("SettingPopup(Clone)"));
		World.Do("wait 0.1");
		Assert.Null(World.Find("Popup(Clone)"));
		Assert.False(main.mpInGame.mIsGamePause);
		OpenSettings();
		Assert.Null(World.Find("SettingPopup(Clone)/Menu/Language"));
		// On reopening, Vibration sits at x 60 and Sound at -60.
		Assert.Equal(60f, World.Find("SettingPopup(Clone)/Menu/Vibration").transform.localPosition.x);
		Assert.Equal(-60f, World.Find("SettingPopup(Clone)/Menu/Sound").transform.localPosition.x);
	}

	[Fact]
	public void SoundMutesEveryEffectAndIsSaved()
	{
		var main = World.Start();
		OpenSettings();
		World.Do("click SettingPopup(Clone)/Menu/Sound");
		Assert.True(World.Save.mIsAudio_Mute);
		// Muting affects every effect source and is restored from the save on restart; a second
		// click unmutes and saves that too.
		Assert.All(main.mpEffectBundle.mArray, a => Assert.True(a.mute));
		Assert.NotNull(World.Find("Menu/Sound/Off"));
		main = World.Restart();
		Assert.True(World.Save.mIsAudio_Mute);
		Assert.All(main.mpEffectBundle.mArray, a => Assert.True(a.mute));
		OpenSettings();
		Assert.NotNull(World.Find("Menu/Sound/Off"));
		World.Do("click SettingPopup(Clone)/Menu/Sound");
		Assert.All(main.mpEffectBundle.mArray, a => Assert.False(a.mute));
		World.Restart();
		Assert.False(World.Save.mIsAudio_Mute);
	}

	[Fact]
	public void VibrationOffIsSavedAndARingBreakThenDoesNotVibrate()
	{
		World.Start();
		World.Do("drag 306", "wait 0.3");
		// With vibration on, breaking a ring logs "Vibrate 55".
		Assert.Contains("Vibrate 55", Log);
		World.Restart();
		OpenSettings();
		World.Do("click SettingPopup(Clone)/Menu/Vibration");
		Assert.False(World.Save.mIsVibration);
		Assert.NotNull(World.Find("Menu/Vibration/Off"));
		World.Do("click SettingPopup(Clone)/Menu/Vibration");
		Assert.True(World.Save.mIsVibration);
		// Three clicks leave vibration off, and the restart shows it was saved.
		World.Do("click SettingPopup(Clone)/Menu/Vibration");
		World.Restart();
		Assert.False(World.Save.mIsVibration);
		int n = Log.Split('\n').Count(l => l == "Vibrate 55");
		World.Do("drag 306", "wait 0.3");
		Assert.NotEqual("0", World.Text("Top/Score"));
		// A ring still breaks, since the score is not 0, but the count of vibration lines stays
		// the same.
		Assert.Equal(n, Log.Split('\n').Count(l => l == "Vibrate 55"));
	}

	[Fact]
	public void LanguageChangesShopSettingsAndCharacterTextsAndIsSaved()
	{
		var main = World.Start();
		var set = OpenSettings();
		set.OnClickbtn_Language();
		// The language page replaces the menu until Back returns to it.
		Assert.Null(World.Find("SettingPopup(Clone)/Menu"));
		World.Do("click LanguageTab/KOR", "click SettingPopup(Clone)/Back", "wait 0.1");
		Assert.Equal("설정", World.Text("SettingPopup(Clone)/Title"));
		Assert.Equal("음소거", World.Text("Menu/Sound"));
		// The shop title and character tab text change too, not only the settings popup.
		Assert.Equal("상점", main.mpMainUI.mpPopup.mpShopPopup.mpTitle.text);
		Assert.Equal("일반", main.mpMainUI.mpMiddleUI.mpCharSelect.mpTabText[0].text);
		World.Restart();
		Assert.Equal("KOR", World.Save.LanguageType);
		set = OpenSettings();
		set.OnClickbtn_Language();
		World.Do("click LanguageTab/EN", "wait 0.1", "click SettingPopup(Clone)/Back");
		Assert.Equal(LanguageHelper.GetLanguage("Setting"), World.Text("SettingPopup(Clone)/Title"));
		Assert.Equal("Battery Saving", World.Text("Menu/Battery"));
		Assert.Equal("EN", World.Save.LanguageType);
	}

	[Fact]
	public void QuestionMailsTheDeviceAndPagesOpenAndGoBack()
	{
		World.Start();
		var set = OpenSettings();
		set.OnClickbtn_Question();
		// Takes the last OpenURL line and unescapes it to read the mail link.
		var url = Uri.UnescapeDataString(Log.Split('\n').Last(l => l.StartsWith("OpenURL ")));
		Assert.StartsWith("OpenURL mailto:", url);
		// The mail body carries the device model and OS.
		Assert.Contains("Device Model : " + SystemInfo.deviceModel + "\n\nDevice OS : " + SystemInfo.operatingSystem, url);
		set.OnClickbtn_Creator();
		Assert.Null(World.Find("SettingPopup(Clone)/Menu"));
		Assert.Equal("Credits\nDesign\nProgram\nArt", World.Text("CreatorTab/Content"));
		World.Do("click SettingPopup(Clone)/Back", "wait 0.1");
		Assert.Null(World.Find("CreatorTab"));
		Assert.NotNull(World.Find("SettingPopup(Clone)/Menu"));
		set.OnClickbtn_Cloud();
		World.Do("wait 0.1", "show CloudTab");
		// With nothing saved to the cloud the day text stays empty and nothing throws.
		Assert.Equal("", World.Text("CloudTab/Day"));
		Assert.DoesNotContain("Exception", Log);
		World.Do("click CloudTab/Save", "click CloudTab/Load", "wait 0.1");
		Assert.Equal("", World.Text("CloudTab/Day"));
		Assert.Contains("Social.Authenticate", Log);
		Assert.True(CloudSave.Instance.isAuthenticated);
		// The first Back leaves the cloud page, the second closes the popup.
		World.Do("click SettingPopup(Clone)/Back", "click SettingPopup(Clone)/Back", "wait 0.1");
		Assert.Null(World.Find("SettingPopup(Clone)"));
	}

	[Fact]
	public void LeaderboardSignsInFirstAndSignInLogsTheUser()
	{
		var main = World.Start();
		World.Do("click Top/Menu/Rank");
		Assert.DoesNotContain("ShowLeaderboardUI", Log);
		World.Do("wait 0.1");
		// Rank first authenticates, and only after the wait shows the leaderboard.
		Assert.True(Log.IndexOf("Social.Authenticate") < Log.IndexOf("Social.ShowLeaderboardUI"));
		World.Do("click Top/Menu/Rank");
		// A second Rank click reuses the sign-in: one Authenticate line, two leaderboard lines.
		Assert.Single(Log.Split('\n'), l => l == "Social.Authenticate");
		Assert.Equal(2, Log.Split('\n').Count(l => l == "Social.ShowLeaderboardUI"));
		main.mpFirebase_Login.GoogleLogin();
		World.Do("wait 0.1");
		Assert.Contains("True:LocalPlayer", Log);
	}

	[Fact]
	public void FreeGemsAdPaysTenGemsAndItsCooldownTicksEachSecond()
	{
		World.Start();
		World.Do("click Bottom/FreeGems");
		Assert.Equal(0, World.Save.mGem);
		// A click at start pays nothing; after 60 seconds the timer is gone and the next click
		// pays.
		World.Do("wait 60");
		Assert.Null(World.Find("FreeGems/Time"));
		World.Do("click Bottom/FreeGems");
		// The button is disabled as soon as the ad is requested.
		Assert.False(World.Get<Button>("Bottom/FreeGems").interactable);
		World.Do("wait 0.1");
		Assert.Equal(10, World.Save.mGem);
		Assert.Equal("10", World.Text("Top/Gem"));
		Assert.NotNull(World.Find("GetPopup(Clone)"));
		Assert.Equal(LanguageHelper.GetLanguage("Gained 10 gems!"), World.Text("GetPopup(Clone)/Message"));
		World.Do("click GetPopup(Clone)/OK");
		Assert.Null(World.Find("GetPopup(Clone)"));
		World.Do("wait 1");
		// One second after the payout the timer reads 59, then 58, and after 60 more it is gone
		// and the button works again.
		Assert.Equal("59", World.Text("FreeGems/Time"));
		World.Do("wait 1");
		Assert.Equal("58", World.Text("FreeGems/Time"));
		World.Do("wait 60");
		Assert.Null(World.Find("FreeGems/Time"));
		Assert.True(World.Get<Button>("Bottom/FreeGems").interactable);
		World.Do("click Bottom/FreeGems", "wait 0.1");
		World.Restart();
		// Two payouts of 10 give 20 after a restart.
		Assert.Equal(20, World.Save.mGem);
	}

	[Fact]
	public void EscapeOpensTheExitPopupCancelClosesItAndOkQuits()
	{
		World.Start();
		World.Do("key Escape");
		Assert.NotNull(World.Find("ExitPopup(Clone)"));
		World.Do("key Escape");
		Assert.Null(World.Find("ExitPopup(Clone)"));
		World.Do("key Escape", "click ExitPopup(Clone)/Cancel");
		Assert.Null(World.Find("ExitPopup(Clone)"));
		Assert.False(EngineHost.QuitRequested);
		World.Do("key Escape");
		// The OK click makes the command report false and the host records a quit request.
		Assert.False(Player.Command("click ExitPopup(Clone)/OK"));
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void ShareHidesTheEndButtonsWritesAPngAndRestoresThem()
	{
		var main = World.Start();
		// Break a ring, die, then wait out the countdown so the results show.
		World.Do("drag 306", "wait 0.3", "drag -100", "wait 6");
		Assert.NotNull(World.Find("GameEnd/Replay"));
		Assert.NotNull(World.Find("GameEnd/GoldAd"));
		main.mpMainUI.mpGameEndUI.OnClickbtn_Shared();
		Assert.Null(World.Find("GameEnd/Replay"));
		Assert.Null(World.Find("GameEnd/GoldAd"));
		World.Do("wait 0.1");
		string file = Path.Combine(Application.temporaryCachePath, "sharedimg.png");
		// The file starts with the PNG signature bytes.
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(file).Take(4));
		Assert.Contains("Share #StackSmash  " + file, Log);
		// The hidden end buttons come back once the image is written.
		Assert.NotNull(World.Find("GameEnd/Replay"));
		Assert.NotNull(World.Find("GameEnd/GoldAd"));
	}
}
