/*
 * Holds one visitor member as copied from the data model by VisitorMemberExtention.MapToDto. That
 * method fills every property: audit fields, age, a single name plus separate first and last
 * names, and the owning visitor's id and name. StringLength caps each string field at 255
 * characters when validation runs.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelmeTor.Service.Core.Dtos.VisitorMember
{
    /// <summary>
    /// CreatedDate and Age are plain value types, so when unset they default to DateTime.MinValue
    /// and 0. The audit ids, IsDeleted and UpdatedDate are nullable. VisitorId is marked Required,
    /// but as a long it reads 0 rather than null when absent.
    /// </summary>
    public class VisitorMemberDto
    {
        /// <summary>
        /// ID
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// CreatedBy
        /// </summary>
        [Column(TypeName = "created_by")]
        public long? CreatedBy { get; set; }

        /// <summary>
        /// CreatedDate
        /// </summary>
        [Column(TypeName = "created_date")]
        public DateTime CreatedDate { get; set; }

        /// <summary>
        /// IsDeleted
        /// </summary>
        [Column(TypeName = "is_deleted")]
        public bool? IsDeleted { get; set; }

        /// <summary>
        /// UpdatedBy
        /// </summary>
        [Column(TypeName = "updated_by")]
        public long? UpdatedBy { get; set; }

        /// <summary>
        /// UpdatedDate
        /// </summary>
        [Column(TypeName = "updated_date")]
        public DateTime? UpdatedDate { get; set; }

        /// <summary>
        /// Age
        /// </summary>
        public int Age { get; set; }

        /// <summary>
        /// Name
        /// </summary>
        [StringLength(255)]
        public string? Name { get; set; }

        /// <summary>
        /// VisitorId
        /// </summary>
        [Column(TypeName = "visitor_id")]
        [Required]
        public long VisitorId { get; set; }

        /// <summary>
        /// VisitorName
        /// </summary>
        [Column(TypeName = "visitor_name")]
        [StringLength(255)]
        public string? VisitorName { get; set; }

        /// <summary>
        /// MemberFirstName
        /// </summary>
        [StringLength(255)]
        [Column(TypeName = "member_first_name")]
        public string? MemberFirstName { get; set; }

        /// <summary>
        /// member_last_name
        /// </summary>
        [Column(TypeName = "member_last_name")]
        [StringLength(255)]
        public string? MemberLastName { get; set; }
    }
}
