/*
 * Builds the arena's cameras on demand, one per ArenaCameras value, each under its own rig object
 * parented to this one, and keeps exactly one active. SetLockCamera freezes switching. A switch to
 * INTROPLAYER starts a timed coroutine that hides the fast-forward button and then asks
 * FightManager's fight object to show the versus screen. FeedNames fills the intro's name and
 * association labels on its own and does not depend on the camera state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum ArenaCameras
{
    STANDARD,
    GROUND,
    TOP,
    INTROPLAYER,
    TRAVEL,
    WINOPPONENT
}

// The arena's cameras: one active at a time. The intro (INTROPLAYER) shows the fighters' names and ends, by its
// own time with the versus screen.
public class ArenaCameraManager : MonoBehaviour
{
    [SerializeField] private float introDuration = 4f;
    [SerializeField] private GameObject ffButton;
    [SerializeField] private UILabel playerNameLabel;
    [SerializeField] private UILabel opponentNameLabel;
    [SerializeField] private UILabel playerAssociationLabel;
    [SerializeField] private UILabel opponentAssociationLabel;

    private readonly Dictionary<ArenaCameras, Camera> cameras = new Dictionary<ArenaCameras, Camera>();
    private bool locked;

    public ArenaCameras activeCameraType { get; private set; }
    public Camera activeCamera { get; private set; }

    public void SwitchToCamera(ArenaCameras cameraType, bool transition = false, bool skipCallToCamera = false)
    {
        // While locked, a switch is ignored entirely: the active camera stays and no intro
        // coroutine starts.
        if (locked)
        {
            return;
        }
        Camera camera;
        // The first switch to a type builds it and stores it, so later switches reuse the same
        // camera.
        if (!cameras.TryGetValue(cameraType, out camera))
        {
            var holder = new GameObject(cameraType + " Rig");
            holder.transform.SetParent(transform, false);
            var cameraObject = new GameObject(cameraType + " Camera");
            cameraObject.transform.SetParent(holder.transform, false);
            camera = cameras[cameraType] = cameraObject.AddComponent<Camera>();
        }
        // Switching to the camera already active turns it off and straight back on.
        if (activeCamera != null)
        {
            activeCamera.gameObject.SetActive(false);
        }
        camera.gameObject.SetActive(true);
        activeCamera = camera;
        activeCameraType = cameraType;
        // skipCallToCamera shows the intro camera without the timed intro; each switch without it
        // starts another coroutine.
        if (cameraType == ArenaCameras.INTROPLAYER && !skipCallToCamera)
        {
            StartCoroutine(Intro());
        }
    }

    private IEnumerator Intro()
    {
        // With the default introDuration of 4, the versus screen follows four seconds after the
        // switch.
        yield return new WaitForSeconds(introDuration);
        HideFFbutton();
        Singleton<FightManager>.Instance.fightObject.ShowVersusScreen();
    }

    public void FeedNames(string playerName, string opponentName, string playerAssociation, string opponentAssociation)
    {
        playerNameLabel.text = playerName;
        opponentNameLabel.text = opponentName;
        playerAssociationLabel.text = playerAssociation;
        opponentAssociationLabel.text = opponentAssociation;
    }

    // The intro's fast-forward button shows.
    public void ListenInterruptClick()
    {
        ffButton.SetActive(true);
    }

    public void HideFFbutton()
    {
        ffButton.SetActive(false);
    }

    // The floor camera follows the target: nothing is drawn here.
    public void SetFloorCamTarget(Transform target)
    {
    }

    public void SetLockCamera(bool lockCamera)
    {
        locked = lockCamera;
    }
}
