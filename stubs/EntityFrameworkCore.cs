/*
 * Stand-in for ABP's Volo.Abp.EntityFrameworkCore package: the base context with a soft-delete
 * query filter that reads IDataFilter whenever a query runs, the scope's context provider, the
 * module, and the options through which a host points every context at its database.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Data;
using Volo.Abp.Modularity;

namespace Volo.Abp.EntityFrameworkCore;

public interface IEfCoreDbContext;

public abstract class AbpDbContext<TDbContext>(DbContextOptions<TDbContext> options)
    : DbContext(options), IEfCoreDbContext
    where TDbContext : DbContext
{
    public bool IsSoftDeleteFilterEnabled => this.GetService<IDataFilter>().IsEnabled<ISoftDelete>();

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        base.OnModelCreating(modelBuilder);

        foreach (var entityType in modelBuilder.Model.GetEntityTypes()
                     .Where(t => t.BaseType == null && typeof(ISoftDelete).IsAssignableFrom(t.ClrType)).ToList())
        {
            // e => !IsSoftDeleteFilterEnabled || !e.IsDeleted, evaluated on the querying context.
            var entity = Expression.Parameter(entityType.ClrType, "e");
            var filter = Expression.OrElse(
                Expression.Not(Expression.Property(Expression.Constant(this), nameof(IsSoftDeleteFilterEnabled))),
                Expression.Not(Expression.Property(entity, nameof(ISoftDelete.IsDeleted))));
            modelBuilder.Entity(entityType.ClrType).HasQueryFilter(Expression.Lambda(filter, entity));
        }
    }
}

public interface IDbContextProvider<TDbContext>
{
    Task<TDbContext> GetDbContextAsync();
}

public class DbContextProvider<TDbContext>(TDbContext dbContext) : IDbContextProvider<TDbContext>
{
    /// <summary>
    /// Returns the injected scope context at once. ABP's unit-of-work provider instead takes the
    /// context from the current unit of work and throws when none is active.
    /// </summary>
    public Task<TDbContext> GetDbContextAsync() => Task.FromResult(dbContext);
}

public class AbpDbContextConfigurationContext(string connectionString, DbContextOptionsBuilder dbContextOptions)
{
    public string ConnectionString { get; } = connectionString;

    public DbContextOptionsBuilder DbContextOptions { get; } = dbContextOptions;
}

public class AbpDbContextOptions
{
    internal Action<AbpDbContextConfigurationContext>? Configurer { get; private set; }

    public void Configure(Action<AbpDbContextConfigurationContext> action) => Configurer = action;
}

public class AbpEntityOptions<TEntity>
{
    public Func<IQueryable<TEntity>, IQueryable<TEntity>>? DefaultWithDetailsFunc { get; set; }
}

public class AbpDbContextRegistrationOptions(IServiceCollection services)
{
    internal bool IncludeAllEntities { get; private set; }

    internal bool AddsDefaultRepositories { get; private set; }

    public void AddDefaultRepositories(bool includeAllEntities = false)
    {
        AddsDefaultRepositories = true;
        IncludeAllEntities = includeAllEntities;
    }

    public void Entity<TEntity>(Action<AbpEntityOptions<TEntity>> optionsAction) => services.Configure(optionsAction);
}

public class AbpEntityFrameworkCoreModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.AddTransient(typeof(IDbContextProvider<>), typeof(DbContextProvider<>));
    }
}
