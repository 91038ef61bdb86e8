/*
 * A user's progress on one quest: which quest, its status, a progress count and a completion
 * value. All four have private setters, so in this code only the constructor and Update change
 * them.
 */
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.Types;

namespace Common.Operations.DataTransferObjects
{
    public class UserQuestDTO : BaseDTO
    {
        public UserQuestDTO()
        {
        }

        public UserQuestDTO(
            short storageQuestId,
            byte questStatus,
            int progress,
            int completedAt)
        {
            StorageQuestId = storageQuestId;
            QuestStatus = questStatus;
            Progress = progress;
            CompletedAt = completedAt;
        }

        [DataMember(Code = (byte)162, IsOptional = true)]
        public int CompletedAt { get; private set; }

        [DataMember(Code = (byte)166)]
        public int Progress { get; private set; }

        [DataMember(Code = (byte)165)]
        public byte QuestStatus { get; private set; }

        [DataMember(Code = (byte)164)]
        public short StorageQuestId { get; private set; }

        /// <summary>
        /// Ids above 10000 count as quest items. For example, 10001 is an item, while 10000 and
        /// below are quests; IsStorageQuest always gives the opposite.
        /// </summary>
        public bool IsStorageQuestItem { get { return StorageQuestId > 10000; } }

        public bool IsStorageQuest { get { return !IsStorageQuestItem; } }

        /// <summary>
        /// Overwrites all four fields from another instance, so existing references to this object
        /// see the new values.
        /// </summary>
        public void Update(UserQuestDTO questDto)
        {
            StorageQuestId = questDto.StorageQuestId;
            QuestStatus = questDto.QuestStatus;
            Progress = questDto.Progress;
            CompletedAt = questDto.CompletedAt;
        }
    }
}
