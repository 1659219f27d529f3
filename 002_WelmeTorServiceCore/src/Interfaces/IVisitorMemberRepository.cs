/*
 * Synchronous visitor member operations: create, fetch by id, update, delete and list. Update
 * takes only the request DTO with no separate id, delete returns a VisitorMemberDto instead of a
 * response DTO, and listing takes no paging input.
 */
using WelmeTor.Service.Core.Dtos.Common;
using WelmeTor.Service.Core.Dtos.VisitorMember;

namespace WelmeTor.Service.Core.Interfaces
{
    public interface IVisitorMemberRepository
    {
        VisitorMemberResponseDto CreateVisitorMember(VisitorMemberRequestDto visitorMemberRequestDto);
        VisitorMemberResponseDto GetVisitorMemberById(long id);
        VisitorMemberResponseDto UpdateVisitorMember(VisitorMemberRequestDto visitorMemberRequestDto);
        VisitorMemberDto DeleteVisitorMember(long id);
        List<VisitorMemberResponseDto> GetVisitorMembers();

    }
}
