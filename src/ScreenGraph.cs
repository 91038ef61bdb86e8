/*
 * Finds a navigation path in a screen graph by depth-first search from the root node, and returns
 * the nodes in order from the root to the requested screen.
 */
using System.Collections.Generic;
using System.Linq;

public class ScreenGraph
{
    public ScreenGraph(MMAScreen_Type rootScreen)
    {
        RootScreenNode = new ScreenGraphNode(rootScreen);
    }

    public ScreenGraphNode RootScreenNode { get; private set; }

    private Stack<ScreenGraphNode> searchStack;
    public Stack<ScreenGraphNode> SearchStack
    {
        get
        {
            if (searchStack == null)
            {
                searchStack = new Stack<ScreenGraphNode>();
            }

            return searchStack;
        }
    }

    /// <summary>
    /// Reversing the stack gives root-first order. The result is empty when no node matches, since
    /// every pushed node gets popped again.
    /// </summary>
    public IEnumerable<ScreenGraphNode> GetPathFromRootNode(MMAScreen_Type endScreen)
    {
        searchComplete = false;
        SearchStack.Clear();

        GetPathFromNode(RootScreenNode, endScreen);

        return SearchStack.Reverse();
    }

    private bool searchComplete;

    /// <summary>
    /// On a match, the flag stops all further recursion and leaves the path on the stack. A node
    /// whose branches hold no match pops itself.
    /// </summary>
    private void GetPathFromNode(ScreenGraphNode searchNode, MMAScreen_Type endScreen)
    {
        if (searchComplete)
        {
            return;
        }

        if (searchNode != null)
        {
            SearchStack.Push(searchNode);
        }
        else
        {
            return;
        }

        if (searchNode.screenType == endScreen)
        {
            searchComplete = true;
            return;
        }

        foreach (var subBranch in searchNode.ScreenNavigateBranches)
        {
            GetPathFromNode(subBranch.targetNode, endScreen);
        }

        if (!searchComplete)
        {
            SearchStack.Pop();
        }
    }
}
