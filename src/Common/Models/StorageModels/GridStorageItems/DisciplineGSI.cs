/*
 * Defines the disciplines grid: byte-keyed name rows stored under the Disciplines storage key.
 */
using Common.Types;
using Zadzen.Storage;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class DisciplineGSI : ByteStaticGSI<NameGRSI>
    {
        public override byte GridKey
        {
            get { return (byte)StorageKeyType.Disciplines; }
        }
    }
}
