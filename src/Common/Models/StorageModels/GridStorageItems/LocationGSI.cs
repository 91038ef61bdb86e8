/*
 * Holds location names keyed by byte; GymTypeGRSI resolves its LocationId here.
 */
using Common.Types;
using Zadzen.Storage;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class LocationGSI : ByteStaticGSI<NameGRSI>
    {
        public override byte GridKey
        {
            get { return (byte)StorageKeyType.Locations; }
        }
    }
}
