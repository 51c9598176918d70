/*
 * Checks that EmailInfo reads the sender, recipients, subject, date and attachment count from an
 * .eml text file and from an Outlook .msg compound file. The .eml is written as plain header text.
 * WriteMsg builds the .msg with OpenMcdf: a property header stream, one stream per string
 * property, and a recipient storage with properties of its own. Both files go under fixed names in
 * Global.WorkingPath, so each run overwrites the previous one's files. The expected recipient
 * strings show each display name, or the bare address when there is none, ended by a comma and a
 * line break, with a space before the next entry.
 */
using System;
using System.IO;
using System.Text;
using Galsator.Common.Helpers;
using Galsator.Common.Utility;
using OpenMcdf;
using Xunit;

namespace Galsator.Tests
{
    public class EmailInfoTests
    {
        [Fact]
        public void ReadsAnEmlFile()
        {
            string path = Path.Combine(Global.WorkingPath, "galsator-test.eml");
            // The headers end at the empty line. To holds two recipients: one with a display name
            // and one with only an address.
            File.WriteAllText(path, "From: \"Ann Lee\" <ann@example.com>\r\nTo: Bob Roe <bob@example.com>, carl@example.com\r\n"
                + "Cc: Dan Poe <dan@example.com>\r\nSubject: Quarterly report\r\nDate: Fri, 15 Mar 2024 09:30:00 +0000\r\n"
                + "Content-Type: text/plain\r\n\r\nHello\r\n");

            EmailInfo email = new EmailInfo(path);

            // The sender keeps its full header form, quotes and address included, while recipients
            // are reduced to names.
            Assert.Equal("\"Ann Lee\" <ann@example.com>", email.from);
            Assert.Equal("Quarterly report", email.subject);
            Assert.Equal("Bob Roe,\r\n carl@example.com,\r\n", email.getToAsString());
            Assert.Equal("Dan Poe,\r\n", email.getCcAsString());
            // The +0000 time is compared after conversion to local time, so the test holds in any
            // time zone.
            Assert.Equal(new DateTime(2024, 3, 15, 9, 30, 0, DateTimeKind.Utc).ToLocalTime(), email.date);
            // A single text/plain body gives no attachments.
            Assert.Equal(0, email.attachments);
        }

        /// <summary>
        /// A .msg with no CC and no sent time: CC stays empty and the date falls back to now. The
        /// extension may be written in capitals.
        /// </summary>
        [Theory]
        [InlineData("galsator-test.msg")]
        [InlineData("galsator-test.MSG")]
        public void ReadsAMsgFileWithoutCcOrDate(string name)
        {
            string path = Path.Combine(Global.WorkingPath, name);
            WriteMsg(path, "Budget", "Ann Lee", "ann@example.com", "Bob Roe");

            EmailInfo email = new EmailInfo(path);

            // The .msg sender is built from the separate name and address properties into the same
            // quoted form the .eml header gives.
            Assert.Equal("\"Ann Lee\" <ann@example.com>", email.from);
            Assert.Equal("Budget", email.subject);
            Assert.Equal("Bob Roe,\r\n", email.getToAsString());
            Assert.Equal("", email.getCcAsString());
            Assert.InRange(email.date, DateTime.Now.AddMinutes(-1), DateTime.Now);
        }

        /// <summary>
        /// Writes an Outlook message file (a compound file of MAPI properties) with one To
        /// recipient.
        /// </summary>
        private static void WriteMsg(string path, string subject, string senderName, string senderEmail, string to)
        {
            // RootStorage.Create makes a new compound file at path. The using block disposes it
            // after every stream and storage has been written.
            using (RootStorage root = RootStorage.Create(path))
            {
                // The message's property header: next recipient id 1 at 8, one recipient at 16.
                byte[] header = new byte[32];
                header[8] = 1;
                header[16] = 1;
                WriteProperties(root, header);
                // Each call adds one string property under its four-digit hex id.
                WriteString(root, "001A", "IPM.Note");
                WriteString(root, "0037", subject);
                WriteString(root, "0C1A", senderName);
                WriteString(root, "0C1F", senderEmail);
                WriteString(root, "0C1E", "SMTP");
                WriteString(root, "0E04", to);

                // Recipient properties go into a sub-storage whose name ends in the recipient's
                // number, here the first.
                Storage recipient = root.CreateStorage("__recip_version1.0_#00000000");
                // PR_RECIPIENT_TYPE (0x0C15, a 32-bit integer): 1 is To.
                byte[] entry = new byte[16];
                BitConverter.GetBytes(0x0C150003).CopyTo(entry, 0);
                // The 16-byte entry holds the tag in bytes 0 to 3 and the value from byte 8.
                // BitConverter writes both in the machine's byte order.
                BitConverter.GetBytes(1).CopyTo(entry, 8);
                // The recipient's property header is 8 bytes, shorter than the message's 32-byte
                // one, and is followed by the single entry.
                WriteProperties(recipient, new byte[8], entry);
                WriteString(recipient, "3001", to);
            }
        }

        /// <summary>
        /// The header and the entries are written back to back into one stream, with nothing
        /// between them.
        /// </summary>
        private static void WriteProperties(Storage storage, byte[] header, params byte[][] entries)
        {
            using (CfbStream stream = storage.CreateStream("__properties_version1.0"))
            {
                stream.Write(header, 0, header.Length);
                foreach (byte[] entry in entries)
                {
                    stream.Write(entry, 0, entry.Length);
                }
            }
        }

        private static void WriteString(Storage storage, string propertyId, string value)
        {
            // The stream name joins the prefix, the property id and 001F. The value follows as
            // UTF-16 text with no terminating zero.
            using (CfbStream stream = storage.CreateStream("__substg1.0_" + propertyId + "001F"))
            {
                byte[] data = Encoding.Unicode.GetBytes(value);
                stream.Write(data, 0, data.Length);
            }
        }
    }
}
