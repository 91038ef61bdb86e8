using System;

/// <summary>
/// Groups of a screen's widgets, serialized together.
/// </summary>
public class UIElements
{
    /// <summary>The widgets of a skills block: the total of the skill points.</summary>
    [Serializable]
    public class Skills
    {
        public UILabel TotalSkillPointsLabel;
    }
}
