/// <summary>
/// The game's sound; the gym's ambience takes the gym's reverb.
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
    public void SetDiegeticReverb()
    {
    }
}
