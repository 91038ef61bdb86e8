/*
 * Sends the user secret and language, with an optional device platform and token.
 */
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;
using UnityEngine;

namespace Common.Operations.RequestAndResponse
{

    public class UserInfoRequest : BaseRequest
    {
        public UserInfoRequest()
        {
        }

        /// <summary>
        /// DevicePlatform and DeviceToken are optional on the wire, while Language and Secret are
        /// required and must be supplied.
        /// </summary>
        public UserInfoRequest(string secret, byte language, byte devicePlatform, string deviceToken)
        {
            Secret = secret;
            Language = language;
            DevicePlatform = devicePlatform;
            DeviceToken = deviceToken;
        }

        [DataMember(Code = 191, IsOptional = true)]
        public byte DevicePlatform { get; set; }

        [DataMember(Code = 190, IsOptional = true)]
        public string DeviceToken { get; set; }

        [DataMember(Code = 192, IsOptional = false)]
        public byte Language { get; set; }

        [DataMember(Code = 221, IsOptional = false)]
        public string Secret { get; set; }
    }
}
