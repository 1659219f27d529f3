namespace WelmeTor.Service.DataModels
{
    /// <summary>
    /// A refresh token and its expiry; it can be exchanged once for new tokens.
    /// </summary>
    public class RefreshToken
    {
        public long Id { get; set; }
        public string? Token { get; set; }
        public long UserId { get; set; }
        public DateTime ExpiryDate { get; set; }
    }
}
