namespace Zadzen.Operations.DataTransferObjects
{
    // One of the logins (device, social account...) linked to a user (UserInfoResponse.Logins).
    public class LoginInfoDTO : BaseDTO
    {
    }
}
