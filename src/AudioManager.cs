using UnityEngine;

/// <summary>
/// The game's sound; the gym's ambience takes the gym's reverb.
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
    public void SetDiegeticReverb()
    {
    }

    // Music and sound effects on/off, kept in PlayerPrefs (1 = muted).
    private const string MusicMutedKey = "MusicMuted";
    private const string SFXMutedKey = "SFXMuted";

    public int playerPrefsIsMusicMuted
    {
        get { return PlayerPrefs.GetInt(MusicMutedKey, 0); }
    }

    public int playerPrefsIsSFXMuted
    {
        get { return PlayerPrefs.GetInt(SFXMutedKey, 0); }
    }

    public void OnMusic()
    {
        PlayerPrefs.SetInt(MusicMutedKey, playerPrefsIsMusicMuted != 0 ? 0 : 1);
    }

    public void OnSFX()
    {
        PlayerPrefs.SetInt(SFXMutedKey, playerPrefsIsSFXMuted != 0 ? 0 : 1);
    }

    // The UI's one-shot sounds (the stand-in engine has no audio output).
    public void UIPlayOneShot(UIOneShots oneShot)
    {
    }

    // The fight's sounds: the arena's container, the situation's music (the stand-in engine has no audio output).
    public void AssignAudioContainerFight(AudioContainerFight container)
    {
    }

    public void TransitionToSituation(AudioSituation situation)
    {
    }

    public void SFXPlayOneShot(FightOneShots oneShot)
    {
    }
}
