/*
 * Checks the save manager: a new save's defaults, that the stored save is AES-encrypted with the
 * manager's key and reads back, that an old hero list without levels gains "-0" levels, that
 * AddHero is true only for a new hero and caps its level at 5, and that unencrypted JSON still
 * loads.
 */
using UnityEngine;
using Xunit;

public class SaveTests
{
	[Fact]
	public void NewSaveIsEncryptedAndReadBack()
	{
		World.Fresh();
		var mgr = CPlayerDataMgr.GetInst();
		mgr.Create();
		Assert.Equal(1, mgr.mPlayerSaveData.mCurrentStage);
		Assert.Equal("1-0", mgr.mPlayerSaveData.mHero);
		Assert.Equal(10, mgr.mPlayerSaveData.mStageClearEventData.mNextEvent_Stage);
		mgr.mPlayerSaveData.mGold = 1234;
		mgr.Player_Save();
		string stored = PlayerPrefs.GetString("save");
		// The stored text holds no plain field names; only decrypting it shows the JSON.
		Assert.DoesNotContain("mGold", stored);
		Assert.Contains("\"mGold\":1234", AES.Decrypt(stored, mgr.Key));
		mgr.Create();
		Assert.Equal(1234, mgr.mPlayerSaveData.mGold);
	}

	[Fact]
	public void OldHeroListGetsLevels()
	{
		World.Fresh();
		var mgr = CPlayerDataMgr.GetInst();
		mgr.Create();
		mgr.mPlayerSaveData.mHero = "1,3";
		mgr.Player_Save();
		mgr.Create();
		Assert.Equal("1-0,3-0", mgr.mPlayerSaveData.mHero);
		Assert.True(mgr.FindHero(3));
	}

	[Fact]
	public void AddHeroLevelsUpToFive()
	{
		World.Fresh();
		var mgr = CPlayerDataMgr.GetInst();
		mgr.Create();
		Assert.True(mgr.AddHero(7));
		// Seven more adds of hero 7 each return false and raise its level, stopping at 5.
		for (int i = 0; i < 7; i++)
		{
			Assert.False(mgr.AddHero(7));
		}
		Assert.Equal(5, mgr.mpHeroDic[7].mLevel);
		Assert.Equal("1-0,7-5", mgr.mPlayerSaveData.mHero);
	}

	[Fact]
	public void PlainJsonSaveIsStillRead()
	{
		World.Fresh();
		PlayerPrefs.SetString("save", "{\"mHero\":\"1-2\",\"mCurrentStage\":7}");
		CPlayerDataMgr.GetInst().Create();
		Assert.Equal(7, World.Save.mCurrentStage);
		Assert.Equal(2, CPlayerDataMgr.GetInst().mpHeroDic[1].mLevel);
	}
}
