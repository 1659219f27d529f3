/*
 * Carries a filter type plus start and end dates for a bar chart query, with the dates held as
 * strings.
 */
using WelmeTor.Service.Core.Dtos.Enums;

namespace WelmeTor.Service.Core.Dtos.Dashboard
{
    public class BarChartRequest
    {
        public FilterType FilterType { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
    }
}
