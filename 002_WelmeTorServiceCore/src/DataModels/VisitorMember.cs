namespace WelmeTor.Service.DataModels
{
    /// <summary>
    /// One member of a visitor's party, tied to the visitor by VisitorId.
    /// </summary>
    public class VisitorMember
    {
        public long Id { get; set; }
        public long? CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public bool? IsDeleted { get; set; }
        public long? UpdatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public int Age { get; set; }
        public string? Name { get; set; }
        public long VisitorId { get; set; }
        public string? VisitorName { get; set; }
        public string? MemberFirstName { get; set; }
        public string? MemberLastName { get; set; }
    }
}
