/*
 * Keeps the sound on/off setting in PlayerPrefs and raises a static event whenever a different
 * value is assigned.
 */
using System;
using UnityEngine;

public class AudioManager : Singleton<AudioManager>
{
    public static event Action<bool> SoundStateChanged;

    public static bool IsSoundEnable {
        get
        {
            // A missing key reads as 1, so sound starts enabled.
            return PlayerPrefs.GetInt("IsSoundEnable", 1) == 1;
        }
        set
        {
            if (value == IsSoundEnable)
                return;
            PlayerPrefs.SetInt("IsSoundEnable", value ? 1 : 0);
            SoundStateChanged?.Invoke(value);
        }
    }
}
