/*
 * Pending is 0, so an unset field of this type reads as Pending.
 */
namespace WelmeTor.Service.Core.Dtos.Enums
{
    public enum ApprovalStatusEnum
    {
        Pending = 0,
        Approved = 1
    }
}
