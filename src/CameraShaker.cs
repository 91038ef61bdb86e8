/*
 * Jitters the local x and y by up to strength on each frame for duration seconds after Shake, then
 * restores the start position.
 */
using UnityEngine;

// Shakes the camera it sits on (a critical hit).
public class CameraShaker : MonoBehaviour
{
    [SerializeField] private float duration = 0.3f;
    [SerializeField] private float strength = 0.1f;

    private Vector3 startPosition;
    private float timeLeft;

    public void Shake()
    {
        // Only an idle camera records its start, so a repeated shake just resets the timer.
        if (timeLeft <= 0)
        {
            startPosition = transform.localPosition;
        }
        timeLeft = duration;
    }

    private void Update()
    {
        if (timeLeft <= 0)
        {
            return;
        }
        timeLeft -= Time.deltaTime;
        transform.localPosition = timeLeft > 0 ? startPosition + new Vector3(Random.Range(-strength, strength), Random.Range(-strength, strength), 0) : startPosition;
    }
}
