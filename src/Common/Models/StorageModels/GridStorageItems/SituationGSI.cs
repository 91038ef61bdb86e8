using Common.Types;
using Zadzen.Storage;

namespace Common.Models.StorageModels.GridStorageItems
{
    // A fight situation (standing, clinch, ground...) and the moves its attacker and its target may use.
    public class SituationGRSI : GridRowStorageItem
    {
        [Data(Index = 0, Desc = "NameEN")]
        public string NameEN { get { return Get<string>(0); } }

        [Data(Index = 1, Desc = "SituationsAllowedMoveIds")]
        public byte[] SituationsAllowedMoveIds { get { return Get<byte[]>(1); } }

        [Data(Index = 2, Desc = "TargetsAllowedMoveIds")]
        public byte[] TargetsAllowedMoveIds { get { return Get<byte[]>(2); } }
    }

    public class SituationGSI : ByteStaticGSI<SituationGRSI>
    {
        public override byte GridKey
        {
            get { return (byte)StorageKeyType.Situations; }
        }
    }
}
