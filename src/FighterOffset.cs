/*
 * Wanders the object randomly on the ground plane within maxDistanceFromCenter of the world origin
 * while spinning it at a randomly varying rate. Initialize starts both coroutines, and Pause and
 * Play hold and release them through the shared paused flag.
 */
using System.Collections;
using UnityEngine;

public class FighterOffset : MonoBehaviour
{
    [SerializeField]
    private float speed = 0;
    [SerializeField]
    private float minRotationSpeed = 0;
    [SerializeField]
    private float maxRotationSpeed = 0;
    [SerializeField]
    private float maxDistanceFromCenter = 5f;

    float curRotateSpeed;
    Transform trans;
    bool paused;

    /// <summary>
    /// Calling it again starts a second pair of coroutines alongside the first.
    /// </summary>
    public void Initialize()
    {
        trans = transform;
        StartCoroutine(Step());
        StartCoroutine(Rotate());
    }

    private IEnumerator Step()
    {
        while (true)
        {
            // A random direction times a random radius, moved from y into z so the target lies on
            // the XZ plane at height 0.
            Vector3 targetPos = Random.insideUnitCircle.normalized * Random.Range(0f, maxDistanceFromCenter);
            targetPos.z = targetPos.y; targetPos.y = 0;

            // The target counts as reached within 0.2 units; with speed left at 0 the object never
            // moves and this loop never ends.
            while (Vector3.Distance(trans.position, targetPos) > 0.2f)
            {
                while (paused) { yield return null; }

                trans.position = Vector3.MoveTowards(trans.position, targetPos, speed * Time.deltaTime);
                yield return null;
            }
        }
    }

    private IEnumerator Rotate()
    {
        curRotateSpeed = 0;

        while (true)
        {
            // Pausing zeroes the rotation speed, so it eases back up from 0 on resume.
            while (paused) { curRotateSpeed = 0; yield return null; }

            // Eases toward a new random target each frame; the result is applied as degrees per
            // frame, so turn rate follows frame rate.
            curRotateSpeed = Mathf.Lerp(curRotateSpeed, Random.Range(minRotationSpeed, maxRotationSpeed), Time.deltaTime);
            trans.Rotate(Vector3.up * curRotateSpeed);

            yield return null;
        }
    }

    public void Pause() { paused = true; }
    public void Play() { paused = false; }
}
