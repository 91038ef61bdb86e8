/*
 * Wraps one fighter's Animator, skinned mesh and ragdoll rigidbodies. Initialize turns the ragdoll
 * off, caches the start pose and calls Reset, which restores that pose and plays idle; Reset and
 * CrossFade depend on the references Initialize fills. CrossFade plays a named animation at a
 * speed fitted to server timing, or freezes and tints red for placeholder names. Physics mode
 * releases the rigidbodies with a push and disables the Animator, and animation mode reverses
 * both.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zadzen.Storage;
using Common.Models.StorageModels.GridStorageItems;


public class FighterController : MonoBehaviour
{
    public Animator anim;

    public Transform FootL2;
    public Transform FootR2;

    /// <summary>
    /// Point the opponent is pulled toward during position matching.
    /// </summary>
    [SerializeField]
    private Transform calibration;

    /// <summary>
    /// Names of animations played and of placeholders received; each list is rebuilt as distinct on
    /// every CrossFade.
    /// </summary>
    public List<string> FoundAnimations = new List<string>();
    public List<string> MissingAnimations = new List<string>();

    private SkinnedMeshRenderer meshRenderer;

    private Transform trans;
    private Vector3 startPosition;
    private Quaternion startRotation;

    private string[] allAnimNames;

    private const string idleAnimName = "Standing_idle_Attacker";



    //---------------------------------------
    // Rigid body 
    //---------------------------------------


    Rigidbody[] ragdollPhysics = null;
    private List<Collider> ragdollColliders;

    /// <summary>
    /// Gathers the rigidbodies on first use if Initialize has not run yet.
    /// </summary>
    private Rigidbody[] RagdollPhysics
    {
        get
        {
            if (ragdollPhysics == null)
            {
                InitRigids();
            }
            return ragdollPhysics;
        }
    }

    /// <summary>
    /// Built once from the rigidbodies present at first access and never refreshed; only bodies
    /// with a Collider are kept.
    /// </summary>
    private List<Collider> RagdollColliders
    {
        get
        {
            if (ragdollColliders == null)
            {
                ragdollColliders = new List<Collider>();
                foreach (var r in RagdollPhysics)
                {
                    Collider col = r.GetComponent<Collider>();
                    if (col != null)
                    {
                        ragdollColliders.Add(col);
                    }
                }

            }
            return ragdollColliders;
        }
    }

    /// <summary>
    /// Captures the start pose from where the fighter stands now, so call it while the fighter is
    /// at its spawn point.
    /// </summary>
    public void Initialize()
    {
        InitRigids();

        this.trans = base.transform;
        this.startPosition = this.trans.position;
        this.startRotation = this.trans.rotation;


        if (anim == null) { anim = GetComponent<Animator>(); }
        anim.speed = 1;

        if (meshRenderer == null) { meshRenderer = GetComponentInChildren<SkinnedMeshRenderer>(); }

        Reset();
    }

    public void Reset()
    {
        this.trans.position = this.startPosition;
        this.trans.rotation = this.startRotation;
        // Clears the red tint CrossFade applies for missing animations.
        meshRenderer.material.color = Color.white;
        anim.Play(FighterController.idleAnimName, 0, 0);
    }

    public Transform GetCalibration()
    {
        return calibration;
    }

    /// <summary>
    /// Speed is client duration over server duration: a 2 s clip fitted into 1 s plays at speed 2.
    /// </summary>
    public void CrossFade(string animName, float serverAnimationDuration = 1f, float clientAnimationDuration = 1f)
    {
        // Placeholders stop the animator at speed 0 instead of playing.
        if (animName.Contains("Missing animation"))
        {
            anim.speed = 0;
            MissingAnimations.Add(animName.Replace("Missing animation: ", string.Empty));
            MissingAnimations = MissingAnimations.Distinct().ToList();
            meshRenderer.material.color = Color.red;
        }
        else
        {
            FoundAnimations.Add(animName);
            FoundAnimations = FoundAnimations.Distinct().ToList();
            meshRenderer.material.color = Color.white;
            anim.speed = clientAnimationDuration / serverAnimationDuration;
            // 0.25 is a normalized transition length, layer -1 lets the animator find the state in
            // any layer, and the state starts from its beginning.
            anim.CrossFade(animName, 0.25f, -1, 0f);
        }
    }



    /// <summary>
    /// Ends in animation mode, so every rigidbody starts kinematic with the Animator enabled.
    /// </summary>
    public void InitRigids()
    {
        this.ragdollPhysics = this.gameObject.GetComponentsInChildren<Rigidbody>();
        if (this.ragdollPhysics == null)
        {
            this.ragdollPhysics = new Rigidbody[0];
        }

        SetAnimationMode();
    }

    /// <summary>
    /// Force is (x, −upForce, y)·punchForce·−1, so a positive upForce lifts and the horizontal push
    /// points opposite to punchVector. The Animator on this object is disabled while physics is on
    /// and re-enabled when it is off.
    /// </summary>
    private void ApplyRigidsPhysics(bool enable, Vector2 punchVector, float upForce, float punchForce)
    {
        foreach (Rigidbody rigidBody in RagdollPhysics)
        {
            rigidBody.isKinematic = !enable;

            if (enable)
                rigidBody.AddForce(new Vector3(punchVector.x, -1 * upForce, punchVector.y) * punchForce * -1);
        }

        if (this.GetComponent<Animator>() != null)
            this.GetComponent<Animator>().enabled = !enable;

    }

    public void SetAnimationMode()
    {
        this.ApplyRigidsPhysics(false, Vector2.zero, 0, 0);
    }

    public void SetPhysicsMode(Vector2 punchVector, float upForce, float punchForce)
    {
        this.ApplyRigidsPhysics(true, punchVector, upForce, punchForce);
    }

    public void SetCollidersEnableMode(bool enable)
    {
        foreach (Collider col in RagdollColliders)
        {
            col.enabled = enable;
        }
    }

    /// <summary>
    /// Same effect as SetCollidersEnableMode but looks colliders up on every call instead of using
    /// the cached list.
    /// </summary>
    public void SetCollidersEnabled(bool enable)
    {
        foreach (Rigidbody rigidBody in RagdollPhysics)
        {
            Collider col = rigidBody.GetComponent<Collider>();

            if (col != null)
            {
                col.enabled = enable;
            }
        }
    }

}
