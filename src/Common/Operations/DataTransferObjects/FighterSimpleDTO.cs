/*
 * Carries a fighter's id and recruitment flag, which are set only through the constructor. It also
 * carries optional, publicly settable members: nested info, maxima, association and the fight
 * record. Info is read back as a FighterInfoDTO by FighterSimpleDTOExt.FighterInfo, and the record
 * counts feed that class's record strings.
 */
using System.Collections.Generic;
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.Types;

namespace Common.Operations.DataTransferObjects
{
    public class FighterSimpleDTO : BaseDTO
    {
        public FighterSimpleDTO()
        {
        }

        /// <summary>
        /// Only Id and IsRecruited are set here. Every optional member keeps its default of 0 or
        /// null until it is assigned.
        /// </summary>
        public FighterSimpleDTO(long id, bool isRecruited)
        {
            Id = id;
            IsRecruited = isRecruited;
        }

        [DataMember(Code = (byte)79)]
        public long Id { get; private set; }

        [DataMember(Code = (byte)123)]
        public bool IsRecruited { get; private set; }

        // The fight members: the fighter's person (FighterInfoDTO), fight stats, gym and professional record.
        [DataMember(Code = (byte)139, IsOptional = true)]
        public Dictionary<byte, object> Info { get; set; }

        [DataMember(Code = (byte)92, IsOptional = true)]
        public int MaxHealth { get; set; }

        [DataMember(Code = (byte)91, IsOptional = true)]
        public int MaxEnergy { get; set; }

        [DataMember(Code = (byte)103, IsOptional = true)]
        public int Skills { get; set; }

        [DataMember(Code = (byte)83, IsOptional = true)]
        public string Association { get; set; }

        /// <summary>
        /// WinsCount, LossesCount and DrawsCount make up the "wins-losses-draws" record. The three
        /// counts below count wins by method: KO, points and submissions.
        /// </summary>
        [DataMember(Code = (byte)102, IsOptional = true)]
        public int WinsCount { get; set; }

        [DataMember(Code = (byte)101, IsOptional = true)]
        public int LossesCount { get; set; }

        [DataMember(Code = (byte)100, IsOptional = true)]
        public int DrawsCount { get; set; }

        [DataMember(Code = (byte)99, IsOptional = true)]
        public int KOWinsCount { get; set; }

        [DataMember(Code = (byte)98, IsOptional = true)]
        public int PointsWinsCount { get; set; }

        [DataMember(Code = (byte)97, IsOptional = true)]
        public int SubmissionsWinsCount { get; set; }
    }
}
