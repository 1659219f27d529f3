/*
 * Sends three kinds of email, each returning void: a welcome to a created user, a password email,
 * and a visitor welcome taking a PDF path.
 */
using WelmeTor.Service.Core.Dtos.User;

namespace WelmeTor.Service.Core.Interfaces
{
    public interface IEmailRepository
    {
        void SendWelcomeEmailToUser(UserCreateRequestDto userCreateRequestDto);
        void SendForgotPasswordEmailToUser(string Name, string Email, string Password);
        void SendWelcomeEmailToVisitor(string userName, string email, string pdfFilePath);
    }
}
