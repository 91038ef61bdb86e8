using System;

namespace Zadzen.Storage
{
    // Names the storage column (Index) that a grid row property reads, with its description.
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class Data : Attribute
    {
        public int Index { get; set; }

        public string Desc { get; set; }
    }
}
