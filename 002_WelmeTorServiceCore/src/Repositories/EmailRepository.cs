/*
 * Sends three kinds of HTML email: each method reads a template from the relative HTML folder,
 * fills its ${...} placeholders, and passes recipient, subject, body and an attachment path to
 * EmailHelper.SendEmailUsingSES. The two static settings are shared by all three methods to build
 * the logo URL.
 */
using WelmeTor.Service.Core.Dtos.User;
using WelmeTor.Service.Core.Helper;
using WelmeTor.Service.Core.Interfaces;
using System.Net.Mail;
using static System.Net.WebRequestMethods;
using log4net;

namespace WelmeTor.Service.Core.Repositories
{
    public class EmailRepository : IEmailRepository
    {

        /// <summary>
        /// Both values are read once, when the type is first used; the logo URL is their plain
        /// concatenation, so "api/" plus "logo.png" gives "api/logo.png".
        /// </summary>
        public static readonly string apiBaseURL = ConfigurationManager.AppSetting["APIBaseUrl"];
        public static readonly string HTMLLogoPath = ConfigurationManager.AppSetting["HTMLLogoPath"];

        public void SendWelcomeEmailToUser(UserCreateRequestDto userCreateRequestDto)
        {
            string body = string.Empty;
            // The path resolves against the process working directory, and a missing template
            // throws before any email is sent.
            using (System.IO.StreamReader reader = new System.IO.StreamReader(System.IO.Path.Combine("HTML", "registartion.html")))
            {
                body = reader.ReadToEnd();
            }
            // Replace swaps every occurrence, and HtmlEncode escapes characters such as < and & so
            // user values render as text; the logo URL is inserted unencoded.
            body = body.Replace("${password}", System.Net.WebUtility.HtmlEncode(userCreateRequestDto.Password));
            body = body.Replace("${username}", System.Net.WebUtility.HtmlEncode(userCreateRequestDto.Name));
            body = body.Replace("${logoImage}", apiBaseURL + HTMLLogoPath);
            // The empty fourth argument is the attachment path, which only the visitor email
            // fills.
            EmailHelper.SendEmailUsingSES(userCreateRequestDto.Email, "Welcome to Koko Registration - Registration Successful!", body, "");
        }
        public void SendForgotPasswordEmailToUser(string Name,string Email,string Password)
        {
            string body = string.Empty;
            using (System.IO.StreamReader reader = new System.IO.StreamReader(System.IO.Path.Combine("HTML", "forgotpassword.html")))
            {
                body = reader.ReadToEnd();
            }
            body = body.Replace("${password}", System.Net.WebUtility.HtmlEncode(Password));
            body = body.Replace("${username}", System.Net.WebUtility.HtmlEncode(Name));
            body = body.Replace("${logoImage}", apiBaseURL + HTMLLogoPath);
            EmailHelper.SendEmailUsingSES(Email, "Forgot Password", body, "");
        }
        public void SendWelcomeEmailToVisitor(string userName, string email,string pdfFilePath)
        {
            string body = string.Empty;
            using (System.IO.StreamReader reader = new System.IO.StreamReader(System.IO.Path.Combine("HTML", "visitorregestration.html")))
            {
                body = reader.ReadToEnd();
            }
            // The null fallback keeps a missing name from reaching HtmlEncode.
            body = body.Replace("${username}", System.Net.WebUtility.HtmlEncode(userName ?? ""));
            body = body.Replace("${logoImage}", apiBaseURL + HTMLLogoPath);
            EmailHelper.SendEmailUsingSES(email, "Welcome to Koko Registration: Your User Registration Confirmation", body, pdfFilePath);
        }
    }
}
