namespace Galsator.Common.Rest.Model
{
    /// <summary>
    /// A new version of a checked-out document.
    /// </summary>
    public class FileCheckIn
    {
        public FileContent Content { get; set; }
        public string Comments { get; set; }
    }
}
