/*
 * A bracket display for single fighters with its own end and mid module prefab paths. After the
 * base setup, each side that has a fighter id gets that fighter's name and face icon from
 * IconManager; the first side is passed as true and the second as false. A side without an id is
 * not touched here.
 */
using Common.Operations.DataTransferObjects.Tournament;
using UnityEngine;
using UnityEngine.UI;
using Debug = Common.Debug.Debug;

public class Tournament_Module_Single : Tournament_ModuleDisplay {
    protected override string endModulePath => "GUI/ScreenElements/TournamentEndModule_Single";
    protected override string midModulePath => "GUI/ScreenElements/TournamentMidModule_Single";

    public override void SetupDisplay() {
        base.SetupDisplay();
        if (data.bracketDTO.FirstFighterId.HasValue) {
            visuals.SetNameString(true,data.bracketDTO.FirstFighterName);
        }

        if (data.bracketDTO.SecondFighterId.HasValue) {
            visuals.SetNameString(false,data.bracketDTO.SecondFighterName);
        }

        if (data.bracketDTO.FirstFighterId.HasValue) {
            visuals.SetPortraitTexture(true, Singleton<IconManager>.Instance.GetIcon(IconType.FighterFace,data.bracketDTO.FirstFighterId.Value));
        }

        if (data.bracketDTO.SecondFighterId.HasValue) {
            visuals.SetPortraitTexture(false, Singleton<IconManager>.Instance.GetIcon(IconType.FighterFace, data.bracketDTO.SecondFighterId.Value));
        }
    }
}
