using Common.Operations.DataTransferObjects;

/// <summary>
/// The screen of a gym-versus-gym fight, shown from the player's side (red).
/// </summary>
public class GymVsGymFight : MMAScreen
{
    public ChallengeDTO Challenge { get; private set; }

    public void Init(ChallengeDTO challenge)
    {
        Challenge = challenge;
    }
}
