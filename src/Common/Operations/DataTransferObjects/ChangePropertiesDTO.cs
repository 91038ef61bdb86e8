/*
 * Describes a batch of changes sent in one message. Changed entities travel as lists of byte-keyed
 * dictionaries, removed entities as arrays of long ids, and the gym as two nullable byte values.
 * Every member is optional, so a sender fills only the groups that changed. The
 * ChangePropertiesDTOExt methods give typed views of the dictionary lists by converting each one
 * to its DTO type, while the id arrays and the two byte values are read directly.
 */
using System.Collections.Generic;
using Zadzen.Logger;
using Zadzen.Operations;
using Zadzen.Extentions;
using Zadzen.ByteParser;
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.Types;

namespace Common.Operations.DataTransferObjects
{
    public class ChangePropertiesDTO : BaseDTO
    {
        public ChangePropertiesDTO() { }
        
        /// <summary>
        /// The value is nullable, so "no gym type change" can be told apart from a gym type of 0.
        /// </summary>
        [DataMember(Code = (byte) 64, IsOptional = true)]
        public byte? AddedGymType { get; set; }

        /// <summary>
        /// Each dictionary-list member holds entries that one of the extension methods below
        /// converts back to its DTO type, for example ChangedFighters into FighterSimpleDTO.
        /// </summary>
        [DataMember (Code = (byte) 180, IsOptional = true)]
        public List<Dictionary<byte, object>> AddedRestingFighters { get; set; }
        
        [DataMember (Code = (byte) 161, IsOptional = true)]
        public List<Dictionary<byte, object>> ChangedCountableItems { get; set; }

        [DataMember (Code = (byte) 171, IsOptional = true)]
        public List<Dictionary<byte, object>> ChangedFighterGuestCoaches { get; set; }

        [DataMember (Code = (byte) 156, IsOptional = true)]
        public List<Dictionary<byte, object>> ChangedFighters { get; set; }

        [DataMember (Code = (byte) 143, IsOptional = true)]
        public List<Dictionary<byte, object>> ChangedFighterSkills { get; set; }
        
        [DataMember (Code = (byte) 185, IsOptional = true)]
        public List<Dictionary<byte, object>> ChangedFighterStatistics { get; set; }
        
        [DataMember (Code = (byte) 31, IsOptional = true)]
        public List<Dictionary<byte, object>> ChangedFighterTactics { get; set; }

        [DataMember (Code = (byte) 170, IsOptional = true)]
        public List<Dictionary<byte, object>> ChangedFighterTalents { get; set; }

        /// <summary>
        /// ChangedGym is a single nullable byte, not a list, so one message carries at most one gym
        /// value.
        /// </summary>
        [DataMember (Code = (byte) 65, IsOptional = true)]
        public byte? ChangedGym { get; set; }
        
        [DataMember (Code = (byte) 67, IsOptional = true)]
        public List<Dictionary<byte, object>> ChangedGymItems { get; set; }

        [DataMember (Code = (byte) 158, IsOptional = true)]
        public List<Dictionary<byte, object>> ChangedGymTrainers { get; set; }

        [DataMember (Code = (byte) 155, IsOptional = true)]
        public List<Dictionary<byte, object>> ChangedTrainings { get; set; }
        
        [DataMember (Code = (byte) 163, IsOptional = true)]
        public List<Dictionary<byte, object>> ChangedUserQuests { get; set; }

        /// <summary>
        /// Deletions carry only ids, as long arrays. Unlike the change lists, they have no typed
        /// accessor below and are read as they are.
        /// </summary>
        [DataMember(Code = (byte)160, IsOptional = true)]
        public long[] DeletedFighterIds { get; set; }

        [DataMember (Code = (byte) 66, IsOptional = true)]
        public long[] DeletedGymItemIds { get; set; } 
        
        [DataMember (Code = (byte) 159, IsOptional = true)]
        public long[] DeletedTrainingFighterIds { get; set; }
    }

	/// <summary>
	/// Each method only passes one list to ToDTOEnumerable, along with the DTO type that list
	/// holds.
	/// </summary>
	public static class ChangePropertiesDTOExt
	{
		public static IEnumerable<CountableItemDTO> GetChangedCountableItems (this ChangePropertiesDTO dto)
		{
			return dto.ChangedCountableItems.ToDTOEnumerable<CountableItemDTO>();
		}

		public static IEnumerable<FighterGuestCoachDTO> GetChangedFighterGuestCoaches (
			this ChangePropertiesDTO dto)
		{
			return dto.ChangedFighterGuestCoaches.ToDTOEnumerable<FighterGuestCoachDTO>();
		}

		public static IEnumerable<FighterSimpleDTO> GetChangedFighters (this ChangePropertiesDTO dto)
		{
			return dto.ChangedFighters.ToDTOEnumerable<FighterSimpleDTO>();
		}

		public static IEnumerable<FighterSkillFullDTO> GetChangedFighterSkills (this ChangePropertiesDTO dto)
		{
			return dto.ChangedFighterSkills.ToDTOEnumerable<FighterSkillFullDTO>();
		}

		public static IEnumerable<FighterResultStatisticDTO> GetChangedFighterStatistics (this ChangePropertiesDTO dto)
		{
			return dto.ChangedFighterStatistics.ToDTOEnumerable<FighterResultStatisticDTO>();
		}

		public static IEnumerable<FighterTacticDTO> GetChangedFighterTactics (this ChangePropertiesDTO dto)
		{
			return dto.ChangedFighterTactics.ToDTOEnumerable<FighterTacticDTO>();
		}

		public static IEnumerable<FighterTalentDTO> GetChangedFighterTalents (this ChangePropertiesDTO dto)
		{
			return dto.ChangedFighterTalents.ToDTOEnumerable<FighterTalentDTO>();
		}

		public static IEnumerable<GymItemDTO> GetChangedGymItems (this ChangePropertiesDTO dto)
		{
			return dto.ChangedGymItems.ToDTOEnumerable<GymItemDTO>();
		}

		public static IEnumerable<GymTrainerDTO> GetChangedGymTrainers (this ChangePropertiesDTO dto)
		{
			return dto.ChangedGymTrainers.ToDTOEnumerable<GymTrainerDTO>();
		}

		/// <summary>
		/// This method reads AddedRestingFighters (code 180), because the class has no member named
		/// ChangedRestingFighters. It is the only typed view of resting fighters.
		/// </summary>
		public static IEnumerable<RestingFighterDTO> GetChangedRestingFighters (this ChangePropertiesDTO dto)
		{
			return dto.AddedRestingFighters.ToDTOEnumerable<RestingFighterDTO>();
		}

		public static IEnumerable<TrainingDTO> GetChangedTrainings (this ChangePropertiesDTO dto)
		{
			return dto.ChangedTrainings.ToDTOEnumerable<TrainingDTO>();
		}

		public static IEnumerable<UserQuestDTO> GetChangedUserQuests (this ChangePropertiesDTO dto)
		{
			return dto.ChangedUserQuests.ToDTOEnumerable<UserQuestDTO>();
		}
	}
}
