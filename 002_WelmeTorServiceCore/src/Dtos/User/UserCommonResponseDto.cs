namespace WelmeTor.Service.Core.Dtos.User
{
    /// <summary>
    /// The user as answered by get, create, update and delete, with its role id.
    /// </summary>
    public class UserCommonResponseDto
    {
        public long Id { get; set; }
        public string? Email { get; set; }
        public string? Password { get; set; }
        public string? Name { get; set; }
        public int Enabled { get; set; }
        public bool Active { get; set; }
        public DateTime? LastLogin { get; set; }
        public long RoleId { get; set; }
        public string? Roles { get; set; }
    }
}
