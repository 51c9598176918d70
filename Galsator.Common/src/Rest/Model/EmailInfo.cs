using System;

namespace Galsator.Common.Rest.Model
{
    /// <summary>
    /// The email fields of a document that was uploaded from an email.
    /// </summary>
    public class EmailInfo
    {
        public string From { get; set; }
        public string Subject { get; set; }
        public string To { get; set; }
        public string Cc { get; set; }
        public DateTime? Date { get; set; }
    }
}
