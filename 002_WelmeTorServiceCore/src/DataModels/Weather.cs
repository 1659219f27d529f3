namespace WelmeTor.Service.DataModels
{
    /// <summary>
    /// One answer of the weather API, kept as the raw JSON it returned, so that a date asked for
    /// again is answered from the store rather than by another call.
    /// </summary>
    public class Weather
    {
        public long Id { get; set; }
        public DateTime Date { get; set; }
        public string? Latitude { get; set; }
        public string? Longitude { get; set; }
        public string? Data { get; set; }
        public DateTime CreatedDate { get; set; }
    }
}
