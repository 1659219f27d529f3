/*
 * Role values start at 1, so a default zero matches no member.
 */
namespace WelmeTor.Service.Core.Dtos.Enums
{
    public enum UserRolesEnum
    {
        ADMIN = 1,
        CASHIER = 2,
        SUPER_ADMIN = 3

    }
}
