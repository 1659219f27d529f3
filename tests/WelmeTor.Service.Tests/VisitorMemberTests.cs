/*
 * Exercises the visitor-member endpoints over HTTP. Each test logs in and uses Create to add a
 * member to visitor 1. It then reads, updates, deletes or lists that member and checks the JSON
 * "data" envelope. The fixture and its database are shared, so members made by other tests stay
 * around, and list checks look only for the id made here.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json.Nodes;

namespace WelmeTor.Service.Tests
{
    /// <summary>
    /// Joining the "app" collection means xUnit runs these tests one at a time with the other tests
    /// in it, all on the same AppFixture.
    /// </summary>
    [Collection("app")]
    public class VisitorMemberTests
    {
        private readonly AppFixture _app;

        public VisitorMemberTests(AppFixture app)
        {
            _app = app;
        }

        private static async Task<JsonNode> Create(HttpClient client, string firstName)
        {
            // The age goes out as the string "30", but the later reads cast member_age to an int,
            // so the round trip expects the service to store it as a number.
            var response = await client.PostAsJsonAsync("api/v1/visitormember",
                new { visitor_id = 1, member_first_name = firstName, member_last_name = "Member", member_age = "30" });
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            // The returned "data" node carries the new member's "id", which each test casts to
            // long and puts into its URLs.
            return (await AppFixture.Json(response))["data"];
        }

        [Fact]
        public async Task Create_ThenGetAnswersTheMember()
        {
            var client = await _app.LoggedIn();
            var id = (long)(await Create(client, "Created"))["id"];

            var data = (await AppFixture.Json(await client.GetAsync($"api/v1/visitormember/{id}")))["data"];
            Assert.Equal("Created", (string)data["member_first_name"]);
            Assert.Equal(30, (int)data["member_age"]);
        }

        [Fact]
        public async Task Update_ChangesTheMember()
        {
            var client = await _app.LoggedIn();
            var id = (long)(await Create(client, "Before"))["id"];

            // The update goes to the collection path with the id in the body, and it sends every
            // field again along with the new name and age.
            var response = await client.PutAsJsonAsync("api/v1/visitormember",
                new { id, visitor_id = 1, member_first_name = "After", member_last_name = "Member", member_age = "31" });
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);

            var data = (await AppFixture.Json(await client.GetAsync($"api/v1/visitormember/{id}")))["data"];
            Assert.Equal("After", (string)data["member_first_name"]);
            Assert.Equal(31, (int)data["member_age"]);
        }

        [Fact]
        public async Task Delete_ThenGetAnswers404_AndTheListLeavesItOut()
        {
            var client = await _app.LoggedIn();
            var id = (long)(await Create(client, "Deleted"))["id"];

            Assert.Equal(HttpStatusCode.OK, (await client.DeleteAsync($"api/v1/visitormember/{id}")).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync($"api/v1/visitormember/{id}")).StatusCode);
            var list = (await AppFixture.Json(await client.GetAsync("api/v1/visitormembers")))["data"].AsArray();
            // A deleted member must both answer 404 on lookup and drop out of the list.
            Assert.DoesNotContain(list, m => (long)m["id"] == id);
        }

        [Fact]
        public async Task List_HoldsCreatedMembers()
        {
            var client = await _app.LoggedIn();
            var id = (long)(await Create(client, "Listed"))["id"];

            var data = (await AppFixture.Json(await client.GetAsync("api/v1/visitormembers")))["data"].AsArray();
            Assert.Contains(data, m => (long)m["id"] == id && (string)m["member_first_name"] == "Listed");
        }

        [Fact]
        public async Task UnknownMemberId_Answers404()
        {
            var client = await _app.LoggedIn();
            Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("api/v1/visitormember/999999")).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await client.DeleteAsync("api/v1/visitormember/999999")).StatusCode);
            // This body holds only an id and an age, and the test still expects 404 for the
            // unknown id.
            var update = await client.PutAsJsonAsync("api/v1/visitormember", new { id = 999999, member_age = "1" });
            Assert.Equal(HttpStatusCode.NotFound, update.StatusCode);
        }
    }
}
