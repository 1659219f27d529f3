namespace WelmeTor.Service.Core.Dtos.List
{
    /// <summary>
    /// The page that was asked for; Offset is the number of rows skipped before it.
    /// </summary>
    public class Pageable
    {
        public Sort Sort { get; set; }
        public int Offset { get; set; }
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
        public bool Paged { get; set; }
        public bool UnPaged { get; set; }
    }
}
