/*
 * Pairs an auth token string with the numeric id of its user.
 */
namespace WelmeTor.Service.Core.Dtos.Authentication
{
    public class UserAccessToken
    {
        public string AuthToken { get; set; }
        public long UserId { get; set; }
    }
}
