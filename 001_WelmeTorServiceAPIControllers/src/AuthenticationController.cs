/*
 * Maps the repository's token results onto HTTP answers. Each action returns 200 with a
 * CommonResponse, or 401 when the repository sets Error on its result. The repository reports
 * failure only through that field, not through null.
 */
using WelmeTor.Service.Core.Dtos.Authentication;
using WelmeTor.Service.Core.Dtos.Common;
using WelmeTor.Service.Core.Interfaces;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace WelmeTor.Service.API.Controllers
{
    /// <summary>
    /// Staff tokens: login and refresh are open to anyone, logout needs the token it revokes.
    /// </summary>
    [Route("api/v1/")]
    [ApiController]
    [Authorize]
    public class AuthenticationController : ControllerBase
    {
        private readonly IAuthenticationRepository _authenticationRepository;

        public AuthenticationController(IAuthenticationRepository authenticationRepository)
        {
            _authenticationRepository = authenticationRepository;
        }

        /// <summary>
        /// Login.
        /// </summary>
        [HttpPost("login")]
        [AllowAnonymous]
        public IActionResult Login(LoginDto loginDto)
        {
            var response = _authenticationRepository.Login(loginDto);
            // Any non-null Error text, including "Invalid email or password.", becomes a 401.
            if (response.Error != null)
            {
                return UnauthorizedError(response.Error);
            }

            return Ok(new CommonResponse<UserAuthResponseDto>
            {
                Code = 200,
                Data = response,
                Message = "Logged in successfully."
            });
        }

        /// <summary>
        /// Exchanges a refresh token for new tokens.
        /// </summary>
        [HttpPost("refreshtoken")]
        [AllowAnonymous]
        public IActionResult RefreshToken(RefreshTokenDto refreshTokenDto)
        {
            var response = _authenticationRepository.RefreshToken(refreshTokenDto);
            if (response.Error != null)
            {
                return UnauthorizedError(response.Error);
            }

            return Ok(new CommonResponse<TokenDto>
            {
                Code = 200,
                Data = response,
                Message = "Refreshed token successfully."
            });
        }

        /// <summary>
        /// Logout: the bearer token of this request is revoked.
        /// </summary>
        [HttpPost("logout")]
        public IActionResult Logout()
        {
            // Stripping the prefix leaves the bare encoded token, the text that login stored and
            // that bearer validation has just matched.
            var token = Request.Headers.Authorization.ToString().Replace("Bearer ", string.Empty);
            var response = _authenticationRepository.Logout(token);
            if (response.Error != null)
            {
                return UnauthorizedError(response.Error);
            }

            // Data carries only the UserId of the removed token row.
            return Ok(new CommonResponse<UserAuthResponseDto>
            {
                Code = 200,
                Data = response,
                Message = "Logged out successfully."
            });
        }

        /// <summary>
        /// All three endpoints answer every repository error with 401 and the repository's message.
        /// </summary>
        private IActionResult UnauthorizedError(string message)
        {
            return Unauthorized(new CommonErrorResponse
            {
                Status = 401,
                Code = 401,
                Path = "/error",
                Message = message
            });
        }
    }
}
