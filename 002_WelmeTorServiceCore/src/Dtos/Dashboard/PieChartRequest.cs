/*
 * Has the same shape as the bar chart request: a filter type plus start and end dates held as
 * strings.
 */
using WelmeTor.Service.Core.Dtos.Enums;

namespace WelmeTor.Service.Core.Dtos.Dashboard
{
    public class PieChartRequest
    {
        public FilterType FilterType { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
    }
}
