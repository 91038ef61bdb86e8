using Common.Types;
using Zadzen.Storage;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class DisciplineGRSI : GridRowStorageItem
    {
        [Data(Index = 0, Desc = "Name")]
        public string Name { get { return GetLocalized(0); } }
    }

    public class DisciplineGSI : ByteStaticGSI<DisciplineGRSI>
    {
        public override byte GridKey
        {
            get { return (byte)StorageKeyType.Disciplines; }
        }
    }
}
