/*
 * Checks the weather endpoint. A request for a date and a pair of coordinates must answer forecast
 * JSON for that place and day. Asking for the same date again must answer the stored record and
 * save nothing new.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Microsoft.Extensions.DependencyInjection;
using WelmeTor.Service.EntityFrameworkCore;

namespace WelmeTor.Service.Tests
{
    [Collection("app")]
    public class WeatherTests
    {
        private readonly AppFixture _app;

        public WeatherTests(AppFixture app)
        {
            _app = app;
        }

        [Fact]
        public async Task Weather_AnswersTheDateAndPlace_ThenTheStoredRecord()
        {
            var client = await _app.LoggedIn();
            async Task<string> Ask(string date, string latitude, string longitude)
            {
                var response = await client.PostAsJsonAsync("api/v1/weather", new { date, latitude, longitude });
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                // The raw body is returned so that the repeated answer can be compared as exact
                // text.
                return await response.Content.ReadAsStringAsync();
            }

            var first = await Ask("2026-07-01", "15.3", "74.1");
            var second = JsonNode.Parse(await Ask("2026-12-24", "-33.9", "151.2"));
            Assert.Equal(15.3, (double)JsonNode.Parse(first)["latitude"]);
            Assert.Equal("2026-07-01", (string)JsonNode.Parse(first)["daily"]["time"][0]);
            Assert.Equal(-33.9, (double)second["latitude"]);
            Assert.Equal("2026-12-24", (string)second["daily"]["time"][0]);
            // A single entry among the daily maximum temperatures shows that the answer covers one
            // day only.
            Assert.Single(second["daily"]["temperature_2m_max"].AsArray());

            // Asked again, the date is answered from the store and nothing more is saved.
            Assert.Equal(first, await Ask("2026-07-01", "15.3", "74.1"));
            using var scope = _app.Factory.Services.CreateScope();
            // Records are looked up by date alone, and exactly one must exist for the first date,
            // holding the same text as the first answer.
            var stored = scope.ServiceProvider.GetRequiredService<WelmeTorDbContext>().Weathers.Where(x => x.Date == new DateTime(2026, 7, 1)).ToList();
            Assert.Equal(first, Assert.Single(stored).Data);
        }
    }
}
