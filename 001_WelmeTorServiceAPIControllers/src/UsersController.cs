/*
 * Handles staff account endpoints, each delegating to IUserRepository. Create and forgot password
 * also send mail through IEmailRepository once the repository call has returned. Get, update and
 * delete share UserOrNotFound, which reads a null result as an unknown id. The user list and
 * change password pass the repository's result through without a null check. Every action except
 * forgot password needs a bearer token, because of the class-level Authorize.
 */
using WelmeTor.Service.Core.Dtos.Common;
using WelmeTor.Service.Core.Dtos.User;
using WelmeTor.Service.Core.Interfaces;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace WelmeTor.Service.API.Controllers
{
    /// <summary>
    /// Staff accounts. New users and password resets are mailed their plain password, which is
    /// stored only as a hash.
    /// </summary>
    [Route("api/v1/")]
    [ApiController]
    [Authorize]
    public class UsersController : ControllerBase
    {
        private readonly IUserRepository _userRepository;
        private readonly IEmailRepository _emailRepository;

        public UsersController(
            IUserRepository userRepository,
            IEmailRepository emailRepository)
        {
            _userRepository = userRepository;
            _emailRepository = emailRepository;
        }

        /// <summary>
        /// Create user.
        /// </summary>
        [HttpPost("users")]
        public IActionResult CreateUser(UserCreateRequestDto userCreateRequestDto)
        {
            // Null from the repository means a user that is not deleted already has this email.
            var response = _userRepository.CreateUser(userCreateRequestDto, 0);
            if (response is null)
            {
                return BadRequest(new CommonErrorResponse
                {
                    Status = 400,
                    Code = 400,
                    Path = "/error",
                    Message = "User already exists with given email."
                });
            }
            // The mail is built from the request DTO, not from the stored user, and is sent only
            // after the repository returned a user.
            _emailRepository.SendWelcomeEmailToUser(userCreateRequestDto);

            return Ok(new CommonResponse<UserCommonResponseDto>
            {
                Code = 200,
                Data = response,
                Message = "Successfully created user."
            });
        }

        /// <summary>
        /// Gets user details.
        /// </summary>
        [HttpGet("users/{id}")]
        public IActionResult GetUser(long id)
        {
            return UserOrNotFound(_userRepository.GetUserById(id), "Successfully got user details.");
        }

        /// <summary>
        /// Update user.
        /// </summary>
        [HttpPut("users/{id}")]
        public IActionResult UpdateUser(long id, UserUpdateRequestDto userUpdateRequestDto)
        {
            // A null from UpdateUser is answered as an unknown id, the same as for get.
            return UserOrNotFound(_userRepository.UpdateUser(id, userUpdateRequestDto, 0), "Successfully updated user.");
        }

        /// <summary>
        /// Deletes user.
        /// </summary>
        [HttpDelete("users/{id}")]
        public IActionResult DeleteUser(long id)
        {
            // The answer carries whatever DeleteUser returns for the removed user.
            return UserOrNotFound(_userRepository.DeleteUser(id, 0), "User deleted successfully.");
        }

        /// <summary>
        /// Get all users.
        /// </summary>
        [HttpPost("userlist")]
        public IActionResult UserList(UserListRequestDto listRequestDto)
        {
            // Returned as the repository shaped it, as the visitor list is.
            return Ok(_userRepository.GetUsers(listRequestDto));
        }

        /// <summary>
        /// Change password.
        /// </summary>
        [HttpPut("changepassword")]
        public IActionResult ChangePassword(UserRequest userRequest)
        {
            // ChangePasword's result is wrapped as it is, so the answer is 200 whatever it
            // returns, null included.
            return Ok(new CommonResponse<UserDto>
            {
                Code = 200,
                Data = _userRepository.ChangePasword(userRequest),
                Message = "Password changed successfully."
            });
        }

        /// <summary>
        /// Forgot password: a new password is generated and mailed to the user.
        /// </summary>
        [HttpPost("forgotpassword")]
        [AllowAnonymous]
        public IActionResult ForgotPassword([FromQuery] string email)
        {
            // The user is looked up by email alone; no token is needed here.
            var user = _userRepository.GetUserDetails(email);
            if (user is null)
            {
                return NotFound(new CommonErrorResponse
                {
                    Status = 404,
                    Code = 404,
                    Path = "/error",
                    Message = "Cannot find user with given email."
                });
            }
            // The new plain password comes back only through the out parameter and goes straight
            // into the mail.
            _userRepository.GeneratePassword(user.Id, out string password);
            _emailRepository.SendForgotPasswordEmailToUser(user.Name, user.Email, password);

            // Data is left null, so the new password is never part of the response.
            return Ok(new CommonResponse<string>
            {
                Code = 200,
                Message = "New password sent by email."
            });
        }

        /// <summary>
        /// A null user gives 404 with one fixed message; any other user gives 200 with the caller's
        /// message.
        /// </summary>
        private IActionResult UserOrNotFound(UserCommonResponseDto user, string message)
        {
            if (user is null)
            {
                return NotFound(new CommonErrorResponse
                {
                    Status = 404,
                    Code = 404,
                    Path = "/error",
                    Message = "Cannot find user with given id."
                });
            }

            return Ok(new CommonResponse<UserCommonResponseDto>
            {
                Code = 200,
                Data = user,
                Message = message
            });
        }
    }
}
