namespace WelmeTor.Service.DataModels
{
    /// <summary>
    /// A permission granted to every user of the role RoleId; login returns them as its
    /// PermissionList.
    /// </summary>
    public class Permission
    {
        public long Id { get; set; }
        public long RoleId { get; set; }
        public string? Name { get; set; }
    }
}
