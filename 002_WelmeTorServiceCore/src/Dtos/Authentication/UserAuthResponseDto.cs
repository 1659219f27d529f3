/*
 * Response returned by Login and Logout: the token with its type and lifetime in whole seconds as
 * an int, the user's id, email, name and role, a refresh token, the last login time, and an
 * optional error.
 */
using WelmeTor.Service.DataModels;

namespace WelmeTor.Service.Core.Dtos.Authentication
{
    public class UserAuthResponseDto
    {
        public string Token { get; set; }
        public string TokenType { get; set; }
        public int ExpiresIn { get; set; }
        public string Role { get; set; }
        public long RoleId { get; set; }
        public long UserId { get; set; }
        public string UserEmail { get; set; }
        public string Name { get; set; }
        public string RefreshToken { get; set; }
        public DateTime? LastLogin { get; set; }
        public string Error { get; set; } = null;
        /// <summary>
        /// Starts as an empty list, so readers can iterate it without a null check unless something
        /// replaces it.
        /// </summary>
        public List<Permission> PermissionList { get; set; } = new List<Permission>();
    }
}
