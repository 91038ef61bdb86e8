/*
 * Defines the byte-keyed fighter-level grid: each row carries the level in column 0 and its
 * skill-point cap in column 1, which FighterSkillHelper compares against.
 */
using Common.Types;
using Zadzen.Storage;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class FighterLevelGRSI : GridRowStorageItem
    {
        [Data(Index = 0, Desc = "Level")]
        public byte Level { get { return Get<byte>(0); } }

        // The skill points that complete this level.
        [Data(Index = 1, Desc = "SkillPoints")]
        public int SkillPoints { get { return Get<int>(1); } }
    }

    public class FighterLevelGSI : ByteStaticGSI<FighterLevelGRSI>
    {
        public override byte GridKey
        {
            get { return (byte)StorageKeyType.FighterLevels; }
        }
    }
}
