/*
 * A node of a bracket tree. It holds one match's DTO, two child nodes and an order number. The
 * constructor leaves userInvolved false.
 */
using Common.Operations.DataTransferObjects.Tournament;
using UnityEngine.UI;

public class Tournament_ModuleData {
    public TournamentBracketDTO bracketDTO;
    public Tournament_ModuleData firstChild;
    public Tournament_ModuleData secondChild;
    public bool userInvolved;
    public int orderNumber;

    public Tournament_ModuleData(TournamentBracketDTO b, Tournament_ModuleData f, Tournament_ModuleData s,int o) {
        bracketDTO = b;
        firstChild = f;
        secondChild = s;
        orderNumber = o;
    }
}
