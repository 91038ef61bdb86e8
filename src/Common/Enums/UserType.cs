/*
 * User kinds: Real is the 0 default and Fake is 1.
 */
namespace Common.Enums
{
    public enum UserType
    {
        Real,
        Fake
    }
}
