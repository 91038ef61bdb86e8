using UnityEngine;

public enum RoundOverType
{
    TIME_UP,
    SUBMISSION,
    KO,
    TKO
}

// The message shown over the arena when a round ends.
public class RoundOverMessage : MonoBehaviour
{
    [SerializeField] private UILabel messageLabel;

    public void Init(RoundOverType type)
    {
        messageLabel.text = type.ToString().Replace("_", " ");
    }

    public void Destroy()
    {
        Object.Destroy(gameObject);
    }
}
