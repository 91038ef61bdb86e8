/*
 * Defines the config grid: each row holds one float value, and the keys are ConfigTypes members,
 * converted by the three Parse overloads.
 */
using Common.Enums;
using Common.Types;
using Zadzen.Storage;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class ConfigGRSI : GridRowStorageItem
    {
        [Data(Index = 0, Desc = "Value")]
        public float Value { get { return Get<float>(0); } }
    }

    public class ConfigGSI : EnumKeyGSI<ConfigTypes, ConfigGRSI>
    {
        public override byte GridKey
        {
            get { return (byte)StorageKeyType.Configs; }
        }

        protected override byte[] Parse(ConfigTypes innerKey)
        {
            return new[] { (byte)innerKey };
        }

        /// <summary>
        /// Enum.Parse reads a member name or a number, and it throws on text it can't read.
        /// </summary>
        protected override ConfigTypes Parse(string innerKey)
        {
            return (ConfigTypes)System.Enum.Parse(typeof(ConfigTypes), innerKey);
        }

        protected override ConfigTypes Parse(long innerKey)
        {
            // The long is cut to its low byte, so 257 reads as key 1.
            return (ConfigTypes)(byte)innerKey;
        }
    }
}
