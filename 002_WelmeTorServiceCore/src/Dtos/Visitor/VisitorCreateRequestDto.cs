/*
 * Defines the incoming body for creating a visitor. Each property is bound to a snake_case JSON
 * name such as visitor_email, so clients must send those keys rather than the C# property names.
 */
using WelmeTor.Service.Core.Dtos.VisitorMember;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace WelmeTor.Service.Core.Dtos.Visitor
{
    public class VisitorCreateRequestDto
    {
        /// <summary>
        /// Nullable, so an absent visitor_consent key arrives as null rather than false.
        /// </summary>
        [JsonPropertyName("visitor_consent")]
        public bool? VisitorConsent { get; set; } // true|false

        [JsonPropertyName("visitor_email")]
        public string? Email { get; set; }

        [JsonPropertyName("visitor_name")]
        public string? VisitorName { get; set; }

        [JsonPropertyName("visitor_first_name")]
        public string? FirstName { get; set; }

        [JsonPropertyName("visitor_last_name")]
        public string? LastName { get; set; }

        [JsonPropertyName("visitor_phone")]
        public string? Phone { get; set; }

        [JsonPropertyName("visitor_room_no")]
        public string? VisitorRoomNumber { get; set; }

        [JsonPropertyName("visitor_signature")]
        public string? Signature { get; set; }

        /// <summary>
        /// Each member entry is bound under its own snake_case keys and carries the age as a
        /// string.
        /// </summary>
        [JsonPropertyName("members")]
        public List<VisitorMemberRequestDto>? Members { get; set; }
    }
}
