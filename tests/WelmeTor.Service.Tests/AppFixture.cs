/*
 * Starts the whole web application in memory on a fresh database file and gives tests ready-made
 * clients, login, visitor registration, list queries and access to the mails caught by an SMTP
 * sink's HTTP API. The constructor sets environment variables before the factory exists so the app
 * reads them. xUnit's collection fixture keeps one instance for every test class in the "app"
 * collection, so all of them share one app and one database.
 */
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Mvc.Testing;

namespace WelmeTor.Service.Tests
{
    /// <summary>
    /// The program as Program.cs joins it, on a database of its own, beside the stand-ins that
    /// stubs/run.sh starts. The timer's pass is pushed out of the way; tests run the pass themselves.
    /// </summary>
    public class AppFixture : IDisposable
    {
        public const string AdminEmail = "admin@welmetor.local";
        public const string AdminPassword = "ChangeMe@123";
        /// <summary>
        /// The SMTP sink's HTTP API on local port 1080. One static client serves all mail lookups.
        /// </summary>
        private static readonly HttpClient Mail = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:1080/") };

        public WebApplicationFactory<Program> Factory { get; }

        public AppFixture()
        {
            // A fresh file per fixture keeps runs apart. The double underscore maps to the ':'
            // configuration separator, so these variables override ConnectionStrings:Default and
            // WaiverPass:IntervalSeconds.
            var db = Path.Combine(Path.GetTempPath(), $"welmetor-test-{Guid.NewGuid():N}.db");
            Environment.SetEnvironmentVariable("ConnectionStrings__Default", $"Data Source={db}");
            // An hour between passes keeps the timed pass out of a normal test run.
            Environment.SetEnvironmentVariable("WaiverPass__IntervalSeconds", "3600");
            Factory = new WebApplicationFactory<Program>();
        }

        public HttpClient Anonymous() => Factory.CreateClient();

        public async Task<HttpResponseMessage> Login(string email, string password)
        {
            return await Anonymous().PostAsJsonAsync("api/v1/login", new { email, password });
        }

        public async Task<HttpClient> LoggedIn(string email = AdminEmail, string password = AdminPassword)
        {
            var body = await Json(await Login(email, password));
            var client = Anonymous();
            // The login answer carries the access token under data.token.
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", (string)body["data"]["token"]);
            return client;
        }

        public static async Task<JsonNode> Json(HttpResponseMessage response)
        {
            return JsonNode.Parse(await response.Content.ReadAsStringAsync());
        }

        /// <summary>
        /// The mails the SMTP sink holds for one address, waiting briefly for the sink to list them.
        /// </summary>
        public static async Task<List<JsonNode>> MailsTo(string address, int atLeast = 1)
        {
            List<JsonNode> mails = new();
            // Polls up to 20 times, 100 ms apart, about two seconds in all. It answers whatever
            // matched even if that is fewer than atLeast, so callers must check the count
            // themselves.
            for (var i = 0; i < 20 && mails.Count < atLeast; i++, await Task.Delay(100))
            {
                var all = JsonNode.Parse(await Mail.GetStringAsync("email")).AsArray();
                mails = all.Where(m => m["to"].AsArray().Any(t => (string)t["address"] == address)).ToList();
            }
            return mails;
        }

        /// <summary>
        /// Registers a visitor anonymously, as a guest's device does, and finds its id through the
        /// list, since the create response carries none.
        /// </summary>
        public async Task<long> Register(string name, string email, string phone, string room, string signature, params string[] members)
        {
            var request = new
            {
                visitor_name = name,
                visitor_email = email,
                visitor_phone = phone,
                visitor_room_no = room,
                visitor_consent = true,
                visitor_signature = signature,
                members = members.Select(m => new { member_first_name = m, member_last_name = "Guest", member_age = "9" })
            };
            var client = Anonymous();
            client.DefaultRequestHeaders.UserAgent.ParseAdd("Mozilla/5.0 (iPhone) Mobile");
            (await client.PostAsJsonAsync("api/v1/visitors", request)).EnsureSuccessStatusCode();
            // The first row matching the name is taken, so each test should register under a name
            // no other test uses.
            var list = await List(await LoggedIn(), new { pageSize = 10, colunmValueSearchlist = new { name } });
            return (long)list["content"][0]["id"];
        }

        public static async Task<JsonNode> List(HttpClient client, object request, string path = "api/v1/visitorlist")
        {
            return (await Json(await client.PostAsJsonAsync(path, request)))["data"];
        }

        public static Task<byte[]> Attachment(JsonNode mail, string fileName)
        {
            return Mail.GetByteArrayAsync($"email/{mail["id"]}/attachment/{fileName}");
        }

        public void Dispose() => Factory.Dispose();
    }

    /// <summary>
    /// Ties the fixture to the collection name that test classes give in their Collection
    /// attribute. xUnit then creates one AppFixture for all of them and runs those classes one
    /// after another.
    /// </summary>
    [CollectionDefinition("app")]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }
}
