/*
 * Lazy singleton that holds the sound effect AudioSources from a CAudioBundle and plays, stops,
 * pauses or mutes them by index. The calls must come in this order: Create makes the empty list,
 * SetAudioBundle stores the bundle, and Build copies its sources into the list. Play, Stop and
 * Pause check the index only against the bundle's length. IsPlaying rejects negative indices and
 * any beyond the list. The mute calls act on every stored source and do nothing before Create.
 */
using System.Collections.Generic;
using UnityEngine;

public class CEffectMgr
{
    static CEffectMgr mpInstance;

    public enum enSound_Effect
    {
        SE_UI = 2,
    }

    CAudioBundle mpAudioBundle;
    List<AudioSource> mAudioArray;

    /// <summary>
    /// Private, so GetInst, which builds the instance on first call, is the only way to get one.
    /// </summary>
    CEffectMgr()
    {
        mpInstance = null;
    }

    public static CEffectMgr GetInst()
    {
        if (mpInstance == null)
        {
            mpInstance = new CEffectMgr();
        }
        return mpInstance;
    }

    public void Create()
    {
        mAudioArray = new List<AudioSource>();
    }

    public void SetAudioBundle(CAudioBundle tBundle)
    {
        mpAudioBundle = tBundle;
        // Keeps the bundle alive across scene loads.
        Object.DontDestroyOnLoad(mpAudioBundle);
    }

    public void Build()
    {
        int i;

        // Appends on each call, so calling Build again adds the bundle's sources a second time.
        for (i = 0; i < mpAudioBundle.mArray.Length; i++)
        {
            mAudioArray.Add(mpAudioBundle.mArray[i]);
        }
    }

    public void Play(int tIndex)
    {
        // Only the upper bound is checked here, against the bundle length rather than the list.
        if (tIndex < mpAudioBundle.mArray.Length)
        {
            mAudioArray[tIndex].Play();
        }
    }

    public void Stop(int tIndex)
    {
        if (tIndex < mpAudioBundle.mArray.Length)
        {
            mAudioArray[tIndex].Stop();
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
        bool tIsPlaying = false;

        if (tIndex < 0)
        {
            return tIsPlaying;
        }

        if (tIndex > (mAudioArray.Count - 1))
        {
            return tIsPlaying;
        }

        return mAudioArray[tIndex].isPlaying;
    }

    public bool ChkSound()
    {
        // The first source's mute flag stands for all; true means sound is off.
        return mAudioArray[0].mute;
    }

    public void DoSoundOff()
    {
        if (mAudioArray != null)
        {
            int i = 0;
            int j = 0;
            AudioSource tAudio = null;

            j = mAudioArray.Count;

            for (i = 0; i < j; i++)
            {
                tAudio = null;

                tAudio = mAudioArray[i];
                tAudio.mute = true;
            }
        }
    }

    public void DoSoundOn()
    {
        if (mAudioArray != null)
        {
            int i = 0;
            int j = 0;

            AudioSource tAudio = null;

            j = mAudioArray.Count;

            for (i = 0; i < j; i++)
            {
                tAudio = null;
                tAudio = mAudioArray[i];
                tAudio.mute = false;
            }
        }
    }
}
