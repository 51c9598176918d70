namespace Galsator.Common.Rest.Model
{
    /// <summary>
    /// A kind of matter.
    /// </summary>
    public class MatterType
    {
        public string Id { get; set; }
        public string Description { get; set; }
    }
}
