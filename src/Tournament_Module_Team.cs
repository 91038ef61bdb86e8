/*
 * A bracket display for teams with its own end and mid module prefab paths. Each side that has a
 * fighter id shows its manager's gym name. Unlike the single version, SetupDisplay does not call
 * the base setup.
 */
using Common.Operations.DataTransferObjects.Tournament;
using UnityEngine;
using UnityEngine.UI;
using Debug = Common.Debug.Debug;


public class Tournament_Module_Team : Tournament_ModuleDisplay {
    protected override string endModulePath => "GUI/ScreenElements/TournamentEndModule_Team";
    protected override string midModulePath => "GUI/ScreenElements/TournamentMidModule_Team";

    public override void SetupDisplay() {
        if (data.bracketDTO.FirstFighterId.HasValue) {
            visuals.SetNameString(true, data.bracketDTO.FirstManagerGymName);
        }

        if (data.bracketDTO.SecondFighterId.HasValue) {
            visuals.SetNameString(false, data.bracketDTO.SecondManagerGymName);
        }
    }
}
