/*
 * Exposes fighters as a list of byte-keyed object dictionaries.
 */
using System.Collections.Generic;

namespace Common.Operations.RequestAndResponse.Interfaces
{
    public interface IFightersResponse
    {
        List<Dictionary<byte, object>> Fighters { get; }
    }
}
