/*
 * Mirrors VisitorCreateResponseDto field for field, JSON names included. MapToResponseDto fills it
 * from a Visitor model, that visitor's mapped members and a cashier name supplied by the caller.
 */
using WelmeTor.Service.Core.Dtos.VisitorMember;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace WelmeTor.Service.Core.Dtos.Visitor
{
    public class VisitorResponseDto
    {
        public long? Id { get; set; }

        [JsonPropertyName("visitor_email")]
        public string? Email { get; set; }

        [JsonPropertyName("visitor_name")]
        public string? Name { get; set; }

        [JsonPropertyName("visitor_phone")]
        public string? Phone { get; set; }

        /// <summary>
        /// MapToResponseDto derives this from CashierId being non-zero, not from the model's own
        /// approval field.
        /// </summary>
        public bool ApprovalStatus { get; set; }

        /// <summary>
        /// A long cannot hold null, so a visitor with no cashier shows 0 here, and the mapper reads
        /// that as not approved.
        /// </summary>
        [Required]
        public long CashierId { get; set; }

        public string? CashierName { get; set; }
        public int? CountOfMembers { get; set; }

        [JsonPropertyName("visitor_signature")]
        public string? Signature { get; set; }

        [JsonPropertyName("visitor_consent")]
        public bool? VisitorConsent { get; set; }

        [JsonPropertyName("visitor_room_no")]
        public string? VisitorRoomNumber { get; set; }
        public long? CreateDateTimeStamp { get; set; }
        public string? UserAgent { get; set; }
        public string? Source { get; set; }
        public DateTime? CreatedDate { get; set; }
        public DateTime? UpdatedDate { get; set; }
        /// <summary>
        /// MapToResponseDto always sets this to null.
        /// </summary>
        public VisitorListRequestDto? PageRequest { get; set; }
        public List<VisitorMemberResponseDto>? Members { get; set; }
    }
}
