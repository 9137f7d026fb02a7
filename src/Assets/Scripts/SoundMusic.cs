using UnityEngine;

// The sound switch of the pause menu, kept between runs.
public static class SoundMusic
{
    public static bool isOnSound
    {
        get { return PlayerPrefs.GetInt("sound_on", 1) > 0; }
        set
        {
            PlayerPrefs.SetInt("sound_on", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }
}
