/*
 * Encodes raw passwords, checks a raw password against an encoded one, and gives a yes or no from
 * UpgradeEncoding.
 */
namespace WelmeTor.Service.Core.Interfaces
{
    public interface IPasswordEncoder
    {
        string Encode(string rawPassword);
        bool Matches(string rawPassword, string encodedPassword);
        bool UpgradeEncoding(string encodedPassword);
    }
}
