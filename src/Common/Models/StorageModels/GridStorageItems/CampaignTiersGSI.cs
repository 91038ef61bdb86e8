/*
 * Defines the campaign tiers grid: each row reads its name from column 0, and the grid is
 * byte-keyed under the CampaignTiers storage key.
 */
using Common.Types;
using Zadzen.Storage;

namespace Common.Models.StorageModels.GridStorageItems
{
    // A campaign tier: its league's name (the campaign opponents' association).
    public class CampaignTiersGRSI : GridRowStorageItem
    {
        [Data(Index = 0, Desc = "Name")]
        public string Name { get { return Get<string>(0); } }
    }

    public class CampaignTiersGSI : ByteStaticGSI<CampaignTiersGRSI>
    {
        public override byte GridKey
        {
            get { return (byte)StorageKeyType.CampaignTiers; }
        }
    }
}
