/*
 * Builds and runs the web host, reading its settings from the static ConfigurationManager. It
 * registers the SQLite context and the scoped repositories, and sets up bearer validation against
 * the Jwt issuer, audience and key, plus a check that turns away tokens with no stored row. After
 * the build it creates the schema and, when the Users table is empty, seeds a first user. Once the
 * app has started, a background loop calls ProcessVisitorRegistration at the configured interval
 * until shutdown.
 */
using System.Text;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.EntityFrameworkCore;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using WelmeTor.Service.Core.Dtos.Enums;
using WelmeTor.Service.Core.Dtos.User;
using WelmeTor.Service.Core.Helper;
using WelmeTor.Service.Core.Interfaces;
using WelmeTor.Service.Core.Repositories;
using WelmeTor.Service.EntityFrameworkCore;

var builder = WebApplication.CreateBuilder(args);
// AuthenticationRepository signs tokens with the same Jwt:Key, Jwt:Issuer and Jwt:Audience from
// this source, so the tokens it issues pass the validation set up below.
var settings = WelmeTor.Service.Core.Helper.ConfigurationManager.AppSetting;

builder.Services.AddControllers();
builder.Services.AddDbContext<WelmeTorDbContext>(options => options.UseSqlite(settings.GetConnectionString("Default")));
builder.Services.AddScoped<IPasswordEncoder, PasswordEncoder>();
builder.Services.AddScoped<IAuthenticationRepository, AuthenticationRepository>();
builder.Services.AddScoped<IUserRepository, UserRepository>();
builder.Services.AddScoped<IEmailRepository, EmailRepository>();
builder.Services.AddScoped<IS3Repository, S3Repository>();
builder.Services.AddScoped<IVisitorMemberRepository, VisitorMemberRepository>();
builder.Services.AddScoped<IVisitorRepository, VisitorRepository>();
builder.Services.AddScoped<IPDFRepository, PDFRepository>();
builder.Services.AddScoped<IWeatherRepository, WeatherRepository>();
builder.Services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme).AddJwtBearer(options =>
{
    options.TokenValidationParameters = new TokenValidationParameters
    {
        ValidIssuer = settings["Jwt:Issuer"],
        ValidAudience = settings["Jwt:Audience"],
        IssuerSigningKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(settings["Jwt:Key"]))
    };
    // A well signed token still counts only while the row that login stored for it is there,
    // so that logout can revoke it.
    options.Events = new JwtBearerEvents
    {
        OnTokenValidated = context =>
        {
            var token = (context.SecurityToken as JsonWebToken)?.EncodedToken;
            // RequestServices is the request's scope, so this is the same scoped context that the
            // controller's repositories get for this request.
            var dbContext = context.HttpContext.RequestServices.GetRequiredService<WelmeTorDbContext>();
            // The encoded text is compared exactly, so it must equal the AccessToken string that
            // IssueTokens stored.
            if (!dbContext.UserTokens.Any(x => x.AuthToken == token))
            {
                // A failed validation leaves the request unauthenticated, so [Authorize] endpoints
                // answer 401.
                context.Fail("The token has been revoked.");
            }
            return Task.CompletedTask;
        }
    };
});

var app = builder.Build();

// The schema is made from the model, and an empty database gets its first SUPER_ADMIN from
// settings, since only a logged-in user can make others.
using (var scope = app.Services.CreateScope())
{
    var dbContext = scope.ServiceProvider.GetRequiredService<WelmeTorDbContext>();
    // EnsureCreated builds tables only for a database that does not exist yet; it does not alter
    // an existing schema.
    dbContext.Database.EnsureCreated();
    if (!dbContext.Users.Any())
    {
        // RoleId goes in as the enum's number written as text, the form UserCreateRequestDto
        // takes.
        scope.ServiceProvider.GetRequiredService<IUserRepository>().CreateUser(new UserCreateRequestDto
        {
            Email = settings["FirstUser:Email"],
            Name = settings["FirstUser:Name"],
            Password = settings["FirstUser:Password"],
            Active = "true",
            RoleId = ((int)UserRolesEnum.SUPER_ADMIN).ToString()
        }, 0);
    }
}

// Authentication has to run before authorization so that the user is known when [Authorize] is
// checked.
app.UseAuthentication();
app.UseAuthorization();
app.MapControllers();

// The waiver pass runs on a timer, each run in a scope of its own so that it gets a fresh context.
app.Lifetime.ApplicationStarted.Register(() => Task.Run(async () =>
{
    // The interval is read once. It must be a positive whole number of seconds.
    using var timer = new PeriodicTimer(TimeSpan.FromSeconds(Convert.ToInt32(settings["WaiverPass:IntervalSeconds"])));
    try
    {
        // The first pass runs one interval after start, not at start. Shutdown cancels the wait,
        // and the catch below ends the loop quietly.
        while (await timer.WaitForNextTickAsync(app.Lifetime.ApplicationStopping))
        {
            try
            {
                using var scope = app.Services.CreateScope();
                await scope.ServiceProvider.GetRequiredService<IPDFRepository>().ProcessVisitorRegistration();
            }
            catch (Exception ex)
            {
                // A failed pass is only logged, and the loop waits for the next tick.
                app.Logger.LogError(ex, "Waiver pass failed");
            }
        }
    }
    catch (OperationCanceledException)
    {
    }
}));

app.Run();
