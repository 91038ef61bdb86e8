/*
 * Walks a member through a path's points in turn at Speed units per second, taking each point's x
 * and y as world x and z at the member's height; Init's callback runs once the last point is
 * reached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum MemberGymState
{
    walking,
    exiting
}

/// <summary>
/// A gym member walking along a path across the gym floor; tells its manager when the path is done.
/// </summary>
public class GymMember : MonoBehaviour
{
    public float Speed = 1f;

    public MemberGymState CurrentState { get; private set; }

    private Action<GymMember> finishedMoving;
    private List<Vector2> path = new List<Vector2>();

    public void Init(Action<GymMember> finishedMoving)
    {
        this.finishedMoving = finishedMoving;
    }

    public void UpdateShadowSystem(bool useDynamic)
    {
    }

    public void StartMoving(List<Vector2> path, MemberGymState state)
    {
        // Copied, so later changes to the caller's list don't alter this walk.
        this.path = new List<Vector2>(path);
        CurrentState = state;
    }

    private void Update()
    {
        if (path.Count == 0)
        {
            return;
        }
        Vector3 target = new Vector3(path[0].x, transform.position.y, path[0].y);
        transform.position = Vector3.MoveTowards(transform.position, target, Speed * Time.deltaTime);
        // Exact equality holds because MoveTowards returns the target itself once it is within one
        // frame's step.
        if (transform.position == target)
        {
            path.RemoveAt(0);
            if (path.Count == 0 && finishedMoving != null)
            {
                finishedMoving(this);
            }
        }
    }
}
