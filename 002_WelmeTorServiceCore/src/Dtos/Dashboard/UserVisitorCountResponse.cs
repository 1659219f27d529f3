/*
 * Dashboard counts for admins, cashiers, cashier reviews, total registrations, visitors and
 * visitor members, each an int.
 */
namespace WelmeTor.Service.Core.Dtos.Dashboard
{
    public class UserVisitorCountResponse
    {
        public int AdminCount { get; set; }
        public int CashierCount { get; set; }
        public int CashierReviewCount { get; set; }
        public int TotalRegistrationCount { get; set; }
        public int VisitorCount { get; set; }
        public int VisitorMemberCount { get; set; }
    }
}
