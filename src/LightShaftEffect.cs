/*
 * Stores a callback, sets the Animator's "On" trigger after the given delay, and runs the stored
 * callback whenever OnAction is called, if one is set.
 */
using System;
using UnityEngine;

public class LightShaftEffect : MonoBehaviour
{
    private Action triggerAction;

    public void Trigger(Action triggerAction, float delay = 0.1f)
    {
        this.triggerAction = triggerAction;
        Invoke("TriggerDelayed", delay);
    }

    private void TriggerDelayed()
    {
        CancelInvoke();

        GetComponent<Animator>().SetTrigger("On");
    }

    public void OnAction()
    {
        if (triggerAction != null)
        {
            triggerAction();
        }
    }
}
