/*
 * Issues and revokes staff tokens through Login, RefreshToken and Logout, reporting failures in an
 * Error field rather than by null. Login verifies the password hash, reads the user's role and
 * calls IssueTokens. IssueTokens signs a token pair and queues a UserTokens row and a
 * RefreshTokens row, and the caller's single SaveChanges then writes them together with its own
 * changes. RefreshToken exchanges an unexpired stored refresh token, owned by an active user that
 * is not deleted, for a new pair. Logout deletes the stored access token row.
 */
using System.Security.Claims;
using TokenGenerate;
using WelmeTor.Service.Core.Dtos.Authentication;
using WelmeTor.Service.Core.Dtos.Enums;
using WelmeTor.Service.Core.Extensions;
using WelmeTor.Service.Core.Helper;
using WelmeTor.Service.Core.Interfaces;
using WelmeTor.Service.DataModels;
using WelmeTor.Service.EntityFrameworkCore;

namespace WelmeTor.Service.Core.Repositories
{
    /// <summary>
    /// Issues and revokes staff tokens. Every access token issued is stored, because bearer
    /// validation accepts only stored tokens and logout works by removing one.
    /// </summary>
    public class AuthenticationRepository : RepositoryBase<AuthenticationRepository>, IAuthenticationRepository
    {
        private readonly IPasswordEncoder _passwordEncoder;
        public AuthenticationRepository(WelmeTorDbContext dbContext, IPasswordEncoder passwordEncoder) : base(dbContext)
        {
            _passwordEncoder = passwordEncoder;
        }

        public UserAuthResponseDto Login(LoginDto login)
        {
            // IsDeleted == false leaves out rows where IsDeleted is null as well as true, and
            // IsActive must be exactly 1.
            var user = DbContext.Users.FirstOrDefault(x => x.Email == login.Email && x.IsDeleted == false && x.IsActive == 1);
            // An unknown email and a wrong password get the same message. Matches is also false
            // when either the password or the hash is empty.
            if (user == null || !_passwordEncoder.Matches(login.Password, user.Password))
            {
                return new UserAuthResponseDto { Error = "Invalid email or password." };
            }
            // A user with no role row gets 0, and with several rows the first found is used. A
            // number with no named enum member turns into its digits as the role text.
            var roleId = DbContext.UserRoles.Where(x => x.UserId == user.Id).Select(x => x.RoleId).FirstOrDefault();
            var role = ((UserRolesEnum)roleId).ToString();
            var tokens = IssueTokens(user, role);
            // LastLogin is set after the tokens are queued, so the SaveChanges below writes it
            // together with both token rows.
            user.LastLogin = Helpers.GetCurrentDateTime();
            DbContext.SaveChanges();
            // ExpiresIn is in seconds: for example, 60 minutes in the setting gives 3600.
            return new UserAuthResponseDto
            {
                Token = tokens.AccessToken,
                TokenType = "Bearer",
                ExpiresIn = AccessTokenMinutes * 60,
                Role = role,
                RoleId = roleId,
                UserId = user.Id,
                UserEmail = user.Email,
                Name = user.Name,
                RefreshToken = tokens.RefreshToken,
                LastLogin = user.LastLogin,
                PermissionList = DbContext.Permissions.Where(x => x.RoleId == roleId).ToList()
            };
        }

        public UserAuthResponseDto Logout(string token)
        {
            // The lookup matches the exact token string; the removed row's UserId is what the
            // caller gets back.
            var userToken = DbContext.UserTokens.FirstOrDefault(x => x.AuthToken == token);
            if (userToken == null)
            {
                return new UserAuthResponseDto { Error = "Token is not valid." };
            }
            DbContext.UserTokens.Remove(userToken);
            DbContext.SaveChanges();
            return new UserAuthResponseDto { UserId = userToken.UserId };
        }

        /// <summary>
        /// The refresh token is used up by the exchange; the access token it came with stays valid
        /// until logout.
        /// </summary>
        public TokenDto RefreshToken(RefreshTokenDto token)
        {
            var now = Helpers.GetCurrentDateTime();
            // Expiry is compared with local time, the same clock IssueTokens used to set it. A
            // token issued at 10:00 with 1440 minutes stays usable until just before 10:00 the
            // next day.
            var stored = DbContext.RefreshTokens.FirstOrDefault(x => x.Token == token.RefreshToken && x.ExpiryDate > now);
            // An unknown or expired token and an inactive or deleted owner all get the same error.
            var user = stored == null ? null : DbContext.Users.FirstOrDefault(x => x.Id == stored.UserId && x.IsDeleted == false && x.IsActive == 1);
            if (user == null)
            {
                return new TokenDto { Error = "Refresh token is not valid." };
            }
            // The removal is only queued; it is written together with the new rows by the
            // SaveChanges below.
            DbContext.RefreshTokens.Remove(stored);
            var roleId = DbContext.UserRoles.Where(x => x.UserId == user.Id).Select(x => x.RoleId).FirstOrDefault();
            // The access token that came with the old refresh token keeps its stored row, so it
            // still validates.
            var tokens = IssueTokens(user, ((UserRolesEnum)roleId).ToString());
            DbContext.SaveChanges();
            return tokens;
        }

        /// <summary>
        /// Read each time it is used. A missing setting converts to 0, and text that is not a
        /// number throws.
        /// </summary>
        private static int AccessTokenMinutes => Convert.ToInt32(ConfigurationManager.AppSetting["Jwt:AccessTokenExpirationMinutes"]);

        /// <summary>
        /// Signs a new pair of tokens and adds both to the context; the caller saves.
        /// </summary>
        private TokenDto IssueTokens(User user, string role)
        {
            // Only UserId is added as an extra claim; email and role travel in their own option
            // fields.
            var options = new JwtTokenOptionsDto
            {
                Key = ConfigurationManager.AppSetting["Jwt:Key"],
                Issuer = ConfigurationManager.AppSetting["Jwt:Issuer"],
                Audience = ConfigurationManager.AppSetting["Jwt:Audience"],
                Email = user.Email,
                AccessTokenExpirationTime = AccessTokenMinutes,
                RefreshTokenExpirationTime = Convert.ToInt32(ConfigurationManager.AppSetting["Jwt:RefreshTokenExpirationMinutes"]),
                Role = role,
                Claims = new List<Claim> { new Claim("UserId", user.Id.ToString()) },
                RefreshToken = true
            };
            // The AccessToken text returned here is what gets stored and later compared with the
            // bearer header.
            var tokens = JwtTokenOptions.GenerateJwtToken(options.MapToJwtLib()).MapToTokenDto();
            DbContext.UserTokens.Add(new UserAccessToken { AuthToken = tokens.AccessToken, UserId = user.Id }.MapToUserTokenModel());
            // The expiry is the current local time plus RefreshTokenExpirationTime minutes.
            DbContext.RefreshTokens.Add(new UserRefreshTokenDto
            {
                Token = tokens.RefreshToken,
                UserId = user.Id,
                ExpiryDate = Helpers.GetCurrentDateTime().AddMinutes(options.RefreshTokenExpirationTime)
            }.MapToUserRefreshTokenModel());
            // Nothing has been saved yet; both new rows stay in the context until the caller's
            // SaveChanges.
            return tokens;
        }
    }
}
