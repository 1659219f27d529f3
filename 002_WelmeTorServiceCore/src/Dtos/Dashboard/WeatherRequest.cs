/*
 * A date with longitude and latitude, both kept as strings.
 */
namespace WelmeTor.Service.Core.Dtos.Dashboard
{
    public class WeatherRequest
    {
        public DateTime Date { get; set; }
        public string Longitude { get; set; }
        public string Latitude { get; set; }
    }
}
