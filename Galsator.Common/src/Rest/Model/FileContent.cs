namespace Galsator.Common.Rest.Model
{
    /// <summary>
    /// The bytes of one document.
    /// </summary>
    public class FileContent
    {
        public byte[] Content { get; set; }
        public string FileId { get; set; }
    }
}
