namespace Galsator.Common.Rest.Model
{
    /// <summary>
    /// A named list of matters, entities or invoices.
    /// </summary>
    public class Filter
    {
        public string Id { get; set; }
        public string Description { get; set; }
        public bool? CanPurge { get; set; }
    }
}
