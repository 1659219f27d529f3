using WelmeTor.Service.EntityFrameworkCore;

namespace WelmeTor.Service.Core.Repositories
{
    /// <summary>
    /// Gives each repository the request's context, so the repositories one request uses share
    /// one unit of work.
    /// </summary>
    public abstract class RepositoryBase<T>
    {
        protected WelmeTorDbContext DbContext { get; }

        protected RepositoryBase(WelmeTorDbContext dbContext)
        {
            DbContext = dbContext;
        }
    }
}
