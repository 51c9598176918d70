namespace Galsator.Common.Rest.Model
{
    /// <summary>
    /// An entity; FolderId is the id of its root folder.
    /// </summary>
    public class Entity
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string FolderId { get; set; }
        public bool? readOnly { get; set; }
    }
}
