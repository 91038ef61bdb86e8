using System.Collections.Generic;

/// <summary>
/// A screen in the graph of screens (ScreenGraph): the screens its buttons navigate to.
/// </summary>
public class ScreenGraphNode
{
    public MMAScreen_Type screenType;
    public List<ScreenNavigateBranch> ScreenNavigateBranches = new List<ScreenNavigateBranch>();

    public ScreenGraphNode(MMAScreen_Type screenType)
    {
        this.screenType = screenType;
    }
}

public class ScreenNavigateBranch
{
    public ScreenGraphNode targetNode;

    public ScreenNavigateBranch(ScreenGraphNode targetNode)
    {
        this.targetNode = targetNode;
    }
}
