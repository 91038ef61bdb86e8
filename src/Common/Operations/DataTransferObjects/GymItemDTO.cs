/*
 * Identifies one gym item by its own id and by its storage item id. ServerChanges passes these to
 * Gym.UpdateOrAddItem one by one.
 */
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.Types;

namespace Common.Operations.DataTransferObjects
{
    public class GymItemDTO : BaseDTO
    {
        public GymItemDTO()
        {
        }

        public GymItemDTO(long id, short storageItemId)
        {
            Id = id;
            StorageItemId = storageItemId;
        }

        [DataMember(Code = (byte)79)]
        public long Id { get; private set; }

        [DataMember(Code = (byte)169)]
        public short StorageItemId { get; private set; }
    }
}
