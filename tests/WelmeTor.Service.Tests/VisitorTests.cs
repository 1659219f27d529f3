/*
 * Tests the visitor endpoints: registration details, approval, deletion, not-found answers, and
 * the paged list's column search, sorting, date bounds and paging. Visitors are made through the
 * fixture's Register, whose result is used as the new visitor's id. The list tests build an
 * Alpha/Beta pair whose names share a random tag and filter on that tag, so visitors left by other
 * tests in the shared database never enter the results. Ids reads one page's ids in order, so
 * ordering can be compared exactly.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json.Nodes;

namespace WelmeTor.Service.Tests
{
    [Collection("app")]
    public class VisitorTests
    {
        private readonly AppFixture _app;

        public VisitorTests(AppFixture app)
        {
            _app = app;
        }

        /// <summary>
        /// Alpha sorts before Beta on every sort key: name, id, email, phone, creation, member
        /// count, room and approval (Beta is approved).
        /// </summary>
        private async Task<(string Tag, long Alpha, long Beta)> RegisterPair(HttpClient client)
        {
            // The first eight hex digits of a new GUID make the tag, so each call's pair can be
            // found by its own tag alone.
            var tag = Guid.NewGuid().ToString("N")[..8];
            var alpha = await _app.Register($"{tag} Alpha", $"a{tag}@guest.test", $"1{tag}", $"A{tag}", null, $"Ann{tag}");
            var beta = await _app.Register($"{tag} Beta", $"b{tag}@guest.test", $"2{tag}", $"B{tag}", null, "Tom", "Tim");
            (await client.PutAsJsonAsync("api/v1/visitors", new { id = beta, cashierId = 1 })).EnsureSuccessStatusCode();
            return (tag, alpha, beta);
        }

        /// <summary>
        /// Returns the ids of the page's "content" array in the order the service sent them.
        /// </summary>
        private static List<long> Ids(JsonNode list) => list["content"].AsArray().Select(v => (long)v["id"]).ToList();

        [Fact]
        public async Task Register_ShowsInDetailsWithMembersAndSource()
        {
            var id = await _app.Register("Jane Details", "jane@guest.test", "555", "C7", null, "Tom", "Ann");

            var data = (await AppFixture.Json(await (await _app.LoggedIn()).GetAsync($"api/v1/visitordetails/{id}")))["data"];
            Assert.Equal("Jane Details", (string)data["visitor_name"]);
            Assert.Equal("C7", (string)data["visitor_room_no"]);
            // Source and userAgent must equal fixed values, so this test depends on the request
            // that the fixture's Register sends.
            Assert.Equal("Mobile", (string)data["source"]);
            Assert.Equal("Mozilla/5.0 (iPhone) Mobile", (string)data["userAgent"]);
            // The members must come back in the order they were given at registration, because
            // this comparison is order-sensitive.
            Assert.Equal(new[] { "Tom", "Ann" }, data["members"].AsArray().Select(m => (string)m["member_first_name"]));
        }

        [Fact]
        public async Task Approve_SetsCashierWhoseNameShows()
        {
            var client = await _app.LoggedIn();
            var id = await _app.Register("Jane Approve", "approve@guest.test", "555", "C8", null, "Tom");

            (await client.PutAsJsonAsync("api/v1/visitors", new { id, approvalStatus = true, cashierId = 1 })).EnsureSuccessStatusCode();

            var data = (await AppFixture.Json(await client.GetAsync($"api/v1/visitordetails/{id}")))["data"];
            Assert.True((bool)data["approvalStatus"]);
            // After approval, cashier 1 is expected to show by name as "Administrator".
            Assert.Equal("Administrator", (string)data["cashierName"]);
        }

        [Fact]
        public async Task Delete_ThenTheVisitorIsGone()
        {
            var client = await _app.LoggedIn();
            var id = await _app.Register("Jane Delete", "delete@guest.test", "555", "C9", null, "Tom");

            Assert.Equal(HttpStatusCode.OK, (await client.DeleteAsync($"api/v1/visitors/{id}")).StatusCode);

            Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync($"api/v1/visitordetails/{id}")).StatusCode);
            // A second delete of the same id answers 404 rather than OK.
            Assert.Equal(HttpStatusCode.NotFound, (await client.DeleteAsync($"api/v1/visitors/{id}")).StatusCode);
        }

        [Fact]
        public async Task UnknownOrUnlinkedVisitor_AnswersTheControllersNotFoundBodies()
        {
            var client = await _app.LoggedIn();
            Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("api/v1/visitordetails/999999")).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await client.DeleteAsync("api/v1/visitors/999999")).StatusCode);

            // The waiver link answers 200 with code 404, for an unknown visitor and for one not yet linked.
            var id = await _app.Register("Jane Unlinked", "unlinked@guest.test", "555", "C1", null, "Tom");
            foreach (var path in new[] { "api/v1/visitorpdf/999999", $"api/v1/visitorpdf/{id}" })
            {
                var response = await client.GetAsync(path);
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                Assert.Equal(404, (int)(await AppFixture.Json(response))["code"]);
            }
        }

        [Fact]
        public async Task List_SearchesEachColumn()
        {
            var client = await _app.LoggedIn();
            var (tag, alpha, beta) = await RegisterPair(client);

            // Wraps a columns object into a list request with page size 10, which is enough to
            // hold the pair.
            async Task<List<long>> Search(object columns) =>
                Ids(await AppFixture.List(client, new { pageSize = 10, colunmValueSearchlist = columns }));

            // Both visitors carry the tag, so a name search returns both, with Beta first in the
            // default order.
            Assert.Equal(new[] { beta, alpha }, await Search(new { name = tag }));
            // Adding an id to the name search keeps only visitors that match both, which leaves
            // Alpha.
            Assert.Equal(new[] { alpha }, await Search(new { name = tag, id = alpha.ToString() }));
            Assert.Equal(new[] { alpha }, await Search(new { phone = $"1{tag}" }));
            // Only part of Alpha's address is given, so the email column matches on partial text.
            Assert.Equal(new[] { alpha }, await Search(new { email = $"a{tag}" }));
            Assert.Equal(new[] { alpha }, await Search(new { visitorRoomNumber = $"A{tag}" }));
            Assert.Equal(new[] { alpha }, await Search(new { member = $"Ann{tag}" }));
            // Only Beta was approved in RegisterPair, so the approval filter, sent as the string
            // "True", leaves Alpha out.
            Assert.Equal(new[] { beta }, await Search(new { name = tag, approvalStatus = "True" }));
        }

        [Theory]
        [InlineData("name")]
        [InlineData("id")]
        [InlineData("email")]
        [InlineData("phone")]
        [InlineData("createddate")]
        [InlineData("member")]
        [InlineData("roomno")]
        [InlineData("approvalstatus")]
        public async Task List_SortsByEachKeyBothWays(string sortBy)
        {
            var client = await _app.LoggedIn();
            var (tag, alpha, beta) = await RegisterPair(client);

            async Task<List<long>> Sorted(string sortDir) => Ids(await AppFixture.List(client,
                new { pageSize = 10, sortBy, sortDir, colunmValueSearchlist = new { name = tag } }));

            // For every key Alpha must lead in ascending order and Beta in descending order.
            Assert.Equal(new[] { alpha, beta }, await Sorted("asc"));
            Assert.Equal(new[] { beta, alpha }, await Sorted("desc"));
        }

        [Fact]
        public async Task List_DateBoundsAndPaging()
        {
            var client = await _app.LoggedIn();
            var (tag, alpha, beta) = await RegisterPair(client);
            // These bounds, one minute on either side of the current local time in the sortable
            // "s" format, bracket the creation of the pair just made.
            var before = DateTime.Now.AddMinutes(-1).ToString("s");
            var after = DateTime.Now.AddMinutes(1).ToString("s");
            var search = new { name = tag };

            Assert.Equal(2, Ids(await AppFixture.List(client, new { pageSize = 10, startDate = before, endDate = after, colunmValueSearchlist = search })).Count);
            // A start bound after the pair, or an end bound before it, must exclude both visitors.
            Assert.Empty(Ids(await AppFixture.List(client, new { pageSize = 10, startDate = after, colunmValueSearchlist = search })));
            Assert.Empty(Ids(await AppFixture.List(client, new { pageSize = 10, endDate = before, colunmValueSearchlist = search })));

            // pageNo is zero-based. With one visitor per page, page 1 is the second page, and in
            // the Beta-first default order it holds Alpha. It is the last of 2 pages, so "last" is
            // true.
            var secondPage = await AppFixture.List(client, new { pageNo = 1, pageSize = 1, colunmValueSearchlist = search });
            Assert.Equal(new[] { alpha }, Ids(secondPage));
            Assert.Equal(2, (int)secondPage["totalPages"]);
            Assert.True((bool)secondPage["last"]);

            // A page size of 0 returns every match unpaged, in the default order, and reports 0
            // total pages.
            var unpaged = await AppFixture.List(client, new { pageSize = 0, colunmValueSearchlist = search });
            Assert.Equal(new[] { beta, alpha }, Ids(unpaged));
            Assert.Equal(0, (int)unpaged["totalPages"]);
        }
    }
}
