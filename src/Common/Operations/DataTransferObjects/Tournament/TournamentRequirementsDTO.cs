/*
 * Entry requirements for a tournament: prestige, skill level, rating, weight, region, age and
 * gender values plus a change value, each under its own DataMember code. TournamentDTO embeds an
 * instance of this class as a dictionary through its constructor.
 */
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.Types;

namespace Common.Operations.DataTransferObjects.Tournament
{
    public class TournamentRequirementsDTO : BaseDTO
    {
        public TournamentRequirementsDTO()
        {
        }

        /// <summary>
        /// Copies each argument into its matching property. All nine properties are non-nullable,
        /// so an instance always holds a value for every requirement.
        /// </summary>
        public TournamentRequirementsDTO(long tournamentId, int prestige, int skillLevel, double rating, byte weight, short region, byte age, byte gender, int changed)
        {
            TournamentId = tournamentId;
            Prestige = prestige;
            SkillLevel = skillLevel;
            Rating = rating;
            Weight = weight;
            Region = region;
            Age = age;
            Gender = gender;
            Changed = changed;
        }

        [DataMember(Code = 2)]
        public long TournamentId
        {
            get;
            set;
        }

        [DataMember(Code = 39)]
        public int Prestige
        {
            get;
            set;
        }

        [DataMember(Code = 40)]
        public int SkillLevel
        {
            get;
            set;
        }

        /// <summary>
        /// Rating is the only floating-point requirement. The others are integer types of differing
        /// widths; for example, Weight and Age are bytes, limited to 0–255.
        /// </summary>
        [DataMember(Code = 41)]
        public double Rating
        {
            get;
            set;
        }

        [DataMember(Code = 42)]
        public byte Weight
        {
            get;
            set;
        }

        [DataMember(Code = 43)]
        public short Region
        {
            get;
            set;
        }

        [DataMember(Code = 44)]
        public byte Age
        {
            get;
            set;
        }

        [DataMember(Code = 45)]
        public byte Gender
        {
            get;
            set;
        }

        [DataMember(Code = 46)]
        public int Changed
        {
            get;
            set;
        }
    }
}
