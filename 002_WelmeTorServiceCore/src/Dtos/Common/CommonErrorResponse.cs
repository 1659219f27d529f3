/*
 * Error body holding a numeric code, the request path, a message and a status value.
 */
namespace WelmeTor.Service.Core.Dtos.Common
{
    public class CommonErrorResponse
    {
        public int Code { get; set; }
        public string Path { get; set; }
        public string Message { get; set; }
        public int Status { get; set; }
    }
}
