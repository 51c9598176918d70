namespace Galsator.Common.Rest.Model
{
    /// <summary>
    /// The text that matters are searched by.
    /// </summary>
    public class MatterSearch
    {
        public string Name { get; set; }
    }
}
