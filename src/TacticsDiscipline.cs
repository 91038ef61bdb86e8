using UnityEngine;

// A tactics discipline's panel (striking, grappling...), holding its sliders.
public class TacticsDiscipline : MonoBehaviour
{
}
