using System.Text.Json.Serialization;

namespace WelmeTor.Service.Core.Dtos.User
{
    /// <summary>
    /// Paging, sorting and filtering for the staff user list, shaped like VisitorListRequestDto.
    /// </summary>
    public class UserListRequestDto
    {
        public int PageNo { get; set; }
        public int PageSize { get; set; }
        public string? SortBy { get; set; }
        public string? SortDir { get; set; }

        [JsonPropertyName("colunmValueSearchlist")]
        public UserColumnValueSearchDto? ColumnValueSearchlist { get; set; }
    }
}
