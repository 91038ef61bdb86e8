using UnityEngine;

// The damage number that rises over a hit fighter.
public class DamageQuadNumbersDisplayer : MonoBehaviour
{
    [SerializeField] private UILabel numberLabel;

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void DisplayThis(int damage)
    {
        numberLabel.text = damage.ToString();
    }
}
