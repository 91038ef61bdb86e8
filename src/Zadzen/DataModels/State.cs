namespace Zadzen.DataModels
{
    // The state of a grid item.
    public enum State
    {
        normal,
        selected,
        limited,
        inactive
    }
}
