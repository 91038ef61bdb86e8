using UnityEngine;

// The submission bar over a fighter in a submission hold: the Submissionbar, aligned to its side.
public class ArenaSubmissionBar : Submissionbar
{
    public bool Left { get; private set; }

    public void Align(bool left)
    {
        Left = left;
    }

    public float GetMaxValue()
    {
        return fullSubmission;
    }

    // The hold is kept: the bar stands where it is.
    public void ResetToFull()
    {
        flashBar.value = submissionBar.value;
    }
}
