/*
 * Dashboard count request holding a filter type plus start and end dates kept as strings.
 */
using WelmeTor.Service.Core.Dtos.Enums;

namespace WelmeTor.Service.Core.Dtos.Dashboard
{
    public class UserVisitorCountRequest
    {
        public FilterType FilterType { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
    }
}
