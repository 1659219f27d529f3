/*
 * Stores and reads visitor records through the EF Core context passed to the base class. It covers
 * five jobs: creating a visitor with its members in one transaction, soft deletion, lookup by id,
 * recording cashier approval, and building a filtered, sorted, paged list. Every query skips rows
 * whose IsDeleted flag is set, and GetVisitors also treats a null flag as not deleted. Members are
 * written through the injected member repository, and a stored PDF link is turned into a URL by
 * the injected S3 repository.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using WelmeTor.Service.Core.Helper;
using WelmeTor.Service.Core.Dtos.Visitor;
using WelmeTor.Service.Core.Interfaces;
using WelmeTor.Service.Core.Dtos.VisitorMember;
using WelmeTor.Service.Core.Extensions;
using WelmeTor.Service.DataModels;
using WelmeTor.Service.EntityFrameworkCore;
using static WelmeTor.Service.Core.Helper.Enum;
using WelmeTor.Service.Core.Dtos.Common;
using Microsoft.EntityFrameworkCore.Storage;
using WelmeTor.Service.Core.Dtos.List;

namespace WelmeTor.Service.Core.Repositories
{
    public class VisitorRepository : RepositoryBase<VisitorRepository>,IVisitorRepository
    {
        private readonly IVisitorMemberRepository _visitorMember;
        private readonly IS3Repository _s3Repository;
        public VisitorRepository(WelmeTorDbContext dbContext, IVisitorMemberRepository visitorMember, IS3Repository s3Repository) : base(dbContext) 
        {
            this._visitorMember = visitorMember;
            this._s3Repository = s3Repository;
        }
        /// <summary>
        /// Builds the visitor from the request. If VisitorName is null or empty, the name falls
        /// back to the first and last name joined by a space, so "Ann" and "Lee" give "Ann Lee".
        /// CountOfMembers is taken from the size of the request list, not from the rows actually
        /// saved, and a null Members list throws before anything is written.
        /// </summary>
        public VisitorCreateResponseDto CreateVisitor(VisitorCreateRequestDto visitorRequestDto, int createdBy, string userAgent, string source)
        {
            int memberCount = visitorRequestDto.Members.Count;
            Visitor? objVisitor = new Visitor
            {
                Name = !String.IsNullOrEmpty(visitorRequestDto.VisitorName)? visitorRequestDto.VisitorName: visitorRequestDto.FirstName +" "+ visitorRequestDto.LastName,
                Email = visitorRequestDto.Email,
                Phone = visitorRequestDto.Phone,
                EmailSent = false,
                CreatedBy = createdBy,
                UpdatedBy = createdBy,
                CreatedDate = Helpers.GetCurrentDateTime(),
                CreateDateTimeStamp = Convert.ToInt64(Helpers.GetCurrentDateTime().ToUnixTime()),
				UserAgent = userAgent,
                Source = source,
                IsDeleted = false,
                Signature = visitorRequestDto.Signature,
                VisitorConsent = visitorRequestDto.VisitorConsent,
                VisitorRoomNo=visitorRequestDto.VisitorRoomNumber,
                UpdatedDate=Helpers.GetCurrentDateTime(),
                CountOfMembers = memberCount,
            };
            using IDbContextTransaction transaction = this.DbContext.Database.BeginTransaction();
            this.DbContext.Visitors.Add(objVisitor ?? default!);
            // The visitor must be saved before the loop so that objVisitor.Id is assigned and can
            // be stamped onto each member as its VisitorId.
            this.DbContext.SaveChanges();
            // Each member is saved through the member repository, on the same context and inside
            // the visitor's transaction, so a failing member rolls the visitor back with it.
            foreach (var item in visitorRequestDto.Members)
            {
                item.VisitorId = objVisitor.Id;
                _visitorMember.CreateVisitorMember(item);
            }
            // Commits only after every member has been created. If an exception leaves the method
            // earlier, the using declaration disposes the uncommitted transaction, which rolls it
            // back.
            transaction.Commit();
            // Members are read back from the database after the commit, so the response shows the
            // stored, non-deleted rows and not the request items.
            var memberdata = DbContext.VisitorMembers.Where(x => x.VisitorId == objVisitor.Id && x.IsDeleted == false).ToList();
            var memberdto = new List<VisitorMemberResponseDto>();
            foreach (var member in memberdata)
            {
                memberdto.Add(member.MapToMemberCreateResponseDto());
            }
            var response = objVisitor.MapToCreateResponseDto(memberdto);
            return response;
        }
        /// <summary>
        /// Soft delete: the row stays in the table with IsDeleted set and EmailSent forced to true.
        /// It returns null when no live visitor has this id, so a second delete of the same id also
        /// returns null.
        /// </summary>
        public VisitorDeleteResponseDto DeleteVisitor(long id, int deleteBy) {
            var visitor = DbContext.Visitors.FirstOrDefault(x => x.Id == id && x.IsDeleted == false);
            if (visitor is null)
            {
                return null;
            }
            else if (visitor is not null)
            {
                visitor.IsDeleted = true;
                visitor.UpdatedBy = deleteBy;
                visitor.EmailSent = true;
                DbContext.Visitors.Update(visitor);
                DbContext.SaveChanges();
                return visitor.MapToDeleResponseDto();
            }
            return new VisitorDeleteResponseDto();
        }

        /// <summary>
        /// Returns null for a missing or deleted visitor. Otherwise it combines the visitor, its
        /// live members and the name of its cashier into one response.
        /// </summary>
        public VisitorResponseDto GetVisitorById(long id)
        {
            var objVisitor = DbContext.Visitors.FirstOrDefault(x => x.Id == id && x.IsDeleted==false);
            if (objVisitor is null)
            {
                return null;
            }
			else
			{
                objVisitor.CreatedDate = objVisitor.CreatedDate;
                // The cashier lookup also skips deleted users, so names stays null when CashierId
                // is unset or points to a deleted or unknown user.
                var cashiername = DbContext.Users.FirstOrDefault(x => x.Id == objVisitor.CashierId && x.IsDeleted == false);
                var names = cashiername?.Name;
                var members = DbContext.VisitorMembers.Where(x => x.VisitorId == objVisitor.Id && x.IsDeleted == false).ToList();
                var memberdto = new List<VisitorMemberResponseDto>();
                foreach (var member in members)
                {
                    memberdto.Add(member.MapToMemberDto());
                }
                var response = objVisitor.MapToResponseDto(memberdto,names);
                return response;
            }
        }


		/// <summary>
		/// Records approval by setting the cashier, the update time and an ApprovalStatus of 1,
		/// which GetVisitors reports as true. The entity came from a tracked query, so SaveChanges
		/// writes these changes without an Update call. It returns null when the visitor is missing
		/// or deleted.
		/// </summary>
		public VisitorCreateResponseDto UpdateVisitor(VisitorUpdateRequestDto visitorDto) 
        {
            var visitor= DbContext.Visitors.FirstOrDefault(x => x.Id == visitorDto.Id && x.IsDeleted == false);
            if (visitor is null)
            {
                return null;
            }
            else
            {
                visitor.CashierId = visitorDto.CashierId;
                visitor.UpdatedDate = Helpers.GetCurrentDateTime();
                visitor.ApprovalStatus = 1;
                DbContext.SaveChanges();
                return visitor.MapToUpdateResponseDto();
            }
        }
		/// <summary>
		/// Returns null when the visitor is missing, deleted or has no stored PdfLink. Otherwise
		/// the S3 repository turns the stored link into a URL.
		/// </summary>
		public string GetVisitorPdf(long id) {
			var visitor = DbContext.Visitors.FirstOrDefault(x => x.Id == id && x.IsDeleted == false);
			if (visitor is null || String.IsNullOrEmpty(visitor.PdfLink))
			{
				return null;
			}
			return _s3Repository.GetUrl(visitor.PdfLink);
		}
		/// <summary>
		/// Composes a single IQueryable step by step: projection, column filters, date range and
		/// sort. It then counts the result and reads one page. Nothing runs against the database
		/// until Count or ToList is called.
		/// </summary>
		public CommonResponse<ListReponseContent<VisitorListResponseDto>>  GetVisitors(VisitorListRequestDto requestDto)
		{
            // The default order is newest first. A valid SortBy and SortDir applied later replaces
            // it. Null email, phone and PDF values are projected as empty strings.
            IQueryable<VisitorListResponseDto> query = DbContext.Visitors
            .Where(v => v.IsDeleted == null || v.IsDeleted == false)
            .OrderByDescending(v => v.CreatedDate)
            .Select(v => new VisitorListResponseDto
            {
                Name = v.Name,
                Email = string.IsNullOrEmpty(v.Email)?string.Empty:v.Email,
                Id = v.Id,
                Phone = string.IsNullOrEmpty(v.Phone) ? string.Empty : v.Phone,
                ApprovalStatus = v.ApprovalStatus == 1 ? true : false,
                CountOfMembers = v.CountOfMembers,
                PdfLink =string.IsNullOrEmpty(v.PdfLink)?string.Empty:v.PdfLink,
                CreatedDate = v.CreatedDate,
                VisitorRoomNumber = v.VisitorRoomNo
              });
            if (requestDto.ColumnValueSearchlist != null)
            {
                // The id filter matches on the text form of the id, so "12" matches 12, 112 and
                // 1203.
                if (!string.IsNullOrEmpty(requestDto.ColumnValueSearchlist.Id))
                {
                    query = query.Where(x => x.Id.ToString().Contains(requestDto.ColumnValueSearchlist.Id));
                }
                if (!string.IsNullOrEmpty(requestDto.ColumnValueSearchlist.Name))
                {
                    query = query.Where(x => x.Name.Contains(requestDto.ColumnValueSearchlist.Name));
                }
                if (!string.IsNullOrEmpty(requestDto.ColumnValueSearchlist.Phone))
                {
                    query = query.Where(x => x.Phone.Contains(requestDto.ColumnValueSearchlist.Phone));
                }
                if (!string.IsNullOrEmpty(requestDto.ColumnValueSearchlist.Email))
                {
                    query = query.Where(x => x.Email.Contains(requestDto.ColumnValueSearchlist.Email));
                }
                if (!string.IsNullOrEmpty(requestDto.ColumnValueSearchlist.VisitorRoomNumber))
                {
                    query = query.Where(x => x.VisitorRoomNumber.Contains(requestDto.ColumnValueSearchlist.VisitorRoomNumber));
                }
                if (!string.IsNullOrEmpty(requestDto.ColumnValueSearchlist.ApprovalStatus))
                {
                    query = query.Where(x => x.ApprovalStatus.ToString().Contains(requestDto.ColumnValueSearchlist.ApprovalStatus));
                }
                if (!string.IsNullOrEmpty(requestDto.ColumnValueSearchlist.Member))
                {
                    // The member search runs as a subquery on visitor ids. A visitor matches if
                    // any of its members that is not deleted has a first or last name containing
                    // the text, as in the member lists elsewhere in this class.
                    var memberFilterQuery = DbContext.Visitors
                .Join(DbContext.VisitorMembers, v => v.Id, vm => vm.VisitorId, (v, vm) => new { v, vm })
                .Where(x => (x.v.IsDeleted == null || x.v.IsDeleted == false) && x.vm.IsDeleted == false &&
                            (x.vm.MemberFirstName.Contains(requestDto.ColumnValueSearchlist.Member) ||
     x.vm.MemberLastName.Contains(requestDto.ColumnValueSearchlist.Member)))
                .Select(x => x.v.Id);
                    query = query.Where(x => memberFilterQuery.Contains(x.Id));
                }
                
            }
            // The start date is inclusive. An empty or unparsable value adds no lower bound.
            DateTime startDate;
            if (!string.IsNullOrEmpty(requestDto.StartDate) && DateTime.TryParse(requestDto.StartDate, out startDate))
            {
                query = query.Where(x => x.CreatedDate >= startDate);
            }
            // The end bound is exclusive, and DateTime.Now is only an initial value that TryParse
            // overwrites. A date without a time parses to midnight, so visitors created later on
            // that day are left out.
            DateTime endDate = DateTime.Now;
            if (!string.IsNullOrEmpty(requestDto.EndDate) && DateTime.TryParse(requestDto.EndDate, out endDate))
            {
                query = query.Where(x => x.CreatedDate < endDate);
            }
            // Sorting applies only when both SortBy and SortDir are set. Any direction other than
            // "asc" sorts descending, and an unknown SortBy keeps the newest-first order. "member"
            // sorts by the member count, not by member names.
            if (!string.IsNullOrWhiteSpace(requestDto.SortBy) && !string.IsNullOrWhiteSpace(requestDto.SortDir))
            {
                var sortDir = requestDto.SortDir.ToLower();
                switch (requestDto.SortBy.ToLower())
                {
                    case "name":
                        query = sortDir == "asc" ? query.OrderBy(x => x.Name) : query.OrderByDescending(x => x.Name);
                        break;
                    case "id":
                        query = sortDir == "asc" ? query.OrderBy(x => x.Id) : query.OrderByDescending(x => x.Id);
                        break;
                    case "email":
                        query = sortDir == "asc" ? query.OrderBy(x => x.Email) : query.OrderByDescending(x => x.Email);
                        break;
                    case "phone":
                        query = sortDir == "asc" ? query.OrderBy(x => x.Phone) : query.OrderByDescending(x => x.Phone);
                        break;
                    case "createddate":
                        query = sortDir == "asc" ? query.OrderBy(x => x.CreatedDate) : query.OrderByDescending(x => x.CreatedDate);
                        break;
                    case "member":
                        query = sortDir == "asc" ? query.OrderBy(x => x.CountOfMembers) : query.OrderByDescending(x => x.CountOfMembers);
                        break;
                    case "roomno":
                        query = sortDir == "asc" ? query.OrderBy(x => x.VisitorRoomNumber) : query.OrderByDescending(x => x.VisitorRoomNumber);
                        break;
                    case "approvalstatus":
                        query = sortDir == "asc" ? query.OrderBy(x => x.ApprovalStatus) : query.OrderByDescending(x => x.ApprovalStatus);
                        break;
                }
            }
            // The total counts all filtered rows before paging, and it feeds the page count and
            // the Empty flags.
            var total = query.Count();
            // Pages are rounded up, so 45 rows at a PageSize of 10 give 5 pages. A PageSize of
            // zero or less gives 0 pages.
            var totalPages = requestDto.PageSize > 0 ? (int)Math.Ceiling((decimal)total / requestDto.PageSize) : 0;
            var sort = new Dtos.List.Sort()
            {
                Empty = total == 0,
                Sorted = true,
                Unsorted = false
            };
            // PageNo is zero-based, so PageNo 2 with a PageSize of 10 skips 20 rows and takes the
            // next 10. When PageSize is 0, this page is empty and Content falls back to the whole
            // filtered list.
            var visitors = query.Skip((int)((requestDto.PageNo) * requestDto.PageSize)).Take(requestDto.PageSize).ToList();
            visitors.ForEach(x => x.CreatedDate = x.CreatedDate);
            return new CommonResponse<ListReponseContent<VisitorListResponseDto>>
            {
                Message = "Successfully got list of visitors.",
                Data = new ListReponseContent<VisitorListResponseDto>
                {

                    Content = requestDto.PageSize > 0 ? visitors : query.ToList(),
                    Pageable = new Pageable
                    {
                        Sort = sort,
                        Offset = requestDto.PageNo * requestDto.PageSize,
                        PageNumber = requestDto.PageNo,
                        PageSize = requestDto.PageSize,
                        Paged = true,
                        UnPaged = false
                    },
                    TotalElements = total,
                    TotalPages = totalPages,
                    Last = requestDto.PageNo >= totalPages - 1,
                    Size = requestDto.PageSize,
                    Number = requestDto.PageNo,
                    Sort = sort,
                    NumberOfElements = requestDto.PageSize > 0 ? visitors.Count : total,
                    First = requestDto.PageNo == 0,
                    Empty = total == 0
                },
                Code = 200
            };
        }
    }
}
