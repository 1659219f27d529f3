using Microsoft.EntityFrameworkCore;
using WelmeTor.Service.DataModels;

namespace WelmeTor.Service.EntityFrameworkCore
{
    /// <summary>
    /// One context for every repository; the schema is made from these sets when the program
    /// starts.
    /// </summary>
    public class WelmeTorDbContext : DbContext
    {
        public WelmeTorDbContext(DbContextOptions<WelmeTorDbContext> options) : base(options)
        {
        }

        public DbSet<Visitor> Visitors { get; set; }
        public DbSet<VisitorMember> VisitorMembers { get; set; }
        public DbSet<User> Users { get; set; }
        public DbSet<UserRole> UserRoles { get; set; }
        public DbSet<Permission> Permissions { get; set; }
        public DbSet<UserToken> UserTokens { get; set; }
        public DbSet<RefreshToken> RefreshTokens { get; set; }
        public DbSet<Weather> Weathers { get; set; }
    }
}
