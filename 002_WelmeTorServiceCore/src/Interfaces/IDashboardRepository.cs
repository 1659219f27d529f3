/*
 * Async dashboard queries for visitor counts, bar chart data and pie chart data, each taking the
 * same filter type and a start and end date as DateTime.
 */
using WelmeTor.Service.Core.Dtos.Dashboard;
using WelmeTor.Service.Core.Dtos.Enums;

namespace WelmeTor.Service.Core.Interfaces
{
    public interface IDashboardRepository
    {
        Task<UserVisitorCountResponse> GetUserVisitorCount(FilterType filterType, DateTime startDate, DateTime endDate);
        Task<List<BarChartResponse>> GetBarChartData(FilterType filterType, DateTime startDate, DateTime endDate);
        Task<List<PieChartResponse>> GetPieChartData(FilterType filterType, DateTime startDate, DateTime endDate);
    }
}
