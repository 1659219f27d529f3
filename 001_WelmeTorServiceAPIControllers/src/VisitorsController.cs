/*
 * Serves visitor endpoints under api/v1/: fetch by id, presigned PDF link, create, delete,
 * filtered list and update, all backed by IVisitorRepository. Most actions follow the same pattern
 * as the member controller, where a null repository result becomes a not-found error body.
 * Creation is open to anonymous callers and records the request's User-Agent. Listing returns the
 * repository's own response object without the CommonResponse wrapper.
 */
using WelmeTor.Service.Core.Dtos.Common;
using WelmeTor.Service.Core.Dtos.List;
using WelmeTor.Service.Core.Dtos.Visitor;
using WelmeTor.Service.Core.Extensions;
using WelmeTor.Service.Core.Helper;
using WelmeTor.Service.Core.Interfaces;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace WelmeTor.Service.API.Controllers
{
    [Route("api/v1/")]
    [ApiController]
    [Authorize]
    public class VisitorsController : ControllerBase
    {
        private readonly IVisitorRepository _visitorRepository;
        /// <summary>
        /// Injected and stored alongside the visitor repository. None of the actions in this class
        /// call it.
        /// </summary>
        private readonly IEmailRepository _emailRepository;

        public VisitorsController(
            IVisitorRepository visitorRepository,
            IEmailRepository emailRepository)
        {
            _visitorRepository = visitorRepository;
            _emailRepository = emailRepository;
        }

        /// <summary>
        /// Gets visitors details.
        /// </summary>
        [HttpGet("visitordetails/{id}")]
        public IActionResult Get([FromRoute] long id)
        {
            var visitorDetailsResponse =
                _visitorRepository.GetVisitorById(id);
            if (visitorDetailsResponse is null)
            {
                return NotFound(new CommonErrorResponse
                {
                    Status = 404,
                    Code = 404,
                    Path = "/error",
                    Message = "Cannot find visitors with given id."
                });
            }

            return Ok(new CommonResponse<VisitorResponseDto>
            {
                Code = 200,
                Message = "Successfully got visitor details.",
                Data = visitorDetailsResponse
            });
        }

        /// <summary>
        /// Gets visitors pdf link details.
        /// </summary>
        [HttpGet("visitorpdf/{id}")]
        public IActionResult GetPdf(long id)
        {
            // The returned string is sent back as Data, which the success message calls a
            // presigned URL. A null means no visitor or PDF for that id.
            string response = _visitorRepository.GetVisitorPdf(id);
            if (response == null)
            {
                return Ok(new CommonErrorResponse
                {
                    Code = 404,
                    Path = "/error",
                    Status = 404,
                    Message = "Cannot find visitors with given id."
                });
            }
            return Ok(new CommonResponse<string>
            {
                Code = 200,
                Message = "fetched value of presignedUrl Successfully.",
                Data = response
            });
        }

        /// <summary>
        /// Create visitor.
        /// </summary>
        [HttpPost]
        [Route("visitors")]
        [AllowAnonymous]
        public IActionResult Create(VisitorCreateRequestDto visitorRequestDto)
        {
            // A missing header yields an empty string here rather than null, so the helper always
            // receives a string.
            string source = Request.Headers["User-Agent"].ToString();
            // The raw header and the text derived from it are both passed to CreateVisitor, so the
            // repository can store either one.
            string? source_text = Helpers.DetermineSourceFromUserAgent(source);
            var visitorCreateResponse =
                _visitorRepository.CreateVisitor(visitorRequestDto, 0,source, source_text);
            return Ok(new CommonResponse<VisitorCreateResponseDto>
            {
                Code = 200,
                Message = "Created visitor successfully.",
                Data = visitorCreateResponse
            });
        }


        /// <summary>
        /// Deletes visitor.
        /// </summary>
        [HttpDelete]
        [Route("visitors/{id}")]
        public IActionResult DeleteVisitor(long id)
        {
            var visitorDeleteResponse =
                _visitorRepository.DeleteVisitor(id, 0);
            if (visitorDeleteResponse is null)
            {
                return NotFound(new CommonErrorResponse
                {
                    Status = 404,
                    Code = 404,
                    Path = "/error",
                    Message = "Cannot find visitors with given id."
                });
            }

            return Ok(new CommonResponse<VisitorDeleteResponseDto>
            {
                Code = 200,
                Message = "Successfully deleted visitor.",
                Data = visitorDeleteResponse
            });
        }

        /// <summary>
        /// Get all visitors.
        /// </summary>
        [HttpPost("visitorlist")]
        public IActionResult VisitorList(VisitorListRequestDto listRequestDto)
        {
            // POST is used so the filter and paging criteria can arrive in the request body. The
            // repository's result is serialized as is, so its shape is decided there.
            var response =
                _visitorRepository.GetVisitors(listRequestDto);
            return Ok(response);
        }

        /// <summary>
        /// Update visitors.
        /// </summary>
        [HttpPut("visitors")]
        public IActionResult UpdateVisitor(VisitorUpdateRequestDto visitorDto)
        {
            // There is no null check, so an update always reports success. Data is typed
            // VisitorCreateResponseDto, the same as creation.
            var visitorUpdateResponse = _visitorRepository.UpdateVisitor(visitorDto);

            return Ok(new CommonResponse<VisitorCreateResponseDto>
            {
                Code = 200,
                Data = visitorUpdateResponse,
                Message = "Updated visitor successfully."
            });
        }
    }
}
