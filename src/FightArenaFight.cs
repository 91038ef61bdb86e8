/*
 * Drives the overlay of a running fight. Init or TutorialInit sets up the two Participant bars and
 * gives both one submission callback that shows or hides the submission banner. The round clock is
 * a float of seconds that Update counts down each frame, only while clockRunning is true.
 * InitClock sets it stopped, StartClock sets it running and StopClock freezes it, and each change
 * repaints the label through ShowClock. SetInitialText resets the round label and hides both
 * banners at the start of a round.
 */
using System.Collections;
using I2.Loc;
using UnityEngine;

// The screen over a running fight: both fighters' bars (Participant), the round and its clock.
public class FightArenaFight : MMAScreen
{
    private const int MaxRounds = 3;

    public Participant leftFighter;
    public Participant rightFighter;
    // The drawer over the fight: sound, skip to the result.
    public FightDrawerMenu drawerMenu;

    [SerializeField] private UILabel roundLabel;
    [SerializeField] private UILabel clockLabel;
    [SerializeField] private GameObject criticalMessage;
    [SerializeField] private GameObject submissionMessage;

    private float clockSeconds;
    private bool clockRunning;

    public bool isClockStopped
    {
        get { return !clockRunning; }
    }

    public void Init(ParticipantData left, ParticipantData right, GameObject leftModel, GameObject rightModel)
    {
        leftFighter.playerFighter = true;
        // Each participant gets the other one as its opponent, and only the left one is flagged as
        // the player's.
        leftFighter.Init(true, rightFighter, left, leftModel);
        rightFighter.Init(false, leftFighter, right, rightModel);
        // One lambda serves both sides, so a submission by either fighter toggles the same banner.
        leftFighter.onSubmission = rightFighter.onSubmission = submitted => submissionMessage.SetActive(submitted);
        Open();
    }

    public void TutorialInit()
    {
        var player = Singleton<TutorialManager>.Instance.PlayerFighterJsonData;
        var opponent = Singleton<TutorialManager>.Instance.OpponentFighterJsonData;
        leftFighter.playerFighter = true;
        leftFighter.TutorialInit(true, player.MaxEnergy, player.MaxHealth, player.FighterInfo.FullName);
        rightFighter.TutorialInit(false, opponent.MaxEnergy, opponent.MaxHealth, opponent.FighterInfo.FullName);
        leftFighter.onSubmission = rightFighter.onSubmission = submitted => submissionMessage.SetActive(submitted);
    }

    public void SetInitialText(int roundNum)
    {
        // roundNum counts from zero, so 0 shows round 1 of 3.
        roundLabel.text = string.Format(ScriptLocalization.Game_Fight.round, roundNum + 1, MaxRounds);
        submissionMessage.SetActive(false);
        criticalMessage.SetActive(false);
    }

    public void InitClock(int seconds)
    {
        clockSeconds = seconds;
        // Shows the starting time without counting down until StartClock runs.
        clockRunning = false;
        ShowClock();
    }

    public void StartClock(int seconds)
    {
        clockSeconds = seconds;
        clockRunning = true;
        ShowClock();
    }

    public void StopClock()
    {
        clockRunning = false;
    }

    // The clock slides in with the screen (the tutorial shows the screen late).
    public void ClockTween()
    {
        ShowClock();
    }

    public void OnCritical()
    {
        StartCoroutine(ShowCritical());
    }

    private IEnumerator ShowCritical()
    {
        criticalMessage.SetActive(true);
        // The critical banner stays up for one second and then hides itself.
        yield return new WaitForSeconds(1f);
        criticalMessage.SetActive(false);
    }

    private void Update()
    {
        if (!clockRunning)
        {
            return;
        }
        // Clamped at zero so the clock never shows negative time, even if it is not stopped.
        clockSeconds = Mathf.Max(0, clockSeconds - Time.deltaTime);
        ShowClock();
    }

    private void ShowClock()
    {
        // Rounds up, so 4.2 seconds left shows as 5 and the label reads 0 only when the time is
        // fully spent.
        clockLabel.text = FighterParser.IntToMMSS((int)System.Math.Ceiling(clockSeconds));
    }
}
