using UnityEngine;

// A ghost thumb over a tactics slider that glides from the slider's value to a target, over and over (a hint).
public class GhostSlider : MonoBehaviour
{
    [SerializeField] private UISlider slider;

    private float start;
    private float target;
    private float speed = 0.02f;

    public void Init(float startValue, float targetValue)
    {
        start = startValue;
        target = targetValue;
        slider.value = start;
    }

    public void UpdateSpeed(float valuePerFrame)
    {
        speed = valuePerFrame;
    }

    public void UpdateStartPoint(float startValue)
    {
        start = startValue;
    }

    private void Update()
    {
        float left = target - slider.value;
        slider.value = Mathf.Abs(left) <= speed ? start : slider.value + (left > 0 ? speed : -speed);
    }
}
