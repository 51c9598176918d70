using System;

namespace Galsator.Common.Rest.Model
{
    /// <summary>
    /// A document stored on the server, with its metadata and, when asked for, its content.
    /// </summary>
    public class FileObject
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string ContentType { get; set; }
        public string FolderId { get; set; }
        public string AuthorName { get; set; }
        public string ModifiedBy { get; set; }
        public int? Size { get; set; }
        public DateTime? CreatedOn { get; set; }
        public DateTime? ModifiedOn { get; set; }
        public DateTime? AuthoredDate { get; set; }
        public FileContent Content { get; set; }
        public EmailInfo EmailInfo { get; set; }
    }
}
