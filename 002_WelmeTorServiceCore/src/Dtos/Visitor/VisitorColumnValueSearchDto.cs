namespace WelmeTor.Service.Core.Dtos.Visitor
{
    /// <summary>
    /// Per-column search text for the visitor list; each field is a substring to match, and
    /// Member matches a member's first or last name.
    /// </summary>
    public class VisitorColumnValueSearchDto
    {
        public string? Id { get; set; }
        public string? Name { get; set; }
        public string? Phone { get; set; }
        public string? Email { get; set; }
        public string? VisitorRoomNumber { get; set; }
        public string? ApprovalStatus { get; set; }
        public string? Member { get; set; }
    }
}
