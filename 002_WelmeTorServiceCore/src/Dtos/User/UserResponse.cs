/*
 * Carries a user id with an optional password and an optional changed-password string.
 */
using System.Text.Json.Serialization;

namespace WelmeTor.Service.Core.Dtos.User
{
    public class UserResponse
    {
        public long Id { get; set; }
        public string? Password { get; set; }
        public string? ChangePassword { get; set; }
    }
}
