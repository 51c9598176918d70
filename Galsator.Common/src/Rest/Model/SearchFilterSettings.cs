using System.Collections.Generic;

namespace Galsator.Common.Rest.Model
{
    /// <summary>
    /// The filters that matters and entities picked in a search are added to.
    /// </summary>
    public class SearchFilterSettings
    {
        public List<Filter> AddMatterFilters { get; set; }
        public List<Filter> AddEntityFilters { get; set; }
    }
}
