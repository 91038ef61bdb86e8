/// <summary>
/// The game's sound; the gym's ambience takes the gym's reverb.
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
    public void SetDiegeticReverb()
    {
    }

    // The UI's one-shot sounds (the stand-in engine has no audio output).
    public void UIPlayOneShot(UIOneShots oneShot)
    {
    }
}
