/*
 * Copies a VisitorMember data model into a VisitorMemberDto field by field, keeping the audit
 * fields, age, names and the owning visitor's id and name. A null input gives an empty
 * VisitorMemberDto.
 */
using WelmeTor.Service.Core.Dtos.VisitorMember;

namespace WelmeTor.Service.Core.Extensions
{
    public static class VisitorMemberExtention
    {
        // Mapping model to dto
        public static VisitorMemberDto MapToDto(this DataModels.VisitorMember source)
        {
            // Unlike MapToMemberDto in VisitorExtention, this keeps the audit fields as well as
            // the separate Name and VisitorName values.
            if (source != null)
            {
                return new VisitorMemberDto
                {
                    Id = source.Id,
                    CreatedBy = source.CreatedBy,
                    CreatedDate = source.CreatedDate,
                    IsDeleted = source.IsDeleted,
                    UpdatedBy = source.UpdatedBy,
                    UpdatedDate = source.UpdatedDate,
                    Age = source.Age,
                    Name = source.Name,
                    VisitorId = source.VisitorId,
                    VisitorName = source.VisitorName,
                    MemberFirstName = source.MemberFirstName,
                    MemberLastName = source.MemberLastName,
                };
            }
            return new VisitorMemberDto();
        }
    }
}
