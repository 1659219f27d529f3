/*
 * Visitor contract: create, fetch by id, delete, paged listing, update, and lookup of a visitor's
 * PDF as a string.
 */
using WelmeTor.Service.Core.Dtos.Common;
using WelmeTor.Service.Core.Dtos.List;
using WelmeTor.Service.Core.Dtos.Visitor;

namespace WelmeTor.Service.Core.Interfaces
{
    public interface IVisitorRepository
    {
        /// <summary>
        /// Besides the request, it takes the acting user's id as an int plus a user agent and
        /// source string.
        /// </summary>
        VisitorCreateResponseDto CreateVisitor(VisitorCreateRequestDto visitorRequestDto, int createdBy, string userAgent, string source);
        VisitorResponseDto GetVisitorById(long id);
        VisitorDeleteResponseDto DeleteVisitor(long id , int deleteBy);
        CommonResponse<ListReponseContent<VisitorListResponseDto>> GetVisitors(VisitorListRequestDto requestDto);
        VisitorCreateResponseDto UpdateVisitor(VisitorUpdateRequestDto visitorDto);

        string GetVisitorPdf(long id);
    }
}
