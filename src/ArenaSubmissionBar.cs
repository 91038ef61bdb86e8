using UnityEngine;

// The submission bar over a fighter in a submission hold: the Submissionbar, aligned to its side.
public class ArenaSubmissionBar : Submissionbar
{
    // The side is the prefab's: nothing is drawn here.
    public void Align(bool left)
    {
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
