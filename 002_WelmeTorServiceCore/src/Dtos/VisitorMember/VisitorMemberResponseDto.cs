/*
 * Returns one visitor member, with snake_case names for the name and age fields and default names
 * for the two ids. VisitorExtention builds it through MapToMemberDto or
 * MapToMemberCreateResponseDto.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace WelmeTor.Service.Core.Dtos.VisitorMember
{
    public class VisitorMemberResponseDto
    {
        /// <summary>
        /// Nullable, and stays null only when a mapper is given a null member.
        /// </summary>
        public long? Id { get; set; }

        public long VisitorId { get; set; }

        [StringLength(255)]
        [JsonPropertyName("member_first_name")]
        public string? MemberFirstName { get; set; }

        [StringLength(255)]
        [JsonPropertyName("member_last_name")]
        public string? MemberLastName { get; set; }

        [JsonPropertyName("member_age")]
        public int MemberAge { get; set; }
    }
}
