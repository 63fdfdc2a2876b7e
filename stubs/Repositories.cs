/*
 * Stand-in for ABP's repositories (Volo.Abp.Ddd.Domain and Volo.Abp.EntityFrameworkCore): the
 * members the general ledger calls, served from the scope's DbContext, with reads that include
 * details through the entity's DefaultWithDetailsFunc.
 */
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using Volo.Abp.Domain.Entities;
using Volo.Abp.EntityFrameworkCore;

namespace Volo.Abp.Domain.Repositories
{
    public interface IRepository<TEntity, TKey> where TEntity : Entity<TKey>
    {
        Task<DbContext> GetDbContextAsync();

        Task<IQueryable<TEntity>> WithDetailsAsync();
    }
}

namespace Volo.Abp.Domain.Repositories.EntityFrameworkCore
{
    public class EfCoreRepository<TDbContext, TEntity, TKey>(
        IDbContextProvider<TDbContext> dbContextProvider,
        IOptions<AbpEntityOptions<TEntity>> entityOptions)
        : IRepository<TEntity, TKey>
        where TDbContext : DbContext
        where TEntity : Entity<TKey>
    {
        public async Task<DbContext> GetDbContextAsync() => await dbContextProvider.GetDbContextAsync();

        public async Task<IQueryable<TEntity>> WithDetailsAsync()
        {
            IQueryable<TEntity> query = (await dbContextProvider.GetDbContextAsync()).Set<TEntity>();
            return entityOptions.Value.DefaultWithDetailsFunc?.Invoke(query) ?? query;
        }
    }
}
