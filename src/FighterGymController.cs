/*
 * Caches this object's Animator and the AnimationMoveList on its parent at Awake, so a parent must
 * exist.
 */
using UnityEngine;

public class FighterGymController : MonoBehaviour
{
    private AnimationMoveList moveList;
    private Animator fighterAnimator;

    void Awake()
    {
        fighterAnimator = gameObject.GetComponent<Animator>();
        moveList = transform.parent.GetComponent<AnimationMoveList>();
    }
}
