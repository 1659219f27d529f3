/*
 * The full user shape that change password answers with; Active is a bool here, while User stores
 * IsActive as 1 or 0.
 */
namespace WelmeTor.Service.Core.Dtos.User
{
    /// <summary>
    /// A user as stored, audit fields included.
    /// </summary>
    public class UserDto
    {
        public long Id { get; set; }
        public string? Name { get; set; }
        public string? Email { get; set; }
        public string? Password { get; set; }
        public bool Active { get; set; }
        public int Enabled { get; set; }
        public DateTime? LastLogin { get; set; }
        public long? CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public long? UpdatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        /// <summary>
        /// Nullable, as in User, where login treats only false as not deleted.
        /// </summary>
        public bool? IsDeleted { get; set; }
    }
}
