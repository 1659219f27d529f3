// Stand-in for the TokenGenerate library that AuthenticationExtension names; it is not served by
// any registry. It holds only the members the service calls, and signs real JWTs with
// System.IdentityModel.Tokens.Jwt.
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using Microsoft.IdentityModel.Tokens;

namespace TokenGenerate
{
    /// <summary>
    /// The access token and the refresh token issued together by one GenerateJwtToken call.
    /// </summary>
    public class Tokens
    {
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
    }

    public class JwtTokenOptions
    {
        /// <summary>
        /// Expiration times are in minutes. RefreshToken asks for a refresh token beside the
        /// access token.
        /// </summary>
        public class GenerateJwtTokenOptions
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

        /// <summary>
        /// Signs an HMAC-SHA256 JWT carrying the email, the role and the given claims; a random
        /// jti keeps two tokens issued in the same second apart.
        /// </summary>
        public static Tokens GenerateJwtToken(GenerateJwtTokenOptions options)
        {
            var claims = new List<Claim>
            {
                new Claim(ClaimTypes.Email, options.Email ?? string.Empty),
                new Claim(ClaimTypes.Role, options.Role ?? string.Empty),
                new Claim(JwtRegisteredClaimNames.Jti, Guid.NewGuid().ToString())
            };
            claims.AddRange(options.Claims ?? new List<Claim>());
            var credentials = new SigningCredentials(
                new SymmetricSecurityKey(Encoding.UTF8.GetBytes(options.Key)), SecurityAlgorithms.HmacSha256);
            var token = new JwtSecurityToken(options.Issuer, options.Audience, claims,
                expires: DateTime.UtcNow.AddMinutes(options.AccessTokenExpirationTime), signingCredentials: credentials);
            return new Tokens
            {
                AccessToken = new JwtSecurityTokenHandler().WriteToken(token),
                RefreshToken = options.RefreshToken ? Convert.ToBase64String(RandomNumberGenerator.GetBytes(48)) : null
            };
        }
    }
}
