using System.Security.Claims;

namespace WelmeTor.Service.Core.Dtos.Authentication
{
    /// <summary>
    /// What the token library is asked to sign; expiration times are in minutes.
    /// </summary>
    public class JwtTokenOptionsDto
    {
        public string Key { get; set; }
        public string Issuer { get; set; }
        public string Audience { get; set; }
        public string Email { get; set; }
        public int AccessTokenExpirationTime { get; set; }
        public int RefreshTokenExpirationTime { get; set; }
        public string Role { get; set; }
        public List<Claim> Claims { get; set; }
        public bool RefreshToken { get; set; }
    }
}
