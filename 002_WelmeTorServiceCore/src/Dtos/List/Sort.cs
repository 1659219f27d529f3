/*
 * Sort flags carried by Pageable and ListReponseContent in list answers.
 */
namespace WelmeTor.Service.Core.Dtos.List
{
    public class Sort
    {
        public bool Empty { get; set; }
        public bool Sorted { get; set; }
        public bool Unsorted { get; set; }
    }
}
