namespace Galsator.Common.Rest.Model
{
    /// <summary>
    /// A matter; TypeId is the Id of its MatterType and FolderId that of its root folder.
    /// </summary>
    public class Matter
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string TypeId { get; set; }
        public string FolderId { get; set; }
        public bool? readOnly { get; set; }
    }
}
