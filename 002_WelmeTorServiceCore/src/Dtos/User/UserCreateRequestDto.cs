namespace WelmeTor.Service.Core.Dtos.User
{
    /// <summary>
    /// Active is the text "true" for an active user; RoleId is a UserRolesEnum value as text.
    /// </summary>
    public class UserCreateRequestDto
    {
        public string? Name { get; set; }
        public string? Email { get; set; }
        public string? Password { get; set; }
        public string? Active { get; set; }
        public string? RoleId { get; set; }
    }
}
