/*
 * Builds playable rounds from fight data and drives two fighters through them. Initialize binds
 * the fighters and move list; SetupRounds or SetupTutorialRounds then turn steps into FightMove
 * entries, each starting from the situation the previous step ended in, with animations picked
 * through AnimationMoveList. PerformMove plays one entry: it picks the arena camera, crossfades
 * both fighters at a speed fitted to the server duration, and starts coroutines that pull each
 * fighter onto the other's calibration point. LateUpdate shares the isCalibrating flag and a
 * winner transform with these methods to keep fighters near the world origin.
 */
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;
using Zadzen.Logger;
using Zadzen.Storage;
using Common.Models.StorageModels.GridStorageItems;

public class FightAnimationController : MonoBehaviour
{
    [SerializeField]
    private FighterController fighter1;
    [SerializeField]
    private FighterController fighter2;
    [SerializeField]
    private AnimationMoveList moveList;
    [SerializeField]
    private Camera finishCam;
    [SerializeField]
    private Camera groundCam;

    Coroutine fightCoroutine;
    Coroutine roundCoroutine;

    /// <summary>
    /// Scratch state for SetupRounds: round is rebuilt per fight round and currentSituation holds
    /// the start situation id of the next move being created.
    /// </summary>
    Round round;
    byte currentSituation;
    [SerializeField]
    private List<Round> rounds = new List<Round>();
    private List<FightSteps> dataFightSteps = new List<FightSteps>();
    /// <summary>
    /// Only the first entry is read.
    /// </summary>
    private readonly List<string> winAnimationNames = new List<string>() { "win_1" };
    private readonly List<string> idleAnimationNames = new List<string>() { "Standing_idle_Attacker", "idle_1", "idle_2" };
    private readonly float distantstanceAnimSpeed = 2.0f;

    /// <summary>
    /// Gates both the position-matching coroutine loop and the pair slide in LateUpdate.
    /// </summary>
    bool isCalibrating = true;

    /// <summary>
    /// Winner to slide toward the origin each LateUpdate; set by PlayWinAnimation and cleared by
    /// StartMatchCalibration.
    /// </summary>
    [SerializeField]
    Transform slidingFighterMoveTransform;

    [SerializeField]
    private float slideSpeed = 1f;

    /// <summary>
    /// Every round, from server data or tutorial, starts its first move from this situation.
    /// </summary>
    public static Situation defaultSituation = Situation.standing;

    /// <summary>
    /// Falls back to an AnimationMoveList on this object. Both objects need a FighterController;
    /// fighter1 is the player's, which is what aggressor index 0 means.
    /// </summary>
    public void Initialize(GameObject playerFighter, GameObject opponentFighter)
    {
        if (moveList == null)
        {
            moveList = GetComponent<AnimationMoveList>();
        }

        fighter1 = playerFighter.GetComponent<FighterController>();
        fighter2 = opponentFighter.GetComponent<FighterController>();

        fighter1.Initialize();
        fighter2.Initialize();
    }

    /// <summary>
    /// Works only after Initialize, which caches each fighter's start pose.
    /// </summary>
    public void Reset()
    {
        fighter1.Reset();
        fighter2.Reset();
    }

    /// <summary>
    /// Clears earlier rounds and builds one Round per fight round with one FightMove per step;
    /// aggressor is 0 when the step's attacker id equals clientId.
    /// </summary>
    public void SetupRounds(FightData data, long clientId)
    {
        rounds.Clear();
        string situationString = string.Empty;

        for (int j = 0; j < data.FightRounds.Count; j++)
        {
            round = new Round();

            dataFightSteps = data.FightRounds[j].FightSteps;


            currentSituation = (byte)defaultSituation;
            for (int i = 0; i < dataFightSteps.Count; i++)
            {
                var currentSteps = dataFightSteps[i].FightStepStats;

                // The attacker's record gives this move's end situation.
                var currentStep = currentSteps.Find(x => x.IsAttacker);
                var nextStep = currentStep;
                if (i < dataFightSteps.Count - 1)
                {
                    var currentFighterID = dataFightSteps[i].FightStepStats[0].FighterID;
                    var nextFighterStep = dataFightSteps[i + 1].FightStepStats.Find(x => x.FighterID == currentFighterID);

                    // Compares the role of the fighter listed first in this step across the two
                    // steps. If that fighter swaps between attacker and defender, the next start
                    // situation comes from this step's defender record, otherwise from the
                    // attacker's, so each move starts from its own attacker's view: A attacks here
                    // and defends next, so B's situation here starts B's attack. The next step
                    // must hold a record with the same FighterID.
                    if (nextFighterStep.IsAttacker != dataFightSteps[i].FightStepStats[0].IsAttacker)
                    {
                        nextStep = dataFightSteps[i].FightStepStats.Find(x => !x.IsAttacker);
                    }
                }


                // A step with no attacker record falls back to its first record so the move can
                // still be built.
                if (currentStep == null)
                {
                    Log.e("[FightAnimationController] Can't find the attacker");
                    currentStep = dataFightSteps[i].FightStepStats[0];
                }

                if (nextStep == null)
                {
                    Log.e("[FightAnimationController] Can't find next attacker");
                    nextStep = dataFightSteps[i].FightStepStats[0];
                }

                // End situation is the grid's English name with spaces removed; GetFightMoveData
                // lowercases it for the key.
                situationString = Storage.GetGrid<SituationGSI>().Get(currentStep.SituationId).NameEN.Replace(" ", string.Empty);
                int aggressor = (dataFightSteps[i].AttackerId == clientId) ? 0 : 1;

                round.AddFightMove(CreateFightMove(aggressor, currentSituation, dataFightSteps[i].MoveName.Replace(" ", string.Empty),
                                                  dataFightSteps[i].MoveOutcome, situationString, dataFightSteps[i].MoveDuration));

                currentSituation = nextStep.SituationId;
            }

            rounds.Add(round);
        }

        // Leaves currentSituation at the default after all rounds are built.
        currentSituation = (byte)defaultSituation;
    }

    /// <summary>
    /// Appends one round without clearing rounds, so earlier rounds keep their indices. Durations
    /// come from the move grid keyed by the move enum's byte, names from enum names in lowercase.
    /// The end state cast to byte becomes the next start situation, so that enum's values must
    /// match situation ids.
    /// </summary>
    public void SetupTutorialRounds(List<FakeFightMove> moves)
    {
        Round round = new Round();
        rounds.Add(round);

        currentSituation = (byte)defaultSituation;

        foreach (FakeFightMove move in moves)
        {
            float moveDuration = Storage.GetGrid<MoveGSI>().Get((byte)move.moveStateEnum).MoveDuration;
            round.AddFightMove(CreateFightMove(move.Agressor, currentSituation, move.moveStateEnum.ToString().ToLower(),
                                               move.outcomeStateEnum.ToString().ToLower(), move.endStateEnum.ToString().ToLower(), moveDuration));

            currentSituation = (byte)move.endStateEnum;
        }
    }


    /// <summary>
    /// Shows the finish camera and halves game time, which also slows Time.time-based coroutines;
    /// LastMoveFinished restores a time scale of 1.
    /// </summary>
    private void LastMove()
    {
        if (finishCam != null) { finishCam.gameObject.SetActive(true); }
        Time.timeScale = .5f;
    }

    private void LastMoveFinished()
    {
        if (finishCam != null) { finishCam.enabled = false; }

        Time.timeScale = 1;
    }

    /// <summary>
    /// Both indices must be in range or the list indexers throw.
    /// </summary>
    public void PerformMove(int roundIndex, int moveIndex, float blendDuration)
    {
        FightMove move = rounds[roundIndex][moveIndex];

        Log.i("[FightAnimationController] Camera group - {0}", AnimationEnums.GetCameraGroup(move.startSituation));
        Log.i("[FightAnimationController] PerformMove: Attacker - {0}, Deffender - {1}, Speed - {2}, Agressor - {3}", move.offensiveMoveName, move.defensiveMoveName, move.moveAnimationDuration / move.moveBakendDuration, move.aggressor);

        FighterController aggressor = (move.aggressor == 0) ? fighter1 : fighter2;
        FighterController defender = (aggressor == fighter1) ? fighter2 : fighter1;


        // Switches camera only when the group changes: a ground start under the standard camera
        // moves to the ground camera and plays the takedown and enjoy sounds; a standing or clinch
        // start under the ground camera returns to standard. Any other combination keeps the
        // current camera.
        if (AnimationEnums.GetCameraGroup(move.startSituation) == MoveCameraGroup.Ground && FightManager.Instance.arenaCameraManager.activeCameraType == ArenaCameras.STANDARD)
        {
            FightManager.Instance.arenaCameraManager.SwitchToCamera(ArenaCameras.GROUND);
            Singleton<AudioManager>.Instance.SFXPlayOneShot(FightOneShots.TAKEDOWN);
            Singleton<AudioManager>.Instance.SFXPlayOneShot(FightOneShots.ENJOY);
        }
        else if (FightManager.Instance.arenaCameraManager.activeCameraType == ArenaCameras.GROUND && AnimationEnums.GetCameraGroup(move.startSituation) == MoveCameraGroup.Standing)
        {
            FightManager.Instance.arenaCameraManager.SwitchToCamera(ArenaCameras.STANDARD);
        }
        else if (FightManager.Instance.arenaCameraManager.activeCameraType == ArenaCameras.GROUND && AnimationEnums.GetCameraGroup(move.startSituation) == MoveCameraGroup.Clinch)
        {
            FightManager.Instance.arenaCameraManager.SwitchToCamera(ArenaCameras.STANDARD);
        }

        // Server time is backend duration plus blend and client time is the clip duration, so
        // animator speed is their ratio: a 2 s clip with 1.5 s backend and 0.5 s blend plays at
        // speed 1.0.
        aggressor.CrossFade(move.offensiveMoveName, move.moveBakendDuration + blendDuration, move.moveAnimationDuration);
        defender.CrossFade(move.defensiveMoveName, move.moveBakendDuration + blendDuration, move.moveAnimationDuration);

        // Placeholder names contain Missing animation, and for them no position matching runs.
        // Calibrations are crossed: the aggressor is pulled to the defender's calibration point
        // and the defender to the aggressor's.
        if(!move.offensiveMoveName.Contains("Missing animation"))
        {

        StartCoroutine(DebugCalibrationPosition(aggressor.transform, defender.transform, defender.GetCalibration(), aggressor.GetCalibration(), move.moveBakendDuration + blendDuration));
        StartCoroutine(MatchCalibrationPositions(aggressor.transform, defender.transform, defender.GetCalibration(), aggressor.GetCalibration(), move.moveBakendDuration + blendDuration));
        }
    }

    /// <summary>
    /// Clearing the flag makes running matching loops exit at their next frame check and stops the
    /// pair slide in LateUpdate.
    /// </summary>
    public void StopMatchCalibration()
    {
        isCalibrating = false;
        StopCoroutine("MatchCalibrationPositions");
    }

    /// <summary>
    /// Re-enables matching and the pair slide, and drops any winner slide target.
    /// </summary>
    public void StartMatchCalibration()
    {
        isCalibrating = true;
        slidingFighterMoveTransform = null;
    }

    /// <summary>
    /// The winner becomes the floor camera target and the slide target, so LateUpdate keeps pulling
    /// it horizontally toward the origin until StartMatchCalibration clears it.
    /// </summary>
    public void PlayWinAnimation(bool _playerVictory)
    {
        string winAnimationName = winAnimationNames[0];

        if (_playerVictory)
        {
            fighter1.anim.CrossFade(winAnimationName, 0.4f);
            FightManager.Instance.arenaCameraManager.SetFloorCamTarget(fighter1.transform);
            slidingFighterMoveTransform = fighter1.transform;
        }
        else
        {
            fighter2.anim.CrossFade(winAnimationName, 0.4f);
            FightManager.Instance.arenaCameraManager.SetFloorCamTarget(fighter2.transform);
            slidingFighterMoveTransform = fighter2.transform;
        }
    }

    /// <summary>
    /// Searches direct children only and returns the first named Root, or null when none exists.
    /// </summary>
    private Transform getRootTransform(Transform parentTransform)
    {
        for (int index = 0; index < parentTransform.childCount; index++)
        {
            if (parentTransform.GetChild(index).name == "Root")
            {
                return parentTransform.GetChild(index).transform;
            }
        }

        return null;
    }

    /// <summary>
    /// Plays the retreat at double speed; after 0.5 s the string-based Invoke calls
    /// BothFighterIdle, so that method must keep its exact name.
    /// </summary>
    public void PlayIdleAnimations()
    {
        fighter1.anim.speed = distantstanceAnimSpeed;
        fighter2.anim.speed = distantstanceAnimSpeed;

        fighter1.anim.CrossFade("distantstance_runbackwards_miss,block_distantstance_Defender", 0.4f);
        fighter2.anim.CrossFade("distantstance_runbackwards_miss,block_distantstance_Defender", 0.4f);

        Invoke("BothFighterIdle", 0.5f);
    }


    /// <summary>
    /// Restores normal speed before crossfading both fighters to the first idle name.
    /// </summary>
    void BothFighterIdle()
    {
        fighter1.anim.speed = 1;
        fighter2.anim.speed = 1;

        string animationName = idleAnimationNames[0];

        fighter1.anim.CrossFade(animationName, 0.4f);
        fighter2.anim.CrossFade(animationName, 0.4f);
    }

    /// <summary>
    /// The fighter that goes ragdoll is pushed along its opponent's facing. Traced through
    /// ApplyRigidsPhysics with upForce 5 and punchForce 80, an opponent facing (0,0,1) gives punch
    /// vector (0,-1) and a force of (0,400,80) on every rigidbody.
    /// </summary>
    public void ActivateRigid(bool _playerRigid)
    {
        if (_playerRigid)
        {
            Vector3 hitVector = -fighter2.transform.forward;
            fighter1.SetPhysicsMode(new Vector2(hitVector.x, hitVector.z), 5, 80);
        }
        else
        {
            Vector3 hitVector = -fighter1.transform.forward;
            fighter2.SetPhysicsMode(new Vector2(hitVector.x, hitVector.z), 5, 80);
        }
    }
    /// <summary>
    /// Parameters shadow the fighter fields and are transforms here. Each frame both target points
    /// are shifted so their midpoint sits on the fighters' current midpoint, so the fighters
    /// converge on the calibrated spacing and facing without the pair drifting as a whole. Runs for
    /// time seconds of scaled game time or until isCalibrating is cleared; a time of 0 runs no
    /// frames.
    /// </summary>
    private IEnumerator MatchCalibrationPositions(Transform fighter1, Transform fighter2, Transform calibration1, Transform calibration2, float time)
    {
        float startTime = Time.time;
        while (Time.time - startTime < time && isCalibrating)
        {
            float timeRatio = (Time.time - startTime) / time;
            // With t running 0 to 1, startValue = 8·sqrt(t) rises, endValue = 8·sqrt(1−t) falls,
            // and startEndValue = (2|t−0.5|)^12 is 1 at both ends and near 0 in the middle. At t =
            // 0.5 the first fighter's factor is Δt·9.24 and the second's Δt·4.13, so the first
            // closes in faster; Lerp clamps factors above 1.
            float startEndValue = Mathf.Pow(Mathf.Abs(timeRatio - 0.5f) * 2.0f, 12);
            float startValue = Mathf.Pow(timeRatio, 0.5f) * 8f;
            float endValue = Mathf.Pow(1.0f - timeRatio, 0.5f) * 8f;

            Vector3 calibration1Position = calibration1.position;
            Vector3 calibration2Position = calibration2.position;
            Vector3 calibrationCenter = (calibration1Position + calibration2Position) * 0.5f;

            Vector3 fighter1Position = fighter1.position;
            Vector3 fighter2Position = fighter2.position;
            Vector3 fighterCenter = (fighter1Position + fighter2Position) * 0.5f;

            calibrationCenter -= fighterCenter;

            calibration1Position -= calibrationCenter;
            calibration2Position -= calibrationCenter;

            fighter1.position = Vector3.Lerp(fighter1Position, calibration1Position, Time.deltaTime * (startValue * 1.5f + (1 - startEndValue) * 0.75f));
            fighter2.position = Vector3.Lerp(fighter2Position, calibration2Position, Time.deltaTime * (0.5f + endValue) * 0.67f);

            Quaternion calibration1Rotation = calibration1.rotation;
            Quaternion calibration2Rotation = calibration2.rotation;

            // Rotation factors grow with t too: Δt·8·t^0.25 for the first and Δt·(0.5 + 4·t^0.125)
            // for the second, so the second starts turning on the first frame.
            fighter1.rotation = Quaternion.Lerp(fighter1.rotation, calibration1Rotation, Time.deltaTime * Mathf.Pow(startValue / 8, 0.5f) * 8);
            fighter2.rotation = Quaternion.Lerp(fighter2.rotation, calibration2Rotation, Time.deltaTime * (0.5f + Mathf.Pow(startValue / 8, 0.25f) * 4));

            yield return null;
        }
    }

    /// <summary>
    /// Draws 10-unit vertical lines each frame for the same span: red and blue at the fighters,
    /// white and yellow at their targets.
    /// </summary>
    private IEnumerator DebugCalibrationPosition(Transform fighter1, Transform fighter2, Transform calibration1, Transform calibration2, float time)
    {
        float startTime = Time.time;
        while (Time.time - startTime < time)
        {
            Debug.DrawLine(fighter1.position, fighter1.position + new Vector3(0, 10, 0), Color.red);
            Debug.DrawLine(fighter2.position, fighter2.position + new Vector3(0, 10, 0), Color.blue);

            Debug.DrawLine(calibration1.position, calibration1.position + new Vector3(0, 10, 0), Color.white);
            Debug.DrawLine(calibration2.position, calibration2.position + new Vector3(0, 10, 0), Color.yellow);

            yield return null;
        }
    }


    /// <summary>
    /// Runs after animation each frame and does nothing until both fighters are assigned; the
    /// winner slide runs whether or not calibration is on.
    /// </summary>
    void LateUpdate()
    {
        if (fighter1 != null && fighter2 != null)
        {
            if (isCalibrating)
            {
                SlideFightersToCenter();
            }
            SlideFighterToCenter(slidingFighterMoveTransform);
        }
    }

    /// <summary>
    /// Moves both fighters by the same step, keeping their spacing while their midpoint, taken from
    /// local positions, heads to the origin. Speed is slideSpeed·d^16·0.000002: negligible at d =
    /// 1, about 0.13 at d = 2 and about 4.66 at d = 2.5, so only large drifts get corrected.
    /// </summary>
    void SlideFightersToCenter()
    {
        Vector3 center = fighter1.transform.localPosition + (fighter2.transform.localPosition - fighter1.transform.localPosition) / 2f;
        Vector3 delta = Vector3.zero - center;
        Vector3 dir = delta.normalized;
        float speed = slideSpeed * Mathf.Pow(delta.magnitude, 16f) * 0.000002f;

        fighter1.transform.Translate(dir * speed * Time.deltaTime, Space.World);
        fighter2.transform.Translate(dir * speed * Time.deltaTime, Space.World);
    }

    /// <summary>
    /// A null transform means no winner slide. Direction is normalized before y is zeroed, so any
    /// vertical offset shortens the step. Speed is slideSpeed·d²·0.2, e.g. 1.8 units per second at
    /// distance 3 with slideSpeed 1.
    /// </summary>
    void SlideFighterToCenter(Transform slidingFighterMove)
    {
        if (slidingFighterMove == null)
        {
            return;
        }

        Vector3 center = slidingFighterMove.transform.position;

        Vector3 delta = Vector3.zero - center;
        Vector3 dir = delta.normalized;
        dir.y = 0;
        float speed = slideSpeed * Mathf.Pow(delta.magnitude, 2f) * 0.2f;


        slidingFighterMove.Translate(dir * speed * Time.deltaTime, Space.World);
    }

    /// <summary>
    /// The start situation id is turned into its spaceless English name to build the lookup key.
    /// </summary>
    private FightMove CreateFightMove(int aggressor, byte startSituation, string moveName, string result, string endSituation, float duration)
    {
        string startSituationName = Storage.GetGrid<SituationGSI>().Get(startSituation).NameEN.Replace(" ", string.Empty);

        FightMoveData moveData = moveList.GetFightMoveData(startSituationName, moveName, result, endSituation);
        // Sorting in place reorders the cached shared lists, giving a stable order so one random
        // index picks a matching attacker and defender pair.
        moveData.AttackerAnimations.Sort();
        moveData.DefenderAnimations.Sort();
        FightMove move = new FightMove();

        // Integer Random.Range excludes the upper bound; if either list is empty the count is 0,
        // so index 0 is used and a non-empty list on the other side yields its first entry.
        int animationsCount = Mathf.Min(moveData.AttackerAnimations.Count, moveData.DefenderAnimations.Count);
        int randomAnimation = Random.Range(0, animationsCount);

        // An empty list falls back to the generic name with an Attacker or Deffender prefix; for
        // missing data that name carries the Missing animation text checked later.
        if (moveData.AttackerAnimations.Count > 0)
        {
            move.offensiveMoveName = moveData.AttackerAnimations[randomAnimation];
        }
        else
        {
            move.offensiveMoveName = "Attacker " + moveData.GenericAnimation;
        }

        if (moveData.DefenderAnimations.Count > 0)
        {
            move.defensiveMoveName = moveData.DefenderAnimations[randomAnimation];
        }
        else
        {
            move.defensiveMoveName = "Deffender " + moveData.GenericAnimation;
        }

        // moveBakendDuration is the server time and moveAnimationDuration the data's clip time;
        // PerformMove derives playback speed from both.
        move.aggressor = aggressor;
        move.moveAnimationDuration = (float)moveData.MoveDuration;
        move.moveBakendDuration = duration;
        move.endSituation = endSituation;
        move.startSituation = startSituation;

        return move;
    }

    /// <summary>
    /// Serializable so rounds show in the inspector; the indexer throws on an out-of-range move
    /// index.
    /// </summary>
    [System.Serializable]
    public class Round
    {
        [SerializeField]
        private List<FightMove> moves = new List<FightMove>();

        public int Count
        {
            get
            {
                return moves.Count;
            }
        }

        public void AddFightMove(FightMove move)
        {
            moves.Add(move);
        }

        public FightMove this[int index]
        {
            get
            {
                return moves[index];
            }
        }
    }
}
