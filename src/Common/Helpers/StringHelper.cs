/*
 * String extensions that check text against the CurseWordGSI word list and mask matches. Matching
 * is ordinal and ignores case. FilterBadWords folds over the list, passing each word's result to
 * the next replacement through the custom Replace overload.
 */
using Common.Models.StorageModels.GridStorageItems;
using Zadzen.Storage;
using System;
using System.Linq;
using System.Text;

namespace Common.Helpers
{
    public static class StringHelper
    {
        public static bool ContainsBadWords(this string str)
        {
            // Any occurrence counts, including one inside a longer word.
            return Storage.GetGrid<CurseWordGSI>().Values.Any(
                row => str.IndexOf(row.Value.Word, StringComparison.OrdinalIgnoreCase) != -1);

        }

        public static string FilterBadWords(this string str)
        {
            // Every match becomes five asterisks whatever its length, so masking can change the
            // string's length.
            return Storage.GetGrid<CurseWordGSI>().Values.Aggregate(
                str,  
                (current, row) => current.Replace(row.Value.Word, "*****", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// A null newValue removes matches, because appending a null string adds nothing. When
        /// nothing matches, the original instance is returned.
        /// </summary>
        public static string Replace(this string str, string oldValue, string newValue,
            StringComparison comparison)
        {
            if (oldValue == null)
                throw new ArgumentNullException("oldValue");

            if (oldValue.Length == 0)
                throw new ArgumentException("String cannot be of zero length.", "oldValue");

            StringBuilder sb = null;

            var previousIndex = 0;
            var index = str.IndexOf(oldValue, comparison);
            while (index != -1)
            {
                if (sb == null)
                    sb = new StringBuilder(str.Length + (newValue == null ? 0 : Math.Max(0, 5 * (newValue.Length - oldValue.Length))));

                sb.Append(str, previousIndex, index - previousIndex);
                sb.Append(newValue);
                // The search resumes after the match, so matches never overlap: "aaa" with "aa"
                // replaced yields one replacement plus "a".
                index += oldValue.Length;

                previousIndex = index;
                index = str.IndexOf(oldValue, index, comparison);
            }

            // Since oldValue is non-empty, any match leaves previousIndex above 0, so this returns
            // early only when nothing matched.
            if (previousIndex == 0 || sb == null)
                return str;

            sb.Append(str, previousIndex, str.Length - previousIndex);

            return sb.ToString();
        }
    }
}
