using UnityEngine;

// A fighter's health bar in the arena (left for the player's fighter, right for the opponent).
public class HealthBarV2 : MonoBehaviour
{
    [SerializeField] private UIProgressBar bar;
    [SerializeField] private UILabel valueLabel;

    public float MaxValue { get; private set; }
    public float Value { get; private set; }

    // The bar's side is the prefab's; nothing here is drawn.
    public void Align(bool left)
    {
    }

    public void Reset()
    {
        Show(MaxValue);
    }

    public void SetMaxValue(float maxValue)
    {
        MaxValue = maxValue;
        Show(maxValue);
    }

    public void TakeDamage(float damage, float health)
    {
        Show(health);
    }

    public void Regenerate(float amount, float health)
    {
        Show(health);
    }

    private void Show(float health)
    {
        Value = Mathf.Clamp(health, 0, MaxValue);
        bar.value = MaxValue > 0 ? Value / MaxValue : 0;
        valueLabel.text = Mathf.RoundToInt(Value).ToString();
    }
}
