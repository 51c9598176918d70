namespace Galsator.Common.Rest.Model
{
    /// <summary>
    /// The text that entities are searched by.
    /// </summary>
    public class EntitySearch
    {
        public string Name { get; set; }
    }
}
