/*
 * Loads an email from a .msg or other mail file through a Redemption RDO session. It copies
 * sender, recipients, subject, sent date and attachment count into public fields. The constructor
 * does all of the reading, and getToAsString and getCcAsString then join the recipient lists for
 * display.
 */
using Galsator.Common.Helpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Redemption;



namespace Galsator.Common.Utility
{
    public class EmailInfo
    {
        public string from;
        public List<string> to = new List<string>();
        public List<string> cc = new List<string>();
        public string subject;
        public DateTime date;
        public int attachments;
        public EmailInfo(string filePath)
        {
            Redemption.RDOSession session = Redemption.RedemptionLoader.new_RDOSession();

            Redemption.RDOMail item;
            // A .msg file, in any case, is opened directly. Other files are imported into Temp.msg
            // under the working folder and saved there.
            if (filePath.EndsWith(".msg", StringComparison.OrdinalIgnoreCase))
            {
                item = session.GetMessageFromMsgFile(filePath, false);
            }
            else
            {
                // Every non-.msg import goes through the same Temp.msg file under the working
                // folder's Galsator subfolder.
                item = session.CreateMessageFromMsgFile(Global.WorkingPath + @"Galsator\Temp.msg", "IPM.Note",1);
                item.Import(filePath, 1024);
                item.Save();
            }


            // Formatted as "Name" <address>, and built even when either part is empty.
            from = "\"" + item.SenderName + "\" <" + item.SenderEmailAddress + ">";
            string MsgTo = item.To;
            string MsgCC = item.CC;


            date = item.SentOn;

            if (MsgTo != null)
            {
                // Splits on semicolons only, so To text a;b yields entries a, and b, with spaces
                // kept. An empty To yields a single comma entry, and a null To yields none.
                foreach (string str in MsgTo.Split(';'))
                {
                    to.Add(str + ",");
                }
            }

            // A SentOn equal to default(DateTime) is replaced by the current time.
            if (date.Equals(default(DateTime)))
            {
                date = DateTime.Now;
            }

            // Unlike To, a whitespace-only CC adds nothing.
            if (!String.IsNullOrWhiteSpace(MsgCC))
            {
                foreach (string str in MsgCC.Split(';'))
                {
                    cc.Add(str + ",");
                }
            }

            subject = String.IsNullOrWhiteSpace(item.Subject) ? "" : item.Subject;
            attachments = item.Attachments.Count;

            ((IDisposable)item).Dispose();
            item = null;
            session = null;

        }


        /// <summary>
        /// Puts each entry on its own line ending in CRLF, so the entries a, and b, become
        /// a,\r\nb,\r\n. A null or empty list gives an empty string.
        /// </summary>
        public string getToAsString()
        {
            string to = string.Empty;
            if (this.to != null)
            {
                foreach (string str in this.to)
                {
                    to = to + str + "\r\n";
                }
            }
            return to;
        }

        public string getCcAsString()
        {
            string cc = string.Empty;
            if (this.cc != null)
            {
                foreach (string str in this.cc)
                {
                    cc = cc + str + "\r\n";
                }
            }
            return cc;
        }

        private string readEmailToString(string filePath)
        {
            FileStream emlFile = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            byte[] emlByte = new byte[emlFile.Length];
            int length = Convert.ToInt32(emlFile.Length);

            emlFile.Read(emlByte, 0, length);
            emlFile.Close();

            return System.Text.Encoding.Default.GetString(emlByte);
        }

        private int readIndex(string data, string index)
        {
            return (data.IndexOf(index) + index.Length);
        }

        private int readLength(string data, int readIndex, string stopChar)
        {
            return data.Substring(readIndex).IndexOf(stopChar);
        }

        private string truncate(string data, string field, string stop)
        {
            return data.Substring(readIndex(data, field), readLength(data, readIndex(data, field), stop));
        }
    }
}
