// Stand-in for the Redemption library for Outlook, which no registry serves: only what
// Galsator.Common.Utility.EmailInfo calls. It hands the reading of .msg and .eml files on to MsgReader.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MsgReader.Outlook;

namespace Redemption
{
    /// <summary>
    /// One email. To and CC hold the recipients' display names joined by "; "; SentOn is default
    /// when the time is unknown.
    /// </summary>
    public class RDOMail : IDisposable
    {
        /// <summary>
        /// Import's format for an RFC 822 (.eml) file.
        /// </summary>
        private const int RFC822_FORMAT = 1024;

        private readonly string path;
        private MsgReader.Mime.Message imported;

        internal RDOMail(string path)
        {
            this.path = path;
        }

        public string SenderName { get; private set; }
        public string SenderEmailAddress { get; private set; }
        public string To { get; private set; }
        public string CC { get; private set; }
        public string Subject { get; private set; }
        public DateTime SentOn { get; private set; }
        public List<object> Attachments { get; private set; } = new List<object>();

        internal static RDOMail FromMsgFile(string path)
        {
            RDOMail mail = new RDOMail(path);
            using (Storage.Message msg = new Storage.Message(path, FileAccess.Read))
            {
                mail.SenderName = msg.Sender?.DisplayName;
                mail.SenderEmailAddress = msg.Sender?.Email;
                mail.To = JoinNames(msg.Recipients.Where(r => r.Type == RecipientType.To).Select(r => NameOf(r.DisplayName, r.Email)));
                mail.CC = JoinNames(msg.Recipients.Where(r => r.Type == RecipientType.Cc).Select(r => NameOf(r.DisplayName, r.Email)));
                mail.Subject = msg.Subject;
                mail.SentOn = msg.SentOn.HasValue ? msg.SentOn.Value.LocalDateTime : default(DateTime);
                mail.Attachments = msg.Attachments.ToList();
            }
            return mail;
        }

        /// <summary>
        /// Reads the message from an RFC 822 (.eml) file, the only format the stand-in imports.
        /// </summary>
        public void Import(string path, int format)
        {
            if (format != RFC822_FORMAT)
            {
                throw new NotSupportedException("Only RFC 822 files (format 1024) can be imported.");
            }

            imported = MsgReader.Mime.Message.Load(new FileInfo(path));
            MsgReader.Mime.Header.MessageHeader headers = imported.Headers;
            SenderName = headers.From?.DisplayName;
            SenderEmailAddress = headers.From?.Address;
            To = JoinNames(headers.To.Select(a => NameOf(a.DisplayName, a.Address)));
            CC = JoinNames(headers.Cc.Select(a => NameOf(a.DisplayName, a.Address)));
            Subject = headers.Subject;
            SentOn = headers.DateSent == DateTimeOffset.MinValue ? default(DateTime) : headers.DateSent.LocalDateTime;
            Attachments = imported.Attachments.Cast<object>().ToList();
        }

        /// <summary>
        /// Writes the imported message, in its RFC 822 form, to the file this message was made
        /// for, making its folder when missing.
        /// </summary>
        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            imported.Save(new FileInfo(path));
        }

        public void Dispose()
        {
            imported = null;
        }

        /// <summary>
        /// A recipient's display name, or its address when it has none.
        /// </summary>
        private static string NameOf(string displayName, string address)
        {
            return String.IsNullOrEmpty(displayName) ? address : displayName;
        }

        private static string JoinNames(IEnumerable<string> names)
        {
            return String.Join("; ", names);
        }
    }
}
