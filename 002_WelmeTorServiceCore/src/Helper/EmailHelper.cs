using System.Net;
using System.Net.Mail;

namespace WelmeTor.Service.Core.Helper
{
    public static class EmailHelper
    {
        /// <summary>
        /// Sends through SES's SMTP interface, as no SES SDK is at hand; host, port, credentials,
        /// sender and TLS are the Smtp settings. An empty attachmentPath sends no attachment.
        /// </summary>
        public static void SendEmailUsingSES(string to, string subject, string htmlBody, string attachmentPath)
        {
            var settings = ConfigurationManager.AppSetting.GetSection("Smtp");
            using var message = new MailMessage(settings["From"], to, subject, htmlBody) { IsBodyHtml = true };
            if (!string.IsNullOrEmpty(attachmentPath))
            {
                message.Attachments.Add(new Attachment(attachmentPath));
            }
            using var client = new SmtpClient(settings["Host"], Convert.ToInt32(settings["Port"]))
            {
                EnableSsl = settings["EnableSsl"] == "true"
            };
            if (!string.IsNullOrEmpty(settings["UserName"]))
            {
                client.Credentials = new NetworkCredential(settings["UserName"], settings["Password"]);
            }
            client.Send(message);
        }
    }
}
