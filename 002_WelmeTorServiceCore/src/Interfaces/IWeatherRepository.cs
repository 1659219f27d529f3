/*
 * Weather access: save a record, get data for a request or live data as a string, and read a
 * record by date; saveData defaults to false.
 */
using WelmeTor.Service.Core.Dtos.Weather;
using WelmeTor.Service.DataModels;

namespace WelmeTor.Service.Core.Interfaces
{
    public interface IWeatherRepository
    {
        void SaveWeather(Weather weather);
        Task<string> GetWeatherData(WeatherRequestDto weatherRequestDto);

        Task<string> GetLiveWeatherDataUsingAPI(bool saveData = false);
        public Weather GetWeatherByDate(DateTime date);
    }
}
