/*
 * Tests the staff user endpoints end to end. It covers creation with a mailed password, duplicate
 * emails, updates, password change and reset, deletion, unknown ids, and the filtered, sorted and
 * paged user list. Each test makes its own users with random emails, so tests sharing one database
 * do not see each other's rows. Passwords are read back from the mails the SMTP sink caught.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace WelmeTor.Service.Tests
{
    [Collection("app")]
    public class UserTests
    {
        private const string Password = "Start@123";
        private readonly AppFixture _app;

        public UserTests(AppFixture app)
        {
            _app = app;
        }

        /// <summary>
        /// Creates a user through the API, checks that the response holds no password, and answers
        /// the new id. roleId and active are sent as strings, with role 2 by default.
        /// </summary>
        private static async Task<long> Create(HttpClient client, string name, string email, string roleId = "2", string active = "true")
        {
            var response = await client.PostAsJsonAsync("api/v1/users", new { name, email, password = Password, active, roleId });
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            var data = (await AppFixture.Json(response))["data"];
            Assert.Null(data["password"]);
            return (long)data["id"];
        }

        private static async Task<string> MailedPassword(string email)
        {
            // Takes the newest mail to the address and returns the text between "Password: <b>"
            // and "</b>" in its HTML. No match gives an empty string.
            var mail = (await AppFixture.MailsTo(email)).Last();
            return Regex.Match((string)mail["html"], "Password: <b>(.*?)</b>").Groups[1].Value;
        }

        private async Task<HttpStatusCode> LoginStatus(string email, string password) => (await _app.Login(email, password)).StatusCode;

        private static string NewEmail() => $"{Guid.NewGuid():N}@staff.test";

        [Fact]
        public async Task Create_MailsAPasswordThatLogsIn()
        {
            var email = NewEmail();
            await Create(await _app.LoggedIn(), "New Cashier", email);

            var login = await AppFixture.Json(await _app.Login(email, await MailedPassword(email)));
            // Role id 2 comes back as the CASHIER role name.
            Assert.Equal("CASHIER", (string)login["data"]["role"]);
        }

        [Fact]
        public async Task Create_SameEmailTwice_Answers400()
        {
            var client = await _app.LoggedIn();
            var email = NewEmail();
            await Create(client, "First", email);

            // Only the email repeats here; a different name and role still do not get past the
            // check.
            var again = await client.PostAsJsonAsync("api/v1/users", new { name = "Second", email, password = Password, active = "true", roleId = "1" });
            Assert.Equal(HttpStatusCode.BadRequest, again.StatusCode);
            Assert.Equal("User already exists with given email.", (string)(await AppFixture.Json(again))["message"]);
        }

        [Fact]
        public async Task Update_ChangesNameRoleAndActiveFlag()
        {
            var client = await _app.LoggedIn();
            var email = NewEmail();
            var id = await Create(client, "Before", email);

            var update = await client.PutAsJsonAsync($"api/v1/users/{id}", new { name = "After", active = "false", roleId = "1" });
            Assert.Equal(HttpStatusCode.OK, update.StatusCode);

            var data = (await AppFixture.Json(await client.GetAsync($"api/v1/users/{id}")))["data"];
            Assert.Equal("After", (string)data["name"]);
            Assert.Equal(1, (long)data["roleId"]);
            Assert.False((bool)data["active"]);
            // Setting active to false blocks login even with the right password.
            Assert.Equal(HttpStatusCode.Unauthorized, await LoginStatus(email, Password));
        }

        [Fact]
        public async Task ChangePassword_NewOneLogsIn()
        {
            var client = await _app.LoggedIn();
            var email = NewEmail();
            var id = await Create(client, "Changer", email);

            (await client.PutAsJsonAsync("api/v1/changepassword", new { id, password = Password, newPassword = "Changed@456" })).EnsureSuccessStatusCode();

            Assert.Equal(HttpStatusCode.OK, await LoginStatus(email, "Changed@456"));
            Assert.Equal(HttpStatusCode.Unauthorized, await LoginStatus(email, Password));
        }

        [Fact]
        public async Task ForgotPassword_MailsANewPassword_AndUnknownEmailAnswers404()
        {
            var email = NewEmail();
            await Create(await _app.LoggedIn(), "Forgetful", email);

            Assert.Equal(HttpStatusCode.OK, (await _app.Anonymous().PostAsync($"api/v1/forgotpassword?email={email}", null)).StatusCode);
            // Waiting for two mails, the creation one and the reset one, makes MailedPassword
            // below read the reset mail.
            await AppFixture.MailsTo(email, atLeast: 2);

            Assert.Equal(HttpStatusCode.OK, await LoginStatus(email, await MailedPassword(email)));
            Assert.Equal(HttpStatusCode.Unauthorized, await LoginStatus(email, Password));
            // Prefixing x gives an address no user created here has.
            Assert.Equal(HttpStatusCode.NotFound, (await _app.Anonymous().PostAsync($"api/v1/forgotpassword?email=x{email}", null)).StatusCode);
        }

        [Fact]
        public async Task Delete_AnswersTheUser_WhoCanNoLongerLogIn()
        {
            var client = await _app.LoggedIn();
            var email = NewEmail();
            var id = await Create(client, "Leaver", email);

            var deleted = await client.DeleteAsync($"api/v1/users/{id}");
            Assert.Equal(email, (string)(await AppFixture.Json(deleted))["data"]["email"]);
            Assert.Equal(HttpStatusCode.Unauthorized, await LoginStatus(email, Password));
        }

        [Fact]
        public async Task UnknownUserId_Answers404()
        {
            var client = await _app.LoggedIn();
            // Get, update and delete each answer 404 for an id with no user.
            Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("api/v1/users/999999")).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await client.PutAsJsonAsync("api/v1/users/999999", new { name = "x", roleId = "1" })).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await client.DeleteAsync("api/v1/users/999999")).StatusCode);
        }

        [Fact]
        public async Task List_SearchesEachFieldSortsAndPages()
        {
            var client = await _app.LoggedIn();
            // Both names and emails carry the same random eight-character tag, so a search by it
            // finds just these two users. Alpha is role 1 and active; beta is role 2 and inactive.
            var tag = Guid.NewGuid().ToString("N")[..8];
            var alpha = await Create(client, $"{tag} Alpha", $"a{tag}@staff.test", roleId: "1");
            var beta = await Create(client, $"{tag} Beta", $"b{tag}@staff.test", roleId: "2", active: "false");

            async Task<JsonNode> List(object request) => await AppFixture.List(client, request, "api/v1/userlist");
            async Task<List<long>> Ids(object columns, string sortDir = null) =>
                (await List(new { pageSize = 10, sortBy = "name", sortDir, colunmValueSearchlist = columns }))["content"].AsArray().Select(u => (long)u["id"]).ToList();

            // Sorting by name puts "{tag} Alpha" before "{tag} Beta" ascending and after it
            // descending.
            Assert.Equal(new[] { alpha, beta }, await Ids(new { seachName = tag }, "asc"));
            Assert.Equal(new[] { beta, alpha }, await Ids(new { seachName = tag }, "desc"));
            Assert.Equal(new[] { alpha }, await Ids(new { seachName = tag, seachId = alpha.ToString() }));
            Assert.Equal(new[] { alpha }, await Ids(new { seachEmail = $"a{tag}" }));
            // The active flag is searched as the string "False". The role is searched in lower
            // case against the listed CASHIER, and the test expects it to match.
            Assert.Equal(new[] { beta }, await Ids(new { seachName = tag, seachIsActive = "False" }));
            Assert.Equal(new[] { beta }, await Ids(new { seachName = tag, seachRole = "cashier" }));

            // pageNo counts from zero. With a page size of 1, sorted by id ascending, page 1 holds
            // the second user made, beta, while totalElements still counts both matches.
            var secondPage = await List(new { pageNo = 1, pageSize = 1, sortBy = "id", sortDir = "asc", colunmValueSearchlist = new { seachName = tag } });
            var row = Assert.Single(secondPage["content"].AsArray());
            Assert.Equal(beta, (long)row["id"]);
            Assert.Equal("CASHIER", (string)row["roles"]);
            Assert.Equal(2, (int)secondPage["totalElements"]);
        }
    }
}
