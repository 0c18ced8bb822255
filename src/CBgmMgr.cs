/*
 * Keeps one shared list of background-music AudioSources, reached through GetInst, and drives
 * play, stop, pause and mute by list index. Setup runs in order: Create makes the empty list,
 * SetAudioBundle stores the bundle and keeps it alive across scene loads, and Build copies the
 * bundle's sources into the list. Calls made before Build find an empty list or a null bundle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CBgmMgr
{
	private static CBgmMgr mpInstance;

	private CAudioBundle mpAudioBundle;

	private List<AudioSource> mAudioArray;

	private CBgmMgr()
	{
		mpInstance = null;
	}

	public static CBgmMgr GetInst()
	{
		if (mpInstance == null)
		{
			mpInstance = new CBgmMgr();
		}
		return mpInstance;
	}

	public void Create()
	{
		mAudioArray = new List<AudioSource>();
	}

	public int GetCount()
	{
		return mAudioArray.Count;
	}

	public void SetAudioBundle(CAudioBundle tBundle)
	{
		mpAudioBundle = tBundle;
		UnityEngine.Object.DontDestroyOnLoad(mpAudioBundle);
	}

	public void Build()
	{
		int i = 0;
		// Build appends and never clears, so a second call duplicates entries: 3 sources become a
		// count of 6.
		for (i = 0; i < mpAudioBundle.mArray.Length; i++)
		{
			mAudioArray.Add(mpAudioBundle.mArray[i]);
		}
	}

	public void Play(int tIndex)
	{
		if (tIndex < mpAudioBundle.mArray.Length)
		{
			mAudioArray[tIndex].gameObject.SetActive(true);
			mAudioArray[tIndex].Play();
		}
	}

	public void Stop(int tIndex)
	{
		if (tIndex < mpAudioBundle.mArray.Length)
		{
			mAudioArray[tIndex].Stop();
			mAudioArray[tIndex].gameObject.SetActive(false);
		}
	}

	public void Pause(int tIndex)
	{
		if (tIndex < mpAudioBundle.mArray.Length)
		{
			mAudioArray[tIndex].Pause();
		}
	}

	public bool IsPlaying(int tIndex)
	{
		bool isPlaying = false;
		if (tIndex < 0)
		{
			return isPlaying;
		}
		if (tIndex > mAudioArray.Count - 1)
		{
			return isPlaying;
		}
		return mAudioArray[tIndex].isPlaying;
	}

	/// <summary>
	/// Reads only the first source's mute, which matches the rest because DoSoundOn and DoSoundOff
	/// set every source alike; it needs at least one entry.
	/// </summary>
	public bool ChkSound()
	{
		return mAudioArray[0].mute;
	}

	public void DoSoundOn()
	{
		if (mAudioArray != null)
		{
			int i = 0;
			int count = 0;
			AudioSource AS = null;
			count = mAudioArray.Count;
			for (i = 0; i < count; i++)
			{
				AS = null;
				AS = mAudioArray[i];
				AS.mute = false;
			}
		}
	}

	public void DoSoundOff()
	{
		if (mAudioArray != null)
		{
			int i = 0;
			int count = 0;
			AudioSource AS = null;
			count = mAudioArray.Count;
			for (i = 0; i < count; i++)
			{
				AS = null;
				AS = mAudioArray[i];
				AS.mute = true;
			}
		}
	}
}
