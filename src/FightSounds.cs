using UnityEngine;

// The fight's sound situations (music and ambience) and one-shot sounds.
public enum AudioSituation
{
    FIGHT,
    FIGHTMENUS
}

public enum FightOneShots
{
    ROUND,
    WIN,
    LOST,
    TAKEDOWN,
    ENJOY
}

// The arena's sounds, which the AudioManager plays during a fight.
public class AudioContainerFight : MonoBehaviour
{
}
