using System.Collections.Generic;
using System.Linq;
using Common.Types;
using Zadzen.Storage;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class SkillGRSI : GridRowStorageItem
    {
        [Data(Index = 0, Desc = "IsFightSkill")]
        public bool IsFightSkill { get { return Get<bool>(0); } }

        [Data(Index = 1, Desc = "ShortName")]
        public string ShortName { get { return GetLocalized(1); } }

        // Bit flags of the fighter types the skill is for (0: all).
        [Data(Index = 2, Desc = "Types")]
        public byte Types { get { return Get<byte>(2); } }
    }

    public class SkillGSI : ByteStaticGSI<SkillGRSI>
    {
        public override byte GridKey
        {
            get { return (byte)StorageKeyType.Skills; }
        }

        // The ids of the skills that count towards the fight skills total.
        public IEnumerable<byte> FightSkills()
        {
            return Values.Where(s => s.Value.IsFightSkill).Select(s => s.Key);
        }
    }
}
