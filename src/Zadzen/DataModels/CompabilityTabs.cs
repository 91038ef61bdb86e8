namespace Zadzen.DataModels
{
    /// <summary>
    /// How well a training screen element goes with the current selection: the element's compability item and its
    /// state, lower is better (the training screen that would set it is not in these files, so every state is 0).
    /// </summary>
    public class CompabilityTabs
    {
        public class CompabilityItem
        {
            private int state;

            public int GetCompabilityState()
            {
                return state;
            }
        }

        private readonly CompabilityItem myItem = new CompabilityItem();

        public CompabilityItem GetMyCompabilityItem()
        {
            return myItem;
        }
    }
}
