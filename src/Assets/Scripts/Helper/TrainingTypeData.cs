namespace Assets.Scripts.Helper
{
    /// <summary>
    /// A training type a trainer offers: its id, name and length.
    /// </summary>
    public class TrainingTypeData
    {
        public TrainingTypeData(byte id, string name, short durationInMinutes)
        {
            Id = id;
            Name = name;
            DurationInMinutes = durationInMinutes;
        }

        public byte Id { get; private set; }
        public string Name { get; private set; }
        public short DurationInMinutes { get; private set; }
    }
}
