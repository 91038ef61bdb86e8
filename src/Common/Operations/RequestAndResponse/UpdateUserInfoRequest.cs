/*
 * Asks to rename the manager, the gym, or both; each name is optional and sent only when given.
 */
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;
using Zadzen.Common.Unity3d;


namespace Common.Operations.RequestAndResponse
{
    public class UpdateUserInfoRequest : BaseRequest
    {
        public UpdateUserInfoRequest() { }

        /// <summary>
        /// Null or empty names are skipped, leaving that property null, so passing "" does not
        /// clear a name; for example ("Bob", "") sets only ManagerName.
        /// </summary>
        public UpdateUserInfoRequest(string managerName = null, string gymName = null)
        {
            if (!string.IsNullOrEmpty(managerName))
            {
                ManagerName = managerName;
            }
            if (!string.IsNullOrEmpty(gymName))
            {
                GymName = gymName;
            }
        }

        [DataMember(Code = 83, IsOptional = true)]
        public string GymName { get; private set; }

        [DataMember(Code = 69, IsOptional = true)]
        public string ManagerName { get; private set; }
    }
}
