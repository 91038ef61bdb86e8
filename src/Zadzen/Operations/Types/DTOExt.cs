/*
 * Turns BaseDTO objects into byte-keyed parameter dictionaries and back. ToDictionary walks the
 * members that MembersOf finds and passes each value through Travel, which nests DTOs and lists of
 * DTOs by calling ToDictionary again. ToDTO walks the same members and hands each stored value to
 * ValueConvert.To. The member lists are built once per concrete type and kept in a static cache
 * that all threads share under a lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Zadzen.Operations.DataTransferObjects;

namespace Zadzen.Operations.Types
{
    // Maps a DTO to and from Dictionary<byte, object> by its [DataMember] codes. Nested DTOs travel as
    // dictionaries, lists of DTOs as lists of dictionaries, enums as their numbers; an optional member that
    // is null is left out. Values read back are converted to the property's type.
    public static class DTOExt
    {
        /// <summary>
        /// Keyed by the runtime type, filled on first use and never cleared; the lists it holds are
        /// handed to callers and must not be changed.
        /// </summary>
        private static readonly Dictionary<Type, List<KeyValuePair<DataMember, PropertyInfo>>> Members =
            new Dictionary<Type, List<KeyValuePair<DataMember, PropertyInfo>>>();

        public static Dictionary<byte, object> ToDictionary(this BaseDTO dto)
        {
            if (dto == null)
            {
                return null;
            }
            Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
            foreach (KeyValuePair<DataMember, PropertyInfo> member in MembersOf(dto.GetType()))
            {
                object value = member.Value.GetValue(dto, null);
                // A null member that is not optional is still written, as a null value under its
                // code.
                if (value == null && member.Key.IsOptional)
                {
                    continue;
                }
                dictionary[member.Key.Code] = Travel(value);
            }
            return dictionary;
        }

        public static T ToDTO<T>(this Dictionary<byte, object> dictionary) where T : BaseDTO
        {
            if (dictionary == null)
            {
                return null;
            }
            // A DTO made only from arguments (most requests) is read back without running a constructor.
            T dto = typeof(T).GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? (T)Activator.CreateInstance(typeof(T), true)
                : (T)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(T));
            // Members missing from the dictionary, and get-only properties, keep what creation
            // left: constructor values, or all defaults when no parameterless constructor ran.
            foreach (KeyValuePair<DataMember, PropertyInfo> member in MembersOf(typeof(T)))
            {
                object value;
                if (dictionary.TryGetValue(member.Key.Code, out value) && member.Value.CanWrite)
                {
                    // A value that cannot be converted to the property's type makes
                    // ValueConvert.To throw, which aborts the whole read.
                    member.Value.SetValue(dto, ValueConvert.To(value, member.Value.PropertyType), null);
                }
            }
            return dto;
        }

        public static IEnumerable<T> ToDTOEnumerable<T>(this IEnumerable<Dictionary<byte, object>> dictionaries) where T : BaseDTO
        {
            if (dictionaries == null)
            {
                // Null input gives an empty sequence here, while ToDictionaryList gives null for
                // null input.
                return Enumerable.Empty<T>();
            }
            // ToList reads every dictionary now rather than lazily; a null dictionary becomes a
            // null entry.
            return dictionaries.Select(d => d.ToDTO<T>()).ToList();
        }

        public static List<Dictionary<byte, object>> ToDictionaryList<T>(this IEnumerable<T> dtos) where T : BaseDTO
        {
            if (dtos == null)
            {
                return null;
            }
            return dtos.Select(d => d.ToDictionary()).ToList();
        }

        private static object Travel(object value)
        {
            // Checked in order: a DTO nests as a dictionary, an enum becomes its number, and a
            // sequence of DTOs becomes a list of dictionaries; through covariance this includes a
            // List of a DTO subclass.
            if (value is BaseDTO)
            {
                return ((BaseDTO)value).ToDictionary();
            }
            if (value is Enum)
            {
                // For an enum backed by byte, the value 3 travels as the byte 3, not as an int.
                return Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()));
            }
            if (value is IEnumerable<BaseDTO>)
            {
                return ((IEnumerable<BaseDTO>)value).Select(d => d.ToDictionary()).ToList();
            }
            return value;
        }

        // The [DataMember] properties of a type and its bases (an override counts once, as declared lowest).
        private static List<KeyValuePair<DataMember, PropertyInfo>> MembersOf(Type type)
        {
            lock (Members)
            {
                List<KeyValuePair<DataMember, PropertyInfo>> members;
                if (Members.TryGetValue(type, out members))
                {
                    return members;
                }
                members = new List<KeyValuePair<DataMember, PropertyInfo>>();
                // Walking from the most derived type up, the first property seen with a code wins,
                // so a base property that reuses a code already taken lower down is dropped.
                HashSet<byte> codes = new HashSet<byte>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (PropertyInfo property in t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        DataMember attribute = (DataMember)Attribute.GetCustomAttribute(property, typeof(DataMember), false);
                        if (attribute != null && property.GetIndexParameters().Length == 0 && codes.Add(attribute.Code))
                        {
                            members.Add(new KeyValuePair<DataMember, PropertyInfo>(attribute, property));
                        }
                    }
                }
                Members[type] = members;
                return members;
            }
        }
    }
}
