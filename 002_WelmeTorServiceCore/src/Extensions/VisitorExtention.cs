/*
 * Extension methods turn Visitor and VisitorMember data models into the visitor response DTOs.
 * Each method copies the fields its DTO needs and returns an empty DTO for null input. Approval is
 * derived in two ways: MapToUpdateResponseDto reads the model's ApprovalStatus number, while
 * MapToResponseDto and MapToDeleResponseDto treat any non-zero CashierId as approved. The
 * create-time mappers blank out ids and server-side fields, keeping what the client sent plus the
 * supplied member list.
 */
using WelmeTor.Service.Core.Dtos.Visitor;
using WelmeTor.Service.Core.Dtos.VisitorMember;
using WelmeTor.Service.DataModels;
using System.Collections.Generic;
using System.Numerics;

namespace WelmeTor.Service.Core.Extensions
{
    public static class VisitorExtention
    {
        /// <summary>
        /// Copies the stored visitor, including its id, member count, signature and timestamps.
        /// CashierName, Members and PageRequest are left null.
        /// </summary>
        public static VisitorCreateResponseDto MapToUpdateResponseDto(this Visitor source)
        {
            if (source != null)
            {
                // ApprovalStatus uses the model's own field: 0 gives false, and any other value,
                // such as 1, gives true.
                return new VisitorCreateResponseDto()
                {
                    Id = source.Id,
                    Name = source.Name,
                    Phone = source.Phone,
                    Email = source.Email,
                    ApprovalStatus = source.ApprovalStatus != 0,
                    CashierId = source.CashierId,
                    CreateDateTimeStamp = source.CreateDateTimeStamp,
                    UserAgent = source.UserAgent,
                    Source = source.Source,
                    CreatedDate = source.CreatedDate,
                    UpdatedDate = source.UpdatedDate,
                    CountOfMembers = source.CountOfMembers,
                    Signature = source.Signature,
                    VisitorConsent = source.VisitorConsent,
                    VisitorRoomNumber = source.VisitorRoomNo,
                };
            }
            // A null visitor gives a DTO with Id null, CashierId 0 and ApprovalStatus false.
            return new VisitorCreateResponseDto();
        }
        /// <summary>
        /// Echoes back only the name, phone, email, consent and room number of the visitor, plus
        /// the given member list. The id, signature, timestamps and cashier fields are nulled.
        /// </summary>
        public static VisitorCreateResponseDto MapToCreateResponseDto(this Visitor source, List<VisitorMemberResponseDto> visitorMemberResponseDto)
        {
            if (source != null)
            {
                // Id is null and CashierId is 0 here, whatever the model holds.
                return new VisitorCreateResponseDto()
                {
                    Id = null,
                    Name = source.Name,
                    Phone = source.Phone,
                    Email = source.Email,
                    ApprovalStatus = false,
                    CashierId = 0,
                    CashierName = null,
                    CreateDateTimeStamp = null,
                    UserAgent = null,
                    Source = null,
                    CreatedDate = null,
                    UpdatedDate = null,
                    CountOfMembers = null,
                    Signature = null,
                    VisitorConsent = source.VisitorConsent,
                    VisitorRoomNumber = source.VisitorRoomNo,
                    PageRequest = null,
                    Members = visitorMemberResponseDto
                };
            }
            return new VisitorCreateResponseDto();
        }

        /// <summary>
        /// Builds the full visitor view from the model, the caller's member list and the cashier
        /// name, and always sets PageRequest to null.
        /// </summary>
        public static VisitorResponseDto MapToResponseDto(this Visitor source, List<VisitorMemberResponseDto> visitorMemberResponseDto, string cashierName)
        {
            if (source != null)
            {
                // ApprovalStatus comes from CashierId, not from the model's ApprovalStatus: a
                // visitor with CashierId 7 is approved, and one with CashierId 0 is not.
                return new VisitorResponseDto()
                {
                    Id = source.Id,
                    Name = source.Name,
                    Phone = source.Phone,
                    Email = source.Email,
                    ApprovalStatus = source.CashierId != 0,
                    CashierName = cashierName,
                    CashierId = source.CashierId,
                    CreateDateTimeStamp = source.CreateDateTimeStamp,
                    UserAgent = source.UserAgent,
                    Source = source.Source,
                    CreatedDate = source.CreatedDate,
                    UpdatedDate = source.UpdatedDate,
                    CountOfMembers = source.CountOfMembers,
                    Signature = source.Signature,
                    VisitorConsent = source.VisitorConsent,
                    VisitorRoomNumber = source.VisitorRoomNo,
                    PageRequest = null,
                    Members = visitorMemberResponseDto
                };
            }
            // A null visitor gives an empty DTO whose Members and CashierName are null.
            return new VisitorResponseDto();
        }

        /// <summary>
        /// Maps a stored member with its real Id and VisitorId, copying Age into MemberAge.
        /// </summary>
        public static VisitorMemberResponseDto MapToMemberDto(this VisitorMember source)
        {
            if (source != null)
            {
                return new VisitorMemberResponseDto
                {
                    Id = source.Id,
                    VisitorId = source.VisitorId,
                    MemberFirstName = source.MemberFirstName,
                    MemberLastName = source.MemberLastName,
                    MemberAge = source.Age
                };
            }
            // A null member gives Id null, VisitorId 0 and MemberAge 0.
            return new VisitorMemberResponseDto();
        }

        /// <summary>
        /// Makes the same copy as MapToMemberDto, except that Id and VisitorId are forced to 0.
        /// </summary>
        public static VisitorMemberResponseDto MapToMemberCreateResponseDto(this VisitorMember source)
        {
            if (source != null)
            {
                return new VisitorMemberResponseDto
                {
                    Id = 0,
                    VisitorId = 0,
                    MemberFirstName = source.MemberFirstName,
                    MemberLastName = source.MemberLastName,
                    MemberAge = source.Age
                };
            }
            // A null member gives the same empty DTO as MapToMemberDto does.
            return new VisitorMemberResponseDto();
        }

        /// <summary>
        /// Copies the full stored row for the delete reply, including audit ids, the deleted flag,
        /// the PDF link and the email-sent status.
        /// </summary>
        public static VisitorDeleteResponseDto MapToDeleResponseDto(this Visitor source)
        {
            if (source != null)
            {
                // As in MapToResponseDto, a non-zero CashierId counts as approved.
                return new VisitorDeleteResponseDto()
                {
                    Id = source.Id,
                    Name = source.Name,
                    Phone = source.Phone,
                    Email = source.Email,
                    ApprovalStatus = source.CashierId != 0,
                    CashierId = source.CashierId,
                    CreateDateTimeStamp = source.CreateDateTimeStamp,
                    UserAgent = source.UserAgent,
                    Source = source.Source,
                    CreatedDate = source.CreatedDate,
                    UpdatedDate = source.UpdatedDate,
                    CountOfMembers = source.CountOfMembers,
                    Signature = source.Signature,
                    VisitorConsent = source.VisitorConsent,
                    VisitorRoomNumber = source.VisitorRoomNo,
                    IsDeleted = source.IsDeleted,
                    CreatedBy = source.CreatedBy,
                    UpdatedBy = source.UpdatedBy,
                    PdfLink = source.PdfLink,
                    EmailSent = source.EmailSent,
                };
            }
            // A null visitor gives an empty DTO with every nullable field null.
            return new VisitorDeleteResponseDto();
        }
    }
}
