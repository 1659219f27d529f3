using WelmeTor.Service.Core.Interfaces;

namespace WelmeTor.Service.Core.Helper
{
    /// <summary>
    /// BCrypt hashes at the library's default work factor; a hash made at a lower one asks to be
    /// upgraded.
    /// </summary>
    public class PasswordEncoder : IPasswordEncoder
    {
        public string Encode(string rawPassword)
        {
            return BCrypt.Net.BCrypt.HashPassword(rawPassword);
        }

        public bool Matches(string rawPassword, string encodedPassword)
        {
            return !string.IsNullOrEmpty(rawPassword) && !string.IsNullOrEmpty(encodedPassword)
                && BCrypt.Net.BCrypt.Verify(rawPassword, encodedPassword);
        }

        public bool UpgradeEncoding(string encodedPassword)
        {
            return BCrypt.Net.BCrypt.PasswordNeedsRehash(encodedPassword, 11);
        }
    }
}
