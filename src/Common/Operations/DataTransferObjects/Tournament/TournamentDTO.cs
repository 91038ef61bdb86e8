/*
 * Summary state of one tournament: its id, state, type and tier bytes, stage progress and winner,
 * with its entry requirements embedded as a byte-keyed dictionary. The full constructor copies
 * each argument into its matching property and flattens the TournamentRequirementsDTO into that
 * dictionary. Consumers get the requirements back by converting the dictionary.
 */
using System.Collections.Generic;
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.Types;

namespace Common.Operations.DataTransferObjects.Tournament
{
    public class TournamentDTO : BaseDTO
    {
        public TournamentDTO()
        {
        }

        /// <summary>
        /// NextStagePeriod and Winner are nullable and marked optional, so passing null leaves them
        /// empty. CurrentStage and TotalStages are shorts, for example stage 2 of 4.
        /// </summary>
        public TournamentDTO(TournamentRequirementsDTO requirements, long tournamentId, byte state, byte type, byte tier, short currentStage, int? nextStagePeriod, short totalStages, long? winner, int created, int changed)
        {
            Requirements = requirements.ToDictionary();
            TournamentId = tournamentId;
            State = state;
            Type = type;
            Tier = tier;
            CurrentStage = currentStage;
            NextStagePeriod = nextStagePeriod;
            TotalStages = totalStages;
            Winner = winner;
            Created = created;
            Changed = changed;
        }

        [DataMember(Code = 7)]
        public Dictionary<byte, object> Requirements
        {
            get;
            set;
        }

        [DataMember(Code = 2)]
        public long TournamentId 
        {
            get; 
            set;
        }

        [DataMember(Code = 3)]
        public byte State 
        {
            get;
            set;
        }

        [DataMember(Code = 4)]
        public byte Type
        {
            get;
            set;
        }

        [DataMember(Code = 5)]
        public byte Tier
        {
            get;
            set;
        }

        [DataMember(Code = 15)]
        public short CurrentStage
        {
            get;
            set;
        }

        [DataMember(Code = 16, IsOptional = true)]
        public int? NextStagePeriod
        {
            get;
            set;
        }

        [DataMember(Code = 17)]
        public short TotalStages
        {
            get;
            set;
        }

        [DataMember(Code = 6, IsOptional = true)]
        public long? Winner
        {
            get;
            set;
        }


        [DataMember(Code = 13)]
        public int Created
        {
            get;
            set;
        }

        /// <summary>
        /// Created and Changed use codes 13 and 14 here, while TournamentBracketDTO uses 36 and 37,
        /// so the same property name does not mean the same code across classes.
        /// </summary>
        [DataMember(Code = 14)]
        public int Changed
        {
            get;
            set;
        }
    }
}
