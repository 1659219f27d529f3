namespace WelmeTor.Service.Core.Dtos.List
{
    /// <summary>
    /// One page of a list with the paging figures clients page by; Number is zero-based.
    /// </summary>
    public class ListReponseContent<T>
    {
        public List<T> Content { get; set; }
        public Pageable Pageable { get; set; }
        public int TotalElements { get; set; }
        public int TotalPages { get; set; }
        public bool Last { get; set; }
        public int Size { get; set; }
        public int Number { get; set; }
        public Sort Sort { get; set; }
        public int NumberOfElements { get; set; }
        public bool First { get; set; }
        public bool Empty { get; set; }
    }
}
