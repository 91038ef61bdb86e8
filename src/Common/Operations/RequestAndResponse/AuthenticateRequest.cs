/*
 * Authentication request carrying the application id and version, a secret, the user id, client
 * authentication parameters and the client's time value. Only ApplicationVersion is marked
 * non-optional; every other field may be omitted. The constructor fills six fields and leaves
 * ClientAuthenticationData, ClientAuthenticationType, StorageVersion and VersionHash for callers
 * to set.
 */
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class AuthenticateRequest : BaseRequest
    {
        public AuthenticateRequest()
        {
        }

        /// <summary>
        /// authParams goes into ClientAuthenticationParams. ClientTime uses code 10, the same code
        /// AuthenticateResponse uses for its ClientTime.
        /// </summary>
        public AuthenticateRequest(string applicationId, string applicationVersion, string secret, string userId, string authParams, int clientTime)
        {
            ApplicationId = applicationId;
            ApplicationVersion = applicationVersion;
            Secret = secret;
            UserId = userId;
            ClientAuthenticationParams = authParams;
            ClientTime = clientTime;
        }



        [DataMember(Code=(byte)224, IsOptional=true)]
        public string ApplicationId
        {
            get;
            set;
        }

        [DataMember(Code=(byte)220, IsOptional=false)]
        public string ApplicationVersion
        {
            get;
            set;
        }

        /// <summary>
        /// Typed as object, so the caller decides the shape of this payload.
        /// </summary>
        [DataMember(Code=(byte)214, IsOptional=true)]
        public object ClientAuthenticationData
        {
            get;
            set;
        }

        [DataMember(Code=(byte)216, IsOptional=true)]
        public string ClientAuthenticationParams
        {
            get;
            set;
        }

        [DataMember(Code=(byte)217, IsOptional=true)]
        public byte ClientAuthenticationType
        {
            get;
            set;
        }

        [DataMember(Code=(byte)10, IsOptional=true)]
        public int ClientTime
        {
            get;
            set;
        }

        [DataMember(Code=(byte)221, IsOptional=true)]
        public string Secret
        {
            get;
            set;
        }

        [DataMember(Code=(byte)198, IsOptional=true)]
        public int StorageVersion
        {
            get;
            set;
        }

        [DataMember(Code=(byte)225, IsOptional=true)]
        public string UserId
        {
            get;
            set;
        }

        [DataMember(Code=(byte)197, IsOptional=true)]
        public string VersionHash
        {
            get;
            set;
        }
    }
}
