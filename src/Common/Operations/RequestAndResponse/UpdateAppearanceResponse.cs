/*
 * Empty reply to an appearance update.
 */
using Zadzen.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class UpdateAppearanceResponse : BaseResponse
    {
        public UpdateAppearanceResponse()
        {
        }
    }
}
