namespace WelmeTor.Service.DataModels
{
    /// <summary>
    /// Links a user to its role; RoleId holds a UserRolesEnum value.
    /// </summary>
    public class UserRole
    {
        public long Id { get; set; }
        public long UserId { get; set; }
        public long RoleId { get; set; }
    }
}
