using System;

namespace Zadzen.Operations.Types
{
    // Marks a DTO property that travels in the operation parameters (Dictionary<byte, object>) under Code.
    [AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    public class DataMember : Attribute
    {
        public byte Code { get; set; }

        // An optional member that is null is left out of the dictionary.
        public bool IsOptional { get; set; }
    }
}
