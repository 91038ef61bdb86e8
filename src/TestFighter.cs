/*
 * Test-scene controls for one fighter. Punch plays a fixed Animator state and, after
 * delayActivateRigid seconds, switches the FighterController to physics mode with a push along the
 * fighter's facing. Idle and PlayAnimationMove switch back to animation mode and play or
 * cross-fade a state.
 */
using UnityEngine;
using System.Linq;

public class TestFighter : MonoBehaviour
{
    [SerializeField] private Rigidbody Pelvis;
    [SerializeField] private Rigidbody LeftHips;
    [SerializeField] private Rigidbody LeftKnee;
    [SerializeField] private Rigidbody RightHips;
    [SerializeField] private Rigidbody RightKnee;
    [SerializeField] private Rigidbody LeftArm;
    [SerializeField] private Rigidbody LeftElbow;
    [SerializeField] private Rigidbody RightArm;
    [SerializeField] private Rigidbody RightElbow;
    [SerializeField] private Rigidbody MiddleSpine;
    [SerializeField] private Rigidbody Head;
    [SerializeField] private float punchStrength = 400f;
    [SerializeField] private float delayActivateRigid = 0.7f;
    public Transform Calibration{ get; set; }
    private Rigidbody PunchRigid;

    void Start()
    {
        // Takes the first child rigidbody named "Spine2", or null if there is none.
        if (PunchRigid == null)
        {
            var rigidbodies = GetComponentsInChildren<Rigidbody>();

            PunchRigid = rigidbodies.FirstOrDefault(r => r.name == "Spine2");
        }

        var fighterController = GetComponent<FighterController>();
        fighterController.SetAnimationMode();
    }

    public void Punch()
    {
        GetComponent<Animator>().Play("standing_punch2_crit,success_standing_defender", 0);
        // Invoke looks the method up by name, so renaming ActivatePunchRigid would silently stop
        // the push.
        Invoke("ActivatePunchRigid", delayActivateRigid);
    }

    // The punch throws this fighter back, as a fight's last blow throws the defender (FightAnimationController.ActivateRigid).
    private void ActivatePunchRigid()
    {
        // Forward is flattened to x and z, with an upward force of 5.
        ActivateRigid(new Vector2(transform.forward.x, transform.forward.z), 5, punchStrength);
    }

    public void ActivateRigid(Vector2 punchVector, float upForce, float punchForce)
    {
        var fighterController = GetComponent<FighterController>();
        fighterController.SetPhysicsMode(new Vector2(punchVector.x, punchVector.y), upForce, punchForce);
    }

    public void Idle(bool isOffender)
    {
        var fighterController = GetComponent<FighterController>();
        fighterController.SetAnimationMode();
        // Always plays the attacker idle state, for either side.
        GetComponent<Animator>().Play("Standing_idle_Attacker");
    }

    public void PlayAnimationMove(string animationsMoveString, bool isOffender)
    {
        var fighterController = GetComponent<FighterController>();
        fighterController.SetAnimationMode();
        // 0.25 is used as a normalized transition duration.
        GetComponent<Animator>().CrossFade(animationsMoveString, 0.25f);
    }
}
