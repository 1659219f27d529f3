using System.Globalization;
using WelmeTor.Service.Core.Dtos.Weather;
using WelmeTor.Service.Core.Helper;
using WelmeTor.Service.Core.Interfaces;
using WelmeTor.Service.DataModels;
using WelmeTor.Service.EntityFrameworkCore;

namespace WelmeTor.Service.Core.Repositories
{
    /// <summary>
    /// Weather from an Open-Meteo style forecast API (its base URL is a setting), kept per date so
    /// that a date already asked for costs no further call.
    /// </summary>
    public class WeatherRepository : RepositoryBase<WeatherRepository>, IWeatherRepository
    {
        private static readonly HttpClient Client = new HttpClient();
        private static readonly string ApiBaseUrl = ConfigurationManager.AppSetting["Weather:ApiBaseUrl"];

        public WeatherRepository(WelmeTorDbContext dbContext) : base(dbContext)
        {
        }

        public void SaveWeather(Weather weather)
        {
            DbContext.Weathers.Add(weather);
            DbContext.SaveChanges();
        }

        /// <summary>
        /// The newest record stored for the date, or null.
        /// </summary>
        public Weather GetWeatherByDate(DateTime date)
        {
            return DbContext.Weathers.Where(x => x.Date == date.Date).OrderByDescending(x => x.Id).FirstOrDefault();
        }

        public async Task<string> GetWeatherData(WeatherRequestDto weatherRequestDto)
        {
            var date = DateTime.Parse(weatherRequestDto.Date, CultureInfo.InvariantCulture).Date;
            var weather = GetWeatherByDate(date);
            if (weather != null)
            {
                return weather.Data;
            }
            return await FetchWeather(date, weatherRequestDto.Latitude, weatherRequestDto.Longitude, true);
        }

        /// <summary>
        /// Today's weather at the resort, whose coordinates are settings.
        /// </summary>
        public Task<string> GetLiveWeatherDataUsingAPI(bool saveData = false)
        {
            return FetchWeather(Helpers.GetCurrentDateTime().Date, ConfigurationManager.AppSetting["Weather:Latitude"],
                ConfigurationManager.AppSetting["Weather:Longitude"], saveData);
        }

        /// <summary>
        /// One day's daily values for the place, as the API's JSON.
        /// </summary>
        private async Task<string> FetchWeather(DateTime date, string latitude, string longitude, bool saveData)
        {
            var day = date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            var data = await Client.GetStringAsync($"{ApiBaseUrl}?latitude={Uri.EscapeDataString(latitude)}" +
                $"&longitude={Uri.EscapeDataString(longitude)}&start_date={day}&end_date={day}" +
                "&daily=temperature_2m_max,temperature_2m_min,precipitation_sum,weather_code");
            if (saveData)
            {
                SaveWeather(new Weather
                {
                    Date = date,
                    Latitude = latitude,
                    Longitude = longitude,
                    Data = data,
                    CreatedDate = Helpers.GetCurrentDateTime()
                });
            }
            return data;
        }
    }
}
