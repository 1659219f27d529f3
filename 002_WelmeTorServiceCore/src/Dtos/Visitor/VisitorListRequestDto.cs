/*
 * Carries paging, sorting, role and date-range options for a visitor list query, with the date
 * bounds held as strings.
 */
using System.Text.Json.Serialization;

namespace WelmeTor.Service.Core.Dtos.Visitor
{
    public class VisitorListRequestDto
    {
        public int PageNo { get; set; }
        public int PageSize { get; set; }
        public long RoleId { get; set; }
        public string? SortBy { get; set; }
        public string? SortDir { get; set; }
        public string? StartDate { get; set; }
        public string? EndDate { get; set; }

        /// <summary>
        /// Bound to the JSON key colunmValueSearchlist exactly as spelled, and clients must match
        /// it.
        /// </summary>
        [JsonPropertyName("colunmValueSearchlist")]
        public VisitorColumnValueSearchDto? ColumnValueSearchlist { get; set; }
    }
}
