using UnityEngine;

/// <summary>
/// One post of the manager's finances (ManagerAdmin): its name and amount, highlighted or not.
/// </summary>
public class ManagerAdminPost : MonoBehaviour
{
    [SerializeField]
    private UILabel nameLabel;
    [SerializeField]
    private UILabel valueLabel;
    [SerializeField]
    private GameObject highlight;

    public void Init(string postName, float value, bool highlighted)
    {
        nameLabel.text = postName;
        valueLabel.text = value.ToString();
        highlight.SetActive(highlighted);
    }
}
