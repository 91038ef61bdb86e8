using System;

/// <summary>
/// Whether the player is in the tutorial. The tutorial's steps are not in these files: the player is past it
/// unless the server's client data (its first byte, the step reached) names an unfinished step.
/// </summary>
public class TutorialManager : Singleton<TutorialManager>
{
    public const byte FinishedStep = byte.MaxValue;

    public bool isTutorial { get; private set; }

    public bool SyncedTutorialWithServer { get; private set; }

    public byte? CurrentStep { get; private set; }

    /// <summary>Members shown in the gym during the tutorial.</summary>
    public int GymMembersCount = 1;

    public bool ShouldServerSync()
    {
        return !SyncedTutorialWithServer;
    }

    public void SyncTutorial(byte? serverStep)
    {
        SyncedTutorialWithServer = true;
        SyncTutorialStep(serverStep);
    }

    public void SyncTutorialStep(byte? step)
    {
        if (step.HasValue)
        {
            CurrentStep = step;
        }
        isTutorial = CurrentStep.HasValue && CurrentStep.Value != FinishedStep;
    }

    public void LoadScene(Action onLoaded, bool fromSplash)
    {
        if (onLoaded != null) onLoaded();
    }

    // The tutorial's scripted data: its fights, fighters and breakdown.
    public TutorialJSONDTO TutorialData = new TutorialJSONDTO();
    public FighterSimpleDataJson PlayerFighterJsonData = new FighterSimpleDataJson();
    public FighterSimpleDataJson OpponentFighterJsonData = new FighterSimpleDataJson();
    public BreakdownScore BreakDownData = new BreakdownScore(new System.Collections.Generic.List<FighterStatisticsMoveEntryJson>());
}
