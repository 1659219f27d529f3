/*
 * Holds a member count, a total registration count and the label for one pie chart entry.
 */
namespace WelmeTor.Service.Core.Dtos.Dashboard
{
    public class PieChartResponse
    {
        public int MemberCount { get; set; }
        public int TotalRegistration { get; set; }
        public string Label { get; set; }

    }
}
