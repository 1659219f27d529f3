/*
 * Carries the refresh token string that a client sends to RefreshToken to get new tokens.
 */
namespace WelmeTor.Service.Core.Dtos.Authentication
{
    public class RefreshTokenDto
    {
        public string RefreshToken { get; set; }
    }
}
