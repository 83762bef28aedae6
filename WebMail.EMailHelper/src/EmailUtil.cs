/*
 * Builds and sends one HTML e-mail through SmtpClient, reading server, port, TLS flag, sender and
 * optional login from the host settings on every call. Outcomes come back as an EMailReturnCodes
 * value rather than an exception. SendMail checks in order: recipients, configuration, password,
 * address format, attachment presence and readability, total attachment size, and then the send.
 * The first step that fails decides the code returned, so later problems stay unreported.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Net.Sockets;
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;

namespace WebMail.EMailHelper
{
    /// <summary>
    /// Sends the product's e-mails over SMTP. The server and sender are the host's e-mail settings:
    /// section [Email] of the host settings (QBHOST_INI): Server, Port (25), EnableSsl (0), From, User, Password.
    /// The largest total attachment size is the host's EmailMaxFileSize (bytes, 0 for no limit).
    /// </summary>
    public class EmailUtil
    {
        /// <summary>
        /// SUCCESS is 0 and the rest are numbered by position, so inserting a member shifts the
        /// value of every member after it.
        /// </summary>
        public enum EMailReturnCodes
        {
            SUCCESS = 0,
            ERROR_GENERIC,
            ERROR_ADDING_ATTACHMENT,
            ERROR_ATTACHING_ATTACHMENT,
            ERROR_ATTACHMENT_TOO_BIG,
            ERROR_AUTHENTICATION_FAILED,
            ERROR_BAD_INET_OR_CREDENTIALS,
            ERROR_BAD_INET_OR_RECIPIENTS,
            ERROR_EMPTY_ADDRESS,
            ERROR_EMPTY_PASSWORD,
            ERROR_INCORRECT_ADDRESS,
            ERROR_INET_NOT_FOUND,
            ERROR_TOO_MANY_ATTACHMENTS,
            ERROR_LOGIN_OII_DIMENSIONS,
            ERROR_AUTHDATA_REQUIRED,
            ERROR_CHALLENGE_CAPTCHA_REQUIRED,
            ERROR_UNABLE_TO_SAVE_CERT,
            ERROR_LOGIN_SECURED_MAILPROVIDER
        }

        private const string Section = "Email";

        /// <summary>
        /// Whether e-mail is set up: a server and a sender address are configured.
        /// </summary>
        public bool verifyPreConditions()
        {
            // Only Server and From are required here; Port, User and Password are optional at this
            // stage.
            bool ready = !string.IsNullOrEmpty(HostSettings.Read(Section, "Server")) && !string.IsNullOrEmpty(HostSettings.Read(Section, "From"));
            if (!ready)
            {
                TraceMessage.Warning("EmailUtil: e-mail is not set up (server or sender missing)");
            }
            return ready;
        }

        /// <summary>
        /// Sends one HTML message to the recipients, with the files attached.
        /// </summary>
        public EMailReturnCodes SendMail(List<string> recipients, string subject, string htmlBody, List<string> attachments, List<string> ccRecipients, List<string> bccRecipients)
        {
            // One blank entry rejects the whole list, and this happens before any setting is read.
            if (recipients == null || recipients.Count == 0 || recipients.Exists(string.IsNullOrWhiteSpace))
            {
                return EMailReturnCodes.ERROR_EMPTY_ADDRESS;
            }
            if (!verifyPreConditions())
            {
                return EMailReturnCodes.ERROR_GENERIC;
            }
            string user = HostSettings.Read(Section, "User");
            string password = HostSettings.Read(Section, "Password");
            // A user without a password is refused. A password without a user is allowed, but no
            // credentials are then sent (see the user check before Credentials).
            if (!string.IsNullOrEmpty(user) && string.IsNullOrEmpty(password))
            {
                return EMailReturnCodes.ERROR_EMPTY_PASSWORD;
            }

            // Disposing the message also disposes its attachments, closing the files opened below,
            // including on the early returns.
            using (MailMessage message = new MailMessage())
            {
                try
                {
                    // MailAddress and the collection Add calls throw FormatException on a
                    // malformed address. Null cc or bcc lists count as empty.
                    message.From = new MailAddress(HostSettings.Read(Section, "From"));
                    recipients.ForEach(r => message.To.Add(r.Trim()));
                    (ccRecipients ?? new List<string>()).ForEach(r => message.CC.Add(r.Trim()));
                    (bccRecipients ?? new List<string>()).ForEach(r => message.Bcc.Add(r.Trim()));
                }
                catch (FormatException e)
                {
                    TraceMessage.Error("EmailUtil: invalid address - " + e.Message);
                    return EMailReturnCodes.ERROR_INCORRECT_ADDRESS;
                }
                message.Subject = subject;
                message.Body = htmlBody;
                message.IsBodyHtml = true;

                long totalSize = 0;
                foreach (string file in attachments ?? new List<string>())
                {
                    // Existence is checked per file before any size is counted, so a missing file
                    // returns ERROR_ADDING_ATTACHMENT even when the total would also be too big.
                    if (!File.Exists(file))
                    {
                        TraceMessage.Error("EmailUtil: attachment not found - " + file);
                        return EMailReturnCodes.ERROR_ADDING_ATTACHMENT;
                    }
                    try
                    {
                        message.Attachments.Add(new Attachment(file));
                        totalSize += new FileInfo(file).Length;
                    }
                    catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                    {
                        TraceMessage.Error("EmailUtil: cannot open attachment " + file + " - " + e.Message);
                        return EMailReturnCodes.ERROR_ATTACHING_ATTACHMENT;
                    }
                }
                // The limit applies to the sum of the file lengths in bytes, with 0 or less
                // meaning no limit. For example, files of 3,000,000 and 4,000,000 bytes against a
                // limit of 5,000,000 give ERROR_ATTACHMENT_TOO_BIG.
                int maxSize = new ProxyToQb().GetEmailMaxFileSize();
                if (maxSize > 0 && totalSize > maxSize)
                {
                    return EMailReturnCodes.ERROR_ATTACHMENT_TOO_BIG;
                }

                int port;
                // A missing or non-numeric Port falls back to 25.
                if (!int.TryParse(HostSettings.Read(Section, "Port"), out port))
                {
                    port = 25;
                }
                using (SmtpClient client = new SmtpClient(HostSettings.Read(Section, "Server"), port))
                {
                    // Only the exact text "1" turns TLS on; "true" or "yes" leave it off.
                    client.EnableSsl = HostSettings.Read(Section, "EnableSsl") == "1";
                    if (!string.IsNullOrEmpty(user))
                    {
                        client.Credentials = new NetworkCredential(user, password);
                    }
                    try
                    {
                        client.Send(message);
                    }
                    catch (SmtpFailedRecipientException e)
                    {
                        TraceMessage.Error("EmailUtil: recipient refused - " + e.Message);
                        return EMailReturnCodes.ERROR_BAD_INET_OR_RECIPIENTS;
                    }
                    catch (SmtpException e)
                    {
                        TraceMessage.Error("EmailUtil: send failed - " + e.StatusCode + " " + e.Message);
                        // Network-level inner exceptions are checked before status codes, so a
                        // server that cannot be reached reports ERROR_INET_NOT_FOUND rather than
                        // an authentication error.
                        if (e.InnerException is SocketException || e.InnerException is WebException || e.InnerException is IOException)
                        {
                            return EMailReturnCodes.ERROR_INET_NOT_FOUND;
                        }
                        // These statuses map to ERROR_AUTHENTICATION_FAILED, and any other SMTP
                        // failure falls through to ERROR_GENERIC.
                        if (e.StatusCode == SmtpStatusCode.ClientNotPermitted || e.StatusCode == SmtpStatusCode.MustIssueStartTlsFirst || (int)e.StatusCode == 535)
                        {
                            return EMailReturnCodes.ERROR_AUTHENTICATION_FAILED;
                        }
                        return EMailReturnCodes.ERROR_GENERIC;
                    }
                }
            }
            return EMailReturnCodes.SUCCESS;
        }
    }
}
