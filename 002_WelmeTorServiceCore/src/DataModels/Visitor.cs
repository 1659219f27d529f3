namespace WelmeTor.Service.DataModels
{
    /// <summary>
    /// A registered guest. EmailSent stays false until the waiver pass has mailed the PDF, and
    /// PdfLink holds the stored key of that PDF, not a URL.
    /// </summary>
    public class Visitor
    {
        public long Id { get; set; }
        public string? Name { get; set; }
        public string? Email { get; set; }
        public string? Phone { get; set; }
        public bool? EmailSent { get; set; }
        public long? CreatedBy { get; set; }
        public long? UpdatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public long? CreateDateTimeStamp { get; set; }
        public string? UserAgent { get; set; }
        public string? Source { get; set; }
        public bool? IsDeleted { get; set; }
        public string? Signature { get; set; }
        public bool? VisitorConsent { get; set; }
        public string? VisitorRoomNo { get; set; }
        public int? CountOfMembers { get; set; }
        public long CashierId { get; set; }
        public int ApprovalStatus { get; set; }
        public string? PdfLink { get; set; }
    }
}
