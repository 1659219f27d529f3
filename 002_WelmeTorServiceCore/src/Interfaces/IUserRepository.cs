/*
 * User contract: get, create, update and delete users by id, with create, update and delete also
 * taking the acting user's id, plus password change, paged listing and lookup by email.
 */
using WelmeTor.Service.Core.Dtos.Common;
using WelmeTor.Service.Core.Dtos.List;
using WelmeTor.Service.Core.Dtos.User;

namespace WelmeTor.Service.Core.Interfaces
{
    public interface IUserRepository
    {
        UserCommonResponseDto GetUserById(long id);
        UserCommonResponseDto CreateUser(UserCreateRequestDto userCreateRequestDto, long createdBy);
        UserCommonResponseDto UpdateUser(long id, UserUpdateRequestDto userUpdateRequestDto, long updatedBy);
        UserCommonResponseDto DeleteUser(long id, long deletedBy);
        UserDto ChangePasword(UserRequest userUpdate);

        CommonResponse<ListReponseContent<UserListResponseDto>> GetUsers(UserListRequestDto requestDto);
        UserDto GetUserDetails(string emailId);

        /// <summary>
        /// Returns the user, and hands the new plain password back through the out parameter.
        /// </summary>
        UserDto GeneratePassword(long id , out string newPasswordString);
    }
}
