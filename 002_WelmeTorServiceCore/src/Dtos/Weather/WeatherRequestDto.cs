/*
 * Carries a date and a coordinate pair, all held as strings.
 */
namespace WelmeTor.Service.Core.Dtos.Weather
{
    public class WeatherRequestDto
    {
        public string Date { get; set; }
        public string Longitude { get; set; }
        public string Latitude { get; set; }
    }
}
