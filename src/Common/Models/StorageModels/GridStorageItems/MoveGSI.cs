/*
 * Defines the byte-keyed Moves grid. Each MoveGRSI row gives a raw English name, a duration, a
 * group id and an Executable flag. For each of three outcomes (success, miss and block) a row also
 * gives one situation id for the attacker and one for the defender.
 */
using Common.Types;
using Zadzen.Storage;

namespace Common.Models.StorageModels.GridStorageItems
{
    // A fight move: its name (the animation key part), duration, group, and the situations it leads to.
    public class MoveGRSI : GridRowStorageItem
    {
        /// <summary>
        /// Read with Get&lt;string&gt; and not GetLocalized, so it returns the column's raw text
        /// whatever the language.
        /// </summary>
        [Data(Index = 0, Desc = "NameEN")]
        public string NameEN { get { return Get<string>(0); } }

        [Data(Index = 1, Desc = "MoveDuration")]
        public float MoveDuration { get { return Get<float>(1); } }

        [Data(Index = 2, Desc = "MoveGroupId")]
        public byte MoveGroupId { get { return Get<byte>(2); } }

        [Data(Index = 3, Desc = "Executable")]
        public bool Executable { get { return Get<bool>(3); } }

        /// <summary>
        /// Columns 4 to 9 come in attacker/defender pairs, one pair per outcome: 4–5 success, 6–7
        /// miss, 8–9 block. Keep each pair together when columns move.
        /// </summary>
        [Data(Index = 4, Desc = "SituationChangeSuccessAttackerId")]
        public byte SituationChangeSuccessAttackerId { get { return Get<byte>(4); } }

        [Data(Index = 5, Desc = "SituationChangeSuccessDefenderId")]
        public byte SituationChangeSuccessDefenderId { get { return Get<byte>(5); } }

        [Data(Index = 6, Desc = "SituationChangeMissAttackerId")]
        public byte SituationChangeMissAttackerId { get { return Get<byte>(6); } }

        [Data(Index = 7, Desc = "SituationChangeMissDefenderId")]
        public byte SituationChangeMissDefenderId { get { return Get<byte>(7); } }

        [Data(Index = 8, Desc = "SituationChangeBlockAttackerId")]
        public byte SituationChangeBlockAttackerId { get { return Get<byte>(8); } }

        [Data(Index = 9, Desc = "SituationChangeBlockDefenderId")]
        public byte SituationChangeBlockDefenderId { get { return Get<byte>(9); } }
    }

    public class MoveGSI : ByteStaticGSI<MoveGRSI>
    {
        public override byte GridKey
        {
            get { return (byte)StorageKeyType.Moves; }
        }
    }
}
