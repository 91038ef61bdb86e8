/*
 * Sets up a two-fighter test scene. On Start, an ArenaFighterOutfitter on the same object builds
 * both fighters from the inspector appearance bytes. They are then renamed, parented under the
 * offset transform, given TestFighter components, posed facing each other and given their
 * controllers' calibration. Each LateUpdate pulls the first fighter toward the world origin,
 * measured from its "Root" child. ResetFighters destroys both and repeats the setup, and
 * PlayLightShaftEffect passes a callback to the light shaft effect.
 */
using UnityEngine;
using System.Linq;

public class TestFight : MonoBehaviour
{
    [SerializeField] private LightShaftEffect lightShaftEffect;
    [SerializeField] private Transform FightersOffset;

    [SerializeField] private TestFighter testFighter1;
    [SerializeField] private TestFighter testFighter2;

    /// <summary>
    /// The offender is always fighter 1 and the defender fighter 2, whatever firstFighterAttacker
    /// says; that flag only swaps their positions.
    /// </summary>
    public TestFighter TestOffender { get { return testFighter1; } }
    public TestFighter TestDefender { get { return testFighter2; } }
    private Transform slidingFighterTransform;

    #region Out Inspector Test Options

    [SerializeField]
    private byte[] fighterAppearance = new byte[]{ 4, 4, 9, 1, 1 };
    [SerializeField]
    private bool isFighterMale = true;
    [SerializeField]
    private byte[] opponentAppearance = new byte[]{ 2, 1, 7, 0, 0 };
    [SerializeField]
    private bool isOpponentMale = true;
    [SerializeField]
    private bool firstFighterAttacker = true;

    #endregion

    private void Start()
    {
        PrepareFighters();
    }

    private void PrepareFighters()
    {
        var outfitter = GetComponent<ArenaFighterOutfitter>();
        outfitter.OutfitFighters(fighterAppearance, isFighterMale, 
            opponentAppearance, isOpponentMale, false);

        SetupFighters(outfitter.PlayerFighterObject, outfitter.OpponentFighterObject);
        // Null when fighter 1 has no direct child named "Root"; sliding then does nothing.
        slidingFighterTransform = getRootTransform(testFighter1.transform);
    }

    public void ResetFighters()
    {
        // Destroy takes effect after the current frame, so the old fighters still exist while the
        // new ones are built.
        Destroy(testFighter1.gameObject);
        Destroy(testFighter2.gameObject);
        PrepareFighters();
    }

    private void SetupFighters(GameObject fighter, GameObject challenger)
    {
        fighter.name = "Fighter 1";
        challenger.name = "Fighter 2";
        fighter.transform.SetParent(FightersOffset);
        challenger.transform.SetParent(FightersOffset);

        // The floor camera follows fighter 1.
        Singleton<FightManager>.Instance.arenaCameraManager.SetFloorCamTarget(fighter.transform);

        // An existing TestFighter is reused, otherwise one is added.
        testFighter1 = fighter.GetOrAddComponent<TestFighter>();
        testFighter2 = challenger.GetOrAddComponent<TestFighter>();

        ResetFightersTransform();

        testFighter1.Calibration = testFighter1.GetComponent<FighterController>().GetCalibration();
        testFighter2.Calibration = testFighter2.GetComponent<FighterController>().GetCalibration();
    }

    /// <summary>
    /// Swaps a named deep child for a fresh instance of the "Arenas/Pelvis" resource under the same
    /// parent. The old child is renamed first so only the new instance carries the name until
    /// Destroy takes effect. It logs an error and stops if either the child or the resource is
    /// missing.
    /// </summary>
    private void SetRagdoll(GameObject ragdollObj, string ragdollRootObjName)
    {
        Transform ragdollRoot = Util.FindDeepChild(ragdollObj.transform, ragdollRootObjName);

        if (ragdollRoot == null)
        {
            Debug.LogError("Can't set ragdoll, the object not found in hierarchy " + ragdollRootObjName);
            return;
        }

        // get prefab from resources
        var newRagDoll = Resources.Load<GameObject>("Arenas/Pelvis");

        if (newRagDoll == null)
        {
            Debug.LogError("Can't get the physic pelvis from resources");
            return;
        }

        ragdollRoot.name = ragdollRootObjName + "_removing";

        var newRagDollInstance = Instantiate(newRagDoll);
        // With worldPositionStays true, the instance keeps its own world pose rather than its
        // local pose under the new parent.
        newRagDollInstance.transform.SetParent(ragdollRoot.parent, true);
        newRagDollInstance.name = ragdollRootObjName;

        // remove the pelvis from the scene
        Destroy(ragdollRoot.gameObject);
    }

    public void ResetFightersTransform()
    {
        // The attacker stands at x -0.45 facing +x (yaw 90), and the other stands at +0.45 facing
        // -x (yaw -90).
        if (firstFighterAttacker)
        {
            testFighter1.transform.localScale = new Vector3(1, 1, 1);
            testFighter1.transform.localPosition = new Vector3(-0.45f, 0f, 0f);
            testFighter1.transform.localEulerAngles = new Vector3(0, 90, 0);

            testFighter2.transform.localScale = new Vector3(1, 1, 1);
            testFighter2.transform.localPosition = new Vector3(0.45f, 0f, 0f);
            testFighter2.transform.localEulerAngles = new Vector3(0, -90, 0);
        }
        else
        {
            testFighter2.transform.localScale = new Vector3(1, 1, 1);
            testFighter2.transform.localPosition = new Vector3(-0.45f, 0f, 0f);
            testFighter2.transform.localEulerAngles = new Vector3(0, 90, 0);

            testFighter1.transform.localScale = new Vector3(1, 1, 1);
            testFighter1.transform.localPosition = new Vector3(0.45f, 0f, 0f);
            testFighter1.transform.localEulerAngles = new Vector3(0, -90, 0);
        }
    }

    void LateUpdate()
    {
        SlideFighterToCenter(slidingFighterTransform);
    }

    void SlideFighterToCenter(Transform slidingFighter)
    {
        if (slidingFighter == null) return;
        var slidingFighterPos = slidingFighter.transform.position;
        var direction = (new Vector3(0, 0, 0) - slidingFighterPos);
        var directionNormalizedWithoutY = direction.normalized;
        // Y is zeroed after normalizing, so the move stays horizontal and is shorter when there is
        // a vertical offset.
        directionNormalizedWithoutY.y = 0;
        // The force is distance to the 16th power times 0.000002. Distance 1 gives 0.000002, 2
        // gives about 0.13 and 3 gives about 86, so the pull is tiny near the centre and steep
        // farther out.
        float forceSlide = 1f * Mathf.Pow(direction.magnitude, 16) * 0.000002f;
        // The "Root" child's parent, that is fighter 1 itself, is moved, in world space.
        slidingFighter.parent.Translate(directionNormalizedWithoutY * forceSlide * Time.deltaTime, Space.World);
    }

    private Transform getRootTransform(Transform parentTransform)
    {
        for (int i = 0; i < parentTransform.childCount; i++)
        {
            // Only direct children are searched, and the first match is returned.
            if (parentTransform.GetChild(i).name == "Root")
            {
                return parentTransform.GetChild(i).transform;
            }
        }
        return null;
    }

    public void PlayLightShaftEffect(System.Action changeAction)
    {
        lightShaftEffect.Trigger(changeAction, 0.1f);
    }
}
