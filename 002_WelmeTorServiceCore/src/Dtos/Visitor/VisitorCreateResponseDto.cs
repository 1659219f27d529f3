/*
 * Describes a visitor returned after a create or update, and nests the visitor's members and an
 * optional paging request. Contact, signature, consent and room fields use snake_case JSON names,
 * while the rest keep their default names. VisitorExtention builds it from a Visitor model in
 * MapToUpdateResponseDto and MapToCreateResponseDto.
 */
using WelmeTor.Service.Core.Dtos.VisitorMember;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace WelmeTor.Service.Core.Dtos.Visitor
{
    public class VisitorCreateResponseDto
    {
        public long? Id { get; set; }

        [JsonPropertyName("visitor_email")]
        public string? Email { get; set; }

        [JsonPropertyName("visitor_name")]
        public string? Name { get; set; }

        [JsonPropertyName("visitor_phone")]
        public string? Phone { get; set; }

        /// <summary>
        /// Not nullable, so it always appears in JSON. MapToUpdateResponseDto takes it from the
        /// model's ApprovalStatus, and MapToCreateResponseDto sets it to false.
        /// </summary>
        public bool ApprovalStatus { get; set; }

        /// <summary>
        /// A long cannot hold null, so an absent cashier reads as 0, which is the value
        /// MapToCreateResponseDto writes.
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
        public List<VisitorMemberResponseDto>? Members { get; set; }
        /// <summary>
        /// The VisitorExtention mappers leave this null.
        /// </summary>
        public VisitorListRequestDto? PageRequest { get; set; }
    }
}
