/// <summary>
/// The gym scene to show: the storage gym type id (GymTypeGSI key); NotDefined before a gym is chosen.
/// </summary>
public enum GymPrefabType : byte
{
    NotDefined = 0
}
