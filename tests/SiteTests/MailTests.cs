/*
 * Runs a one-message SMTP server on loopback port 25 in a background task and has
 * DrabeTramail.sendmail deliver through it. It then checks the recorded conversation for the
 * envelope addresses, the subject, the HTML content type and the base64-encoded body. Port 25 has
 * to be free and open to this process for the test to start.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using CalveLia;
using Xunit;

namespace SiteTests
{
    public class MailTests
    {
        /// <summary>
        /// A one-mail SMTP server: accepts any login and returns the whole conversation.
        /// </summary>
        private static string Receive(TcpListener listener)
        {
            StringBuilder all = new StringBuilder();
            using (TcpClient client = listener.AcceptTcpClient())
            {
                StreamReader reader = new StreamReader(client.GetStream());
                StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" };
                writer.WriteLine("220 test");
                // data is true between DATA and the lone dot line. login counts the AUTH LOGIN
                // steps: the command sets 1 and gets 334, the user line sets 2 and gets 334, and
                // the password line sets 3 and gets 235.
                bool data = false;
                int login = 0;
                for (string line; (line = reader.ReadLine()) != null;)
                {
                    all.AppendLine(line);
                    string command = line.ToUpperInvariant();
                    if (data) { if (line == ".") { data = false; writer.WriteLine("250 queued"); } }
                    else if (command.StartsWith("EHLO")) writer.WriteLine("250-test\r\n250 AUTH LOGIN PLAIN");
                    else if (command == "AUTH LOGIN" || login == 1) { login++; writer.WriteLine("334 ok"); }
                    else if (command.StartsWith("AUTH") || login == 2) { login = 3; writer.WriteLine("235 ok"); }
                    else if (command == "DATA") { data = true; writer.WriteLine("354 go on"); }
                    else if (command == "QUIT") { writer.WriteLine("221 bye"); break; }
                    else writer.WriteLine("250 ok");
                }
            }
            return all.ToString();
        }

        [Fact]
        public void SendmailDeliversAnHtmlMail()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 25);
            listener.Start();
            try
            {
                Task<string> received = Task.Run(() => Receive(listener));
                new DrabeTramail().sendmail("127.0.0.1", "shop@example.com", "secret", "buyer@example.com", "Order 42", "<b>已付款</b>");
                // The 10-second limit makes a client that never finishes fail the test instead of
                // hanging it.
                Assert.True(received.Wait(10000));
                string mail = received.Result;
                Assert.Contains("MAIL FROM:<shop@example.com>", mail);
                Assert.Contains("RCPT TO:<buyer@example.com>", mail);
                Assert.Contains("Subject: Order 42", mail);
                Assert.Contains("Content-Type: text/html", mail);
                Assert.Contains("Content-Transfer-Encoding: base64", mail);
                Assert.Contains(System.Convert.ToBase64String(Encoding.UTF8.GetBytes("<b>已付款</b>")), mail);
            }
            finally
            {
                // Stopping in finally frees port 25 even when an assertion fails.
                listener.Stop();
            }
        }
    }
}
