/*
 * Converts a received value to a requested type by trying cases in a fixed order in To: null,
 * already the right type, enum, array, List, Dictionary, string rules, and finally
 * Convert.ChangeType. Arrays, lists and dictionaries recurse into To for each element, key and
 * value, and Items first turns the incoming value into an indexable list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace Zadzen.Operations.Types
{
    // Converts a value that travelled (operation parameter or storage column) to the type that reads it:
    // numbers between widths, enums from numbers or names, arrays/lists element by element (a string is split
    // at ';'), dictionaries key and value, and types with a string constructor (ItemIdCount "id,count").
    internal static class ValueConvert
    {
        public static object To(object value, Type type)
        {
            if (value == null)
            {
                // Null becomes the type's default for a non-nullable value type, so To(null,
                // typeof(int)) gives 0, and null for int? or any reference type.
                return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            }
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            // A value already of the target type is returned as is, with no copy.
            if (target.IsInstanceOfType(value))
            {
                return value;
            }
            if (target.IsEnum)
            {
                if (value is string)
                {
                    return Enum.Parse(target, (string)value, true);
                }
                // Numbers pass through the enum's underlying type first: a long 2 for an enum
                // backed by byte becomes the byte 2, then that enum value.
                return Enum.ToObject(target, Convert.ChangeType(value, Enum.GetUnderlyingType(target), CultureInfo.InvariantCulture));
            }
            if (target.IsArray)
            {
                // For example, the string "1;2;;3" read as int[] gives {1, 2, 3}: empty entries
                // are dropped and each piece goes through To.
                IList items = Items(value);
                Type elementType = target.GetElementType();
                Array array = Array.CreateInstance(elementType, items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    array.SetValue(To(items[i], elementType), i);
                }
                return array;
            }
            if (target.IsGenericType && target.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type elementType = target.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(target);
                foreach (object item in Items(value))
                {
                    list.Add(To(item, elementType));
                }
                return list;
            }
            if (target.IsGenericType && target.GetGenericTypeDefinition() == typeof(Dictionary<,>) && value is IDictionary)
            {
                Type[] args = target.GetGenericArguments();
                IDictionary dictionary = (IDictionary)Activator.CreateInstance(target);
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    dictionary[To(entry.Key, args[0])] = To(entry.Value, args[1]);
                }
                return dictionary;
            }
            if (value is string)
            {
                string text = (string)value;
                if (target == typeof(bool))
                {
                    // Only "1" and "true" in any case give true; any other text, such as "yes",
                    // gives false without an error.
                    return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase);
                }
                if (!target.IsPrimitive && target != typeof(decimal))
                {
                    ConstructorInfo constructor = target.GetConstructor(new[] { typeof(string) });
                    if (constructor != null)
                    {
                        return constructor.Invoke(new object[] { text });
                    }
                }
            }
            // Invariant culture makes "1.5" read as 1.5 whatever the device language; text that
            // does not parse throws.
            return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }

        private static IList Items(object value)
        {
            if (value is string)
            {
                return ((string)value).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            }
            if (value is IList)
            {
                return (IList)value;
            }
            List<object> items = new List<object>();
            // Any other value must be enumerable; a plain number here fails the cast.
            foreach (object item in (IEnumerable)value)
            {
                items.Add(item);
            }
            return items;
        }
    }
}
