using UnityEngine;

/// <summary>
/// A button that plays its press animation; its tap runs the message its prefab names.
/// </summary>
public class AnimatedButton : MonoBehaviour
{
}
