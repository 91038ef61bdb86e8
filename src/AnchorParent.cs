using UnityEngine;

/// <summary>
/// Must be added to UIPanel gameobject.
/// Will reuse parent's anchor on Start
/// </summary>
[RequireComponent (typeof(UIPanel))]
public class AnchorParent : MonoBehaviour {

	void Start () {
		
		// The panel is anchored to its direct parent. On a root object the parent is null.
		this.gameObject.GetComponent<UIPanel>().SetAnchor(this.gameObject.transform.parent);
	}
}
