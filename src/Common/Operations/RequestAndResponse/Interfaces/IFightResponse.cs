/*
 * Exposes one fight as a byte-keyed dictionary of object values.
 */
using System.Collections.Generic;

namespace Common.Operations.RequestAndResponse.Interfaces
{
    public interface IFightResponse
    {
        Dictionary<byte, object> Fight { get; }
    }
}
