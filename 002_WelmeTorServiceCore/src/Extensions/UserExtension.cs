/*
 * Copies a User data model into a UserDto, turning the integer IsActive flag into a boolean and
 * passing the other fields through unchanged. A null input gives an empty UserDto.
 */
using WelmeTor.Service.Core.Dtos.User;

namespace WelmeTor.Service.Core.Extensions
{
    public static class UserExtension
    {
        // Mapping model to dto
        public static UserDto MapToDto(this DataModels.User source)
        {
            if (source != null)
            {
                // Active is true only when IsActive equals 1; any other value, such as 0 or 2,
                // maps to false.
                return new UserDto
                {
                    Id = source.Id,
                    Name = source.Name,
                    Email = source.Email,
                    Password = source.Password,
                    Active = source.IsActive == 1 ? true : false,
                    Enabled = source.Enabled,
                    LastLogin = source.LastLogin,
                    CreatedBy = source.CreatedBy,
                    CreatedDate = source.CreatedDate,
                    UpdatedBy = source.UpdatedBy,
                    UpdatedDate = source.UpdatedDate,
                    IsDeleted = source.IsDeleted,
                };
            }
            return new UserDto();
        }
    }
}
