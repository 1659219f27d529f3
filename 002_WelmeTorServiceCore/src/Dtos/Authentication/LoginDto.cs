/*
 * Credentials posted to login; Password is plain text, checked against the stored hash.
 */
namespace WelmeTor.Service.Core.Dtos.Authentication
{
    public class LoginDto
    {
        public string Email { get; set; }
        public string Password { get; set; }
    }
}
