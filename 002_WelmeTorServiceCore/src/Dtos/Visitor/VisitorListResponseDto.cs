namespace WelmeTor.Service.Core.Dtos.Visitor
{
    /// <summary>
    /// One row of the visitor list; ApprovalStatus is true once the stored status is 1.
    /// </summary>
    public class VisitorListResponseDto
    {
        public long Id { get; set; }
        public string? Name { get; set; }
        public string? Email { get; set; }
        public string? Phone { get; set; }
        public bool ApprovalStatus { get; set; }
        public int? CountOfMembers { get; set; }
        public string? PdfLink { get; set; }
        public DateTime CreatedDate { get; set; }
        public string? VisitorRoomNumber { get; set; }
    }
}
