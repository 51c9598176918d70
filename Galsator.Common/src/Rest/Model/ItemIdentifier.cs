namespace Galsator.Common.Rest.Model
{
    /// <summary>
    /// Names one matter or entity by its id.
    /// </summary>
    public class ItemIdentifier
    {
        public ItemIdentifier(string id)
        {
            Id = id;
        }

        public string Id { get; set; }
    }
}
