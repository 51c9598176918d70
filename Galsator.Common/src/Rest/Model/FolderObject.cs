namespace Galsator.Common.Rest.Model
{
    /// <summary>
    /// A document folder; ParentId is the id of the folder that holds it.
    /// </summary>
    public class FolderObject
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string ParentId { get; set; }
        public bool? readOnly { get; set; }
    }
}
