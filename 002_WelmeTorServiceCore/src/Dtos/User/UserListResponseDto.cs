/*
 * Holds one row of a user list: id, name, role id and role text, an active flag, email and a
 * nullable last login time.
 */
namespace WelmeTor.Service.Core.Dtos.User
{
    public class UserListResponseDto
    {
        public long Id { get; set; }
        public string? Name { get; set; }
        public long RoleId { get; set; }
        public bool Active { get; set; }
        public string? Email { get; set; }
        public string? Roles { get; set; }
        public DateTime? LastLogin { get; set; }
    }
}
