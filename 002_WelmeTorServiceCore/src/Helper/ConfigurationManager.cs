using Microsoft.Extensions.Configuration;

namespace WelmeTor.Service.Core.Helper
{
    /// <summary>
    /// Settings for code that is not handed an IConfiguration: appsettings.json beside the
    /// program, overridden by environment variables as the host's own configuration is.
    /// </summary>
    public static class ConfigurationManager
    {
        public static IConfiguration AppSetting { get; } = new ConfigurationBuilder()
            .SetBasePath(AppContext.BaseDirectory)
            .AddJsonFile("appsettings.json", optional: true)
            .AddEnvironmentVariables()
            .Build();
    }
}
