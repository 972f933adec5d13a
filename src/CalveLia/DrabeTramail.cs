/*
 * Sends one HTML email through an SMTP host, logging in with the given user name and password. The
 * same user name is also used as the sender address.
 */
using System;
using System.Net;
using System.Net.Mail;
namespace CalveLia
{
    public class DrabeTramail
    {
        public void sendmail(string server, string username, string password, string toaddr, string titel, string body)
        {
            using (SmtpClient smtpserver = new SmtpClient())
            {
                smtpserver.Host = server;
                smtpserver.UseDefaultCredentials = false;
                smtpserver.Credentials = new NetworkCredential(username, password);
                smtpserver.DeliveryMethod = SmtpDeliveryMethod.Network;
                MailMessage msg = new MailMessage(username, toaddr, titel, body);
                // Encoding.Default is the platform's default text encoding, not a fixed one such
                // as UTF-8.
                msg.BodyEncoding = System.Text.Encoding.Default;
                msg.IsBodyHtml = true;
                // Any failure, including a bad address or an unreachable server, reaches the caller.
                smtpserver.Send(msg);
                msg.Dispose();
            }
        }
    }
}
