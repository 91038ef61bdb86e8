// One move as the arena plays it: the two fighters' animations and the durations to fit them in.
[System.Serializable]
public class FightMove
{
    public int aggressor;
    public string offensiveMoveName;
    public string defensiveMoveName;
    public float moveAnimationDuration;
    public float moveBakendDuration;
    public byte startSituation;
    public string endSituation;
}
