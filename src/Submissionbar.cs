/*
 * Animates a submission progress bar. ChangeSubmission raises a target amount, and Update moves
 * the bar toward target divided by fullSubmission at a fixed rate, starting shake coroutines at
 * random intervals while it climbs. Crossing fullSubmission turns on a flash bar that blinks until
 * Init stops it. Init resets the target and snaps the bar back to zero. Awake records the rest
 * position that shaking returns to.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Submissionbar : MonoBehaviour
{
    /// <summary>
    /// Bar fill per second, so a climb from empty to full takes 10 seconds; Shake also uses it as
    /// the length of its final return, 0.1 seconds.
    /// </summary>
    private const float INC_SPEED = 0.1f;

    public UIProgressBar submissionBar;
    /// <summary>
    /// Divisor for the target fraction; for example, 50 of 100 gives 0.5.
    /// </summary>
    public float fullSubmission = 100;
    public UIProgressBar flashBar;
    [SerializeField] private float minShake = 4;
    [SerializeField] private float maxShake = 12;
    [SerializeField] private float minShakeFrequency = 0.225f;
    [SerializeField] private float maxShakeFrequency = 0.3f;
    private float currentSubmission;
    private float randomShakingTime;
    private Vector3 startPosition;
    private Coroutine flashBlink;
    private Coroutine shaking;

    public bool ReadyForFinish{
        get {
            // True once the shown value catches up with the target fraction; for example, a target
            // of 30 of 100 becomes ready when the bar reaches 0.3. It is also true right after
            // Init, since 0 is at least 0.
            return (submissionBar.value) >= (currentSubmission / fullSubmission);
        }
    }

    void Awake()
    {
        startPosition = transform.localPosition;
    }

    public void Init()
    {
        currentSubmission = 0;
        flashBar.gameObject.SetActive(false);
        if (flashBlink != null)
            StopCoroutine(flashBlink);
        SetBarGraphics();
    }

    public void ChangeSubmission(float change)
    {
        currentSubmission += change;
        // The flash starts only on the change that crosses from below full to at or above it, so
        // further changes past full start no extra blink.
        if (currentSubmission >= fullSubmission && currentSubmission - change < fullSubmission)
        {
            flashBar.gameObject.SetActive(true);
            // Alpha starts at 0 so FlashBlink fades in from invisible.
            flashBar.gameObject.GetComponent<UIWidget>().alpha = 0;
            flashBlink = StartCoroutine(FlashBlink());
        }
    }

    void Update()
    {
        // The bar only rises; if the target is below the shown value, nothing moves.
        if (submissionBar.value < (currentSubmission / fullSubmission))
        {
            submissionBar.value += INC_SPEED * Time.deltaTime;
            flashBar.value = submissionBar.value;

            // Each time the countdown runs out, any running shake is stopped and a new one starts;
            // with the defaults, the next shake comes 0.225 to 0.3 seconds later.
            if (randomShakingTime <= 0)
            {
                if (shaking != null)
                    StopCoroutine(shaking);
                shaking = StartCoroutine(Shake());
                randomShakingTime = Random.Range(minShakeFrequency, maxShakeFrequency);
            }
            else
            {
                randomShakingTime -= Time.deltaTime;
            }
        }
    }

    private void UpdateValueCallback(float val)
    {
        submissionBar.value = val;
    }

    private void OnTweenComplete()
    {
        transform.localPosition = startPosition;
    }

    private void SetBarGraphics()
    {
        submissionBar.value = currentSubmission / fullSubmission;
    }

    IEnumerator FlashBlink()
    {
        // Fades in over 0.4 seconds, then pulses between alpha 0.7 and 1 every 0.2 seconds; the
        // loop never ends on its own.
        TweenAlpha.Begin(flashBar.gameObject, 0.4f, 1f, 0);
        yield return new WaitForSeconds(0.4f);
        while (true)
        {
            TweenAlpha.Begin(flashBar.gameObject, 0.2f, 0.7f, 0);
            yield return new WaitForSeconds(0.2f);
            TweenAlpha.Begin(flashBar.gameObject, 0.2f, 1f, 0);
            yield return new WaitForSeconds(0.2f);
        }
    }

    IEnumerator Shake()
    {
        // Each leg lasts about 0.075 seconds. With 5 to 9 rounds of two legs each, a shake runs
        // about 0.75 to 1.35 seconds, plus the return.
        float stepDuration = 0.075f;
        float animationTime = 0;
        Quaternion rotation2 = Quaternion.identity;
        int animationCount = Random.Range(5, 10);
        Vector3 position2 = Vector3.zero;
        float shake = 0f;
        for (int i = 0; i < animationCount; ++i)
        {
            animationTime = 0;
            // Amplitude grows with fill: 4 at value 0, 8 at 0.5, and 12 at 1 with the defaults.
            shake = Mathf.Lerp(minShake, maxShake, submissionBar.value);
            // The first leg tilts up to 1 degree one way, and the second leg tilts up to 1 degree
            // the other way.
            Quaternion rotation1 = Quaternion.AngleAxis(Random.Range(0f, 1f), Vector3.forward);
            Vector3 position1 = startPosition + new Vector3(
                Random.Range(-shake, shake), Random.Range(-shake, shake), 0);

            while (animationTime < 1)
            {
                gameObject.transform.rotation = Quaternion.Lerp(Quaternion.identity, rotation1, animationTime);
                gameObject.transform.localPosition = Vector3.Lerp(startPosition, position1, animationTime);
                animationTime += Time.deltaTime / (stepDuration);
                yield return new WaitForEndOfFrame();
            }

            shake = Mathf.Lerp(minShake, maxShake, submissionBar.value);
            animationTime = 0;
            rotation2 = Quaternion.AngleAxis(Random.Range(0f, -1f), Vector3.forward);
            position2 = startPosition + new Vector3(
                Random.Range(-shake, shake), Random.Range(-shake, shake), 0);

            while (animationTime < 1)
            {
                gameObject.transform.rotation = Quaternion.Lerp(rotation1, rotation2, animationTime);
                gameObject.transform.localPosition = Vector3.Lerp(position1, position2, animationTime);
                animationTime += Time.deltaTime / (stepDuration);
                yield return new WaitForEndOfFrame();
            }
        }
        // The final leg eases back from the last offset to the rest pose.
        animationTime = 0;
        while (animationTime < 1)
        {
            gameObject.transform.rotation = Quaternion.Lerp(rotation2, Quaternion.identity, animationTime);
            gameObject.transform.localPosition = Vector3.Lerp(position2, startPosition, animationTime);
            animationTime += Time.deltaTime / INC_SPEED;
            yield return new WaitForEndOfFrame();
        }
        // Snaps exactly to rest so rounding in the lerps leaves no drift.
        gameObject.transform.rotation = Quaternion.identity;
        transform.localPosition = startPosition;
    }
}
