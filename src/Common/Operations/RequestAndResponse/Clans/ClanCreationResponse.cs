using Obravel.Operations.RequestAndResponse;
using Obravel.Operations.Types;
using Common.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse.Clans
{
    public class ClanCreationResponse : BaseResponse
    {}
}
