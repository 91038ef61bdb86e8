using System.Collections.Generic;
using System.Linq;
using Common.Operations.DataTransferObjects;
using Common.Operations.DataTransferObjects.Tournament;
using Common.Operations.RequestAndResponse.Tournaments;
using CustomNetwork.Operations;
using UnityEngine;

/// <summary>
/// The tree view's brackets and their modules: fetches the tournament's brackets (and the fighters' appearances),
/// lays the modules the TournamentBuilder's tree gives into the stage grids, and keeps the bracket the user selected.
/// </summary>
public class BracketsAndModules : MonoBehaviour
{
    private const string motherModulePath = "GUI/ScreenElements/TournamentMidModule_Single";

    public List<TournamentBracketDTO> brackets;
    public Tournament_ModuleDisplay motherModule;
    public TournamentBracketDTO selectedBracket;

    private TournamentTreeView treeView;
    private readonly List<Tournament_ModuleDisplay> modules = new List<Tournament_ModuleDisplay>();

    // The single module prefabs hold their module class (the engine stand-in's Resources gives it from this map).
    static BracketsAndModules()
    {
        // A static constructor, so both prefab paths are mapped once, before the type is first
        // used.
        Resources.PrefabComponents[motherModulePath] = typeof(Tournament_Module_Single);
        Resources.PrefabComponents["GUI/ScreenElements/TournamentEndModule_Single"] = typeof(Tournament_Module_Single);
    }

    public void Init()
    {
        treeView = GetComponentInParent<TournamentTreeView>();
        // Init drops the previous tournament's brackets, selection and modules. The info button
        // stays hidden until a bracket is selected.
        brackets = null;
        selectedBracket = null;
        modules.Clear();
        treeView.infoButton.SetActive(false);
    }

    // Asked for again once the tree view knows its tournament (Init); before, there is nothing to fetch.
    public void FetchAppearances()
    {
        if (treeView == null || treeView.dto == null)
        {
            return;
        }
        ListTournamentBracketsOp.SendRequest(response =>
        {
            // Appearances are keyed by fighter id, so a fighter in several brackets keeps the one
            // from the last bracket listed. Passing true gives the first fighter's appearance and
            // false the second's.
            brackets = response.GetTournamentBrackets().ToList();
            Dictionary<long, FighterAppearanceDTO> appearances = new Dictionary<long, FighterAppearanceDTO>();
            foreach (TournamentBracketDTO bracket in brackets)
            {
                if (bracket.FirstFighterId.HasValue && bracket.FirstFighterAppearance != null)
                    appearances[bracket.FirstFighterId.Value] = bracket.GetAppearanceDTO(true);
                if (bracket.SecondFighterId.HasValue && bracket.SecondFighterAppearance != null)
                    appearances[bracket.SecondFighterId.Value] = bracket.GetAppearanceDTO(false);
            }
            treeView.ProvideAppearances(appearances);
        }, new ListTournamentBracketsRequest(null, treeView.dto.TournamentId), returnCode => OperationErrorHandler.SimpleMessageShowPopup(returnCode));
    }

    /// <summary>The modules of the whole tree, each in the stage grid of its stage; then the tree view finishes.</summary>
    public void GenerateModules(Tournament_ModuleData root)
    {
        // The root goes into stage grid 0. Each module handed to Subscribe is moved into the grid
        // of its own iteration.
        motherModule = NGUITools.AddChild(treeView.GetStageGridTransform(0).gameObject, (GameObject)Resources.Load(motherModulePath)).GetComponent<Tournament_ModuleDisplay>();
        motherModule.Init(root, 1f, Subscribe, null, false, true);

        // The view centres on the user's module at the highest tournament stage among those
        // subscribed so far. It is null when the user is in none.
        Tournament_ModuleDisplay userModule = modules.Where(module => module.data.userInvolved).OrderByDescending(module => module.data.bracketDTO.TournamentStage).FirstOrDefault();
        treeView.centeringTarget = userModule != null ? userModule.transform : null;
        treeView.ModuleGenerationComplete();
    }

    private void Subscribe(Tournament_ModuleDisplay module)
    {
        // Iteration counts from 1, so iteration 1 goes to grid 0 and iteration 3 to grid 2.
        module.transform.SetParent(treeView.GetStageGridTransform((int)module.iteration - 1), false);
        module.SetActions(Deselect, Select);
        treeView.ScrollListeners += module.ListenToScroll;
        modules.Add(module);
    }

    private void Deselect()
    {
        motherModule.HighlightTrail(0, true);
        selectedBracket = null;
        treeView.infoButton.SetActive(false);
    }

    private void Select(TournamentBracketDTO bracket)
    {
        selectedBracket = bracket;
        // Selecting null also hides the info button.
        treeView.infoButton.SetActive(bracket != null);
    }
}
