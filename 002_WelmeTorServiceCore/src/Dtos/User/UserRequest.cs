using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace WelmeTor.Service.Core.Dtos.User
{
    /// <summary>
    /// Request Dto for a user
    /// </summary>
    public class UserRequest
    {
        /// <summary>
        /// Id
        /// </summary>
        public long Id { get; set; }
        /// <summary>
        /// Password
        /// </summary>
        public string? Password { get; set; }
        /// <summary>
        /// NewPassword
        /// </summary>
        public string? NewPassword { get; set; }
    }
}
