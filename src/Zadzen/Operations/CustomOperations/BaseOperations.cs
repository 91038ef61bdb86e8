/*
 * Subclasses register operation objects with Add, keyed by their concrete type, and call
 * ValidateOperations to check the codes against OperationCodes. Callers then fetch an operation by
 * its type with Get.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zadzen.Operations.CustomOperations
{
    /// <summary>A registry of operations: each is added once, and every code must be one the game knows.</summary>
    public abstract class BaseOperations
    {
        private readonly Dictionary<Type, BaseOperation> operations = new Dictionary<Type, BaseOperation>();

        protected abstract IEnumerable<byte> OperationCodes { get; }

        protected void Add(BaseOperation operation)
        {
            // Dictionary.Add throws if the same concrete type is added twice.
            operations.Add(operation.GetType(), operation);
        }

        protected void ValidateOperations()
        {
            var known = new HashSet<byte>(OperationCodes);
            foreach (var group in operations.Values.GroupBy(operation => operation.Code))
            {
                // Fails when a code is missing from OperationCodes or is shared by two types, e.g.
                // two classes both built with code 5.
                if (!known.Contains(group.Key) || group.Count() > 1)
                {
                    throw new InvalidOperationException("Operation code " + group.Key + " is unknown or registered twice: " + string.Join(", ", group.Select(o => o.GetType().Name).ToArray()));
                }
            }
        }

        public T Get<T>() where T : BaseOperation
        {
            // Throws KeyNotFoundException for a type that was never added.
            return (T)operations[typeof(T)];
        }
    }
}
