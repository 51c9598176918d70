namespace Galsator.Common.Rest.Model
{
    /// <summary>
    /// An invoice.
    /// </summary>
    public class Invoice
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }
}
