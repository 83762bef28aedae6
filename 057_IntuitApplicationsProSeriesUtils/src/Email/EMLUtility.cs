/*
 * Builds a .eml message file and hands it to the shell. CreateEML wraps the arguments in a
 * MailMessage, serializes it with the framework's internal MailWriter through reflection, writes
 * the bytes to a temporary path and returns that path, which OpenEMLWithDefaultMailClient can then
 * pass to Process.Start.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Mail;
using System.Reflection;
using System.Text;


namespace Intuit.Applications.ProSeries.Utils.Email
{
   public class EMLUtility
   {
        public static string CreateEML(string subject, string from, string to, string body, bool isBodyHtml)
        {
            byte[] emailEMLBytes = GetEmailAsEML(new MailMessage(new MailAddress(from), new MailAddress(to))
            {
                Subject = subject,
                Body = body,
                IsBodyHtml = isBodyHtml
            });

            // GetTempFileName creates an empty file at its own path; appending .eml gives a
            // second, new path, and the empty temp file stays behind.
            string emlFilePath = Path.GetTempFileName() + ".eml";
            File.WriteAllBytes(emlFilePath, emailEMLBytes);
            return emlFilePath;
        }

        /// <summary>
        /// Opens the emlFile as default Window Mail App 
        /// </summary>
        /// <param name="pathToEmlFile">File path for the eml file</param>
        public static void OpenEMLWithDefaultMailClient(string pathToEmlFile)
        {
            Process.Start(pathToEmlFile);
        }

        private static byte[] GetEmailAsEML(MailMessage message)
        {
            using (var stream = new MemoryStream())
            {
                // This header is written as raw bytes ahead of everything MailWriter later writes
                // to the same stream.
                new BinaryWriter(stream).Write(Encoding.UTF8.GetBytes("X-Unsent: 1" + Environment.NewLine));

                object mailWriter = typeof(SmtpClient).Assembly
                    .GetType("System.Net.Mail.MailWriter")
                    .GetConstructor(
                        BindingFlags.Instance | BindingFlags.NonPublic,
                        null,
                        new[] { typeof(Stream) },
                        null)
                    .Invoke(new object[] { stream });

                // These nonpublic members are not public API; if a lookup finds nothing it returns
                // null and the chained Invoke throws.
                typeof(MailMessage)
                    .GetMethod(
                        "Send",
                        BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(
                        message,
                        BindingFlags.Instance | BindingFlags.NonPublic,
                        null,
                        new[] { mailWriter, true, true },
                        null);

                // Closing the writer completes the message in the stream before ToArray copies it.
                mailWriter.GetType()
                    .GetMethod(
                        "Close",
                        BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(
                        mailWriter,
                        BindingFlags.Instance | BindingFlags.NonPublic,
                        null,
                        new object[] { },
                        null);

                return stream.ToArray();
            }
        }
    }
}
