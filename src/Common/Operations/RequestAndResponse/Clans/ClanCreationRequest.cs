/*
 * Request to create a clan with the given name. Its only constructor takes that name, so a name
 * argument is needed to build one.
 */
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;
using Common.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse.Clans
{
    public class ClanCreationRequest : BaseRequest
    {
        public ClanCreationRequest(string clanName)
        {
            ClanName = clanName;
        }

        [DataMember(Code = (byte)5, IsOptional = false)]
        public string ClanName { get; set; }
    }
}
