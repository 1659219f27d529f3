/*
 * Exposes authenticated CRUD endpoints for visitor members under api/v1/, each one handing its
 * input straight to the injected IVisitorMemberRepository. No lookup or validation happens here. A
 * null result from the repository is the only failure the actions check for, and it becomes a
 * CommonErrorResponse. Any other result is wrapped in a CommonResponse with Code 200 and a fixed
 * message. Because the class carries [Authorize], every action requires an authenticated caller.
 */
using WelmeTor.Service.Core.Dtos.Common;
using WelmeTor.Service.Core.Dtos.Visitor;
using WelmeTor.Service.Core.Dtos.VisitorMember;
using WelmeTor.Service.Core.Extensions;
using WelmeTor.Service.Core.Helper;
using WelmeTor.Service.Core.Interfaces;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace WelmeTor.Service.API.Controllers
{
    /// <summary>
    /// The route prefix joins with each action's template, so a lookup is reached at GET
    /// api/v1/visitormember/{id}.
    /// </summary>
    [Route("api/v1/")]
    [ApiController]
    [Authorize]
    public class VisitorMembersController : ControllerBase
    {
        /// <summary>
        /// Supplied by dependency injection and used by every action. It is the only state the
        /// controller holds.
        /// </summary>
        private readonly IVisitorMemberRepository _visitorMemberRepository;

        public VisitorMembersController(
            IVisitorMemberRepository visitorMemberRepository
            )
        {
            _visitorMemberRepository = visitorMemberRepository;
        }

        /// <summary>
        /// Create visitor member.
        /// </summary>
        [HttpPost("visitormember")]
        public IActionResult CreateVisitorMember(VisitorMemberRequestDto visitorMemberRequestDto)
        {
            var visitorMemberResponse =
                _visitorMemberRepository.CreateVisitorMember(visitorMemberRequestDto);
            // Any null returned by CreateVisitorMember is reported as a 400 with a duplicate-email
            // message, whatever the repository's reason for returning null.
            if (visitorMemberResponse is null)
            {
                return BadRequest(new CommonErrorResponse
                {
                    Status = 400,
                    Code = 400,
                    Path = "/error",
                    Message = "User already exists with given email."
                });
            }

            return Ok(new CommonResponse<VisitorMemberResponseDto>
            {
                Code = 200,
                Data = visitorMemberResponse,
                Message = "Successfully created visitor member."
            });
        }

        /// <summary>
        /// Update visitor member.
        /// </summary>
        [HttpPut("visitormember")]
        public IActionResult UpdateVisitorMember(VisitorMemberRequestDto visitorMemberRequestDto)
        {
            // Create and update take the same DTO and differ only by HTTP verb. The repository has
            // to find the record to edit from the DTO itself.
            var response =
                _visitorMemberRepository.UpdateVisitorMember(visitorMemberRequestDto);
            // Here a null is read as "no member with that id" and answered with 404, not the 400
            // that create uses.
            if (response is null)
            {
                return NotFound(new CommonErrorResponse
                {
                    Status = 404,
                    Code = 404,
                    Path = "/error",
                    Message = "Cannot find visitor member with given id."
                });
            }

            return Ok(new CommonResponse<VisitorMemberResponseDto>
            {
                Code = 200,
                Data = response,
                Message = "Successfully edited visitor member."
            });
        }

        /// <summary>
        /// Gets visitor member details.
        /// </summary>
        [HttpGet("visitormember/{id}")]
        public IActionResult GetVisitorMemberById(long id)
        {
            // The id comes from the route segment. A value that cannot be bound as a long never
            // reaches this action.
            var visitorMemberResponse =
                _visitorMemberRepository.GetVisitorMemberById(id);
            if (visitorMemberResponse is null)
            {
                return NotFound(new CommonErrorResponse
                {
                    Status = 404,
                    Code = 404,
                    Path = "/error",
                    Message = "Cannot find visitor member with given id."
                });
            }

            return Ok(new CommonResponse<VisitorMemberResponseDto>
            {
                Code = 200,
                Data = visitorMemberResponse,
                Message = "Successfully got visitor member details."
            });
        }

        /// <summary>
        /// Deletes visitor member.
        /// </summary>
        [HttpDelete("visitormember/{id}")]
        public IActionResult DeleteVisitorMember(long id)
        {
            // The delete result is a VisitorMemberDto rather than the VisitorMemberResponseDto the
            // other actions return, so clients get a different Data shape here.
            var visitorMemberDetailsResponse =
                _visitorMemberRepository.DeleteVisitorMember(id);
            if (visitorMemberDetailsResponse is null)
            {
                return NotFound(new CommonErrorResponse
                {
                    Status = 404,
                    Code = 404,
                    Path = "/error",
                    Message = "Cannot find visitor member with given id."
                });
            }

            return Ok(new CommonResponse<VisitorMemberDto>
            {
                Code = 200,
                Data = visitorMemberDetailsResponse,
                Message = "Visitor member deleted successfully."
            });
        }

        /// <summary>
        /// Gets all visitor members.
        /// </summary>
        [HttpGet("visitormembers")]
        public IActionResult GetVisitorMembers()
        {
            // There is no null check. An empty list, or even a null, is returned with Code 200 and
            // the success message.
            var visitorMemberResponse =
                _visitorMemberRepository.GetVisitorMembers();

            return Ok(new CommonResponse<List<VisitorMemberResponseDto>>
            {
                Code = 200,
                Data = visitorMemberResponse,
                Message = "Successfully got visitor member details."
            });
        }
    }
}
