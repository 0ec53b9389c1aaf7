using UnityEngine;

/// <summary>
/// Plays the music and the sound effects by clip name. The mute of each is saved in PlayerPrefs,
/// and nothing muted is heard.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public AudioSource music;
    public AudioSource sfx;
    public AudioClip[] clips;

    private static SoundManager mInstance = null;

    public static SoundManager Instance
    {
        get
        {
            // The scene's SoundManager, else one loaded from the resources; it lasts across scenes.
            if (mInstance == null)
            {
                mInstance = BPUtils.FindOrLoadResource<SoundManager>(typeof(SoundManager).Name);
                DontDestroyOnLoad(mInstance.gameObject);
            }
            return mInstance;
        }
    }

    public static bool IsMusicMute
    {
        get { return PlayerPrefs.GetInt("MusicMute", 0) == 1; }
    }

    public static bool IsSoundMute
    {
        get { return PlayerPrefs.GetInt("SoundMute", 0) == 1; }
    }

    public static void ToggleMusic()
    {
        PlayerPrefs.SetInt("MusicMute", IsMusicMute ? 0 : 1);
        if (IsMusicMute)
        {
            Instance.music.Stop();
        }
        else if (Instance.music.clip != null)
        {
            Instance.music.Play();
        }
    }

    public static void ToggleSound()
    {
        PlayerPrefs.SetInt("SoundMute", IsSoundMute ? 0 : 1);
    }

    public void playMusic(string name)
    {
        music.clip = GetClip(name);
        music.loop = true;
        if (!IsMusicMute)
        {
            music.Play();
        }
    }

    public void playSfx(string name)
    {
        if (!IsSoundMute)
        {
            sfx.PlayOneShot(GetClip(name));
        }
    }

    private AudioClip GetClip(string name)
    {
        foreach (AudioClip clip in clips)
        {
            if (clip.name == name)
            {
                return clip;
            }
        }
        return null;
    }
}
