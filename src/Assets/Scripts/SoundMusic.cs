using UnityEngine;

// The sound switch of the pause menu, kept between runs; while it is off the game's listener hears nothing.
public static class SoundMusic
{
    static SoundMusic()
    {
        AudioListener.volume = isOnSound ? 1f : 0f;
    }

    public static bool isOnSound
    {
        get { return PlayerPrefs.GetInt("sound_on", 1) > 0; }
        set
        {
            PlayerPrefs.SetInt("sound_on", value ? 1 : 0);
            PlayerPrefs.Save();
            AudioListener.volume = value ? 1f : 0f;
        }
    }
}
