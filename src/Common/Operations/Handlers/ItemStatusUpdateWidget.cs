namespace Common.Operations.Handlers
{
    /// <summary>
    /// A gym item's status: the time left of the training that uses it, or "ready to collect".
    /// </summary>
    public class ItemStatusUpdateWidget : StatusUpdateWidgetBase
    {
        private long itemId;

        public void Init(long _itemId)
        {
            itemId = _itemId;
            Init();
        }

        public override void UpdateTimers()
        {
            timeTilTrainingFinished = Singleton<Assets.Scripts.Helper.TrainingHelper>.Instance.GetTimeToItemFinish(itemId);
        }

        protected override Status UpdateStatus()
        {
            GymBoughtItem item = Singleton<GymManager>.Instance.Gym.GetBoughtItem(itemId);
            if (item != null && item.InUse)
            {
                return timeTilTrainingFinished <= 0 ? Status.READYTOCOLLECT : Status.TRAININGLEFT;
            }
            return Status.HIDDEN;
        }
    }
}
