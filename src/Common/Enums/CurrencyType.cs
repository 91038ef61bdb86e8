namespace Common.Enums
{
    // Currencies are countable items; their item ids (1000, 1002...) are the values.
    public enum CurrencyType : short
    {
    }
}
