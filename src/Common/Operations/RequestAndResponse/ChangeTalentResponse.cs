using Obravel.Operations.RequestAndResponse;
using Obravel.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class ChangeTalentResponse : BaseResponse
    {
        

        public ChangeTalentResponse()
        {
        }

    }
}
