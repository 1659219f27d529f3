namespace WelmeTor.Service.DataModels
{
    /// <summary>
    /// An access token issued at login; bearer validation accepts only tokens stored here, so
    /// logout removes the row.
    /// </summary>
    public class UserToken
    {
        public long Id { get; set; }
        public string? AuthToken { get; set; }
        public long UserId { get; set; }
    }
}
