/*
 * Removes NGUI anchoring from the panel or widget on this object shortly after startup, so the
 * rect keeps the position its anchors gave it and then stays put. Start picks the rect, a
 * coroutine waits for two end-of-frame points, and DisableAnchor clears the anchors, optionally
 * zeroing the local position.
 */
using System.Collections;
using UnityEngine;

public class AnchorDisabler : MonoBehaviour {

	private Vector3 startPosition;
	private UIRect anchorsRect;
	[SerializeField]
	private bool resetPosition = false;

	private void Awake() {
		startPosition = gameObject.transform.localPosition;
	}
		
	void Start() {
		UIWidget widget = gameObject.GetComponent<UIWidget>();
		UIPanel panel = gameObject.GetComponent<UIPanel>();
		// If both components are present the panel wins; if neither is present only an error is
		// logged.
		if(widget != null || panel != null) {
			if(widget != null && panel != null) {
				Zadzen.Logger.Log.e("[AnchorDisabler] There're both widgets and panels on gameobject, using the panel mode");
				anchorsRect = panel;
			} else if(panel != null) {
				anchorsRect = panel;
			} else {
				anchorsRect = widget;
			}

			// Only the OnEnable and OnStart update modes schedule the removal; any other mode
			// leaves the anchors in place.
			if(anchorsRect.updateAnchors == UIRect.AnchorUpdate.OnEnable) {
				StartCoroutine(DisableAnchorsCoroutine(anchorsRect));
			}
			else if(anchorsRect.updateAnchors == UIRect.AnchorUpdate.OnStart) {
				StartCoroutine(DisableAnchorsCoroutine(anchorsRect));
			}
		} else {
			Zadzen.Logger.Log.e("[AnchorDisabler] Din't find no panel and widget");
		}
	}

	private IEnumerator DisableAnchorsCoroutine(UIRect rect) {
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		DisableAnchor(rect);
	}

	private void DisableAnchor(UIRect rect) {
		rect.SetAnchor(null);
		rect.ResetAndUpdateAnchors();
		// When this is set, the rect moves to its parent's origin after it is detached.
		if(resetPosition) {
			rect.transform.localPosition = Vector3.zero;
		}
	}
}
