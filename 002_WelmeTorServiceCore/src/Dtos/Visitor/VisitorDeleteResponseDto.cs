/*
 * Describes a visitor row for a delete reply, filled by MapToDeleResponseDto. Besides the visitor
 * details it carries audit ids, the deleted flag, email-sent status and the PDF link. Unlike the
 * other visitor responses it keeps default JSON names, except for VisitorRoomNo and deleted.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace WelmeTor.Service.Core.Dtos.Visitor
{
    public class VisitorDeleteResponseDto
    {
        public long? Id { get; set; }
        public string? Email { get; set; }
        public string? Name { get; set; }
        public string? Phone { get; set; }
        /// <summary>
        /// MapToDeleResponseDto sets this to true whenever CashierId is non-zero.
        /// </summary>
        public bool ApprovalStatus { get; set; }

        [Required]
        public long CashierId { get; set; }
        public int? CountOfMembers { get; set; }
        public string? Signature { get; set; }
        public bool? VisitorConsent { get; set; }

        [JsonPropertyName("VisitorRoomNo")]
        public string? VisitorRoomNumber { get; set; }
        public long? CreateDateTimeStamp { get; set; }
        public bool? EmailSent { get; set; }
        public string? UserAgent { get; set; }
        public string? Source { get; set; }
        public DateTime? CreatedDate { get; set; }
        public DateTime? UpdatedDate { get; set; }

        /// <summary>
        /// Nullable, and serialized under the key deleted.
        /// </summary>
        [JsonPropertyName("deleted")]
        public bool? IsDeleted { get; set; }
        public long? CreatedBy { get; set; }
        public long? UpdatedBy { get; set; }
        public string? PdfLink { get; set; }
    }
}
