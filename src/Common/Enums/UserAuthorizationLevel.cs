/*
 * Serializable access levels, implicitly numbered from Normal at 0 through Developer at 3.
 */
using System;

namespace Common.Enums
{
    [Serializable]
    public enum UserAuthorizationLevel
    {
        Normal,
        Moderator,
        Admin,
        Developer
    }
}
