/*
 * Extension methods copy authentication values between this service's DTOs, its data models and
 * TokenGenerate types, field by field. When given null, each mapper returns a newly built target
 * with default values instead of throwing, so callers never receive null.
 */
using WelmeTor.Service.Core.Dtos.Authentication;
using WelmeTor.Service.DataModels;
using TokenGenerate;
using static TokenGenerate.JwtTokenOptions;

namespace WelmeTor.Service.Core.Extensions
{
    public static class AuthenticationExtension
    {
        // Mapping dto to model
        public static GenerateJwtTokenOptions MapToJwtLib(this JwtTokenOptionsDto options)
        {
            // Copies the key, issuer, audience, email, both expiry times, role, claims and refresh
            // token unchanged.
            if (options != null)
            {
                return new GenerateJwtTokenOptions()
                {
                    Key = options.Key,
                    Issuer = options.Issuer,
                    Audience = options.Audience,
                    Email = options.Email,
                    AccessTokenExpirationTime = options.AccessTokenExpirationTime,
                    RefreshTokenExpirationTime = options.RefreshTokenExpirationTime,
                    Role = options.Role,
                    Claims = options.Claims,
                    RefreshToken = options.RefreshToken,
                };
            }
            // A null DTO yields options with every field left at its default.
            return new GenerateJwtTokenOptions();
        }

        /// <summary>
        /// Copies only the access and refresh tokens into the service's TokenDto; a null input
        /// gives an empty TokenDto.
        /// </summary>
        public static TokenDto MapToTokenDto(this Tokens tokens)
        {
            if (tokens != null)
            {
                return new TokenDto
                {
                    AccessToken = tokens.AccessToken,
                    RefreshToken = tokens.RefreshToken,
                };
            }
            return new TokenDto();
        }
        /// <summary>
        /// Builds a UserToken model holding the auth token and user id of the given access token.
        /// </summary>
        public static UserToken MapToUserTokenModel(this UserAccessToken userToken)
        {
            if (userToken != null)
            {
                return new UserToken
                {
                    AuthToken = userToken.AuthToken,
                    UserId = userToken.UserId,
                };
            }
            return new UserToken();
        }
        /// <summary>
        /// Builds a RefreshToken model from the DTO's token, user id and expiry date. A null DTO
        /// gives a model whose fields are all defaults.
        /// </summary>
        public static RefreshToken MapToUserRefreshTokenModel(this UserRefreshTokenDto userToken)
        {
            if (userToken != null)
            {
                return new RefreshToken
                {
                    Token = userToken.Token,
                    UserId = userToken.UserId,
                    ExpiryDate = userToken.ExpiryDate,
                };
            }
            return new RefreshToken();
        }
    }
}
