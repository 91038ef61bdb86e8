/*
 * A test scene for fight animations. Start initializes storage, the library and logging, then
 * fills the move dropdown with "win_1" and every key of the client move data. OnPlayMove plays the
 * chosen move's paired attacker and defender animations on two test fighters, and OnRagdoll pushes
 * the defender with forces typed into input fields. OnGetAllMoveCombinations builds animation
 * names from the server situation and move grids and compares them with the client keys, listing
 * both sets and their differences in four scroll views. The comparison reads clientAnimationMoves,
 * which only Init fills, so Init has to have run first.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common.ByteParser;
using Common.Enums;
using Common.Models.StorageModels.GridStorageItems;
using UnityEngine;
using UnityEngine.UI;
using Zadzen.Logger.Unity3d;
using Zadzen.Storage;

public class TestFightScreen : MonoBehaviour {
    [SerializeField] private Dropdown MovesList;
    [SerializeField] private Text animationLength;
    [SerializeField] private TestFight testFight;
    [SerializeField] private RectTransform MissingAnimationsScreen;
    [SerializeField] private ScrollRect ServerAnimationsScroll;
    [SerializeField] private ScrollRect ClientAnimationsScroll;
    [SerializeField] private ScrollRect ServerMissingAnimationsScroll;
    [SerializeField] private ScrollRect ClientMissingAnimationsScroll;

    [SerializeField] private InputField PunchForce;
    [SerializeField] private InputField UpForce;

    [SerializeField] private float slideSpeed = 1f;

    /// <summary>
    /// Client move keys collected by Init; OnGetAllMoveCombinations compares them against the
    /// server-built names.
    /// </summary>
    private List<string> clientAnimationMoves = new List<string>();
    private List<string> serverAnimationMoves = new List<string>();
    /// <summary>
    /// Every combination is tried for each of these four outcomes, in this order, and the outcome's
    /// enum name becomes part of the built name.
    /// </summary>
    private List<MoveOutcomeEnum> possibleOutcomes = new List<MoveOutcomeEnum> {MoveOutcomeEnum.Crit, MoveOutcomeEnum.Success, MoveOutcomeEnum.Block, MoveOutcomeEnum.Miss};
    private List<MoveRole> moveRoles = new List<MoveRole> {MoveRole.attacker, MoveRole.defender};

    /// <summary>
    /// Both fighters are read from testFight on every access.
    /// </summary>
    private TestFighter testOffender => testFight.TestOffender;
    private TestFighter testDefender => testFight.TestDefender;


    /// <summary>
    /// The three services are initialized before Init reads the move data.
    /// </summary>
    void Start() {
        StorageClient.Initialize();
        CustomLibrary.Init();
        LogClient.Initialize();
        Init();
    }

    /// <summary>
    /// AddOptions appends, so calling Init again would repeat the dropdown entries even though the
    /// client list is cleared. Index 0 is always "win_1", and the move keys follow in enumeration
    /// order.
    /// </summary>
    void Init() {
        clientAnimationMoves.Clear();
        List<Dropdown.OptionData> moveList = new List<Dropdown.OptionData>();
        moveList.Add(new Dropdown.OptionData("win_1", null));

        //Retrieving client animation moves
        foreach (var move in AnimationMoveList.data.FightMovesData) {
            moveList.Add(new Dropdown.OptionData(move.Key, null));
            clientAnimationMoves.Add(move.Key);
        }

        MovesList.AddOptions(moveList);
        // Each key is kept once for the set comparisons in OnGetAllMoveCombinations.
        clientAnimationMoves = clientAnimationMoves.Distinct().ToList();

        MissingAnimationsScreen.gameObject.SetActive(false);
    }

    public void OnRagdoll() {
        // The push points opposite the offender's facing and is passed as its XZ part. For
        // example, an offender facing +Z gives (0,0,-1), which becomes Vector2(0,-1).
        Vector3 vectorToPass = -testOffender.transform.forward;
        Debug.LogError(vectorToPass);
        // An empty or unreadable force field counts as no force.
        float upForce, punchForce;
        float.TryParse(UpForce.text, out upForce);
        float.TryParse(PunchForce.text, out punchForce);
        testDefender.ActivateRigid(new Vector2(vectorToPass.x, vectorToPass.z), upForce, punchForce);
    }

    public void OnPlayMove() {
        // Both fighters are reset before the new animations start.
        testFight.ResetFightersTransform();
        var moveKey = MovesList.options[MovesList.value].text;
        FightMoveData fightMove;
        // The list's first entry (win_1) is an animation of the offender alone, not a move of the move data.
        if (!AnimationMoveList.data.FightMovesData.TryGetValue(moveKey, out fightMove)) {
            testOffender.PlayAnimationMove(moveKey, true);
            return;
        }

        //0 attacker, 1 defender
        var variation = Mathf.Min(fightMove.AttackerAnimations.Count, fightMove.DefenderAnimations.Count);
        variation = Random.Range(0, variation);

        string offenderAnimation = fightMove.AttackerAnimations[variation];
        string defenderAnimation = fightMove.DefenderAnimations[variation];

        testOffender.PlayAnimationMove(offenderAnimation, true);
        testDefender.PlayAnimationMove(defenderAnimation,false);

        Debug.LogError($"{offenderAnimation}  {defenderAnimation}");
    }

    public void OnReset() {
        testFight.ResetFighters();
    }

    /// <summary>
    /// A coroutine that, for `time` seconds, eases both fighters each frame toward two calibration
    /// transforms. The targets are shifted so that their midpoint matches the fighters' current
    /// midpoint. The pair lines up with each other without drifting as a whole.
    /// </summary>
    IEnumerator MatchCalibrationPositions(Transform fighter1, Transform  fighter2,Transform calibration1,Transform calibration2, float time) {
        float startTime = Time.time;
        while (Time.time - startTime < time) {
            float timeRatio = (Time.time - startTime) /time;
            // timeRatio runs from 0 to 1. startEndValue is near 1 at both ends and near 0 in the
            // middle: at t=0.25 it is 0.5^12, about 0.0002. startValue rises from 0 to 8 as
            // sqrt(t)*8, and endValue falls from 8 to 0.
            float startEndValue = Mathf.Pow(Mathf.Abs(timeRatio - 0.5f)*2, 12);

            float startValue = Mathf.Pow(timeRatio, 0.5f)*8;
            float endValue = Mathf.Pow(1-timeRatio, 0.5f)*8;
            Debug.LogError($"Calibration par - {timeRatio}; {startEndValue}; {startValue}; {endValue}");
            Vector3 calibration1Position = calibration1.position;
            Vector3 calibration2Position = calibration2.position;
            var calibrationCenter = (calibration1Position + calibration2Position) * 0.5f;
            Vector3 fighter1Position = fighter1.position;
            Vector3 fighter2Position = fighter2.position;
            var fighterCenter = (fighter1Position + fighter2Position) * 0.5f;
            // This becomes the offset from the fighters' midpoint to the calibration midpoint. For
            // example, calibrations at (0,0,0) and (2,0,0) with fighters at (5,0,0) and (5,0,4)
            // give an offset of (-4,0,-2). The targets then become (4,0,2) and (6,0,2).
            calibrationCenter -= fighterCenter;
            calibration1Position -= calibrationCenter;
            calibration2Position -= calibrationCenter;
            // Vector3.Lerp clamps its factor at 1. At t=0.25, fighter1's rate is (4*1.5 + ~0.75),
            // about 6.75 per second. Fighter2's rate is (0.5 + 6.93)*0.67, about 4.98, so fighter1
            // speeds up over time while fighter2 slows down.
            fighter1.position = Vector3.Lerp(fighter1Position,  calibration1Position,Time.deltaTime * (startValue*1.5f + (1-startEndValue)*.75f));
            fighter2.position = Vector3.Lerp(fighter2Position, calibration2Position, Time.deltaTime * (0.5f + endValue) * .67f);
            
            var calibration1Rotation = calibration1.rotation;
            var calibration2Rotation = calibration2.rotation;
            // startValue/8 is sqrt(t), so fighter1's rotation rate is t^0.25*8 and fighter2's is
            // 0.5 + t^0.125*4. Both are zero or small at the start and climb quickly.
            fighter1.rotation = Quaternion.Lerp(fighter1.rotation, calibration1Rotation, Time.deltaTime * Mathf.Pow(startValue/8, 0.5f)*8);
            fighter2.rotation = Quaternion.Lerp(fighter2.rotation, calibration2Rotation, Time.deltaTime * (0.5f + Mathf.Pow(startValue/8, 0.25f)*4));
            yield return null;
        }
    }

    void LateUpdate() {
    }

    void SlideFightersToCenter() {
        Vector3 center = testOffender.transform.localPosition + (testOffender.transform.localPosition - testOffender.transform.localPosition) / 2;

        Vector3 targetDirection = Vector3.zero - center;

        Vector3 newDirection = targetDirection.normalized;

        // Speed grows with the twelfth power of the distance from the origin. With slideSpeed 1,
        // the speed is about 0.0000056 at distance 1 and about 0.023 at distance 2.
        var speed = slideSpeed * Mathf.Pow(targetDirection.magnitude, 12) / 177147f;
        testOffender.transform.Translate(newDirection * speed * Time.deltaTime, Space.World);
        testOffender.transform.Translate(newDirection * speed * Time.deltaTime, Space.World);
    }
    
    /// <summary>
    /// Shows the move duration to three decimals, so 1.5 shows as "1.500". The field is empty for
    /// "win_1" or any key missing from the move data.
    /// </summary>
    public void OnMoveDropdownChanged() {
        var moveKey = MovesList.options[MovesList.value].text;
        FightMoveData fightMove;
        animationLength.text = AnimationMoveList.data.FightMovesData.TryGetValue(moveKey, out fightMove) ? string.Format("{0:0.000}", fightMove.MoveDuration) : string.Empty;
    }

    public void OnGetAllMoveCombinations() {
        serverAnimationMoves.Clear();
        foreach (var situation in Storage.GetGrid<SituationGSI>().Values) {
            // Only moves allowed by both the situation and its targets are combined. Intersect
            // also drops repeated ids.
            var moves = situation.Value.SituationsAllowedMoveIds.Intersect(situation.Value.TargetsAllowedMoveIds);
            string situationName = situation.Value.NameEN;
            
            foreach (var moveId in moves) {
                MoveGRSI move = Storage.GetGrid<MoveGSI>().Get(moveId);
                if (!move.Executable)
                    continue;
                string moveName = move.NameEN;
                foreach (var moveOutcome in possibleOutcomes) {  
                    foreach (var moveRole in moveRoles) {
                        // With checkBoth left false, the defender role always gets -1, so only the
                        // attacker pass adds names.
                        var endSituationId = GetEndSituation(move,moveOutcome, moveRole);
                        // An end id of 33 is replaced by the key of the situation being looped
                        // over.
                        if (endSituationId == 33)
                            endSituationId = situation.Key;
                        // A negative id means there is no end situation for this outcome and role,
                        // so no name is built.
                        if (endSituationId >= 0) {
                            var endSituation = Storage.GetGrid<SituationGSI>().Get((byte) endSituationId);

                            // Names join situation, move, outcome and end situation, drop spaces
                            // and lower-case the result. For example, "Clinch", "Low Kick",
                            // Success and "Ground" give "clinch_lowkick_success_ground".
                            serverAnimationMoves.Add(
                                $"{situationName}_{moveName}_{moveOutcome}_{endSituation.NameEN}".Replace(" ", string.Empty).ToLower());
                        }
                    }
                }
            }
        }

        
        // Different situations or outcomes can produce the same name, so each name is kept once.
        serverAnimationMoves = serverAnimationMoves.Distinct().ToList();
        
        // extraLocalMoves holds server names that have no client animation. extraServerMoves holds
        // client keys that no server combination produces.
        var extraLocalMoves = serverAnimationMoves.Except(clientAnimationMoves).ToList();
        var extraServerMoves = clientAnimationMoves.Except(serverAnimationMoves).ToList();
        
        Debug.LogError("[MISSING ANIMATION MOVES] - "+ extraLocalMoves.Count);
        foreach (var move in extraLocalMoves) {
            Debug.LogError("[local missing] - "+move );
        }
        Debug.LogError("[MISSING SERVER MOVES] - "+ extraServerMoves.Count);
        foreach (var move in extraServerMoves) {
            Debug.LogError("[server missing] - "+move );
        }

        // The four lists fill their scroll views before the comparison screen is shown.
        FillRectWithTextElements(ClientAnimationsScroll, clientAnimationMoves);
        FillRectWithTextElements(ServerAnimationsScroll, serverAnimationMoves);
        FillRectWithTextElements(ClientMissingAnimationsScroll, extraLocalMoves);
        FillRectWithTextElements(ServerMissingAnimationsScroll, extraServerMoves);
        MissingAnimationsScreen.gameObject.SetActive(true);
    }

    public void OnBackFromAnimationsScreen() {
        MissingAnimationsScreen.gameObject.SetActive(false);
    }

    /// <summary>
    /// Rows start at y=100 and step by 35 (30 height plus a 5 gap). Three texts sit at 100, 135 and
    /// 170, and the content height becomes 205. Each row is as wide as the scroll rect minus 40.
    /// </summary>
    private void FillRectWithTextElements(ScrollRect rect, List<string> texts) {
        float yOffset = 100;
        float textHeight = 30;
        // The lists of an earlier press go first.
        foreach (Transform child in rect.content.transform) {
            Destroy(child.gameObject);
        }
        foreach (var text in texts) {
            CreateText(rect.content.transform, 0, yOffset, new  Vector2(rect.GetComponent<RectTransform>().sizeDelta.x - 40, textHeight),  text, 10, Color.black);
            yOffset += textHeight + 5;
        }
        rect.content.sizeDelta = new Vector2(rect.GetComponent<RectTransform>().sizeDelta.x, yOffset);
    }

    /// <summary>
    /// Builds one UI label under the given parent with the built-in Arial font. Vertical overflow
    /// lets longer text spill past the row height instead of being cut off.
    /// </summary>
    GameObject CreateText(Transform canvas_transform, float x, float y, Vector2 size, string text_to_print, int font_size, Color text_color) {
        var UItextGO = new GameObject("Text_" + text_to_print);
        UItextGO.transform.SetParent(canvas_transform);
        UItextGO.transform.localScale = new Vector3(1f, 1f, 1f);

        var trans = UItextGO.AddComponent<RectTransform>();
        trans.anchoredPosition = new Vector2(x, y);
        var text = UItextGO.AddComponent<Text>();
        text.text = text_to_print;
        text.fontSize = font_size;
        text.color = text_color;
        text.rectTransform.sizeDelta = size;
        text.verticalOverflow = VerticalWrapMode.Overflow;
        text.font = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;
        return UItextGO;
    }

    /// <summary>
    /// Returns the move's end situation id for an outcome and role, or -1 when none is read. Crit
    /// and Success both read the success ids, so their names differ only in the outcome part. A
    /// defender-side id is read only when checkBoth is true.
    /// </summary>
    private int GetEndSituation(MoveGRSI move, MoveOutcomeEnum moveOutcome, MoveRole moveRole, bool checkBoth = false) {
        var id = -1;
        switch (moveOutcome) {
            case MoveOutcomeEnum.Crit:
                if (moveRole == MoveRole.attacker)
                    id = move.SituationChangeSuccessAttackerId;
                else if(checkBoth)
                    id = move.SituationChangeSuccessDefenderId;
                break;
            case MoveOutcomeEnum.Success:
                if (moveRole == MoveRole.attacker) 
                    id = move.SituationChangeSuccessAttackerId;
                else if(checkBoth)
                    id = move.SituationChangeSuccessDefenderId;
                break;
            case MoveOutcomeEnum.Miss:
                if (moveRole == MoveRole.attacker) 
                    id = move.SituationChangeMissAttackerId;
                else if(checkBoth)
                    id = move.SituationChangeMissDefenderId;
                break;
            case MoveOutcomeEnum.Block:
                if (moveRole == MoveRole.attacker) 
                    id = move.SituationChangeBlockAttackerId;
                else if(checkBoth)
                    id = move.SituationChangeBlockDefenderId;
                break;
        }

        return id;
    }

    public void OnTest() {
        // The offender is placed at its local origin, turned 30 degrees about Y, before the effect
        // plays.
        testOffender.transform.localPosition = Vector3.zero;
        testOffender.transform.localEulerAngles = new Vector3(0,30,0);
        // Once the light shaft effect calls back, the floor camera targets the offender and the
        // view switches to the WINOPPONENT camera. The camera's parent gets a Rotate about Y, and
        // GetOrAddComponent reuses one if it already exists. The camera is moved to local x=9, and
        // "win_1" plays directly on the offender's Animator.
        testFight.PlayLightShaftEffect(()=>{
            FightManager.Instance.arenaCameraManager.SetFloorCamTarget(testOffender.transform);
            FightManager.Instance.arenaCameraManager.SwitchToCamera(ArenaCameras.WINOPPONENT, false);
            FightManager.Instance.arenaCameraManager.activeCamera.transform.parent.GetOrAddComponent<Rotate>().Init(new Vector3(0,0.25f,0),false);     
            FightManager.Instance.arenaCameraManager.activeCamera.transform.localPosition = new Vector3(9,FightManager.Instance.arenaCameraManager.activeCamera.transform.localPosition.y, FightManager.Instance.arenaCameraManager.activeCamera.transform.localPosition.z);
            testOffender.GetComponent<Animator>().Play("win_1");
        });     
    }

    /// <summary>
    /// Roles looped over when building combinations. Only attacker yields an end situation unless
    /// checkBoth is set.
    /// </summary>
    private enum MoveRole {
        attacker,
        defender
    }
}
