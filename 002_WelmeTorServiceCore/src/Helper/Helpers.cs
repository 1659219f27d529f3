namespace WelmeTor.Service.Core.Helper
{
    public static class Helpers
    {
        /// <summary>
        /// Local time, the same clock the visitor list's date bounds are compared against.
        /// </summary>
        public static DateTime GetCurrentDateTime()
        {
            return DateTime.Now;
        }

        /// <summary>
        /// Seconds since 1970-01-01 UTC.
        /// </summary>
        public static long ToUnixTime(this DateTime dateTime)
        {
            return new DateTimeOffset(dateTime).ToUnixTimeSeconds();
        }

        /// <summary>
        /// The kind of device a registration came from, read off its User-Agent; null when the
        /// header is absent.
        /// </summary>
        public static string? DetermineSourceFromUserAgent(string userAgent)
        {
            if (string.IsNullOrWhiteSpace(userAgent))
            {
                return null;
            }
            if (userAgent.Contains("iPad") || userAgent.Contains("Tablet"))
            {
                return "Tablet";
            }
            if (userAgent.Contains("Mobile") || userAgent.Contains("Android") || userAgent.Contains("iPhone"))
            {
                return "Mobile";
            }
            return "Web";
        }
    }
}
