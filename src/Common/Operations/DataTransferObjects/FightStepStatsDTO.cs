/*
 * Holds one fighter's state after a fight step: its side, its situation, health and energy, and
 * its initiative, submission and daze flags. FightStepDTO stores a list of these as dictionaries,
 * and its GetStats extension rebuilds them.
 */
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.Types;

namespace Common.Operations.DataTransferObjects
{
    // One fighter's state after a fight step (red = the challenger).
    public class FightStepStatsDTO : BaseDTO
    {
        public FightStepStatsDTO() { }

        /// <summary>
        /// All eight values are set only here, because the setters are private. The parameterless
        /// constructor leaves every member at its default.
        /// </summary>
        public FightStepStatsDTO(bool isRed, byte situationId, float health, int energy, bool initiative, bool submission, byte submissionLevel, bool inDaze)
        {
            IsRed = isRed;
            SituationId = situationId;
            Health = health;
            Energy = energy;
            Initiative = initiative;
            Submission = submission;
            SubmissionLevel = submissionLevel;
            InDaze = inDaze;
        }

        [DataMember(Code = (byte)63, IsOptional = false)]
        public bool IsRed { get; private set; }

        [DataMember(Code = (byte)45, IsOptional = false)]
        public byte SituationId { get; private set; }

        [DataMember(Code = (byte)125, IsOptional = false)]
        public float Health { get; private set; }

        [DataMember(Code = (byte)42, IsOptional = false)]
        public int Energy { get; private set; }

        [DataMember(Code = (byte)41, IsOptional = false)]
        public bool Initiative { get; private set; }

        [DataMember(Code = (byte)44, IsOptional = false)]
        public bool Submission { get; private set; }

        /// <summary>
        /// SubmissionLevel is stored separately from the Submission flag, and nothing here ties the
        /// two together.
        /// </summary>
        [DataMember(Code = (byte)43, IsOptional = false)]
        public byte SubmissionLevel { get; private set; }

        [DataMember(Code = (byte)54, IsOptional = false)]
        public bool InDaze { get; private set; }
    }
}
