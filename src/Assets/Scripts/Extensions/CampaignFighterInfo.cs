using Assets.Scripts.User;
using Common.Operations.DataTransferObjects;

namespace Assets.Scripts.Extensions
{
    // A campaign opponent: a fighter of a campaign tier (CampaignTiersGSI).
    public class CampaignFighterInfo : FighterInfo
    {
        public CampaignFighterInfo(FighterSimpleDTO fighterSimpleDTO, byte tierID) : base(fighterSimpleDTO)
        {
            this.tierID = tierID;
        }

        public byte tierID;
    }
}
