/*
 * Builds and drives one node of a tournament bracket tree. Init stores the node data, recursively
 * creates child displays under the two anchors from mid or end prefabs loaded from Resources, and
 * hands every node to subAction so the caller can track them all. Trail highlighting runs both
 * ways: a fighter click walks up through ListenToTrail while the winner keeps advancing, and
 * HighlightBackwards walks down through the clicked fighter's earlier matches. SetupDisplay
 * derives the winner from the bracket DTO and caches it in topWinner, which the trail logic reads,
 * so it must run before trails can highlight.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using I2.Loc;
using Common.Operations.DataTransferObjects;
using Common.Operations.DataTransferObjects.Tournament;

using Debug = Common.Debug.Debug;

public class Tournament_ModuleDisplay : MonoBehaviour, ICanLoadResources {

    #region Control Variables
    /// <summary>
    /// Node data holding bracketDTO and the two child data nodes. End modules have neither child.
    /// </summary>
    public Tournament_ModuleData data;

    // Top-most module is null
    private Tournament_ModuleDisplay parentDisplay;
    /// <summary>
    /// Null when the matching child data is null, which is always the case for end modules.
    /// </summary>
    private Tournament_ModuleDisplay firstChildDisplay;
    private Tournament_ModuleDisplay secondChildDisplay;

    #endregion

    #region Inspector Variables

    [SerializeField]
    public GameObject firstAnchor;
    [SerializeField]
    public GameObject secondAnchor;

    [SerializeField]
    protected TournamentModule_Visuals visuals;

    [SerializeField]
    private BracketTrailHandler trails;

    // Displayment-related variables
    [SerializeField]
    private int moduleWidth;
    [SerializeField]
    private float minSqueeze;

    [SerializeField]
    private GameObject trophyObject;
    #endregion

    #region Internal calculation variables

    private FighterSimpleDTO redFighter;
    private FighterSimpleDTO blueFighter;

    // Position Variables
    public float shrinkSize = 1f;
    /// <summary>
    /// Anchor y position read in Init. For non-end modules it is divided by 2^(iteration-1), so 200
    /// at iteration 3 becomes 50. SetOriginalSize can scale it later.
    /// </summary>
    public float originalSize;
    private bool fightStarted;

    /// <summary>
    /// Set by SetActions and called before a click opens info. It may stay null.
    /// </summary>
    private System.Action deselectCallback;
    private System.Action<TournamentBracketDTO> infoCallback;

    // null until a winner is decided, true if the top fighter won
    private bool? topWinner;

    private bool topChild;

    #endregion

    #region Displayment variables
    /// <summary>
    /// Depth in the tree. Each child gets its parent's iteration plus 1, and the root starts at
    /// whatever the caller passes.
    /// </summary>
    public float iteration;
    [SerializeField]
    private Vector2 expandValues;

    #endregion

    #region Properties
    /// <summary>
    /// The base returns empty paths. Init loads child prefabs from these, so a display with
    /// children relies on a subclass to supply real paths.
    /// </summary>
    virtual protected string endModulePath { get { return string.Empty; } }
    virtual protected string midModulePath { get { return string.Empty; } }
    #endregion

    #region Methods
    /// <summary>
    /// Order matters here. originalSize is read before children exist, subAction runs before the
    /// children's Init so parents are reported before their descendants, and the transform is reset
    /// once the children are built. isTeamModule is only passed down.
    /// </summary>
    public void Init(Tournament_ModuleData _data, float _iteration, System.Action<Tournament_ModuleDisplay> subAction, Tournament_ModuleDisplay _parent, bool isTeamModule, bool _topChild) {
        data = _data;
        topChild = _topChild;
        if (data.bracketDTO != null) {
            // The trophy shows when UserLost is true for the current user. Without bracket data it
            // keeps the prefab's state.
            trophyObject.SetActive(data.bracketDTO.UserLost(AccountState.User.Id));
        }

        originalSize = firstAnchor.transform.localPosition.y;
        
        iteration = _iteration;

        // Prepare Action for top module subscribing
        subAction(this);

        if (!IsEndModule()) {
            originalSize /= Mathf.Pow(2f, iteration - 1f);
        }

        parentDisplay = _parent;

        // Load Prefabs
        GameObject endModulePrefab = (GameObject)Resources.Load(endModulePath);
        GameObject midModulePrefab = (GameObject)Resources.Load(midModulePath);

        // If there's a child, instatiate & init it
        if (data.firstChild != null) {
            // A child whose own firstChild is set gets the mid prefab, otherwise the end prefab.
            // Only firstChild is checked.
            firstChildDisplay = NGUITools.AddChild(firstAnchor, data.firstChild.firstChild != null ? midModulePrefab : endModulePrefab).GetComponent<Tournament_ModuleDisplay>();
            firstChildDisplay.Init(data.firstChild, iteration + 1f, subAction, this, isTeamModule, true);
        }
        if (data.secondChild != null) {
            secondChildDisplay = NGUITools.AddChild(secondAnchor, data.secondChild.firstChild != null ? midModulePrefab : endModulePrefab).GetComponent<Tournament_ModuleDisplay>();
            secondChildDisplay.Init(data.secondChild, iteration + 1f, subAction, this, isTeamModule, false);
        }

        // Position self
        Util.ResetTransform(transform);

        // Don't do anything if there's no bracket being displayed
        if (data.bracketDTO != null) {
            SetupDisplay();
        }
    }


    /// <summary>
    /// Only the X amount is used; the Y amount is ignored.
    /// </summary>
    public void ListenToScroll(float scrollAmountX, float scrollAmountY) {
        // Called through the tree view's ScrollListeners, signifies an update to the position of the children
        Rescale(scrollAmountX);
    }

    public void SetOriginalSize(float multiplier) {
        if (!IsEndModule()) {
            originalSize *= multiplier;
        }
    }

    /// <summary>
    /// Applies only to non-end modules and reads both child displays, copying their world positions
    /// into the anchors. Example: at iteration 2 with multiplier 0.4, InverseLerp(1/3, 1/2, 0.4)
    /// gives about 0.4, and the result is clamped to 0..1.
    /// </summary>
    private void Rescale(float multiplier) {
        if (!IsEndModule()) {

            // Reposition Anchors
            firstAnchor.transform.position = firstChildDisplay.transform.position;
            secondAnchor.transform.position = secondChildDisplay.transform.position;

            // Change shrinkSize
            shrinkSize = Mathf.InverseLerp(1f / (iteration + 1f), 1f / iteration, multiplier);
        }
    }

    /// <summary>
    /// Stores the new bracket, queues this node with IconManager for resource loading, and
    /// refreshes at once. OnResourcesLoaded runs SetupDisplay again once the icons are ready.
    /// </summary>
    public void UpdateData(TournamentBracketDTO _data) {
        data.bracketDTO = _data;
        IconManager.Instance.QueueRequest(this);
        SetupDisplay();
    }

    /// <summary>
    /// Collects up to two fighters keyed by id, each with its side's appearance. Dictionary.Add
    /// throws if both fighter ids are equal.
    /// </summary>
    public void RequestResources() {
        Dictionary<long, FighterAppearanceDTO> fightersToPreload = new Dictionary<long, FighterAppearanceDTO>();
        if (data.bracketDTO.FirstFighterId != null)
            fightersToPreload.Add((long)data.bracketDTO.FirstFighterId, data.bracketDTO.GetAppearanceDTO(true));
        if (data.bracketDTO.SecondFighterId != null)
            fightersToPreload.Add((long)data.bracketDTO.SecondFighterId, data.bracketDTO.GetAppearanceDTO(false));

        IconManager.Instance.PreloadFightersFromAppearanceDTOs(fightersToPreload);
    }

    public void OnResourcesLoaded() {
        SetupDisplay();
    }

    /// <summary>
    /// Requires bracketDTO. topWinner is true only when the winner id equals the first fighter id,
    /// so a winner matching neither fighter counts as a bottom win. With no winner, topWinner keeps
    /// its previous value.
    /// </summary>
    virtual public void SetupDisplay() {
        BracketModuleWinnerState winnerState;
        if (data.bracketDTO.WinnerFighterId != null) {
            topWinner = data.bracketDTO.WinnerFighterId == data.bracketDTO.FirstFighterId;
            winnerState = topWinner == true ? BracketModuleWinnerState.TOP_WINNER : BracketModuleWinnerState.BOT_WINNER;
        }
        else {
            winnerState = BracketModuleWinnerState.NOT_DECIDED;
        }

        visuals.SetupDisplay(winnerState, data.bracketDTO.FirstFighterId != null, data.bracketDTO.SecondFighterId != null);
    }

    public int GetWidth() {
        return moduleWidth;
    }

    /// <summary>
    /// Clears the previous selection before highlighting this one. Mode 3 marks a direct click,
    /// with proceed true and the top side as the clicked one.
    /// </summary>
    public void UpperFighterClicked() {
        if (deselectCallback != null)
            deselectCallback();
        OpenInfo();
        HighlightTrail(3, true, true);
        visuals.FighterClicked(true);
    }

    public void LowerFighterClicked() {
        if (deselectCallback != null)
            deselectCallback();
        OpenInfo();
        HighlightTrail(3, true, false);
        visuals.FighterClicked(false);
    }

    public void OpenInfo() {
        if (infoCallback != null)
            infoCallback(data.bracketDTO);
    }

    public void SetActions(System.Action deselect, System.Action<TournamentBracketDTO> info) {
        deselectCallback = deselect;
        infoCallback = info;
    }

    /// <summary>
    /// A child reports that its winner advanced. The trail from that side goes through only if this
    /// node's winner matches the child's.
    /// </summary>
    public void ListenToTrail(Tournament_ModuleDisplay child) {
        if (child == firstChildDisplay) {
            HighlightTrail(1, HasSameWinnerAsChild(child));
        }
        else {
            HighlightTrail(2, HasSameWinnerAsChild(child));
        }
    }

    /// <summary>
    /// which picks the mode: 0 clears this node and, for mid modules, all descendants; 1 and 2
    /// continue a trail arriving from the first or second child; 3 is a direct fighter click. For a
    /// click on a mid module, the final trail call for the clicked side replaces the one set in the
    /// switch, and the fighter's earlier matches are lit backwards.
    /// </summary>
    public void HighlightTrail(byte which, bool proceed, bool? topClicked = null) {
        #region Casuistry
        if (which == 0) {
            visuals.DeselectBracket();
        }

        // Every non-zero mode needs bracket data. Mode 0 still runs on empty nodes.
        if (data.bracketDTO == null && which > 0) {
            return; // Nobody get, nobody win ¯\_(ツ)_/¯
        }

        #endregion

        if (IsEndModule()) {
            if (which > 0) { // Clicked Fighter != null, with data
                if (topWinner == null) {
                    return; // No winner yet
                }

                // Advances only when the clicked side is the recorded winner, for example
                // topClicked true with topWinner true. A click on the loser lights nothing here.
                if (topClicked == true && topWinner == true || topClicked == false && topWinner == false) {
                        trails.HighlightTrail(topWinner == true ? BracketTrailSetup.TOP_THROUGH : BracketTrailSetup.BOT_THROUGH);

                    if (parentDisplay != null)
                        parentDisplay.ListenToTrail(this);
                }
            }
            else {
                trails.HighlightTrail(BracketTrailSetup.DISABLE);
            }
        }
        else {
            switch (which) {
                case 0:
                    trails.HighlightTrail(BracketTrailSetup.DISABLE);
                    if (firstChildDisplay != null) firstChildDisplay.HighlightTrail(0, true);
                    if (secondChildDisplay != null) secondChildDisplay.HighlightTrail(0, true);
                    break;
                case 1:
                    trails.HighlightTrail(proceed ? BracketTrailSetup.TOP_THROUGH : BracketTrailSetup.TOP_CURVE);
                    if (parentDisplay != null) {
                        if (proceed) parentDisplay.ListenToTrail(this);
                    }
                    break;
                case 2:
                    trails.HighlightTrail(proceed ? BracketTrailSetup.BOT_THROUGH : BracketTrailSetup.BOT_CURVE);
                    if (parentDisplay != null) {
                        if (proceed) parentDisplay.ListenToTrail(this);
                    }
                    break;
                case 3:
                    // The click passes upward only when a parent with bracket data exists and the
                    // clicked fighter won here. Otherwise proceed becomes false, so the clicked
                    // side's trail below ends in a curve.
                    if (parentDisplay != null && parentDisplay.data.bracketDTO != null) {
                        if (
                            topClicked == true && topWinner == true ||
                            topClicked == false && topWinner == false) {

                            trails.HighlightTrail(BracketTrailSetup.STARTING_AT);
                            if (parentDisplay != null) {
                                if (proceed) parentDisplay.ListenToTrail(this);
                            }
                        }
                        else {
                            proceed = false;
                        }
                    }
                    else {
                        proceed = false;
                    }
                    break;
            }

            if (which > 0) {
                if (topClicked == true) {
                    if (firstChildDisplay != null && data.bracketDTO.FirstFighterId != null)
                        firstChildDisplay.HighlightBackwards(data.bracketDTO.FirstFighterId.Value);

                    trails.HighlightTrail(proceed ? BracketTrailSetup.TOP_THROUGH : BracketTrailSetup.TOP_CURVE);
                }
                else if (topClicked == false) {
                    if (secondChildDisplay != null && data.bracketDTO.SecondFighterId != null)
                        secondChildDisplay.HighlightBackwards(data.bracketDTO.SecondFighterId.Value);

                    trails.HighlightTrail(proceed ? BracketTrailSetup.BOT_THROUGH : BracketTrailSetup.BOT_CURVE);
                }
            }
        }
    }

    /// <summary>
    /// Follows the fighter downward: if it was the first fighter here, recurse into the first child
    /// and light the top trail, otherwise the second child and the bottom trail. An id matching
    /// neither fighter still takes the bottom branch. Requires bracketDTO on every node reached.
    /// </summary>
    public void HighlightBackwards(long fighterIdClicked) {
        // Comes from a parent that propagates its movement
        if (data.bracketDTO.FirstFighterId == fighterIdClicked) {
            if (firstChildDisplay != null) {
                firstChildDisplay.HighlightBackwards(fighterIdClicked);
            }
            trails.HighlightTrail(BracketTrailSetup.TOP_THROUGH);
        }
        else {
            if (secondChildDisplay != null) {
                secondChildDisplay.HighlightBackwards(fighterIdClicked);
            }
            trails.HighlightTrail(BracketTrailSetup.BOT_THROUGH);
        }
    }
    #endregion

    #region Private Methods
    private bool IsEndModule() {
        return data.firstChild == null && data.secondChild == null;
    }

    /// <summary>
    /// GetValueOrDefault turns a missing winner into 0, so two undecided brackets that both have
    /// data compare as equal.
    /// </summary>
    private bool HasSameWinnerAsChild(Tournament_ModuleDisplay child) {
        // Opt for false if there's either no info or no match of ids, meaning that the winner from the child has played this match
        return child.data.bracketDTO != null && data.bracketDTO != null && child.data.bracketDTO.WinnerFighterId.GetValueOrDefault() == data.bracketDTO.WinnerFighterId.GetValueOrDefault();
    }
    #endregion
}
