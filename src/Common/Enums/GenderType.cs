/*
 * Gender values, with Mixed as 0, which is the default of an unset field.
 */
namespace Common.Enums
{
    public enum GenderType
    {
        Mixed = 0,
        Male = 1,
        Female = 2
    }
}
