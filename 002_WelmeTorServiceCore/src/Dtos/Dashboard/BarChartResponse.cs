/*
 * Holds guest, registration and verified-registration counts, plus the x-axis label they appear
 * under in a bar chart.
 */
namespace WelmeTor.Service.Core.Dtos.Dashboard
{
    public class BarChartResponse
    {
        public int TotalGuestCount { get; set; }
        public int TotalRegistrationCount { get; set; }
        public int TotalVerifiedRegistrationCount { get; set; }
        public string xAxisLabel { get; set; }
    }
}
