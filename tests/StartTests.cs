/*
 * Checks the start scene hands over to the main screen showing a seeded save, and that mistyped
 * player commands log a reason without stopping the lines after them.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartScreenHidesAndMainScreenShowsTheSave()
	{
		World.Fresh();
		CPlayerDataMgr.GetInst().Create();
		World.Save.mCurrentStage = World.Save.mMaxStage = 7;
		World.Save.mGold = 1500;
		World.Save.mGem = 25;
		World.Save.mBestScore = 4321;
		World.Save.mItemData.mShield = 2;
		CPlayerDataMgr.GetInst().Player_Save();
		// Player.Start is used instead of World.Restart so the start scene can be seen before it
		// is gone.
		Player.Start();
		EngineHost.Run(1);
		var start = Object.FindObjectOfType<CStartScene>();
		Assert.NotNull(start);
		EngineHost.Run(3);
		Assert.Null(Object.FindObjectOfType<CStartScene>());
		Assert.Contains("ADHelper.Init", World.Log.ToString());
		Assert.Equal(7, World.Save.mCurrentStage);
		Assert.Equal("7", World.Text("Top/Stage/Current"));
		// The next stage shown is the current one plus 1.
		Assert.Equal("8", World.Text("Top/Stage/Following"));
		// Amounts use thousands separators, so 1500 reads 1,500.
		Assert.Equal("1,500", World.Text("Top/Coin"));
		Assert.Equal("25", World.Text("Top/Gem"));
		Assert.Equal("2", World.Text("Top/Shield"));
		Assert.Equal("4,321", World.Text("Top/Best"));
		Assert.NotNull(World.Get<LanguageExtTextUGUI>("Top/Menu/Setting"));
		Assert.Equal(LanguageHelper.GetLanguage("Setting"), World.Text("Top/Menu/Setting"));
	}

	[Fact]
	public void AMistypedCommandSaysWhyAndTheNextLinesRunAndShowPrintsTheFields()
	{
		World.Start();
		// Each mistyped command logs its own reason and the following commands still run.
		World.Do("wait 1s", "key escape", "click", "drag", "type Test/Speed 2.5", "show Test");
		string log = World.Log.ToString();
		Assert.Contains("cannot run 'wait 1s': The input string '1s' was not in a correct format.", log);
		Assert.Contains("cannot run 'key escape': Requested value 'escape' was not found.", log);
		Assert.Contains("click needs a PATH", log);
		Assert.Contains("cannot run 'drag': a value is missing", log);
		// show prints each field as two spaces, the name and the quoted value.
		Assert.Contains("  Speed \"2.5\"\n", log);
		Assert.Contains("  Jump \"10\"\n", log);
	}
}
