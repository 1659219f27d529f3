namespace WelmeTor.Service.Core.Dtos.User
{
    /// <summary>
    /// An empty Password keeps the stored one.
    /// </summary>
    public class UserUpdateRequestDto
    {
        public string? Name { get; set; }
        public string? Password { get; set; }
        public string? Active { get; set; }
        public string? RoleId { get; set; }
    }
}
