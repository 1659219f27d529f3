/*
 * Names a visitor by an int id and sets its approval flag and cashier id.
 */
using System.Runtime.ConstrainedExecution;

namespace WelmeTor.Service.Core.Dtos.Visitor
{
    public class VisitorUpdateRequestDto
    {
        public int Id { get; set; }        
        public bool ApprovalStatus { get; set; }
        public int CashierId { get; set; }         
    }
}
