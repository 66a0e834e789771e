using System;
using System.Configuration;
using System.Net.Mail;

namespace SALEMERCHANT.CLASS
{
    /// <summary>
    /// Mails the vendor's admin through the SMTP server named in App.config.
    /// </summary>
    public static class SendAdminMail
    {
        public static void SendAdminEmail(string to, string subject, string message)
        {
            using (SmtpClient client = new SmtpClient(ConfigurationManager.AppSettings["SmtpHost"], Convert.ToInt32(ConfigurationManager.AppSettings["SmtpPort"])))
            using (MailMessage mail = new MailMessage(ConfigurationManager.AppSettings["SmtpFrom"], to, subject, message))
            {
                client.Send(mail);
            }
        }
    }
}
