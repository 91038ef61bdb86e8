/*
 * Defines trainers, keyed by short. Each TrainerGRSI reads by column its skill targets, training
 * points, localized name, discipline, tier, price, fee, added duration, training type ids and
 * coach flag. Its helpers total the gold or the tokens in any ItemIdCount price passed to them.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Types;
using Zadzen.Storage;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class TrainerGRSI : GridRowStorageItem
    {
        // Skill id -> the skill value the trainer trains up to.
        [Data(Index = 0, Desc = "TrainingSkillIdPoint")]
        public Dictionary<byte, short> TrainingSkillIdPoint { get { return Get<Dictionary<byte, short>>(0); } }

        [Data(Index = 1, Desc = "TrainingPoints")]
        public int TrainingPoints { get { return Get<int>(1); } }

        [Data(Index = 2, Desc = "Name")]
        public string Name { get { return GetLocalized(2); } }

        [Data(Index = 3, Desc = "DisciplineId")]
        public byte DisciplineId { get { return Get<byte>(3); } }

        [Data(Index = 4, Desc = "Tier")]
        public byte Tier { get { return Get<byte>(4); } }

        [Data(Index = 5, Desc = "Price")]
        public ItemIdCount[] Price { get { return Get<ItemIdCount[]>(5); } }

        [Data(Index = 6, Desc = "TrainingFee")]
        public ItemIdCount[] TrainingFee { get { return Get<ItemIdCount[]>(6); } }

        [Data(Index = 7, Desc = "AddDurationInMinutes")]
        public short AddDurationInMinutes { get { return Get<short>(7); } }

        /// <summary>
        /// A null column value comes back as an empty array, so callers can loop over it without a
        /// null check.
        /// </summary>
        [Data(Index = 8, Desc = "TrainingTypeIds")]
        public byte[] TrainingTypeIds { get { return Get<byte[]>(8) ?? new byte[0]; } }

        [Data(Index = 9, Desc = "Coach")]
        public bool Coach { get { return Get<bool>(9); } }

        public bool IsCoach()
        {
            return Coach;
        }

        // The gold and the tokens of a price (the trainer's Price or TrainingFee).
        public int GetGold(ItemIdCount[] price)
        {
            // Sums every entry whose ItemId is UserInfo.GoldId, so repeated gold entries add up.
            // For example, { gold×100, gold×50, other×3 } gives 150. A null price, or one without
            // gold, gives 0. Neither helper reads the row's own columns.
            return price == null ? 0 : price.Where(p => p.ItemId == UserInfo.GoldId).Sum(p => p.Count);
        }

        public int GetTokens(ItemIdCount[] price)
        {
            // Sums the same way as GetGold, but matches UserInfo.TokensId.
            return price == null ? 0 : price.Where(p => p.ItemId == UserInfo.TokensId).Sum(p => p.Count);
        }
    }

    public class TrainerGSI : ShortKeyGSI<TrainerGRSI>
    {
        public override byte GridKey
        {
            get { return (byte)StorageKeyType.Trainers; }
        }
    }
}
