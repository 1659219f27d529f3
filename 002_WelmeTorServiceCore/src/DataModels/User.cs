namespace WelmeTor.Service.DataModels
{
    /// <summary>
    /// A staff account. Enabled and IsActive are stored as 1 or 0; Password holds the encoded
    /// form only.
    /// </summary>
    public class User
    {
        public long Id { get; set; }
        public string? Name { get; set; }
        public string? Email { get; set; }
        public string? Password { get; set; }
        public int Enabled { get; set; }
        public int IsActive { get; set; }
        public bool? IsDeleted { get; set; }
        public DateTime? LastLogin { get; set; }
        public long? CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public long? UpdatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
    }
}
