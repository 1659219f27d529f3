/*
 * Checks login, logout and refresh-token handling through the running app, using the fixture's
 * admin account.
 */
using System.Net;
using System.Net.Http.Json;

namespace WelmeTor.Service.Tests
{
    [Collection("app")]
    public class AuthenticationTests
    {
        private readonly AppFixture _app;

        public AuthenticationTests(AppFixture app)
        {
            _app = app;
        }

        [Fact]
        public async Task Login_TokenOpensAuthorizedActions_UntilLogout()
        {
            // The same client is used before and after logout. The last check therefore proves the
            // server refuses a token it issued earlier, not merely a missing one.
            var client = await _app.LoggedIn();
            Assert.Equal(HttpStatusCode.OK, (await client.GetAsync("api/v1/visitormembers")).StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, (await _app.Anonymous().GetAsync("api/v1/visitormembers")).StatusCode);

            Assert.Equal(HttpStatusCode.OK, (await client.PostAsync("api/v1/logout", null)).StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, (await client.GetAsync("api/v1/visitormembers")).StatusCode);
        }

        /// <summary>
        /// A wrong password and an unknown email must give the same 401 status and the same
        /// message.
        /// </summary>
        [Theory]
        [InlineData(AppFixture.AdminEmail, "wrong-password")]
        [InlineData("nobody@welmetor.local", AppFixture.AdminPassword)]
        public async Task Login_WrongPasswordOrEmail_Answers401WithErrorBody(string email, string password)
        {
            var response = await _app.Login(email, password);

            Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
            var body = await AppFixture.Json(response);
            Assert.Equal(401, (int)body["code"]);
            Assert.Equal("Invalid email or password.", (string)body["message"]);
        }

        [Fact]
        public async Task RefreshToken_GivesAWorkingToken_OnlyOnce()
        {
            var login = await AppFixture.Json(await _app.Login(AppFixture.AdminEmail, AppFixture.AdminPassword));
            var request = new { refreshToken = (string)login["data"]["refreshToken"] };

            var refreshed = await _app.Anonymous().PostAsJsonAsync("api/v1/refreshtoken", request);
            Assert.Equal(HttpStatusCode.OK, refreshed.StatusCode);
            var client = _app.Anonymous();
            // Refresh answers the new access token under data.accessToken, while login puts it
            // under data.token.
            client.DefaultRequestHeaders.Authorization = new("Bearer", (string)(await AppFixture.Json(refreshed))["data"]["accessToken"]);
            Assert.Equal(HttpStatusCode.OK, (await client.GetAsync("api/v1/visitormembers")).StatusCode);

            // A second use of the same refresh token is refused, so each refresh token works only
            // once.
            var again = await _app.Anonymous().PostAsJsonAsync("api/v1/refreshtoken", request);
            Assert.Equal(HttpStatusCode.Unauthorized, again.StatusCode);
        }
    }
}
