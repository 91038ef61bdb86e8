using System;
using System.Collections;
using UnityEngine;

// Runs an action after a delay, on the frame loop.
public class Invoker : Singleton<Invoker>
{
    public void ExecuteAction(float delay, Action action)
    {
        StartCoroutine(Execute(delay, action));
    }

    private IEnumerator Execute(float delay, Action action)
    {
        yield return new WaitForSeconds(delay);
        action();
    }
}
