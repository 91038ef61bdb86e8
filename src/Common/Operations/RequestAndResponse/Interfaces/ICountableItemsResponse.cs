/*
 * Exposes countable items as a list of byte-keyed object dictionaries.
 */
using System.Collections.Generic;

namespace Common.Operations.RequestAndResponse.Interfaces
{
    public interface ICountableItemsResponse
    {
        List<Dictionary<byte, object>> CountableItems { get; }
    }
}
