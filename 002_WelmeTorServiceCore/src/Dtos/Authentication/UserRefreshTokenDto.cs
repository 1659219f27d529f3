/*
 * Links a refresh token string to a user id and its expiry time.
 */
namespace WelmeTor.Service.Core.Dtos.Authentication
{
    public class UserRefreshTokenDto
    {
        public DateTime ExpiryDate { get; set; }
        public string Token { get; set; }
        public long UserId { get; set; }
    }
}
