namespace WelmeTor.Service.DataModels
{
    /// <summary>
    /// Weather data kept for a date; IWeatherRepository is its only user, and nothing implements
    /// it yet.
    /// </summary>
    public class Weather
    {
    }
}
