/*
 * Time windows for dashboard queries; Range is 0, so a default value means Range.
 */
namespace WelmeTor.Service.Core.Dtos.Enums
{
    public enum FilterType
    {
        Range,
        Today,
        Yesterday,
        Last_Week,
        This_Month,
        Last_Month,
        Last_3_Months,
        Last_6_Months,
        Last_Year
    }
}
