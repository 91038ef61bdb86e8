/*
 * Returns a user's profile: id, manager name, authorization level, optional name color,
 * nationality and login list. Logins are flattened into field-number dictionaries, and an
 * extension method decodes them back into LoginInfoDTO objects.
 */
using System.Collections.Generic;
using Common.Operations.DataTransferObjects.Clan;
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class UserInfoResponse : BaseResponse
    {
        public UserInfoResponse()
        {
        }

        /// <summary>
        /// FirstName and LastName are set to the fixed literals "f" and "l", whatever the
        /// arguments, so they are never null from this constructor. The logins are converted with
        /// ToDictionaryList, one dictionary per login.
        /// </summary>
        public UserInfoResponse(long id, string managerName, byte authorizationLevel, int? nameColor, IEnumerable<LoginInfoDTO> logins, byte nationalityId) {
            Id = id;
            FirstName = "f";
            LastName = "l";
            ManagerName = managerName;
            AuthorizationLevel = authorizationLevel;
            NameColor = nameColor;
            Logins = logins.ToDictionaryList();
            NatonalityId = nationalityId;
        }
        
        [DataMember(Code = 187, IsOptional = true)] 
        public string FirstName { get; private set; }

        [DataMember(Code = 225, IsOptional = false)] 
        public long Id { get; private set; }

        [DataMember(Code = 186, IsOptional = true)] 
        public string LastName { get; private set; }

        [DataMember(Code = 188, IsOptional = false)]
        public List<Dictionary<byte /*field number in the list*/, object /*field value*/>> Logins { get; private set; }

        [DataMember(Code = 69, IsOptional = true)]
        public string ManagerName { get; private set; }

        [DataMember(Code = 176, IsOptional = false)]
        public byte AuthorizationLevel { get; private set; }

        /// <summary>
        /// Nullable and optional, so a user with no name color has null here rather than 0.
        /// </summary>
        [DataMember(Code = 148, IsOptional = true)]
        public int? NameColor { get; private set; }

        [DataMember(Code = 134, IsOptional = false)]
        public byte NatonalityId { get; private set; }
    }

    public static class UserInfoResponseExt
    {
        /// <summary>
        /// Decodes the Logins list written by the constructor back into LoginInfoDTO objects.
        /// </summary>
        public static IEnumerable<LoginInfoDTO> GetLogins(this UserInfoResponse response)
        {
            return response.Logins.ToDTOEnumerable<LoginInfoDTO>();
        }
    }
}
