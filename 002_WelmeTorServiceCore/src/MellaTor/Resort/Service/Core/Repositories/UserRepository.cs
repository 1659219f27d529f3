/*
 * Reads and writes user accounts through the shared WelmeTorDbContext, pairing each User row with
 * a UserRole row that holds its role id. Create, update, password change and password generation
 * all pass plain passwords through the injected IPasswordEncoder before storing them, and every
 * UserCommonResponseDto built here has Password set to null. Deletion is soft: it only sets
 * IsDeleted, and the duplicate-email check and the list skip deleted rows. GetUsers builds one
 * IQueryable of users joined to their roles, narrows and reorders it from the request, then counts
 * and pages it before turning role ids into names from UserRolesEnum.
 */
using WelmeTor.Service.Core.Dtos.Common;
using WelmeTor.Service.Core.Dtos.Enums;
using WelmeTor.Service.Core.Dtos.List;
using WelmeTor.Service.Core.Dtos.User;
using WelmeTor.Service.Core.Extensions;
using WelmeTor.Service.Core.Helper;
using WelmeTor.Service.Core.Interfaces;
using WelmeTor.Service.DataModels;
using WelmeTor.Service.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace WelmeTor.Service.Core.Repositories
{
    public class UserRepository : RepositoryBase<UserRepository>, IUserRepository
    {
        /// <summary>
        /// Turns plain passwords into the stored form; each method here that writes a password goes
        /// through it.
        /// </summary>
        private readonly IPasswordEncoder _passwordEncoder;
        public UserRepository(WelmeTorDbContext dbContext,  IPasswordEncoder passwordEncoder) : base(dbContext)
        {
            _passwordEncoder = passwordEncoder;
        }

        /// <summary>
        /// Looks up the user and the first UserRole row with that user id; with no user, null is
        /// returned. RoleId comes from that role row, and Roles is left null, unlike in GetUsers
        /// where it holds the role name.
        /// </summary>
        public UserCommonResponseDto GetUserById(long id)
        {
            var user = DbContext.Users.FirstOrDefault(x => x.Id == id);
            var roles = DbContext.UserRoles.FirstOrDefault(x => x.UserId == id);
            if (user == null)
            {
                return null;
            }

            var userCommonResponseDto = new UserCommonResponseDto
            {
                Id = user.Id,
                Email = user.Email,
                Password = null,
                Name = user.Name,
                Enabled = user.Enabled,               
                Active = user.IsActive == 1,
                LastLogin = user.LastLogin != null ? (DateTime?)user.LastLogin.Value : null,
                RoleId = roles.RoleId,
                Roles = null
            };
            return userCommonResponseDto;
        }

        /// <summary>
        /// Returns null when a non-deleted user already has the same email, so the email of a
        /// deleted user can be used again. Active is stored as 1 only for the exact text "true";
        /// any other value, "True" included, stores 0.
        /// </summary>
        public UserCommonResponseDto CreateUser(UserCreateRequestDto userCreateRequestDto, long createdBy)
        {
            // Check if user already exists
            var existingUser = DbContext.Users.FirstOrDefault(x => x.Email == userCreateRequestDto.Email && x.IsDeleted == false);
            if (existingUser != null)
            {
                return null; // User already exists
            }

            // The user and its role row are saved together or not at all.
            using var transaction = DbContext.Database.BeginTransaction();
            // Create new user
            var newUser = new User
            {
                Email = userCreateRequestDto.Email,
                Name = userCreateRequestDto.Name,
                Password = _passwordEncoder.Encode(userCreateRequestDto.Password),
                Enabled = 1,
                IsActive = userCreateRequestDto.Active == "true" ? 1 : 0,
                IsDeleted = false,
                CreatedBy = createdBy,
                CreatedDate = Helpers.GetCurrentDateTime()
            };
            DbContext.Users.Add(newUser);
            // This first SaveChanges makes the database assign newUser.Id, which the role row
            // below needs as its UserId.
            DbContext.SaveChanges();
            // RoleId comes in as a value to convert; a value that cannot be converted throws before
            // the commit, so the user row is rolled back with it.
            var userRoles = new UserRole
            {
                UserId= newUser.Id,
                RoleId = Convert.ToInt64(userCreateRequestDto.RoleId)
            };

            DbContext.UserRoles.Add(userRoles);
            DbContext.SaveChanges();
            // Commit is reached only after both rows are saved; if an exception stops the method
            // before it, disposing the transaction rolls both rows back.
            transaction.Commit();

            // Return response DTO
            return new UserCommonResponseDto
            {
                Id = newUser.Id,
                Name = newUser.Name,
                Email = newUser.Email,
                Password = null,
                Enabled = newUser.Enabled,
                Active = newUser.IsActive == 1,
                RoleId = userRoles.RoleId,
                Roles = null
            };
        }

        /// <summary>
        /// Overwrites Name, Active and the role id from the request. The password changes only when
        /// a non-empty one is given, otherwise the stored value is kept. Email and Enabled are
        /// never changed here.
        /// </summary>
        public UserCommonResponseDto UpdateUser(long id, UserUpdateRequestDto userUpdateRequestDto, long updatedBy)
        {
            var user = DbContext.Users.FirstOrDefault(x => x.Id == id);
            var userRoles = DbContext.UserRoles.FirstOrDefault(x => x.UserId == id);
            if (user == null)
            {
                return null; 
            }

            if(user != null)
            {
                user.Name = userUpdateRequestDto.Name;
                if (!string.IsNullOrEmpty(userUpdateRequestDto.Password))
                {
                    user.Password = _passwordEncoder.Encode(userUpdateRequestDto.Password);
                }
                user.IsActive = userUpdateRequestDto.Active == "true" ? 1 : 0;
                user.UpdatedBy = updatedBy;
                user.UpdatedDate = Helpers.GetCurrentDateTime();

                // A RoleId that cannot be converted throws here, before SaveChanges, so none of
                // the changes made above are saved by this call.
                userRoles.RoleId = Convert.ToInt64(userUpdateRequestDto.RoleId);

                // One SaveChanges below writes the role row and the changes to the user loaded
                // above together.
                DbContext.UserRoles.Update(userRoles);

                DbContext.SaveChanges();
            }
            // Name, Active and RoleId are taken from the request rather than reread from the row;
            // Active is true only for the exact text "true", matching what was stored.
            return new UserCommonResponseDto()
            {
                Id = user.Id,
                Email = user.Email,
                Name = userUpdateRequestDto.Name,
                Password = null,
                Active = userUpdateRequestDto.Active == "true",
                Enabled = user.Enabled,
                LastLogin = user.LastLogin != null ? (DateTime?)user.LastLogin.Value : null,
                RoleId = Convert.ToInt64(userUpdateRequestDto.RoleId),
                Roles = null
            };
        }

        /// <summary>
        /// Soft delete: only IsDeleted is set, so both rows stay and GetUserById still finds the
        /// user. The response shows the user as it was, with RoleId from its role row.
        /// </summary>
        public UserCommonResponseDto DeleteUser(long id, long deletedBy)
        {
            var user = DbContext.Users.FirstOrDefault(x => x.Id == id);
            var userRoles = DbContext.UserRoles.FirstOrDefault(x => x.UserId == id);
            if (user == null)
            {
                return null;
            }

            if(user != null)
            {
                user.IsDeleted = true;
                DbContext.SaveChanges();
            }

            return new UserCommonResponseDto
            {
                Id = user.Id,
                Email = user.Email,
                Name = user.Name,
                Password = null,
                Enabled = user.Enabled,
                Active = user.IsActive == 1,
                LastLogin = user.LastLogin != null ? (DateTime?)user.LastLogin.Value : null,
                RoleId = userRoles.RoleId,
                Roles = null
            };
        }

        /// <summary>
        /// Same paging rules as the visitor list: PageNo is zero-based, and a PageSize of 0 or
        /// less returns every matching user. Deleted users are left out, and Roles holds the
        /// role's name.
        /// </summary>
        public CommonResponse<ListReponseContent<UserListResponseDto>> GetUsers(UserListRequestDto requestDto)
        {
            // An inner join, so a user with no UserRole row is left out and one with several role
            // rows appears once per row. A null IsDeleted counts as not deleted. Without a sort
            // request, the newest id comes first.
            IQueryable<UserListResponseDto> query = DbContext.Users
            .Where(u => u.IsDeleted == null || u.IsDeleted == false)
            .Join(DbContext.UserRoles, u => u.Id, r => r.UserId, (u, r) => new UserListResponseDto
            {
                Id = u.Id,
                Name = u.Name,
                Email = u.Email,
                RoleId = r.RoleId,
                Active = u.IsActive == 1,
                LastLogin = u.LastLogin
            })
            .OrderByDescending(u => u.Id);
            var search = requestDto.ColumnValueSearchlist;
            if (search != null)
            {
                if (!string.IsNullOrEmpty(search.SeachId))
                {
                    // Matches on the id's text, so a search of "12" finds ids 12, 112 and 1203.
                    query = query.Where(x => x.Id.ToString().Contains(search.SeachId));
                }
                if (!string.IsNullOrEmpty(search.SeachName))
                {
                    query = query.Where(x => x.Name.Contains(search.SeachName));
                }
                if (!string.IsNullOrEmpty(search.SeachEmail))
                {
                    query = query.Where(x => x.Email.Contains(search.SeachEmail));
                }
                if (!string.IsNullOrEmpty(search.SeachIsActive))
                {
                    // Matched against the bool's text, as the visitor list does with ApprovalStatus.
                    query = query.Where(x => x.Active.ToString().Contains(search.SeachIsActive));
                }
                if (!string.IsNullOrEmpty(search.SeachRole))
                {
                    // Role names live in UserRolesEnum, not in the database, so the text is turned
                    // into the role ids whose name holds it.
                    var roleIds = System.Enum.GetValues<UserRolesEnum>()
                        .Where(r => r.ToString().Contains(search.SeachRole, StringComparison.OrdinalIgnoreCase))
                        .Select(r => (long)r).ToList();
                    // The role-name match ignores case; text found in no role name leaves roleIds
                    // empty, and then no user matches.
                    query = query.Where(x => roleIds.Contains(x.RoleId));
                }
            }
            // Sorting applies only when both SortBy and SortDir are given. Any SortDir other than
            // "asc", in any case, sorts descending, and an unknown SortBy keeps the id-descending
            // order.
            if (!string.IsNullOrWhiteSpace(requestDto.SortBy) && !string.IsNullOrWhiteSpace(requestDto.SortDir))
            {
                var asc = requestDto.SortDir.ToLower() == "asc";
                switch (requestDto.SortBy.ToLower())
                {
                    case "id":
                        query = asc ? query.OrderBy(x => x.Id) : query.OrderByDescending(x => x.Id);
                        break;
                    case "name":
                        query = asc ? query.OrderBy(x => x.Name) : query.OrderByDescending(x => x.Name);
                        break;
                    case "email":
                        query = asc ? query.OrderBy(x => x.Email) : query.OrderByDescending(x => x.Email);
                        break;
                    case "role":
                        query = asc ? query.OrderBy(x => x.RoleId) : query.OrderByDescending(x => x.RoleId);
                        break;
                    case "active":
                        query = asc ? query.OrderBy(x => x.Active) : query.OrderByDescending(x => x.Active);
                        break;
                    case "lastlogin":
                        query = asc ? query.OrderBy(x => x.LastLogin) : query.OrderByDescending(x => x.LastLogin);
                        break;
                }
            }
            // Counted after filtering but before paging, so the total is the same for every page.
            var total = query.Count();
            // Example: 23 matches with PageSize 10 gives Math.Ceiling(2.3) = 3 pages; with
            // PageSize 0 or less, TotalPages is 0.
            var totalPages = requestDto.PageSize > 0 ? (int)Math.Ceiling((decimal)total / requestDto.PageSize) : 0;
            var sort = new Sort { Empty = total == 0, Sorted = true, Unsorted = false };
            // Example: PageNo 2 with PageSize 10 skips 20 rows and takes rows 21 to 30.
            var users = requestDto.PageSize > 0
                ? query.Skip(requestDto.PageNo * requestDto.PageSize).Take(requestDto.PageSize).ToList()
                : query.ToList();
            // Done in memory after ToList, because the name comes from UserRolesEnum; a RoleId
            // with no enum member gives its number as text.
            users.ForEach(x => x.Roles = ((UserRolesEnum)x.RoleId).ToString());
            // With PageSize 0, TotalPages is 0, so Last is true for any PageNo of 0 or more; Paged
            // stays true either way.
            return new CommonResponse<ListReponseContent<UserListResponseDto>>
            {
                Message = "Successfully got list of users.",
                Data = new ListReponseContent<UserListResponseDto>
                {
                    Content = users,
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
                    NumberOfElements = users.Count,
                    First = requestDto.PageNo == 0,
                    Empty = total == 0
                },
                Code = 200
            };
        }

        /// <summary>
        /// Returns the entity or null, and soft-deleted users are found too.
        /// </summary>
        public User SelectUserById(long id)
        {
            return DbContext.Users.FirstOrDefault(x => x.Id == id);
        }

        /// <summary>
        /// Stores the encoded NewPassword for the user with userUpdate.Id; the current password is
        /// not compared here.
        /// </summary>
        public UserDto ChangePasword(UserRequest userUpdate)
        {
            User user = new User();
            user = SelectUserById(userUpdate.Id);
            user.Password = _passwordEncoder.Encode(userUpdate.NewPassword);
            DbContext.Users.Update(user);
            DbContext.SaveChanges();
            var resultMap = UserExtension.MapToDto(user);
            return resultMap;
        }

        /// <summary>
        /// Exact email match, soft-deleted users included; null when none matches.
        /// </summary>
        public UserDto GetUserDetails(string emailId)
        {
            var resultMap = DbContext.Users.FirstOrDefault(x => x.Email == emailId);
            if (resultMap == null)
            {
                return null;
            }
            return UserExtension.MapToDto(resultMap);
        }

        /// <summary>
        /// Sets a fresh six-character password, storing only its encoded form and handing the plain
        /// text back through the out parameter. An unknown id gives null with an empty string.
        /// </summary>
        public UserDto GeneratePassword(long id, out string newPasswordString)
        {
            var updateUser = DbContext.Users.FirstOrDefault(x => x.Id == id);
            if (updateUser == null)
            {
                newPasswordString = string.Empty;
                return null;
            }
            var newPassword = GeneratePassword(6);
            updateUser.Password = _passwordEncoder.Encode(newPassword);
            DbContext.SaveChanges();
            newPasswordString = newPassword; 
            var resultMap = UserExtension.MapToDto(updateUser);
            return resultMap;
        }

        /// <summary>
        /// Builds a password with at least one uppercase letter, one lowercase letter, one digit
        /// and '@', then fills up to length from the full set. Length 6 gives four characters of
        /// fixed kind and two free ones; a length under 4 still gives 4 characters.
        /// </summary>
        private string GeneratePassword(int length)
        {
            string allowedChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789@";

            StringBuilder passwordBuilder = new StringBuilder();

            // Append at least one character from each required category
            passwordBuilder.Append("ABCDEFGHIJKLMNOPQRSTUVWXYZ"[RandomNumberGenerator.GetInt32("ABCDEFGHIJKLMNOPQRSTUVWXYZ".Length)]); // Uppercase
            passwordBuilder.Append("abcdefghijklmnopqrstuvwxyz"[RandomNumberGenerator.GetInt32("abcdefghijklmnopqrstuvwxyz".Length)]); // Lowercase
            passwordBuilder.Append("0123456789"[RandomNumberGenerator.GetInt32("0123456789".Length)]); // Digit
            // '@' is the only symbol in its set, so this step always appends '@'.
            passwordBuilder.Append("@"[RandomNumberGenerator.GetInt32("@".Length)]); // Special symbol

            // Fill the rest of the password length with random characters from the allowed set
            for (int i = 4; i < length; i++)
            {
                // Each free character is drawn from the full set, so it may repeat a kind already
                // present.
                passwordBuilder.Append(allowedChars[RandomNumberGenerator.GetInt32(allowedChars.Length)]);
            }

            // Shuffle the characters in the password to make it more secure
            string password = new string(passwordBuilder.ToString().ToCharArray().OrderBy(c => RandomNumberGenerator.GetInt32(int.MaxValue)).ToArray());
            // The random-key sort before this puts the guaranteed characters at random places
            // instead of always in the first four.
            return password;
        }

    }
}
