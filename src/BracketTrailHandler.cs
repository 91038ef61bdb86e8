/*
 * Shows one of five trail layouts on a bracket node. Each call first hides the top, bottom and
 * parent trails. STARTING_AT then shows only the parent trail, a THROUGH case shows its side plus
 * the parent, and a STOP case shows only its side. Any other value leaves all three hidden.
 */
using UnityEngine;

public class BracketTrailHandler : MonoBehaviour {
    [SerializeField] private GameObject topTrail;
    [SerializeField] private GameObject botTrail;
    [SerializeField] private GameObject parentTrail;

    public void HighlightTrail(BracketTrailSetup setup) {
        topTrail.SetActive(false);
        botTrail.SetActive(false);
        parentTrail.SetActive(false);
        switch (setup) {
            case BracketTrailSetup.STARTING_AT:
                parentTrail.SetActive(true);
                break;
            case BracketTrailSetup.TOP_THROUGH:
                topTrail.SetActive(true);
                parentTrail.SetActive(true);
                break;
            case BracketTrailSetup.BOT_THROUGH:
                botTrail.SetActive(true);
                parentTrail.SetActive(true);
                break;
            case BracketTrailSetup.TOP_STOP:
                topTrail.SetActive(true);
                break;
            case BracketTrailSetup.BOT_STOP:
                botTrail.SetActive(true);
                break;
        }
    }
}
