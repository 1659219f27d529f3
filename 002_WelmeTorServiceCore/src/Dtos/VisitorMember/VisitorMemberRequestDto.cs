/*
 * Binds one member entry of a create-visitor request from snake_case JSON keys. The age arrives as
 * a string, and StringLength caps each name at 255 characters.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace WelmeTor.Service.Core.Dtos.VisitorMember
{
    public class VisitorMemberRequestDto
    {
        public long Id { get; set; }

        /// <summary>
        /// Held as text here, whereas VisitorMemberResponseDto holds the age as an int.
        /// </summary>
        [JsonPropertyName("member_age")]
        public string? MemberAge { get; set; }

        [StringLength(255)]
        [JsonPropertyName("member_first_name")]
        public string? MemberFirstName { get; set; }

        [StringLength(255)]
        [JsonPropertyName("member_last_name")]
        public string? MemberLastName { get; set; }

        [JsonPropertyName("visitor_id")]
        public long VisitorId { get; set; }
    }
}
