/*
 * Authentication contract: login and logout both return a user auth response, and refresh
 * exchanges a refresh token for a new TokenDto.
 */
using WelmeTor.Service.Core.Dtos.Authentication;

namespace WelmeTor.Service.Core.Interfaces
{
    public interface IAuthenticationRepository
    {
        UserAuthResponseDto Login(LoginDto login);
        UserAuthResponseDto Logout(string token);
        TokenDto RefreshToken(RefreshTokenDto token);
    }
}
