namespace WelmeTor.Service.Core.Dtos.Common
{
    /// <summary>
    /// Success body: Code repeats the HTTP status, as CommonErrorResponse does for errors.
    /// </summary>
    public class CommonResponse<T>
    {
        public int Code { get; set; }
        public string Message { get; set; }
        public T Data { get; set; }
    }
}
