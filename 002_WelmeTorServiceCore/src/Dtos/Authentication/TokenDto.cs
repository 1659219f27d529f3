/*
 * Holds the access and refresh token pair returned by RefreshToken; Error stays null unless
 * something assigns it.
 */
namespace WelmeTor.Service.Core.Dtos.Authentication
{
    public class TokenDto
    {
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
        public string Error { get; set; } = null;
    }
}
