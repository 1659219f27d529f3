/*
 * Provides one authenticated POST endpoint, api/v1/weather, that awaits the weather repository
 * with the posted request and returns its result unchanged as the 200 body.
 */
using WelmeTor.Service.Core.Dtos.Weather;
using WelmeTor.Service.Core.Interfaces;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;

namespace WelmeTor.Service.API.Controllers
{
    [Route("api/v1/")]
    [ApiController]
    [Authorize]
    public class WeatherController : ControllerBase
    {
        private readonly IWeatherRepository _weatherRepository;

        public WeatherController(IWeatherRepository weatherRepository)
        {
            _weatherRepository = weatherRepository;
        }

        [HttpPost("weather")]
        public async Task<IActionResult> GetWeather(WeatherRequestDto weatherRequestDto)
        {
            // No CommonResponse wrapper or null check is applied, so clients get the repository's
            // object directly.
            return Ok(await _weatherRepository.GetWeatherData(weatherRequestDto));
        }
    }
}
