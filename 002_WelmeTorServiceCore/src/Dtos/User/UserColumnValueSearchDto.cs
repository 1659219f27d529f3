/*
 * Holds optional search values for each column of a user list, all as strings, including the id
 * and the active flag.
 */
namespace WelmeTor.Service.Core.Dtos.User
{
    public class UserColumnValueSearchDto
    {
        public string? SeachId { get; set; }
        public string? SeachName { get; set; }
        public string? SeachEmail { get; set; }
        public string? SeachIsActive { get; set; }
        public string? SeachRole { get; set; }
    }
}
