/*
 * Creates, reads, updates and soft-deletes visitor members, rows with a first name, a last name
 * and an age linked to a visitor by VisitorId, through the shared WelmeTorDbContext. Reads and
 * updates skip rows marked IsDeleted, while delete finds a row whether it is already deleted or
 * not. CreatedBy and UpdatedBy are always written as 0, and the age is converted from the request
 * to an int.
 */
using WelmeTor.Service.Core.Dtos.VisitorMember;
using WelmeTor.Service.Core.Extensions;
using WelmeTor.Service.Core.Helper;
using WelmeTor.Service.Core.Interfaces;
using WelmeTor.Service.DataModels;
using WelmeTor.Service.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelmeTor.Service.Core.Repositories
{
    public class VisitorMemberRepository : RepositoryBase<VisitorMemberRepository>, IVisitorMemberRepository
    {
        public VisitorMemberRepository(WelmeTorDbContext dbContext) : base(dbContext)
        {

        }

        /// <summary>
        /// MemberAge goes through Convert.ToInt32, so a value that is not a whole number throws
        /// before anything is added. VisitorId is stored as given, with no check here that such a
        /// visitor exists.
        /// </summary>
        public VisitorMemberResponseDto CreateVisitorMember(VisitorMemberRequestDto visitorMemberRequestDto)
        {
            VisitorMember visitorMember2 = new VisitorMember()
            {
                Age = Convert.ToInt32(visitorMemberRequestDto.MemberAge),
                MemberFirstName = visitorMemberRequestDto.MemberFirstName,
                MemberLastName = visitorMemberRequestDto.MemberLastName,
                VisitorId = visitorMemberRequestDto.VisitorId,
                CreatedDate = Helpers.GetCurrentDateTime(),
                CreatedBy = 0,
                IsDeleted = false,
            };

            this.DbContext.VisitorMembers.Add(visitorMember2);
            // SaveChanges fills visitorMember2.Id, which the response below returns.
            this.DbContext.SaveChanges();

            return new VisitorMemberResponseDto()
            {
                Id = visitorMember2.Id,
                VisitorId = visitorMemberRequestDto.VisitorId,
                MemberFirstName = visitorMemberRequestDto.MemberFirstName,
                MemberLastName = visitorMember2.MemberLastName,
                MemberAge = Convert.ToInt32(visitorMemberRequestDto.MemberAge)
            };
        }

        /// <summary>
        /// The lookup ignores IsDeleted, so deleting an already-deleted member succeeds again; only
        /// an unknown id gives null.
        /// </summary>
        public VisitorMemberDto DeleteVisitorMember(long id)
        {
            var visitorMemberDelete = DbContext.VisitorMembers.FirstOrDefault(x => x.Id == id);

            if (visitorMemberDelete == null)
            {
                return null;
            }
            visitorMemberDelete.IsDeleted = true;
            DbContext.VisitorMembers.Update(visitorMemberDelete);
            DbContext.SaveChanges();
            var resultMap = VisitorMemberExtention.MapToDto(visitorMemberDelete);
            return resultMap;
        }

        public VisitorMemberResponseDto GetVisitorMemberById(long id)
        {
            // A soft-deleted member gives null, the same as an unknown id.
            var visitorModelMemberList = DbContext.VisitorMembers.FirstOrDefault(x => x.Id == id && x.IsDeleted == false);

            if (visitorModelMemberList == null)
            {
                return null;
            }
            VisitorMemberResponseDto visitorMemberResponseDto = new VisitorMemberResponseDto()
            {
                Id = visitorModelMemberList.Id,
                VisitorId = visitorModelMemberList.VisitorId,
                MemberFirstName = visitorModelMemberList.MemberFirstName,
                MemberLastName = visitorModelMemberList.MemberLastName,
                MemberAge = visitorModelMemberList.Age
            };

            return visitorMemberResponseDto;
        }

        public List<VisitorMemberResponseDto> GetVisitorMembers()
        {
            // Soft-deleted members are left out, as in the by-id lookup.
            var visitorModelMemberList = this.DbContext.VisitorMembers.Where(x => x.IsDeleted == false).ToList();

            // The mapping runs in memory after ToList, giving one response per remaining row.
            List<VisitorMemberResponseDto> visitorMemberResponseDto = visitorModelMemberList.Select(vm => new VisitorMemberResponseDto()
            {
                Id = vm.Id,
                VisitorId = vm.VisitorId,
                MemberFirstName = vm.MemberFirstName,
                MemberLastName = vm.MemberLastName,
                MemberAge = vm.Age
            }).ToList();

            return visitorMemberResponseDto;
        }

        /// <summary>
        /// Only a member that exists and is not deleted can be changed, found by the Id in the
        /// request. The names, the age and VisitorId are all replaced from the request, so a member
        /// can be moved to another visitor.
        /// </summary>
        public VisitorMemberResponseDto UpdateVisitorMember(VisitorMemberRequestDto visitorMemberRequestDto)
        {
            var visitorMemberUpdates = DbContext.VisitorMembers.FirstOrDefault(x => x.Id == visitorMemberRequestDto.Id && x.IsDeleted == false);

            if (visitorMemberUpdates == null)
            {
                return null;
            }
            visitorMemberUpdates.UpdatedBy = 0;
            visitorMemberUpdates.UpdatedDate = Helpers.GetCurrentDateTime();
            // A MemberAge that cannot be converted throws here, before SaveChanges, so nothing is
            // saved by this call.
            visitorMemberUpdates.Age = Convert.ToInt32(visitorMemberRequestDto.MemberAge);
            visitorMemberUpdates.MemberFirstName = visitorMemberRequestDto.MemberFirstName;
            visitorMemberUpdates.MemberLastName = visitorMemberRequestDto.MemberLastName;
            visitorMemberUpdates.VisitorId = visitorMemberRequestDto.VisitorId;
            DbContext.VisitorMembers.Update(visitorMemberUpdates);
            DbContext.SaveChanges();

            VisitorMemberResponseDto visitorMemberresponseDto = new VisitorMemberResponseDto()
            {
                Id = visitorMemberUpdates.Id,
                VisitorId = visitorMemberRequestDto.VisitorId,
                MemberFirstName = visitorMemberRequestDto.MemberFirstName,
                MemberLastName = visitorMemberRequestDto.MemberLastName,
                MemberAge = Convert.ToInt32(visitorMemberRequestDto.MemberAge)
            };

            return visitorMemberresponseDto;
        }
    }
}
