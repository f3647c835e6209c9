/*
 * Sends e-mail over SMTP on a background thread, keeping one Mail_Sender per relation key in a
 * static table, while the server settings and the recipient list are static and shared by all
 * instances. A caller gets an instance from initialize, fills its message with setSubject, setBody
 * and addJpegAttachment, then calls send, which copies the static settings into the instance's
 * SmtpClient and starts sendMail_Run. That thread sends the mail, turns any failure into a
 * ResultMessage, closes and drops the attachments, and logs the outcome. getResult and
 * getException read the outcome afterwards, and initialize waits for a running send before handing
 * the instance out again.
 */
using System;
using System.Collections;
using System.IO;
using System.Net.Mail;
using System.Net;
using System.Security.Authentication;
using System.Threading;

namespace MainExe
{
    public class Mail_Sender
    {
        /// <summary>
        /// Ten minutes in milliseconds (10 × 60 × 1000 = 600000), used with Environment.TickCount
        /// values in mailTime_.
        /// </summary>
        private const int INACTIVE_INTERVAL = 10 * 60 * 1000;
        /// <summary>
        /// Thread started by the latest send, which initialize joins; it is null until the first
        /// send.
        /// </summary>
        private Thread mailThread;

        /// <summary>
        /// Each instance owns its client and message and reuses them across sends, so subject and
        /// body stay set from one send to the next.
        /// </summary>
        private SmtpClient smtpClient_;
        private MailMessage mailMessage_;

        /// <summary>
        /// Maps each relation key to its Mail_Sender; it is filled only by initialize and emptied
        /// by resetTimes.
        /// </summary>
        private static Hashtable mailSenderTable_ = new Hashtable();

        /// <summary>
        /// Outcome of a send as set by sendMail_Run; NoResult means no send has run, send failed
        /// before starting its thread, or the thread has not finished yet.
        /// </summary>
        public enum ResultMessage
        {
            NoResult
        ,
            OK
        ,
            GenericError
        ,
            GenericWebError
        ,
            ConnectionError
        ,
            ServerNameError
        ,
            GenericSmtpError
        ,
            FailedRecipientsError
        ,
            SslError
        ,
            SenderMailboxError
        ,
            RecipientMailboxError
        ,
            CommandParameterError
        ,
            AuthenticationError
        };

        #region Properties
        /// <summary>
        /// Static settings shared by every instance and read afresh on each send, so changing them
        /// affects later sends of all relations; sender must be an address MailAddress accepts or
        /// send returns false.
        /// </summary>
        public static string smtpServer = null;
        public static int port = 25;
        public static bool useAuthentication = false;
        public static bool enableSsl = false;
        public static string username;
        public static string password;
        public static string sender;

        /// <summary>
        /// Recipient list shared by every instance and kept free of duplicate strings by
        /// addRecipient; send copies it into the message's To list.
        /// </summary>
        private static ArrayList recipients_ = new ArrayList();
        private Exception exception_;
        // Current state of MailSender
        private ResultMessage result_;
        #endregion

        /// <summary>
        /// Returns the instance for relation, creating and registering it on first use; a repeat
        /// call hands back the same instance with its earlier subject and body.
        /// </summary>
        public static Mail_Sender initialize(string relation)
        {
            Mail_Sender mailSender;
            if (mailSenderTable_.Contains(relation))
            {
                mailSender = (Mail_Sender)mailSenderTable_[relation];
                // a send still running on it ends before its message is changed again
                if (mailSender.mailThread != null) mailSender.mailThread.Join();
            }
            else
            {
                mailSender = new Mail_Sender();
                mailSenderTable_.Add(relation, mailSender);
            }

            return mailSender;
        }

        private int mailTime_ = Environment.TickCount;

        private Mail_Sender()
        {
            smtpClient_ = new SmtpClient();
            mailMessage_ = new MailMessage();

            // Puts mailTime_ INACTIVE_INTERVAL + 1 ms before now, e.g. at TickCount 1000000 it
            // becomes 399999; send later replaces it with the current tick count.
            mailTime_ = Environment.TickCount - INACTIVE_INTERVAL - 1;
        }

        /// <summary>
        /// Drops every registered instance, so the next initialize for any relation builds a fresh
        /// one; a send already running on a dropped instance is not joined.
        /// </summary>
        public static void resetTimes()
        {
            mailSenderTable_.Clear();
        }

        /// <summary>
        /// Adds the address only if an equal string is not already present; the match is exact and
        /// case-sensitive.
        /// </summary>
        public static void addRecipient(string recipient)
        {
            if (!recipients_.Contains(recipient))
                recipients_.Add(recipient);
        }

        /// <summary>
        /// Removes the first equal entry and returns true, or returns false if no entry matches.
        /// </summary>
        public static bool removeRecipient(string oldRecipient)
        {
            foreach (string recipient in recipients_)
            {
                if (recipient == oldRecipient)
                {
                    // Returning right after Remove keeps the foreach from moving on over the list
                    // it just changed, which would throw.
                    recipients_.Remove(recipient);
                    return true;
                }
            }

            return false;
        }

        public void setSubject(string subject)
        {
            if (subject == null)
                subject = "";

            mailMessage_.Subject = subject;
        }

        public void setBody(string body)
        {
            if (body == null)
                body = "";

            mailMessage_.Body = body;
        }

        public bool addJpegAttachment(string jpegName, byte[] jpegData)
        {
            if (jpegName == null)
            {
                return false;
            }
            
            // Wraps the bytes in a MemoryStream that becomes the attachment's content and is
            // closed with it after the next send.
            return addJpegAttachment(jpegName, new MemoryStream(jpegData));
        }

        public bool addJpegAttachment(string jpegName, Stream jpegData)
        {
            if (jpegData == null || jpegName == null)
            {
                return false;
            }

            // Rewinds the stream so the attachment is read from its first byte even if the caller
            // has just written it, which requires a seekable stream.
            jpegData.Seek(0, SeekOrigin.Begin);
            
            // From here the message holds the stream; removeAttachments closes it once the next
            // send finishes.
            mailMessage_.Attachments.Add(new Attachment(jpegData, jpegName, "image/jpeg"));

            return true;
        }

        /// <summary>
        /// Closes each attachment's stream and disposes the attachment, then empties the collection
        /// so the next message starts without attachments.
        /// </summary>
        private void removeAttachments()
        {
            foreach (Attachment attachment in mailMessage_.Attachments)
            {
                attachment.ContentStream.Close();
                attachment.Dispose();
            }
            mailMessage_.Attachments.Clear();
        }

        /// <summary>
        /// Returns false only when preparing the client or message throws, e.g. on a null or
        /// malformed sender; true means the thread was started, not that the mail was delivered.
        /// </summary>
        public bool send()
        {
            mailTime_ = Environment.TickCount;
            // the result and exception of an earlier send are not reported for this one
            result_ = ResultMessage.NoResult;
            exception_ = null;

            try
            {
                smtpClient_.Host = smtpServer;
                smtpClient_.Port = port;

                mailMessage_.From = new MailAddress(sender);
                mailMessage_.To.Clear();
                // A recipient string that the To collection rejects is logged and skipped, and the
                // send goes ahead with the remaining addresses.
                foreach (string recipient in recipients_)
                {
                    try
                    {
                        mailMessage_.To.Add(recipient);
                    }
                    catch (Exception exc)
                    {
                        Main_Parent.MyConsoleWriteLine("MailSender Recipients exception: " + exc.Message);
                    }
                }

                smtpClient_.UseDefaultCredentials = false;
                // Credentials and SSL are set on every send because the client is reused; without
                // authentication, SSL stays off even when enableSsl is true.
                if (useAuthentication == true)
                {
                    smtpClient_.Credentials = new NetworkCredential(username, password);
                    smtpClient_.EnableSsl = enableSsl;
                }
                else
                {
                    smtpClient_.Credentials = null;
                    smtpClient_.EnableSsl = false;
                }
            }
            catch (Exception exc)
            {
                Main_Parent.MyConsoleWriteLine("Email send exception: " + exc);
                return false;
            }
            Sent_Main.S_LogViewer.AddToLog(LogView_Form.LogStr[(int)LogView_Form.LogStrInd.Sending_Email].ToString());

            mailThread = new Thread(new ThreadStart(sendMail_Run));
            mailThread.Name = "SendMail_Thread";
            mailThread.Priority = ThreadPriority.BelowNormal;  // too high a priority starves we thread of CPU
            mailThread.Start();

            return true;
        }

        /// <summary>
        /// Runs on the send thread: delivers the message, records the outcome in result_ and
        /// exception_, removes the attachments in every case, then logs success or failure.
        /// </summary>
        void sendMail_Run()
        {
            try
            {
                try
                {
                    smtpClient_.Send(mailMessage_);
                    result_ = ResultMessage.OK;
                }
                catch (SmtpFailedRecipientsException exc)
                {
                    exception_ = exc;
                    result_ = ResultMessage.FailedRecipientsError;
                }
                catch (SmtpException exc)
                {
                    exception_ = exc;
                    result_ = ResultMessage.GenericSmtpError;
                    // Starts from GenericSmtpError and narrows it by status code, e.g.
                    // MailboxUnavailable gives RecipientMailboxError.
                    switch (exc.StatusCode)
                    {
                        case SmtpStatusCode.MustIssueStartTlsFirst:
                            result_ = ResultMessage.SslError;
                            break;
                        case SmtpStatusCode.MailboxNameNotAllowed:
                            result_ = ResultMessage.SenderMailboxError;
                            break;
                        case SmtpStatusCode.MailboxUnavailable:
                            result_ = ResultMessage.RecipientMailboxError;
                            break;
                        case SmtpStatusCode.CommandParameterNotImplemented:
                            result_ = ResultMessage.CommandParameterError;
                            break;
                    }
                    // A WebException inside overrides the status-code result: a MailboxUnavailable
                    // error whose inner WebException reports NameResolutionFailure ends as
                    // ServerNameError, and any other web status becomes GenericWebError.
                    if (exc.InnerException != null && exc.InnerException is WebException)
                    {
                        WebException exception = (WebException)exc.InnerException;
                        switch (exception.Status)
                        {
                            case WebExceptionStatus.NameResolutionFailure:
                                result_ = ResultMessage.ServerNameError;
                                break;
                            case WebExceptionStatus.ConnectFailure:
                                result_ = ResultMessage.ConnectionError;
                                break;
                            default:
                                result_ = ResultMessage.GenericWebError;
                                break;
                        }
                    }
                }
                catch (AuthenticationException exc)
                {
                    exception_ = exc;
                    result_ = ResultMessage.AuthenticationError;
                }
                catch (Exception exc)
                {
                    exception_ = exc;
                    result_ = ResultMessage.GenericError;
                }
            }
            finally
            {
                // Runs whether or not Send succeeded, so attachment streams are closed after a
                // failure too.
                removeAttachments();
            }
            if (result_ == ResultMessage.OK)
                Sent_Main.S_LogViewer.AddToLog(LogView_Form.LogStr[(int)LogView_Form.LogStrInd.Sending_Email_Successful].ToString());
            else
                Sent_Main.S_LogViewer.AddToLog(LogView_Form.LogStr[(int)LogView_Form.LogStrInd.Sending_Email_Failed].ToString());
        }

        /// <summary>
        /// Null unless the latest send thread caught an exception, and also null while a send is
        /// still running.
        /// </summary>
        public Exception getException()
        {
            return exception_;
        }

        public ResultMessage getResult()
        {
            return result_;
        }
    }
}
